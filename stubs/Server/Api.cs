// Stand-in for the game server's API: the answers to the client's requests (request fields -> res_data), applying
// the plain rules the client expects and nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

public sealed class ServerState
{
    public int NextUserId { get; set; } = 100001;
    public Dictionary<string, UserState> Users { get; set; } = new Dictionary<string, UserState>();
    // device (_uuid) -> user id
    public Dictionary<string, string> Devices { get; set; } = new Dictionary<string, string>();
}

public sealed partial class UserState
{
    public string UserId { get; set; }
    public int Hp { get; set; } = MaxHp;
    // Below MaxHp, when the recovery of the next point started (set to the time HP falls below MaxHp).
    public DateTime HpTime { get; set; }
    public int Coin { get; set; }
    public int FreeCoin { get; set; }
    public string SceMasterId { get; set; }
    public List<string> FinishedTutorials { get; set; } = new List<string>();
    public string RegistName { get; set; } = "N";
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public int Level { get; set; } = 1;
    public Dictionary<string, int> Items { get; set; } = new Dictionary<string, int>();
    public int LoginBonusDays { get; set; }
    public string LoginBonusDate { get; set; }
    public string AuthCode { get; set; }
    public string AuthPass { get; set; }
    public string LastActiveLog { get; set; }
    public string PushToken { get; set; } = "";
    public List<string> TrackingTags { get; set; } = new List<string>();
    public List<string> ClearedStages { get; set; } = new List<string>();
    public List<CoinRecord> CoinRecords { get; set; } = new List<CoinRecord>();
    public List<Dictionary<string, string>> Sioris { get; set; } = new List<Dictionary<string, string>>();

    public const int MaxHp = 5;
}

public sealed partial class GameServer
{
    private Dictionary<string, Func<Dictionary<string, string>, object>> Handlers()
    {
        return new Dictionary<string, Func<Dictionary<string, string>, object>>
        {
            { "/apiResource/lastVersion", f => new { last_resource_res_id = ResourceId } },
            { "/apiResource/lastResId", f => new { last_resource_res_id = ResourceId } },
            { "/apiResource/lastResource", LastResource },
            { "/apiResource/lastFiles", LastFiles },
            { "/apiUser/loginWithoutId", LoginWithoutId },
            { "/apiUser/setActiveLog", f => { User(f).LastActiveLog = f["active_type"]; return null; } },
            { "/apiTracking/doTrack", f => { User(f).TrackingTags.Add(f["tag"]); return null; } },
            { PushAddUser, PushAddUserToken },
            { "/apiMy/endTutorial", EndTutorial },
            { "/apiTutorial/clearActionEachTutorialStep", ClearTutorialStep },
            { "/apiMy/getUserState", GetUserState },
            { "/apiNotice/getNotice", f => { var notices = Rows("notices.xml"); return new { notice_list_cnt = notices.Count, notice_list = notices }; } },
            { "/apiHelp/getQuestionAndAnswerList", f => { var qa = Rows("help.xml"); return new { qa_list_cnt = qa.Count, qa_list = qa }; } },
            { "/apiMy/registMoveDevice", f => { UserState u = User(f); u.AuthCode = f["auth_code"]; u.AuthPass = f["auth_pass"]; return null; } },
            { "/apiUser/tryMoveDevice", TryMoveDevice },
            { "/apiMy/registUserName", RegistUserName },
            { "/apiScenario/getScenario", GetScenario },
            { "/apiTest/getScenario", f => Scenario("", "test_" + f["stage_no"], HpState(User(f))) },
            { "/apiScenario/getSiori", GetSiori },
            { "/apiScenario/setSiori", SetSiori },
            { "/apiScenario/getSioriList", f => new { siori_cnt = User(f).Sioris.Count, siori_list = User(f).Sioris } },
            { "/apiMy/shareCharge", ShareCharge },
            { "/apiScenario/doOverAgain", DoOverAgain },
            { "/apiMission/getUserMission", GetUserMission },
            { "/apiMy/getMapUserState", GetMapUserState },
            { "/apiScenario/getSideStoryList", f => { var list = Rows("sidelist.xml"); return new { sidelist_cnt = list.Count, sidelist = list }; } },
            { "/apiMy/getUserHp", f => HpState(User(f)) },
            { "/apiShop/buyDirectItem", BuyDirectItem },
            { "/apiPayment/setAge", SetAge },
            { "/apiShop/buyGeneralItem", f => BuySale("t_items", f) },
            { "/apiShop/buyPackageItem", f => BuySale("t_package", f) },
            { "/apiPayment/chargeCoin", ChargeCoin },
            { "/apiPayment/coinRecord", CoinRecords },
            { "/apiWebView/inquiry", Inquiry },
            { "/apiTest/getRow", TestGetRow },
            { "/apiScenario/endScene", EndScene },
            { "/apiScenario/endRoute", EndScene },
            { "/apiScenario/endStage", EndStage },
            { "/apiScenario/endSideScene", EndSideScene },
            { "/apiReinvestigation/getReinvestigationInfo", GetReinvestigationInfo },
            { "/apiLiar/getLiarSelection", GetLiarSelection },
            { "/apiLiar/endLiarSelection", EndLiarSelection },
            { "/apiReinvestigation/endReinvestigation", EndReinvestigation },
            { "/apiReinvestigation/endReinvestigationStage", f => MoveToScene(User(f), f["sce_master_id"]) },
            { "/apiShop/useARItem", UseARItem },
        };
    }

