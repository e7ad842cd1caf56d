using System.Collections.Generic;

// The player's items; the int properties of the subclasses are named by the item keys (set by reflection in csGameManager).
public class ItemInfo
{
    public List<string> NonConsumableItemsForCheck = new List<string>();
}
