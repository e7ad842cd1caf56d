public class LoginbonusInfo
{
    public string BonusId = string.Empty;
    public string Content = string.Empty;
    public string Thumbnail = string.Empty;
    public float Daydiff;
    public int DaysCount;
    public int ItemsCount;
    public int ItemsCountBefore;
    public bool IsComplete;

    public int DayLeftCount { get { return (int)this.Daydiff; } }

    // a bonus given at this login that is not shown yet
    public bool IsLoginBonus { get { return !string.IsNullOrEmpty(this.BonusId); } }

    public void completeLoginBonus()
    {
        this.BonusId = string.Empty;
    }
}
