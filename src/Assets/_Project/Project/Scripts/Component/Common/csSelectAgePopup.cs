/*
 * Popup with two wheel pickers, one of Year items and one of Month items, that reports the centred
 * pair through evSelected. Awake hooks each UIWrapContent's item callback and recenter-on-finish,
 * then adds six csPickerItem children per wheel; as the wheels scroll, the callbacks map each
 * item's realIndex to a value. OnSelected closes the popup, takes from each wheel the item whose
 * world Y is nearest zero, and passes the two numbers plus a fixed 1 as the day.
 */
using UnityEngine;

public class csSelectAgePopup : csPopupComponentBase
{
	#region callback declare
	public delegate void Selected(int year, int month, int day);
	public delegate void Cancel();
	
	public event Selected evSelected;
	public event Cancel evCancel;
	#endregion

	#region member variable
	[SerializeField] private UIWrapContent 	_wrap01;
	[SerializeField] private UICenterOnChild _centerOnChild01;
	[SerializeField] private UIWrapContent 	_wrap02;
	[SerializeField] private UICenterOnChild _centerOnChild02;
	
	[SerializeField] private GameObject _centerObj;
	#endregion		// member variable

	#region control flow

	public static csSelectAgePopup createInstanceFromPrefab()
	{
		csSelectAgePopup component = csAssistFunc.LoadTargetProjectPrefab<csSelectAgePopup>(C.MAINROOT(),"Common", "SelectAgePopup");
		return component;
	}
	
	
	// Awake 이벤트
	protected override void Awake()
	{
		base.Awake();

		// Wrap
		_wrap01.onInitializeItem += new UIWrapContent.OnInitializeItem(evInitializeItem01);
		// Recentering once the wrap finishes its start processing snaps the wheel so that one item
		// sits at the centre.
		_wrap01.onStartProcFinished += new UIWrapContent.OnStartProcFinished(() =>
		                                                                 {
			_centerOnChild01.Recenter();
		});


		// Wrap
		_wrap02.onInitializeItem += new UIWrapContent.OnInitializeItem(evInitializeItem02);
		_wrap02.onStartProcFinished += new UIWrapContent.OnStartProcFinished(() =>
		                                                                    {
			_centerOnChild02.Recenter();
		});

		// UIWrapContent recycles these six items per wheel to show the whole range.
		for (int i = 0; i < 6; i++)
		{
			addItem01(i + 1);
		}

		for (int i = 0; i < 6; i++)
		{
			addItem02(i + 1);
		}
	}


	#endregion		// control flow

	#region UI Method
	private csPickerItem addItem01(int coinNum)
	{
		csPickerItem item = csAssistFunc.LoadProjectPrefab<csPickerItem>("Common", "PickerItemYear");
		item.Init(coinNum, _centerObj, csPickerItem.Type.Year);
		item.transform.parent = _wrap01.transform;
		
		return item;
	}

	private csPickerItem addItem02(int coinNum)
	{
		csPickerItem item = csAssistFunc.LoadProjectPrefab<csPickerItem>("Common", "PickerItemMonth");
		item.Init(coinNum, _centerObj, csPickerItem.Type.Month);
		item.transform.parent = _wrap02.transform;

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

		csPickerItem[] items = _wrap01.transform.GetComponentsInChildren<csPickerItem>();
		csPickerItem choiceObject = null;
		// This compares absolute world Y, so the pick is the item nearest world Y = 0; on a tie
		// the earlier child stays.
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

		items = _wrap02.transform.GetComponentsInChildren<csPickerItem>();
		csPickerItem choiceObject02 = null;
		foreach(csPickerItem obj in items)
		{
			if(choiceObject02 == null)
			{
				// selected
				choiceObject02 = obj;
			}
			else
			{
				float obj_y = obj.transform.position.y;
				float choice_y = choiceObject02.transform.position.y;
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
					choiceObject02 = obj;
				}
			}
		}

		
		if(evSelected != null)
		{
			// With no year items both values fall back to 0; the day argument is always 1.
			if(choiceObject != null)
			{
				evSelected(choiceObject.Number, choiceObject02.Number, 1);
			}
			else
			{
				evSelected(0, 0, 1);
			}
		}
	}

	#endregion		// UI Method

	#region wrap Method

	private void evInitializeItem01(GameObject go, int wrapIndex, int realIndex)
	{
		// This maps realIndex to 0–70 counting downward: realIndex 0 gives 40 and 1985, realIndex
		// 41 gives -1, then 70 and 2015, and realIndex -31 gives 71 % 71 = 0 and 1945.
		int wrapIndex_ = -realIndex + 40;
		wrapIndex_ %= 71;
		
		if(wrapIndex_ < 0)
		{
			wrapIndex_ *= -1;
			wrapIndex_ = 71 - wrapIndex_;
		}
		
		csPickerItem buttonItem = go.GetComponent<csPickerItem>();
		buttonItem.resetNumber(wrapIndex_ + 1945);
	}


	private void evInitializeItem02(GameObject go, int wrapIndex, int realIndex)
	{
		// This uses the same scheme with 12 slots and no offset: realIndex 0 gives 1, realIndex 1
		// gives -1, then 11 and 12, and realIndex 2 gives 11.
		int wrapIndex_ = -realIndex;
		wrapIndex_ %= 12;

		if(wrapIndex_ < 0)
		{
			wrapIndex_ *= -1;
			wrapIndex_ = 12 - wrapIndex_;
		}

		csPickerItem buttonItem = go.GetComponent<csPickerItem>();
		buttonItem.resetNumber(wrapIndex_ +1 );
	}
	#endregion
}
