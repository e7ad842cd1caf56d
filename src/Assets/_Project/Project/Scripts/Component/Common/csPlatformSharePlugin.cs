using System;

// Bridge to the phone's share plug-ins (KakaoLink, store review, the share sheet).
public class csPlatformSharePlugin
{
	public enum CLIENT_SHARE_TYPE
	{
		KAKAOLINK,
		REVIEW,
	}

	// Shares the text on the app the player picks in the share sheet: shared(that network), or failed.
	public static void share(string text, Action<SocialTypes> shared, Action failed)
	{
		NativeShare.Share(text, delegate(string app) {
			shared((SocialTypes)Enum.Parse(typeof(SocialTypes), app));
		}, failed);
	}
}
