/*
 * Returns to the previous scene when the staff roll page reports it has finished; without a page
 * nothing is subscribed.
 */
using UnityEngine;

public class csStaffRoll : csSceneBase
{
    private csStaffRollPage _staffRollPage = null;

    protected override void Start()
    {
        base.Start();

        if ( ObjectPage != null )
        {
            _staffRollPage = ObjectPage.GetComponent<csStaffRollPage>();
            _staffRollPage.evActionFinishStaffRoll += delegate(  csStaffRollPage staffRollPage )
            {
                C.GM().MovePrevScene();    
            };
        }
    }
} // class csStaffRoll
