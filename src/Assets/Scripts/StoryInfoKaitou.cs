/*
 * Adds to a story its current status and mission type, each parsed from a server string, with a
 * fallback value when the text does not parse.
 */
using System;

public class StoryInfoKaitou : StoryInfo
{
    public enum Status
    {
        Story,
        Investigation,
        Doubt,
        InvestigationDoubt,
        Detect,
        InvestigationDetect,
        Unlock,
    }

    public static class MissionType
    {
        public const StoryMissionType KaitouOnly = StoryMissionType.MISSION_FLAG0;
    }

    public Status CurrentStatus { get; private set; }
    public StoryMissionType CurrentMissionType { get; private set; }

    public string StageNumString { get { return this.StageNoNum; } }

    // u_sce_status: the name or number of a Status
    public void setCurrentStatus(string status)
    {
        Status value;
        // Parsing ignores case and also accepts numbers, so "investigation" and "1" both give
        // Investigation; null or unknown text gives Story.
        this.CurrentStatus = Enum.TryParse(status, true, out value) ? value : Status.Story;
    }

    // mission_type: the number of a StoryMissionType
    public void setCurrentMissionType(string missionType)
    {
        StoryMissionType value;
        // Unparsable text falls back to MISSION_FLAG0, the same value as MissionType.KaitouOnly.
        this.CurrentMissionType = Enum.TryParse(missionType, true, out value) ? value : StoryMissionType.MISSION_FLAG0;
    }
}
