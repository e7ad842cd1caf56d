/*
 * Shows a dimmed, fading loading overlay that is driven by a call counter. GetLoading builds it
 * under a parent: a panel holding a large translucent black texture, a loading animation child and
 * this component. Callers pair DrawLoading with StopLoading, and loading stays on until every
 * DrawLoading has been matched. Each frame UpdateView eases the panel alpha toward 1 or 0, keeps
 * the panel above the foreground depth and, once the overlay has faded out, raises evLoadingKill.
 */
using UnityEngine;

public class csLoading : MonoBehaviour
{
	#region define

	/// <summary>
	/// These are alpha changes per second, so a full fade-in takes about 0.29 s (1 / 3.5) and a
	/// full fade-out about 0.15 s (1 / 6.5).
	/// </summary>
	private const float kFadeInSpd = 3.5f;
	private const float kFadeOutSpd = 6.5f;

	/// <summary>
	/// Because this is static, one fade level is shared by every csLoading, and a new overlay
	/// starts from whatever alpha the previous one left.
	/// </summary>
	private static float _panelAlpha = 0f;

	#endregion		// define

	#region callback declare
	public delegate void LoadingKill();
	#endregion

	#region public member variable
	/// <summary>
	/// This is invoked on every Update while not loading and at zero alpha, so it repeats each
	/// frame until the object is gone or DrawLoading is called again.
	/// </summary>
	public LoadingKill evLoadingKill;
	#endregion		// public member variable

	#region property

	public bool IsTouchDisable { get { return 0 < _drawLoadingCnt; } }
	public bool IsLoading { get { return _isLoading; } }
	public int DrawLoadingCnt { get { return _drawLoadingCnt; } }
	
	#endregion		// property

	#region private member variable

	private UIPanel _panel;
	private UILabel _labelMessage;
	private bool _isLoading;
	private int _drawLoadingCnt;

	#endregion		// private member variable

	#region control flow
	
	// Awake 이벤트
	private void Awake() {
		// Load Component form External Path
		GameObject obj = csAssistFunc.LoadTargetProjectPrefab(gameObject, "Common", "LoadingMessage");

		// Get Component
		_labelMessage = obj.GetComponentInChildren<UILabel>();
	}

	// Update 이벤트
	private void Update() {
		UpdateView();
	}

	#endregion		// control flow

	#region Main Method

	/// <summary>
	/// 로딩 출력 업데이트
	/// </summary>
	private void UpdateView() {
		// 캐싱
		if (_panel == null) {
			_panel = gameObject.GetComponent<UIPanel>();
		}

		// 투명도를 서서히 적용
		if (IsLoading) {
			// At 60 fps each frame adds 3.5 / 60 ≈ 0.058, so alpha reaches 1 after about 18 frames
			// and is clamped there.
			_panelAlpha += kFadeInSpd * Time.deltaTime;
			if (1f <= _panelAlpha) {
				_panelAlpha = 1f;
			}
		}
		else {
			_panelAlpha -= kFadeOutSpd * Time.deltaTime;
			if (_panelAlpha <= 0f) {
				_panelAlpha = 0f;
			}
		}

		// 갱신
		if (_panel.alpha != _panelAlpha) {
			_panel.alpha = _panelAlpha;
		}

		// 깊이 값 정리
		int fgDepth = csAssistFunc.getForcegroundDepth(_panel.gameObject);
		// This is checked every frame rather than once, so the panel is lifted again whenever the
		// foreground depth rises to or above it.
		if (_panel.depth <= fgDepth) {
			_panel.depth = fgDepth + 1;
		}

		// 로딩이 끝나면 GameObject 제거
		if (IsLoading == false && _panelAlpha <= 0f) {
			if (evLoadingKill != null) {
				evLoadingKill();
			}
		}
	}

	#endregion		// Main Method

	#region static Method

	public static GameObject GetLoading(GameObject parent)
	{
		if(parent == null)
		{
			Debug.LogError ("Hey!!! Please set TAG 'MainPanel' !!!!");
		}

		GameObject LoadingObj = GetBlackOut (parent);
		LoadingObj.name = "Loading";

		GameObject LoadImage = GetObjLoad(LoadingObj);
		LoadImage.name = "LoadImage";

		csLoading loading = (csLoading)LoadingObj.AddComponent(typeof(csLoading));

		return LoadingObj;
	}

