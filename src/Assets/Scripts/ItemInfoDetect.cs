public class ItemInfoDetect : ItemInfo
{
    public int Rupe { get; set; }
}
