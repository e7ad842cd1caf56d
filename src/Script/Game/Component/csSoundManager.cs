/*
 * Plays sound effects and background music through a single AudioListener, which is found or added
 * on the game manager's object. Clips load through a ResourcesLoadFromLocal component added for
 * each request, and they play from its callback. BGM runs through a csObjBGM taken from a prefab.
 * Volumes are read from GameInfo, and the BGM volume is scaled by the current BGMVolumeMode. Start
 * must run first, because PlaySound and the volume getters use the game manager it caches.
 */
using UnityEngine;

public class csSoundManager : MonoBehaviour
{
	// SEのコールバック
	public delegate void FinishedLoadSe(AudioClip audio);

	public enum BGMVolumeMode {
		Default,
		Option,
	}

	public AudioClip acPhoneButton	= null;
	public AudioClip acPhoneCall	= null;
	public AudioClip acPhoneRecieve	= null;
	public AudioClip acPhoneMail	= null;

	private string _fileName = string.Empty;
	private string _fileNameBGM = string.Empty;
	public string FileNameBGM {
		get { return _fileNameBGM; }
	}
    private AudioListener _listener;
	private AudioClip _audioClip;
	private csObjBGM _objBGM;
	private csGameManager _gm;
	private BGMVolumeMode _bgmVolumeMode;

	public event FinishedLoadSe _evFinishedLoadSe = null; 

	void Start()
	{
		_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
	}

	void OnDestroy()
	{
	}

	void Update()
	{
	}
	
	/** 振動開始 */
	public void playVib()
	{
		Handheld.Vibrate();
	}
	
	public void loadSeFile(string fileName, FinishedLoadSe ev)
	{
		if (string.IsNullOrEmpty (fileName)) {
			// An empty name still reports back, passing a null clip.
			if (ev != null) ev(null);
			return;
		}

		if (!_fileName.Equals (fileName) && ev != null) {
			// Nothing loads when ev is null. The name is split into a directory with a trailing
			// slash and a file name, so "Sound/se_a" becomes "Sound/" and "se_a".
			ResourcesLoadFromLocal rfl = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;
			string path = System.IO.Path.GetDirectoryName((fileName)) + "/";
			string file = System.IO.Path.GetFileName(fileName);
			rfl.LoadFile(path, file, typeof(AudioClip), delegate(System.Object obj) {
				ev((AudioClip)obj);
			});

		}
	}

	public void play(AudioClip audioClip)
	{
		_audioClip = audioClip;
		if(_audioClip != null){
			if (C.IsShowSoundDebugLog)Debug.Log ("play = " + _audioClip.name);
			PlaySound(_audioClip, getSEVolume(), 1.0f);
		}
	}
	
	public void play(string fileName)
	{
		if ( !_fileName.Equals(fileName) ) {
			ResourcesLoadFromLocal rfl = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;
			string path = System.IO.Path.GetDirectoryName((fileName)) + "/";
			string file = System.IO.Path.GetFileName(fileName);
			rfl.LoadFile(path, file, typeof(AudioClip), delegate(System.Object obj) {
				_audioClip = (AudioClip)obj;
				if (C.IsShowSoundDebugLog)Debug.Log ("play = " + fileName);
				if(_audioClip != null){
					PlaySound(_audioClip, getSEVolume(), 1.0f);
				}
			});	
		}		
	}
	
	public csObjBGM playBGM(string fileName)
	{
		AudioClip clip = null;
		
		if (C.IsShowSoundDebugLog) MyDebug.Log("SET BGM = " + fileName);

		// "Sound/" means no track: it stops the BGM, and the handle returned is then null.
		if( "Sound/" == fileName ){
			StopBGM();
			return _objBGM;
		}
		// _fileNameBGM is set before loading starts, so a repeat request for the same name is
		// ignored while its load is pending.
		if ((null == _fileNameBGM) || !_fileNameBGM.Equals(fileName) ) {
			ResourcesLoadFromLocal rfl = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;
			string path = System.IO.Path.GetDirectoryName((fileName)) + "/";
			string file = System.IO.Path.GetFileName(fileName);
			_fileNameBGM = fileName;
			rfl.LoadFile(path, file, typeof(AudioClip), delegate(System.Object obj) {
				clip = ( AudioClip )obj;
				
				if (C.IsShowSoundDebugLog) MyDebug.Log("play BGM = " + fileName);
				if( null != clip ){
					StopBGM();
					_fileNameBGM = fileName;
					_objBGM = csObjBGM.getComponentFromPrefab(gameObject);
					_objBGM.Play(clip, getBGMVolume(), 1.5f);
				}else{
					// A failed load clears the name so the same file can be requested again.
					_fileNameBGM = null;
					MyDebug.Log("clip is null");
				}
			});
		}
		// This is _objBGM as it stands at return. If the clip arrives later through the callback,
		// it is still the previous track's object, or null.
		return _objBGM;
	}

