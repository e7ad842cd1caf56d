/*
 * Spins a two-sided card about Y and shows its front sprite from 270° through 90° and its back
 * sprite otherwise. sRotateY is a static turn fraction from 0 to 1 that every instance advances
 * each frame, so several cards share one angle. Each half-turn boundary swaps the sprite depths
 * and rerolls a random speed offset.
 */
using UnityEngine;

public class csLoadingCard : MonoBehaviour
{
	#region define
	private const float kAMOUNT_SPD = 0.1f;
	private const int kFRONT_DEPTH = 1201;
	private const int KBACK_DEPTH = 1200;
	#endregion		// define

	#region member variable

	[SerializeField] private UISprite _spriteFront;
	[SerializeField] private UISprite _spriteBack;

	public float rotateX = 0;
	public float rotateZ = -20f;

	private static float sRotateY = 0;
	private float mRanSpeed = 0f;
	
	[SerializeField] private float _rotateSpeed = 0.2f;
	
	#endregion		// member variable

	#region control flow
	
	// Awake 이벤트
	private void Awake()
	{
		// 스피드 랜덤값 리셋
		ResetSpeed(kAMOUNT_SPD);
	}
	
	// Update 이벤트
	private void Update()
	{
		Quaternion q = gameObject.transform.localRotation;

		sRotateY += (_rotateSpeed + mRanSpeed) * Time.deltaTime;

		if (1f < sRotateY)
		{
			sRotateY += -1f;
		}
		float rotateY = 360f * sRotateY;
		gameObject.transform.localRotation = Quaternion.Euler(rotateX, rotateY, rotateZ);
		SetDepth(rotateY);
	}
	

	/// <summary>
	/// 각도에 따른 depth 변화
	/// </summary>
	private void SetDepth(float angleY)
	{
		if (angleY < 90f || 270f <= angleY)
		{
			// Both depths are tested so that the swap and the reroll happen only on the first
			// frame of each half.
			if (_spriteFront.depth != kFRONT_DEPTH && _spriteBack.depth != KBACK_DEPTH)
			{
				_spriteFront.depth = kFRONT_DEPTH;
				_spriteBack.depth = KBACK_DEPTH;
				ResetSpeed(kAMOUNT_SPD);
			}
		}
		else
		{
			if (_spriteFront.depth != KBACK_DEPTH && _spriteBack.depth != kFRONT_DEPTH)
			{
				_spriteFront.depth = KBACK_DEPTH;
				_spriteBack.depth = kFRONT_DEPTH;
				// GetChaos returns 0 to 1, so with _rotateSpeed 0.2 the front half turns at
				// 0.2–0.3 turns per second and the back half at 0.1–0.2.
				ResetSpeed(-0.1f);
			}
		}

		_spriteFront.gameObject.SetActive(_spriteFront.depth == kFRONT_DEPTH);
		_spriteBack.gameObject.SetActive(_spriteBack.depth == kFRONT_DEPTH);
	}

	/// <summary>
	/// 스피드 변화값 리셋
	/// </summary>
	private void ResetSpeed(float spd)
	{
		mRanSpeed = spd * GetChaos(Random.Range(0f, 1f));
	}

	/// <summary>
	/// 카오스 값
	/// </summary>
	private float GetChaos(float val)
	{
		// For example, 0.25 gives 0.375, 0.75 gives 0.625, 0.49 gives about 0.97 and 0.5 gives 0.
		if (val < 0.5f)
		{
			return val + 2 * val * val;
		}
		else
		{
			return val - 2 * (1 - val) * (1 - val);
		}
	}

	#endregion		// control flow
}
