/// <summary>
/// Holds the title and content text of one notice, read-only from outside.
/// </summary>
public class csNoticeInfo
{
	public csNoticeInfo(string noticeType, string title, string content)
	{
		Title		= title;
		Content		= content;
	}

	public string Title			{ get; private set; }
	public string Content		{ get; private set; }
}
