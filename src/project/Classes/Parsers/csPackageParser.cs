/*
 * Reads package sale rows from a two-level table keyed by sale id and builds csPackageInfo objects
 * from them. The lookup follows the same pattern as the item parser, with a different constructor
 * layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPackageParser : csXmlParserBase
{
	public const string kSALE_ID				= "sale_id";
	public const string kITEM_ID				= "item_id";
	public const string kSTATE					= "state";
	public const string kKIND					= "kind";
	public const string kNAME					= "name";
	public const string kCATEGORY				= "category";
	public const string kCONTENTS				= "contents";
	public const string kCNT					= "cnt";
	public const string kCOIN					= "coin";
	public const string kLINK_ITEM				= "link_item";
	public const string kSALE_STARTDATE			= "sale_startdate";
	public const string kSALE_ENDDATE			= "sale_enddate";
	public const string kDISCOUNT_ENDDATE		= "discount_enddate";
	public const string kDISCOUNT_STARTDATE		= "discount_startdate";
	public const string kSORT					= "sort";
	public const string kIDENTITY				= "identity";
	
	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}
	
	protected override string getXmlFileName()
	{
		return "XML/t_package";
	}

	/// <summary>
	/// A null key throws from ContainsKey; an unknown key gives null.
	/// </summary>
	public Dictionary<string, string> getDic(string key)
	{
		if(_dualDic.ContainsKey(key)) return _dualDic[key];

		return null;
	}

	public csPackageInfo getPackageInfo(string saleId)
	{
		// Empty or unknown ids produce a default csPackageInfo instead of null.
		if(string.IsNullOrEmpty(saleId)) return new csPackageInfo();

		Dictionary<string,string> dic = getDic(saleId);
		if(dic == null) return new csPackageInfo();

		// All referenced columns must be present in the row; only cnt is converted to an int, and
		// the rest pass through as strings.
		return new csPackageInfo(dic[kSALE_ID], dic[kITEM_ID], dic[kSTATE],
			dic[kKIND], dic[kNAME], dic[kCATEGORY], dic[kCONTENTS], csAssistFunc.ToInt(dic[kCNT]),
			dic[kSALE_STARTDATE], dic[kSALE_ENDDATE], dic[kDISCOUNT_STARTDATE],
			dic[kDISCOUNT_ENDDATE], dic[kIDENTITY]);
	}
}
