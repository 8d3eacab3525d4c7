namespace Draritix.Data;

/// <summary>
/// Collection of configuration settings set via connection configuration parameters.
/// </summary>
public class RlsConfiguration
{
    /// <summary>
    /// This is used when no ACL column name is configured.
    /// </summary>
    public const string DefaultAclColumnName = "acl$";

    /// <summary>
    /// Gets or sets the RLS required table prefix.
    /// </summary>
    public string? RlsRequiredTablePrefix { get; set; }

    /// <summary>
    /// Gets or sets the name of the ACL column.
    /// </summary>
    public string AclColumnName { get; set; } = DefaultAclColumnName;
}
