/*
 * Wraps items like UIWrapContent and logs each index it updates.
 */
using UnityEngine;

public class csEndlessPicker : UIWrapContent {
    private long prevIndex;

	protected override void UpdateItem (Transform item, int index) {
		base.UpdateItem(item, index);
		Debug.Log (index);
	}
}
