// Stand-in for the game server's age check (purchase limit for minors): the age and the purchase limit from the birth month.
using System;
using System.Collections.Generic;
using System.Globalization;

public sealed partial class GameServer
{
    // The age today from the birth month "yyyyMM01", and the limit of purchases in yen: 5000 under 16, 10000 from 16 to
    // 19, none (0) from 20. A birth month that is no date or not yet past is refused.
    private object SetAge(Dictionary<string, string> form)
    {
        User(form);
        DateTime birth, today = DateTime.Today;
        if (!DateTime.TryParseExact(form["birth_year"], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth) || birth > today)
            throw new ServerError(400, "生年月が正しくありません。");
        int age = today.Year - birth.Year - (birth.AddYears(today.Year - birth.Year) > today ? 1 : 0);
        return new { age = age.ToString(), paypossible = age < 16 ? 5000 : age < 20 ? 10000 : 0 };
    }
}
