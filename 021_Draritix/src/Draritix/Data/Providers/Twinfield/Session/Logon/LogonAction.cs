namespace Draritix.Data.Providers.Twinfield.Session.Logon;

/// <summary>
/// None is 0, the default value; SMSLogon is 1 and ChangePassword is 2.
/// </summary>
public enum LogonAction
{
    /// <summary>
    /// No further action. User can logon.
    /// </summary>
    None = 0,

    /// <summary>
    /// SMS logon is required.
    /// </summary>
    SMSLogon,

    /// <summary>
    /// Password must be changed. User can't log on by using the service.
    /// </summary>
    ChangePassword
}
