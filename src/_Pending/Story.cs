// TEMPORARY (not game code): empty placeholders for the types that the 'story' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public class csStoryTranslateInfo { public virtual void SetDictionary(System.Collections.Generic.Dictionary<string,string> d){} }
public class csStorySioriList : MonoBehaviour { }
public class csStoryResourceLoadManager : MonoBehaviour { public delegate void FinishedLoadDatas(); }
public class csStoryResourceList : MonoBehaviour { }
public class csStoryFadePhaseController : MonoBehaviour { public class csFadeInfo{} }
public class csStoryDataManager : MonoBehaviour { }
public class csReloadStoryManager : MonoBehaviour { }
public class csDoubtAnimation : MonoBehaviour { public delegate void DoubtAnimationEnd(); public delegate void DoubtStartOrb(); }
public class csCameraShake : MonoBehaviour { }
public class SioriData { public virtual void clearData(){} }
public class SelectedData : MonoBehaviour { }
public class SelectData : MonoBehaviour { }
public class SceneData { public class ImgNameData{} public class LightData{} public class SpriteData{ public enum SpriteType{A} } }
public enum StoryType { NONE, MAINSTORY }
public class GameHandler : MonoBehaviour { }
public class GameHandlerDetect : MonoBehaviour { }
public class GameHandlerMoney : MonoBehaviour { }
public class GameHandlerTheif : MonoBehaviour { }
public class csStoryDetectReinvestigation : MonoBehaviour { }
public class csStoryHistoryConverter : MonoBehaviour { }
public class csDoubtLightOrbAnimation : MonoBehaviour { }
