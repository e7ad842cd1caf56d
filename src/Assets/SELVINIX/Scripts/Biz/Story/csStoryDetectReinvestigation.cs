using System;

/// <summary>
/// In-story page of a stage's reinvestigation (suspect) information, opened from the story menu.
/// </summary>
public class csStoryDetectReinvestigation : csFullSCComponentBase
{
	public delegate void DetectReinvestigationFinished(csStoryDetectReinvestigation page);
	public event DetectReinvestigationFinished evDetectReinvestigationFinished;

	public static csStoryDetectReinvestigation createInstanceFromPrefab(string stageId)
	{
		throw new NotImplementedException("opens the reinvestigation information page of stage " + stageId);
	}

	public void OnClose()
	{
		if (evDetectReinvestigationFinished != null)
		{
			evDetectReinvestigationFinished(this);
		}
		close();
	}
}
