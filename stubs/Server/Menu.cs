// Stand-in for the game server's reinvestigation answers (the story menu's and the StoryResult page's): a stage's
// suspects from its scenario files (a suspect's record: its sce_master_id column, else the scene it is in), the
// reinvestigations left in the stage (first the stage's reinvestigation_limit of t_sce_stage; a loupe, item 20001, used
// through useARItem adds one; an unread record spends one, a read one is free), and the stage's next scene after the
// user's. A record or the next scene becomes the user's scene, which the client then loads by its stage id.
using System.Collections.Generic;
using System.Linq;

public sealed partial class UserState
{
    public Dictionary<string, int> ReinvestigationLimits { get; set; } = new Dictionary<string, int>();
    public List<string> ReinvestigationsRead { get; set; } = new List<string>();
}

public sealed partial class GameServer
{
    private const string Loupe = "20001";

    private object GetReinvestigationInfo(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string stage = StageOf(user, form);
        List<string> scenes = Table("t_sce_master").Select(r => r["sce_master_id"]).Where(id => id.StartsWith(stage)).ToList();
        string next = scenes.FirstOrDefault(id => string.CompareOrdinal(id, user.SceMasterId) > 0) ?? scenes.LastOrDefault() ?? "";
        var suspects = scenes.SelectMany(id => Items(ScenarioFile(id), "suspect").Select(s => new { s, record = Get(s, "sce_master_id") == "" ? id : s["sce_master_id"] }))
            .Select(x => new Dictionary<string, object>
            {
                { "char_no", Get(x.s, "char_no") }, { "sce_master_id", x.record }, { "card_img", "" }, { "status", user.ReinvestigationsRead.Contains(x.record) ? "Y" : "N" },
                { "consume_hp", Get(Scene(x.record), "consumed_hp").ToInt() },
            }).ToList();
        return new Dictionary<string, object>
        {
            { "agent_img", "" }, { "agent_line", "容疑者は" + suspects.Count + "人。誰を調べ直しますか？" }, { "limit", Limit(user, stage) },
            { "reinvestigation_read_cnt", suspects.Count(s => (string)s["status"] == "Y") },
            { "next_sce_master_id", next }, { "next_consume_hp", Get(Scene(next), "consumed_hp").ToInt() }, { "suspect_cnt", suspects.Count }, { "suspect", suspects },
        }.Concat(HpState(user)).ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    // A suspect's record: an unread one spends one of the stage's reinvestigations (none left: refused) and is read.
    private object EndReinvestigation(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string id = form["sce_master_id"], stage = id.Substring(0, 8);
        if (!user.ReinvestigationsRead.Contains(id))
        {
            if (Limit(user, stage) <= 0) throw new ServerError(400, "再捜査できる回数がありません。");
            user.ReinvestigationLimits[stage]--;
            user.ReinvestigationsRead.Add(id);
        }
        return MoveToScene(user, id);
    }

    // The scene the client goes on to (a record, or the stage's next scene) becomes the user's; the reply is its header.
    private object MoveToScene(UserState user, string id)
    {
        if (Scene(id).Count == 0) throw new ServerError(404, "No such scene");
        user.SceMasterId = id;
        return Scenario(id, "", Points(user, HpState(user)));
    }

    // cnt loupes become cnt more reinvestigations in the stage; too few loupes are refused.
    private object UseARItem(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string stage = StageOf(user, form);
        int cnt = int.Parse(form["cnt"]), have;
        user.Items.TryGetValue(Loupe, out have);
        if (have < cnt) throw new ServerError(400, "ルーペが足りません。");
        user.Items[Loupe] = have - cnt;
        user.ReinvestigationLimits[stage] = Limit(user, stage) + cnt;
        return new { item_id = Loupe, cnt = have - cnt, limit = user.ReinvestigationLimits[stage] };
    }

    // The form's sce_stage_id, or (none sent) the stage of the user's scene.
    private static string StageOf(UserState user, Dictionary<string, string> form)
    {
        string stage = Get(form, "sce_stage_id");
        return stage == "" ? user.SceMasterId.Substring(0, 8) : stage;
    }

    private int Limit(UserState user, string stage)
    {
        if (!user.ReinvestigationLimits.ContainsKey(stage)) user.ReinvestigationLimits[stage] = Get(Stage(stage), "reinvestigation_limit").ToInt();
        return user.ReinvestigationLimits[stage];
    }
}
