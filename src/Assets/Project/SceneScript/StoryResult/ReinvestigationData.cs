// 再捜査記録ひとつ分
public class ReinvestigationData {
	private string _sceMasterId;
	private string _thumbnail;
	private bool _isRead;

	/// <summary>
	/// Keeps only the scene id, the card image (as Thumbnail) and the read flag; charNo and
	/// consumeHp are accepted but not stored.
	/// </summary>
	public ReinvestigationData(string charNo, string sceMasterId, string cardImg, bool isRead, int consumeHp) {
		_sceMasterId = sceMasterId;
		_thumbnail = cardImg;
		_isRead = isRead;
	}

	public string SceMasterId { get { return _sceMasterId; } }
	public string Thumbnail { get { return _thumbnail; } }
	public bool IsRead { get { return _isRead; } }
}
