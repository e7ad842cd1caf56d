/*
 * Sends HTTP POST requests to the game server and routes the replies back to caller callbacks.
 * Awake caches device details and finds the game manager, and Start sets the base URL and fills
 * the table that maps each Url_Type to a path. Requests must come after both, because InitForm
 * reads the cached fields and gi, and the senders read that table. SendPacket runs the foreground
 * coroutine send, which shows the loading overlay, waits at most 10 seconds and branches on the
 * server's result code. SendBackgroundPacket runs sendBackgroundAPI quietly with a 180 second
 * limit and treats only code 200 as success.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using UnityEngine;
using System;

public class csNetManager : MonoBehaviour {

	private csGameInfo gi;
	private csGameManager gm;

	/// <summary>
	/// Filled by InitDic during Start and emptied and set to null in OnDestroy, so sends made
	/// before Start or after destruction will not find their path.
	/// </summary>
	private Dictionary<Url_Type, string> dic = new Dictionary<Url_Type, string>();

	/// <summary>
	/// Every member except Error gets a path in InitDic. Error is passed to callbacks in place of
	/// the request type to signal a failed call.
	/// </summary>
	public enum Url_Type {
		Error,
		NoticeGetNotice,
		HelpGetQuestionAndAnswerList,
		MyGetUserState,
		UserLoginWithoutId,
		UserTryMoveDevice,
		UserSetActiveLog,
		MyRegistUserName,
		MyEndTutorial,
		MyShareCharge,
		MyGetHp,
		MyGetMapUserState,
		MyRegistMoveDevice,
		TrackingDoTrack,
		STGetScenario,
		STGetSiori,
		STEndScene,
		STEndStage,
		STEndRoute,
		STDoOverAgain,
		STSetSiori,
		STGetSioriList,
		STReturnToBranchFromBad,
		STGetStageList,
		STGetSceneList,
		STGetSubList,
		STEndSideScene,
		DTGetReinvestigationInfo,
		DTEndReinvestigation,
		DTEndReinvestigationStage,
		DTReturnReinvestigation,
		DTGetLiarSelection,
		DTEndLiarSelection,

		MissionGetMission,

		ResourceLastVersion,
		ResourceLastResource,
		ResourceLastFiles,
		ResourceLastResId,

		ShopGetGeneralItemList, 
		ShopGetPackageItemList,
		ShopBuyGeneralItem,
		ShopBuyDirectItem,
		ShopBuyPackageItem,
		ShopGetMyItemList,
		ShopUseMemoItem, 
		ShopUseDoubtGlassesItem, 
		ShopGetCoinList,
		ShopUseARItem,
		ShopGetCoinAndGeneralItemList,
		
		PaymentSetAge,
		PaymentChargeCoin,
		PaymentResponseCoin,
		PaymentGetMyCoin,
		PaymentCoinRecord,
		PaymentNonConsumableItemBuy,

		PushSetStatus,
		
		TutorialClearActionEachTutorialStep,
		
		TestGetScenario,
		TestApiPurcharge,
		TestGetRow,
		TestAppInfo,
		TestRecordDoubtResult,
		TestRecoredPlayTime,
		TestScenarioMisazoOngoing,

		WebInquiry,
		StaffJumpScene,
	};
	
	private string _sysOS = string.Empty;
	private string _sysDeviceModel = string.Empty;
	private string _sysGraphicDeviceName = string.Empty;
	private string _proccessorType = string.Empty;
	private string _systemMemorySize = string.Empty;
	
	private string strURL = string.Empty;
	/// <summary>
	/// Seconds that send waits after a transport error before calling an error handler or showing
	/// the retry popup.
	/// </summary>
	float _fRetryDelayTime = 1.5f;

	/// <summary>
	/// Set by SendPacket and cleared when send finishes or times out. The background path never
	/// changes it.
	/// </summary>
	bool _isConnect = false;
	public bool isConnect {  get { return _isConnect; } }

	/// <summary>
	/// The iPhone generation, or an empty string when it is missing, is put in front of the device
	/// model so both go to the server in one field. The GameManager tag lookup needs that object to
	/// exist before this component wakes.
	/// </summary>
	void Awake() {
		Dictionary<string, string> dicSysInfo = csAssistFunc.GetSysInfo();
		_sysOS = csAssistFunc.getDicObject(dicSysInfo, "operatingSystem");
		_sysGraphicDeviceName = csAssistFunc.getDicObject (dicSysInfo, "graphicsDeviceName");
		_systemMemorySize = csAssistFunc.getDicObject(dicSysInfo, "systemMemorySize");
		string iphoneGeneration = csAssistFunc.getDicObject(dicSysInfo, "iPhone.generation");
		if (iphoneGeneration == null) iphoneGeneration = string.Empty;
		_sysDeviceModel = iphoneGeneration + csAssistFunc.getDicObject(dicSysInfo, "deviceModel");
		_proccessorType = csAssistFunc.getDicObject(dicSysInfo, "processorType");
		
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<csGameManager>();
		gi = gm.GameInfo;
	}
	
	// Use this for initialization
	void Start () {
		// The base URL and the path table are set here, so every request path is strURL followed
		// by the path from the table.
		strURL = "https://api.example";
		
		InitDic();
	}
	
	void OnDestroy() {
		if (dic != null) {
			dic.Clear();
			dic = null;
		}
	}
	
	/// <summary>
	/// Uses Add, so a second call would throw ArgumentException on the first duplicate key. Some
	/// paths do not follow the enum name, for example STGetSubList maps to getSideStoryList and
	/// TestApiPurcharge maps to a payment path.
	/// </summary>
	void InitDic() {
		dic.Add(Url_Type.NoticeGetNotice, "/apiNotice/getNotice");
		dic.Add(Url_Type.HelpGetQuestionAndAnswerList, "/apiHelp/getQuestionAndAnswerList");
		dic.Add(Url_Type.MyGetUserState, "/apiMy/getUserState");
		dic.Add(Url_Type.UserLoginWithoutId, "/apiUser/loginWithoutId");
		dic.Add(Url_Type.UserTryMoveDevice, "/apiUser/tryMoveDevice");
		dic.Add(Url_Type.UserSetActiveLog, "/apiUser/setActiveLog");
		dic.Add(Url_Type.TrackingDoTrack, "/apiTracking/doTrack");
		dic.Add(Url_Type.MyRegistUserName, "/apiMy/registUserName");
		dic.Add(Url_Type.MyEndTutorial, "/apiMy/endTutorial");
		dic.Add(Url_Type.MyShareCharge, "/apiMy/shareCharge");
		dic.Add(Url_Type.MyGetHp, "/apiMy/getUserHp");
		dic.Add(Url_Type.MyGetMapUserState, "/apiMy/getMapUserState");
		dic.Add(Url_Type.MyRegistMoveDevice, "/apiMy/registMoveDevice");
		dic.Add(Url_Type.STGetScenario, "/apiScenario/getScenario");
		dic.Add(Url_Type.STGetSiori, "/apiScenario/getSiori");
		dic.Add(Url_Type.STEndScene, "/apiScenario/endScene");
		dic.Add(Url_Type.STEndStage, "/apiScenario/endStage");
		dic.Add(Url_Type.STEndRoute, "/apiScenario/endRoute");
		dic.Add(Url_Type.STDoOverAgain, "/apiScenario/doOverAgain");
		dic.Add(Url_Type.STSetSiori, "/apiScenario/setSiori");
		dic.Add(Url_Type.STGetSioriList, "/apiScenario/getSioriList");
		dic.Add(Url_Type.STReturnToBranchFromBad, "/apiScenario/returnToBranchFromBad");
		dic.Add(Url_Type.DTGetReinvestigationInfo, "/apiReinvestigation/getReinvestigationInfo");
		dic.Add(Url_Type.DTEndReinvestigation, "/apiReinvestigation/endReinvestigation");
		dic.Add(Url_Type.DTEndReinvestigationStage, "/apiReinvestigation/endReinvestigationStage");
		dic.Add(Url_Type.DTReturnReinvestigation, "/apiReinvestigation/returnReinvestigation");
		dic.Add(Url_Type.DTGetLiarSelection, "/apiLiar/getLiarSelection");
		dic.Add(Url_Type.DTEndLiarSelection, "/apiLiar/endLiarSelection");
		
		dic.Add(Url_Type.STGetStageList, "/apiScenario/getStageList");
		dic.Add(Url_Type.STGetSceneList, "/apiScenario/getSceneList");
		dic.Add(Url_Type.STGetSubList, "/apiScenario/getSideStoryList");
		dic.Add(Url_Type.STEndSideScene, "/apiScenario/endSideScene");

		dic.Add(Url_Type.MissionGetMission, "/apiMission/getUserMission");

		dic.Add(Url_Type.ResourceLastVersion, "/apiResource/lastVersion");
		dic.Add(Url_Type.ResourceLastResource, "/apiResource/lastResource");
		dic.Add(Url_Type.ResourceLastFiles, "/apiResource/lastFiles");
		dic.Add(Url_Type.ResourceLastResId, "/apiResource/lastResId");

		dic.Add(Url_Type.ShopGetGeneralItemList, "/apiShop/getGeneralItemList");
		dic.Add(Url_Type.ShopGetPackageItemList, "/apiShop/getPackageItemList");
		dic.Add(Url_Type.ShopBuyGeneralItem, "/apiShop/buyGeneralItem");
		dic.Add(Url_Type.ShopBuyDirectItem, "/apiShop/buyDirectItem");
		dic.Add(Url_Type.ShopBuyPackageItem, "/apiShop/buyPackageItem");
		dic.Add(Url_Type.ShopGetMyItemList, "/apiShop/getMyItemList");
		dic.Add(Url_Type.ShopUseMemoItem, "/apiShop/useMemoItem");
		dic.Add(Url_Type.ShopUseDoubtGlassesItem, "/apiShop/useDoubtGlassesItem");
		dic.Add(Url_Type.ShopGetCoinList, "/apiShop/getCoinList");
		dic.Add(Url_Type.ShopUseARItem, "/apiShop/useARItem");
		dic.Add(Url_Type.ShopGetCoinAndGeneralItemList, "/apiShop/getCoinAndGeneralItemList");

		dic.Add(Url_Type.PaymentSetAge, "/apiPayment/setAge");
		dic.Add(Url_Type.PaymentChargeCoin, "/apiPayment/chargeCoin");
		dic.Add(Url_Type.PaymentResponseCoin, "/apiPayment/responseCoin");
		dic.Add(Url_Type.PaymentGetMyCoin, "/apiPayment/getMyCoin");
		dic.Add(Url_Type.PaymentCoinRecord, "/apiPayment/coinRecord");
		dic.Add(Url_Type.PaymentNonConsumableItemBuy, "/apiPayment/notConsumableItemBuy");

		dic.Add(Url_Type.PushSetStatus, "/apiPush/setPushStatus");
		
		dic.Add(Url_Type.TutorialClearActionEachTutorialStep, "/apiTutorial/clearActionEachTutorialStep");
		
		dic.Add(Url_Type.TestGetScenario, "/apiTest/getScenario");
		dic.Add(Url_Type.TestApiPurcharge, "/apiPayment/coinBeforeRecord");
		dic.Add(Url_Type.TestGetRow, "/apiTest/getRow");
		dic.Add(Url_Type.TestAppInfo, "/apiTest/getBuildVer");
		dic.Add(Url_Type.TestRecordDoubtResult, "/apiTest/recordDoubtResultMilatro");
		dic.Add(Url_Type.TestRecoredPlayTime, "/apiTest/recordPlayTimeMilatro");
		dic.Add(Url_Type.TestScenarioMisazoOngoing, "/apiScenario/misazoOngoing");

		dic.Add(Url_Type.StaffJumpScene, "/apiStaff/staffJumpSceanrio");
		
		dic.Add(Url_Type.WebInquiry, "/apiWebView/inquiry");
	}

	bool _isNetWorkOn = false;
	public bool IsNetWorkOn {  get { return _isNetWorkOn; } }

	/// <summary>
	/// Polls reachability on every frame. "NET WORK ON" is logged only when the flag changes from
	/// off to on, but the offline message is logged on every frame while the network is
	/// unreachable.
	/// </summary>
	void Update() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			_isNetWorkOn = false;
			if (C.IsShowGMProcessDebugLog) {
				MyDebug.Log("NET WORK NOT REACHABLE");
			}
		}
		
		else {
			if (!_isNetWorkOn) {
				_isNetWorkOn = true;
				if (C.IsShowGMProcessDebugLog) {
					MyDebug.Log("NET WORK ON");
				}
			}
		}
	}

	Func<Url_Type, string, bool> func;

	public const string kRESDATA = "res_data";
	public const string kTYPE_STATUS_ON = "R";

	/// <summary>
	/// With no error handlers, send falls back to calling func with Url_Type.Error and then offers
	/// the retry popup.
	/// </summary>
	public void SendPacket(string[] param, Url_Type type, GameObject obj, Func<Url_Type, string, bool> func) {
		SendPacket(param, type, obj, func, null, null);
	}
	
	public void SendPacket(string[] param, Url_Type type, GameObject obj, Func<Url_Type, string, bool> func, Func<Url_Type, string, bool> errorFunc) {
		SendPacket(param, type, obj, func, errorFunc, null);
	}

	/// <summary>
	/// The timestamp is taken once here and captured by every retry lambda inside send, so a
	/// retried request carries the time of the first attempt. ResourceLastVersion requests are the
	/// only ones that run without the loading overlay.
	/// </summary>
	public void SendPacket(string[] param, Url_Type type, GameObject obj, Func<Url_Type, string, bool> func, Func<Url_Type, string, bool> errorFunc, Func<string[], Url_Type, string, bool> errorFunc2) {
		_isConnect = true;

		if (type != Url_Type.ResourceLastVersion) {
			gm.DrawLoading();
		}
		
		string timestamp;
		DateTime dnow = csTimeChecker.getInstance.getDeviceDate();
		timestamp = dnow.ToString("yyyy/MM/dd HH:mm:ss");
		StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp));
	}

	/// <summary>
	/// Unknown types are dropped silently, with no callback. This path never touches _isConnect or
	/// the loading overlay.
	/// </summary>
	public void SendBackgroundPacket(string[] param, Url_Type type, GameObject obj, Func<Url_Type, string, bool> func, Func<Url_Type, string, bool> funcError) {
		if (!dic.ContainsKey(type)) return;
		StartCoroutine(sendBackgroundAPI(param, type, obj, func, funcError));
	}

	private IEnumerator sendBackgroundAPI(string[] param, Url_Type type, GameObject obj, Func<Url_Type, string, bool> func, Func<Url_Type, string, bool> funcError) {
		float testApiTime = Time.time;
		string strForLog = string.Empty;
		
		WWWForm form = InitForm();
		// param is a flat list of key and value pairs: param[0] is a key and param[1] its value.
		// For example, a length of 4 gives the loop i = 0 and 1, which adds two fields. With fewer
		// than two entries, only the common fields from InitForm are sent.
		if (param.Length >= 2) {
			int i = 0;
			while (i < param.Length * 0.5f) {
				strForLog = strForLog + param[i * 2] + " = " + param[i * 2 + 1] + ", ";
				form.AddField(csFileManager.EncriptString(param[i * 2]), csFileManager.EncriptString(param[i * 2 + 1]));
				i++;
			}
		}
		
		WWW w = new WWW(strURL + dic[type], form);
		if (C.IsShowNetworkBackDebugLog) {
			MyDebug.Log(strURL + dic[type] + ", values = " + strForLog);
		}
		
		bool isSuccess = false;
		// The loop yields one frame per pass until the request is done or 180 seconds have passed
		// since the start.
		float timeout = 180f;
		bool isTimeOut = false;
		float sTime = Time.time;
		while (!w.isDone) {
			if (sTime < Time.time - timeout) {
				isTimeOut = true;
				StopCoroutine("sendBackgroundAPI");
				break;
			}
			yield return null;
		}
		if (!isTimeOut) {
			yield return w;
		}
		
		if (isTimeOut) {
			if (funcError != null) {
				funcError(type, string.Empty);
			}
		}
		
		// SUCCESS
		else if (w.error == null) {
			string strRecv = Encoding.Default.GetString(w.bytes);
			strRecv = csFileManager.DecriptString(strRecv);
			strRecv = strRecv.Replace(@"\/", "/");
			strRecv = ReadSlashedString(new StringReader(strRecv));
			if (C.IsShowNetworkBackDebugLog) {
				MyDebug.Log("recv " + type + " sendBackgroundAPI : " + strRecv);
			}
			if (strRecv != null && !strRecv.Equals(string.Empty)) {
				JSONObject jso = new JSONObject(strRecv);
				if (jso != null) {
					int code = jsoUtil.jsoCode(jso);
					// Only code 200 calls func. Any other code, an empty body or an unparsed reply
					// leaves isSuccess false and is reported by the check after this block.
					switch (code) {
					case 200:
						isSuccess = true;
						if (func != null) {
							func(type, strRecv);
						}
						break;
					}
				}
			}
		}
		else {
			if (funcError != null) {
				funcError(type, string.Empty);
			}
		}
		
		// Sends funcError for a finished request that did not succeed. Timeouts and transport
		// errors already called funcError above, so in each failure case it is called once.
		if (isSuccess == false && isTimeOut == false && w.error == null) {
			if (funcError != null) {
				funcError(type, string.Empty);
			}
		}
		w.Dispose();
	}

	/// <summary>
	/// Foreground request. A timeout, a failed result code or an empty reply can lead to a popup
	/// whose buttons restart this same coroutine with the original arguments and show the loading
	/// overlay again.
	/// </summary>
	private IEnumerator send(string[] param, Url_Type type, GameObject obj, Func<Url_Type, string, bool> func, Func<Url_Type, string, bool> errorFunc, Func<string[], Url_Type, string, bool> errorFunc2, string timestamp) {
		if (dic.ContainsKey(type) == false) {
			Debug.LogError("NO Define type = " + type);	
		}
		
		WWWForm form = InitForm();
		if (param.Length >= 2) {
			int i = 0;
			while (i < param.Length * 0.5f) {
				form.AddField(csFileManager.EncriptString(param[i * 2]), csFileManager.EncriptString(param[i * 2 + 1]));
				i++;
			}
		}
		// client_timestamp is added after the caller's fields, so a caller key with the same name
		// would be sent twice.
		form.AddField(csFileManager.EncriptString("client_timestamp"), csFileManager.EncriptString(timestamp));

		if (C.IsShowNetworkDebugLog) {
			MyDebug.Log(strURL + dic[type]);
		}

		// Built on every call, even when debug logging is off.
		string debugParam = string.Empty;
		int i2 = 0;

		while (i2 < param.Length) {
			debugParam = debugParam + param[i2]+",";
			i2++;
		}

		if (C.IsShowNetworkDebugLog) {
			MyDebug.Log(debugParam);
		}

		WWW w = new WWW(strURL + dic[type], form);
		// After 10 seconds the request is disposed of and handled as a timeout, and the retry
		// popup below is shown.
		float timeout = 10f;
		bool isTimeOut = false;
		float sTime = Time.time;
		while (!w.isDone) {
			if (sTime < Time.time - timeout) {
				isTimeOut = true;
				StopCoroutine("send");
				w.Dispose();
				break;
			}
			yield return null;
		}
		
		if (isTimeOut) {
				csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000016"),
				                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); },
				                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); }, null);
				_isConnect = false;
				gm.StopLoading();
		} else {
			bool isRetry = false;
			if (w.error == null) {
				string strRecv = Encoding.Default.GetString(w.bytes);
				strRecv = csFileManager.DecriptString(strRecv);
				strRecv = strRecv.Replace(@"\/", "/");
				strRecv = ReadSlashedString(new StringReader(strRecv));
				if (C.IsShowNetworkDebugLog) {
					MyDebug.Log(strRecv);
				}
				if (strRecv != null && !strRecv.Equals(string.Empty)) {
					JSONObject jso = new JSONObject(strRecv);
					if (jso != null) {
						// The server time from res_time is stored on every parsed reply, before
						// the result code is checked.
						string serTime = jsoUtil.jsoStringRead(jso, "res_time");
						csTimeChecker.getInstance.setServerTime(serTime);
						int code = jsoUtil.jsoCode(jso);
						switch(code) {
						case 200:
							// When CheckTutorial returns true, func is not called here. Instead it
							// is handed a callback that calls func. When it returns false, func
							// runs at once.
							if (csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Network, type.ToString(), 
							                                    (key) => { 
								func(type, strRecv);
							})) {
								break;
							}
							func(type, strRecv);
							break;
						// Session-level codes use fixed popups: 8000 returns to the title scene,
						// 9000 shows the server message and quits the application, and 9200 goes
						// to the store.
						case 8000:
							csPopup.showPopupOK(string.Empty, string.Empty, gm.GetLocalStringFromXML("ER000011"), evMoveTitle, evMoveTitle, null);
							break;
						case 9000:
							csPopup.showPopupOK(string.Empty, string.Empty, jsoUtil.jsoStringRead(jso, "res_message"), evShutdown, evShutdown, null);
							break;
						case 9200:
							// The url from res_data is passed as the popup's first argument.
							// evMoveStore uses the key it receives as the address it opens.
							string url = jsoUtil.jsoStringRead(jso, kRESDATA, "url");
							csPopup.showPopupOK(url, string.Empty, jsoUtil.jsoStringRead(jso, "res_message"), evMoveStore, evMoveStore, null);
							break;
						// Handlers are tried in order: errorFunc, then errorFunc2 with the
						// original params, and otherwise func with Url_Type.Error followed by a
						// retry popup. Unlike the default case, errorFunc receives Url_Type.Error
						// here rather than the request type.
						case 9301: // error
							if (errorFunc != null) {
								errorFunc(Url_Type.Error, strRecv);
							} else if (errorFunc2 != null) {
								errorFunc2(param, Url_Type.Error, strRecv);
							} else {
								func(Url_Type.Error, strRecv);
								csPopup.showPopupOK(string.Empty, string.Empty, jsoUtil.jsoStringRead(jso, "res_message"),
								                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); },
								                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); }, null);
							}
							break;
						case 400:
						case 401:
						case 403:
						case 404:
						case 500:
						case 503:
						default:
							if (errorFunc != null) {
								errorFunc(type, strRecv);
							} else if (errorFunc2 != null) {
								errorFunc2(param, type, strRecv);
							} else {
									func(Url_Type.Error, strRecv);
									csPopup.showPopupOK(string.Empty, string.Empty, jsoUtil.jsoStringRead(jso, "res_message"),
									                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); },
									                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); }, null);
							}
							break;	
						}
					}
				} else {
					// An empty or null decoded reply. Only the fallback popup here has no back
					// action.
					if (errorFunc != null) {
						errorFunc(type, strRecv);
					} else if (errorFunc2 != null) {
						errorFunc2(param, type, csGameManager.GetLocalString("ER000002"));
					} else {
						func(Url_Type.Error, strRecv);
						csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000002"),
						                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); }, null);
					}
				}
			} else {
				// Transport error. After the delay, errorFunc receives Url_Type.Error and the
				// localized message, while errorFunc2 receives the request type. func is never
				// called on this branch.
				yield return new WaitForSeconds(_fRetryDelayTime);
				if (errorFunc != null) {
					errorFunc(Url_Type.Error, csGameManager.GetLocalString("ER000002"));
				} else if (errorFunc2 != null) {
					errorFunc2(param, type, csGameManager.GetLocalString("ER000002"));
				}
				else {
					if (C.IsShowNetworkDebugLog) {
						MyDebug.Log(w.error.ToString());
					}
					csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000002"),
					                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); },
					                    (string key) => { StartCoroutine(send(param, type, obj, func, errorFunc, errorFunc2, timestamp)); gm.DrawLoading(); }, null);
				}
			}
			// Runs after every outcome except a timeout, including outcomes that left a retry
			// popup open. The retry lambdas turn the loading overlay back on when pressed.
			if (!isRetry) {
				_isConnect = false;
				if (type != Url_Type.ResourceLastVersion) {
					gm.StopLoading();
				}
			}
			w.Dispose();
		}
	}

	/// <summary>
	/// Builds the fields sent with every request, using the user ID from gi and the values cached
	/// in Awake. Each field name and value is encrypted, except _enc_type, which is sent as plain
	/// "1". Market types other than Android, iPhone and PC send an empty market string.
	/// </summary>
	public WWWForm InitForm() {
		string device = C.getDevice();
		WWWForm form = new WWWForm();
		
		string market = string.Empty;
		switch (gi.marketType) {
		case MaketType.ANDROID:
			market = "A";
			break;
		case MaketType.IPHONE:
			market = "I";
			break;
        case MaketType.PC:
            market = "P";
            break;
		}
		
			form.AddField(csFileManager.EncriptString("_user_id"), csFileManager.EncriptString(gi.UserInfo.UserID));
		
		form.AddField(csFileManager.EncriptString("_app_ver"), csFileManager.EncriptString(Extras.GetAppVersion()));
		form.AddField(csFileManager.EncriptString("_device"), csFileManager.EncriptString(device));
		form.AddField(csFileManager.EncriptString("_os"), csFileManager.EncriptString(_sysOS));
		form.AddField(csFileManager.EncriptString("_market"), csFileManager.EncriptString(market));
		form.AddField(csFileManager.EncriptString("_uuid"), csFileManager.EncriptString(Extras.GetUniqueID()));
		form.AddField(csFileManager.EncriptString("_lang"), csFileManager.EncriptString("JP"));
		form.AddField(csFileManager.EncriptString("_device_model"), csFileManager.EncriptString(_sysDeviceModel));
		form.AddField(csFileManager.EncriptString("_graphic_device"), csFileManager.EncriptString(_sysGraphicDeviceName));
		form.AddField(csFileManager.EncriptString("_proccessor"), csFileManager.EncriptString(_proccessorType));
		form.AddField(csFileManager.EncriptString("_memory_size"), csFileManager.EncriptString(_systemMemorySize));

		form.AddField("_enc_type", "1");
		
		return form;
	}

	/// <summary>
	/// Returns false only when type is not Error and the message is null or empty. In every other
	/// case it shows the same generic error popup and returns true.
	/// </summary>
	public bool ReceiveError(Url_Type type, string errorMessage, csPopup.PopupActionOk actionOk, csPopup.PopupActionBack actionBack) {
		if (type == Url_Type.Error) {
			csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000002"), actionOk, actionBack, null);
		} else {
			if (errorMessage == null || errorMessage.Equals(string.Empty)) {
				return false;
			} else {
				JSONObject jso = new JSONObject(errorMessage);
				csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetLocalString("ER000002"), actionOk, actionBack, null);
			}
		}

		return true;
	}
	
	public string ReadSlashedString(TextReader reader) {
		StringBuilder buffer = new StringBuilder(32);
		
		bool escape = false; // True if the previous character was a backslash.
		for (;;) {
			int c = reader.Read();
			
			if (c == -1) break; // End of file.
			
			char character = (char)c;
			
			if (!escape) {
				if (character == '\\') {
					escape = true;
					continue;
				} else {
					buffer.Append(character);
				}
			} else {
				switch (character) {
				case 'U':
				case 'u':
					char[] encodedChars = new char[4];
					reader.Read(encodedChars, 0, 4);
					character = (char)Convert.ToInt32(new string(encodedChars), 16);
					buffer.Append(character);
					break;
				default:
					buffer.Append('\\').Append(character);
					break;
				}
				escape = false;
			}
		}
		
		return buffer.ToString();
	}

	#region ERROR CALLBACK
	/// <summary>
	/// Popup callbacks for the session-level result codes in send. Each one ignores its key, except
	/// evMoveStore.
	/// </summary>
	private void evMoveTitle(string key) {
			gm.MoveSceneTitle();
	}
	
	private void evShutdown(string key) {
		Application.Quit();
	}

	/// <summary>
	/// Encodes the key as UTF-8, opens it as a URL, then quits the application.
	/// </summary>
	private void evMoveStore(string key) {
		string url = csSchemeCreater.stringEncodeUTF8(key);
		Application.OpenURL(url);
		Application.Quit();
	}
	#endregion
}
