/// <summary>
/// Kind of story; carried as the scene swap data's SceneInitType.
/// </summary>
public enum StoryType
{
    NONE,
    MAINSTORY,
    MAINSTORY_RETRY,
    MAINSTORY_SIORI,
    SUBSTORY,
    REMIND,
    TESTSTORY,
    BlurStory,
    BlurStory2,
}
