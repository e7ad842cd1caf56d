/*
 * Single-wheel popup for choosing a coin count from 1 up to the player's current Coin total. Awake
 * wires the wrap callbacks, adds six csPickerItem rows, hides the grid, and stacks the popup,
 * scroll and front panels at one, two and three above the foreground depth. OnSelected closes the
 * popup and reports the Number of the item nearest world Y = 0.
 */
using UnityEngine;

public class csSelectCoinPopup : csPopupComponentBase
{
	#region callback declare
	public delegate void Selected(int coin);
	public delegate void Cancel();
	
	public event Selected evSelected;
	public event Cancel evCancel;
	#endregion

	#region member variable
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIPanel _frontPanel;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UIWrapContent 	_wrap;
	[SerializeField] private UICenterOnChild _centerOnChild;
	
	[SerializeField] private GameObject _centerObj;
	#endregion		// member variable

	#region control flow

	public static csSelectCoinPopup createInstanceFromPrefab()
	{
		csSelectCoinPopup component = csAssistFunc.LoadTargetProjectPrefab<csSelectCoinPopup>(C.MAINROOT(),"Common", "SelectCoinPopup");
		return component;
	}


	// Awake 이벤트
	protected override void Awake()
	{
		base.Awake();

		// Wrap
		_wrap.onInitializeItem += new UIWrapContent.OnInitializeItem(evInitializeItem);
		_wrap.onStartProcFinished += new UIWrapContent.OnStartProcFinished(() =>
		                                                                 {
			_centerOnChild.Recenter();
		});

		for (int i = 0; i < 6; i++)
		{
			addItem(i + 1, false);
		}

		// Items are parented to the wrap rather than the grid, and the grid is switched off.
		_grid.gameObject.SetActive(false);
		
		// depth 재정의
		int fg = csPopupComponentBase.getForegroundDepth();
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.depth = fg + 1;
		}
		
		// panel
		panel = _scrollView.gameObject.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.depth = fg + 2;
		}
		
		// panelFront
		if (_frontPanel != null)
		{
			_frontPanel.depth = fg + 3;
		}
	}


	#endregion		// control flow

	#region UI Method
	private csPickerItem addItem(int coinNum, bool isGrid)
	{
		csPickerItem item = csAssistFunc.LoadProjectPrefab<csPickerItem>("Common", "PickerItem");
		item.Init(coinNum, _centerObj);
		item.transform.parent = _wrap.transform;
		
		return item;
	}

	public void OnCancel()
	{
		OnBack();
		
		if(evCancel != null)
		{
			evCancel();
		}
	}

	public void OnSelected()
	{
		OnBack();

		csPickerItem[] items = _wrap.transform.GetComponentsInChildren<csPickerItem>();
		csPickerItem choiceObject = null;
		foreach(csPickerItem obj in items)
		{
			if(choiceObject == null)
			{
				// selected
				choiceObject = obj;
			}
			else
			{
				float obj_y = obj.transform.position.y;
				float choice_y = choiceObject.transform.position.y;
				if(obj_y < 0)
				{
					obj_y *= -1;
				}

				if(choice_y < 0)
				{
					choice_y *= -1;
				}

				if(obj_y < choice_y)
				{
					choiceObject = obj;
				}
			}
		}

		if(evSelected != null)
		{
			if(choiceObject != null)
			{
				evSelected(choiceObject.Number);
			}
			else
			{
				evSelected(0);
			}
		}
	}

	#endregion		// UI Method

	#region wrap Method

	private void evInitializeItem(GameObject go, int wrapIndex, int realIndex)
	{
		// divCnt is Coin − 1 capped at 4 and sets which value sits at realIndex 0. With Coin 10,
		// divCnt is 4: realIndex 0 gives 4, then 5; realIndex 1 gives 3, then 4; realIndex 5 gives
		// -1, then 9, then 10. With Coin 3, divCnt is 2 and realIndex 0 gives 3.
		int divCnt = GM.GameInfo.StatusInfo.Coin - 1;
		if(divCnt > 4)
		{
			divCnt = 4;
		}

		int wrapIndex_ = realIndex - divCnt;
		wrapIndex_ *= -1;

		wrapIndex_ %= GM.GameInfo.StatusInfo.Coin;
		
		if(wrapIndex_ < 0)
		{
			wrapIndex_ = GM.GameInfo.StatusInfo.Coin + wrapIndex_;
		}
		
		csPickerItem buttonItem = go.GetComponent<csPickerItem>();
		buttonItem.resetNumber(wrapIndex_ + 1);
	}
	#endregion
}
