namespace Draritix.Cloud.Shared;

/// <summary>
/// The versions that the documentation attributes of the models name in <c>AvailableSince</c>.
/// </summary>
public static class VersionAttribute
{
    /// <summary>Version 22.0.</summary>
    public const string Vs220 = "22.0";

    /// <summary>Version 24.0.</summary>
    public const string Vs240 = "24.0";

    /// <summary>Version 27.1.</summary>
    public const string Vs271 = "27.1";
}
