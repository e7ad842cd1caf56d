/*
 * Plays background music, sound effects and vibration through the game manager's sound manager,
 * adding "Sound/" before file names. Each method fetches the shared game manager when it is not
 * yet set, so calls made before Start still work.
 */
using UnityEngine;

public class csStoryBgmManager : MonoBehaviour
{
	private csGameManager _gm;

	private void Start()
	{
		_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
	}

	public void playBGM(string fileName)
	{
		if (_gm == null)
		{
			_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		}
		if (fileName == null)
		{
			Debug.Log("file_name = null");
		}
		// "NONE" passes only the "Sound/" prefix, and a null or empty name plays nothing.
		if (fileName != null && fileName.Equals("NONE"))
		{
			_gm.SoundMgr.playBGM("Sound/");
		}
		else if (!string.IsNullOrEmpty(fileName))
		{
			_gm.SoundMgr.playBGM("Sound/" + fileName);
		}
	}

	public void playSE(string fileName)
	{
		if (string.IsNullOrEmpty(fileName))
		{
			return;
		}
		if (_gm == null)
		{
			_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		}
		// For effects, "NONE" stops the current effect instead of playing one.
		if (fileName.Equals("NONE"))
		{
			stopSE();
		}
		else
		{
			_gm.SoundMgr.play("Sound/" + fileName);
		}
	}

	public void playVib()
	{
		if (_gm == null)
		{
			_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		}
		_gm.SoundMgr.playVib();
	}

	public void stopSEWithoutNocut()
	{
		if (_gm == null)
		{
			_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		}
		string playSEName = _gm.SoundMgr.getPlaySEName();
		if (string.IsNullOrEmpty(playSEName))
		{
			return;
		}
		// Effects whose name starts with "nocut_" keep playing. "nocut_door" has index 0 and is
		// left alone, while "door" (-1) or "se_nocut" (3) is stopped.
		if (playSEName.IndexOf("nocut_") != 0)
		{
			stopSE();
		}
	}

	public void stopSE()
	{
		if (_gm == null)
		{
			_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		}
		_gm.SoundMgr.StopSE();
	}
}