	public string getPlaySEName()
	{
        // Returns null until PlaySound has set up the listener. After that, it returns the last
        // clip passed to play, even if that clip has finished.
        if (_listener == null) return null;
        AudioSource source = _listener.audio;
        if (source == null)	return null;

		if (_audioClip != null) {
			return _audioClip.name;
		}
		return null;
	}

	public void StopSE()
	{
		if (C.IsShowSoundDebugLog) MyDebug.Log("StopSE");
		
        if (_listener == null) return;
        AudioSource source = _listener.audio;
        if (source == null)	return;
        source.Stop();
    }
    
	public void StopBGM()
	{
		if (C.IsShowSoundDebugLog) MyDebug.Log("StopBGM");
				
		if( _objBGM != null ){
			_objBGM.Stop();
		}
		_objBGM = null;
		_fileNameBGM = null;
	}
	
	public AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		// A volume at or below 0.01 counts as muted, and nothing plays.
		if ( clip != null && volume > 0.01f ) {
			if (_listener == null) {
				_listener = _gm.gameObject.GetComponent<AudioListener>();
				if (_listener == null) {
					_listener = _gm.gameObject.AddComponent<AudioListener>();
				}
			}
            // An AudioSource is added on first use. PlayOneShot lets effects overlap on that one
            // source.
            if (_listener != null && _listener.enabled && NGUITools.GetActive(_listener.gameObject)) {
				AudioSource source = _listener.audio;
				if (source == null) {
					source = _listener.gameObject.AddComponent<AudioSource>();
				}
				source.pitch = pitch;
				source.PlayOneShot(clip, volume);
				return source;
			}
		}
		return null;
	}

	/// <summary>
	/// Scene states without their own case fall to default, which plays the top BGM without forcing
	/// full volume.
	/// </summary>
	public void changeScene(csGameManager.SceneState state) {
		switch (state) {
		case csGameManager.SceneState.NONE:
		case csGameManager.SceneState.OPENING:
		case csGameManager.SceneState.LANNELIA:
		case csGameManager.SceneState.STORY:
		case csGameManager.SceneState.STAFF_ROLL:
			StopBGM();
			break;
		case csGameManager.SceneState.LOGIN:
		case csGameManager.SceneState.TOPPAGE:
		case csGameManager.SceneState.RESOURCE_DOWNLOAD:
		case csGameManager.SceneState.TEST_DATAUPDATE:
			playBGM("Project/Detect/Sound/bgm_top").setVolumeMax();
			break;
		case csGameManager.SceneState.LOAD_STORY:
		case csGameManager.SceneState.STORY_RESULT:
			// ストーリー本編中はBGMを止めない。
			break;
		default:
			playBGM("Project/Detect/Sound/bgm_top");
			break;
		}
	}

	public void changedVolume()
	{
		changedVolume(_bgmVolumeMode);
	}

	/// <summary>
	/// The mode is stored first so that later getBGMVolume calls use it. The BGM object is only
	/// updated when its volume actually differs.
	/// </summary>
	public void changedVolume(BGMVolumeMode mode)
	{
		_bgmVolumeMode = mode;
		if (_objBGM != null) {
			float volume = getBGMVolume();
			if (volume != _objBGM.MasterVolume) {
				_objBGM.setMasterVolume(volume);
			}
		}
	}

	public float getBGMVolume()
	{
		// Example: GameInfo.Bgm 0.5 in Option mode gives 0.5 × 0.4 = 0.2.
		float openingRatio = 1f;
		switch (_bgmVolumeMode) {
		case BGMVolumeMode.Default:
			break;
		case BGMVolumeMode.Option:
			openingRatio = 0.4f;
			break;
		}
		return _gm.GameInfo.Bgm * openingRatio;
	}

	public float getSEVolume()
	{
		return _gm.GameInfo.Se;
	}
	
	
}
