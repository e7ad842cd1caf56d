/*
 * Two top-page checks. The banner texture must have the downloaded file's name and width. A push
 * token and a tracking tag sent through the game manager must land in the server state saved in
 * the data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TopPageTests
{
    [Fact]
    public void TheTopPageShowsTheBannerDownloadedFromItsPath()
    {
        // A null data folder is enough here, as the test reads only the banner.
        GameHost host = LoginTests.Start(null);
        Texture texture = Object.FindObjectOfType<csBannerImage>().GetComponent<UITexture>().mainTexture;
        Assert.Equal("banner_01.png", texture.name);
        Assert.Equal(640, texture.width);
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void ThePushTokenAndTheTrackingTagReachTheServer()
    {
        string data = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(data);
        host.Run("tap csGameManager._callbackPushAddUser TOKEN1");
        host.Run("tap csGameManager.sendMyAnalyticsLog PP_OPEN_1");
        host.Run("wait 1");
        // server.json in the data folder holds the server state written during the one-second
        // wait.
        string state = File.ReadAllText(Path.Combine(data, "server.json"));
        Assert.Contains("\"PushToken\":\"TOKEN1\"", state);
        Assert.Contains("\"TrackingTags\":[\"PP_OPEN_1\"]", state);
        host.Stop();
    }
}