    // The push server's: the device token of the user (an empty one is refused).
    private const string PushAddUser = "/apiPush/addUser";
    private object PushAddUserToken(Dictionary<string, string> form)
    {
        if (form["token"] == "") throw new ServerError(400, "No token");
        User(form).PushToken = form["token"];
        return null;
    }

    // The files to download: each XML table under data/resources, encrypted as the game's .zxt text, and the images
    // (.zmg) as they are.
    private Dictionary<string, byte[]> ResourceFiles()
    {
        string root = Path.Combine(_contentFolder, "resources");
        return Directory.GetFiles(root, "*.*", SearchOption.AllDirectories).OrderBy(p => p, StringComparer.Ordinal).ToDictionary(
            p => (p.EndsWith(".xml") ? Path.ChangeExtension(Path.GetRelativePath(root, p), ".zxt") : Path.GetRelativePath(root, p)).Replace('\\', '/'),
            p => p.EndsWith(".xml") ? System.Text.Encoding.UTF8.GetBytes(csFileManager.EncriptString(File.ReadAllText(p))) : File.ReadAllBytes(p));
    }

    private object LastResource(Dictionary<string, string> form)
    {
        var files = ResourceFiles().Select(kv => new { name = kv.Key, hash = Convert.ToHexString(MD5.HashData(kv.Value)).ToLowerInvariant(), size = kv.Value.Length }).ToList();
        return new { file_cnt = files.Count, files };
    }

    private object LastFiles(Dictionary<string, string> form)
    {
        byte[] data;
        if (!ResourceFiles().TryGetValue(form["name"], out data)) throw new ServerError(404, "No such file");
        return new { name = form["name"], data = Convert.ToBase64String(data) };
    }

    // The account of this device (_uuid), else a new one starting at the first scene of the master table.
    private object LoginWithoutId(Dictionary<string, string> form)
    {
        string id;
        bool isNew = !_state.Devices.TryGetValue(form["_uuid"], out id);
        UserState user = isNew ? new UserState { UserId = (_state.NextUserId++).ToString(), SceMasterId = Table("t_sce_master")[0]["sce_master_id"],
            FreeCoin = int.Parse(Rows("settings.xml")[0]["start_free_coin"]) } : _state.Users[id];
        if (isNew) Record(user, user.FreeCoin);
        _state.Users[user.UserId] = user;
        _state.Devices[form["_uuid"]] = user.UserId;
        return new { user_id = user.UserId, new_id = isNew ? "Y" : "N", unread_flag = "N", push_status = "1", last_purchase_date = "" };
    }

    // Device transfer: the account whose registered code and (encrypted) password match moves to this device (_uuid).
    private object TryMoveDevice(Dictionary<string, string> form)
    {
        UserState user = _state.Users.Values.FirstOrDefault(u => u.AuthCode == form["auth_code"] && u.AuthPass == form["auth_pass"]);
        if (user == null) throw new ServerError(9301, "引き継ぎIDまたはパスワードが違います。");
        _state.Devices[form["_uuid"]] = user.UserId;
        return null;
    }

    // The tutorials the client finished while offline ("id:id:...").
    private object EndTutorial(Dictionary<string, string> form)
    {
        UserState user = User(form);
        foreach (string id in form["tutorial_master_ids"].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            if (!user.FinishedTutorials.Contains(id)) user.FinishedTutorials.Add(id);
        return new { tutorial_master_ids = form["tutorial_master_ids"] };
    }

    // The player's name: kept, and the name counts as registered.
    private object RegistUserName(Dictionary<string, string> form)
    {
        UserState user = User(form);
        user.FirstName = form["first_name"];
        user.LastName = form["last_name"];
        user.RegistName = "Y";
        return new { first_name = user.FirstName, last_name = user.LastName };
    }

