using UnityEngine;

// The boot scene "01_Lannelia": starts the game with the Opening.
public class csLannelia : csSceneBase
{
	protected override void Start ()
	{
		base.Start ();

		// Moves on to the title scene as soon as the base start has run.
		GM.MoveSceneTitle ();
	}
}
