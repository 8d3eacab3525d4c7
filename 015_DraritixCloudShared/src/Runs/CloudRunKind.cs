namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Declares which run flow is used.
/// </summary>
public enum CloudRunKind
{
    /// <summary>
    /// The explicit values keep stored runs stable.
    /// </summary>
    SqlEditor = 10,
    ApplicationRequest = 20,
}
