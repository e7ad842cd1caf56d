// TEMPORARY (not game code): empty placeholders for the types that the 'view' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public class csUIVerticalLabelSpriteFixer : MonoBehaviour { }
public class csUIVerticalLabel : MonoBehaviour { }
public class csUIHorizonLabel : MonoBehaviour { }
public class csUIGrid : MonoBehaviour { }
public class csStorySuspectSelectPop : MonoBehaviour { public class csSuspectSelectInfo{} }
public class csStoryNextScenario : MonoBehaviour { }
public class csStoryDraw : MonoBehaviour { }
public class csStoryBGFilter : MonoBehaviour { }
public class csStaffRollPage : MonoBehaviour { }
public class csSelectObj : MonoBehaviour { }
public class csSelectAutoPlay : MonoBehaviour { }
public class csObjGotoBlur : MonoBehaviour { }
public class csLabelCountupEffect : MonoBehaviour { }
public class csColorUpdater : MonoBehaviour { }
public class csBoubleFollowTarget : MonoBehaviour { }
public class TypeEffect : MonoBehaviour { public delegate void FinishTypeEffect(); public delegate void SetAnimationFrame(); }
public class csStoryOptionMenu : MonoBehaviour { }
