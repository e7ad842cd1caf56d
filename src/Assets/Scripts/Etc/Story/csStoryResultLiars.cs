/*
 * Base view for choosing a liar. On Start it calls the overridable sendGetLiarSelection, and
 * subclasses pass the parsed result to FinishLoad. FinishLoad stores the result in the shared swap
 * data, fills thumbnails up to the number of texture slots, and plays the opening clip. Six
 * numbered hint and select buttons map to indexes 0 to 5 of virtual handlers that subclasses
 * override. Prev and Reminisce record a destination and play the opening clip backwards for a
 * subclass's evStartAnimation to act on.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryResultLiars : csStoryResultBase {
	private const string kANIKEY_OP = "LiarsOP";
	private const string kANIKEY_ED = "LiarsED";
	
	[SerializeField]
	private UITexture[] _texCharImg;
	[SerializeField]
	private Animation _animOP;

	/// <summary>
	/// Written by the button handlers and read by subclass animation events; nothing in this class
	/// assigns Speeches.
	/// </summary>
	protected csStoryResultLiars.NextSceneType _nextScene;
	protected csStoryResultSwapData _data;
	
	protected override void Start() {
		base.Start();
		this.sendGetLiarSelection();
	}

	public override void Init(csStoryResultSwapData data) {
		base.Init(data);
		this._data = data;
	}

	protected void FinishLoad(string liarId, List<csStoryResultLiarInfo> liarList, List<csStoryResultSpeechInfo> speechList) {
		csStoryResultSwapData csStoryResultSwapData = GM.SwapData as csStoryResultSwapData;
		csStoryResultSwapData.setLiarList(liarId, liarList, speechList);
		// Stops at the shorter of the liar list and the texture array. For example, 4 liars and 6
		// slots fill slots 0 to 3 and leave slots 4 and 5 unchanged.
		for (int i = 0; i < liarList.Count && i < this._texCharImg.Length; i++) {
			this._texCharImg[i].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + liarList[i].ThumbChar);
		}
		if (_animOP != null) {
			_animOP.Play();
		}
	}

	private void PlayAnimation(string aniKey, bool isReverse) {
		// Same timing as the doubts view: reverse starts at the clip end at speed -1.8, forward
		// starts at 0 at speed 1.
		_animOP[aniKey].speed = ((!isReverse) ? 1f : -1.8f);
		_animOP[aniKey].time = ((!isReverse) ? 0f : _animOP[aniKey].length);
		_animOP.Play();
	}

	protected bool IsPlaying() {
		return _animOP.isPlaying;
	}

	/// <summary>
	/// Empty here, so the view loads nothing unless a subclass overrides this method.
	/// </summary>
	protected virtual void sendGetLiarSelection() {
	}

	public void OnPrev() {
		if (this.IsPlaying()) return;
		_nextScene = csStoryResultLiars.NextSceneType.Prev;
		this.PlayAnimation(kANIKEY_OP, true);
	}

	public void OnInvestigateFile() {
		if (this.IsPlaying()) return;
	}

	public void OnReminisce() {
		if (this.IsPlaying()) return;
		_nextScene = csStoryResultLiars.NextSceneType.Reminisce;
		this.PlayAnimation(kANIKEY_OP, true);
	}

	protected virtual void OnHint(int idx) {
	}

	/// <summary>
	/// Button hooks: OnHint01 to OnHint06 pass indexes 0 to 5, and OnSelect01 to OnSelect06 below
	/// do the same for selection.
	/// </summary>
	public void OnHint01() {
		this.OnHint(0);
	}

	public void OnHint02() {
		this.OnHint(1);
	}

	public void OnHint03() {
		this.OnHint(2);
	}

	public void OnHint04() {
		this.OnHint(3);
	}

	public void OnHint05() {
		this.OnHint(4);
	}

	public void OnHint06() {
		this.OnHint(5);
	}

	protected virtual void OnSelectLiar(int idx) {
	}

	public void OnSelect01() {
		this.OnSelectLiar(0);
	}

	public void OnSelect02() {
		this.OnSelectLiar(1);
	}

	public void OnSelect03() {
		this.OnSelectLiar(2);
	}

	public void OnSelect04() {
		this.OnSelectLiar(3);
	}

	public void OnSelect05() {
		this.OnSelectLiar(4);
	}

	public void OnSelect06() {
		this.OnSelectLiar(5);
	}

	public virtual void evStartAnimation() {
	}

	public virtual void evEndAnimation() {
	}

	protected enum NextSceneType {
		None,
		Prev,
		Reminisce,
		Speeches
	}
}
