/*
 * Shows a popup holding one character information image, loaded by file name. showPopup creates
 * the instance under MainRoot and calls Init right away, so the name is stored before Start runs.
 * Start then adds a ResourcesLoadFromLocal component and loads the texture into
 * _textureInformation through a callback.
 */
using UnityEngine;

public class csCharcterInfoPopup : csPopupComponentBase
{
    #region 変数

    private const int posZ = -630;

    [SerializeField] private UITexture  _textureInformation;

    /// <summary>
    /// Empty until Init runs; Start reads it as the file name inside the CharacterInfo image
    /// folder.
    /// </summary>
    private string _strFilename = string.Empty;

    #endregion

    #region 生成

    public csCharcterInfoPopup(){}

    // ----------------------------------------------
    public static csCharcterInfoPopup   showPopup(string filename)
    {
        GameObject popup = getPopup();
        
        if(popup != null)
        {
            csCharcterInfoPopup pupup_com = popup.GetComponent<csCharcterInfoPopup>();            
            pupup_com.Init(filename );
        }

        return popup != null ? popup.GetComponent<csCharcterInfoPopup>() : null;
    }

    // ----------------------------------------------
    private static GameObject getPopup()
    {
        string path, prefab;

        GameObject main = GameObject.FindWithTag("MainRoot");
        
        if(main == null)
        {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }

        path = "Project/Detect/Prefabs/Common/CharcterInfoPopup";        
        prefab = path;
        return createInstance(main, prefab, posZ);
    }

    // ----------------------------------------------
    void Start() {
        // テクスチャロード
        ResourcesLoadFromLocal lfl = (ResourcesLoadFromLocal)gameObject.AddComponent(typeof(ResourcesLoadFromLocal));
        // The file is looked up as this folder plus _strFilename; a null result only logs and
        // leaves the UITexture unchanged.
        string path = "Project/Detect/Image/CharacterInfo/";
        string filename = _strFilename;
        lfl.LoadFile(path, filename, typeof(Texture), (System.Object obj)=>{
            Texture tex = (Texture)obj;
            if(tex != null) {
                _textureInformation.mainTexture = tex;
            } else {
                MyDebug.Log("tex is null");
            }
        });
    }

    // ---------------------------------------------
    public void    Init( string filename)
    {
        _strFilename = filename;
    }

    /// <summary>
    /// Closes through the base OnBack and raises no callback.
    /// </summary>
    public void OnClose() {
        OnBack();
    }

    #endregion
}
