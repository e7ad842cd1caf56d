/*
 * Boots with no data folder and checks that the opening hands over to the Login scene, that with
 * no server a network error popup appears, and that OK closes it and retries the request, which
 * fails the same way.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGamePassesTheOpeningToTheLoginSceneAndShowsTheNetworkErrorOffline()
    {
        GameHost host = new GameHost(null, true);
        host.Boot(null);

        host.Run("wait 3");
        string screen = host.Run("show");
        Assert.StartsWith("scene: Login\n", screen);
        Assert.DoesNotContain("popup", screen);

        host.Run("wait 5");
        screen = host.Run("show");
        Assert.Contains("lbMessage: 通信エラーが発生しました。", screen);
        Assert.Contains("popup csPopup", screen);

        // OK sends the request again: the popup closes, and the retry fails the same way.
        host.Run("tap csPopup.OnOk");
        host.Run("wait 0.5");
        Assert.DoesNotContain("popup csPopup", host.Run("show"));
        host.Run("wait 2");
        Assert.Contains("popup csPopup", host.Run("show"));
    }
}
