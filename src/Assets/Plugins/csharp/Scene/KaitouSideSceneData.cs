/// <summary>
/// One side scene of the thief story (result sublist and story map sublist).
/// </summary>
public class KaitouSideSceneData
{
    string _sceMasterId;
    string _title;
    string _thumbnail;

    public KaitouSideSceneData( string sceMasterId, string status, string stageTitle, string stageSubTitle, string sceType, int consumedHp, string thumbnail )
    {
        _sceMasterId = sceMasterId;
        _title       = stageTitle;
        _thumbnail   = thumbnail;
    }

    public string SceMasterId { get { return _sceMasterId; } }
    public string Title       { get { return _title; } }
    public string Thumbnail   { get { return _thumbnail; } }
}
