/// <summary>
/// Adds nothing to ItemInfo; only the base check list is present.
/// </summary>
public class ItemInfoKaitou : ItemInfo
{
}
