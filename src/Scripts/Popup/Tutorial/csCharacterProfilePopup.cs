/*
 * Opens a character profile popup in one of two layouts, chosen by ProfileTypes, under the object
 * tagged MainRoot, and reports when it closes. showPopup builds the instance through getPopup and
 * then stores the layout with Init. OnClose raises evCharacterProfilePopupFinished before handing
 * off to the base OnBack, and OnDestroy drops the listener.
 */
using UnityEngine;

public class csCharacterProfilePopup : csPopupComponentBase
{
    public enum ProfileTypes {
        Default,
        Detail,
    }

    /// <summary>
    /// Local Z passed to createInstance, so every profile popup is placed at this depth.
    /// </summary>
    private const int posZ = -630;

    public delegate void CharacterProfilePopupFinished(csCharacterProfilePopup popup);
    public CharacterProfilePopupFinished evCharacterProfilePopupFinished;

    private ProfileTypes _profileType;

    // ----------------------------------------------
    public static csCharacterProfilePopup showPopup(ProfileTypes  profileType)
    {
        GameObject popup = getPopup( profileType);
        
        if(popup != null)
        {
            csCharacterProfilePopup pupup_com = popup.GetComponent<csCharacterProfilePopup>();
            
            pupup_com.Init( profileType);
        }
        return popup != null ? popup.GetComponent<csCharacterProfilePopup>() : null;
    }

    // ----------------------------------------------
    private static GameObject getPopup( ProfileTypes  profileType)
    {
        string path, prefab;

        // Without a MainRoot anchor no popup is created, and showPopup returns null instead of a
        // component.
        GameObject main = GameObject.FindWithTag("MainRoot");
        
        if(main == null)
        {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }
        path = "Project/Detect/Prefabs/Common/";
        string prefabName = string.Empty;
        // Default maps to CharacterProfilePopup and Detail to CharacterProfileDetailPopup; any
        // other value leaves the name empty, so the path ends at the Common folder.
        switch (profileType) {
            case ProfileTypes.Default:
            prefabName = "CharacterProfilePopup";
            break;
            case ProfileTypes.Detail:
            prefabName = "CharacterProfileDetailPopup";
            break;
        }
        prefab = path + prefabName;
        return createInstance(main, prefab, posZ);
    }

    // ---------------------------------------------
    public void    Init(  ProfileTypes  profileType)
    {
        _profileType = profileType;
    }

    private void OnDestroy() {
        evCharacterProfilePopupFinished = null;
    }

    /// <summary>
    /// Listeners are notified first, while the popup still exists, and only then does OnBack close
    /// it.
    /// </summary>
    public void OnClose() {
        if( evCharacterProfilePopupFinished != null) {
            evCharacterProfilePopupFinished( this);
        }
        OnBack();
    }
}
