/*
 * Groups t_coins_relation rows by coin_id and answers whether any owned item is a given coin or
 * one of the coins listed against it.
 */
using System.Collections.Generic;

public class csCoinRelationParser : csXmlParserBase
{
	public const string kCOIN_ID			= "coin_id";
	public const string kOTHER_COIN_ID		= "other_coin_id";

	public Dictionary<string, List<Dictionary<string, string>>> ListDic { get { return _listDic; } set { _listDic = value; } }

	protected override string getListKey()
	{
		return kCOIN_ID;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_coins_relation";
	}

	//	true if one of the items is the coin or one of its related coins
	public bool checkHaveItem(IEnumerable<string> items, string coinId)
	{
		// Example: rows under coin_id A naming B and C give ids [A, B, C], so items [X, C] returns
		// true at C. Only rows under coinId count: a row under B naming A does not relate A to B,
		// and relations are not followed further.
		List<string> ids = new List<string>();
		ids.Add(coinId);
		if(_listDic.ContainsKey(coinId))
		{
			foreach(Dictionary<string, string> dic in _listDic[coinId]) ids.Add(dic[kOTHER_COIN_ID]);
		}

		// An empty items sequence returns false; the scan stops at the first match.
		foreach(string item in items)
		{
			if(ids.Contains(item)) return true;
		}

		return false;
	}
}
