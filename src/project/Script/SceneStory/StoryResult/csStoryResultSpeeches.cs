/*
 * Result screen where the player picks a speech of the selected suspect to challenge. Init fills
 * the sub-list with the speeches. When a speech is committed, it sends the stage id, character
 * number and speech id to the server. receiveData stores the returned scene info in
 * CurrentStoryInfo and moves to the story taken from the returned scene id, going home when that
 * ends. Start loads the thumbnail named in Init, so Init must come before Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStoryResultSpeeches : csStoryResultBase
{

    [SerializeField]
    private UITexture _texChar;

    [SerializeField]
    private UISprite _spriteCharBG;

    /// <summary>
    /// キャラを表す画像
    /// </summary>
    [SerializeField]
    private UISprite _spriteChar;

    #region Views
    /// <summary>
    /// 性別を表すテキスト
    /// </summary>
    [SerializeField]
    private UILabel _labelCharInfo;
        

    [SerializeField]
    private csStoryResultSpeechesSubList _speechesSubList;
    
    #endregion Views

    /// <summary>
    /// Set in Init and read in Start; when it is null or empty, no thumbnail is loaded.
    /// </summary>
    private string _strThumbChar;

    protected override void Start()
    {
        base.Start();

        if (!string.IsNullOrEmpty(_strThumbChar))
        {
            _texChar.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _strThumbChar);
        }


    }

    public override void Init(csStoryResultSwapData data)
    {
        // The sub-list keeps only speeches whose CharNo matches the selected liar's.
        _speechesSubList.init(data.SpeechList, data.SelectedLiar.CharNo);

        // Fires when an already selected speech is tapped again; the lambda captures data for the
        // request.
        _speechesSubList.evSpeechItemCommitDoubt += (csStoryResultSpeechInfo speechInfo) =>
        {
            sendEndLiarSelection(data.LiarId, data.SelectedLiar.CharNo, speechInfo.SpeechId);
        };

        _strThumbChar = data.SelectedLiar.ThumbMessage;
        _labelCharInfo.text = data.SelectedLiar.CharSurvey;
    }

    private void sendEndLiarSelection(string liarId, int liarCharNo, string liarSpeechId)
    {
        string[] param = {
            "sce_stage_id",liarId,
            "liar_char_no",liarCharNo.ToString(),
            "liar_speech_id",liarSpeechId,
        };

        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.DTEndLiarSelection, this.gameObject, receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {

        // An empty reply returns false; a failed result check still returns true.
        if (jsonStr == null || jsonStr.Equals(String.Empty))
        {
            return false;
        }

        JSONObject jsonO = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(jsonO))
        {
            switch (type)
            {
                case csNetManager.Url_Type.DTEndLiarSelection:
                    string sceneStatus = jsoUtil.jsoStringRead(jsonO, "res_data", "u_sce_status");

                    string sceneMasterId = jsoUtil.jsoStringRead(jsonO, "res_data", "sce_master_id");
                    string stageTitle = jsoUtil.jsoStringRead(jsonO, "res_data", "stage_title");

                    int consumedHP = jsoUtil.jsoIntRead(jsonO, "res_data", "consumed_hp");

                    // Scene id, title and consumed HP are stored before the move to the story.
                    GM.GameInfo.CurrentStoryInfo.setSceneMasterId(sceneMasterId);
                    GM.GameInfo.CurrentStoryInfo.StageTitle = stageTitle;
                    GM.GameInfo.CurrentStoryInfo.NeedHPTicket = consumedHP;

                    //DT_0011 推理した結果
                    string liarResult = jsoUtil.jsoStringRead(jsonO, "res_data", "liar_result");//1:正解 2:不正解

                    int old_exp = jsoUtil.jsoIntRead(jsonO, "res_data", "old_exp");
                    int exp = jsoUtil.jsoIntRead(jsonO, "res_data", "exp");

                    string sceneNoBefore = string.Empty;
                    // Only a 14-character id yields a prefix: 03_02_05_01_02 gives 03_02_05. Any
                    // other length leaves it empty.
                    if (!string.IsNullOrEmpty(sceneMasterId) && sceneMasterId.Length == ("01_01_01_01_01").Length)
                    {
                        sceneNoBefore = sceneMasterId.Substring(0, ("01_01_01").Length);
                    }
                    // Moves to the story with the consumed HP; the completion callback returns
                    // home.
                    GameHandlerDetect.moveToStory(sceneNoBefore, consumedHP, false, false, false, 0, () =>
                    {
                        GM.MoveSceneHome();
                    });
                   
		            break;


            }
        }
        else
        {
            //エラーはコールバックの先に送り２重ポップアップを防止する
           
        }
        return true;

    }


    public void OnPrev()
    {
        // Fades out, destroys the view, removes the fade object if one was passed, then fades in
        // with no callback.
        csMoveSceneAnimation.FadeOutAlpha(
            (animOut) =>
            {
                DestroyView();

                // The fade callback may hand back null, so Remove runs only on a real object.
                if (animOut != null)
                {
                    animOut.Remove();
                }


                csMoveSceneAnimation.FadeInAlpha(null);
            });
    }

    public void OnInvestigateFile()
    {
    }

    public void OnReminisce()
    {
        // Delegates entirely to StoryResult.LoadReminisce.
        StoryResult.LoadReminisce();
    }
}