	#endregion		// static Method

	#region member

	/// <summary>
	/// The first call of a batch turns loading on; later calls only raise the count that
	/// StopLoading must bring back down.
	/// </summary>
	public void DrawLoading()
	{
		if ((_drawLoadingCnt == 0) && (!_isLoading))
		{
			_isLoading = true;
		}

		_drawLoadingCnt++;
		
		if (C.IsShowBoxcolliderCntDebugLog)
			MyDebug.Log("DRAWCOUNT ++, cnt = " + _drawLoadingCnt);
	}

	/// <summary>
	/// When the count reaches zero, loading ends and the message label is cleared; UpdateView then
	/// fades the overlay out.
	/// </summary>
	public void StopLoading()
	{
		_drawLoadingCnt--;
		
		if (C.IsShowBoxcolliderCntDebugLog)
			MyDebug.Log("DRAWCOUNT --, cnt = " + _drawLoadingCnt);
		
		if (_drawLoadingCnt <= 0)
		{
			_isLoading = false;
			setString(string.Empty);
		}
	}
	
	////////////////////////////////////////////////////////////////////

	private static GameObject GetBlackOut(GameObject parent) {
		// Container
		GameObject blackOut = new GameObject();
		blackOut.layer = 8;
		blackOut.transform.parent = parent.transform;
		csAssistFunc.LocalTransformSetZ(blackOut.transform, -500f);
		blackOut.transform.localScale = Vector3.one;

		// Panel
		UIPanel panel = blackOut.AddComponent<UIPanel>();
		int tmpAlertDepth = panel.depth;
		int fgDepth = csPopup.getForegroundDepth();
		if (panel.depth != fgDepth) {
			panel.depth = fgDepth + 1;
		}

		// Background Image
		GameObject blackOutObj = new GameObject();
		blackOutObj.layer = 8;
		blackOutObj.transform.parent = blackOut.transform;
		blackOutObj.name = "BlackOut";

		// Image Setting
		UITexture image = blackOutObj.AddComponent<UITexture>();
		UnityEngine.Texture tex = Resources.Load("Common/black") as Texture;
		image.mainTexture = tex;

		image.shader = UnityEngine.Shader.Find("Unlit/Transparent Colored");
		// The effective dimming is 0.2 times the panel alpha that UpdateView animates, spread over
		// a 12000-unit square.
		image.alpha = 0.2f;
		image.width = 12000;
		image.height = 12000;
		
		image.depth = 799;

		return blackOut;
	}
	
	/// <summary>
	/// 로딩을 표시합니다.
	/// </summary>
	/// <returns>생성된 로딩표시 오브젝트.</returns>
	/// <param name="parent">표시할 부모 오브젝트.</param>
	private static GameObject GetObjLoad(GameObject parent) {
		string loadAnimPrefabPath = string.Empty;
		// The white bird test version
		loadAnimPrefabPath = "Project/Detect/Prefabs/Common/LoadingBird";
		
		GameObject loadImg = null;
		if (!string.IsNullOrEmpty(loadAnimPrefabPath))
		{
			// Create Loading Image
			loadImg = NGUITools.AddChild(parent, Resources.Load(loadAnimPrefabPath) as GameObject);
			loadImg.layer = 8;
		}
		
		return loadImg;
	}
	
	/////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// 로딩 텍스트 표시가 가능한 경우 메세지를 출력.
	/// </summary>
	/// <param name="str">메세지 문자열.</param>
	public void setString(string str) {
		if (string.IsNullOrEmpty(str))
		{
			_labelMessage.text = string.Empty;
			return;
		}

		// ReferenceEquals bypasses Unity's overloaded null test, so only a label that was never
		// assigned is skipped here.
		if (!object.ReferenceEquals(_labelMessage, null)) {
			_labelMessage.text = str;
		}
	}

	#endregion		// UI Method


}
