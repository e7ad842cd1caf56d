/// <summary>
/// Subclass of NGUI's UIGrid that adds no members, so it behaves exactly like UIGrid.
/// </summary>
public class csUIGrid : UIGrid
{
}
