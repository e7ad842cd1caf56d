/// <summary>
/// A choice (res_data.selects[i]); shown when localId equals the row's action_id.
/// </summary>
public class SelectData
{
    public string localId;
    public string masterId;
    public string link;
    public string text;
    public string type;
}
