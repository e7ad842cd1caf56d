using UnityEngine;

// The base of the scene controllers: finds the GameManager (or goes to the scene that makes it) and holds the scene's page.
public class csSceneBase : MonoBehaviour
{
	[SerializeField]
	private GameObject _objectPage;
	protected GameObject ObjectPage { get { return _objectPage; } }

	private csGameManager _gm;
	protected csGameManager GM { get { return _gm; } }

	/// <summary>
	/// With no object tagged GameManager, this leaves the scene and GM stays null, so subclasses
	/// must check GM first.
	/// </summary>
	protected virtual void Awake ()
	{
		GameObject objGameManager = GameObject.FindGameObjectWithTag("GameManager");
		if(objGameManager == null) {
			csGameManager.MoveToGameManagerCreateScene();
			return;
		}
		_gm = objGameManager.GetComponent<csGameManager>();
	}

	protected virtual void Start ()
	{
	}

	protected virtual void Update ()
	{
	}
}
