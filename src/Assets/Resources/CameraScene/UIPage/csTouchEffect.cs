/*
 * Shows a short effect where a tap lands. Each frame it reads only the first touch and stores its
 * scaled world position on press. On release or cancel it compares that position with the release
 * point. If they are near and a MainRoot-tagged object exists, it spawns the effect prefab under
 * MainRoot at the release point, above the current foreground depth.
 */
using UnityEngine;

public class csTouchEffect : MonoBehaviour {


	private const float kNEAR_LENGTH = 40;


	private Vector2 _touchDownPos;


	void Update() {

		Vector3 touchPos = Vector3.zero;
		bool isTouchdown = false;
		bool isTouchup = false;
		if(Input.touches.Length > 0) {
			Touch touch = Input.touches[0];
			touchPos = touch.position;
			if(touch.phase == TouchPhase.Began) {
				isTouchdown = true;
			}
			else if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
				isTouchup = true;
			}
		}


		if(isTouchdown) {
			touchPos = Camera.main.ScreenToWorldPoint(touchPos);
			_touchDownPos = new Vector2(touchPos.x * (C.kSC_HEIGHT * 0.5f), touchPos.y * (C.kSC_HEIGHT * 0.5f));
		}
		if(isTouchup) {
			touchPos = Camera.main.ScreenToWorldPoint(touchPos);
			Vector2 curtouchPos = new Vector2(touchPos.x * (C.kSC_HEIGHT * 0.5f), touchPos.y * (C.kSC_HEIGHT * 0.5f));

			// 탭했을 때의 위치와 떼고있는 손가락의 위치가 유사한지 체크한다.


			GameObject objMainRoot = GameObject.FindWithTag("MainRoot");

			if(objMainRoot == null || !csAssistFunc.isNear(_touchDownPos, curtouchPos, kNEAR_LENGTH) ) {
				return;
			}


			// 터치 연출 추가하기.
			string prefabPath = "Project/Detect/Prefabs/Common/TouchEffect";
			GameObject obj = NGUITools.AddChild(objMainRoot, Resources.Load(prefabPath) as GameObject);
			csAssistFunc.LocalTransformSetXAndY(obj.transform, curtouchPos.x, curtouchPos.y);


			UIPanel panel = obj.GetComponent<UIPanel>();
			panel.depth = csAssistFunc.getForcegroundDepth(panel.gameObject) + 1;



			// Kept across scene loads, so an effect spawned just before a scene change still lives
			// until its 0.5 second destroy timer ends.
			DontDestroyOnLoad(obj);
			DestroyObject(obj, 0.5f);
		}
	}
}
