using UnityEngine;

// Tells the server that the player started or came back to the game (in the background).
public class csActiveLogManager : MonoBehaviour
{
    public const string kACTIVE_TYPE_INITIAL = "initial";
    public const string kACTIVE_TYPE_COMEBACK = "comeback";

    public void Send(string type)
    {
        string[] param = new string[] { "active_type", type };
        C.GM().NetMgr.SendBackgroundPacket(param, csNetManager.Url_Type.UserSetActiveLog, base.gameObject, null, null);
    }
}
