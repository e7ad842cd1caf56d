/*
 * Wraps iTween so callers pass plain arguments instead of building hash tables. Each shorter
 * PlayWithHashTable overload fills in defaults (no name, no delay, no loop, no completion
 * callback) and calls the eleven-argument form, which builds the table and starts a value tween.
 * Two more helpers move or rotate an object, and Stop cancels its tweens.
 */
using System.Collections;
using UnityEngine;

public static class iTweenManager
{
	// A value tween (iTween.ValueTo) from -> to that sends onUpdate(float) and, at the end, onComplete.
	public static void PlayWithHashTable(string name, float from, float to, float time, float delay, string onUpdate, string easeType, iTween.LoopType loop, GameObject onUpdateTarget, string onComplete, GameObject onCompleteTarget) {
		Hashtable ht = new Hashtable();
		// Only a non-null name is added; otherwise the tween stays unnamed.
		if(name != null) ht.Add("name", name);
		ht.Add("from", from);
		ht.Add("to", to);
		ht.Add("time", time);
		ht.Add("delay", delay);
		ht.Add("onupdate", onUpdate);
		ht.Add("onupdatetarget", onUpdateTarget);
		ht.Add("easetype", easeType);
		ht.Add("looptype", loop);
		// The completion keys go in only with a callback name, so onCompleteTarget is ignored when
		// onComplete is null.
		if(onComplete != null) {
			ht.Add("oncomplete", onComplete);
			ht.Add("oncompletetarget", onCompleteTarget);
		}
		// The tween runs on onUpdateTarget, which also receives the onupdate message by name with
		// each float value.
		iTween.ValueTo(onUpdateTarget, ht);
	}

	public static void PlayWithHashTable(float from, float to, float time, float delay, string onUpdate, string easeType, iTween.LoopType loop, GameObject onUpdateTarget, string onComplete, GameObject onCompleteTarget) {
		PlayWithHashTable(null, from, to, time, delay, onUpdate, easeType, loop, onUpdateTarget, onComplete, onCompleteTarget);
	}

	public static void PlayWithHashTable(string name, float from, float to, float time, string onUpdate, string easeType, GameObject onUpdateTarget, string onComplete = null, GameObject onCompleteTarget = null) {
		PlayWithHashTable(name, from, to, time, 0f, onUpdate, easeType, iTween.LoopType.none, onUpdateTarget, onComplete, onCompleteTarget);
	}

	public static void PlayWithHashTable(float from, float to, float time, string onUpdate, string easeType, GameObject onUpdateTarget, string onComplete = null, GameObject onCompleteTarget = null) {
		PlayWithHashTable(null, from, to, time, 0f, onUpdate, easeType, iTween.LoopType.none, onUpdateTarget, onComplete, onCompleteTarget);
	}

	public static void PlayWithHashTable(float from, float to, float time, float delay, string onUpdate, string easeType, GameObject onUpdateTarget) {
		PlayWithHashTable(null, from, to, time, delay, onUpdate, easeType, iTween.LoopType.none, onUpdateTarget, null, null);
	}

	// Moves the object to the world position (x, y).
	public static void MoveToXY(float x, float y, float time, float delay, GameObject target, string easeType) {
		// Only x and y are given, so z stays as it is; without an islocal key iTween treats the
		// values as world coordinates.
		iTween.MoveTo(target, iTween.Hash("x", x, "y", y, "time", time, "delay", delay, "easetype", easeType));
	}

	// Turns the object to the Z angle (degrees).
	public static void RotateToZ(float z, float time, GameObject target) {
		iTween.RotateTo(target, iTween.Hash("z", z, "time", time));
	}

	public static void Stop(GameObject target) {
		iTween.Stop(target);
	}
}
