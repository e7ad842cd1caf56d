/// <summary>
/// Detect-side items: two counts, Rupe and Siori, both starting at zero.
/// </summary>
public class ItemInfoDetect : ItemInfo
{
    public int Rupe { get; set; }
    public int Siori { get; set; }
}
