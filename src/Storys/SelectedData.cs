/// <summary>
/// A choice made earlier (res_data.selecteds[i]).
/// </summary>
public class SelectedData
{
    public string localId;
    public string link;
}
