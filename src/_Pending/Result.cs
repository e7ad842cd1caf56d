// TEMPORARY (not game code): empty placeholders for the types that the 'result' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public class csTopBar : MonoBehaviour { }
public class csStoryResultBase : MonoBehaviour { protected virtual void Awake(){} protected virtual void Start(){} public virtual void Init(csStoryResultSwapData d){} }
public class csStoryResult : csSceneBase { public enum StoryResultType{None} }
public class csStoryMapOrgData : MonoBehaviour { }
public class csBannerManager : MonoBehaviour { }
public class ResultStageData : MonoBehaviour { }
public class ReinvestigationData : MonoBehaviour { }
public class MoneyStageData : MonoBehaviour { }
public class MoneySeasonData : MonoBehaviour { }
public class MoneySceneData : MonoBehaviour { }
public class KaitouSideSceneData : MonoBehaviour { }
public class DetectStageData : MonoBehaviour { }
public class StoryResult : MonoBehaviour { }
public class csShopPage : MonoBehaviour { }
public class csStoryMapThiefSubListItem : MonoBehaviour { }
