// TEMPORARY (not game code): empty placeholders for the types that the 'data' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public class csXmlParserBase : MonoBehaviour { protected virtual string getXmlFileName(){return null;} protected virtual bool isDual(){return false;} protected virtual void evFinishedLoadDual(System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> d){} }
public class csStringManager : MonoBehaviour { }
public class csSetPopupParser : csXmlParserBase { public class csSetPopupInfo{} }
public class csSetPopupCoinsParser : csXmlParserBase { public class SetPopupCoinInfo{ public enum BtnType{A} } }
public class csPackageInfo : MonoBehaviour { }
public class csNoticeInfo : MonoBehaviour { }
public class csItemInfo : MonoBehaviour { }
public class csCharFileInfo : MonoBehaviour { }
public class csBannerInfo : MonoBehaviour { }
public class csCoinInfo : MonoBehaviour { }
