/*
 * Shows a profile screen: the player picks a character from a scrolling list of buttons, and that
 * character's story files fill a fixed set of item slots next to the character's image.
 * showProfile creates the prefab under the main root, stacks its panel depths and calls Init,
 * which stores the stage ids and fetches the file info list. Unity runs Start later than that, so
 * the list is ready before Start builds one button per character. Selecting a button deselects the
 * others and refreshes the slots through evSelectedProfile, and character 13 is selected at
 * startup. Character textures are cached by path for the life of the component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStoryMapDetectProfile : csFullSCComponentBase
{
	#region SERIALIZE_FIELD

	[SerializeField] private csStoryHPLabelCount _labelHPCount;
	[SerializeField] private UIPanel _panel;
	[SerializeField] private UIPanel _panelShadow;
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UITexture _textureChar;
	[SerializeField] private csStoryTranslate _translateChar;
	[SerializeField] private csStoryMapDetectProfileItem[] _profileItems;

	#endregion

	#region CONST

	private const string kTEXTURENAME_CHAR = "img_memo_";

	#endregion

	#region MEMBER

	private List<csCharFileInfo> _charFileInfoList;
	private List<string> _goodStageIdList;

	#endregion

	#region PROPERTY

	private Dictionary<string, Texture2D> _textureCharDictionary = new Dictionary<string, Texture2D>();

	#endregion

	#region STATIC_METHOD

	public static csStoryMapDetectProfile showProfile(List<string> goodStageIdList)
	{
		GameObject instance = getItem();
		if (instance != null)
		{
			csStoryMapDetectProfile component = instance.GetComponent<csStoryMapDetectProfile>();

			// The scroll view panel goes one above the profile panel and the shadow one above
			// that, so a base depth of 10 gives 11 and 12.
			component._scrollView.panel.depth = component._panel.depth + 1;
			component._panelShadow.depth = component._scrollView.panel.depth + 1;

			component.Init(goodStageIdList);
		}

		return instance.GetComponent<csStoryMapDetectProfile>();
	}

	private static GameObject getItem()
	{
		string prefabPath = "Project/Detect/Prefabs/StoryMap/StoryMapDetectProfile";
		GameObject parent = C.MAINROOT();
		// The prefab is loaded and added on every call, so each call puts a new profile screen
		// under the main root.
		GameObject instance = NGUITools.AddChild(parent, Resources.Load(prefabPath) as UnityEngine.GameObject);

		// viewer_detailスクリーンの手前側に表示させたいので、直前のスクリーンより+1している
		UIPanel PanelComp = instance.GetComponent<UIPanel>();
		PanelComp.depth = csAssistFunc.getForegroundDepth() + 1;

		return instance;
	}

	#endregion

	#region UNTIY_EVENT

	private void Start()
	{
		csMoveSceneAnimation.FadeInAlpha(null);

		// Buttons are created in the key order of the character info dictionary.
		List<string> charIdList = new List<string>(GM.StrMgr.CharInfo.Dic.Keys);

		int charNo;
		foreach( string charId in charIdList )
		{
			charNo = csAssistFunc.ToInt(charId);
			
			// A number of 100 or more ends the loop rather than skipping that id, so no id after
			// it in key order gets a button.
			if ( 100 <= charNo ) { break; }

			Dictionary<string, string> charInfoDictionary = GM.StrMgr.CharInfo.getDic(charId);

			csStoryMapDetectProfileButton buttonComp = csStoryMapDetectProfileButton.getItem(_grid.gameObject, charNo);
			// Every button shares this handler, which receives the tapped button, so the loop
			// variables are not captured.
			buttonComp.evProfileButtonSelected += delegate(csStoryMapDetectProfileButton selectedButton)
			{
				// 他のプロフィールの選択状態を解除して、
				foreach (csStoryMapDetectProfileButton profileButton in _grid.GetComponentsInChildren<csStoryMapDetectProfileButton>())
				{
					if (profileButton != selectedButton)
					{
						profileButton.ProfileDeselected();
					}
				}

				// 指定されたプロフィールを選択状態にします。
				selectedButton.ProfileSelected();

				evSelectedProfile(selectedButton.CharNo);
			};

			// getItem creates character 13 already selected, so its slots and image are filled
			// here without a tap.
			if (charNo == 13)
			{
				evSelectedProfile(charNo);
			}
		}

		_grid.Reposition();

		_scrollView.ResetPosition();
	}

	#endregion

	#region METHOD

	public void Init(List<string> goodStageIdList)
	{
		_goodStageIdList = goodStageIdList;

		_charFileInfoList = GM.StrMgr.CharFileInfo.CharFileInfoList(_goodStageIdList);
	}

	#endregion

	#region EVENT

	private void evSelectedProfile(int charNo)
	{
		// Only this character's entries are kept, ordered ascending by Sort; entries with Sort 3,
		// 1, 2 land in slots 0, 1, 2 in the order 1, 2, 3.
		List<csCharFileInfo> charFileInfoList = _charFileInfoList.FindAll(delegate(csCharFileInfo x) { return x.CharNo == charNo; });
		charFileInfoList.Sort(delegate(csCharFileInfo a, csCharFileInfo b) { return a.Sort - b.Sort; });

		// Slots past the number of found entries get null, which UpdateView shows as locked;
		// entries past the slot count are not shown.
		for (int i = 0; i < _profileItems.Length; i++)
		{
			csStoryMapDetectProfileItem itemComp = _profileItems[i];

			// プロフィールキャラのストーリーファイルが指定プロフィールより少なかったら
			csCharFileInfo data = (i < charFileInfoList.Count) ? (charFileInfoList[i]) : (null);

			itemComp.UpdateView(data);
		}

		// 指定されたプロフィールキャラに紐づいた画像をセット
		string charFileName = GM.StrMgr.CharInfo.getFileName(charNo.ToString());
		string imagePath = "THUMB/" + kTEXTURENAME_CHAR + charFileName;

		Texture2D charTexture = null;

		// Only non-null textures are cached, so a missing image is tried again on each selection.
		if (_textureCharDictionary.ContainsKey(imagePath))
		{
			charTexture = _textureCharDictionary[imagePath];
		}
		else
		{
			charTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(imagePath);
			if (charTexture != null)
			{
				_textureCharDictionary.Add(imagePath, charTexture);
			}
		}

		_textureChar.mainTexture = charTexture;
		// Replays the character's entrance tween each time a profile is chosen, including a reload
		// from the cache.
		_translateChar.Replay();
	}

	#endregion

	#region ACTION_EVENT

	public void OnHeaderRepairHp()
	{
		// The first callback re-reads the next HP recovery time and resets the countdown label.
		GameHandlerMoney.repairHp(true, () =>
		{
			// 体力情報のカウントダウンの再取得
			_labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
			_labelHPCount.resetLabelStats();
		},
		() =>
		{
			// The second callback moves to the shop, passing swap data built from the story map
			// state, the money scene type and the shop state.
			csStoryMapMoneySwapData scene_data = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, (byte)csStoryMapMoneySwapData.SceneType.Money, (byte)csGameManager.SceneState.SHOP);
			GM.MoveScene(csGameManager.SceneState.SHOP, scene_data);
		}
		);
	}

	public void OnClose()
	{
		// OnBack runs only once the fade-out completes; the screen then fades back in and the
		// animation object is removed if one was passed.
		csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim)
		{
			OnBack();

			csMoveSceneAnimation.FadeInAlpha(null);

			if (anim != null)
			{
				anim.Remove();
			}
		});
	}

	#endregion
}
