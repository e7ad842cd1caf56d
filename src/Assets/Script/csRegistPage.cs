/*
 * Registration screen handlers: OnRegist only writes a debug log, and the name handlers do
 * nothing.
 */
using UnityEngine;

public class csRegistPage : csFullSCComponentBase
{
	public csRegistPage()
	{
	}

	public void OnRegist()
	{
		Debug.Log("Regist");
	}

	public void OnFirstNameSubmit()
	{
	}

	public void OnFirstNameOnChange()
	{
	}

	public void OnLastNameSubmit()
	{
	}

	public void OnLastNameOnChange()
	{
	}
}
