/*
 * Runs the startup login chain on the login screen and reveals the top page's tap-to-start once it
 * finishes. Awake wires purchase and download events and hides tap-to-start. Start then begins or
 * skips the resource download. When the download finishes, a user without a valid id first logs in
 * anonymously, and the reply's user id, flags and purchase date are stored. Both paths then send
 * the end-of-tutorial step and request the user state, whose reply initialises tutorial data.
 * evLoginFinished shows a retry popup if a purchase is pending, or else shows tap-to-start.
 */
using UnityEngine;
using System;
using System.Text;


public class csLoginPage : csFullSCComponentBase
{
	/// <summary>
	/// Download component whose finish event, subscribed in Awake, starts the login chain.
	/// </summary>
	[SerializeField] private	csResourcesDownload	_resoucesDownload;
    /// <summary>
    /// Top page component taken from the prefab loaded in Awake; later handlers call ShowTapToStart
    /// on it.
    /// </summary>
    private csTopProjectTopPage _topPage;

	protected override void Awake ()
	{
		base.Awake ();

        // These three subscriptions are removed in OnDestroy, so GM.BuyCoin and the download
        // component keep no handler on a destroyed page.
        GM.BuyCoin.evCompleteBuyPop += evCompleteConsume;
		GM.BuyCoin.evInvalidBuyPop += evInvalidConsume;
        _resoucesDownload.evResourcesDownloadFinished += evResourcesDownloadFinished;

        // Tap-to-start stays hidden from here until evLoginFinished or one of the purchase
        // handlers shows it again.
        var pref = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), string.Empty, "TopPage");
        this._topPage = pref.GetComponent<csTopProjectTopPage>();

        if (this._topPage != null)
        {
            this._topPage.HideTapToStart();
        }
    }

    protected override void Start()
	{
		base.Start();

        // Start runs after Awake, so the finish handler is already subscribed when either download
        // call begins.
        if (C.IsResourceDownloadSkip)
        {
            _resoucesDownload.OnSkipDownload();
        }
        else
        {
            _resoucesDownload.StartDownload();
        }
    }

    private void OnDestroy()
	{
		GM.BuyCoin.evCompleteBuyPop -= evCompleteConsume;
		GM.BuyCoin.evInvalidBuyPop -= evInvalidConsume;
		_resoucesDownload.evResourcesDownloadFinished -= evResourcesDownloadFinished;
    }

	/// <summary>
	/// A user id rejected by IsInvalidUserId goes through the anonymous login first; a valid one
	/// skips straight to the tutorial and user-state requests.
	/// </summary>
	private void evResourcesDownloadFinished(csResourcesDownload resoucesDownload)
    {
        if (GM.GameInfo.UserInfo.IsInvalidUserId())
        {
            sendLoginWithoutId();
        }
        else
        {
            sendMyEndTutorial();
        }
    }

    private void evLoginFinished()
    {
        // Hides the download page's progress display before anything else happens.
        _resoucesDownload.ResourcesDownloadPage.isHideProgress = true;

        // Pending product info is checked before a suspended payment, and both only while
        // GM.BuyCoin is not working. Each popup wires both of its buttons to the same retry, so
        // closing it also retries. Tap-to-start is shown only when neither case applies; otherwise
        // a purchase event shows it later.
        if (PaymentChacker.ProductInfoCheck() && !GM.BuyCoin.IsWorking) {
            MyDebug.Log("have payment info");
            csPopup.showFitPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000014"), evSendRetry, evSendRetry);
		}
        else if (PaymentChacker.IsSuspendedPayment && !GM.BuyCoin.IsWorking) {
            MyDebug.Log("have payment");
            csPopup.showFitPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000014"), evConsumeRetry, evConsumeRetry);
		}
        else
        {
            this._topPage.ShowTapToStart();
        }
    }

	/// <summary>
	/// Both popup buttons land here and ignore the key; the retry outcome comes back through the
	/// GM.BuyCoin events subscribed in Awake.
	/// </summary>
	private void evSendRetry(string key) {
		GM.BuyCoin.sendPopupRetry();

	}
	private void evConsumeRetry(string key) {
		GM.BuyCoin.consumeRetry();
	}
	/// <summary>
	/// Completed purchase: shows the bottom message and then unlocks tap-to-start.
	/// </summary>
	private void evCompleteConsume() {
		csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("IT000022"));
        this._topPage.ShowTapToStart();
	}
	/// <summary>
	/// A failed purchase still unlocks tap-to-start, so the player is never stuck on this screen.
	/// </summary>
	private void evInvalidConsume() {
        this._topPage.ShowTapToStart();
	}

    private void sendLoginWithoutId()
    {
        // The request carries no parameters of its own; any identification is left to GM.NetMgr.
        var packet = new string[]
        {
        };

        GM.NetMgr.SendPacket(packet, csNetManager.Url_Type.UserLoginWithoutId, this.gameObject, receiveData);
    }

    private void sendMyEndTutorial()
    {
        // The tutorial manager returns whether it sent a request. If it did, the success delegate
        // and the second callback both continue to sendGetUserStates.
        bool isSendMyEndTutotial = csTutorialManager.sendMyEndTutorial(
			delegate( string[] arg )
			{
				this.sendGetUserStates();
			},
			this.sendGetUserStates
        );

        // If nothing was sent no callback will fire, so the user-state request is made directly to
        // keep the chain moving.
        if (isSendMyEndTutotial == false)
        {
            this.sendGetUserStates();
        }
    }

	private void sendGetUserStates()
	{
		var packet = new string[]
		{
		};

		GM.NetMgr.SendPacket(packet, csNetManager.Url_Type.MyGetUserState, this.gameObject, receiveData);
	}

    /// <summary>
    /// Shared reply handler for both requests sent from this page. An empty or null body returns
    /// false before parsing; any other body returns true, even when jsoResultCheck fails and
    /// nothing is done.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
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
                case csNetManager.Url_Type.UserLoginWithoutId:
                    {
                        string userID   = jsoUtil.jsoStringRead (json, "res_data", "user_id");
                        // Only the exact string "Y" counts as true; "N", "y" or anything else
                        // gives false.
                        bool   isNew    = jsoUtil.jsoStringRead (json, "res_data", "new_id"       ).Equals("Y") ? true : false;
                        bool   isUnread = jsoUtil.jsoStringRead (json, "res_data", "unread_flag"  ).Equals("Y") ? true : false;

                        // Either flag marks a first-time play, e.g. new_id "N" with unread_flag
                        // "Y" gives true.
                        GM.GameInfo.UserInfo.IsFirstTimePlay = (isNew || isUnread);
                        GM.GameInfo.UserInfo.UserID = userID;
                        // The new id is saved with the nickname and password already held, so the
                        // next start takes the valid-id branch.
                        GM.SaveUserData(userID, GM.GameInfo.UserInfo.NickName, GM.GameInfo.UserInfo.LoginPW);

                        // Push status uses "1" rather than "Y" as its true value.
                        bool   push     = jsoUtil.jsoStringRead (json, "res_data", "push_status"  ).Equals("1") ? true : false;

                        GM.GameInfo.Push = push;
                        
                        string strLastPurchase = jsoUtil.jsoStringRead(json, "res_data", "last_purchase_date");
                        GM.GameInfo.StatusInfo.LastPurchaseDate = strLastPurchase;

                        Extras.sendGAUserId(userID);
                    }

                    // After the anonymous login the chain rejoins the same path a valid user
                    // takes.
                    this.sendMyEndTutorial();
                    break;
                case csNetManager.Url_Type.MyGetUserState:
                    {
                        // The user status is parsed first, then the tutorial scene data is built
                        // from the master list, and the tutorial manager is initialised from that
                        // same list.
                        csGameManager.jsoParsingUserStatus(json);

                        var listTutorialMaster = GM.StrMgr.TutorialMaster.GetList(GM.StrMgr.TutorialMaster.TutorialMasterIds);
                        GM.StrMgr.TutorialData.makeSceneDataList(listTutorialMaster);

                        csTutorialManager.Init(listTutorialMaster);
                    }

                    // Runs after the status has been parsed, so it uses the user id that is
                    // current at that point; only then is the login treated as finished.
                    Extras.SetPushAppId( GM.GameInfo.UserInfo.UserID );
                    evLoginFinished();
                    break;
                default:
                    break;
            }
        }
        else
        {
        }
        return true;
    }
}
