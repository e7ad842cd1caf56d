/*
 * Shows a timed message near the bottom of the screen. showMessage creates the prefab under
 * MainRoot above every active panel, places it and calls Init. Start then sets the icon and plays
 * the BottomMessage clip forward, waits the viewing time, plays the clip backward and destroys the
 * object shortly after.
 */
using UnityEngine;
using System.Collections;








public class csBottomMessagePop : MonoBehaviour 
{
	private const int defaultPosZ = -660;
	private const int posOffset = 30;
	
	
	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	private UILabel _labelMessage;
	[SerializeField]
	private Animation _anim;
	[SerializeField]
	private UISprite _spriteIcon;



    public enum IconType
    {
        None,
        KaitouUsedTicket, // kaito에  등록된 캐릭티켓 사용
        Max
    };
	private IconType _iconType;

	/// <summary>
	/// kImgIcons, kPosIcons and kPosLabels are indexed by the IconType value, so their entries
	/// follow None and KaitouUsedTicket in that order.
	/// </summary>
	private static readonly string[] kImgIcons = new string[]{
		string.Empty,
		"img_popup_attention",
	};

	private static readonly Vector2[] kPosIcons = new Vector2[]{
		default(Vector2),
		new Vector2(-110, 0),
	};

	private static readonly Vector2[] kPosLabels = new Vector2[]{
		default(Vector2),
		new Vector2(36, -1),
	};




	private string _strMessage;
	private float _viewingTime;

	
	private static int posZ = -630;

	public static GameObject showMessage(IconType type, string message) {
        // The default viewing time is 1.5 seconds, and the next overload adds the default position
        // (0, -275) in MainRoot local space.
        return showMessage(type, message, 1.5f);
	}
	
	public static GameObject showMessage(IconType type, string message, float viewingTime) {
		return showMessage(type, message, viewingTime, new Vector2(0, -275));
	}
	
	public static GameObject showMessage(IconType type, string message, float viewingTime, Vector2 pos) {
		GameObject bmp = getPop();
		// getPop returns null when no MainRoot-tagged object exists, and that null is passed back
		// to the caller.
		if(bmp != null) {
			csBottomMessagePop com = bmp.GetComponent<csBottomMessagePop>();
			csAssistFunc.LocalTransformSetXAndY(com.transform, pos.x, pos.y);
			// Init runs right after creation, before Start, so Start sees the chosen icon type.
			com.Init(type, message, viewingTime);
		}
		return bmp;
	}




	private static GameObject getPop() {
		GameObject bmp = null;
		GameObject obj = GameObject.FindWithTag("MainRoot");
			
			
		if(obj == null) {
			Debug.Log ("$$$$$$$$$$$$ Set Tag!!! MainRoot $$$$$$$$$$$$$$");
			return bmp;
		}
		bmp = createInstance(obj);
		
		return bmp;
	}
	
	
	public static int getForegroundDepth() {
		UIPanel[] arr = NGUITools.FindActive<UIPanel>();
		
		int maxDepth = 0;
		foreach(UIPanel obj in arr) {
			if(obj.depth > maxDepth) {
				maxDepth = obj.depth;
			}
		}
		return maxDepth;
	}
	
	private static GameObject createInstance(GameObject parent) {
		int depth = getForegroundDepth();
		
		string path = "Project/Detect/Prefabs/Common/BottomMessage";
		GameObject obj = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		obj.transform.localScale = new Vector3(1, 1, 1);
		csAssistFunc.LocalTransformSetZ(obj.transform, posZ);

		UIPanel panel = obj.GetComponent<UIPanel>();
		panel.depth = depth + 1;
		
		return obj;
	}




	void Awake() {
		
	}
	
	void Start() {
		// Without an icon sprite, the label keeps its prefab position.
		if(_spriteIcon != null) {
			_spriteIcon.spriteName = kImgIcons[(int)_iconType];

			csAssistFunc.LocalTransformSetXAndY(_spriteIcon.transform, kPosIcons[(int)_iconType].x, kPosIcons[(int)_iconType].y);
			csAssistFunc.LocalTransformSetXAndY(_labelMessage.transform, kPosLabels[(int)_iconType].x, kPosLabels[(int)_iconType].y);

			_spriteIcon.gameObject.SetActive(_iconType != IconType.None);
		}

		animationShow();
	}
	
	
	void Init(IconType type, string message, float viewingTime) {
		_strMessage = message;
		_viewingTime = viewingTime;
		_iconType = type;

		if(_labelMessage != null) {
			_labelMessage.text = _strMessage;
		}
	}
	
	
	void OnDestroy() {
		
		_strMessage = null;
	}
	
	private void closePopup() {
		Destroy(gameObject);
	}
	
	private IEnumerator delay() {
		// The viewing time is counted from the start of the show animation, so it includes the
		// clip's own length.
		yield return new WaitForSeconds(_viewingTime);
		animationClose();
	}
	
	
	private void animationShow() {
		_anim.animation["BottomMessage"].speed = 1;
		_anim.animation["BottomMessage"].time = 0;
		_anim.Play("BottomMessage");
		StartCoroutine(delay());
	}
	private void animationClose() {
		_anim.animation["BottomMessage"].speed = -1;
		// Playing at speed -1 from the clip's end runs it in reverse.
		_anim.animation["BottomMessage"].time = _anim.animation["BottomMessage"].length;
		_anim.Play("BottomMessage");
		StartCoroutine(delayRemove());
	}
	
	IEnumerator delayRemove() {
		// Waits the clip length plus 0.1 seconds so the reverse play finishes before the object is
		// destroyed.
		yield return new WaitForSeconds(_anim.animation["BottomMessage"].length + .1f);
		closePopup();
	}
	
}
