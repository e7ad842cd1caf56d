using System;
using UnityEngine;

public class csStaffRollPage : MonoBehaviour
{
	public delegate void ActionFinishStaffRoll(csStaffRollPage staffRollPage);

	public event ActionFinishStaffRoll evActionFinishStaffRoll;

	public static csStaffRollPage showStaffRoll()
	{
		throw new NotImplementedException("opens the staff roll page, which plays the StrMgr.StaffRoll items and raises evActionFinishStaffRoll at the end (story scene job)");
	}
}
