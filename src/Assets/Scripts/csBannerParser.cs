/*
 * Gives the base XML parser the table name XML/t_set_banner and switches it to dual mode, then
 * reads the nested dictionary held in _dualDic, where each outer value is one row keyed by column
 * name. getList turns rows into csBannerInfo objects for the running device: it skips rows whose
 * status is "Z" and keeps rows with platform code "2" or "3" on Android, or "1" or "3" on any
 * other runtime platform.
 */
using System.Collections.Generic;

public class csBannerParser : csXmlParserBase {

	public const string kBANNER_ID = "banner_id";
	public const string kSTATE = "status";
	public const string kBANNER_PATH = "banner_path";
	public const string kTYPE = "type";
	public const string kPLATFORM = "platform";
	public const string kDETAIL = "banner_detail";
	public const string kRELEASE_DATE = "release_date";
	public const string kFINISH_DATE = "finish_date";

	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; } set { _dualDic = value; }
	}
	
	protected override bool isDual() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_set_banner";
	}

	/// <summary>
	/// Returns null, not an empty dictionary, when the key is absent.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if (_dualDic.ContainsKey(key)) {
			return _dualDic[key];
		}
		
		return null;
	}
	
	public List<csBannerInfo> getList() {
		List<csBannerInfo> result = new List<csBannerInfo>();
		
		if (!ReferenceEquals(_dualDic, null)) {
			foreach (Dictionary<string, string> dicInfo in _dualDic.Values) {
				bool isActive = false;
				if (dicInfo[kSTATE].Equals("Z")) continue;
				switch (UnityEngine.Application.platform) {
				case UnityEngine.RuntimePlatform.Android:
					isActive = dicInfo[kPLATFORM].Equals("2") || dicInfo[kPLATFORM].Equals("3");
					break;
				default:
					isActive = dicInfo[kPLATFORM].Equals("1") || dicInfo[kPLATFORM].Equals("3");
					break;
				}
				
				// Every column named here must be present in each kept row, because the dictionary
				// indexer throws KeyNotFoundException for a missing key.
				if (isActive) result.Add(new csBannerInfo(dicInfo[kBANNER_ID], dicInfo[kSTATE], dicInfo[kBANNER_PATH], dicInfo[kPLATFORM], dicInfo[kTYPE], dicInfo[kDETAIL], dicInfo[kRELEASE_DATE], dicInfo[kFINISH_DATE]));
			}
		}
		return result;
	}
}
