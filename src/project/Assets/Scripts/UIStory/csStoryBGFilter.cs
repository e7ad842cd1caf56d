using System;
using UnityEngine;

public class csStoryBGFilter : MonoBehaviour
{
	public void LoadFilter(string key)
	{
		throw new NotImplementedException("shows the background filter of the animation key (story scene job)");
	}
}
