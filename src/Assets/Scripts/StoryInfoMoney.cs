/*
 * Adds to a story a no-map status parsed from a server string.
 */
using System;

public class StoryInfoMoney : StoryInfo
{
    public enum MoneyNoMapStatus
    {
        None,
        DobonPoint,
    }

    public MoneyNoMapStatus NoMapStatus { get; private set; }

    // sce_status: the name or number of a MoneyNoMapStatus
    public void setNoMapStatusData(string sceStatus)
    {
        MoneyNoMapStatus value;
        // Case is ignored; null or unknown text gives None.
        this.NoMapStatus = Enum.TryParse(sceStatus, true, out value) ? value : MoneyNoMapStatus.None;
    }
}
