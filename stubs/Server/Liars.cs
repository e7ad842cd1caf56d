// Stand-in for the game server's liar selection (the doubt part of a detective stage): the suspects and statements of the
// user's stage from data/liars.xml (none for a stage not in it), and the accusation: right when it names the stage's liar
// and lying statement. It is kept for the stage's end (liar_result) and the stage's last scene, the solution, becomes the user's.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

public sealed partial class UserState
{
    // stage id -> whether its accusation was right
    public Dictionary<string, bool> Accusations { get; set; } = new Dictionary<string, bool>();
}

public sealed partial class GameServer
{
    private XElement LiarStage(string stage)
    {
        return XDocument.Load(Path.Combine(_contentFolder, "liars.xml")).Root.Elements("stage").FirstOrDefault(s => (string)s.Attribute("sce_stage_id") == stage);
    }

    // The user's stage (liar_id: the stage id), its suspects (liar_char) and their statements (liar_speech).
    private object GetLiarSelection(Dictionary<string, string> form)
    {
        string stage = User(form).SceMasterId.Substring(0, 8);
        List<Dictionary<string, string>> chars = Items(LiarStage(stage), "liar_char"), speeches = Items(LiarStage(stage), "liar_speech");
        return new Dictionary<string, object> { { "liar_id", stage }, { "liar_char_cnt", chars.Count }, { "liar_char", chars }, { "liar_speech_cnt", speeches.Count }, { "liar_speech", speeches } };
    }

    // The accusation of a statement (liar_result "1" right, "2" wrong) and the header of the solution scene.
    private object EndLiarSelection(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string stage = form["sce_stage_id"];
        XElement liar = LiarStage(stage);
        if (liar == null) throw new ServerError(404, "この事件には嘘つきがいません。");
        bool right = form["liar_char_no"] == (string)liar.Attribute("liar_char_no") && form["liar_speech_id"] == (string)liar.Attribute("liar_speech_id");
        user.Accusations[stage] = right;
        user.SceMasterId = Table("t_sce_master").Select(r => r["sce_master_id"]).Last(s => s.StartsWith(stage));
        int pt = StagePoints * user.ClearedStages.Count;
        return Header(user.SceMasterId, new Dictionary<string, object> { { "liar_result", right ? "1" : "2" }, { "old_exp", pt }, { "exp", pt }, { "u_sce_status", "0" } });
    }
}
