// Stand-in for the game server's answers to the ready pages and the mission page: the free HP for a share, back to the
// first scene of the stage, the user's mission.
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    // The free charge for a share: HP back to full.
    private object ShareCharge(Dictionary<string, string> form)
    {
        UserState user = User(form);
        user.Hp = UserState.MaxHp;
        return HpState(user);
    }

    // Back to the first scene of the user's stage (in the order of t_sce_master): its titles, and the thief status 0 (the story).
    private object DoOverAgain(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string stageId = user.SceMasterId.Substring(0, "01_01_01".Length);
        user.SceMasterId = Table("t_sce_master").First(r => r["sce_master_id"].StartsWith(stageId))["sce_master_id"];
        return Header(user.SceMasterId, new Dictionary<string, object> { { "u_sce_status", "0" } });
    }

    // The mission of the scene the user is at (data/missions.xml); none is an error.
    private object GetUserMission(Dictionary<string, string> form)
    {
        UserState user = User(form);
        Dictionary<string, string> mission = Rows("missions.xml").FirstOrDefault(r => r["sce_master_id"] == user.SceMasterId);
        if (mission == null) throw new ServerError(404, "ミッションがありません。");
        return new { mission_content = mission["mission_content"] };
    }
}
