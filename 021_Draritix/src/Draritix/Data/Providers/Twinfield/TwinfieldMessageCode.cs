namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Recognized message types.
/// </summary>
public enum TwinfieldMessageCode
{
    /// <summary>
    /// Internal server error, please contact support.
    /// </summary>
    UnexpectedException = 100,

    /// <summary>
    /// Missingd session header.
    /// </summary>
    SessionHeaderMissing,

    /// <summary>
    /// No valid access. Perhaps ip blocking?
    /// </summary>
    AccessDenied,

    /// <summary>
    /// Session expired.
    /// </summary>
    SessionExpired,

    /// <summary>
    /// Logon user is deleted.
    /// </summary>
    LogonDeleted,

    /// <summary>
    /// Logon user is disabled.
    /// </summary>
    LogonDisabled,

    /// <summary>
    /// Organization is inactive.
    /// </summary>
    OrganizationInactive,

    /// <summary>
    /// Sending SMS failed.
    /// </summary>
    SmsSendFailed,

    /// <summary>
    /// Invalid cluster number.
    /// </summary>
    InvalidCluster,

    /// <summary>
    /// No company was specified.
    /// </summary>
    NoCompany,

    /// <summary>
    /// Server did not return a valid logon.
    /// </summary>
    ServerNoLogon,

    /// <summary>
    /// Token is invalid.
    /// </summary>
    TokenInvalid = 354,

    /// <summary>
    /// Access denied, company parameter required.
    /// </summary>
    AccessDeniedCompanyRequired = 359
}
