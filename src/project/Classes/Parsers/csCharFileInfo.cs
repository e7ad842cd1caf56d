/// <summary>
/// Immutable record of one character file entry: the constructor sets every property once and the
/// private setters keep them fixed, with IsLock already decided by the caller, as
/// csCharFileInfoParser does from the unlock stage.
/// </summary>
public class csCharFileInfo
{
	public csCharFileInfo(int charNo, int sort, bool isLock, string infoIconFileName, string infoFile, string infoText)
	{
		CharNo				= charNo;
		Sort				= sort;
		IsLock				= isLock;
		InfoIconFileName	= infoIconFileName;
		InfoFile			= infoFile;
		InfoText			= infoText;
	}

	public int		CharNo				{ get; private set; }
	public int		Sort				{ get; private set; }
	public bool		IsLock				{ get; private set; }
	public string	InfoIconFileName	{ get; private set; }
	public string	InfoFile			{ get; private set; }
	public string	InfoText			{ get; private set; }
}
