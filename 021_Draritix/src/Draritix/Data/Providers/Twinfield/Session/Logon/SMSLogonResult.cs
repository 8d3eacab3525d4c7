namespace Draritix.Data.Providers.Twinfield.Session.Logon;

/// <summary>
/// Ok is 0, the default value; Invalid, TimeOut and Disabled follow implicitly as 1, 2 and 3.
/// </summary>
public enum SMSLogonResult
{
    /// <summary>
    /// SMS logon is succesfull. User can logon.
    /// </summary>
    Ok = 0,

    /// <summary>
    /// Invalid code is entered.
    /// </summary>
    Invalid,

    /// <summary>
    /// Code has expired. New code will be sent.
    /// </summary>
    TimeOut,

    /// <summary>
    /// Code has been entered to often, account is disabled for sms logon.
    /// </summary>
    Disabled
}
