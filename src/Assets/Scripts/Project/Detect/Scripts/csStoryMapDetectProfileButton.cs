/*
 * Drives one character button in the profile list. getItem creates the prefab, names it by role
 * and two-digit number, stores the character number and sets the first look: character 13
 * selected, all others deselected. Start later fills in the name and icon from character info. A
 * tap reaches OnProfileSelected, which raises evProfileButtonSelected only while the button is not
 * selected; the owner then switches buttons between the red selected state and the blue deselected
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapDetectProfileButton : MonoBehaviour
{
	#region SERIALIZE_FIELD

	[SerializeField] private UIButton _button;
	[SerializeField] private UISprite _spriteBG;
	[SerializeField] private UITexture _textureIcon;
	[SerializeField] private UITexture _textureIconMonotone;
	[SerializeField] private UILabel _labelName;

	#endregion

	#region CONST

	private const string kCHARTYPE_ACTOR = "_ACTOR_";
	private const string kCHARTYPE_SUB = "_SUB_";
	private const string kSPRITENAME_BG_BLUE = "btn_memo_blue";
	private const string kSPRITENAME_BG_RED = "btn_memo_red";
	private const string kTEXTURENAME_ICON = "btn_memo_";

	#endregion

	#region MEMBER

	/// <summary>
	/// Stays -1 until getItem assigns the real number, before Start reads it.
	/// </summary>
	private int _charNo = -1;
	private bool _isSelected = false;

	#endregion

	#region DELEGATE

	public delegate void ProfileButton(csStoryMapDetectProfileButton item);
	public event ProfileButton evProfileButtonSelected;

	#endregion

	#region PROPERTY

	public int CharNo { get { return _charNo; } }
	public bool IsSelected { get { return _isSelected; } }

	#endregion

	#region STATIC_METHOD

	public static csStoryMapDetectProfileButton getItem(GameObject parent, int charNo)
	{
		string prefabPath = "Project/Detect/Prefabs/StoryMap/StoryMapDetectProfileButton";
		csStoryMapDetectProfileButton component = NGUITools.AddChild(parent, Resources.Load(prefabPath) as UnityEngine.GameObject).GetComponent<csStoryMapDetectProfileButton>();
		bool isActorChar = (charNo == 13);

		string charType = (isActorChar) ? (kCHARTYPE_ACTOR) : (kCHARTYPE_SUB);
		// For example, 13 gives "StoryMapDetectProfileButton_ACTOR_13" and 5 gives
		// "StoryMapDetectProfileButton_SUB_05".
		component.name = "StoryMapDetectProfileButton" + charType + charNo.ToString("00");

		component._charNo = charNo;

		if (isActorChar)
		{
			component.ProfileSelected();
		}
		else
		{
			component.ProfileDeselected();
		}

		return component;
	}

	#endregion

	#region UNTIY_EVENT

	private void Start()
	{
		csGameManager GM = C.GM();

		// A character with no info entry keeps the prefab's default label and icons.
		Dictionary<string, string> charInfoDictionary = GM.StrMgr.CharInfo.getDic(_charNo.ToString());

		if (charInfoDictionary != null)
		{
			_labelName.text = charInfoDictionary["name"];

			string imagePath = "THUMB/" + kTEXTURENAME_ICON + charInfoDictionary["file_name"];
			// The colour and monotone icons share one texture; only their alpha tells the two
			// states apart.
			Texture2D iconTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(imagePath);

			_textureIcon.mainTexture = iconTexture;
			_textureIconMonotone.mainTexture = iconTexture;
		}
	}

	private void OnDestroy()
	{
		// Removing subscribers drops the owner's handler when the button is destroyed.
		evProfileButtonSelected = null;
	}

	#endregion

	#region METHOD

	public void ProfileSelected()
	{
		// The selected state shows the red background and the colour icon and turns the UIButton
		// off; ProfileDeselected reverses each of these.
		_button.normalSprite = kSPRITENAME_BG_RED;
		_spriteBG.spriteName = kSPRITENAME_BG_RED;
		_textureIcon.alpha = 1f;
		_textureIconMonotone.alpha = 0f;
		_isSelected = true;
		_button.enabled = false;
	}

	public void ProfileDeselected()
	{
		_button.normalSprite = kSPRITENAME_BG_BLUE;
		_spriteBG.spriteName = kSPRITENAME_BG_BLUE;
		_textureIcon.alpha = 0f;
		_textureIconMonotone.alpha = 1;
		_isSelected = false;
		_button.enabled = true;
	}

	#endregion

	#region ACTION_EVENT

	public void OnProfileSelected()
	{
		// 自分が選択済みなら何もしない
		// 通知するメソッドが無かったら何もしない
		if (_isSelected || evProfileButtonSelected == null)
		{
			return;
		}

		evProfileButtonSelected(this);
	}

	#endregion
}
