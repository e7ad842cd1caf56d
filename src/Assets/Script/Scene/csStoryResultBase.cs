/*
 * Base for story result pages: subclasses override Init to read the swap data and change pages by
 * forwarding to the csStoryResult in the scene, which is searched for on every access.
 */
using UnityEngine;

public class csStoryResultBase : MonoBehaviour {
	protected csGameManager GM {
		get { return C.GM(); }
	}

	protected csStoryResult StoryResult {
		get { return FindObjectOfType<csStoryResult>(); }
	}

	protected virtual void Awake() {
	}

	protected virtual void Start() {
	}

	public virtual void Init(csStoryResultSwapData data) {
	}

	protected void LoadViewWithType(csStoryResult.StoryResultType type) {
		StoryResult.LoadViewWithType(type);
	}

	protected void LoadViewNoStack(csStoryResult.StoryResultType type) {
		StoryResult.LoadViewNoStack(type);
	}

	protected void DestroyView() {
		StoryResult.DestroyView(gameObject);
	}
}
