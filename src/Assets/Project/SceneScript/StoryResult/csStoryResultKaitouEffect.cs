/*
 * Shows the Kaitou result for a moment and then loads the story. Init copies the result code, the
 * added experience and the selected liar from the Kaitou swap data. Start picks the label text and
 * one picture from the code, and a coroutine waits half a second before requesting LOAD_STORY
 * without stacking.
 */
using UnityEngine;
using System.Collections;

public class csStoryResultKaitouEffect : csStoryResultBase {
	[SerializeField]
	private UILabel			_labelResult	= null;
	[SerializeField]
	private UILabel			_labelChangePoint= null;
	[SerializeField]
	private UITexture		_texturePerfect	= null;
	[SerializeField]
	private UITexture		_textureNormal = null;
	[SerializeField]
	private UITexture		_textureNotClearAl= null;
	[SerializeField]
	private UITexture		_textureNotClearDoctor= null;
	private string			_result			= null;
	private int				_addPoint		= 0;
	private csStoryResultLiarInfo _liarInfo	= null;

	public override void Init(csStoryResultSwapData data) {
		_result     = data.KaitouData.SelectedResult;
		_addPoint   = data.KaitouData.AddExp;
		_liarInfo   = data.KaitouData.SelectedLiar;
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();

		// Codes "P", "N" and "F" each set the result label and fill @d in the point label with
		// _addPoint. Any other code sets "???" and shows no picture. _result is null until Init
		// has run.
		if(_result.Equals("P")) {
			_labelResult.text = csGameManager.GetString("ST000018");
			_labelChangePoint.text = csGameManager.GetString("ST000021").Replace("@d", _addPoint.ToString());
			_texturePerfect.gameObject.SetActive(true);

		}
		else if(_result.Equals("N")) {
			_labelResult.text = csGameManager.GetString("ST000019");
			_labelChangePoint.text = csGameManager.GetString("ST000021").Replace("@d", _addPoint.ToString());
			_textureNormal.gameObject.SetActive(true);
		}
		else if(_result.Equals("F")) {
			_labelResult.text = csGameManager.GetString("ST000020");
			_labelChangePoint.text = csGameManager.GetString("ST000021").Replace("@d", _addPoint.ToString());

			// For "F" the picture depends on the liar: CharNo 1 shows _textureNotClearAl, and any
			// other number shows _textureNotClearDoctor.
			if(_liarInfo.CharNo == 1) {
				_textureNotClearAl.gameObject.SetActive(true);	// アルの画像
			}
			else  {
				_textureNotClearDoctor.gameObject.SetActive(true);
			}
		}
		else {
			Debug.Log("????");
			_labelResult.text = "???";
		}

		StartCoroutine(delayMoveTest());
	}

	private IEnumerator delayMoveTest() {
		yield return new WaitForSeconds(0.5f);

		// The story's SceMasterId is read when the wait ends, not at Start.
		csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.NONE, (byte)StoryType.MAINSTORY, 0, GM.GameInfo.CurrentStoryInfo.SceMasterId);
		GM.MoveSceneNoStack(csGameManager.SceneState.LOAD_STORY, data);
	}
}
