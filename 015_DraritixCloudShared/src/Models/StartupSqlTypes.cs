namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Currently known Draritix.Cloud startup SQL types.
/// </summary>
public static class StartupSqlTypes
{
    /// <summary>
    /// The values are lower case and are compared as plain strings.
    /// </summary>
    public const string Managed = "managed";

    public const string Staff = "staff";

    public const string User = "user";
}
