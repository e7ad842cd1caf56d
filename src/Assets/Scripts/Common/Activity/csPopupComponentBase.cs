/*
 * Base for modal popups. Awake removes the new popup if another object already has its name, finds
 * the game manager, adds a screen-wide collider and a translucent black backdrop, and reports the
 * opening. Start plays the scale-in animation. OnBack starts a 0.2 second shrink-and-fade tween
 * whose end callback destroys the popup; if there is no visible panel, it destroys the popup at
 * once.
 */
using System;
using UnityEngine;



public class csPopupComponentBase : MonoBehaviour 
{
	[HideInInspector]
	private csGameManager _gm;
	protected csGameManager GM {
		get { return _gm; }
	}
	
	
	
	private GameObject _objBlackFade;
	private UIPanel _animationPanel;
	
	
	
	
	
	/// <summary>
	/// An int argument selects the depth overload below and a float selects this one, which starts
	/// the popup at 0.01 scale at the given local z.
	/// </summary>
	public static csPopupComponentBase getComponentFromPrefab(string path, GameObject parent, float z) {
		GameObject obj = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		if(obj == null) {
			Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
		}


		obj.transform.parent = parent.transform;
		obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		csAssistFunc.LocalTransformSetZ(obj.transform, z);

		
		return obj.GetComponent<csPopupComponentBase>();
	}
	
	
	public static csPopupComponentBase getComponentFromPrefab(string path, GameObject parent, int depth) {
		GameObject obj = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		if(obj == null) {
			Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
		}


		UIPanel panel = obj.GetComponent<UIPanel>();
		if(panel) {
			panel.depth = depth;
		} else {
			UIWidget widget = obj.GetComponent<UIWidget>();
			if(widget) {
				widget.depth = depth;
			}
		}

		
		return obj.GetComponent<csPopupComponentBase>();
	}
	
		
	/// <summary>
	/// Returns the highest depth among active panels; the result is never below 0 because the
	/// search starts from 0.
	/// </summary>
	protected static int getForegroundDepth() {
		UIPanel[] arr = NGUITools.FindActive<UIPanel>();
		
		int maxDepth = 0;
		foreach(UIPanel obj in arr) {
			if(obj.depth > maxDepth) {
				maxDepth = obj.depth;
			}
		}
		return maxDepth;
	}
	
	
	/// <summary>
	/// Expects the prefab to carry a UIPanel, whose depth is set one above every active panel.
	/// </summary>
	protected static GameObject createInstance(GameObject parent, string path, float posZ) {
		GameObject popObj;

		popObj = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		popObj.transform.localScale = new Vector3(0.01f, 0.01f, 1); //초기화
		csAssistFunc.LocalTransformSetZ(popObj.transform, posZ);
		
		
		csAssistFunc.ScaleAnimationShow(popObj);

		
		UIPanel p = popObj.GetComponent<UIPanel>();
		p.depth = getForegroundDepth() + 1;
		
		return popObj;
	}
	
	
	protected virtual void Awake() {

		// 중복
		GameObject[] objs = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		for(int i = 0; i < objs.Length; ++i) {
			if(!objs[i].Equals(gameObject) && gameObject.name.Equals(objs[i].name)) {
				Destroy(gameObject);
				return;
			}
		}




		GameObject objGameManager = GameObject.FindGameObjectWithTag("GameManager");
		if(objGameManager == null) {
			// With no game manager, MoveToGameManagerCreateScene is called unless
			// C.IsStartCurrentScene is set; GM then stays null, and the analytics check below
			// allows for that.
			if(C.IsStartCurrentScene == false) {
				csGameManager.MoveToGameManagerCreateScene();
			}
		} else {
			_gm = objGameManager.GetComponent<csGameManager>();
		}
		
		
		
		if(gameObject.GetComponent<BoxCollider>() == null) {
			BoxCollider col = gameObject.AddComponent<BoxCollider>();
			col.center = new Vector3(0, 0, 1);
			col.size = new Vector3(12000, 12000, 1);
		}



		
		addFadeBlackImg(gameObject);
		
		
		if(C.IsShowComponentLifeCycleDebugLog) MyDebug.Log("== POPUP COMPONENT CREATE ==. Type is = " + this.GetType());


		if(GM != null && GM.bDebugMode) {
			Extras.sendGAEvent("GameSystem-Debug", "ShowPopupBase", this.GetType().ToString());
			Extras.sendGAScreen("DEBUG pop - " + this.GetType().ToString());
		} else {
			Extras.sendGAEvent("GameSystem", "ShowPopupBase", this.GetType().ToString());    
			Extras.sendGAScreen("pop - " + this.GetType().ToString());
		}


		if(SingletonMonoBehaviour<csAdjustManager>.Instance != null) {
			SingletonMonoBehaviour<csAdjustManager>.Instance.addEventAtDisplayName(this.GetType().ToString(), "open");
		}
		
	}
	
	protected virtual void Start() {
		csAssistFunc.ScaleAnimationShow(gameObject);
	}
	
	
	
	
	
	
	private void close() {
		if(C.IsShowComponentLifeCycleDebugLog) MyDebug.Log("== POPUP COMPONENT Destroy ==. Type is = " + this.GetType());

		Destroy(gameObject);
	}
	
	public static void addFadeBlackImg(GameObject obj) {
		Type[] types = new Type [] { typeof(UITexture), typeof(UIWidget) };
		GameObject fadeObj = new GameObject("fade", types);
		fadeObj.layer = obj.layer;
		fadeObj.transform.parent = obj.transform;
		UITexture fadeTexture = fadeObj.GetComponent<UITexture>();
		fadeTexture.mainTexture = Resources.Load("Common/black") as Texture;
		// The backdrop is far larger than any screen, sits at depth -10 and is 30 percent opaque.
		fadeTexture.width = fadeTexture.height = 999000;
		fadeTexture.depth = -10;
		fadeTexture.alpha = 0.3f;
	}
	
	
	protected virtual void Update() {
		
	}
	

	public virtual void OnBack() {
		if(_objBlackFade != null) {
			_objBlackFade.SetActive(false);
		}
		
		startCloseAnimation();
	}
	
	
	
	
	
	private void startCloseAnimation() {
		_animationPanel = gameObject.GetComponent<UIPanel>();
		// Without a UIPanel, or with a panel that is already fully transparent, the tween is
		// skipped and the popup closes at once.
		if(_animationPanel != null && _animationPanel.alpha > 0) {
			iTweenManager.PlayWithHashTable(0, 1, .2f, 0, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
		} else {
			evEnd();
		}
	}
	
	
	private void evUpdate(float v) {
		// Scale stays at 1 until v passes 0.1, then falls to 0.1 at v = 1; for example, v = 0.5
		// gives scale 0.6 and alpha 0.5.
		float scale = Mathf.Clamp01(1.1f - v);
		csAssistFunc.ScaleformSetXAndY(gameObject.transform, scale, scale);

		float alpha = 1f - v;
		if(_animationPanel != null) _animationPanel.alpha = alpha;

	}
	private void evEnd() {
		close();
	}
}
