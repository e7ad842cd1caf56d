/*
 * Central manager that persists across Unity scene loads and coordinates scene changes, stored
 * settings, string lookup, a keyed message bus and the parsing of server responses into
 * csGameInfo. A scene move records csSceneSwapData on a back stack (or clears it), sets SwapData,
 * shows the loading overlay, waits 0.1 s and then calls MoveScene(state). That call sets
 * eSceneState and _bSceneMoving and runs LoadLevelWithProgress. For TOPPAGE and STORY_MAP, the
 * load first waits for a server resource-id check, and receiveData or receiveDataError finishes
 * it. Awake wires up components and loads saved data. Start must fill dic before any load, because
 * the loaders index it directly.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;

/// <summary>
/// Derives from SingletonMonoBehaviour, and the static helpers below reach the live instance
/// through getInstance.
/// </summary>
public class csGameManager : SingletonMonoBehaviour<csGameManager>
{
    private const string kWEB_EV_CLOSE = "close";

    [SerializeField]
    private bool _isTouchDisable;
    /// <summary>
    /// Reports the loading overlay's own flag, and false when no overlay was found in Awake. Update
    /// also treats a visible web view as touch-disabled.
    /// </summary>
    public bool IsTouchDisable
    {
        get
        {
            if(_loading == null)
            {
                return false;
            }
            return _loading.IsTouchDisable;
        }
    }

    private csLoading _loading = null;
    /// <summary>
    /// Returns false (and logs) when no overlay exists, so callers cannot tell a missing overlay
    /// from an idle one.
    /// </summary>
    public bool IsLoading
    {
        get
        {
            if( _loading == null )
            {
                Debug.Log("LOADING NULL");
                return false;
            }
            return _loading.IsLoading;
        }
    }
    private static float LOADING_ROTATE_INTERVAL = 0.07f;

    [SerializeField]
    private GameObject _swapComponent;
    /// <summary>
    /// Read-only access to the object assigned to _swapComponent in the inspector.
    /// </summary>
    public GameObject SwapComponent { get { return _swapComponent; } }

    /// <summary>
    /// When true, MoveSceneHome goes to TEST_MOCK instead of STORY_MAP.
    /// </summary>
    public bool bMockMode = false;
    public bool bCheckResourceMode = false; // ステージ開けたらチェックしてくる

    #region public member variables

    /// <summary>
    /// Target of the most recent MoveScene(state). It is set before loading starts, so during a
    /// load it already names the scene being loaded. OnApplicationPause and the resource-check
    /// callbacks load or test this value.
    /// </summary>
    [HideInInspector]
    public SceneState eSceneState;

    /// <summary>
    /// Data for the scene being entered. The MoveScene overloads, MoveSceneNoStack and
    /// MovePrevScene replace it, and scenes read it through CheckSwapData.
    /// </summary>
    [HideInInspector]
    public csSceneSwapData SwapData;

    #endregion

    #region private member variables

    /// <summary>
    /// Maps each SceneState to a Unity scene name. InitDic fills it in Start. The loaders index it
    /// with [], so a state without an entry (only NONE) throws KeyNotFoundException there.
    /// </summary>
    private Dictionary<SceneState, string> dic = new Dictionary<SceneState, string>();
    /// <summary>
    /// Back stack of swap data. MoveScene(state, data) pushes, MovePrevScene pops the top, and
    /// MoveSceneNoStack and ClearSceneStack empty it.
    /// </summary>
    private List<csSceneSwapData> _viewStaks = new List<csSceneSwapData>();
    /// <summary>
    /// Registrations of (key, target, message name) that sendRegistedEvent dispatches with
    /// SendMessage.
    /// </summary>
    private List<EventFuncInfo> _eventFuncList = new List<EventFuncInfo>();
    private csGameInfo _gameInfo;
    private csNetManager _netmanager;
    [SerializeField]
    private csStringManager _stringManager;
    private csLocalStringParser _localString;
    [SerializeField]
    private csSoundManager _soundManager;
    private csTutorialManager _tutorialManager;
    private csBuyCoin2 _buyCoin;
    #endregion 

    #region properties

    public csGameInfo GameInfo { get { return _gameInfo; } }
    public csNetManager NetMgr { get { return _netmanager; } }
    public csStringManager StrMgr { get { return _stringManager; } }
    public csSoundManager SoundMgr { get { return _soundManager; } }
    public csTutorialManager TutorialMgr { get { return _tutorialManager; } }
    public csBuyCoin2 BuyCoin { get { return _buyCoin; } }
    
    #endregion

    #region unity event functions

    /// <summary>
    /// Order matters here: _gameInfo must be fetched before LoadUserData, LoadSettingData and
    /// LoadStorySettingData, because all three write into it. The loading overlay is located
    /// through the object tagged "Loading".
    /// </summary>
    protected override void Awake()
    {
        // Overrides the field's initial true. As a result the debug branch in LoadUserData never
        // runs from here, and OnGUI draws nothing unless something sets the flag again.
        this.bDebugMode = false;
        this._advertisersID = Extras.GetAdvertisersID();
        GameObject load = GameObject.FindGameObjectWithTag("Loading");
        this._loading = csLoading.GetLoading(load).GetComponent<csLoading>();

        // The purchase component lives on a child of this object, so it survives scene loads
        // together with the manager.
        GameObject buycoinNode = new GameObject("buycoin");
        buycoinNode.transform.parent = this.transform;
        this._buyCoin = buycoinNode.AddComponent<csBuyCoin2>();

        // Game info, network and sound are expected to exist already on this GameObject. The local
        // string parser and tutorial manager are created here because nothing assigns them
        // earlier.
        if (this._gameInfo == null) this._gameInfo = base.gameObject.GetComponent<csGameInfo>();
        if (this._netmanager == null) this._netmanager = base.gameObject.GetComponent<csNetManager>();
        if (this._soundManager == null) this._soundManager = base.gameObject.GetComponent<csSoundManager>();
        if (this._localString == null) this._localString = base.gameObject.AddComponent<csLocalStringParser>();
        if (this._tutorialManager == null) _tutorialManager = base.gameObject.AddComponent<csTutorialManager>();
        
        // Restricts input to a single touch for the whole app.
        Input.multiTouchEnabled = false;
        LoadUserData();
        LoadSettingData();
        LoadStorySettingData();

        // The base singleton setup runs only after the fields above are populated.
        base.Awake();

        // Keeps the manager and everything under it alive across Application.LoadLevel calls.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Clears and nulls the stack and the scene map. Any scene move attempted after this would hit
    /// a NullReferenceException.
    /// </summary>
    void OnDestroy()
    {
        if (this._viewStaks != null)
        {
            this._viewStaks.Clear();
            this._viewStaks = null;
        }

        if (this.dic != null)
        {
            this.dic.Clear();
            this.dic = null;
        }
    }

    /// <summary>
    /// Runs after every Awake. InitDic must finish before a loader coroutine indexes dic, and those
    /// loaders yield at least one frame before doing so.
    /// </summary>
    void Start()
    {
        this.InitDefineInfo();
        this.InitDic();
        this.InitCacheFolder();
    }

    private void InitDefineInfo()
    {
        // Both calls are static Extras setup that runs once at startup.
        Extras.SetDebugMode();
        Extras.SetAppId();
    }

    /// <summary>
    /// Uses Add, so calling this a second time throws ArgumentException on the first duplicate key.
    /// It also sends one startup analytics event, labelled by bDebugMode.
    /// </summary>
    private void InitDic()
    {
        this.dic.Add(SceneState.LANNELIA, "01_Lannelia");
        this.dic.Add(SceneState.OPENING, "Opening");
        this.dic.Add(SceneState.LOGIN, "Login");
        this.dic.Add(SceneState.TITLE, "Title");
        this.dic.Add(SceneState.TOPPAGE, "Toppage");
        this.dic.Add(SceneState.REGIST, "Regist");
        this.dic.Add(SceneState.RESOURCE_DOWNLOAD, "ResourcesDownload");
        this.dic.Add(SceneState.LOAD_STORY, "LoadStory");
        this.dic.Add(SceneState.READY_STORY, "ReadyStory");
        this.dic.Add(SceneState.STORY, "Story");
        this.dic.Add(SceneState.STORY_RESULT, "StoryResult");
        this.dic.Add(SceneState.STORY_MAP, "StoryMap");
        this.dic.Add(SceneState.HELP, "Help");
        this.dic.Add(SceneState.STAFF_ROLL, "StaffRoll");
        this.dic.Add(SceneState.SHOP, "Shop");
        this.dic.Add(SceneState.MISSION, "Mission");

        this.dic.Add(SceneState.TEST_SOUND, "testSound");
        this.dic.Add(SceneState.TEST_3DRoom, "test3DRoom");
        this.dic.Add(SceneState.TEST_SS, "testSS");
        this.dic.Add(SceneState.TEST_DOUBT_ANIMATION, "testDoubtAnimation");
        this.dic.Add(SceneState.TEST_Light, "testAnimation");
        this.dic.Add(SceneState.TEST_BLUR_STORY, "testStoryBlur");
        this.dic.Add(SceneState.TEST_BLUR_STORY2, "testStoryBlur2");
        this.dic.Add(SceneState.TEST_STORY_POSTEST_MOVE, "testStoryPosTestMove");
        this.dic.Add(SceneState.TEST_DATAUPDATE, "testDataUpdate");
        this.dic.Add(SceneState.TEST_MOCK, "MockToppage");
        this.dic.Add(SceneState.TEST_DEPTH2, "testDepth2");

        if (this.bDebugMode)
        {
            Extras.sendGAEvent("GameSystem-Debug", "StartGame");
        }
        else
        {
            Extras.sendGAEvent("GameSystem", "StartGame");
        }
    }

    /// <summary>
    /// Safe lookup: returns string.Empty for a state with no mapping, such as NONE, instead of
    /// throwing like the loaders.
    /// </summary>
    public string sceneName(SceneState sceneState)
    {
        if (this.dic.ContainsKey(sceneState)) return dic[sceneState];
        return string.Empty;
    }

    /// <summary>
    /// Starts each launch with an empty directory at C.GetTempFolderPath(). An existing one is
    /// deleted through csAssistFunc.DeleteDirectory and then created again, so nothing in it
    /// survives a restart.
    /// </summary>
    private void InitCacheFolder()
    {
        if (!Directory.Exists(C.GetTempFolderPath()))
        {
            Directory.CreateDirectory(C.GetTempFolderPath());
        }
        else
        {
            csAssistFunc.DeleteDirectory(C.GetTempFolderPath());
            Directory.CreateDirectory(C.GetTempFolderPath());
        }
    }

    /// <summary>
    /// Every frame, input is blocked if the loading overlay asks for it or a web view is showing.
    /// The result is applied to every UICamera in the loaded scenes, switching mouse, touch,
    /// keyboard and controller together. FindObjectsOfType scans the scene on each call, so new
    /// cameras are picked up within a frame.
    /// </summary>
    void Update()
    {
        bool touchFlag = IsTouchDisable;
        if(WebMediator.isShowWebview())
        {
            touchFlag = true;
        }

        UICamera[] cameraArray = FindObjectsOfType<UICamera>();
        if( cameraArray != null ) 
        {
            foreach( UICamera currentCamera in cameraArray )
            {
                // Guards against a camera destroyed between the search and this loop.
                if( currentCamera == null ) continue;
                currentCamera.useMouse = !touchFlag;
                currentCamera.useTouch = !touchFlag;
                currentCamera.useKeyboard = !touchFlag;
                currentCamera.useController = !touchFlag;
            }
        }
        // Mirrors the computed value into the serialized field so it can be watched in the
        // inspector.
        this._isTouchDisable = touchFlag;

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyUp("escape"))
            {
            }
            else if (Input.GetKey(KeyCode.Escape))
            {
            }
        }
    }

    /// <summary>
    /// Unix time in seconds of the last pause. 0 means no time has been recorded yet.
    /// </summary>
    private double _fApplicationOnPauseTime = 0;
    /// <summary>
    /// Static, set by jsoParsingUserStatus. Until a status response has been parsed, setLocalPush
    /// does nothing.
    /// </summary>
    private static bool _isHaveNextHpDateTime = false;
    
    /// <summary>
    /// On pause, records the time and schedules an HP notification. On resume, clears notifications
    /// and logs a comeback when a scene is known. A resume inside LOGIN restarts that scene.
    /// Otherwise, a resume more than 86400 s (one day) after the pause reruns the resource check
    /// when the current scene is TOPPAGE or STORY_MAP. For example, pausing at 1000 and resuming at
    /// 87401 gives 86401, which triggers the check.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Seeds the timestamp on the first callback so a first resume is not measured from zero.
        if (_fApplicationOnPauseTime == 0)
        {
            _fApplicationOnPauseTime = csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow);
        }
        // Runs before the timestamp update; setLocalPush uses only the pause flag and the HP data.
        setLocalPush(pauseStatus);
        if (pauseStatus)
        {
            _fApplicationOnPauseTime = csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow);
        }
        else
        {
            if (eSceneState != csGameManager.SceneState.NONE)
            {
                var analytics = base.gameObject.GetComponent<csActiveLogManager>();
                if (analytics == null) { analytics = base.gameObject.AddComponent<csActiveLogManager>(); }
                analytics.Send(csActiveLogManager.kACTIVE_TYPE_COMEBACK);
            }

            if (eSceneState == SceneState.LOGIN)
            {
                // Reloads the login scene with an empty back stack and swap data whose PrevScene
                // is NONE.
                this.MoveSceneNoStack(SceneState.LOGIN, new csSceneSwapData(SceneState.NONE, 0, 0));
            }
            else if (eSceneState != csGameManager.SceneState.NONE && csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow) - _fApplicationOnPauseTime > 86400d)
            {
                MyDebug.Log("PLEASE CHECK RESOURCE now time = " + (Time.time - _fApplicationOnPauseTime));
                // Restarts the one-day window so the next resume measures from now.
                _fApplicationOnPauseTime = csAssistFunc.ConvertToUnixTimestamp(DateTime.UtcNow);
                if (this.needCheckResources(this.eSceneState))
                {
                    this.downloadCheckStart();
                }
            }
        }
    }
    
    /// <summary>
    /// Schedules the HP-recovery notification on pause and clears every local push on resume. Above
    /// 3 HP it fires at the next recovery time. Otherwise it adds (4 - HP) * 3 hours to that time,
    /// so HP 1 gives 9 hours, HP 3 gives 3, and HP 0 gives 12. A recovery time that is empty or "0"
    /// schedules nothing.
    /// </summary>
    private void setLocalPush(bool pauseStatus)
    {
        if (!_isHaveNextHpDateTime)
        {
            return;
        }
        var nextHPRecoveryDateTime = GameInfo.StatusInfo.NextHPRecoveryDateTime;
        if (string.IsNullOrEmpty(nextHPRecoveryDateTime) || nextHPRecoveryDateTime.Equals("0"))
        {
            return;
        }
        if (pauseStatus)
        {
            // 非アクティブになったら通知登録 (ホーム押した時)
            string time = null;
            if (GameInfo.StatusInfo.HP > 3)
            {
                time = nextHPRecoveryDateTime;
            }
            else
            {
                var hour = ((4 - GameInfo.StatusInfo.HP) * 3);
                time = csTimeChecker.GetDateTimeAddHour(nextHPRecoveryDateTime, hour);
            }
            if (!string.IsNullOrEmpty(time))
            {
                // The notification text comes from the string table entry CM000086, with an empty
                // title.
                Extras.SetLocalPush("", GetString("CM000086"), time);
            }
        }
        else
        {
            // アクティブになったら通知消す
            Extras.ClearLocalPush();
        }
    }

    /// <summary>
    /// Key/value pairs listed by the Log view of OnGUI. The property lets other code add entries.
    /// </summary>
    private Dictionary<string, string> debugLogs = new Dictionary<string, string>();
    public Dictionary<string, string> DebugLogs { get { return debugLogs; } }
    private enum DebugStatus { None, UserInfo, Log }
    private DebugStatus debugStatus;

    /// <summary>
    /// Draws only while bDebugMode is true. Two 70x50 buttons sit at the bottom left: STATUS
    /// toggles the user-info view, and log opens csDebugPopup. Labels stack upward from 80 px above
    /// the bottom in 15 px steps, so rows sit at Screen.height - 80, -95, -110 and so on.
    /// </summary>
    void OnGUI()
    {
        if (this.bDebugMode)
        {
            float stHeight = Screen.height;
            float wValue = 0;
            float stValue = 50.0f;
            float stStateButtonWidth = 70.0f;
            if (GUI.Button(new Rect(wValue, stHeight - stValue, stStateButtonWidth, 50), "STATUS"))
            {
                this.debugStatus = (this.debugStatus == DebugStatus.UserInfo)? DebugStatus.None : DebugStatus.UserInfo;
            }
            wValue += stStateButtonWidth;
            if (GUI.Button(new Rect(wValue, stHeight - stValue, stStateButtonWidth, 50), "log"))
            {
                csDebugPopup.ShowDebugLogPopup();
            }
            

            switch (this.debugStatus)
            {
                case DebugStatus.UserInfo:
                    stValue = 80.0f;
                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "SCENE = " + Application.loadedLevelName);
                    stValue += 15.0f;

                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "DEBUGMODE = " + (bDebugMode ? "TRUE" : "FALSE"));
                    stValue += 15.0f;

                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "ID = " + this.GameInfo.UserInfo.UserID);
                    stValue += 15.0f;

                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "V " + Extras.GetAppVersion());
                    stValue += 15.0f;

                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "DEBUG SERVER = N");
                    stValue += 15.0f;

                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "debugdebug server = N");
                    stValue += 15.0f;

                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "20150409_005");
                    break;
                case DebugStatus.Log:
                    stValue = 80.0f;
                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "----- LOG -----");
                    // Each entry adds one 15 px row upward, with a wider 960 px label so long
                    // values are not clipped as early.
                    foreach (string key in debugLogs.Keys)
                    {
                        stValue += 15.0f;
                        drawDebugLabel(new Rect(0, stHeight - stValue, 960, 30), "" + key + " = " + debugLogs[key]);
                    }
                    stValue += 15.0f;
                    drawDebugLabel(new Rect(0, stHeight - stValue, 200, 30), "----- LOG -----");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Draws the text four times in black, offset one pixel diagonally each way, then once in white
    /// on top. This gives an outline readable on any background. GUI.color is left white
    /// afterwards, not restored to its previous value.
    /// </summary>
    private void drawDebugLabel(Rect rect, string str)
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(rect.x - 1, rect.y - 1, rect.width, rect.height), str);
        GUI.Label(new Rect(rect.x - 1, rect.y + 1, rect.width, rect.height), str);
        GUI.Label(new Rect(rect.x + 1, rect.y - 1, rect.width, rect.height), str);
        GUI.Label(new Rect(rect.x + 1, rect.y + 1, rect.width, rect.height), str);
        GUI.color = Color.white;
        GUI.Label(rect, str);
    }
    #endregion

    #region public functions
    /// <summary>
    /// Sends the message as a background packet with no callbacks, so its result is never observed
    /// here.
    /// </summary>
    public void sendPurchargeLog(string message)
    {
        string[] logData = new string[] { "log", message };
        NetMgr.SendBackgroundPacket(logData, csNetManager.Url_Type.TestApiPurcharge, base.gameObject, null, null);
    }

    /// <summary>
    /// Sends a tracking packet. If the csAdjustManager singleton exists, it also records the same
    /// message under the event name "doTrack".
    /// </summary>
    public void sendMyAnalyticsLog(string message)
    {
        string[] trackData = new string[] { "tag", message };
        NetMgr.SendBackgroundPacket(trackData, csNetManager.Url_Type.TrackingDoTrack, base.gameObject, null, null);
        if (SingletonMonoBehaviour<csAdjustManager>.Instance != null)
        {
            SingletonMonoBehaviour<csAdjustManager>.Instance.addEventAtDisplayName("doTrack", message);
        }
    }

    /// <summary>
    /// Public entry that receives a device token and forwards it to sendPushAddUser, which gathers
    /// the remaining fields.
    /// </summary>
    public void _callbackPushAddUser(string deviceToken)
    {
        this.sendPushAddUser(deviceToken);
    }

    /// <summary>
    /// ウェブブラウザのイベント処理
    /// </summary>
    public void WebviewEvent(string val)
    {
        // Every value, whatever it is, reaches the default branch, so every web-view event hides
        // the web view.
        MyDebug.Log("WEB VIEW EVENT = " + val);
        switch (val)
        {
            default:
                WebMediator.Hide();
                break;
        }
    }

    #region Scene MoveScene
    public void MoveSceneTitle()
    {
        // Goes to OPENING, not TITLE, and empties the back stack.
        this.MoveSceneNoStack(SceneState.OPENING, new csSceneSwapData());
    }

    /// <summary>
    /// Moves the scene home.
    /// </summary>
    public void MoveSceneHome()
    {
        // Both targets are reached without stacking, so a later MovePrevScene falls back to
        // STORY_MAP.
        if (bMockMode)
        {
            this.MoveSceneNoStack(SceneState.TEST_MOCK, new csSceneSwapData());
        }
        else
        {
            this.MoveSceneNoStack(SceneState.STORY_MAP, new csSceneSwapData());
        }
    }

    /// <summary>
    /// Moves the scene to: top
    /// </summary>
    public void MoveSceneTop()
    {
        this.MoveSceneNoStack(SceneState.TOPPAGE, new csSceneSwapData());
    }
    /// <summary>
    /// Guard against overlapping loads. MoveScene sets it. It is cleared only at the end of
    /// LoadLevelAsyncProc or by evMoveResourceDownload, and outside code can also set it through
    /// this property.
    /// </summary>
    public bool _bSceneMoving { get { return b_bSceneMoving; } set { b_bSceneMoving = value; } }
    bool b_bSceneMoving = false;
    /// <summary>
    /// The only place that actually starts a load. While another move is in progress the request is
    /// dropped and the overlay is stopped, except for LOGIN and OPENING, which never show it.
    /// Leaving LOGIN sends the initial active log. eSceneState is updated before the coroutine
    /// starts, so the resource-check callbacks load this target.
    /// </summary>
    public void MoveScene(SceneState state)
    {

        if (_bSceneMoving)
        {
            if(state != csGameManager.SceneState.LOGIN && state != csGameManager.SceneState.OPENING)
            {
                StopLoading();
            }
            return;
        }
        _bSceneMoving = true;
        if (eSceneState == SceneState.LOGIN)
        {
            var analytics = base.gameObject.GetComponent<csActiveLogManager>();
            if (analytics == null) { analytics = base.gameObject.AddComponent<csActiveLogManager>(); }
            analytics.Send(csActiveLogManager.kACTIVE_TYPE_INITIAL);
        }
        this.eSceneState = state;
        StartCoroutine(this.LoadLevelWithProgress(state));
    }

    /// <summary>
    /// Draws the loading and moves the scene after a short delay
    /// </summary>
    /// <param name="state">
    /// A <see cref="SceneState"/>
    /// </param>
    private void MoveSceneDraw(SceneState state)
    {
        // LOGIN and OPENING never show the overlay. The matching checks in MoveScene and
        // LoadLevelAsyncProc likewise skip stopping it for them.
        if (state != csGameManager.SceneState.LOGIN && state != csGameManager.SceneState.OPENING)
        {
            this.DrawLoading();
        }
        // The move itself runs later from a coroutine, so callers return before _bSceneMoving is
        // checked.
        StartCoroutine(delayMoveScene(state));
    }

    private IEnumerator delayMoveScene(SceneState state)
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the move never happens.
        yield return new WaitForSeconds(0.1f);
        this.MoveScene(state);
    }

    /// <summary>
    /// Moves the scene:
    /// </summary>
    /// <param name="state">
    /// A <see cref="SceneState"/>
    /// </param>
    /// <param name="data">
    /// A <see cref="csSceneSwapData"/>
    /// </param>
    public void MoveScene(SceneState state, csSceneSwapData data)
    {
        // Pushes data as the entry MovePrevScene will return through, and makes it the current
        // SwapData. The push happens before the delayed MoveScene(state) checks _bSceneMoving, so
        // the entry stays even if that move is dropped.
        if (C.IsShowSceneStackDebugLog)
        {
            MyDebug.Log("Add Stack data is = " + data.GetType() + "prevscene = " + data.PrevScene + ", nextscene = " + state + ", init = " + data.SceneInitType + ", preinit" + data.ScenePrevInitType);
        }
        this._viewStaks.Add(data);
        this.SwapData = data;

        this.MoveSceneDraw(state);
        if (C.IsShowSceneStackDebugLog)
        {
            MyDebug.Log("this._viewStaks = " + this._viewStaks);
            MyDebug.Log("this._viewStaks count = " + this._viewStaks.Count);
        }
    }

    /// <summary>
    /// Moves the scene no stack:
    /// </summary>
    /// <param name="state">
    /// A <see cref="SceneState"/>
    /// </param>
    /// <param name="data">
    /// A <see cref="csSceneSwapData"/>
    /// </param>
    public void MoveSceneNoStack(SceneState state, csSceneSwapData data)
    {
        // Empties the back stack before the move, so a later MovePrevScene with nothing newly
        // pushed goes to STORY_MAP.
        if (C.IsShowSceneStackDebugLog)
        {
            MyDebug.Log("NO stack move to " + state);
        }
        this.ClearSceneStack();
        this.SwapData = data;

        this.MoveSceneDraw(state);
    }

    /// <summary>
    /// Moves the prev scene:
    /// </summary>
    public void MovePrevScene()
    {
        this.MovePrevScene(null);
    }

    /// <summary>
    /// With an empty stack, moves to STORY_MAP and pushes fresh data. Otherwise the top entry
    /// decides where to go. With no argument, that entry is reused after
    /// OverWriteInitTypeFromPrevInitType. With an argument, the given data takes over after
    /// OverWriteInitTypeFromSwapData(top). A non-null PrevInitSwapData replaces either result.
    /// Example: stack [A], A.PrevScene = TOPPAGE, calling MovePrevScene() loads TOPPAGE with
    /// SwapData A and leaves the stack empty.
    /// </summary>
    public void MovePrevScene(csSceneSwapData data)
    {
        if (this._viewStaks.Count == 0)
        {
            if (C.IsShowSceneStackDebugLog)
            {
                MyDebug.Log("MOVE MYROOM BECAUSE NO HAVE STACK");
            }
            this.SwapData = new csSceneSwapData(SceneState.NONE, 0, 0);
            this.MoveScene(SceneState.STORY_MAP, this.SwapData);
        }
        else
        {
            int index = this._viewStaks.Count - 1;
            if (data == null)
            {
                this.SwapData = this._viewStaks[index];
                this.SwapData.OverWriteInitTypeFromPrevInitType();
            }
            else
            {
                this.SwapData = data;
                csSceneSwapData prevData = this._viewStaks[index];
                this.SwapData.OverWriteInitTypeFromSwapData(prevData);
            }
            if (this.SwapData.PrevInitSwapData != null)
            {
                this.SwapData = this.SwapData.PrevInitSwapData;
            }
            // PrevScene NONE sends the user to STORY_MAP. In this branch the top entry is kept and
            // a new one is pushed on top of it.
            if (this.SwapData.PrevScene == SceneState.NONE)
            {
                // 通常起動ではここから入る
                if (C.IsShowSceneStackDebugLog)
                {
                    MyDebug.Log("MOVE MYROOM BECUASE PREV STACK IS NONE");
                }
                this.SwapData = new csSceneSwapData(SceneState.NONE, 0, 0);
                this.MoveScene(SceneState.STORY_MAP, this.SwapData);
            }
            else
            {
                if (C.IsShowSceneStackDebugLog)
                {
                    MyDebug.Log("Move Prev Scene to = " + this.SwapData.PrevScene);
                }
                this.MoveSceneDraw(this.SwapData.PrevScene);
                // The pop happens right away, while the actual load waits 0.1 s in delayMoveScene,
                // so the stack is already shortened when the scene loads.
                this._viewStaks.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// ステージ解放したらチェックしてくるシーンか
    /// </summary>
    private bool needCheckResources(SceneState state)
    {
        // Only TOPPAGE and STORY_MAP wait for the server resource-id comparison before loading.
        // Every other state loads directly.
        bool result = false;
        switch (state)
        {
            case SceneState.TOPPAGE:
            case SceneState.STORY_MAP:
                result = true;
                break;
        }
        return result;
    }
    /// <summary>
    /// Clears the scene stack：
    /// </summary>
    public void ClearSceneStack()
    {
        if (C.IsShowSceneStackDebugLog)
        {
            MyDebug.Log("CLEAR STACKCLEAR STACKCLEAR STACKCLEAR STACKCLEAR STACK");
        }
        this._viewStaks.Clear();
    }
    #endregion

    /// <summary>
    /// Callback for both popup buttons and ignores the key. The resource-check path never reached
    /// LoadLevelAsyncProc, so the guard is still set and must be cleared here before moving. It
    /// then goes to LOGIN with swap data whose PrevScene is STORY_MAP.
    /// </summary>
    private void evMoveResourceDownload(string key)
    {
        this._bSceneMoving = false;
        this.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData(csGameManager.SceneState.STORY_MAP, 0, 0));
    }
    private void downloadCheckStart()
    {
        // Only sends the request. The load then continues in receiveData on success or in
        // receiveDataError on failure.
        this.sendLastResId();
    }

    #region LoadLevel

    /// <summary>
    /// general load
    /// </summary>
    /// <param name="state">
    /// A <see cref="SceneState"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    private IEnumerator LoadLevelAsyncProc(SceneState state)
    {
        // Waits 0.3 s, then polls once per frame until ResourcesLoadFromLocal.CheckLoading returns
        // false, so a new scene never starts while local resources are still loading.
        yield return new WaitForSeconds(0.3f);
        while (ResourcesLoadFromLocal.CheckLoading())
        {
            yield return null;
        }
        if (this.bDebugMode)
        {
            Extras.sendGAEvent("GameSystem-Debug", "MoveScene", state.ToString());
            Extras.sendGAScreen("DEBUG MoveScene - " + state.ToString());
        }
        else
        {
            Extras.sendGAEvent("GameSystem", "MoveScene", state.ToString());
            Extras.sendGAScreen("MoveScene - " + state.ToString());
        }

        // Throws KeyNotFoundException for NONE, the only state without a mapping.
        String scene = dic[state];
        AsyncOperation async = Application.LoadLevelAsync(scene);

        yield return async;

        // Passes eSceneState, which MoveScene set to this same state before the coroutine began.
        this._soundManager.changeScene(this.eSceneState);

        if (state != csGameManager.SceneState.LOGIN && state != csGameManager.SceneState.OPENING)
        {
            this.StopLoading();
        }

        // Runs after the new scene has replaced the old one, so the previous scene's assets are no
        // longer referenced and can be freed. The forced collection follows for the same reason.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Normal end of a move. Until this line, further MoveScene calls are dropped.
        _bSceneMoving = false;
    }
    /// <summary>
    /// load without resource check
    /// </summary>
    /// <param name="state">
    /// A <see cref="SceneState"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    private IEnumerator LoadLevelWithoutCheck(SceneState state)
    {
        // Entry used by the resource-check callbacks. It waits a frame and then runs the same
        // loader as the unchecked path.
        yield return null;
        String scene = dic[state];
        if (!string.IsNullOrEmpty(scene))
        {
            StartCoroutine(this.LoadLevelAsyncProc(state));
        }
    }

    /// <summary>
    /// load with resource check
    /// </summary>
    /// <param name="state">
    /// A <see cref="SceneState"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    private IEnumerator LoadLevelWithProgress(SceneState state)
    {
        // The one-frame yield means dic is read no earlier than the frame after MoveScene.
        // Resource-checked scenes hand off to the server request, and all others load immediately.
        yield return null;
        if (C.IsShowGMProcessDebugLog)
        {
            MyDebug.Log("LoadLevelWithProgress = " + state);
        }

        String scene = dic[state];
        if (!string.IsNullOrEmpty(scene))
        {

            if (this.needCheckResources(state))
            {
                this.downloadCheckStart();
            }
            else
            {
                StartCoroutine(this.LoadLevelAsyncProc(state));
            }
        }
    }

    #region loading
    /// <summary>
    /// Does nothing when no overlay was found in Awake.
    /// </summary>
    public void DrawLoading()
    {
        if (this._loading == null)
        {
            return;
        }

        this._loading.DrawLoading();
    }

    public void DrawLoadingMessage(string str)
    {
        // Unlike DrawLoading and StopLoading, this has no null check, so it needs the overlay
        // found in Awake. The text is applied only while the overlay is showing.
        if (this._loading.IsLoading)
        {
            this._loading.setString(str);
        }
    }
    public void StopLoading()
    {
        if (this._loading != null)
        {
            this._loading.StopLoading();
        }
    }
    #endregion
    #endregion
    #endregion
    /// <summary>
    /// Requires an exact runtime type match. If SwapData is an instance of a subclass of T, the
    /// result is null rather than the cast object.
    /// </summary>
    public T CheckSwapData<T>() where T : class
    {
        if (this.SwapData != null && this.SwapData.GetType() == typeof(T))
        {
            return this.SwapData as T;
        }
        else
        {
            return null;
        }
    }

    #region String
    /// <summary>
    /// Destroys the whole GameObject holding the string manager, including one assigned in the
    /// inspector. GetString will fail until loadStrings runs.
    /// </summary>
    public void resetString()
    {
        if (this._stringManager == null)
        {
            return;
        }
        Destroy(this._stringManager.gameObject);
        this._stringManager = null;
    }
    /// <summary>
    /// Returns false while no string manager exists; otherwise forwards to its checkLoad.
    /// </summary>
    public bool isLoadCheck()
    {
        if (this._stringManager == null)
        {
            return false;
        }
        return this._stringManager.checkLoad();
    }
    /// <summary>
    /// Returns false while no string manager exists; otherwise forwards to its checkFile.
    /// </summary>
    public bool isXmlFileCheck()
    {
        if (this._stringManager == null)
        {
            return false;
        }
        return this._stringManager.checkFile();
    }
    /// <summary>
    /// Creates the string manager on a "Strings" child only when none exists, so repeated calls are
    /// harmless.
    /// </summary>
    public void loadStrings()
    {
        if (this._stringManager == null)
        {
            GameObject strings = new GameObject("Strings");
            strings.transform.parent = this.transform;
            this._stringManager = strings.AddComponent<csStringManager>();
        }
    }
    public static string GetString(string str)
    {
        // Needs the singleton instance and a live string manager. After resetString, and before
        // loadStrings, the lookup throws NullReferenceException.
        csGameManager GM = csGameManager.getInstance;
        return GM._stringManager.GetStringFromXML(str);
    }
    public string GetLocalStringFromXML(string str)
    {
        // Reads from the parser added in Awake, which is separate from the server string manager.
        return this._localString.getString(str);
    }
    public static string GetLocalString(string str)
    {
        csGameManager GM = csGameManager.getInstance;
        return GM.GetLocalStringFromXML(str);
    }
    #endregion

    #region setting data
    /// <summary>
    /// Keys go through csAssistFunc.EncriptString, the same transform SaveSettingData uses, so both
    /// methods resolve to the same PlayerPrefs entries. A missing value defaults to 0.5, and if
    /// either is missing both are written back. A first launch therefore stores BGM 0.5 and SE 0.5.
    /// SkipON is reset to false on every call.
    /// </summary>
    public void LoadSettingData()
    {
        bool isDataDirect = true;

        string key = "";
        key = csAssistFunc.EncriptString("kuserkeysettingbgm");
        if (PlayerPrefs.HasKey(key))
        {
            float bgm = PlayerPrefs.GetFloat(key);
            _gameInfo.Bgm = bgm;
        }
        else
        {
            isDataDirect = false;
            _gameInfo.Bgm = 0.5f;
        }

        key = csAssistFunc.EncriptString("kuserkeysettingse");
        if (PlayerPrefs.HasKey(key))
        {
            float se = PlayerPrefs.GetFloat(key);
            _gameInfo.Se = se;
        }
        else
        {
            isDataDirect = false;
            _gameInfo.Se = 0.5f;
        }

        // Only the SE level feeds NGUI's global sound volume.
        NGUITools.soundVolume = _gameInfo.Se;
        
        GameInfo.SkipON = false;

        if (!isDataDirect)
        {
            SaveSettingData(_gameInfo.Bgm, _gameInfo.Se);
        }
    }

    /// <summary>
    /// Writes both volumes, flushes them to disk, then updates GameInfo and the NGUI volume, so
    /// stored and in-memory values match.
    /// </summary>
    public void SaveSettingData(float bgm, float se)
    {
        string key = "";
        key = csAssistFunc.EncriptString("kuserkeysettingbgm");
        PlayerPrefs.SetFloat(key, bgm);

        key = csAssistFunc.EncriptString("kuserkeysettingse");
        PlayerPrefs.SetFloat(key, se);

        PlayerPrefs.Save();

        GameInfo.Bgm = bgm;
        GameInfo.Se = se;
        NGUITools.soundVolume = _gameInfo.Se;
    }

    /// <summary>
    /// Booleans are stored as ints, 1 for true and 0 for false, and any nonzero value reads as
    /// true. Defaults: vibration on, fast play speed off, auto play on. Any missing key causes all
    /// three to be saved.
    /// </summary>
    public void LoadStorySettingData()
    {
        bool isDataDirect = true;

        string key = "";
        key = csAssistFunc.EncriptString("kuserkeysettingvibe");
        if (PlayerPrefs.HasKey(key))
        {
            int vibe = PlayerPrefs.GetInt(key);
            _gameInfo.Vibe = vibe != 0;
        }
        else
        {
            isDataDirect = false;
            _gameInfo.Vibe = true;
        }

        key = csAssistFunc.EncriptString("kuserkeysettingplayspeed");
        if (PlayerPrefs.HasKey(key))
        {
            int playspeed = PlayerPrefs.GetInt(key);
            _gameInfo.PlaySpeed = playspeed != 0;
        }
        else
        {
            isDataDirect = false;
            _gameInfo.PlaySpeed = false;
        }

        key = csAssistFunc.EncriptString("kuserkeysettingautoplay");
        if (PlayerPrefs.HasKey(key))
        {
            int autoplay = PlayerPrefs.GetInt(key);
            _gameInfo.AutoPlay = autoplay != 0;
        }
        else
        {
            isDataDirect = false;
            _gameInfo.AutoPlay = true;
        }
        
        if (!isDataDirect)
        {
            SaveStorySettingData(_gameInfo.Vibe, _gameInfo.PlaySpeed, _gameInfo.AutoPlay);
        }
    }

    public void SaveStorySettingData(bool isVibe, bool isPlaySpeedFast, bool isAutoPlay)
    {
        // Skips the write when nothing changed and the vibration key already exists. On a first
        // launch the fields already hold the defaults, but the vibration key is absent, so the
        // write still happens.
        if (_gameInfo.Vibe == isVibe && _gameInfo.PlaySpeed == isPlaySpeedFast && _gameInfo.AutoPlay == isAutoPlay && PlayerPrefs.HasKey(csAssistFunc.EncriptString("kuserkeysettingvibe")))
        {
            return;
        }

        string key = "";
        key = csAssistFunc.EncriptString("kuserkeysettingvibe");
        PlayerPrefs.SetInt(key, isVibe ? 1 : 0);

        key = csAssistFunc.EncriptString("kuserkeysettingplayspeed");
        PlayerPrefs.SetInt(key, isPlaySpeedFast ? 1 : 0);

        key = csAssistFunc.EncriptString("kuserkeysettingautoplay");
        PlayerPrefs.SetInt(key, isAutoPlay ? 1 : 0);

        PlayerPrefs.Save();

        _gameInfo.Vibe = isVibe;
        _gameInfo.PlaySpeed = isPlaySpeedFast;
        _gameInfo.AutoPlay = isAutoPlay;
    }
    #endregion

    #region UserData
    /// <summary>
    /// User id and password are stored encoded and decoded on read with csAssistFunc.DecriptString.
    /// The login id is stored as-is and lands in NickName. A missing key gives PlayerPrefs' default
    /// empty string.
    /// </summary>
    public void LoadUserData()
    {
        string key = "";
        string data = "";

        key = csAssistFunc.EncriptString("USERDATA_USERID");
        data = PlayerPrefs.GetString(key);
        GameInfo.UserInfo.UserID = csAssistFunc.DecriptString(data);

        key = csAssistFunc.EncriptString("USERDATA_LOGINID");
        data = PlayerPrefs.GetString(key);
        GameInfo.UserInfo.NickName = data;

        key = csAssistFunc.EncriptString("USERDATA_LOGINPW");
        data = PlayerPrefs.GetString(key);
        GameInfo.UserInfo.LoginPW = csAssistFunc.DecriptString(data);

        // Runs only in debug mode with no stored user id. Called from Awake, it never runs,
        // because bDebugMode has just been set to false.
        if (this.bDebugMode && string.IsNullOrEmpty(GameInfo.UserInfo.UserID))
        {
            GameInfo.UserInfo.UserID = string.Empty;
            GameInfo.UserInfo.NickName = string.Empty;
            GameInfo.UserInfo.LoginPW = string.Empty;
        }
    }

    /// <summary>
    /// 最後にログインしたIDを保存しておく
    /// </summary>
    public void SaveUserData(string userid, string loginid, string loginpw)
    {
        // Mirrors LoadUserData: keys always pass through EncriptString, the id and password values
        // are encoded too, and the login id is written raw.
        string key = "";
        string data = "";

        key = csAssistFunc.EncriptString("USERDATA_USERID");
        data = csAssistFunc.EncriptString( userid );
        PlayerPrefs.SetString(key, data);

        key = csAssistFunc.EncriptString("USERDATA_LOGINID");
        data = loginid;
        PlayerPrefs.SetString(key, data);

        key = csAssistFunc.EncriptString("USERDATA_LOGINPW");
        data = csAssistFunc.EncriptString( loginpw );
        PlayerPrefs.SetString(key, data);

        PlayerPrefs.Save();
    }

    public void ClearUserData()
    {
        // Resets the in-memory game info and then overwrites the three stored entries with encoded
        // empty strings. The keys remain in PlayerPrefs.
        GameInfo.ClearGameInfo();

        SaveUserData("", "", "");
    }

    #endregion

    #region ItemInfo

    public void resetMyItem()
    {
    }

    public void setMyItem(string getItemId, int cnt)
    {
    }
    /// <summary>
    /// シナリオ情報の解析
    /// </summary>
    /// <param name="jso"></param>
    public static void jsoParsingSenarioDefaultInfo( JSONObject jso )
    {
        // Every field comes from the response's res_data object and is copied unchanged into
        // CurrentStoryInfo. jsoParsingUserStatus repeats the same block.
        string scene_master_id = jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id");
        string route_title = jsoUtil.jsoStringRead(jso, "res_data", "route_title");
        string route_sub_title = jsoUtil.jsoStringRead(jso, "res_data", "route_sub_title");
        string stage_title = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
        string stage_sub_title = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
        string scene_title = jsoUtil.jsoStringRead(jso, "res_data", "scene_title");
        string scene_sub_title = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
        int consumed_hp = jsoUtil.jsoIntRead(jso, "res_data", "consumed_hp");

        // シナリオパラメータを更新
        csGameManager GM = C.GM();
        GM.GameInfo.CurrentStoryInfo.setSceneMasterId(scene_master_id);
        GM.GameInfo.CurrentStoryInfo.RouteTitle = route_title;
        GM.GameInfo.CurrentStoryInfo.RouteSubTitle = route_sub_title;
        GM.GameInfo.CurrentStoryInfo.StageTitle = stage_title;
        GM.GameInfo.CurrentStoryInfo.StageSubTitle = stage_sub_title;
        GM.GameInfo.CurrentStoryInfo.SceneTitle = scene_title;
        GM.GameInfo.CurrentStoryInfo.SceneSubTitle = scene_sub_title;
        GM.GameInfo.CurrentStoryInfo.NeedHPTicket = consumed_hp;
    }


    /// <summary>
    /// ユーザーステータスの解析
    /// </summary>
    /// <param name="jso"></param>
    public static void jsoParsingUserStatus( JSONObject jso )
    {
        // Set before any parsing, which enables local pushes from setLocalPush from then on.
        _isHaveNextHpDateTime = true;

        csGameManager GM = C.GM();

        // 誰なのか
        string user_id = jsoUtil.jsoStringRead(jso, "res_data", "user_id");
            // 通貨
        string coin = jsoUtil.jsoStringRead(jso, "res_data", "coin");
        string free_coin = jsoUtil.jsoStringRead(jso, "res_data", "free_coin");
            // HP
        string hp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
        string hpUpdateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
        string hpUpdateMaxTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
            // UsetrInfo
        string age = jsoUtil.jsoStringRead(jso, "res_data", "age");
        int paypossible = jsoUtil.jsoIntRead(jso, "res_data", "paypossible");
            // 次の情報
        string level = jsoUtil.jsoStringRead(jso, "res_data", "level");
        int unfinished_tutorial_cnt = jsoUtil.jsoIntRead(jso, "res_data", "unfinished_tutorial_cnt");
        // The colon-separated list becomes an array, so "3:7:12" gives ["3","7","12"]. It replaces
        // the tutorial master's id list.
        string[] unfinished_tutorial = jsoUtil.jsoStringRead(jso, "res_data", "unfinished_tutorial").Split(new char[] { ':'});
        string registName = jsoUtil.jsoStringRead(jso, "res_data", "regist_name" );
        string firstName = jsoUtil.jsoStringRead(jso, "res_data", "first_name" );
        string lastName = jsoUtil.jsoStringRead(jso, "res_data", "last_name" );
        GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
        GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = hpUpdateTime;
        GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = hpUpdateMaxTime;
        // Total coins are paid plus free, so coin "120" and free_coin "30" give 150.
        GM.GameInfo.StatusInfo.Coin = csAssistFunc.ToInt(coin) + csAssistFunc.ToInt(free_coin);
        GM.GameInfo.UserInfo.Age = age;
        GM.GameInfo.UserInfo.PayPossibleLimit = paypossible;
        GM.GameInfo.UserInfo.RegistName = registName;
        GM.GameInfo.UserInfo.FirstName = firstName;
        GM.GameInfo.UserInfo.LastName = lastName;
        GM.StrMgr.TutorialMaster.TutorialMasterIds = unfinished_tutorial;

        // シナリオ情報
        string scene_master_id = jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id");
        string route_title = jsoUtil.jsoStringRead(jso, "res_data", "route_title");
        string route_sub_title = jsoUtil.jsoStringRead(jso, "res_data", "route_sub_title");
        string stage_title = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
        string stage_sub_title = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
        string scene_title = jsoUtil.jsoStringRead(jso, "res_data", "scene_title");
        string scene_sub_title = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
        int consumed_hp = jsoUtil.jsoIntRead(jso, "res_data", "consumed_hp");

        string bonusId = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_bonus_id");
        float daydiff = jsoUtil.jsoFloatRead(jso, "res_data", "loginbonus_daydiff");
        int daysCount = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_dayscount");
        string content = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_content");
        string thumbnail = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_thumbnail");
        // True only for the exact string "Y"; anything else, including lower-case "y", is false.
        bool isComplete = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_complete").Equals("Y");
        int itemsCount = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_itemscount");
        int itemsCountBefore = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_itemscount_before");

        string scene_thumbnail = jsoUtil.jsoStringRead(jso, "res_data", "scene_thumbnail");
        string scene_thumbnailURL = jsoUtil.jsoStringRead(jso, "res_data", "scene_thumbnail_url");
        int scene_thumbnailVer = jsoUtil.jsoIntRead(jso, "res_data", "scene_thumbnail_ver");

        // シナリオパラメータを更新
        GM.GameInfo.CurrentStoryInfo.setSceneMasterId(scene_master_id);
        GM.GameInfo.CurrentStoryInfo.RouteTitle = route_title;
        GM.GameInfo.CurrentStoryInfo.RouteSubTitle = route_sub_title;
        GM.GameInfo.CurrentStoryInfo.StageTitle = stage_title;
        GM.GameInfo.CurrentStoryInfo.StageSubTitle = stage_sub_title;
        GM.GameInfo.CurrentStoryInfo.SceneTitle = scene_title;
        GM.GameInfo.CurrentStoryInfo.SceneSubTitle = scene_sub_title;
        GM.GameInfo.CurrentStoryInfo.NeedHPTicket = consumed_hp;

        GM.GameInfo.LoginbonusInfo.BonusId = bonusId;
        GM.GameInfo.LoginbonusInfo.Daydiff = daydiff;
        GM.GameInfo.LoginbonusInfo.DaysCount = daysCount;
        GM.GameInfo.LoginbonusInfo.Content = content;
        GM.GameInfo.LoginbonusInfo.Thumbnail = thumbnail;
        GM.GameInfo.LoginbonusInfo.IsComplete = isComplete;
        GM.GameInfo.LoginbonusInfo.ItemsCount = itemsCount;
        GM.GameInfo.LoginbonusInfo.ItemsCountBefore = itemsCountBefore;

        GM.GameInfo.CurrentStoryInfo.SceneThumbnail = scene_thumbnail;
        GM.GameInfo.CurrentStoryInfo.SceneThumbnailUrl = scene_thumbnailURL;
        GM.GameInfo.CurrentStoryInfo.SceneThumbnailVer = scene_thumbnailVer;

        int kitaPoint = jsoUtil.jsoIntRead(jso, "res_data", "pt");
        int userLevel = jsoUtil.jsoIntRead(jso, "res_data", "level");
        GM.GameInfo.StatusInfo.KitaPoint = kitaPoint;
        GM.GameInfo.StatusInfo.Level = userLevel;

        // Item counts come from the same response and are applied after the status fields.
        csGameManager.jsoParsingUserItems(jso);
    }

    /// <summary>
    /// Maps an item id to a property name through the KeyItems strings, so id "5" looks up
    /// "item_property_5". It then sets that property on ItemInfoDetect by reflection. An unknown
    /// id, an empty name or a missing property leaves the info untouched. The property must accept
    /// an int, or SetValue throws ArgumentException.
    /// </summary>
    public static void refreshUserItemDetect(string itemId, int cnt)
    {
        csGameManager GM = C.GM();
        ItemInfoDetect info = GM.GameInfo.getItemInfo<ItemInfoDetect>();

        if (info != null)
        {
            string propertyName = GM.StrMgr.KeyItems.getString("item_property_" + itemId);
            if (!string.IsNullOrEmpty(propertyName))
            {
                PropertyInfo p = typeof(ItemInfoDetect).GetProperty(propertyName);
                if (p != null)
                {
                    p.SetValue(info, cnt, null);
                }
            }
        }
    }

    /// <summary>
    /// Same reflection update as refreshUserItemDetect, but aimed at the ItemInfoKaitou record.
    /// </summary>
    public static void refreshUserItemThief(string itemId, int cnt)
    {
        csGameManager GM = C.GM();
        ItemInfoKaitou info = GM.GameInfo.getItemInfo<ItemInfoKaitou>();
        
        if (info != null)
        {
            string propertyName = GM.StrMgr.KeyItems.getString("item_property_" + itemId);
            if (!string.IsNullOrEmpty(propertyName))
            {
                PropertyInfo p = typeof(ItemInfoKaitou).GetProperty(propertyName);
                if (p != null)
                {
                    p.SetValue(info, cnt, null);
                }
            }
        }
    }

    public static void jsoParsingUserItem(JSONObject jso)
    {
        csGameManager GM = C.GM();

        // Reads a single item from res_data and applies it to the detect info only.
        string itemId = jsoUtil.jsoStringRead(jso, "res_data", "item_id");
        int cnt = jsoUtil.jsoIntRead(jso, "res_data", "cnt");

        refreshUserItemDetect(itemId, cnt);
    }

    public static void jsoParsingUserItems(JSONObject jso)
    {
        csGameManager GM = C.GM();
        {
            // Loops item_cnt times over res_data.items. With item_cnt 2, entries 0 and 1 each
            // update one property of ItemInfoDetect.
            int itemCount = jsoUtil.jsoIntRead(jso, "res_data", "item_cnt");


            for (int i = 0; i < itemCount; i++)
            {
                string itemId = jsoUtil.jsoStringRead(jso, "res_data", "items", i, "item_id");
                int cnt = jsoUtil.jsoIntRead(jso, "res_data", "items", i, "cnt");

                refreshUserItemDetect(itemId, cnt);
            }
        }
    }

    #endregion

    #region EventControl
    /// <summary>
    /// Linear search that matches only when key, target and message name are all equal. It returns
    /// the first such entry.
    /// </summary>
    private EventFuncInfo checkRegistedEvent(string key, GameObject target, string messageName)
    {
        foreach (EventFuncInfo info in this._eventFuncList)
        {
            if (info.Key.Equals(key) && info.Target.Equals(target) && info.MessageName.Equals(messageName))
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// A registration that is already present is only logged, so each triple is stored at most
    /// once.
    /// </summary>
    public void registEvent(string key, GameObject target, string messageName)
    {
        EventFuncInfo regedEvent = this.checkRegistedEvent(key, target, messageName);

        if (regedEvent != null)
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log("NONONO!!! SAME EVENT REGISTED!!!!");
                Debug.LogWarning("NONONO!!! SAME EVENT REGISTED!!!!");
            }
        }
        else
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log("############## REGIST EVENT == " + key + ",  target  = " + target.GetType() + ", name = " + target.name);
            }
            this._eventFuncList.Add( new EventFuncInfo(key, target, messageName) );
        }
    }

    /// <summary>
    /// Removes the single matching entry. Removing one that is not registered only logs.
    /// </summary>
    public void removeEvent(string key, GameObject target, string messageName)
    {
        EventFuncInfo regedEvent = this.checkRegistedEvent(key, target, messageName);

        if (regedEvent == null)
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log("NONONO!!! NO EVENT !!!!" + key + ", " + target.name + " , " + messageName);
                Debug.LogWarning("NONONO!!! NO EVENT !!!!" + key + ", " + target.name + " , " + messageName);
            }
        }
        else
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log("############## DELETE EVENT == " + key + ",  target  = " + target.GetType() + ", name = " + target.name);
            }
            this._eventFuncList.Remove(regedEvent);
        }
    }

    /// <summary>
    /// Calls SendMessage on every entry whose key matches, with DontRequireReceiver, so a target
    /// lacking the method is skipped quietly. Destroyed targets compare equal to null and are
    /// skipped but stay registered. A receiver must not register or remove events during dispatch,
    /// because changing the list inside this foreach throws InvalidOperationException.
    /// </summary>
    public void sendRegistedEvent(string key)
    {
        if (C.IsShowEventDebugLog)
        {
            MyDebug.Log("@@@@@ SEND EVENT");
        }
        foreach (EventFuncInfo info in this._eventFuncList)
        {
            if (C.IsShowEventDebugLog)
            {
                MyDebug.Log(info);
            }
            if (info.Key.Equals(key))
            {
                if (C.IsShowEventDebugLog)
                {
                    MyDebug.Log(info.Target.GetType());
                }
                MyDebug.Log(key);

                if (info != null && info.Target != null)
                {
                    info.Target.SendMessage(info.MessageName, SendMessageOptions.DontRequireReceiver);

                }
            }
        }
        if (C.IsShowEventDebugLog)
        {
            MyDebug.Log("@@@@@ END EVENT");
        }
    }

    public static void SendEvent(string key)
    {
        // Needs the singleton to exist.
        csGameManager GM = csGameManager.getInstance;
        GM.sendRegistedEvent(key);
    }
    #endregion

    #region 開始シーン処理

    public static void MoveToGameManagerCreateScene()
    {
        // Loads the scene that InitDic maps to LANNELIA, unless C.IsStartCurrentScene is true.
        if(!C.IsStartCurrentScene)
        {
            Application.LoadLevel("01_Lannelia");
        }
    }
    #endregion

    #region スパムタッチ対策
    /// <summary>
    /// Time of the last accepted button press. 0 means none has been accepted yet.
    /// </summary>
    private float _checkTouchTime = 0.0f;
    private float _checkIntervalTime = 0.2f;
    /// <summary>
    /// Filled once in Awake from Extras.GetAdvertisersID and exposed read-only below.
    /// </summary>
    private string _advertisersID;
    public string advertisersId
    {
        get
        {
            return _advertisersID;
        }
    }

    /// <summary>
    /// Rejects a press that comes less than 0.2 s after the last accepted one. Rejected presses do
    /// not move the timestamp. Example: accepted at 1.00, a tap at 1.15 returns false and a tap at
    /// 1.25 returns true.
    /// </summary>
    public bool checkEnableButtonAction()
    {
        if (this._checkTouchTime != 0.0f)
        {
            if (Time.time - this._checkTouchTime < this._checkIntervalTime)
            {
                return false;
            }
            this._checkTouchTime = Time.time;
        }
        else
        {
            this._checkTouchTime = Time.time;
        }
        return true;
    }
    #endregion

    public void addMyItem(string getItemId, int cnt)
    {
        if (cnt < 0)
        {
            cnt = 0;
        }
    }

    public void useMyItem(string getItemId, int cnt)
    {
        if (cnt < 0)
        {
            cnt = 0;
        }
    }


    private void sendPushAddUser(string deviceToken)
    {
        // Collects device type, app version, UUID, token and user id, then sends them in one
        // coroutine request.
        string device = C.getDevice();
        string appVersion = Extras.GetAppVersion();
        string userKey = this._gameInfo.UserInfo.Uuid;
        string tokenId = deviceToken;
        string userId = this._gameInfo.UserInfo.UserID;

        StartCoroutine(this.sendPushAddUser(device, appVersion, userKey, tokenId, userId));
    }

    private IEnumerator sendPushAddUser(string deviceType, string version, string userKey, string tokenId, string userId)
    {
        // The five values are joined with "/" into path segments, so [a,b,c,d,e] becomes
        // "a/b/c/d/e" after the base path.
        string[] values = new string[] { deviceType, version, userKey, tokenId, userId };
        string url = "https://push.example/apiPush/addUser/" + string.Join("/", values);
        WWW w = new WWW( url );
        
        // Polls each frame until the request finishes, then logs either the error or, when network
        // logging is on, the response text. Nothing else uses the result.
        while( !w.isDone )
        {
            yield return null;
        }

        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log( w.error  + ", URL = " + url);
        }
        else
        {
            if (C.IsShowNetworkDebugLog)
            {
                Debug.Log("w = " + w.text + ", URL = " + url);
            }
        }
    }

    #region resources check
    private void sendLastResId()
    {
        // Sends an empty parameter list. receiveData handles the reply and receiveDataError
        // handles failure.
        string[] param = new string[0];
        NetMgr.SendBackgroundPacket(param, csNetManager.Url_Type.ResourceLastResId, base.gameObject, receiveData, this.receiveDataError);

    }

    public bool receiveDataError(csNetManager.Url_Type type, string jsonStr)
    {
        // もしゲート通った後で接続エラー(取得時点では) 次のエラーまでは待っとく
        MyDebug.Log("ERROR BACKGROUND RESOURCE CHECK... MOVE SCENE TO = " + this.eSceneState);
        // On failure, loads the pending scene without the check so the move still completes.
        // Returning true reports the error as handled.
        StartCoroutine(this.LoadLevelWithoutCheck(this.eSceneState));
        return true;
    }

    /// <summary>
    /// サーバに送信するレスポンスの受信
    /// </summary>
    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // A null or empty body returns false without loading anything.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);
        // The resource branch below runs only when jsoResultCheck passes.
        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.ResourceLastResId:
                    {
                        // Compares the server's latest resource id with the copy stored raw under
                        // "kuserkeyresid", not through EncriptString. With no stored copy, or an
                        // empty server id, it stores a non-empty id and loads. With an equal id it
                        // loads. With a different id it stores the new one first, stops the
                        // overlay and shows a popup whose buttons run evMoveResourceDownload.
                        // Example: stored "41", server "42" leads to the popup.
                        string resid = jsoUtil.jsoStringRead(jso, "res_data", "last_resource_res_id");

                        if (!UnityEngine.PlayerPrefs.HasKey("kuserkeyresid") ||
                            string.IsNullOrEmpty(resid) )
                        {
                            // 既存ユーザで最初はここに入る
                            // このチェックができるユーザは最初だけ
                            if (!string.IsNullOrEmpty(resid))
                            {
                                UnityEngine.PlayerPrefs.SetString("kuserkeyresid", resid);
                                UnityEngine.PlayerPrefs.Save();
                            }
                            // 通常に処理を流す
                            StartCoroutine(this.LoadLevelWithoutCheck(this.eSceneState));
                        }
                        else if(!string.IsNullOrEmpty(resid))
                        {
                            // 前回起動時のリソースID
                            string prevResId = UnityEngine.PlayerPrefs.GetString("kuserkeyresid");

                            if (!string.IsNullOrEmpty(prevResId) && resid.Equals(prevResId))
                            {
                                StartCoroutine(this.LoadLevelWithoutCheck(this.eSceneState));
                            }
                            else
                            {
                                UnityEngine.PlayerPrefs.SetString("kuserkeyresid", resid);
                                UnityEngine.PlayerPrefs.Save();

                                this.StopLoading();
                                csPopup.showPopupOK("", "", GetString("CM000032"), evMoveResourceDownload, evMoveResourceDownload);
                            }
                        }
                        else
                        {
                            StartCoroutine(this.LoadLevelWithoutCheck(this.eSceneState));
                            return true;
                        }
                    }
                    break;
            }
        }

        return true;
    }
    #endregion



    #region 各種設定
    /// <summary>
    /// Every value except NONE has a scene name in InitDic. NONE marks "no previous scene" in swap
    /// data and "no scene yet" in eSceneState.
    /// </summary>
    public enum SceneState
    {
        NONE,
        OPENING,
        LOGIN,
        LANNELIA,
        TITLE,
        SHOP,
        TOPPAGE,
        REGIST,
        RESOURCE_DOWNLOAD,
        READY_STORY,
        STORY,
        LOAD_STORY,
        STORY_RESULT,
        MISSION,
        STORY_MAP,
        HELP,
        STAFF_ROLL,

        TEST_SOUND,
        TEST_Light,
        TEST_3DRoom,

        TEST_SS,
        TEST_DOUBT_ANIMATION,
        TEST_BLUR_STORY,
        TEST_BLUR_STORY2,
        TEST_STORY_POSTEST_MOVE,
        TEST_DATAUPDATE,
        TEST_MOCK,
        TEST_DEPTH2,
    }
    #endregion

    /// <summary>
    /// Sends only when C.IsTestDoubtsTracking is true. Success maps to "D", Neutral to "N", and
    /// anything else, including Failed, to "F".
    /// </summary>
    public void sendTestRecordDoubts(string sceneNo, string idx, string content, string charNo, csStory.DoubtResult doubtResult)
    {
        if(!C.IsTestDoubtsTracking)
        {
            return;
        }

        string doubtresult;
        switch(doubtResult)
        {
            case csStory.DoubtResult.Success:
                doubtresult = "D";
                break;
            case csStory.DoubtResult.Neutral:
                doubtresult = "N";
                break;
            case csStory.DoubtResult.Failed:
            default:
                doubtresult = "F";
                break;
        }
        // The packet body is alternating key and value strings.
        string[] doubtsData = new string[]
    {
        "sce_master_id", sceneNo, "sce_idx", idx, "content", content, "char_no", charNo, "doubt_result", doubtresult
    };

        NetMgr.SendBackgroundPacket(doubtsData, csNetManager.Url_Type.TestRecordDoubtResult, base.gameObject, null, null);
    }

    public void sendTestRecordPlayTime(string sceneNo, float playTime)
    {
        // Sends only when C.IsTestPlayTimeTracking is true. The play time is sent as the float's
        // default ToString text.
        if (!C.IsTestPlayTimeTracking)
        {
            return;
        }

        string[] playTimeData = new string[]
    {
        "sce_master_id", sceneNo, "play_time", playTime.ToString()
    };

        NetMgr.SendBackgroundPacket(playTimeData, csNetManager.Url_Type.TestRecoredPlayTime, base.gameObject, null, null);
    }

    /// <summary>
    /// Initialized to true but overwritten with false at the start of Awake.
    /// </summary>
    public bool bDebugMode = true;
    public string testUsetID = "10000028";
}
