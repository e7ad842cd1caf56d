/*
 * Owns one parser component per downloaded table. All of them are created together in Awake on
 * this object and exposed through properties, which stay null until Awake has run. Readiness is
 * checked for the tables as a group: checkLoad and checkFile poll every csXmlParserBase on the
 * object and report true only when all of them agree. GetStringFromXML is a shortcut to the text
 * table.
 */
using UnityEngine;

/// <summary>
/// the downloaded string table and master tables (one parser component each, on the "Strings" object)
/// </summary>
public class csStringManager : MonoBehaviour
{
	/// <summary>
	/// Each property is set once in Awake and cannot be replaced from outside, so other code
	/// reaches a table as StrMgr followed by its name.
	/// </summary>
	public csTStringParser			TString			{ get; private set; }
	public csKeyItemsParser			KeyItems		{ get; private set; }
	public csCameraworksParser		Cameraworks		{ get; private set; }
	public csBlurWorksParser		BlurWorks		{ get; private set; }
	public csFadeParser				Fade			{ get; private set; }
	public csCharInfoParser			CharInfo		{ get; private set; }
	public csScenePositionParser	ScenePosition	{ get; private set; }
	public csEyeOffsetParser		EyeOffset		{ get; private set; }
	public csImgsParser				Imgs			{ get; private set; }
	public csBgsParser				Bgs				{ get; private set; }
	public csEfsParser				Efs				{ get; private set; }
	public csDoubtFailParser		DoubtFail		{ get; private set; }
	public csDoubtMasterParser		DoubtMaster		{ get; private set; }
	public csCoinParser				Coin			{ get; private set; }
	public csItemsParser			Items			{ get; private set; }
	public csPackageParser			Package			{ get; private set; }
	public csTutorialDataParser		TutorialData	{ get; private set; }
	public csTutorialMasterParser	TutorialMaster	{ get; private set; }
	public csBtnsParser				Btns			{ get; private set; }
	public csShadersParser			Shaders			{ get; private set; }
	public csShaderValuesParser		ShaderValues	{ get; private set; }
	public csStaffRollParser		StaffRoll		{ get; private set; }
	public csTranslateParser		Translate		{ get; private set; }
	public csSceRouteParser			SceRoute		{ get; private set; }
	public csSceStageParser			SceStage		{ get; private set; }
	public csSceMasterParser		SceMaster		{ get; private set; }
	public csCharProfileParser		CharProfile		{ get; private set; }
	public csCharFileInfoParser		CharFileInfo	{ get; private set; }
	public csDetectParser			Detect			{ get; private set; }
	public csBannerParser			Banner			{ get; private set; }
	public csSceSubAttributeParser	SceSubAttribute	{ get; private set; }
	public csCategoryPopupParser	CategoryPopup	{ get; private set; }
	public csSetPopupParser			SetPopup		{ get; private set; }
	public csSetPopupCoinsParser	SetPopupCoins	{ get; private set; }
	public csMapMiniParser			MapMini			{ get; private set; }
	public csCoinRelationParser		CoinRelation	{ get; private set; }

	private void Awake()
	{
		// AddComponent attaches a new parser every time. A parser of the same type already on this
		// object would stay beside the new one, and the group checks below would poll both.
		TString			= gameObject.AddComponent<csTStringParser>();
		KeyItems		= gameObject.AddComponent<csKeyItemsParser>();
		Cameraworks		= gameObject.AddComponent<csCameraworksParser>();
		BlurWorks		= gameObject.AddComponent<csBlurWorksParser>();
		Fade			= gameObject.AddComponent<csFadeParser>();
		CharInfo		= gameObject.AddComponent<csCharInfoParser>();
		ScenePosition	= gameObject.AddComponent<csScenePositionParser>();
		EyeOffset		= gameObject.AddComponent<csEyeOffsetParser>();
		Imgs			= gameObject.AddComponent<csImgsParser>();
		Bgs				= gameObject.AddComponent<csBgsParser>();
		Efs				= gameObject.AddComponent<csEfsParser>();
		DoubtFail		= gameObject.AddComponent<csDoubtFailParser>();
		DoubtMaster		= gameObject.AddComponent<csDoubtMasterParser>();
		Coin			= gameObject.AddComponent<csCoinParser>();
		Items			= gameObject.AddComponent<csItemsParser>();
		Package			= gameObject.AddComponent<csPackageParser>();
		TutorialData	= gameObject.AddComponent<csTutorialDataParser>();
		TutorialMaster	= gameObject.AddComponent<csTutorialMasterParser>();
		Btns			= gameObject.AddComponent<csBtnsParser>();
		Shaders			= gameObject.AddComponent<csShadersParser>();
		ShaderValues	= gameObject.AddComponent<csShaderValuesParser>();
		StaffRoll		= gameObject.AddComponent<csStaffRollParser>();
		Translate		= gameObject.AddComponent<csTranslateParser>();
		SceRoute		= gameObject.AddComponent<csSceRouteParser>();
		SceStage		= gameObject.AddComponent<csSceStageParser>();
		SceMaster		= gameObject.AddComponent<csSceMasterParser>();
		CharProfile		= gameObject.AddComponent<csCharProfileParser>();
		CharFileInfo	= gameObject.AddComponent<csCharFileInfoParser>();
		Detect			= gameObject.AddComponent<csDetectParser>();
		Banner			= gameObject.AddComponent<csBannerParser>();
		SceSubAttribute	= gameObject.AddComponent<csSceSubAttributeParser>();
		CategoryPopup	= gameObject.AddComponent<csCategoryPopupParser>();
		SetPopup		= gameObject.AddComponent<csSetPopupParser>();
		SetPopupCoins	= gameObject.AddComponent<csSetPopupCoinsParser>();
		MapMini			= gameObject.AddComponent<csMapMiniParser>();
		CoinRelation	= gameObject.AddComponent<csCoinRelationParser>();
	}

	public string GetStringFromXML(string key)
	{
		// Looks the key up in the text table only; other tables are not searched.
		return TString.getString(key);
	}

	//	every table is loaded
	public bool checkLoad()
	{
		// Queries the components at call time, so the check covers every csXmlParserBase on this
		// object, including any not created in Awake.
		foreach(csXmlParserBase parser in GetComponents<csXmlParserBase>())
		{
			// Stops at the first parser that is not ready; later parsers are not asked.
			if(!parser.checkLoad()) return false;
		}

		// With no parser on the object, the check passes.
		return true;
	}

	//	every table file is there
	public bool checkFile()
	{
		foreach(csXmlParserBase parser in GetComponents<csXmlParserBase>())
		{
			// Same early-exit polling as checkLoad, calling checkFile on each parser instead.
			if(!parser.checkFile()) return false;
		}

		// Also true when no parser is found.
		return true;
	}
}
