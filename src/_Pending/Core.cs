// TEMPORARY (not game code): empty placeholders for the types that the 'core' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public enum ePOPUP_TYPE { OK, YESNO }
public class csSceneBase : MonoBehaviour { protected virtual void Awake(){} protected virtual void Start(){} protected virtual void Update(){} }
public class csRedmineInfo : MonoBehaviour { }
public class csGameInfo : MonoBehaviour { }
public class StoryInfoDetect { public class SceneGroupInfo{} }
public class EventFuncInfo : MonoBehaviour { }
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour { protected virtual void Awake(){} }
public class ApplicationChecker : MonoBehaviour { }
public class C : MonoBehaviour { }
public class Extras : MonoBehaviour { }
public class MaketType : MonoBehaviour { }
public class MyDebug : MonoBehaviour { }
public class SchemeCreater : MonoBehaviour { }
public class StoryInfoKaitou : MonoBehaviour { }
public class StoryInfoMoney : MonoBehaviour { }
public class StoryMissionType : MonoBehaviour { }
public class csActiveLogManager : MonoBehaviour { }
public class csAdjustManager : MonoBehaviour { }
public class csAssistFunc : MonoBehaviour { }
public class csDebugPopup : MonoBehaviour { }
public class csFileManager : MonoBehaviour { }
public class csOrientChekcer : MonoBehaviour { }
public class csTimeChecker : MonoBehaviour { }
public class jsoUtil : MonoBehaviour { }
public class ItemInfoDetect : MonoBehaviour { }
public class ItemInfoKaitou : MonoBehaviour { }
public class StoryInfo : MonoBehaviour { }
