// mission_type of a thief (Kaitou) scene; flag 0: the thief story alone, without a mission.
public enum StoryMissionType
{
    MISSION_FLAG0,
}
