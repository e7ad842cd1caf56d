/*
 * Reads t_coins and builds a csCoinInfo from a row's name and price, the price parsed with
 * csAssistFunc.ToInt. getCoinInfoWithCoinId returns null for a null, empty or unknown id, and each
 * call builds a new instance.
 */
using System.Collections.Generic;

public class csCoinParser : csXmlParserBase
{
	public const string kNAME				= "name";
	public const string kPRICE				= "price";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_coins";
	}

	public Dictionary<string, string> getDic(string key)
	{
		if(_dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}

	public csCoinInfo getCoinInfoWithCoinId(string coinId)
	{
		// Checked before getDic because getDic hands the key straight to Dictionary.ContainsKey,
		// which throws on null.
		if(string.IsNullOrEmpty(coinId)) return null;

		Dictionary<string, string> dic = getDic(coinId);
		if(dic == null) return null;

		return new csCoinInfo(dic[kNAME], csAssistFunc.ToInt(dic[kPRICE]));
	}
}
