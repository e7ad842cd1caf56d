/*
 * Sets the alpha of the UIWidget on its own GameObject; RequireComponent makes sure that widget is
 * present.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class csColorUpdater : MonoBehaviour
{
	public void updateAlpha(float alpha)
	{
		GetComponent<UIWidget>().alpha = alpha;
	}
}
