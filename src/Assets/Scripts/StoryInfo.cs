// The current scene; its sce_master_id reads "RR_SS_TT_CC_PP" (season, route, stage, scene, page).
public class StoryInfo
{
    private string _sceMasterId = string.Empty;
    public string SceMasterId { get { return this._sceMasterId; } }

    public string RouteTitle = string.Empty;
    public string RouteSubTitle = string.Empty;
    public string StageTitle = string.Empty;
    public string StageSubTitle = string.Empty;
    public string SceneTitle = string.Empty;
    public string SceneSubTitle = string.Empty;
    public string SceneThumbnail = string.Empty;
    public string SceneThumbnailUrl = string.Empty;
    public int SceneThumbnailVer;
    public int NeedHPTicket;

    public void setSceneMasterId(string sceMasterId)
    {
        this._sceMasterId = sceMasterId;
    }

    public bool checkEnableSceneMasterId()
    {
        // Needs at least the 11 characters of "RR_SS_TT_CC", the scene level; the page part is not
        // required.
        return this._sceMasterId.Length >= "01_01_01_01".Length;
    }

    private string Part(int start, int length)
    {
        // Gives an empty string instead of throwing when the id is too short for the slice.
        return (this._sceMasterId.Length >= start + length) ? this._sceMasterId.Substring(start, length) : string.Empty;
    }

    // the stage id "RR_SS_TT"
    public string SeasonRouteStageNo { get { return Part(0, 8); } }
    /// <summary>
    /// The stage is characters 6-7 and the scene 9-10, so "01_02_03_04_05" gives "03" and "04".
    /// </summary>
    public string StageNo { get { return Part(6, 2); } }
    public string SceneNo { get { return Part(9, 2); } }
    /// <summary>
    /// Converts to int and back to drop a leading zero, so "03" becomes "3".
    /// </summary>
    public string StageNoNum { get { return csAssistFunc.ToInt(this.StageNo).ToString(); } }
    public string SceneNoNum { get { return csAssistFunc.ToInt(this.SceneNo).ToString(); } }
}
