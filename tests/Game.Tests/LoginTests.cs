/*
 * Covers the first login and the resource ID check, and holds the helpers other test classes
 * share. These make a fresh data folder path, start a host and let it run, and run several
 * commands before reading the screen.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
    internal static string NewDataFolder()
    {
        // A random name gives each test its own folder; only the path is made here, not the
        // folder.
        return Path.Combine(Path.GetTempPath(), "logintest-" + Path.GetRandomFileName());
    }

    internal static GameHost Start(string data)
    {
        GameHost host = new GameHost(data, false);
        host.Boot(null);
        host.Run("wait 8");
        return host;
    }

    /// <summary>
    /// Runs each line in order and returns the screen as it is after the last one.
    /// </summary>
    internal static string Run(GameHost host, params string[] lines)
    {
        foreach (string line in lines) host.Run(line);
        return host.Run("show");
    }

    [Fact]
    public void AFirstStartDownloadsLogsInAsANewUserAndASecondStartKeepsBoth()
    {
        string data = NewDataFolder();
        GameHost host = Start(data);
        string screen = host.Run("show");
        Assert.Contains("button MainRoot/TopPage(Clone)/buttonTapToStart", screen);
        Assert.DoesNotContain("popup", screen);
        Assert.Empty(Player.Exceptions);
        string userId = csGameManager.getInstance.GameInfo.UserInfo.UserID;
        Assert.Contains("\"" + userId + "\"", File.ReadAllText(Path.Combine(data, "server.json")));
        string[] files = Directory.GetFiles(Path.Combine(data, "Documents", "XML"));
        Assert.Equal(36, files.Length);
        // The XML files' write times are kept, so the second start can be shown to have rewritten
        // none of them.
        var written = files.Select(File.GetLastWriteTimeUtc).ToArray();
        host.Stop();

        host = Start(data);
        Assert.Contains("buttonTapToStart", host.Run("show"));
        Assert.Equal(userId, csGameManager.getInstance.GameInfo.UserInfo.UserID);
        Assert.Equal(written, files.Select(File.GetLastWriteTimeUtc).ToArray());
        host.Stop();
    }

    [Fact]
    public void MovingOnChecksTheResourceIdAndANewOneAsksForTheDownloadAgain()
    {
        GameHost host = Start(NewDataFolder());
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 2");
        Assert.StartsWith("scene: StoryMap", host.Run("show"));

        // A new resource ID on the server makes the next scene move show the CM000032 popup and
        // save "2" under the PlayerPrefs key read below.
        host.Server.ResourceId = "2";
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 2");
        string screen = host.Run("show");
        Assert.StartsWith("scene: StoryMap", screen);
        // The screen dump writes newlines as "\n", so the expected text is escaped the same way.
        Assert.Contains("lbMessage: " + csGameManager.GetString("CM000032").Replace("\n", "\\n"), screen);
        Assert.Equal("2", PlayerPrefs.GetString("kuserkeyresid"));

        host.Run("tap csPopup.OnOk");
        host.Run("wait 3");
        Assert.StartsWith("scene: Login", host.Run("show"));
        host.Stop();
    }
}
