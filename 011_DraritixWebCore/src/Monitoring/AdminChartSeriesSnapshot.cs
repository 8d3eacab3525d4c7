using System;
using Draritix.Cloud.Shared.Models;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// JSON view of one chart data series, reduced to its label and data points.
/// </summary>
public sealed class AdminChartSeriesSnapshot
{
  public string? Description { get; init; }

  public decimal[] Data { get; init; } = Array.Empty<decimal>();

  /// <summary>
  /// The data array is assigned, not copied, so the snapshot shares it with the series; a null
  /// series throws.
  /// </summary>
  public static AdminChartSeriesSnapshot Of(ChartDataSet series)
  {
    ArgumentNullException.ThrowIfNull(series);
    return new AdminChartSeriesSnapshot
           {
             Description = series.Description,
             Data = series.Data
           };
  }
}
