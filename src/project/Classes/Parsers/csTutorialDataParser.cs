/*
 * Turns the rows of the tutorial data table into SceneData lists per tutorial. Since isDual
 * returns true, the base Awake loads "XML/t_tutorial_data" into _dualDic, which Dic also exposes.
 * makeSceneDataList reads _dualDic, so it must wait until checkLoad is true. It rebuilds
 * _sceneDataDic, which getScenario serves, and before it runs getScenario gives only empty lists.
 */
using System.Collections.Generic;

public class csTutorialDataParser : csXmlParserBase
{
	public const string kIDX				= "idx";
	public const string kTUTORIAL_MASTER_ID	= "tutorial_master_id";

	private Dictionary<string, List<SceneData>> _sceneDataDic = new Dictionary<string, List<SceneData>>();

	public Dictionary<string, Dictionary<string, string>> Dic { get { return _dualDic; } set { _dualDic = value; } }

	protected override bool isDual()
	{
		return true;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_tutorial_data";
	}

	//	the rows of each tutorial, in file order, as story rows
	public void makeSceneDataList(List<csTutorialMasterInfo> list)
	{
		// Adding a key for each listed tutorial first means a tutorial with no rows still gets an
		// empty list, and rows of unlisted tutorials are skipped.
		_sceneDataDic.Clear();
		foreach(csTutorialMasterInfo info in list)
		{
			_sceneDataDic[info.TutorialMasterId] = new List<SceneData>();
		}

		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			if(_sceneDataDic.ContainsKey(dic[kTUTORIAL_MASTER_ID]))
			{
				_sceneDataDic[dic[kTUTORIAL_MASTER_ID]].Add(makeSceneData(dic));
			}
		}
	}

	public List<SceneData> getScenario(string tutorialMasterId)
	{
		// A known id returns the stored list itself; an unknown one gets a new empty list that is
		// not stored.
		if(_sceneDataDic.ContainsKey(tutorialMasterId)) return _sceneDataDic[tutorialMasterId];

		return new List<SceneData>();
	}

	private SceneData makeSceneData(Dictionary<string, string> dic)
	{
		SceneData sd = new SceneData();
		// vib is true only for the exact text "1"; columns the table lacks go in as string.Empty.
		sd.setData(csAssistFunc.ToInt(dic[kIDX]), string.Empty, dic["page"], string.Empty, string.Empty, dic["content"], dic["mouth_frame"],
		           string.Empty, dic["sound"], string.Empty, dic["vib"].Equals("1"), csAssistFunc.ToInt(dic["u_char_no"]),
		           csAssistFunc.ToInt(dic["u_char_no2"]), csAssistFunc.ToInt(dic["u_img_no"]), (byte)csAssistFunc.ToInt(dic["frame"]),
		           dic["frame_position"], (byte)csAssistFunc.ToInt(dic["controller"]), string.Empty, (byte)csAssistFunc.ToInt(dic["fontsize"]),
		           dic["priority"], dic["alpha"], dic["translate"], string.Empty, string.Empty);

		if(!string.IsNullOrEmpty(dic["heroine"]))
		{
			sd.heroine[0] = new SceneData.SpriteData();
			sd.heroine[0].Init(dic["heroine"], string.Empty);
		}

		// Each call pairs name columns with their "_p" columns, e.g. ef_f1 and ef_f2 with ef_f1_p
		// and ef_f2_p; buttons use one pair.
		csLoadStoryManager.setSceneData(columns(dic, "btn", "", 1), columns(dic, "btn", "_p", 1), ref sd.btn, SceneData.SpriteData.SpriteType.BTN, 1);
		csLoadStoryManager.setSceneData(columns(dic, "ef_f", "", 2), columns(dic, "ef_f", "_p", 2), ref sd.ef_f, SceneData.SpriteData.SpriteType.EFFECT_F, 2);
		csLoadStoryManager.setSceneData(columns(dic, "ef_cg", "", 2), columns(dic, "ef_cg", "_p", 2), ref sd.ef_cg, SceneData.SpriteData.SpriteType.EFFECT_CG, 2);
		csLoadStoryManager.setSceneDataImg(columns(dic, "img", "", 2), columns(dic, "img", "_p", 2), ref sd.img, 2);
		csLoadStoryManager.setSceneData(columns(dic, "ef_bg", "", 2), columns(dic, "ef_bg", "_p", 2), ref sd.ef_bg, SceneData.SpriteData.SpriteType.EFFECT_BG, 2);
		csLoadStoryManager.setSceneData(columns(dic, "bg", "", 2), columns(dic, "bg", "_p", 2), ref sd.bg, SceneData.SpriteData.SpriteType.BG, 2);

		return sd;
	}

	//	values of the columns name1+suffix .. nameN+suffix
	private static string[] columns(Dictionary<string, string> dic, string name, string suffix, int cnt)
	{
		string[] values = new string[cnt];
		// With name "bg", suffix "_p" and cnt 2 this reads "bg1_p" and "bg2_p"; a missing column
		// throws KeyNotFoundException.
		for(int i = 0; i < cnt; i++) values[i] = dic[name + (i + 1) + suffix];

		return values;
	}
}
