namespace Draritix.Data.Providers.Twinfield.Session.Logon;

/// <summary>
/// Ok is 0, so a default-initialized result reads as success; later members number 1 to 4 in order.
/// </summary>
public enum ChangePasswordResult
{
    /// <summary>
    /// Password is succesfully changed.
    /// </summary>
    Ok = 0,

    /// <summary>
    /// Password is invalid
    /// </summary>
    Invalid,

    /// <summary>
    /// New password equal to old password
    /// </summary>
    NotDifferent,

    /// <summary>
    /// Password is not securely enough.
    /// </summary>
    NotSecure,

    /// <summary>
    /// Account is disabled for changing password.
    /// </summary>
    Disabled
}
