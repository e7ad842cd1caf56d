/// <summary>
/// Server bookmark (res_data.siori_temp_info[0]).
/// </summary>
public class SioriData
{
    /// <summary>
    /// All three fields start as empty strings, not null, which is the same state clearData puts
    /// back.
    /// </summary>
    public string sioriSceneIdx = string.Empty;
    public string sioriSelectInfo = string.Empty;
    public string sioriSelectLinks = string.Empty;

    /// <summary>
    /// Virtual, so a subclass can override it to reset fields of its own as well.
    /// </summary>
    public virtual void clearData()
    {
        sioriSceneIdx = string.Empty;
        sioriSelectInfo = string.Empty;
        sioriSelectLinks = string.Empty;
    }

    /// <summary>
    /// Replaces all three values at once; arguments are stored as given, so passing null leaves a
    /// field null rather than empty.
    /// </summary>
    public void setSioriData(string sioriIdx, string sioriSelectInfo, string sioriSelectLinks)
    {
        this.sioriSceneIdx = sioriIdx;
        this.sioriSelectInfo = sioriSelectInfo;
        this.sioriSelectLinks = sioriSelectLinks;
    }
}
