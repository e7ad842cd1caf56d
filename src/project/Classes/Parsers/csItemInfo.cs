/// <summary>
/// Sale item record with sale id, item id, name and coin price; the full constructor sets these
/// four once, and the empty one leaves the strings null and Coin 0.
/// </summary>
public class csItemInfo
{
	public csItemInfo()
	{
	}

	public csItemInfo(string saleId, string itemId, string state, string kind, string category, string name, string contents, int cnt, string thumbnail,
	                  int coin, string saleStartDate, string saleEndDate, string discountStartDate, string discountEndDate, string flag, string identity)
	{
		SaleId	= saleId;
		ItemId	= itemId;
		Name	= name;
		Coin	= coin;
	}

	public string	SaleId	{ get; private set; }
	public string	ItemId	{ get; private set; }
	public string	Name	{ get; private set; }
	public int		Coin	{ get; private set; }
}
