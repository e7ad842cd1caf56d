// Stand-in for the game server's scenario answers (getScenario, the test's getScenario, getSiori): the reply that
// csLoadStoryManager parses, built from the scene's file data/scenario/<sce_master_id>.xml (a test's: test_<stage_no>.xml)
// and from the user's state (HP and its recovery times, the current scene). A file is a <rows> of <row> elements with
// the row columns the scene uses (the others go out empty), its choices (<select>), suspects (<suspect>) and their
// master rows (<suspect_master>); the root's attributes add to the header (detect_id, suspect_id, ...), whose titles
// and end flags come from the master tables. A scene with no file has no rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

public sealed partial class GameServer
{
    private const string BlankStoryImage = "https://api.example/images/story_blank.png";

    // The image columns of a row (each but the heroine with its position column "_p"), then all the row columns.
    private static readonly string[] ImageColumns = new[] { "heroine", "btn1" }.Concat(new[] { "ef_f:3", "ef_cg:4", "ef_bg:2", "bg:2", "img:7" }
        .SelectMany(s => Enumerable.Range(1, int.Parse(s.Split(':')[1])).Select(i => s.Split(':')[0] + i))).ToArray();
    private static readonly string[] RowColumns = ("idx small_id page action_id link content mouth_frame animation sound bgm vib u_char_no u_char_no2 "
        + "u_img_no controller cam frame frame_position fontsize priority alpha translate dof shader").Split(' ')
        .Concat(ImageColumns).Concat(ImageColumns.Skip(1).Select(c => c + "_p")).ToArray();

    // The scene asked for: a scene id as it is; a stage id (detect's stage_id): the user's current scene when it is in
    // that stage (retry "Y": the stage's first scene); none: the current scene. Its HP is spent; a scene of t_sce_master
    // but a side story (sce_type "S") becomes the current one.
    private object GetScenario(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string id = form.ContainsKey("sce_master_id") ? form["sce_master_id"] : form["stage_id"];
        if (id.Length < 14)
            id = id == "" || (user.SceMasterId.StartsWith(id) && Get(form, "retry") != "Y") ? user.SceMasterId
                : Table("t_sce_master").Select(r => r["sce_master_id"]).FirstOrDefault(s => s.StartsWith(id)) ?? id;
        Dictionary<string, object> reply = Scenario(id, id, SpendHp(user, Get(Scene(id), "consumed_hp").ToInt()));
        if (Scene(id).Count > 0 && Scene(id)["sce_type"] != "S") user.SceMasterId = id;
        return reply;
    }

    // HP as HpState computes it; short of the scene's HP, an error. Spending from full (or above it) starts the recovery.
    private Dictionary<string, object> SpendHp(UserState user, int spend)
    {
        HpState(user);
        if (user.Hp < spend) throw new ServerError(400, "HPが足りません。");
        if (user.Hp >= UserState.MaxHp) user.HpTime = DateTime.Now;
        user.Hp -= spend;
        return HpState(user);
    }

    private Dictionary<string, string> Scene(string id)
    {
        return Table("t_sce_master").FirstOrDefault(r => r["sce_master_id"] == id) ?? new Dictionary<string, string>();
    }

