/// <summary>
/// Record of one banner entry, read-only from outside. The constructor copies eight strings
/// straight into the properties. Dates and status stay as raw text with no parsing or checks, so
/// callers interpret them.
/// </summary>
public class csBannerInfo {

	public csBannerInfo(string bannerId, string status, string bannerPath, string platform, string type, string detail, string releaseDate, string finishDate) {
		BannerId = bannerId;
		Status = status;
		BannerPath = bannerPath;
		Platform = platform;
		Type = type;
		Detail = detail;
		ReleaseDate = releaseDate;
		FinishDate = finishDate;
	}

	public string BannerId { get; private set; }
	public string Status { get; private set; }
	public string BannerPath { get; private set; }
	public string Platform { get; private set; }
	public string Type { get; private set; }
	public string Detail { get; private set; }
	public string ReleaseDate { get; private set; }
	public string FinishDate { get; private set; }
}
