namespace Draritix.Data;

/// <summary>
/// Stores statistics about the Draritix Data Provider credentials cache.
/// </summary>
public class CredentialsCacheStatistics
{
    /// <summary>
    /// Number of groups stored in the cache.
    /// </summary>
    public int NumberOfGroups { get; set; }

    /// <summary>
    /// Number of databases, aka credentials, stored in the cache.
    /// </summary>
    public int NumberOfDatabases { get; set; }

    /// <summary>
    /// Number of TOTP secrets stored in the cache.
    /// </summary>
    public int NumberOfTotpSecrets { get; set; }

    /// <summary>
    /// Number of refresh tokens stored in the cache.
    /// </summary>
    public int NumberOfRefreshTokens { get; set; }
}
