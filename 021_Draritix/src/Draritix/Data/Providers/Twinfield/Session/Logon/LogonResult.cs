namespace Draritix.Data.Providers.Twinfield.Session.Logon;

/// <summary>
/// Ok is 0, so a default-initialized result reads as success. Later members number implicitly from
/// 1 (Blocked) to 9 (TokenInvalid), so inserting or reordering members shifts every value after it.
/// </summary>
public enum LogonResult
{
    /// <summary>
    /// Login succesful
    /// </summary>
    Ok = 0,

    /// <summary>
    /// Too many logon attempts, account is blocked
    /// </summary>
    Blocked,

    /// <summary>
    /// IP is untrusted
    /// </summary>
    Untrusted,

    /// <summary>
    /// Username, password or client contains invalid syntax.
    /// </summary>
    Invalid,

    /// <summary>
    /// User is deleted
    /// </summary>
    Deleted,

    /// <summary>
    /// User account is disabled.
    /// </summary>
    Disabled,

    /// <summary>
    /// User account has status inactive
    /// </summary>
    OrganisationInactive,

    /// <summary>
    /// Client is invalid
    /// </summary>
    ClientInvalid,

    /// <summary>
    /// Session initialization failed
    /// </summary>
    Failed,

    /// <summary>
    /// Access token has expired or is invalid.
    /// </summary>
    TokenInvalid
}
