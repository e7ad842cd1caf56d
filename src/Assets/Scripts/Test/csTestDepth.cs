/*
 * A single unlabeled on-screen button calls the game manager's DrawLoading when pressed.
 */
using UnityEngine;

public class csTestDepth : MonoBehaviour {
	
	private void OnGUI()
	{
		Rect rect = new Rect(0, 300, 100, 100);
		
		if ( GUI.Button(rect, "") )
		{
			csGameManager GM = SingletonMonoBehaviour<csGameManager>.ShareInstance();
			GM.DrawLoading();
		}

	}
	
	
}
