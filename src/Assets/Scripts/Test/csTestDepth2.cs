/*
 * Test scene that preloads character sprite data for ten fixed image keys and offers on-screen
 * buttons to draw them onto csTalkChar slots or to start a doubt phase. Awake attaches a
 * csStoryResourceLoadManager bound to _dataManager and fills _list, and Start begins the load.
 * drawChar then looks up textures and animations in _dataManager by file name, so drawing works
 * only for assets the load has made available there.
 */
using UnityEngine;
using System.Collections.Generic;

public class csTestDepth2 : csSceneBase {
	[SerializeField]	csTalkChar[] 	_talkChar;
	[SerializeField]	csStoryResourceLoadManager	_loadManager;
	[SerializeField]	csStoryDataManager	_dataManager = new csStoryDataManager();
	[SerializeField]	List<SceneData.SpriteData>	_list = new List<SceneData.SpriteData>();

	[SerializeField]	csStoryDoubtPhaseController _doubtPhaseController;
	[SerializeField]	UIPanel	_panel;

	protected override void Awake()
	{
		base.Awake();

		_loadManager = this.gameObject.AddComponent<csStoryResourceLoadManager>();
		// Init receives _dataManager, the same instance that drawChar later queries with
		// getTexDatas and getAnimDatas.
		_loadManager.Init(_dataManager);

		// Each entry is built with Init from an image key and the position code "C", and a new
		// SpriteData is created for every entry, so the list holds ten separate objects.
		SceneData.SpriteData data = new SceneData.SpriteData();
		data.Init("barista_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("batlar_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("bishop_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("boss_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("brother_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("doctor_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("finanche_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("finanche_03_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("jigiru_01_01", "C");
		_list.Add(data);
		data = new SceneData.SpriteData();
		data.Init("kaizar_01_01", "C");
		_list.Add(data);

		// Subscribed here and removed in OnDestroy, so the handler is released together with this
		// component.
		_loadManager.evFinished += evFinishedLoad;
	}
	
	protected override void Start()
	{
		base.Start();

		// Starts loading every entry of _list under the key "test"; evFinishedLoad only logs when
		// the load completes.
		_loadManager.startLoad(_list, false, "test");
	}
	
	private void OnDestroy()
	{
		_loadManager.evFinished -= evFinishedLoad;
	}
	
	private void OnGUI()
	{
		float x = 0;
		float y = 0;
		float w = 100;
		float h = 100;
		
		// index stays 0 except inside the set2 branch, so set1 draws _list[0], set11 draws
		// _list[4] and set2 draws _list[1], all onto _talkChar[0].
		int index = 0;
		
		if ( GUI.Button(new Rect(x, y, w, h), "set1") )
		{
			drawChar(_list[index], _talkChar[index]);
		}
		x += w;
		if ( GUI.Button(new Rect(x, y, w, h), "set11") )
		{
			drawChar(_list[4], _talkChar[index]);
		}
		x = 0;
		y += h;
		if ( GUI.Button(new Rect(x, y, w, h), "set2") )
		{
			index = 1;
			drawChar(_list[index], _talkChar[0]);
		}
		y += h;
		if ( GUI.Button(new Rect(x, y, w, h), "set3") )
		{
			csTalkChar talkChar = _talkChar[0];
			string doubtLocalId = string.Empty;
			// Takes the first key the dictionary enumerates, or leaves string.Empty if DoubtMaster
			// has no rows.
			foreach (string key in GM.StrMgr.DoubtMaster.Dic.Keys)
			{
				doubtLocalId = key;
				break;
			}
			DoubtData data = GM.StrMgr.DoubtMaster.GetDoubtInfo(doubtLocalId);
			csStoryDoubtPhaseController.DoubtType doubtType = csStoryDoubtPhaseController.DoubtType.DoubtFalse;
			// The doubt phase always starts with the DoubtFalse type at a zero offset.
			if (!_doubtPhaseController.DoubtStart(talkChar, data, doubtType, Vector2.zero))
			{
				// ダブり
				return;
			}
		}
	}

	/// <summary>
	/// Layers are applied back to front: rear texture, eye offset, eye animation, mouth animation,
	/// then front texture. Each missing part is hidden, so nothing is left over from a character
	/// drawn earlier on the same slot.
	/// </summary>
	private void drawChar(SceneData.SpriteData data, csTalkChar imgChar)
	{
		// REAR IMG
		if ( !string.IsNullOrEmpty(data.rearImgFilename) )
		{
			Texture texture = _dataManager.getTexDatas(data.rearImgFilename);
			imgChar.showAnimationRearTex(texture, data.shader);
		}
		else
		{
			imgChar.hideAnimationRearTex();
		}

		// The eye offset is looked up by the sprite's file name and applied before the animations
		// are shown.
		Vector2 offset = GM.StrMgr.EyeOffset.getOffset(data.filename);
		imgChar.setTransformAnimations(offset);

		// EYE
		SsAnimation animE = _dataManager.getAnimDatas(data.Fullname);
		SsAnimation animM = _dataManager.getAnimDatas(data.FullnameMouse);
		if ( animE != null )
		{
			imgChar.showAnimationE(animE, data.cnt, false, data.shader);
			imgChar.playAnimationE(0.5f, 1);
		}
		else
		{
			imgChar.hideAnimationEye();
		}
		
		// MOUTH
		if ( animM != null )
		{
			imgChar.showAnimationM(animM, false, data.shader, false);
			imgChar.playAnimationM(5, 100);
			
			// The mouth's default frame comes from the Imgs table row for this sprite's imgKey,
			// and it is set only when a mouth animation exists.
			float mouthFrame = GM.StrMgr.Imgs.getMouthFrame(data.imgKey);
			imgChar.DefaultMouthFrame = mouthFrame;
		}
		else
		{
			imgChar.hideAnimationMouth();
		}

		// FRONT IMG
		if ( !string.IsNullOrEmpty(data.frontImgFilename) )
		{
			Texture texture = _dataManager.getTexDatas(data.frontImgFilename);
			imgChar.showAnimationFrontTex(texture, data.shader);
		}
		else
		{
			imgChar.hideAnimationFrontTex();
		}
	}

	private void evFinishedLoad(string key)
	{
		Debug.Log("FINISHED LOAD");
	}
	
	private void loadTex(string folder, string filename, ref UITexture texture)
	{
		// The .zmg extension is appended, the file is resolved in the documents folder, and the
		// decoded texture is assigned directly to the UITexture passed by reference.
		string path = ResourcesLoadFromLocal.pathForDocumentsFile(folder+filename+".zmg");
		Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
		texture.mainTexture = tex;
	}

	private void loadZapTex(string folder, string filename)
	{
		ResourcesLoadFromLocal loader = this.gameObject.AddComponent<ResourcesLoadFromLocal>();
		loader.LoadFile(folder, filename, typeof(Texture2D), delegate(object obj, AssetBundle bundle)
		{
			// The texture is stored in _dataManager under its file name only when both the object
			// and the bundle arrived.
			if ( (obj != null) && (bundle != null) )
			{
				Texture2D tex = obj as Texture2D;
				if ( tex != null )
				{
					_dataManager.setTexDatas(filename, tex);
				}
			}
			
			if ( bundle != null )
			{
				// Unload(false) releases the bundle but keeps the loaded texture in use.
				bundle.Unload(false);
				bundle = null;
			}
		});
	}
	
	private void loadZapSsAni(string folder, string filename)
	{
	}
}
