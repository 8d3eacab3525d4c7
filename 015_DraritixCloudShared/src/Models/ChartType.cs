namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Chart types.
/// </summary>
public static class ChartType
{
    /// <summary>
    /// These are the values for ChartDashboardResponse.Type.
    /// </summary>
    public const string Bar = "bar";

    public const string Line = "line";
}
