/// <summary>
/// Bookmark list page of the story (prefab Prefabs/Story/StorySioriList).
/// </summary>
public class csStorySioriList : csFullSCComponentBase
{
}
