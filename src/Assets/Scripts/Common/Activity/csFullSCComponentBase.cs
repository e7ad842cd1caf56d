/*
 * Base for full-screen pages. Awake looks up the GameManager- and MainRoot-tagged objects, may add
 * a collider that covers the screen, and reports the page opening to analytics and the adjust
 * manager. close destroys the page and then raises evBackPrevPage, and OnBack is the overridable
 * entry point that calls close.
 */
using System;
using UnityEngine;



public class csFullSCComponentBase : MonoBehaviour 
{
	public delegate void BackPrevPage();

	public event BackPrevPage evBackPrevPage;

	
	[HideInInspector]
	private csGameManager _gm;
	protected csGameManager GM {
		get { return _gm; }
	}

	private GameObject _mainRoot;
	protected GameObject MAINROOT {
		get { return _mainRoot; }
	}
	private csTopBar _topBar;
	protected csTopBar TOPBAR {
		get { return _topBar; }
	}

	[SerializeField]
	private bool _useBoxCol = true;
	
	
	
	/// <summary>
	/// Sets the depth on the root UIPanel if there is one, otherwise on a root UIWidget, and
	/// returns the page component, or null if the prefab has none.
	/// </summary>
	public static csFullSCComponentBase getComponentFromPrefab(string path, GameObject parent, int depth) {
		GameObject obj = csAssistFunc.LoadResObj(parent, path);


		UIPanel uipanel = obj.GetComponent<UIPanel>();
		if(uipanel != null) {
			uipanel.depth = depth;
		} else {
			UIWidget widget = obj.GetComponent<UIWidget>();
			if(widget != null) {
				widget.depth = depth;
			}
		}
		
		return obj.GetComponent<csFullSCComponentBase>();
	}


	protected virtual void Awake() {
		GameObject objGameManager = GameObject.FindGameObjectWithTag("GameManager");
		// If the GameManager or MainRoot object is missing, Awake stops here, so no collider is
		// added and nothing is reported.
		if(objGameManager == null) {
			return;
		}


		_gm = objGameManager.GetComponent<csGameManager>();

		_mainRoot = GameObject.FindGameObjectWithTag("MainRoot");
		if(_mainRoot == null) {
			return;
		}

		// 잘못 들어가서 십자가가 보여서 아래와 같이 조건 변경 ㅡㅡ
		if(_useBoxCol && gameObject.GetComponent<BoxCollider>() == null) {
			// The 12000-unit widget and matching collider cover far more than the screen; a
			// BoxCollider already on the object skips this step.
			UIWidget widget = gameObject.AddComponent<UIWidget>();
			widget.width = 12000;
			widget.height = 12000;
			widget.autoResizeBoxCollider = true;


			BoxCollider col = gameObject.AddComponent<BoxCollider>();
			col.center = new Vector3(0, 0, 1);
			col.size = new Vector3(12000, 12000, 1);
		}





		if(C.IsShowComponentLifeCycleDebugLog) MyDebug.Log("== POPUP COMPONENT CREATE ==. Type is = " + this.GetType());

		
		if(GM.bDebugMode) {
			Extras.sendGAEvent("GameSystem-Debug", "ShowFullPopupBase", this.GetType().ToString());
			Extras.sendGAScreen("DEBUG FULLPOP - " + this.GetType().ToString());
		} else {
			Extras.sendGAEvent("GameSystem", "ShowFullPopupBase", this.GetType().ToString());
			Extras.sendGAScreen("FULLPOP - " + this.GetType().ToString());
		}

		csAdjustManager adjust = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
		if(adjust != null) {
			adjust.addEventAtDisplayName(this.GetType().ToString(), "open");
		}
	}

	protected virtual void Start() {

	}
	

	protected virtual void close() {
		if(C.IsShowComponentLifeCycleDebugLog) MyDebug.Log("== POPUP COMPONENT Destroy ==. Type is = " + this.GetType());

		// Destroy takes effect at the end of the frame, so evBackPrevPage handlers still run while
		// this object exists.
		Destroy(gameObject);

		if(evBackPrevPage != null) {
			evBackPrevPage();
		}
	}
	protected virtual void OnBack() {
		close();
	}
}