    private static List<Dictionary<string, string>> Items(XElement root, string name)
    {
        return root == null ? new List<Dictionary<string, string>>() : root.Elements(name).Select(r => r.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value)).ToList();
    }

    private XElement ScenarioFile(string file)
    {
        string path = Path.Combine(_contentFolder, "scenario", file + ".xml");
        return File.Exists(path) ? XDocument.Load(path).Root : null;
    }

    // The reply for scene id from the scenario file: header, suspects, choices, rows, the images to download before
    // playing (pres_sce_img) and those of the stage's next scene (next_sce_img).
    private Dictionary<string, object> Scenario(string id, string file, Dictionary<string, object> reply)
    {
        XElement root = ScenarioFile(file);
        Header(id, reply)["first_bad_end"] = "0";
        foreach (XAttribute a in root == null ? new XAttribute[0] : root.Attributes()) reply[a.Name.LocalName] = a.Value;
        List<Dictionary<string, string>> rows = Items(root, "row").Select(r => RowColumns.ToDictionary(c => c, c => Get(r, c))).ToList();
        List<Dictionary<string, string>> suspects = Items(root, "suspect"), masters = Items(root, "suspect_master"), selects = Items(root, "select");
        string next = NextScene(id) is string n && n.StartsWith(id.Substring(0, Math.Min(8, id.Length))) ? n : null;
        List<Dictionary<string, object>> images = Images(rows, "pres_sce_img"), nextImages = next == null ? new List<Dictionary<string, object>>() : Images(Items(ScenarioFile(next), "row"), "next_sce_img");
        return reply.Concat(new Dictionary<string, object>
        {
            { "suspect_cnt", suspects.Count }, { "suspect", suspects }, { "suspect_master_cnt", masters.Count }, { "suspect_master", masters },
            { "siori_temp_info", new object[0] }, { "select_cnt", selects.Count }, { "selects", selects }, { "selected_cnt", 0 }, { "selecteds", new object[0] },
            { "scenario_cnt", rows.Count }, { "scenarios", rows }, { "pres_sce_img_cnt", images.Count }, { "pres_sce_img", images },
            { "next_sce_img_cnt", nextImages.Count }, { "next_sce_img", nextImages },
        }).ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    // The header of scene id: its titles, end flags and HP (t_sce_master), its stage's and route's titles.
    private Dictionary<string, object> Header(string id, Dictionary<string, object> reply)
    {
        Dictionary<string, string> scene = Scene(id), stage = Stage(id);
        Dictionary<string, string> route = Table("t_sce_route").FirstOrDefault(r => id.StartsWith(r["sce_route_id"])) ?? new Dictionary<string, string>();
        reply["sce_master_id"] = id;
        foreach (string c in "scene_title scene_sub_title scene_ed_flag stage_ed_flag route_ed_flag ed_type consumed_hp".Split(' ')) reply[c] = Get(scene, c);
        foreach (string c in "stage_title stage_sub_title".Split(' ')) reply[c] = Get(stage, c);
        foreach (string c in "route_title route_sub_title".Split(' ')) reply[c] = Get(route, c);
        return reply;
    }

    // Each file the rows' images name in t_imgs / t_bgs / t_efs / t_btns ("I:key:..." or "key:..."; "NONE" hides), once,
    // in the folder IMG / BG / EF / BTN; all are the same blank picture.
    private List<Dictionary<string, object>> Images(List<Dictionary<string, string>> rows, string prefix)
    {
        var tables = new[] { "BG:t_bgs", "EF:t_efs", "BTN:t_btns", "IMG:t_imgs" }.ToDictionary(s => s.Split(':')[0], s => Table(s.Split(':')[1]));
        var files = new List<Tuple<string, string>>();
        foreach (Dictionary<string, string> row in rows)
            foreach (string column in ImageColumns.Where(c => Get(row, c) != "" && Get(row, c) != "NONE"))
            {
                string[] parts = row[column].Split(':');
                string folder = tables.Keys.FirstOrDefault(k => column.StartsWith(k.ToLowerInvariant().Substring(0, 2))) ?? "IMG";
                Dictionary<string, string> master = tables[folder].FirstOrDefault(r => r["name"] == parts[parts[0] == "I" ? 1 : 0]) ?? new Dictionary<string, string>();
                foreach (string name in new[] { Get(master, "img"), Get(master, "rear_img"), Get(master, "front_img") }.Where(n => n != ""))
                    if (!files.Contains(Tuple.Create(folder, name))) files.Add(Tuple.Create(folder, name));
            }
        return files.Select(f => new Dictionary<string, object>
        {
            { prefix + "_url", BlankStoryImage }, { prefix + "_ver", 1 }, { prefix + "_name", f.Item2 }, { prefix + "_path", f.Item1 }, { prefix + "_type", "png" },
        }).ToList();
    }
}
