/*
 * Test component that loads a talk animation from an asset bundle into a csTalkChar and offers two
 * buttons that spawn the doubt true and doubt false prefabs over it. Start hands the loaded
 * SsAnimation to both the eye sprite and the mouth sprite, and each spawned prefab is parented
 * under _objAnim and bound to the same _talkChar.
 */
using UnityEngine;

public class csTestDoubtAnimation : MonoBehaviour
{
	[SerializeField]	private GameObject 	_objAnim;
	[SerializeField]	private csTalkChar	_talkChar;

	void Start()
	{
		ResourcesLoadFromLocal loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
		loader.LoadFile("SpriteStudioPrefabs/", 
                        "boss07_talk_ssa", 
                        typeof(SsAnimation), 
                        delegate(object obj, AssetBundle bundle)
                        {
                            if ( (bundle != null) )
                            {
                                // The object passed to the callback is replaced by a fresh Load
                                // from the bundle by name, so the cast below depends on the bundle
                                // holding an SsAnimation under that name.
                                obj = bundle.Load("boss07_talk_ssa", typeof(SsAnimation));
                
                                SsAnimation anim = (SsAnimation)obj;

                                _talkChar.AniSpriteE.Animation = anim;
                                // Each sprite gets its own added UIUnityRenderer at depth 121 with
                                // material sharing turned off.
                                UIUnityRenderer renderer = _talkChar.AniSpriteE.gameObject.AddComponent<UIUnityRenderer>();
                                renderer.allowSharedMaterial = false;
                                renderer.depth = 121;
                
                                _talkChar.AniSpriteM.Animation = anim;
                                renderer = _talkChar.AniSpriteM.gameObject.AddComponent<UIUnityRenderer>();
                                renderer.allowSharedMaterial = false;
                                renderer.depth = 121;
                
                                 // Unload(false) releases the bundle but keeps the animation that
                                 // is already assigned.
                                 bundle.Unload(false);
                            }
                        });
	}
	
	void OnGUI()
	{
		float w = Screen.width;
		
		float btnW = 100;
		float btnH = 90;
		
		float x = 0;
		float y = 0;
		x = 0;
		y = 0;
		// The two buttons sit side by side, each 100 by 90 pixels, starting at the top-left
		// corner.
		if ( GUI.Button(new Rect(x, y, btnW,btnH), "DOUBT T") )
		{
			GameObject obj = createDoubtTrueInstance(_objAnim, _talkChar);
		}
		x += btnW;
		if ( GUI.Button(new Rect(x, y, btnW,btnH), "DOUBT F") )
		{
			GameObject obj = createDoubtFalseInstance(_objAnim, _talkChar);
		}
		x += btnW;
		y += btnH;
	}
	
	
	/// <summary>
	/// Instantiates the prefab under parent with NGUITools.AddChild, resets its local position and
	/// binds the character; the true and false versions differ only in the prefab path.
	/// </summary>
	private static GameObject createDoubtTrueInstance(GameObject parent, csTalkChar talk)
	{
		string path = "Prefabs/Story/Animation/DoubtTrue";
		GameObject obj = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		obj.transform.localPosition = new Vector3(0, 0, 0);
		csDoubtAnimation doubt = obj.GetComponent<csDoubtAnimation>();
		doubt.SetChar(talk);
		return obj;
	}
	
	private static GameObject createDoubtFalseInstance(GameObject parent, csTalkChar talk)
	{
		string path = "Prefabs/Story/Animation/DoubtFalse";
		GameObject obj = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
		obj.transform.localPosition = new Vector3(0, 0, 0);
		csDoubtAnimation doubt = obj.GetComponent<csDoubtAnimation>();
		doubt.SetChar(talk);
		return obj;
	}

}
