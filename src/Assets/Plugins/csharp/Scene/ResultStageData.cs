/// <summary>
/// A stage opened by the end of a detect stage (shown on the result page).
/// </summary>
public class ResultStageData
{
    string _thumbnail;

    public ResultStageData( string stageId, string thumbnail )
    {
        _thumbnail = thumbnail;
    }

    public string Thumbnail { get { return _thumbnail; } }
}
