namespace Defaults;

internal static class RootDefaults
{
    /// <summary>
    /// Root directory name.
    /// </summary>
    internal const string RootPath = "/";

    /// <summary>
    /// Root directory identifier.
    /// </summary>
    internal const int RootId = 1;
}
