// Stand-in for the game server's answer to a tutorial's clear: the reward of the tutorial's t_tutorial_master row (hp, free
// coins, cnt of item_id) given to the user, with the new HP, coins and items. The tutorial counts as done only once the
// client sends it through /apiMy/endTutorial.
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    private object ClearTutorialStep(Dictionary<string, string> form)
    {
        UserState user = User(form);
        Dictionary<string, string> row = Table("t_tutorial_master").FirstOrDefault(r => r["tutorial_master_id"] == form["tutorial_master_id"]);
        if (row == null) throw new ServerError(404, "No such tutorial");
        HpState(user);
        user.Hp += int.Parse(row["hp"]);
        user.FreeCoin += int.Parse(row["free_coin"]);
        if (row["free_coin"] != "0") Record(user, int.Parse(row["free_coin"]));
        if (row["item_id"] != "") Give(user, row["item_id"], int.Parse(row["cnt"]));
        return HpState(user).Concat(ItemList(user)).ToDictionary(kv => kv.Key, kv => kv.Value);
    }
}
