/*
 * Shows one story file slot of the profile screen. A null or locked entry shows the lock and
 * top-secret sprites with no icon and empty text. Otherwise the icon is loaded from the entry's
 * icon file name, and the title and body text are filled in.
 */
using UnityEngine;

public class csStoryMapDetectProfileItem : MonoBehaviour
{
	#region SERIALIZE_FIELD

	[SerializeField] private UITexture _textureIcon;
	[SerializeField] private UISprite _spriteLock;
	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelContents;
	[SerializeField] private UISprite _spriteTopSecret;

	#endregion

	#region CONST

	private const string kTEXTURENAME_ICON = "bg_memo_";

	#endregion

	#region METHOD

	public void UpdateView(csCharFileInfo data)
	{
		if (data == null || data.IsLock)
		{
			_spriteLock.alpha = 1f;
			_spriteTopSecret.alpha = 1f;
			_textureIcon.alpha = 0f;
			// The texture is cleared because slots are reused for each character, so an earlier
			// icon could otherwise remain.
			_textureIcon.mainTexture = null;
			_labelTitle.text = string.Empty;
			_labelContents.text = string.Empty;

			return;
		}

		_spriteLock.alpha = 0f;
		_spriteTopSecret.alpha = 0f;

		// 指定されたプロフィール項目に紐づいた画像をセット
		string imagePath = "THUMB/" + kTEXTURENAME_ICON + data.InfoIconFileName;
		// The icon path is "THUMB/bg_memo_" plus the entry's icon file name.
		Texture2D iconTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(imagePath);

		_textureIcon.alpha = 1f;
		_textureIcon.mainTexture = iconTexture;

		_labelTitle.text = data.InfoFile;
		_labelContents.text = data.InfoText;
	}

	#endregion
}
