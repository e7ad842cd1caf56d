/*
 * Result page that writes the current HP into its label on Init and sends both of its buttons to
 * the home scene; the other serialized labels are not set here.
 */
using UnityEngine;

public class csStoryResultSidePage : csStoryResultBase {

    [SerializeField]
    private UILabel _labelLevelAfter;

    [SerializeField]
    private UILabel _labelLevelBefore;

    [SerializeField]
    private UILabel _labelKitaPoint;
    
    [SerializeField]
    private UILabel _labelHP;

    [SerializeField]
    private UILabel _labelDoubtSuccess;

    [SerializeField]
    private UILabel _labelDoubtFail;

    [SerializeField]
    private csStoryResultPageSubList _subList;


    [SerializeField]
    private UILabel _labelMessage01;

    [SerializeField]
    private UILabel _labelResult;

    [SerializeField]
    private UILabel _labelExp;

    [SerializeField]
    private UILabel _labelExpPlus;

    [SerializeField]
    private UILabel _labelUnlockStoryMessage;

    public override void Init(csStoryResultSwapData data)
    {
        // A null data leaves the HP label untouched.
        if (data != null)
        {
            _labelHP.text = "labelHP = " + GM.GameInfo.StatusInfo.HP;
        }
    }

    /// <summary>
    /// Both handlers do the same thing: they move to the home scene.
    /// </summary>
    public void OnThiefNextStory()
    {
        GM.MoveSceneHome();
    }

    public void OnThiefSubList()
    {
        GM.MoveSceneHome();
    }
}
