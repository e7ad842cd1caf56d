// Bridge to the phone's share plug-ins (KakaoLink, store review).
public class csPlatformSharePlugin
{
	public enum CLIENT_SHARE_TYPE
	{
		KAKAOLINK,
		REVIEW,
	}
}
