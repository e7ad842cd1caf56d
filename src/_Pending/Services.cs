// TEMPORARY (not game code): empty placeholders for the types that the 'services' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public class csWebView : MonoBehaviour { }
public class csTutorial : MonoBehaviour { }
public class csResourcesDownloadPage : MonoBehaviour { }
public class csDownloadObject : MonoBehaviour { }
public class csDownloadManager : MonoBehaviour { }
public class csBuyCoin2 : MonoBehaviour { public delegate void ClosePop(); public delegate void CompleteBuyPop(); public delegate void InvalidBuyPop(); }
public class ResourceFileManager : MonoBehaviour { public enum Phase{A} }
public class PaymentChacker : MonoBehaviour { }
public class ResourcesLoadFromLocal : MonoBehaviour { }
public class csPlatformSharePlugin : MonoBehaviour { }
public class csSharePopup : MonoBehaviour { }
public class SocialTypes : MonoBehaviour { }
