// Stand-in for the game server's answers to the story menu: the reinvestigation information of a stage (its suspects from
// the stage's scenario files, each unread, with the HP of its scene; the reinvestigations left: the user's loupes, item 20001), with the user's HP.
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    private object GetReinvestigationInfo(Dictionary<string, string> form)
    {
        string stage = form["sce_stage_id"];
        UserState user = User(form);
        int loupes;
        user.Items.TryGetValue("20001", out loupes);
        var suspects = Table("t_sce_master").Select(r => r["sce_master_id"]).Where(id => id.StartsWith(stage))
            .SelectMany(id => Items(ScenarioFile(id), "suspect").Select(s => new Dictionary<string, object>
            {
                { "char_no", Get(s, "char_no") }, { "sce_master_id", id }, { "card_img", "" }, { "status", "N" }, { "consume_hp", Get(Scene(id), "consumed_hp").ToInt() },
            })).ToList();
        return new Dictionary<string, object>
        {
            { "agent_img", "" }, { "agent_line", "容疑者は" + suspects.Count + "人。誰を調べ直しますか？" }, { "limit", loupes }, { "reinvestigation_read_cnt", 0 },
            { "next_sce_master_id", "" }, { "next_consume_hp", 0 }, { "suspect_cnt", suspects.Count }, { "suspect", suspects },
        }.Concat(HpState(user)).ToDictionary(kv => kv.Key, kv => kv.Value);
    }
}
