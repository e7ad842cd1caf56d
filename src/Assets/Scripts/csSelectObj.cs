/*
 * Shows the choices for one action: the list is filtered to entries whose localId matches, each
 * choice gets one button, and the tapped button's choice is saved and followed to its link. The
 * three other show methods all go through showSelectDoubtsObjs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 選択肢の表示.
public class csSelectObj : MonoBehaviour {
	[SerializeField] private csStory _story = null;
	[SerializeField] private UILabel _labelContent = null;
	[SerializeField] private UIButton[] _btnSelects = null;

	private List<SelectData> _listSelect = new List<SelectData>();
	private bool _isWaitForSelect = false;

	public bool IsWaitForSelect { get { return _isWaitForSelect; } }

	public void showSelectObjs(List<SelectData> selectData, string actionId) {
		showSelectDoubtsObjs(selectData, string.Empty, actionId);
	}

	public void showSelectDoubtsObjs(List<SelectData> selectData, string content, string actionId) {
		_listSelect = selectData.FindAll(data => data.localId == actionId);
		_labelContent.text = content;
		for (int i = 0; i < _btnSelects.Length; i++) {
			// Choices beyond the button count get no button, and unused buttons are hidden.
			_btnSelects[i].gameObject.SetActive(i < _listSelect.Count);
			_btnSelects[i].GetComponent<UILabel>().text = (i < _listSelect.Count) ? _listSelect[i].text : string.Empty;
		}
		_isWaitForSelect = true;
	}

	public void showSelectRouteObjs(List<SelectData> selectData, string content, string actionId) {
		showSelectDoubtsObjs(selectData, content, actionId);
	}

	public void showSpecialSelectObjs(List<SelectData> selectData, string actionId) {
		showSelectDoubtsObjs(selectData, string.Empty, actionId);
	}

	// 選択肢ボタン(UIButton.current)のOnClick: 選択を保存し、リンク先へ進む.
	public void OnSelect() {
		// The button's index in _btnSelects picks the choice, so the button order must match the
		// order of the filtered list.
		StartCoroutine(select(_listSelect[Array.IndexOf(_btnSelects, UIButton.current)]));
	}

	// 選択肢を閉じたストーリーが次のフレームで進める状態になってから進む.
	private IEnumerator select(SelectData data) {
		turnOff();
		_story.setSelectData(data.localId, data.masterId, data.link);
		_story.setJumpPage(data.link);
		yield return null;
		_story.OnUpdateToStory();
	}

	/// <summary>
	/// Also called on its own to hide the choices without a selection; it clears the flag that
	/// IsWaitForSelect reads.
	/// </summary>
	public void turnOff() {
		_isWaitForSelect = false;
		_labelContent.text = string.Empty;
		foreach (UIButton btn in _btnSelects) {
			btn.gameObject.SetActive(false);
		}
	}
}
