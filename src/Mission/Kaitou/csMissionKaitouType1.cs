/*
 * Test page for the mission feature. On Start it requests the player's mission and writes the
 * returned mission_content string into a label. A failed result shows an error popup that goes
 * back home. An on-screen BACK button also returns home at any time.
 */
using UnityEngine;
using System;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

public class csMissionKaitouType1 : csFullSCComponentBase
{
    [SerializeField] private UILabel	_labelTEST;
    
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        sendGetUserMission();
    }

    /// <summary>
    /// Immediate-mode GUI drawn on every GUI pass: a 100 by 100 button at the top-left corner that
    /// moves to the home scene when pressed.
    /// </summary>
    void OnGUI()
    {
        if( GUI.Button( new Rect( 0,0,100,100 ),"BACK" ) )
        {
			GM.MoveSceneHome();
        }
    }
    
    #region 機能部
    private void sendGetUserMission()
    {
        string[] packet = new string[]
        {
        };

        GM.NetMgr.SendPacket( packet, csNetManager.Url_Type.MissionGetMission, this.gameObject, this.receiveData);  
    }
    #endregion
    
    #region レスポンス解析
    /// <summary>
    /// An empty or null body returns false; any other body returns true, whether or not the result
    /// check passed.
    /// </summary>
    private bool receiveData( csNetManager.Url_Type type, string jsonStr )
    {
        if (jsonStr == null || jsonStr.Equals (string.Empty))
        {
            return false;
        }
        
        JSONObject json = new JSONObject (jsonStr);
        
        if (jsoUtil.jsoResultCheck (json))
        {
            switch (type)
            {
                case csNetManager.Url_Type.MissionGetMission:
                {
                    string mission_content = jsoUtil.jsoStringRead(json, "res_data", "mission_content");
                    // The raw server string is shown as-is, with no parsing or formatting.
                    _labelTEST.text = mission_content;
                    break;
                }
                default:
                {
                   break;
                }
            }
        }
        else
        {
            print ("error ...? no mission??");
            // Both popup buttons move to the home scene, so dismissing the error always leaves
            // this page.
            csPopup.showPopupOK( string.Empty, csGameManager.GetString("ER000001"), csGameManager.GetString("ER000003"), (string key)=>{
                GM.MoveSceneHome();
            }, (string key)=>{
                GM.MoveSceneHome();
            });
        }
        return true;
    }
    #endregion
    
}
