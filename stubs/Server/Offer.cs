// Stand-in for the game server's age check (purchase limit for minors): the age and the purchase limit from the birth month.
using System;
using System.Collections.Generic;
using System.Globalization;

public sealed partial class UserState
{
    // The birth month "yyyyMM01" registered through setAge (null while none is).
    public string BirthMonth { get; set; }
}

public sealed partial class GameServer
{
    // The birth month is kept; a birth month that is no date or not yet past is refused.
    private object SetAge(Dictionary<string, string> form)
    {
        UserState user = User(form);
        DateTime birth;
        if (!DateTime.TryParseExact(form["birth_year"], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birth) || birth > DateTime.Today)
            throw new ServerError(400, "生年月が正しくありません。");
        user.BirthMonth = form["birth_year"];
        return Age(user);
    }

    // The age today from the user's birth month, and the limit of purchases in yen: 5000 under 16, 10000 from 16 to 19,
    // none (0) from 20; empty and 0 while no birth month is registered.
    private Dictionary<string, object> Age(UserState user)
    {
        if (user.BirthMonth == null) return new Dictionary<string, object> { { "age", "" }, { "paypossible", 0 } };
        DateTime birth = DateTime.ParseExact(user.BirthMonth, "yyyyMMdd", CultureInfo.InvariantCulture), today = DateTime.Today;
        int age = today.Year - birth.Year - (birth.AddYears(today.Year - birth.Year) > today ? 1 : 0);
        return new Dictionary<string, object> { { "age", age.ToString() }, { "paypossible", age < 16 ? 5000 : age < 20 ? 10000 : 0 } };
    }
}
