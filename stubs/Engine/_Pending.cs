// TEMPORARY (not game code): empty placeholders for the types that the 'plugins' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

public class iTween : MonoBehaviour { public enum EaseType{linear} public enum LoopType{none} }
public class XMLNode : MonoBehaviour { }
public class SsSprite : MonoBehaviour { public delegate void AnimationCallback(SsSprite s); }
public class SsPart : MonoBehaviour { }
public class SsAnimation : MonoBehaviour { }
public class SelectiveBlurEffect : MonoBehaviour { }
public class SsImageFile : MonoBehaviour { }
public class UIUnityRenderer : MonoBehaviour { }
public class XMLParser : MonoBehaviour { }
