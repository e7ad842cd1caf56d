/*
 * Shows the ObjBlack prefab while the background UITexture has no texture. Awake spawns it under
 * the object tagged MainRoot at local z -500, and Start re-parents it if MainRoot is found. Once
 * the texture gets a main texture, Update destroys both that instance and this component.
 */
using UnityEngine;

public class csResourceBG : MonoBehaviour
{
	private GameObject _objBlack;
	private UITexture _textureBG;
	private GameObject _mainPanel;
	
	void Awake()
	{
		// !! BGスクリプトには必ずつける !!
		if (_textureBG == null) _textureBG = gameObject.GetComponent<UITexture>();

		_mainPanel = GameObject.FindGameObjectWithTag("MainRoot");
		
		string prefabPath = "Prefabs/Common/ObjBlack";
		_objBlack = Instantiate(Resources.Load(prefabPath), new Vector3(0,0,0), Quaternion.identity) as GameObject;
		if( _objBlack == null ) Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
		// Without MainRoot the instance stays at the scene root, and Start tries the lookup again.
		if (_mainPanel == null){
			return;
		}

		_objBlack.transform.parent = _mainPanel.transform;
		_objBlack.transform.localScale = new Vector3(1,1,1);
		csAssistFunc.LocalTransformSetZ(_objBlack.transform, -500);
	}

	void Start()
	{
		_mainPanel = GameObject.FindGameObjectWithTag("MainRoot");
		if(null == _mainPanel){
			Debug.Log("mainpanel null");
			return;
		}
		
		_objBlack.transform.parent = _mainPanel.transform;
		_objBlack.transform.localScale = new Vector3(1,1,1);
		csAssistFunc.LocalTransformSetZ(_objBlack.transform, -500);
	}
	
	void Update()
	{
		if (_textureBG.mainTexture != null) {
			Destroy(_objBlack);
			Destroy(this);
		}
	}
}
