/*
 * Lets game code drive an Android web view through static calls on one shared WebMediator
 * component. Show, Hide, LoadUrl and SetMargin only record state on that instance: the URL, a load
 * flag, visibility and margins. Each Update then pushes the whole state to the current Android
 * activity's updateWebView method in one call. Install must run first, because it creates the
 * component and the UnityPlayer class handle that later native calls use; LoadUrl installs on
 * demand. Close handling goes through a stored target object and message name, which
 * HideFinishEvent sends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Splits a raw string shaped like a URL, for example "done?id=7&amp;msg=a%20b", into path "done"
/// and args {id: "7", msg: "a b"}. Only the values are URL-unescaped, and a repeated key keeps its
/// last value.
/// </summary>
public class WebMediatorMessage {
	private string path;
	private Hashtable args;
	public WebMediatorMessage(string rawMessage) {
		string[] split = rawMessage.Split("?"[0]);
		path = split[0];
		args = new Hashtable();
		if(split.Length > 1) {
			foreach(string pair in split[1].Split("&"[0])) {
				string[] argPair = pair.Split("="[0]);
				args[argPair[0]] = WWW.UnEscapeURL(argPair[1]);
			}
		}
	}
}

public class WebMediator : MonoBehaviour {
	/// <summary>
	/// Single shared component. Every static call reads or writes its fields, and the static calls
	/// that check it for null do nothing until it exists.
	/// </summary>
	public static WebMediator instance;
	[SerializeField] private string lastRequestedUrl;
	private bool loadRequest;
	private bool visibility;
	private int leftMargin;
	private int topMargin;
	private int rightMargin;
	private int bottomMargin;
	private GameObject _evTarget;
	private string _evFinishedMessage;

	void Start () {
	}
	
	void Update () {
		
		if (instance == null)
			return;
		
		UpdatePlatform ();
		// Cleared right after the push, so a LoadUrl request reaches the native side in exactly
		// one updateWebView call. Later frames only resend the URL, visibility and margins.
		instance.loadRequest = false;
		
		// On Android the back button arrives as the Escape key, so pressing it hides the web view.
		if (Input.GetKeyUp("escape")) {
			Hide();
		}
	}

	public static bool isShowWebview ()
	{
		bool isShow = false;
		if(instance != null)
		{
			isShow = instance.visibility;
		}
		return isShow;
	}
	
	void OnGUI() {
	}

	public static void Install() {
		if(instance == null) {
			GameObject go = new GameObject("WebMediator");
			instance = go.AddComponent<WebMediator>();
			InstallPlatform();
		}
	}

	/// <summary>
	/// Same as Install(), but also passes a GameObject name and a method name to the activity's
	/// InstallPlatformName. Does nothing when an instance already exists.
	/// </summary>
	public static void Install(string name, string methodName) {
		if(instance == null) {
			GameObject go = new GameObject("WebMediator");
			instance = go.AddComponent<WebMediator>();
			InstallPlatformName(name, methodName);
		}
	}
	
	public static void SetMargin(int left, int top, int right, int bottom) {
		instance.leftMargin = left;
		instance.topMargin = top;
		instance.rightMargin = right;
		instance.bottomMargin = bottom;
		// ApplyMarginsPlatform is empty here, so the new margins reach the native view with the
		// next Update push.
		ApplyMarginsPlatform();
	}
	
	public static void Show() {
		if(instance == null) return;
		instance.visibility = true;
	}
	
	public static void Hide() {
		if(instance == null) return;
		// Queues about:blank as the next load, which the next Update sends together with
		// visibility false.
		LoadUrl("about:blank");
		instance.visibility = false;
	}

	public static void HideFinishEvent ()
	{
		if(instance == null) return;
		Hide();
		instance.sendFinishedMessageAndRemove ();
	}
	
	private static bool IsVisible() {
		if(instance == null) return false;
		return instance.visibility;
	}

	public static void DestroyWebView() {
	}

	public static void LoadUrl(string url) {
		
		if(instance == null) {
			// Auto-installs with "GameManager" and "WebviewEvent" as the name and method pair, so
			// LoadUrl works even if Install was never called.
			Install("GameManager", "WebviewEvent");
		}
		
		instance.lastRequestedUrl = url;
		instance.loadRequest = true;      
	}

	public void setCloseEvent (GameObject target, string method)
	{
		_evTarget = target;
		_evFinishedMessage = method;
	}

	public void sendFinishedMessageAndRemove()
	{
		if(_evTarget != null && !string.IsNullOrEmpty(_evFinishedMessage))
		{
			_evTarget.SendMessage(_evFinishedMessage);
		}
	}

	public static void setWebCloseEvent(GameObject target, string method)
	{
		if(instance == null) return;
		
		instance.setCloseEvent(target, method);
	}

	/// ANDROID /////
	
	private static AndroidJavaClass unityPlayerClass;
	
	private static void InstallPlatform() {
		unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	}
	
	private static void InstallPlatformName(string name, string methodName) {
		
		unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("activity = " + activity);
		activity.Call("InstallPlatformName", name, methodName);
	}
	
	private static void ApplyMarginsPlatform() {}
	
	private static void UpdatePlatform() {
		
		if(instance == null) return;
		
		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The argument order (url, load flag, visibility, left, top, right, bottom) must match the
		// activity method's parameter list.
		activity.Call("updateWebView",
		              (!instance.lastRequestedUrl.Equals(string.Empty)) ? instance.lastRequestedUrl : string.Empty,
		              instance.loadRequest,
		              instance.visibility,
		              instance.leftMargin,
		              instance.topMargin,
		              instance.rightMargin,
		              instance.bottomMargin);
	}
	
	private static WebMediatorMessage PollMessage() {
		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		string rawMessage = activity.Call<string>("pollWebViewMessage");
		// An empty string from the activity means no message is waiting, and this method reports
		// that as null.
		if(!rawMessage.Equals(string.Empty))
			return new WebMediatorMessage(rawMessage);
		return null;
	}
	
	private static void WebViewPluginDestroy() {}
}
