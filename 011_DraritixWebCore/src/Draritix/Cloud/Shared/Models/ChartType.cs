namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// String which denote what kind of chart must be applied.
/// </summary>
public static class ChartType
  {
  /// <summary>
  /// A bar chart.
  /// </summary>
  public const string Bar = "bar";
  
  /// <summary>
  /// Line chart.
  /// </summary>
  public const string Line = "line";
  }
