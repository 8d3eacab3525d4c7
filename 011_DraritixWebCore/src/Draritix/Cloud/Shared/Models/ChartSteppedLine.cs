namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// String which denote what kind of data step the chart must draw.
/// </summary>
public static class ChartSteppedLine
  {
  /// <summary>
  /// Value the drawn step one value to late, i.e. the point is drawn as the last value of the step, when the data step is set.
  /// </summary>
  public const string Before = "before";
  
  /// <summary>
  /// Value the drawn step one value to early, i.e. the point is drawn as the first value of the step, when the data step is set.
  /// </summary>
  public const string After = "after";

  /// <summary>
  /// Value the drawn step the point is drawn in middle between measurements, i.e. at the moment the value remains stable instead of the measurements, when the data step is set.
  /// </summary>
  public const string Middle = "middle";
  }
