/*
 * Shows the stage result: three labels get the added points, the total points and the level from
 * the Detect swap data, then the screen switches between the unlock panel and the no-unlock panel
 * and loads stage thumbnails into a layout chosen by how many stages are listed. Init stores the
 * Detect data that Start reads, so Init must run before Start. The home button fades the screen
 * out and requests the STORY_MAP scene from inside the fade callback.
 */
using UnityEngine;

public class csStoryResultDetectPerfect : csStoryResultBase {

	/// <summary>
	/// Slot indexes into _texOpenFiles: slots 0 to 2 take the three-stage layout in list order,
	/// slots 3 and 4 take the two-stage layout, and the one-stage layout uses slot 1 alone.
	/// </summary>
	private const int kSTAGE_LEFT       = 0;
	private const int kSTAGE_CENTER     = 1;
	private const int kSTAGE_RIGHT      = 2;
	private const int kSTAGE_TWIN_LEFT  = 3;
	private const int kSTAGE_TWIN_RIGHT = 4;
	[SerializeField]
	private UITexture[]							_texOpenFiles = null;
	[SerializeField]
	private UILabel								_labelAddPoint = null;
	[SerializeField]
	private UILabel								_labelAllPoint = null;
	[SerializeField]
	private UILabel								_labelLevel = null;
	[SerializeField]
	private GameObject							_unlockObj = null;
	[SerializeField]
	private GameObject							_noUnlock = null;

	private csStoryResultSwapData.Detect _data = null;

	protected override void Awake() {
		base.Awake();
	}
	// Use this for initialization
	protected override void Start () {
		base.Start();

		// Each template from GetString has every @d replaced with the number, so an AddPT of 15
		// turns each @d into 15.
		_labelAddPoint.text = csGameManager.GetString("RT000006").Replace("@d", _data.AddPT.ToString());
		_labelAllPoint.text = csGameManager.GetString("RT000007").Replace("@d", _data.CurPT.ToString());
		_labelLevel.text = csGameManager.GetString("RT000009").Replace("@d", _data.CurLevel.ToString());

		// ステージが解放されているか
		if(_data.ResultStageList.Count == 0 ) {
			_noUnlock.SetActive(true);
			_unlockObj.SetActive(false);
		}
		else {
			_noUnlock.SetActive(false);
			_unlockObj.SetActive(true);

			// With one stage only kSTAGE_CENTER is filled; with two, list index i goes to slot i +
			// 3; with three, index i goes to slot i. Slots that are not assigned keep the texture
			// they already had.
			if(_data.ResultStageList.Count == 1) {
				string thumbPath = "THUMB/" + _data.ResultStageList[0].Thumbnail;
				_texOpenFiles[kSTAGE_CENTER].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(thumbPath);
			}
			else if(_data.ResultStageList.Count == 2) {
				for(int i = 0; i < 2; i++) {
					string thumbPath = "THUMB/" + _data.ResultStageList[i].Thumbnail;
					_texOpenFiles[i + kSTAGE_TWIN_LEFT].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(thumbPath);
				}
			}
			else if(_data.ResultStageList.Count == 3) {	// front + left + right
				for(int i = 0; i < 3; i++) {
					string thumbPath = "THUMB/" + _data.ResultStageList[i].Thumbnail;
					_texOpenFiles[i].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(thumbPath);
				}
			}
			else    {
				Debug.Log("!!!!!!over 3 stage!!!!!");
			}
		}

		GM.SoundMgr.playBGM("Project/Detect/Sound/bg_main");

		// The recommend popup is created only when the swap data carries RecommandInfo, and it
		// receives the stage ID with the fixed suffix "_99_END".
		if(_data.RecommandInfo != null) {
			csRecommandCoinDetectPopup rp = csRecommandCoinDetectPopup.createInstanceFromPrefab();
			rp.setData(_data.RecommandInfo, _data.StageID, "_99_END");
		}
	}

	public override void Init(csStoryResultSwapData data) {
		base.Init(data);
		_data = data.DetectData;
	}

	public void OnMoveHome() {
		moveHome();
	}

	private void moveHome() {
		// The scene request runs inside the fade-out callback, so it waits until FadeOutAlpha
		// invokes the delegate.
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim) {
			csStoryMapDetectSwapData data = new csStoryMapDetectSwapData(csGameManager.SceneState.TOPPAGE, 6, 0);
			GM.MoveScene(csGameManager.SceneState.STORY_MAP, data);
		});
	}
}
