/*
 * Picker label that formats its number and tilts according to its distance from a centre object.
 * Init stores the number, the centre and the Type; Start and resetNumber write the label as a
 * plain number or as strings CM000020 or CM000021 with @d replaced. Each Update takes the world Y
 * gap to _centerTarget, then rotates the label about X and shifts its local Y.
 */
using UnityEngine;

public class csPickerItem : MonoBehaviour {

	#region member variable
	private GameObject _centerTarget;
	
	[SerializeField] private UILabel _label;
	[SerializeField] private bool isTEST;

	private Type _type;
	private int _number;
	#endregion		// member variable

	#region property
	public int Number { get { return _number; } }
	#endregion

	#region control flow

	private void Start()
	{
		resetNumber(_number);
	}

	#endregion		// control flow

	#region member

	public void Init(int number, GameObject centerObj)
	{
		Init(number, centerObj, Type.Number);
	}

	public void Init(int number, GameObject centerObj, Type type)
	{
		_number = number;
		_centerTarget = centerObj;
		_type = type;
	}

	public void resetNumber(int number)
	{
		_number = number;
		switch(_type)
		{
		case Type.Number:
			_label.text = _number.ToString();
			break;
		case Type.Year:
			_label.text = csGameManager.GetString("CM000020").Replace("@d", _number.ToString());
			break;
		case Type.Month:
			_label.text = csGameManager.GetString("CM000021").Replace("@d", _number.ToString());
			break;
		}
	}

	#endregion		// member

	#region UI Method
	private void Update()
	{
		//재질변환값
		float degConvertRate = 128.57143f;
		//최상위/최하위 -180~180의 각도.
		float deg = 0f;
		//중심을 기준으로 거리값을 y값 이동시키기 위한 변수
		float transformY = 0f;
		
		//라벨 중심에서 어느정도 떨어졌는지
		float fullDistMax = _centerTarget.transform.position.y - transform.position.y;
		
		if(fullDistMax == 0f)
		{
			deg = 0f;
			transformY = 0f;
		}
		else if((0f < fullDistMax && fullDistMax < .7f) || (0f > fullDistMax && fullDistMax > -.7f))
		{
			fullDistMax *= degConvertRate;
			deg = fullDistMax;
			transformY = deg;
			// For example, a gap of 0.35 gives 45°, easeOutCirc(0, 1, 0.5) ≈ 0.134, and a Y offset
			// of 45 × 0.134 × 0.5 ≈ 3.0.
			transformY = easeOutCirc (0f, 1f, transformY/90f);
			transformY = (deg * transformY*.5f);
		}
		else
		{
			deg = 90f;
			transformY = 0f;
		}
		
		csAssistFunc.RotationformSetX(_label.transform, deg);
		csAssistFunc.LocalTransformSetY(_label.transform, transformY );
	}

	private float easeOutCirc(float start, float end, float value)
	{
		end -= start;
		return (-end * (Mathf.Sqrt(1f - value * value) - 1f) + start);
	}
	#endregion		// UI Method
	
	public enum Type
	{
		Number,
		Year,
		Month,
	}
}
