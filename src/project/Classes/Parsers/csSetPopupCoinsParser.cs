/*
 * Groups t_set_popup_coins rows by popup_id and turns a popup's rows into SetPopupCoinInfo
 * buttons, each an immutable coin id, button name and size. getList returns a new list on every
 * call: empty for an unknown popup id, otherwise one entry per row in the order the group holds
 * them.
 */
using System.Collections.Generic;

public class csSetPopupCoinsParser : csXmlParserBase
{
	public const string kPOPUP_ID			= "popup_id";
	public const string kCOIN_ID			= "coin_id";
	public const string kBUTTON_NAME		= "button_name";
	public const string kBUTTON_TYPE		= "button_type";

	public class SetPopupCoinInfo
	{
		public enum BtnType
		{
			Big,
			Normal,
		}

		public SetPopupCoinInfo(string coinId, string btnName, BtnType type)
		{
			CoinId	= coinId;
			BtnName	= btnName;
			Type	= type;
		}

		public string	CoinId	{ get; private set; }
		public string	BtnName	{ get; private set; }
		public BtnType	Type	{ get; private set; }
	}

	public Dictionary<string, List<Dictionary<string, string>>> ListDic { get { return _listDic; } set { _listDic = value; } }

	protected override string getListKey()
	{
		return kPOPUP_ID;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_set_popup_coins";
	}

	//	the buttons of a popup; button_type "Big" or other (Normal)
	public List<SetPopupCoinInfo> getList(string popupId)
	{
		List<SetPopupCoinInfo> list = new List<SetPopupCoinInfo>();

		// A null popupId reaches Dictionary.ContainsKey, which throws; csSetPopupParser checks for
		// null before calling.
		if(_listDic.ContainsKey(popupId))
		{
			foreach(Dictionary<string, string> dic in _listDic[popupId])
			{
				// Only the exact text "Big" gives a big button; "big", an empty value or any other
				// text falls back to Normal.
				SetPopupCoinInfo.BtnType type = dic[kBUTTON_TYPE].Equals("Big") ? SetPopupCoinInfo.BtnType.Big : SetPopupCoinInfo.BtnType.Normal;
				list.Add(new SetPopupCoinInfo(dic[kCOIN_ID], dic[kBUTTON_NAME], type));
			}
		}

		return list;
	}
}
