/*
 * Sends packets through the game's network manager after the title scene boots and checks which
 * callback each reply reaches. A success reply goes to the handler, and a 404 goes to the error
 * callback with no popup. With the host map cleared, a background request fails once. The second
 * test round-trips a quote, a backslash and a line break through a reply.
 */
using UnityEngine;
using Xunit;

public class NetManagerTests
{
    [Fact]
    public void RepliesGoToTheHandlerOrTheErrorCallbackByTheirCode()
    {
        GameHost host = new GameHost(null, false);
        host.Boot("Title");
        host.Run("wait 1");
        csNetManager net = csGameManager.getInstance.NetMgr;
        string ok = null, error = null;
        int backgroundErrors = 0;

        // The first lambda takes success replies and the second takes error replies; each records
        // the reply text and returns true.
        net.SendPacket(new string[0], csNetManager.Url_Type.ResourceLastResId, net.gameObject, (t, s) => { ok = s; return true; }, (t, s) => { error = s; return true; });
        host.Run("wait 1");
        Assert.Equal("1", jsoUtil.jsoStringRead(new JSONObject(ok), "res_data", "last_resource_res_id"));
        Assert.Null(error);

        ok = null;
        net.SendPacket(new[] { "res_id", "1", "name", "XML/none.zxt" }, csNetManager.Url_Type.ResourceLastFiles, net.gameObject, (t, s) => { ok = s; return true; }, (t, s) => { error = s; return true; });
        host.Run("wait 1");
        Assert.Null(ok);
        // The code read from the error reply is 404, and the asserts around it show the handler
        // never ran and no popup opened.
        Assert.Equal(404, jsoUtil.jsoCode(new JSONObject(error)));
        Assert.DoesNotContain("popup", host.Run("show"));

        // With no network a background request calls its error callback once.
        WWW.HostMap.Clear();
        net.SendBackgroundPacket(new string[0], csNetManager.Url_Type.ResourceLastResId, net.gameObject, null, (t, s) => { backgroundErrors++; return true; });
        host.Run("wait 1");
        Assert.Equal(1, backgroundErrors);
        host.Stop();
    }

    // A reply's escaped quote, backslash and line break reach the handler as the server sent them.
    [Fact]
    public void EscapedCharactersOfAReplyAreKept()
    {
        GameHost host = LoginTests.Start(LoginTests.NewDataFolder());
        csNetManager net = csGameManager.getInstance.NetMgr;
        string ok = null;
        net.SendPacket(new[] { "first_name", "太郎 \"タロ\" A\\B", "last_name", "山田\n" }, csNetManager.Url_Type.MyRegistUserName, net.gameObject, (t, s) => { ok = s; return true; });
        host.Run("wait 1");
        Assert.Equal("太郎 \"タロ\" A\\B", jsoUtil.jsoStringRead(new JSONObject(ok), "res_data", "first_name"));
        Assert.Equal("山田\n", jsoUtil.jsoStringRead(new JSONObject(ok), "res_data", "last_name"));
        host.Stop();
    }
}
