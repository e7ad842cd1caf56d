using System;
using System.Collections.Generic;
using UnityEngine;

// 選択肢の表示.
public class csSelectObj : MonoBehaviour {
	private bool _isWaitForSelect = false;

	public bool IsWaitForSelect { get { return _isWaitForSelect; } }

	public void showSelectObjs(List<SelectData> selectData, string actionId) {
		throw new NotImplementedException("shows the choices whose localId is actionId and waits; a tap saves it (csStory.setSelectData), jumps to its link (setJumpPage) and goes on (OnUpdateToStory) (story scene job)");
	}

	public void showSelectDoubtsObjs(List<SelectData> selectData, string content, string actionId) {
		throw new NotImplementedException("showSelectObjs for a doubt choice, with the row's content as the question (story scene job)");
	}

	public void showSelectRouteObjs(List<SelectData> selectData, string content, string actionId) {
		throw new NotImplementedException("showSelectObjs for a route choice, with the row's content as the question (story scene job)");
	}

	public void showSpecialSelectObjs(List<SelectData> selectData, string actionId) {
		throw new NotImplementedException("showSelectObjs in the special choice layout (story scene job)");
	}

	public void turnOff() {
		throw new NotImplementedException("hides the choices and ends the wait (story scene job)");
	}
}
