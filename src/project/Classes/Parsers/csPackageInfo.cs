/// <summary>
/// Package sale record with sale id, item id and name, set once by the full constructor; the
/// parameterless one leaves all three null, and no setter is public.
/// </summary>
public class csPackageInfo
{
	public csPackageInfo()
	{
	}

	public csPackageInfo(string saleId, string itemId, string state, string kind, string name, string category, string contents, int cnt,
	                     string saleStartDate, string saleEndDate, string discountStartDate, string discountEndDate, string identity)
	{
		SaleId	= saleId;
		ItemId	= itemId;
		Name	= name;
	}

	public string	SaleId	{ get; private set; }
	public string	ItemId	{ get; private set; }
	public string	Name	{ get; private set; }
}
