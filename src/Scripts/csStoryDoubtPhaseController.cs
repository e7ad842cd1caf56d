/*
 * Runs one doubt sequence on a speaking character. DoubtStart picks a face, optionally loads a
 * temporary sprite for it, and then AllSet zooms the camera toward the character and spawns the
 * doubt animation prefab. The animation's orb signal spawns a light orb at the given center. The
 * sequence ends when the orb animation ends or, for dummy or non-true results, when the doubt
 * animation ends. AllFinish returns _phase to Finish and raises evDoubtEnd, and _phase refuses new
 * starts until then. ZoomOut returns the camera to the position saved at zoom-in.
 */
using UnityEngine;

public class csStoryDoubtPhaseController : MonoBehaviour
{
    /// <summary>
    /// X and y are added to the character's parent position; z replaces it.
    /// </summary>
    public float to_pos_x = -40f;
    public float to_pos_y = 290f;
    public float to_pos_z = -410f;
    public float _zoomin_duration = 0.3f;
    public float _zoomin_delay = 0.05f;
    public float _zoomout_duration = 0.3f;
    public float _zoomout_delay = 0.0f;

    public delegate void DoubtEnd(DoubtType doubtType);
    public event DoubtEnd evDoubtEnd;


    private enum DoubtPhase
    {
        Animating,
        Finish
    }

    private DoubtPhase _phase = DoubtPhase.Finish;

    public enum DoubtType
    {
        DoubtTrue,      // 정답
        DoubtNeutral,   // 그냥
        DoubtFalse      // 틀림
    }

    private csDoubtAnimation _doubtAnimation;

    private DoubtType _doubtType = DoubtType.DoubtNeutral;

    // 더미 의심빔, true를 하기전까진 디폴트로 들어감.
    private bool _isDammy = true;

    private Vector3 _startCameraPos;
    private Vector2 _orbCenter;

    [SerializeField]
    private GameObject _objDoubt;

    [SerializeField]
    private csStory _story;
    private csTalkChar _talkChar;

    private SceneData.SpriteData _tempSpriteData;

    public void evCameraWorkEnd()
    {

    }

    public bool DoubtStart(csTalkChar talkChar, DoubtData doubtData, DoubtType doubtType, Vector2 orbCenter)
    {
        // A sequence already running rejects the new start with false.
        if (_phase != DoubtPhase.Finish)
            return false;

        _doubtType = doubtType;
        _talkChar = talkChar;

        _orbCenter = orbCenter;

        bool isSetTempTexture = false;

        // True and neutral use the doubt data's face; false uses the character's fail face. With
        // no character or no face, the sprite load is skipped.
        string changeFace = string.Empty;
        SceneData.ImgNameData talkerData = null;

        if (_talkChar != null)
        {
            talkerData = _talkChar.ImgNameData;
            switch (doubtType)
            {
                case DoubtType.DoubtTrue:
                case DoubtType.DoubtNeutral:
                    {
                        if (doubtData != null)
                            changeFace = doubtData.DoubtFaceId;
                        break;
                    }
                case DoubtType.DoubtFalse:
                    {
                        changeFace = _talkChar.DoubtFailFaceId;
                        break;
                    }
                default:
                    break;
            }
        }

        if (!string.IsNullOrEmpty(changeFace) && talkerData != null)
        {
            // The first part of the split id replaces the face and the second the face index.
            string[] faceArray = SceneData.ImgNameData.SplitFaceId( changeFace );
            if (1 <= faceArray.Length)
            {
                talkerData.face = faceArray[0];
            }
            if (2 <= faceArray.Length)
            {
                talkerData.faceIdx = faceArray[1];
            }
            string name = talkerData.GetImgName();
            _tempSpriteData = new SceneData.SpriteData();

            _tempSpriteData.Init(name, "C");
            if (_story != null)
            {
                // AllSet then runs from the load callback rather than directly.
                _story.ResourceLoadManager.evFinishedTemporaryData += new csStoryResourceLoadManager.FinishedLoadDatas(evFinishedTemporaryData);
                _story.ResourceLoadManager.startLoad(_tempSpriteData, false, "doubts");
            }
            else
            {
                Debug.Log("NO STORY");
            }
            isSetTempTexture = true;
        }

        if (!isSetTempTexture)
        {
            // With no face change, the sequence goes straight on.
            AllSet();
        }
        return true;
    }



