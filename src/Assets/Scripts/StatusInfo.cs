/*
 * Player status values with two purchase-date checks: LastPurchaseDate counts as history when it
 * parses with the invariant culture, and as today's purchase when its date part also equals the
 * local DateTime.Today.
 */
using System;
using System.Globalization;

public class StatusInfo
{
    public int HP;
    public int Coin;
    public int KitaPoint;
    public int IcPoint;
    public int Level;
    public string NextHPRecoveryDateTime = string.Empty;
    public string FullHPRecoveryDateTime = string.Empty;
    public string LastPurchaseDate = string.Empty;

    public bool isHavepurchaseHistory
    {
        get { DateTime date; return DateTime.TryParse(this.LastPurchaseDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date); }
    }

    public bool isHavePurchaseHistoryToday
    {
        get { DateTime date; return DateTime.TryParse(this.LastPurchaseDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) && date.Date == DateTime.Today; }
    }
}
