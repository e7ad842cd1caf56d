/// <summary>
/// Three platform values, ANDROID, IPHONE and PC, numbered 0 to 2 in order.
/// </summary>
public enum MaketType
{
    ANDROID,
    IPHONE,
    PC,
}
