namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Recognized filter operators for Twinfield finders.
/// </summary>
public static class TwinfieldFilterOperator
{
    /// <summary>
    /// Equal.
    /// </summary>
    internal const string Equal = "equal";

    /// <summary>
    /// Between.
    /// </summary>
    internal const string Between = "between";

    /// <summary>
    /// None.
    /// </summary>
    internal const string None = "none";

    /// <summary>
    /// Less than.
    /// </summary>
    internal const string LessThan = "lessthan";
}
