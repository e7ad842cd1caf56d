// mission_type of a thief (Kaitou) scene; flag 0: the thief story alone, without a mission; flag 1: a mission first (the
// Mission scene's KaitouType1 page).
public enum StoryMissionType
{
    MISSION_FLAG0,
    MISSION_FLAG1,
}
