/*
 * Counts the screen as portrait when its height is at least its width, squares included.
 */
using UnityEngine;

public static class csOrientChekcer
{
	public static bool IsPortrait { get { return Screen.height >= Screen.width; } }
}
