/*
 * The constructor builds the UserInfo once. ClearGameInfo empties its id fields and replaces the
 * status, story, login-bonus and item holders with new objects. Typed getters cast the item holder
 * and convert the current story to a subclass on demand. The converted story is stored, so later
 * calls return the same object.
 */
using System.Reflection;
using UnityEngine;

// The player's state and settings, on the GameManager object.
public class csGameInfo : MonoBehaviour
{
    public UserInfo UserInfo { get; private set; }
    public StatusInfo StatusInfo { get; private set; }
    public StoryInfo CurrentStoryInfo { get; private set; }
    public LoginbonusInfo LoginbonusInfo { get; private set; }
    public ItemInfo ItemInfo { get; private set; }

    public float Bgm { get; set; }
    public float Se { get; set; }
    public bool Vibe { get; set; }
    public bool PlaySpeed { get; set; }
    public bool AutoPlay { get; set; }
    public bool SkipON { get; set; }
    public bool Push { get; set; }
    public bool AutoUseTicket { get; set; }
    public bool AutoSaveInfo { get; set; }
    public int TestIdx { get; set; }

    // seconds before the auto play goes on
    public float CurrentAutoPlaySpeed { get { return this.PlaySpeed ? 1f : 2f; } }

    /// <summary>
    /// Chosen once when the component is created. Android and iPhone players get their own type;
    /// every other platform, including the editor, gets PC.
    /// </summary>
    public MaketType marketType = (Application.platform == RuntimePlatform.Android) ? MaketType.ANDROID
        : (Application.platform == RuntimePlatform.IPhonePlayer) ? MaketType.IPHONE : MaketType.PC;

    public string _debugLastPlayIdx = string.Empty;

    public csGameInfo()
    {
        this.UserInfo = new UserInfo();
        ClearGameInfo();
    }

    public void ClearGameInfo()
    {
        this.UserInfo.ClearUserInfo();
        this.StatusInfo = new StatusInfo();
        this.CurrentStoryInfo = new StoryInfo();
        this.LoginbonusInfo = new LoginbonusInfo();
        this.ItemInfo = new ItemInfoDetect();
    }

    public T getItemInfo<T>() where T : ItemInfo
    {
        // Returns null when the held item info is not a T.
        return this.ItemInfo as T;
    }

    // the current story as the kind T asks for (a story of another kind becomes one of kind T, keeping the common values)
    public T getCurrentStoryInfo<T>() where T : StoryInfo, new()
    {
        T info = this.CurrentStoryInfo as T;
        if (info == null)
        {
            info = new T();
            // Copies each instance field that reflection lists on StoryInfo, public or not, so
            // values set before the conversion survive. Fields added by the subclass start at
            // their defaults.
            foreach (FieldInfo field in typeof(StoryInfo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(info, field.GetValue(this.CurrentStoryInfo));
            }
            this.CurrentStoryInfo = info;
        }
        return info;
    }
}
