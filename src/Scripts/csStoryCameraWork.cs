/*
 * Drives the story's content camera by tweening a value from 0 to 1 and interpolating position and
 * Z rotation from a stored start by a stored difference. A CameraWorkInfo request is copied, its
 * target is resolved against a character or the current camera, and it is then sent to a move, a
 * shake or a stop. Chain requests look up each named camerawork and play them in turn from evEnd.
 * When the last step of a non-looping work ends, evCameraWorkEnd is raised with the info first
 * requested. _camInfo mirrors the running work, and Stop resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryCameraWork : MonoBehaviour 
{
	// BG Base Size
	private const float BG_W = 3024;
	private const float BG_H = 1512;
	/// <summary>
	/// Taken off the half-height product when computing _Z_LEN_MAX in Awake.
	/// </summary>
	private const float BG_H_WIGGLE_ROOM = 14.0f;

	public delegate void CameraWorkEnd(CameraWorkInfo info);
	/// <summary>
	/// Raised from evEnd with the request passed to CameraWorkFromInfo, not with the chain step or
	/// the adjusted copy that actually played.
	/// </summary>
	public event CameraWorkEnd evCameraWorkEnd;

	public enum CameraWorkType
	{
		camera,
		camerashake,
		relative,
		img1, //공통 왼쪽 1~첫번째
		img2, //공통 왼쪽 2
		img3, //공통 왼쪽 3
		img4, //공통 가운데 1
		img5, //공통 가운데 2
		img6, //공통 가운데 3
		img7, //공통 오른쪽 1
		talk, //지금 찍혀있는
		img1_f, //공통 왼쪽 1~첫번째
		img2_f, //공통 왼쪽 2
		img3_f, //공통 왼쪽 3
		img4_f, //공통 가운데 1
		img5_f, //공통 가운데 2
		img6_f, //공통 가운데 3
		img7_f, //공통 오른쪽 1
		talk_f, //지금 찍혀있는
		chain,
		shake,
		stop,
	}
	

	[SerializeField]
	private Camera _camera;
	[SerializeField]
	private csCameraShake _cameraShake;

	private float _fovRad;
	private float _Z_LEN_MAX;

	/// <summary>
	/// Start pose and offset; evUpdate places the camera at _homePos + _difVec * v.
	/// </summary>
	private Vector3 _homePos;
	private Vector3 _difVec;

	private float _homeRotateZ;
	private float _difRotateZ;
	
	/// <summary>
	/// Index into TalkChars, used by the talk and talk_f types in place of a fixed slot.
	/// </summary>
	private int _uImgIdx;
	private csTalkChar[] _talkChar;

	/// <summary>
	/// 카메라 이동 원본 정보 저장용
	/// </summary>
	private CameraWorkInfo _originalCameraInfo;

	/// <summary>
	/// 원본(?) 카메라 정보
	/// </summary>
	private CameraWorkInfo _camInfo;
	public Camera ContentCamera{	get{ return _camera; }	}
	public Vector3 ContentCameraPos{ 
		get{
			// While animating, this returns the destination so that callers capture where the
			// camera is heading rather than a mid-tween position.
			if( IsAnimating )
				return CamInfo.ToPos;
			return _camera.gameObject.transform.localPosition;
		}
	}
	public int UImgIdx	{	get{ return _uImgIdx; }		set{ _uImgIdx = value; }	}
	public csTalkChar[] TalkChars	{	get{ return _talkChar; }		set{ _talkChar = value; }	}
	public CameraWorkInfo CamInfo	{	get{ return _camInfo; }	}

	/// <summary>
	/// chain 사용 리스트
	/// </summary>
	private List<CameraWorkInfo> _chainList;
	public List<CameraWorkInfo> ChainList	{ get{ return _chainList; } set{ _chainList = value; } }
	/// <summary>
	/// Position in _chainList of the step now playing; evEnd advances it.
	/// </summary>
	private int _currentChainIdx;
	private bool _isAnimating = false;
	public bool IsAnimating{	get{ return _isAnimating;	}	}


	private void Awake()
	{
		_fovRad = _camera.fieldOfView * Mathf.PI / 180;
		// Half the background height times the sine of the field of view, less the wiggle room.
		// For example, at 60 degrees this is 756 * 0.866 - 14, or about 640.7.
		_Z_LEN_MAX = ( BG_H / 2 ) * Mathf.Sin( _fovRad ) - BG_H_WIGGLE_ROOM;

		_camInfo = new CameraWorkInfo();
		_camInfo.StoryCameraWork = this;
		_chainList = new List<CameraWorkInfo>();

		// Records the camera's scene pose as home, so evUpdate holds it in place until work
		// starts.
		InitAnimation();
	}
	private void OnDestroy()
	{
		Stop();
	}

	private void InitAnimation()
	{
		// Stops any running tween or coroutine before the pose is re-read, so a tween cannot
		// overwrite the new home.
		Stop();

		_homeRotateZ = _camera.gameObject.transform.localRotation.z;
		_difRotateZ = 0;

		_homePos = _camera.gameObject.transform.localPosition;

		// With zero difference, any evUpdate leaves the camera at home.
		_difVec.x = _difVec.y = _difVec.z = 0;


		_camInfo.Clear();
		_camInfo.ClearCameraWorkInfo();
	}

	private Vector3 AdjustPosition( Vector3 org )
	{
		return org;
	}

	/// <summary>
	/// info의 값이 화면에서 보여지는 값이랑 다르므로, 원래 값을 가지고 있음
	/// 순수 계산용
	/// </summary>
	/// <param name="info"></param>
	private void CameraWorkPlay( CameraWorkInfo info )
	{
		// Works on a copy so that target resolution does not change the caller's info. Otherwise,
		// replaying a relative or character-based work would add its offset again each time.
		info = info.Copy();
		info.AdjustPositionWithCamType();

		switch ( info.CamType )
		{
			case CameraWorkType.shake:
				PlayShakeCamera( info );
				break;
			case CameraWorkType.stop:
				// A stop with a delay keeps IsAnimating true until DelayStop fires, and records
				// the wait in _camInfo.
				if ( info.Delay <= 0 )
				{
					Stop();
				}
				else
				{
					if ( !_isAnimating )
						_isAnimating = true;
					_camInfo.Delay = info.Delay;
					StartCoroutine( "DelayStop", info.Delay );
				}
				break;
			default:
				DoCameraWork( info );
				break;
		}

		// Set after dispatch, so the shake component is turned off for every other type, stop
		// included, unless the info's flag is set.
		_cameraShake.ShakeEnabled = info.CamType == CameraWorkType.camerashake || info.IsCamerashake;
	}

	public void CameraWorkReplay()
	{
		// Replays the last request; before any request this is null and is ignored.
		CameraWorkFromInfo( _originalCameraInfo );
	}

	/// <summary>
	/// 카메라웤을 호출.
	/// </summary>
	/// <param name="info"></param>
	public void CameraWorkFromInfo( CameraWorkInfo info )
	{
		if ( info != null )
		{
			// Stored before dispatch so that evCameraWorkEnd and CameraWorkReplay refer to the
			// request as given.
			_originalCameraInfo = info;

			if ( info.IsChain )
				ChainCameraWork( info );
			else
				CameraWork( info );
		}
	}
	
	private void CameraWork( CameraWorkInfo info )
	{
		if ( info == null )
			return;

		// Clears any earlier chain so that evEnd of this single work does not advance into stale
		// steps.
		ChainReset();

		info.StoryCameraWork = this;

		CameraWorkPlay( info );
	}

	private void ChainCameraWork( CameraWorkInfo chainInfo )
	{
		if ( chainInfo == null && !chainInfo.IsChain )
			return;

		ChainReset();

		chainInfo.StoryCameraWork = this;
		csGameManager gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		// Each key is resolved through the string manager's camerawork table. Loop type is forced
		// to none so that every step completes and evEnd can move on.
		for ( int i = 0; i < chainInfo.Chains.Count; i++ )
		{
			string cKey = chainInfo.Chains[i];
			if ( C.IsShowCameraworkDebugLog )
				Debug.Log( "cKey = " + cKey );

			CameraWorkInfo cw = gm.StrMgr.Cameraworks.GetCamerawork( cKey );
			cw.StoryCameraWork = this;
			cw.LoopType = iTween.LoopType.none;
			
			_chainList.Add( cw );
		}
		// Only the first step starts here; evEnd plays the rest. CameraWorkFromInfo routes here
		// only when IsChain holds, so the list has at least one entry.
		CameraWorkPlay( _chainList[0] );
	}

	private void ChainReset()
	{
		_currentChainIdx = 0;
		_chainList.Clear();
	}

	/// <summary>
	/// 카메라 웤 기본 움직임
	/// </summary>
	public void DoCameraWork( Vector3 toPos, Vector3 fromPos, float rotateToZ, float rotateFromZ, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType, bool isCamerashake )
	{
		// Resets state, stores start and difference, then snaps the camera to the start pose
		// before the tween begins.
		InitAnimation();
		
		SetRotate( rotateToZ, rotateFromZ );
		SetMove( toPos, fromPos );
		
		csAssistFunc.RotationformSetZ( _camera.gameObject.transform, _homeRotateZ );
		_camera.gameObject.transform.localPosition = _homePos;
		
		// _camInfo is always tagged camera here, whatever type the request had.
		_camInfo.Init( duration, delay, CameraWorkType.camera, easeType, loopType, toPos, fromPos, rotateToZ, rotateFromZ, isCamerashake );
		StartAnimation( duration, delay, easeType, loopType );
	}

	public void DoCameraWork( CameraWorkInfo info )
	{
		DoCameraWork( info.ToPos, info.FromPos, info.ToRotateZ, info.FromRotateZ, info.Duration, info.Delay, info.EaseType, info.LoopType, info.IsCamerashake );
	}

	private void StartAnimation( float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType )
	{
		// With no delay and no duration, the camera jumps to the end and finishes at once. With a
		// delay only, it jumps after the wait. Otherwise a 0 to 1 tween calls evUpdate each step
		// and evEnd at completion.
		if ( delay <= 0 && duration <= 0 )
		{
			evUpdate( 1f );
			evEnd();
		}
		else if ( duration <= 0 )
		{
			StartCoroutine( "delayEvEnd", delay );
		}
		else
		{
			iTweenManager.PlayWithHashTable( 0f, 1f, duration, delay, "evUpdate", easeType.ToString(), loopType, this.gameObject, "evEnd", this.gameObject );
		}
	}

	private IEnumerator delayEvEnd( float t )
	{
		yield return new WaitForSeconds( t );
		evUpdate( 1 );
		evEnd();
	}

	private void SetRotate( float to, float from )
	{
		_isAnimating = true;
		_homeRotateZ = from;
		_difRotateZ = to - from;
	}
	public void RotateToZFromZ( float to, float from, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType )
	{
		InitAnimation();

		SetRotate( to, from );

		csAssistFunc.RotationformSetZ( _camera.gameObject.transform, _homeRotateZ );

		_camInfo.Init( duration, delay, CameraWorkType.camera, easeType, loopType, Vector3.zero, Vector3.zero, to, from, false );
		StartAnimation( duration, delay, easeType, loopType );
	}
	public void RotateToZ( float rotateZ, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType )
	{
		// Starts from the camera's current Euler Z angle.
		RotateToZFromZ( rotateZ, _camera.gameObject.transform.localEulerAngles.z, duration, delay, easeType, loopType );
	}

	private void SetMove( Vector3 to, Vector3 from )
	{
		_isAnimating = true;
		to = AdjustPosition( to );
		from = AdjustPosition( from );
		
		_homePos = from;
		// For example, moving from (0,0,-500) to (100,50,-400) stores a difference of
		// (100,50,100); at v = 0.5, evUpdate puts the camera at (50,25,-450).
		_difVec = new Vector3( to.x - from.x, to.y - from.y, to.z - from.z );
	}

	public void MoveToPositionFromPosition( Vector3 to, Vector3 from, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType )
	{
		InitAnimation();
		
		SetMove( to, from );
		
		_camera.gameObject.transform.localPosition = _homePos;
		
		_camInfo.Init( duration, delay, CameraWorkType.camera, easeType, loopType, to, from, 0, 0, false );
		StartAnimation( duration, delay, easeType, loopType );
	}
	public void MoveToPosition( Vector3 position, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType )
	{
		MoveToPositionFromPosition( position, _camera.gameObject.transform.localPosition, duration, delay, easeType, loopType );
	}

	private void evUpdate( float v )
	{
		float r = _homeRotateZ + _difRotateZ * v;
		// Skips writing the rotation when the value has not changed.
		if ( r != _camera.gameObject.transform.localRotation.z )
			csAssistFunc.RotationformSetZ( _camera.gameObject.transform, r );

		Vector3 v3 = new Vector3( _homePos.x + _difVec.x * v, _homePos.y + _difVec.y * v, _homePos.z + _difVec.z * v );
		_camera.gameObject.transform.localPosition = AdjustPosition( v3 );
	}
	
	private void evEnd()
	{
		if ( C.IsShowCameraworkDebugLog )
			Debug.Log( "evEnd = " + _camInfo.Description() );

		// While more chain steps remain, the next one plays. Otherwise only a non-looping work
		// ends; a looping one keeps IsAnimating set and never raises the end event.
		if ( 0 < _chainList.Count && _currentChainIdx + 1 < _chainList.Count )
		{
			_currentChainIdx++;

			CameraWorkPlay( _chainList[_currentChainIdx] );
		}
		else if ( _camInfo.LoopType == iTween.LoopType.none )
		{
			_isAnimating = false;
			if ( evCameraWorkEnd != null )
				evCameraWorkEnd.Invoke( _originalCameraInfo );
			// Runs after the event, so handlers see IsAnimating false but _camInfo still
			// describing the finished work.
			Stop();
		}
	}

	public void PlayShakeCamera( Vector3 pos, float duration, float delay,
						  				iTween.EaseType easeType, iTween.LoopType loopType )
	{
		// Places the camera at pos, then shakes it by 0.2 on x and y; iTween calls evEnd here when
		// it completes.
		Stop();
		_isAnimating = true;

		_camInfo.Init( duration, delay, CameraWorkType.shake, easeType, loopType, pos, Vector3.zero, 0.0f, 0.0f, false );
		_camera.gameObject.transform.localPosition = AdjustPosition( pos );

		iTween.ShakePosition( _camera.gameObject, iTween.Hash( "x", 0.2f, "y", 0.2f, "time", duration, "delay", delay, "easetype", easeType, "loopType", loopType.ToString(), "oncomplete", "evEnd", "oncompletetarget", this.gameObject ) );
	}

	public void PlayShakeCamera( CameraWorkInfo info )
	{
		PlayShakeCamera( info.ToPos, info.Duration, info.Delay, info.EaseType, info.LoopType );
	}

	private IEnumerator DelayStop( float wait )
	{
		yield return new WaitForSeconds( wait );

		Stop();
	}
	public void Stop()
	{
		// The coroutines were started by name, so they can be stopped by name; this also cancels a
		// pending delayed end or delayed stop.
		StopCoroutine( "delayEvEnd" );
		StopCoroutine( "DelayStop" );
		_camInfo.Init( 0.0f, 0.0f, CameraWorkType.stop, iTween.EaseType.linear, iTween.LoopType.none, Vector3.zero, Vector3.zero, 0.0f, 0.0f, false );
		iTweenManager.Stop( this.gameObject );
		_isAnimating = false;
	}

	/// <summary>
	/// csCameraWorkInfo의 의도와 다른 csStoryCameraWork 객체에서 쓰는 csCameraWork info
	/// 카메라 원본정보를 가지고 있음
	/// </summary>
	public class CameraWorkInfo : csStoryTranslateInfo
	{
		public CameraWorkInfo()
		{

		}

		private CameraWorkType _camType;
		public CameraWorkType CamType	{	get{ return _camType; }	}

		private bool _isCamerashake;
		public bool IsCamerashake{ get{ return _isCamerashake; } set{ _isCamerashake = value;	}	}

		private List<string> _chains;
		public List<string> Chains	{	get{ return _chains; }	set{ _chains = value; }	}
		public bool IsChain
		{
			get{ return _camType == CameraWorkType.chain && Chains != null && 0 < Chains.Count; }
		}

		private csStoryCameraWork _storyCameraWork;
		public csStoryCameraWork StoryCameraWork{	get{ return _storyCameraWork; } set{ _storyCameraWork = value; }	}

		//for test
		public string Description()
		{
			string desc = base.Description();
			desc += "CAMTYPE:" + CamType.ToString() + ",ISCAMERASHAKE:" + IsCamerashake;
			return desc;
		}

		public CameraWorkInfo Copy()
		{
			// Shallow copy: the Chains list and the StoryCameraWork reference are shared with the
			// source.
			return ( CameraWorkInfo ) MemberwiseClone();
		}

		public void ClearCameraWorkInfo()
		{
			_camType = CameraWorkType.camera;
			_isCamerashake = false;
		}
		public void Init( float duration, float delay, CameraWorkType camType, iTween.EaseType easeType, iTween.LoopType loopType, Vector3 toPos, Vector3 fromPos, float toRotateZ, float fromRotateZ, bool isCamerashake )
		{
			// The base Init sets timing, easing and poses, with zeroed 2D values; the
			// camera-specific fields are then cleared and set.
			Init( duration, delay, easeType, loopType, toPos, fromPos, toRotateZ, fromRotateZ, Vector2.zero, Vector2.zero, 0, 0 );
			ClearCameraWorkInfo();

			_camType = camType;
			_isCamerashake = isCamerashake;
		}
		
		public override void SetDictionary( Dictionary<string, string> dic )
		{
			// A null or empty dictionary leaves every field untouched.
			if ( dic == null || dic.Count == 0 )
				return ;

			base.SetDictionary( dic );
			
			if ( dic.ContainsKey( "type" ) )
			{
				string camType = dic["type"];
				// A value such as "chain:a:b" gives type chain with Chains [a, b]. A bare "chain"
				// leaves Chains unset, so IsChain is false. Enum.Parse throws for any text that is
				// not an enum name.
				string[] t = camType.Split( new char[1]{':'} );
				//체인타입 파싱
				if ( 1 < t.Length && t[0].Equals( CameraWorkType.chain.ToString() ) )
				{
					camType = t[0];
					_chains = new List<string>( t );
					_chains.RemoveAt( 0 );
				}
				_camType = (CameraWorkType)System.Enum.Parse( typeof( CameraWorkType ), camType );
			}
			if ( dic.ContainsKey( "is_camerashake" ) )
			{
				// Any nonzero integer turns the shake flag on.
				_isCamerashake = csAssistFunc.ToInt( dic["is_camerashake"] ) != 0;
			}
		}

		public void AdjustPositionWithCamType()
		{
			AdjustToPos();
			// ToPos is resolved first; FromPos is then adjusted by the base class against the
			// camera object.
			AdjustFromPos( _storyCameraWork.ContentCamera.gameObject );
		}

		private void AdjustToPos()
		{
			// For img1 to img7 the slot is the offset from img1, so img3 gives 2; talk uses
			// UImgIdx. ToPos then becomes an offset from the character's parent position plus its
			// local position.
			if ( ( int ) CameraWorkType.img1 <= ( int ) CamType && ( int ) CamType <= ( int ) CameraWorkType.img7 ||
				CamType == CameraWorkType.talk )
			{
				//camera가 해당 스토리 캐릭터전면에 가도록 조정해줌
				int idx = (int)(CamType) - (int)(CameraWorkType.img1);
				if ( CamType == CameraWorkType.talk )
					idx = _storyCameraWork.UImgIdx;
				Vector3 lp = _storyCameraWork.TalkChars[idx].gameObject.transform.parent.localPosition;
				lp.x += _storyCameraWork.TalkChars[idx].gameObject.transform.localPosition.x;
				lp.y += _storyCameraWork.TalkChars[idx].gameObject.transform.localPosition.y;
				lp.z += _storyCameraWork.TalkChars[idx].gameObject.transform.localPosition.z;

				lp.x += ToPos.x;
				lp.y += ToPos.y;
				lp.z += ToPos.z;
				ToPos = lp;
			}
			else if ( ( int ) CameraWorkType.img1_f <= ( int ) CamType && ( int ) CamType <= ( int ) CameraWorkType.img7_f ||
				CamType == CameraWorkType.talk_f )
			{
				// The _f variants also add the local position of the character's AniSpriteM.
				int idx = (int)(CamType) - (int)(CameraWorkType.img1_f);
				if ( CamType == CameraWorkType.talk_f )
					idx = _storyCameraWork.UImgIdx;
				Vector3 lp = _storyCameraWork.TalkChars[idx].gameObject.transform.parent.localPosition;
				lp.x += _storyCameraWork.TalkChars[idx].gameObject.transform.localPosition.x;
				lp.y += _storyCameraWork.TalkChars[idx].gameObject.transform.localPosition.y;
				lp.z += _storyCameraWork.TalkChars[idx].gameObject.transform.localPosition.z;
				
				lp.x += _storyCameraWork.TalkChars[idx].AniSpriteM.gameObject.transform.localPosition.x;
				lp.y += _storyCameraWork.TalkChars[idx].AniSpriteM.gameObject.transform.localPosition.y;
				lp.z += _storyCameraWork.TalkChars[idx].AniSpriteM.gameObject.transform.localPosition.z;
				
				lp.x += ToPos.x;
				lp.y += ToPos.y;
				lp.z += ToPos.z;
				ToPos = lp;
			}
			else if ( CamType == CameraWorkType.relative )
			{
				// For relative, ToPos is an offset from where the camera is now.
				Vector3 lp = _storyCameraWork.ContentCamera.gameObject.transform.localPosition;

				lp.x += ToPos.x;
				lp.y += ToPos.y;
				lp.z += ToPos.z;
				ToPos = lp;
			}
			else if ( !ContainToPos() )
			{
				// Any other type with no target given stays at the current camera position.
				ToPos = _storyCameraWork.ContentCamera.gameObject.transform.localPosition;
			}
		}
	}
}
