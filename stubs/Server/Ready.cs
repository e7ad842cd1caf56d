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
        Dictionary<string, string> scene = Table("t_sce_master").First(r => r["sce_master_id"].StartsWith(stageId));
        Dictionary<string, string> stage = Table("t_sce_stage").FirstOrDefault(r => r["sce_stage_id"] == stageId) ?? new Dictionary<string, string>();
        Dictionary<string, string> route = Table("t_sce_route").FirstOrDefault(r => stageId.StartsWith(r["sce_route_id"])) ?? new Dictionary<string, string>();
        user.SceMasterId = scene["sce_master_id"];
        return new Dictionary<string, object>
        {
            { "sce_master_id", user.SceMasterId }, { "route_title", Get(route, "route_title") }, { "route_sub_title", Get(route, "route_sub_title") },
            { "stage_title", Get(stage, "stage_title") }, { "stage_sub_title", Get(stage, "stage_sub_title") },
            { "scene_title", scene["scene_title"] }, { "scene_sub_title", scene["scene_sub_title"] }, { "consumed_hp", Get(scene, "consumed_hp") },
            { "u_sce_status", "0" },
        };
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
