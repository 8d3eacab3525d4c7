using System.Collections.Generic;

namespace Draritix.Data.DataModel;

/// <summary>
/// The outcome of loading a data model: the issues, or the comparison and status.
/// </summary>
public sealed class DataModelLoadResult
{
  /// <summary>
  /// Either the issues are non-empty and the comparison and status are null, or the issues are
  /// empty and the comparison is set; the status may still be null when it could not be read.
  /// </summary>
  public DataModelLoadResult(string fileName, List<DataModelIssue> issues, string? comparisonJson, DataModelComparisonView? comparison, string? statusJson, DataModelStatusView? status)
  {
    FileName = fileName;
    Issues = issues;
    ComparisonJson = comparisonJson;
    Comparison = comparison;
    StatusJson = statusJson;
    Status = status;
  }

  public string FileName { get; }

  public List<DataModelIssue> Issues { get; }

  public string? ComparisonJson { get; }

  public DataModelComparisonView? Comparison { get; }

  public string? StatusJson { get; }

  public DataModelStatusView? Status { get; }
}
