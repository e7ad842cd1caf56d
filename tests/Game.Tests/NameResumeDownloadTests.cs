/*
 * Drives a running game through GameHost text commands (tap, input, wait, show, pause, resume) and
 * checks three things: the screen dump, the game's user state and the server state written to
 * server.json. The name popup test walks three inputs, from refused to accepted. The pause test
 * changes HP and the server's resource id before pausing, so that resume has something to report.
 * The download test boots one scene with no login.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NameResumeDownloadTests
{
    /// <summary>
    /// Gives a logged-in host on a fresh data folder and hands back the path of the server.json
    /// kept in that folder, which the tests read to see what the server stored.
    /// </summary>
    private static GameHost Start(out string serverJson)
    {
        string data = LoginTests.NewDataFolder();
        serverJson = Path.Combine(data, "server.json");
        return LoginTests.Start(data);
    }

    [Fact]
    public void TheNamePopupRefusesAnEmptyOrNonJapaneseNameAndTheServerKeepsAGoodOne()
    {
        GameHost host = Start(out string serverJson);
        host.Run("tap csRegistNamePopup.showPopup RegistName false");
        host.Run("wait 1");
        host.Run("input inputFirstName");
        host.Run("tap csRegistNamePopup.OnOk");
        Assert.Contains("lbAlert: " + csGameManager.GetString("CM000039"), host.Run("show"));
        host.Run("input inputFirstName Taro");
        host.Run("tap csRegistNamePopup.OnOk");
        Assert.Contains("lbAlert: " + csGameManager.GetString("CM000036"), host.Run("show"));
        // The space between the two characters is accepted and dropped, since the saved first name
        // below has none.
        host.Run("input inputFirstName 太 郎");
        host.Run("wait 0.1");
        host.Run("tap csRegistNamePopup.OnOk");
        host.Run("wait 1");
        Assert.DoesNotContain("RegistNamePopup", host.Run("show"));
        UserInfo user = csGameManager.getInstance.GameInfo.UserInfo;
        Assert.Equal(("太郎", "山田", "Y"), (user.FirstName, user.LastName, user.RegistName));
        Assert.Contains("\"RegistName\":\"Y\",\"FirstName\":\"太郎\",\"LastName\":\"山田\"", File.ReadAllText(serverJson));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }

    [Fact]
    public void PauseRegistersTheHpPushAndResumeLogsTheComebackAndChecksTheResourcesAfterADay()
    {
        GameHost host = Start(out string serverJson);
        host.Run("tap csGameManager.MoveSceneHome");
        host.Run("wait 2");
        StatusInfo status = csGameManager.getInstance.GameInfo.StatusInfo;
        // HP 2 with the next recovery set ahead; the push expected below is six hours after that
        // recovery time.
        status.HP = 2;
        status.NextHPRecoveryDateTime = "2030-01-01 00:00:00";
        host.Server.ResourceId = "2";
        StringWriter log = new StringWriter();
        Debug.Output = log;
        host.Run("pause");
        // 3600 seconds is one hour, so the comeback is logged and no popup opens; the 90000
        // seconds (25 hours) below pass a full day, and the resource check shows its message.
        host.Run("resume 3600");
        host.Run("wait 2");
        Assert.Contains("Extras.SetLocalPush 2030-01-01 06:00:00", log.ToString());
        Assert.Contains("Extras.ClearLocalPush", log.ToString());
        Assert.Contains("\"LastActiveLog\":\"comeback\"", File.ReadAllText(serverJson));
        Assert.DoesNotContain("popup", host.Run("show"));

        host.Run("pause");
        host.Run("resume 90000");
        host.Run("wait 2");
        Assert.Contains("lbMessage: " + csGameManager.GetString("CM000032").Replace("\n", "\\n"), host.Run("show"));
        Debug.Output = Console.Error;
        host.Stop();
    }

    [Fact]
    public void TheDownloadSceneOnItsOwnDownloadsAndMovesToTheLoginScene()
    {
        GameHost host = new GameHost(null, false);
        host.Boot("ResourcesDownload");
        host.Run("wait 8");
        Assert.Contains("buttonTapToStart", host.Run("show"));
        Assert.Empty(Player.Exceptions);
        host.Stop();
    }
}
