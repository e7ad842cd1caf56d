// Stand-in for the game server's end-of-scene answers (endScene, endRoute, endStage, endSideScene): the user's HP and
// coins (nothing spent: loading the next scene spends its HP), points and level, and what follows, from t_sce_master.
using System.Collections.Generic;
using System.Linq;

public sealed partial class UserState
{
    public int IcPoint { get; set; }
    public HashSet<string> EndedSideStories { get; set; } = new HashSet<string>();
}

public sealed partial class GameServer
{
    private const int StagePoints = 10;

    // next_type: the scene file's root attribute next_type, else "scene" while the stage has a next scene, else "liar"; for
    // "scene" the next row of t_sce_master becomes the user's scene. The reply's header is that next scene's (or this scene's
    // at the stage's end), with the stage's HP for a reinvestigation.
    private object EndScene(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string id = Get(form, "sce_master_id") == "" ? user.SceMasterId : form["sce_master_id"], next = NextScene(id);
        string type = (string)ScenarioFile(id)?.Attribute("next_type") ?? (next != null && next.StartsWith(id.Substring(0, 8)) ? "scene" : "liar");
        if (type == "scene") user.SceMasterId = next;
        Dictionary<string, object> reply = Scenario(type == "scene" ? next : id, "", Points(user, HpState(user)));
        reply["next_type"] = type;
        reply["consumed_suspect_hp"] = Get(Stage(id), "consumed_hp");
        return reply;
    }

    // The stage is cleared (once): its points, the next stage of t_sce_stage unlocked, the next scene the user's; the liar is found
    // unless the stage's accusation was wrong (the client sends nothing of its doubts or choices): then the stage is failed, not
    // cleared, and the user stays in it.
    private object EndStage(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string id = form["sce_master_id"], stage = id.Substring(0, 8);
        bool right, failed = user.Accusations.TryGetValue(stage, out right) && !right, done = failed || user.ClearedStages.Contains(stage);
        List<Dictionary<string, string>> stages = Table("t_sce_stage");
        var unlocked = done ? new List<Dictionary<string, string>>()
            : stages.SkipWhile(r => r["sce_stage_id"] != stage).Skip(1).Take(1).ToList();
        Dictionary<string, object> reward = done ? new Dictionary<string, object>() : StageReward(user, stage);
        if (!done) user.ClearedStages.Add(stage);
        if (!failed) user.SceMasterId = NextScene(id) ?? user.SceMasterId;
        Dictionary<string, object> reply = Points(user, HpState(user));
        reply["liar_result"] = failed ? "N" : "Y";
        reply["retry_to_liar"] = "N";
        reply["consumed_return_hp"] = Get(Stage(id), "consumed_hp");
        reply["liberation_stage_cnt"] = unlocked.Count;
        reply["liberation_stage"] = unlocked.Select(r => new { sce_stage_id = r["sce_stage_id"], thumbnail = r["thumbnail"] }).ToList();
        return reply.Concat(reward).ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    // A stage's first clear gives the item sale of its t_sce_sub_attribute stage_clear row, which the reply names with the
    // user's count of that item before and after.
    private Dictionary<string, object> StageReward(UserState user, string stage)
    {
        Dictionary<string, string> row = Table("t_sce_sub_attribute").FirstOrDefault(r => r["sce_stage_id"] == stage && r["view_type"] == "stage_clear");
        if (row == null) return new Dictionary<string, object>();
        Dictionary<string, string> sale = Table("t_items").First(r => r["sale_id"] == row["sale_id"]);
        int have = Give(user, sale["item_id"], int.Parse(sale["cnt"]));
        return new Dictionary<string, object> { { "sce_sub_attribute_idx", row["idx"] }, { "sce_sub_attribute_prev_cnt", have }, { "sce_sub_attribute_cur_cnt", have + int.Parse(sale["cnt"]) } };
    }

    // A side story's first end gives its IC points (data/sidelist.xml icpt); the mission type is the user's scene's:
    // MISSION_FLAG1 where data/missions.xml has its mission, else MISSION_FLAG0 (by number).
    private object EndSideScene(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string id = form["sce_master_id"];
        int before = user.IcPoint;
        if (user.EndedSideStories.Add(id)) user.IcPoint += Rows("sidelist.xml").First(r => r["sce_master_id"] == id)["icpt"].ToInt();
        bool mission = Rows("missions.xml").Any(r => r["sce_master_id"] == user.SceMasterId);
        return new Dictionary<string, object>(HpState(user))
        {
            { "icpt_before", before }, { "icpt_after", user.IcPoint }, { "mission_type", (mission ? StoryMissionType.MISSION_FLAG1 : StoryMissionType.MISSION_FLAG0).ToString("d") },
        };
    }

    // The row after id in t_sce_master (none after the last), side stories (sce_type "S") left out.
    private string NextScene(string id)
    {
        return Table("t_sce_master").Where(r => r["sce_type"] != "S").Select(r => r["sce_master_id"]).SkipWhile(s => s != id).Skip(1).FirstOrDefault();
    }

    // Points: StagePoints a cleared stage; the level: one more a cleared stage.
    private Dictionary<string, object> Points(UserState user, Dictionary<string, object> reply)
    {
        user.Level = 1 + user.ClearedStages.Count;
        reply["pt"] = StagePoints * user.ClearedStages.Count;
        reply["level"] = user.Level;
        return reply;
    }

    private Dictionary<string, string> Stage(string id)
    {
        return Table("t_sce_stage").FirstOrDefault(r => id.StartsWith(r["sce_stage_id"])) ?? new Dictionary<string, string>();
    }
}
