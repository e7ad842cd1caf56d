/*
 * Start hands every staff roll row its own playItem coroutine at once, each coroutine waits out
 * its own start time, and Start itself waits until the latest row has finished before raising
 * evActionFinishStaffRoll with this page. Each item is a UILabel or UISprite child created at its
 * start time, moved, scaled and rotated every frame, and destroyed when its duration is over. The
 * page is not destroyed here; the event handler receives it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// スタッフロール. t_staffroll の行を start_frame + delay から duration の間流し、全部終わったら evActionFinishStaffRoll.
public class csStaffRollPage : MonoBehaviour
{
	public delegate void ActionFinishStaffRoll(csStaffRollPage staffRollPage);

	public event ActionFinishStaffRoll evActionFinishStaffRoll;

	public static csStaffRollPage showStaffRoll()
	{
		return csAssistFunc.LoadTargetProjectPrefab<csStaffRollPage>(C.MAINROOT(), "Story", "StaffRollPage");
	}

	private IEnumerator Start()
	{
		// end tracks the latest finish time over all rows: rows finishing at 5.5 s and 4 s leave
		// end at 5.5; with no rows it stays 0 and the event fires almost at once.
		float end = 0f;
		foreach (Dictionary<string, string> row in C.GM().StrMgr.StaffRoll.Dic.Values)
		{
			// start_frame is turned into seconds at 30 per second before the delay is added, e.g.
			// start_frame 60 with delay 0.5 gives 2.5 s, and duration 3 then finishes at 5.5 s.
			float start = csAssistFunc.ToFloat(row["start_frame"]) / 30f + csAssistFunc.ToFloat(row["delay"]);
			if (start + csAssistFunc.ToFloat(row["duration"]) > end) end = start + csAssistFunc.ToFloat(row["duration"]);
			// The coroutines run in parallel on this component, so row order in the table does not
			// decide when an item appears.
			StartCoroutine(playItem(row, start));
		}
		yield return new WaitForSeconds(end);
		if (evActionFinishStaffRoll != null)
		{
			evActionFinishStaffRoll(this);
		}
	}

	// 1行: label は params の文字, それ以外は params のスプライト. 位置は start_pos から毎秒 vec, 拡大と回転は start から end へ.
	private IEnumerator playItem(Dictionary<string, string> row, float start)
	{
		yield return new WaitForSeconds(start);
		GameObject item = NGUITools.AddChild(gameObject);
		item.name = row["name"];
		UIWidget widget;
		if (row["type"] == "label")
		{
			UILabel label = item.AddComponent<UILabel>();
			label.text = row["params"];
			widget = label;
		}
		else
		{
			UISprite sprite = item.AddComponent<UISprite>();
			sprite.spriteName = row["params"];
			widget = sprite;
		}
		widget.depth = csAssistFunc.ToInt(row["depth"]);
		float duration = csAssistFunc.ToFloat(row["duration"]);
		Vector3 pos = new Vector3(csAssistFunc.ToFloat(row["start_pos_x"]), csAssistFunc.ToFloat(row["start_pos_y"]), 0f);
		Vector3 vec = new Vector3(csAssistFunc.ToFloat(row["vec_x"]), csAssistFunc.ToFloat(row["vec_y"]), 0f);
		Vector3 scale = new Vector3(csAssistFunc.ToFloat(row["start_scale_x"]), csAssistFunc.ToFloat(row["start_scale_y"]), 1f);
		Vector3 endScale = new Vector3(csAssistFunc.ToFloat(row["end_scale_x"]), csAssistFunc.ToFloat(row["end_scale_y"]), 1f);
		float rot = csAssistFunc.ToFloat(row["start_rotation"]), endRot = csAssistFunc.ToFloat(row["end_rotation"]);
		// t grows by the frame time, so the loop stops before t reaches duration: the last frame
		// shows values just short of end_scale and end_rotation, and a duration of 0 or less skips
		// the loop, so the item is created and destroyed in the same frame.
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			// vec is a speed, not a target: vec (10, 0) moves the item 10 units right per second
			// from start_pos for as long as duration lasts.
			item.transform.localPosition = pos + vec * t;
			item.transform.localScale = Vector3.Lerp(scale, endScale, t / duration);
			item.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(rot, endRot, t / duration));
			yield return null;
		}
		Object.Destroy(item);
	}
}
