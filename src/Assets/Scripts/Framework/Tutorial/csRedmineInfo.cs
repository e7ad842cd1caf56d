/// <summary>
/// マスター情報の基底
/// </summary>
public class csRedmineInfo
{
}
