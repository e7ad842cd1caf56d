// Stand-in for the game server's bookmark (siori) answers: setSiori keeps the user's place in the current scene (its
// row and the choices taken) for one bookmark item, getSioriList lists the kept bookmarks, getSiori serves the scene of
// bookmark siori_no with its place (siori_temp_info), or without siori_no the current scene.
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    private object SetSiori(Dictionary<string, string> form)
    {
        UserState user = User(form);
        int have;
        user.Items.TryGetValue(form["siori_item_id"], out have);
        if (have < 1) throw new ServerError(400, "しおりがありません。");
        user.Items[form["siori_item_id"]] = have - 1;
        user.Sioris.Add(new Dictionary<string, string> { { "siori_no", (user.Sioris.Count + 1).ToString() }, { "sce_master_id", user.SceMasterId },
            { "scene_title", Get(Scene(user.SceMasterId), "scene_title") }, { "siori_idx", Get(form, "siori_idx") },
            { "siori_selection_info", Get(form, "siori_selection_info") }, { "siori_selection_link", Get(form, "siori_selection_link") } });
        return ItemList(user);
    }

    private object GetSiori(Dictionary<string, string> form)
    {
        UserState user = User(form);
        Dictionary<string, string> siori = user.Sioris.FirstOrDefault(s => s["siori_no"] == Get(form, "siori_no"));
        string id = siori == null ? user.SceMasterId : siori["sce_master_id"];
        Dictionary<string, object> reply = Scenario(id, id, HpState(user));
        if (siori != null) reply["siori_temp_info"] = new[] { siori };
        return reply;
    }
}
