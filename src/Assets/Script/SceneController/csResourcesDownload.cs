/*
 * Downloads game resources before login. Start keeps the screen awake and warns when free space is
 * under 200 MB. If playAutomatically is set, it then either skips to the completed path or adds a
 * ResourceFileManager that reports back through NextScene and showErrorPop by name. Update polls
 * that manager every frame for progress, remaining time, file counts and lost connection.
 * NextScene ends in an error or disk-full popup that quits, or reloads strings and, after the
 * page's finish animation, raises evResourcesDownloadFinished or goes to login.
 * isEnableNetErrorPop makes the network popup or timeout reload fire at most once.
 */
using UnityEngine;
using System.Collections;


public class csResourcesDownload : csSceneBase
{
    public delegate void ResourcesDownloadFinished( csResourcesDownload resourcesDownload );

    /// <summary>
    /// When a listener is set, it decides where to go after the download instead of the default
    /// move to login; cleared in OnDestroy.
    /// </summary>
    public event ResourcesDownloadFinished evResourcesDownloadFinished = null;


    /// <summary>
    /// Seconds a disconnect may last before the scene is reloaded.
    /// </summary>
    public const float TIMEOUT_TIME = 10f;
	//インターネット接続エラー
    const string KEY_ERROR = "LT000007";

    private csResourcesDownloadPage _resourcesDownlaodPage = null;
    private ResourceFileManager _resourceFileManager = null;
    /// <summary>
    /// Holds the highest progress seen, so the displayed bar never moves backward.
    /// </summary>
    private float _downloadProg = 0;
    private bool _isFinished = false;
    public bool playAutomatically = true;
    /// <summary>
    /// Latch set by the network popup or timeout reload; it blocks repeats and the Error-phase
    /// popup.
    /// </summary>
    private bool isEnableNetErrorPop = false;


    public csResourcesDownloadPage ResourcesDownloadPage
    {
        get { return _resourcesDownlaodPage; }
    }

    protected override void Awake()
    {
        base.Awake();

        _isFinished = false;
        if (ObjectPage != null)
            _resourcesDownlaodPage = ObjectPage.GetComponent<csResourcesDownloadPage>();
    }

    protected override void Start()
    {
        base.Start();

		UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// ストレージチェック.

		if (Extras.GetFreeSpaceAtMB () < 200) {

			csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("ER000015"));
		
		}