    private void evFinishedTemporaryData(string key)
    {
        AllSet();
    }
    /// <summary>
    /// 의심할 때 필요한 데이터 셋팅.
    /// </summary>
    private void AllSet()
    {
        if (_phase != DoubtPhase.Finish)
        {
            return;
        }

        if (_story != null)
        {
            // Saved for ZoomOut; ContentCameraPos gives the destination if the camera is mid-move.
            _startCameraPos = _story.CameraWork.ContentCameraPos;
            if (_talkChar != null)
            {
                Vector3 adjustPos = _talkChar.gameObject.transform.parent.localPosition;
                adjustPos.x += to_pos_x;
                adjustPos.y += to_pos_y;
                // For a parent at (100,0,0), the target is (60,290,-410).
                adjustPos.z = to_pos_z;

				_story.CameraWork.MoveToPosition( adjustPos, _zoomin_duration, _zoomin_delay, iTween.EaseType.easeInExpo, iTween.LoopType.none );
            }
        }
        drawDoubtAnimation(_talkChar, _doubtType);
    }

    

    public void drawDoubtAnimation(csTalkChar talkChar, DoubtType doubtType)
    {
        _phase = DoubtPhase.Animating;
		// The prefab is chosen by result name, from the Dammy folder while _isDammy is set.
		string path = "Prefabs/Story/Animation/" + doubtType.ToString();
		if ( _isDammy )
		{
			Debug.Log("Doubt Dammy!!!!!!!!!!!!!!!!!!!!!");
			path = "Prefabs/Story/Animation/Dammy/" + doubtType.ToString();
		}
		GameObject doubtObject = NGUITools.AddChild( _objDoubt, Resources.Load(path) as GameObject );
		doubtObject.transform.localPosition = new Vector3( 0, 0, 0 );

        _doubtAnimation = doubtObject.GetComponent<csDoubtAnimation>();
		// Eye and mouth animations come from the temporary sprite when one was loaded for a face
		// change.
		if(_tempSpriteData != null)
		{
			_doubtAnimation.SetEyeAnimation(_story.DataManager.getAnimDatas(_tempSpriteData.Fullname));
			_doubtAnimation.SetMouthAnimation(_story.DataManager.getAnimDatas(_tempSpriteData.FullnameMouse));
		}
		else
		{
			_doubtAnimation.SetEyeAnimation(null);
			_doubtAnimation.SetMouthAnimation(null);
		}
        _doubtAnimation.SetChar(talkChar);
        _doubtAnimation.evDoubtStartOrb += new csDoubtAnimation.DoubtStartOrb(evDoubtStartOrb);
        _doubtAnimation.evAnimationEnd += new csDoubtAnimation.DoubtAnimationEnd(evFinishDoubtAnimation);
    }

    private void drawLightOrb()
    {
        string path = "Prefabs/Story/Animation/DoubtLightOrb";
        GameObject doubtObject = NGUITools.AddChild(_objDoubt, Resources.Load(path) as GameObject);

        // Placed at the orb center passed to DoubtStart, at z 0 under _objDoubt.
        doubtObject.transform.localPosition = new Vector3( _orbCenter.x, _orbCenter.y, 0 );

        csDoubtLightOrbAnimation doubtAnimation = doubtObject.GetComponent<csDoubtLightOrbAnimation>();
        doubtAnimation.evLightOrbAnimationEnd += new csDoubtLightOrbAnimation.LightOrbAnimationEnd(evDoubtEndOrb);
    }

    private void evDoubtStartOrb()
    {
        drawLightOrb();
    }

    private void evDoubtEndOrb()
    {
        AllFinish();
    }

    private void evFinishDoubtAnimation()
    {
        // Outside dummy mode, a true result waits for the light orb to finish instead.
        if (_isDammy)
        {
            AllFinish();
        }
        else if (_doubtType != DoubtType.DoubtTrue)
        {
            AllFinish();
        }
	}

	public void ZoomOut()
	{
		// Not called from this class; the caller chooses when to zoom back.
		_story.CameraWork.MoveToPosition( _startCameraPos, _zoomout_duration, _zoomout_delay, iTween.EaseType.linear, iTween.LoopType.none );
	}

    private void AllFinish()
    {
        _tempSpriteData = null;
        _phase = DoubtPhase.Finish;
        if (evDoubtEnd != null)
            evDoubtEnd.Invoke(_doubtType);

        // The animation objects are torn down after listeners have been told the result.
        _doubtAnimation.DestoryObjs();
    }
}
