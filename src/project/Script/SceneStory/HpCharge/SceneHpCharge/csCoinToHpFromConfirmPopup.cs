/*
 * Adds nothing to the base HP charge popup; Awake only runs the base setup.
 */
using UnityEngine;

public class csCoinToHpFromConfirmPopup : csHpChargePopupBase {
	
	protected override void Awake ()
	{
		base.Awake ();
	}

}
