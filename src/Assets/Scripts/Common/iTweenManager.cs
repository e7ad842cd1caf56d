using UnityEngine;
using System.Collections;

// Shorthands over iTween: a value tween from -> to calling onUpdate(float) on the target, moves, turns and stops.
public static class iTweenManager
{
	public static void PlayWithHashTable(string name, float from, float to, float time, float delay, string onUpdate, string easeType, iTween.LoopType loopType, GameObject target, string onComplete, GameObject onCompleteTarget)
	{
		Hashtable hash = new Hashtable();
		if(name != null) hash.Add("name", name);
		hash.Add("from", from);
		hash.Add("to", to);
		hash.Add("time", time);
		hash.Add("delay", delay);
		hash.Add("onupdate", onUpdate);
		hash.Add("onupdatetarget", target);
		hash.Add("easetype", easeType);
		hash.Add("looptype", loopType);
		if(onComplete != null) {
			hash.Add("oncomplete", onComplete);
			hash.Add("oncompletetarget", onCompleteTarget);
		}
		iTween.ValueTo(target, hash);
	}

	public static void PlayWithHashTable(float from, float to, float time, float delay, string onUpdate, string easeType, iTween.LoopType loopType, GameObject target, string onComplete, GameObject onCompleteTarget)
	{
		PlayWithHashTable(null, from, to, time, delay, onUpdate, easeType, loopType, target, onComplete, onCompleteTarget);
	}

	public static void PlayWithHashTable(string name, float from, float to, float time, string onUpdate, string easeType, GameObject target, string onComplete = null, GameObject onCompleteTarget = null)
	{
		PlayWithHashTable(name, from, to, time, 0f, onUpdate, easeType, iTween.LoopType.none, target, onComplete, onCompleteTarget);
	}

	public static void PlayWithHashTable(float from, float to, float time, string onUpdate, string easeType, GameObject target, string onComplete = null, GameObject onCompleteTarget = null)
	{
		PlayWithHashTable(null, from, to, time, 0f, onUpdate, easeType, iTween.LoopType.none, target, onComplete, onCompleteTarget);
	}

	public static void PlayWithHashTable(float from, float to, float time, float delay, string onUpdate, string easeType, GameObject target)
	{
		PlayWithHashTable(null, from, to, time, delay, onUpdate, easeType, iTween.LoopType.none, target, null, null);
	}

	public static void MoveToXY(float x, float y, float time, float delay, GameObject target, string easeType)
	{
		iTween.MoveTo(target, iTween.Hash("x", x, "y", y, "time", time, "delay", delay, "easetype", easeType));
	}

	public static void RotateToZ(float z, float time, GameObject target)
	{
		iTween.RotateTo(target, iTween.Hash("z", z, "time", time));
	}

	public static void Stop(GameObject target)
	{
		iTween.Stop(target);
	}
}
