/// <summary>
/// Holds the player's account fields. The device id is read fresh on each access. Clearing resets
/// only the id, nickname and password, and leaves names, age and limits as they were.
/// </summary>
public class UserInfo
{
    public string UserID = string.Empty;
    public string NickName = string.Empty;
    public string LoginPW = string.Empty;
    public string Age = string.Empty;
    public string RegistName = string.Empty;
    public string FirstName = string.Empty;
    public string LastName = string.Empty;
    public int PayPossibleLimit;
    public bool IsFirstTimePlay;

    public string Uuid { get { return Extras.GetUniqueID(); } }

    public bool IsInvalidUserId()
    {
        return string.IsNullOrEmpty(this.UserID);
    }

    public void SetUserName(string firstName, string lastName)
    {
        this.FirstName = firstName;
        this.LastName = lastName;
        // Storing the names also marks the registration flag with "Y".
        this.RegistName = "Y";
    }

    // the code the player types on the new device
    public string GetMoveDeviceUserId()
    {
        return this.UserID;
    }

    public void ClearUserInfo()
    {
        this.UserID = string.Empty;
        this.NickName = string.Empty;
        this.LoginPW = string.Empty;
    }
}
