/// <summary>
/// Immutable coin name and price, both set once by the constructor.
/// </summary>
public class csCoinInfo
{
	public csCoinInfo(string name, int price)
	{
		Name	= name;
		Price	= price;
	}

	public string	Name	{ get; private set; }
	public int		Price	{ get; private set; }
}
