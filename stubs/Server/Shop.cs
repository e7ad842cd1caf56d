// Stand-in for the game server's shop and payment answers: items and packages bought with coins (free coins first), a coin
// pack credited for a receipt the store has paid, and the record of the user's coin gains and spends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

// A gain (> 0) or a spend (< 0) of the user's coins, and when.
public sealed class CoinRecord
{
    public int Coin { get; set; }
    public DateTime Time { get; set; }
}

public sealed partial class GameServer
{
    // A sale of t_items or t_package for its coins: cnt times the sale's cnt of its item; with the user's coins and HP.
    private object BuySale(string table, Dictionary<string, string> form)
    {
        UserState user = User(form);
        Dictionary<string, string> sale = Table(table).FirstOrDefault(r => r["sale_id"] == form["sale_id"]);
        if (sale == null) throw new ServerError(404, "No such item");
        int cnt = int.Parse(form["cnt"]);
        Spend(user, cnt * int.Parse(sale["coin"]));
        Give(user, sale["item_id"], cnt * int.Parse(sale["cnt"]));
        return new Dictionary<string, object>(HpState(user)) { { "item_id", sale["item_id"] }, { "cnt", user.Items[sale["item_id"]] } };
    }

    // The coins of the pack (t_coins), for a receipt the store has paid and no one has credited yet; others are refused. The
    // reply: the user's coins (HpState).
    private object ChargeCoin(Dictionary<string, string> form)
    {
        UserState user = User(form);
        int cnt = int.Parse(Table("t_coins").First(r => r["coin_id"] == form["coin_id"])["cnt"]);
        if (!StoreBilling.Consume(form["receipt"])) throw new ServerError(9301, "購入を確認できませんでした。");
        user.Coin += cnt;
        Record(user, cnt);
        return HpState(user);
    }

    // The user's coin gains and spends, newest first; a record has one date, its time, answered under both date names the client reads.
    private object CoinRecords(Dictionary<string, string> form)
    {
        UserState user = User(form);
        var records = Enumerable.Reverse(user.CoinRecords).Select(r => new { coin = r.Coin.ToString(), date = r.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) })
            .Select(r => new { r.coin, registdate = r.date, deletedate = r.date }).ToList();
        return new { current_user_coin = user.Coin + user.FreeCoin, coin_record_cnt = records.Count, total_coin_record_cnt = records.Count, coin_record = records };
    }

    // Spends coins, free coins first; too few are refused (6001).
    private static void Spend(UserState user, int cnt)
    {
        if (cnt > user.Coin + user.FreeCoin) throw new ServerError(6001, "コインが足りません。");
        int free = Math.Min(cnt, user.FreeCoin);
        user.FreeCoin -= free;
        user.Coin -= cnt - free;
        Record(user, -cnt);
    }

    // Gives cnt of item id to the user; the count it had.
    private static int Give(UserState user, string id, int cnt)
    {
        int have;
        user.Items.TryGetValue(id, out have);
        user.Items[id] = have + cnt;
        return have;
    }

    // The user's items as the client reads them (item_cnt, items[]: item_id, cnt).
    private static Dictionary<string, object> ItemList(UserState user)
    {
        return new Dictionary<string, object> { { "item_cnt", user.Items.Count }, { "items", user.Items.Select(kv => new { item_id = kv.Key, cnt = kv.Value }) } };
    }

    private static void Record(UserState user, int coin)
    {
        user.CoinRecords.Add(new CoinRecord { Coin = coin, Time = DateTime.Now });
    }
}