    // The map's state: the cleared stages ("id:id:...") and the story groups, the stages of the user's route.
    private object GetMapUserState(Dictionary<string, string> form)
    {
        UserState user = User(form);
        string route = Table("t_sce_route").First(r => user.SceMasterId.StartsWith(r["sce_route_id"]))["sce_route_id"];
        var groups = Table("t_sce_stage").Where(r => r["sce_stage_id"].StartsWith(route + "_")).Select(r => new { group_id = r["sce_stage_id"], title = r["stage_title"] }).ToList();
        return new { good_stage_ids = string.Join(":", user.ClearedStages), group_cnt = groups.Count, group_list = groups };
    }

    private object GetUserState(Dictionary<string, string> form)
    {
        UserState user = User(form);
        Dictionary<string, object> bonus = LoginBonus(user);
        List<string> unfinished = Table("t_tutorial_master").Select(r => r["tutorial_master_id"]).Where(id => !user.FinishedTutorials.Contains(id)).ToList();
        return Header(user.SceMasterId, new Dictionary<string, object>
        {
            { "user_id", user.UserId },
            { "unfinished_tutorial_cnt", unfinished.Count }, { "unfinished_tutorial", string.Join(":", unfinished) },
            { "regist_name", user.RegistName }, { "first_name", user.FirstName }, { "last_name", user.LastName },
            { "scene_thumbnail", Get(Scene(user.SceMasterId), "thumbnail") }, { "scene_thumbnail_url", "" }, { "scene_thumbnail_ver", 0 },
        }).Concat(bonus).Concat(Age(user)).Concat(ItemList(user)).Concat(Points(user, HpState(user))).ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    // HP recovers one point per KeyItems detect_hp_period seconds from HpTime, up to MaxHp. The answer: coins, HP, the next
    // recovery and the full recovery ("yyyy-MM-dd HH:mm:ss", empty at MaxHp).
    private Dictionary<string, object> HpState(UserState user)
    {
        int period = int.Parse(Table("t_keyitems").First(r => r["a_strIdx"] == "detect_hp_period")["a_string"]);
        int points = Math.Min(UserState.MaxHp - user.Hp, (int)((DateTime.Now - user.HpTime).TotalSeconds / period));
        if (points > 0)
        {
            user.Hp += points;
            user.HpTime = user.HpTime.AddSeconds(points * period);
        }
        Func<int, string> after = n => user.Hp >= UserState.MaxHp ? "" : user.HpTime.AddSeconds(n * period).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        return new Dictionary<string, object>
        {
            { "coin", user.Coin.ToString() }, { "free_coin", user.FreeCoin.ToString() }, { "hp", user.Hp.ToString() },
            { "ticket_update_time", after(1) }, { "ticket_update_max_time", after(UserState.MaxHp - user.Hp) },
        };
    }

    // HP (item 10000) for a coin a point, free coins spent first.
    private object BuyDirectItem(Dictionary<string, string> form)
    {
        UserState user = User(form);
        int cnt = int.Parse(form["cnt"]);
        if (form["item_id"] != "10000") throw new ServerError(404, "No such item");
        HpState(user);
        Spend(user, cnt);
        user.Hp += cnt;
        return HpState(user);
    }

    // The first state of a day gives the next day's bonus of data/loginbonus.xml (free coins, or an item by its id),
    // starting over after the last day; later ones give none.
    private Dictionary<string, object> LoginBonus(UserState user)
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        if (user.LoginBonusDate == today) return new Dictionary<string, object> { { "loginbonus_bonus_id", "" }, { "loginbonus_complete", "N" } };
        List<Dictionary<string, string>> days = Rows("loginbonus.xml");
        Dictionary<string, string> day = days[user.LoginBonusDays % days.Count];
        user.LoginBonusDate = today;
        user.LoginBonusDays = user.LoginBonusDays % days.Count + 1;
        int cnt = int.Parse(day["cnt"]), before = day["item_id"] == "" ? user.FreeCoin : Give(user, day["item_id"], cnt), after = before + cnt;
        if (day["item_id"] == "") { user.FreeCoin = after; Record(user, cnt); }
        return new Dictionary<string, object>
        {
            { "loginbonus_bonus_id", day["bonus_id"] }, { "loginbonus_daydiff", days.Count - user.LoginBonusDays },
            { "loginbonus_dayscount", user.LoginBonusDays }, { "loginbonus_content", day["content"] },
            { "loginbonus_thumbnail", day["thumbnail"] }, { "loginbonus_complete", user.LoginBonusDays == days.Count ? "Y" : "N" },
            { "loginbonus_itemscount", after }, { "loginbonus_itemscount_before", before },
        };
    }

    private static string Get(Dictionary<string, string> row, string column)
    {
        string value;
        return row.TryGetValue(column, out value) ? value : "";
    }
}
