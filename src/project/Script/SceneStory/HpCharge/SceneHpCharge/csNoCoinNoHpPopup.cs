/*
 * Waits for the HP countdown label to finish, then asks a yes/no question. Yes closes without a
 * cancel and fires evComplete; the other answers fire evCancel through OnClose.
 */
using UnityEngine;

public class csNoCoinNoHpPopup : csHpChargePopupBase {
	
	[SerializeField]
	private csStoryHPLabelCount _labelCount;


	protected override void Awake (){
		
		base.Awake ();
	}
	
	protected override void Start (){
		
		base.Start ();

		// Subscribed in Start, so the question can appear only after Start has run.
		_labelCount.evFinishedCount += () =>{
			csPopup.showFitPopupYESNO(string.Empty,string.Empty, csGameManager.GetString("IT000017"), (string key) =>{
						
						OnCloseOnly();
						OnComplete();
			},(string key) =>{
						
						OnClose();
						
			},(string key) =>{
						
						OnClose();
						
			},csGameManager.GetString("IT000019"),csGameManager.GetString("IT000018"));	
		};
	}
	

	
}
