using UnityEngine;
using System;

/// <summary>
/// Game-wide handlers.
/// </summary>
public static class GameHandler
{
	/// <summary>
	/// A file could not be written (storage full): tells the user, then quits.
	/// </summary>
	public static void exceptionQuitFromFileIO(Exception e)
	{
		Debug.LogError(e.Message);
		// The app quits only once the user closes the popup.
		csPopup.showPopupOK(string.Empty, string.Empty, C.GM().GetLocalStringFromXML("ER000012"), delegate(string key) {
			Application.Quit();
		});
	}
}
