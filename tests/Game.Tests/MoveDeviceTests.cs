/*
 * Covers moving a user to another device. One test sets a transfer password in one data folder,
 * then starts a second folder that shares only server.json. A new user is made there, and that
 * folder takes over the first user by entering its ID and password. The other test enters inputs
 * one at a time and checks that the transfer popup reports the first failing check, then the
 * server's refusal.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MoveDeviceTests
{
    [Fact]
    public void DeviceTransferKeepsTheUser()
    {
        string a = LoginTests.NewDataFolder(), b = LoginTests.NewDataFolder();
        GameHost host = LoginTests.Start(a);
        // Sets "ab12" as the first user's transfer password through the move device page.
        LoginTests.Run(host, "tap csMoveDevicePage.showPopup \"\"", "wait 1", "input inputAuthPass ab12", "tap csMoveDevicePage.OnOk", "wait 1");
        string userId = csGameManager.getInstance.GameInfo.UserInfo.UserID;
        host.Stop();

        // NewDataFolder only names the path, so the folder must exist before server.json is copied
        // in.
        Directory.CreateDirectory(b);
        File.Copy(Path.Combine(a, "server.json"), Path.Combine(b, "server.json"));
        host = LoginTests.Start(b);
        // The second folder has no client data of its own, so its start makes a new user on the
        // shared server.
        Assert.NotEqual(userId, csGameManager.getInstance.GameInfo.UserInfo.UserID);
        string screen = LoginTests.Run(host, "tap csTopDetectTopPage.OnMoveDevice", "wait 1", "input inputAuthCode " + userId, "input inputAuthPass ab12", "tap csMoveDevicePopup.OnOk", "wait 1");
        Assert.Contains(csGameManager.GetString("CM000097").Replace("\n", "\\n"), screen);
        // After the OK, the client reloads as the transferred user, which the long wait leaves
        // time for.
        LoginTests.Run(host, "tap csPopup.OnOk", "wait 10");
        Assert.Equal(userId, csGameManager.getInstance.GameInfo.UserInfo.UserID);
        Assert.Empty(Player.Exceptions);
        host.Stop();
        // A further start of the same folder still logs in as the transferred user.
        host = LoginTests.Start(b);
        Assert.Equal(userId, csGameManager.getInstance.GameInfo.UserInfo.UserID);
        host.Stop();
    }

    [Fact]
    public void TheMoveDeviceInputsAreCheckedInOrderThenByTheServer()
    {
        GameHost host = LoginTests.Start(null);
        LoginTests.Run(host, "tap csTopDetectTopPage.OnMoveDevice", "wait 1");
        string alert = "label MainRoot/MoveDevicePopup(Clone)/lbAlert: ";
        // The inputs are checked in a fixed order, so each step's alert names the first check that
        // still fails: empty inputs, then the password "a!", then the code "1!", then CM000093
        // once the password is valid.
        Assert.Contains(alert + csGameManager.GetString("CM000092"), LoginTests.Run(host, "tap csMoveDevicePopup.OnOk"));
        Assert.Contains(alert + csGameManager.GetString("CM000091"), LoginTests.Run(host, "input inputAuthPass a!", "tap csMoveDevicePopup.OnOk"));
        Assert.Contains(alert + csGameManager.GetString("CM000094"), LoginTests.Run(host, "input inputAuthCode 1!", "tap csMoveDevicePopup.OnOk"));
        Assert.Contains(alert + csGameManager.GetString("CM000093"), LoginTests.Run(host, "input inputAuthPass ab12", "tap csMoveDevicePopup.OnOk"));
        // With a code and a password that both pass the format checks, the request reaches the
        // server, which refuses the pair.
        Assert.Contains(alert + "引き継ぎIDまたはパスワードが違います。", LoginTests.Run(host, "input inputAuthCode 1", "tap csMoveDevicePopup.OnOk", "wait 1"));
        Assert.DoesNotContain("MoveDevicePopup", LoginTests.Run(host, "tap csMoveDevicePopup.OnCancel", "wait 1"));
        // On the page that sets a password, "abc" is refused with CM000095.
        Assert.Contains("lbMessage: " + csGameManager.GetString("CM000095"),
            LoginTests.Run(host, "tap csMoveDevicePage.showPopup \"\"", "wait 1", "input inputAuthPass abc", "tap csMoveDevicePage.OnOk"));
        host.Stop();
    }
}
