/*
 * Extends a story with its list of scene groups, each an id paired with a title.
 */
using System.Collections.Generic;

public class StoryInfoDetect : StoryInfo
{
    public class SceneGroupInfo
    {
        public string GroupId;
        public string Title;
    }

    public List<SceneGroupInfo> ListGroup = new List<SceneGroupInfo>();
}