        if (this.playAutomatically)
        {
            if (C.IsResourceDownloadSkip)
                this.OnSkipDownload();
            else
                this.StartDownload();
        }
    }

    void OnDestroy()
    {
        this.evResourcesDownloadFinished = null;
    }

    // Button Event Handle -----------------------------------------------------------------
    public void OnDownloadStart()
    {
        this.StartDownload();
    }

    // Button Event Handle -----------------------------------------------------------------
    public void OnSkipDownload()
    {
        this.NextScene(ResourceFileManager.Phase.ComparingFiles);
    }

    public void StartDownload()
    {
        // A new manager component is added on each call, from Start or the download button.
        _resourceFileManager = (ResourceFileManager)gameObject.AddComponent(typeof(ResourceFileManager));
        // The two names match this component's NextScene and showErrorPop.
        _resourceFileManager.setFunctionName( "NextScene", "showErrorPop");
        _resourceFileManager.Init(GM, gameObject, C.getDevice(), Extras.GetAppVersion());
    }

    protected override void Update()
    {
        base.Update();

        //- Resource Update-------------------------------------------
        if (_resourceFileManager == null)
            return;

        if (_resourceFileManager.FTotalProgress() != 0)
        {
            float dp = this._downloadProg;
            // If the manager reports 0.40 after 0.42 was stored, 0.42 stays and the label reads
            // "42".
            if ( dp < _resourceFileManager.FTotalProgress() )
            {
                this._downloadProg = _resourceFileManager.FTotalProgress();
                dp = this._downloadProg;
            }
            float progressValue = dp;
            
            string downloadInfo = (dp *100).ToString("0");
            string hour = string.Empty;
            string minute = string.Empty;
            
            int necessaryTime = (int)_resourceFileManager.GetNecessaryTime();
            // Time is shown only when it is not negative and the transfer rate was updated at
            // least twice; 135 splits into "2" and "15".
            if ( 0 <= necessaryTime && 2 <= _resourceFileManager.UpdateTransferRateCnt() )
            {
                hour = (necessaryTime / 60).ToString();
                minute = (necessaryTime % 60).ToString();
            }
            _resourcesDownlaodPage.SetDownloadStatus(dp, progressValue, downloadInfo, hour, minute);
        }

        //  Check Disconnect Time Out-----------------------------------------------------------
        if( !this.isEnableNetErrorPop )
        {
            // Reloads once the disconnect has lasted over TIMEOUT_TIME seconds and the download
            // has not finished.
            if ( !this._isFinished &&
                0 < _resourceFileManager.DisconnectStartTime() &&
                TIMEOUT_TIME < Time.time - _resourceFileManager.DisconnectStartTime() )
            {
                this.isEnableNetErrorPop = true;
                evReloadScene(string.Empty);
            }
            
            // Check online status.
            if (!GM.NetMgr.IsNetWorkOn)
            {
                MyDebug.Log("NET WORK NOT ON");
                showErrorPop();
            }
        }
        
        // Check download stausus-----------------------------------------------------------
        string currentStatLabel = _resourceFileManager.StrCurrentStatus;
        string downloadFileCountLabel = string.Empty;

        if (_resourceFileManager.IDownloadCnt() > 0)
        {
            string fin = _resourceFileManager.IDownloadFinishCnt().ToString();
            string all = _resourceFileManager.IDownloadCnt().ToString();

            //all files are present in cache.
            if (_downloadProg == 1)
            {
                    downloadFileCountLabel = all + "/" + all;
            }
            else
            {
                    downloadFileCountLabel = fin + "/" + all;
            }
        }

        _resourcesDownlaodPage.SetDownloadFilename(currentStatLabel, downloadFileCountLabel);
    }

    void showErrorPop()
    {
        // Only the first call shows the popup; both of its callbacks reload.
        if( !this.isEnableNetErrorPop )
        {
            this.isEnableNetErrorPop = true;
            csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000002"), evReloadScene, evReloadScene, null);
        }
    }

    void evReloadScene( string key )
    {
        // Goes to login with swap data whose previous scene is OPENING; the key is ignored.
        GM.MoveSceneNoStack( csGameManager.SceneState.LOGIN, new csSceneSwapData( csGameManager.SceneState.OPENING, 0, 0 ) );
    }

    void NextScene(ResourceFileManager.Phase phase)
    {
        // If Error.---------------------------------------------------------------
        if (phase == ResourceFileManager.Phase.Error)
        {
            // No close-app popup if the network popup has already been shown.
            if( !this.isEnableNetErrorPop )
            {
                csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString(KEY_ERROR), evCloseApp, evCloseApp, null);
            }
        }
        else if(phase == ResourceFileManager.Phase.DiskFull )
        {
			csPopup.showPopupOK(string.Empty, string.Empty, GM.GetLocalStringFromXML("ER000012"), delegate(string name) {
				Application.Quit();
			}, null);
        }
        else
        {
            // Marks the download finished, which stops the disconnect timeout check in Update.
            this._isFinished = true;
            
            // Load Strings.--------------------------------------------
            GM.resetString();
            GM.loadStrings();

            // progress to 100%.
            _resourcesDownlaodPage.SetFinishDownload(delegate() {
                StartCoroutine(waitingLoadString());
            });
        }
    }

    void evCloseApp( string key )
    {
        Application.Quit();
    }

    IEnumerator waitingLoadString()
    {
        // Make Multiplex for Message with csResourcesDownloadHelper-----
        if (this.evResourcesDownloadFinished != null)
        {
            // Passes this component so the listener can read its page.
            this.evResourcesDownloadFinished(this);
        }
        else
        {
            GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
        }
        yield return null;
    } // void WaitingLoadString()
} // class csResourcesDownload
