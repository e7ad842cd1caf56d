/*
 * Reads t_sce_sub_attribute rows and turns them into csRecommandCoinDetectInfo objects for three
 * uses chosen by view_type: a reward row fetched by idx, the coin recommended on a no_ticket row,
 * and detect2 rows with their percent. Each lookup scans _dualDic.Values and matches on exact
 * string equality, and a row missing a column it reads throws. Where several rows qualify, the
 * first in the dictionary's enumeration order wins, which is the same row for
 * getJumpDetect2Percent and getJumpDetect2Info while the table is unchanged.
 */
using System.Collections.Generic;

public class csSceSubAttributeParser : csXmlParserBase
{
	public const string kIDX				= "idx";
	public const string kSCE_STAGE_ID		= "sce_stage_id";
	public const string kVIEW_TYPE			= "view_type";
	public const string kVIEW_TYPE_VALUE	= "view_type_value";
	public const string kTITLE				= "title";
	public const string kSUB_CONTENTS		= "sub_contents";
	public const string kCHAR_IMG			= "char_img";
	public const string kCHAR_MSG			= "char_msg";
	public const string kBTN_IMG			= "btn_img";
	public const string kBTN_MSG			= "btn_msg";
	public const string kITEM_TYPE			= "item_type";
	public const string kSALE_ID			= "sale_id";

	//	view_type: coin recommend when HP runs out / Detect2 (other app) jump (view_type_value = percent)
	public const string kVIEW_TYPE_NO_TICKET	= "no_ticket";
	public const string kVIEW_TYPE_DETECT2		= "detect2";
	//	view_type_value of a no_ticket row: purchase state it is for ("" = any)
	public const string kPURCHASE_NONE			= "none";
	public const string kPURCHASE_BEFORE		= "before";
	public const string kPURCHASE_TODAY			= "today";
	//	item_type of a reward row whose sale_id is a coin id
	public const string kITEM_TYPE_COIN			= "coin";

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_sce_sub_attribute";
	}

	//	reward shown after a scene (res_data.sce_sub_attribute_idx)
	public csRecommandCoinDetectInfo getRecommandCoinDetectInfo(string idx)
	{
		if(string.IsNullOrEmpty(idx) || !_dualDic.ContainsKey(idx)) return null;

		Dictionary<string, string> dic = _dualDic[idx];

		// The coin flag is true only for item_type exactly "coin"; any other text, including
		// "Coin", gives false.
		return new csRecommandCoinDetectInfo(idx, dic[kTITLE], dic[kCHAR_MSG], dic[kCHAR_IMG], dic[kSALE_ID],
		                                     dic[kITEM_TYPE].Equals(kITEM_TYPE_COIN), dic[kBTN_IMG]);
	}

	//	first no_ticket row of the stage (or of every stage: sce_stage_id "") for the purchase state; sale_id = coin id
	public csRecommandCoinDetectInfo getRecomandCoinNoTicket(string stageId, string sceMasterId, bool isHavePurchaseHistory, bool isHavePurchaseHistoryToday)
	{
		// Today outranks before: history and today both true give "today", history alone gives
		// "before", neither gives "none", and today true with history false still gives "today".
		string purchase = isHavePurchaseHistoryToday ? kPURCHASE_TODAY : (isHavePurchaseHistory ? kPURCHASE_BEFORE : kPURCHASE_NONE);

		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			string stage = dic[kSCE_STAGE_ID];
			string value = dic[kVIEW_TYPE_VALUE];
			// A row matches on stage when sce_stage_id is empty or equals either the stage id or
			// the master id, and on purchase when view_type_value is empty or equals the state.
			// Example: for stage S1 in state "before", rows (stage "", value "before") and (stage
			// "S1", value "") both match; whichever comes first is returned, with no preference
			// for the stage-specific one.
			if(dic[kVIEW_TYPE].Equals(kVIEW_TYPE_NO_TICKET) && (stage.Length == 0 || stage.Equals(stageId) || stage.Equals(sceMasterId)) &&
			   (value.Length == 0 || value.Equals(purchase)))
			{
				return new csRecommandCoinDetectInfo(dic[kIDX], dic[kTITLE], dic[kSUB_CONTENTS], dic[kCHAR_MSG], dic[kCHAR_IMG], dic[kSALE_ID], dic[kBTN_IMG]);
			}
		}

		return null;
	}

	public int getJumpDetect2Percent()
	{
		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			// The first detect2 row's value is read as a number, e.g. "30" gives 30; with no
			// detect2 row the result is 0.
			if(dic[kVIEW_TYPE].Equals(kVIEW_TYPE_DETECT2)) return csAssistFunc.ToInt(dic[kVIEW_TYPE_VALUE]);
		}

		return 0;
	}

	//	detect2 rows; btn_msg = link (store URL)
	public csRecommandCoinDetectInfo[] getJumpDetect2InfoArray()
	{
		List<csRecommandCoinDetectInfo> list = new List<csRecommandCoinDetectInfo>();

		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			if(dic[kVIEW_TYPE].Equals(kVIEW_TYPE_DETECT2))
			{
				list.Add(new csRecommandCoinDetectInfo(dic[kIDX], dic[kTITLE], dic[kSUB_CONTENTS], dic[kCHAR_MSG], dic[kCHAR_IMG], dic[kBTN_IMG], dic[kBTN_MSG], false));
			}
		}

		return list.ToArray();
	}

	public csRecommandCoinDetectInfo getJumpDetect2Info()
	{
		csRecommandCoinDetectInfo[] array = getJumpDetect2InfoArray();

		// Null, not an empty info, when no detect2 row exists.
		return (array.Length > 0) ? array[0] : null;
	}
}
