namespace Draritix.Basics;

/// <summary>
/// Defines several levels of authorization:
/// - Unavailable: no security level.
/// - Untrusted: no changes to configuration, network or project resources.
/// - Internal: changes to local configuration and project resources with static or hard-coded code; no local or network resource changes.
/// - Developer: changes to configuration and project resources with dynamic code; no local or network resource changes.
/// </summary>
public enum SecurityLevel
{
    /// <summary>
    /// Values rise with authority, so a numeric comparison such as level &gt;= Internal keeps that
    /// order.
    /// </summary>
    Unavailable = 0,
    Untrusted = 1,
    Internal = 2,
    Developer = 3
}
