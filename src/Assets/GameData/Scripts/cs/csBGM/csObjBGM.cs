/*
 * Plays one background music clip on this object's AudioSource and ramps the volume toward a
 * target each frame. getComponentFromPrefab instantiates the prefab under a parent. Play resets
 * the volume to zero and starts a fade-in; Stop starts a fade-out that ends by stopping the source
 * and destroying the object. When neither fade runs, Update eases the volume toward the master
 * volume set by setMasterVolume. _curVolume holds the working value and is copied to the
 * AudioSource at the start of each Update.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class csObjBGM : MonoBehaviour {

	private AudioSource _audioSource;

	private float _fadeSpeed = 1.0f;
	private float _fadeOutSpeed = 1.0f;
	
	private float _curVolume;
	private float _masterVolume = 1.0f;
	public float MasterVolume {get {return _masterVolume;}}

	private bool _isFadeIn = false;
	private bool _isFadeOut = false;

	public bool isPlaying()
	{
		return _audioSource.isPlaying;
	}

	public static GameObject getObjectFromPrefab(GameObject parent)
	{
		const string path = "Prefabs/Common/ObjBGM";

		GameObject inst = Instantiate(
		                              Resources.Load(path), 
		                              new Vector3(0,0,0), 
		                              Quaternion.identity
		                              ) as GameObject;
		
		if (inst == null) {
			
			Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
			
		}
		
		inst.transform.parent = parent.transform;

		return inst;
	}
	
	public static csObjBGM getComponentFromPrefab(GameObject parent)
	{
		csObjBGM inst = null;

		GameObject obj = getObjectFromPrefab(parent);

		if (obj != null) {
			inst = obj.GetComponent<csObjBGM>();
		}

		return inst;
	}

	// Use this for initialization
	void Awake () {
		this._audioSource = gameObject.GetComponent<AudioSource>();
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The copy happens before the step, so the AudioSource lags the computed volume by one
		// frame.
		if (_audioSource.volume != _curVolume){
			_audioSource.volume = _curVolume;
		}

		if (_isFadeIn) {
			// The rate scales with the master volume, so a full fade-in lasts 1 / _fadeSpeed
			// seconds. Example: master 0.8 and speed 2 give 1.6 per second, reaching 0.8 in 0.5 s.
			_curVolume += _masterVolume * _fadeSpeed * Time.deltaTime;
			if (_curVolume >= _masterVolume){
				_curVolume = _masterVolume;
				_isFadeIn = false;
			} 
		} else 
		if (_isFadeOut) {
			// The fade-out is scaled the same way. Reaching 0 ends playback and destroys this
			// object, so no further calls should be made on it.
			_curVolume -= _masterVolume * _fadeOutSpeed * Time.deltaTime;
			if (_curVolume <= 0){
				_curVolume = 0;
				_isFadeOut = false;

				// 音楽を終了させる
				_audioSource.Stop();
				GameObject.Destroy(gameObject);

			}
		} else {
			// Outside the fades the rate is unscaled. Example: lowering master from 1 to 0.5 with
			// _fadeOutSpeed 1 takes 0.5 s.
			if (_curVolume < _masterVolume){
				_curVolume += _fadeSpeed * Time.deltaTime; 
				if (_curVolume >= _masterVolume){
					_curVolume = _masterVolume;
				}
			} else if (_masterVolume < _curVolume){
				_curVolume -= _fadeOutSpeed * Time.deltaTime; 
				if (_curVolume <= _masterVolume){
					_curVolume = _masterVolume;
				}
			}

		}
	}

	/// <summary>
	/// Uses one speed for both fade-in and fade-out.
	/// </summary>
	public void Play(AudioClip clip, float masterVolume, float fadeSpeed)
	{
		this.Play (clip, masterVolume, fadeSpeed, fadeSpeed);
	}

	public void Play(AudioClip clip, float masterVolume, float fadeSpeed, float fadeOutSpeed)
	{
		this._audioSource.clip = clip;
		this._masterVolume = masterVolume;
		this._fadeSpeed = fadeSpeed;
		this._fadeOutSpeed = fadeOutSpeed;
		this._isFadeIn = true;
		this._audioSource.volume = 0;
		this._curVolume = 0;
		this._audioSource.Play();
	}

	public void Stop()
	{
		_isFadeOut = true;
	}

	public void setMasterVolume(float masterVolume)
	{
		_masterVolume = masterVolume;
	}

	/// <summary>
	/// Jumps to the target and skips the rest of any ramp; a running fade-in ends on the next
	/// Update.
	/// </summary>
	public void setVolumeMax()
	{
		_curVolume = _masterVolume;
	}
}
