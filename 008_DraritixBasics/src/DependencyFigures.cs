namespace Draritix.Basics;


/// <summary>
/// Figures accumulated for a dependency a process contacts.
/// </summary>
public sealed class DependencyFigures(
  long     Requests,
  long     Failed,
  decimal  AverageMs,
  decimal  MaximumMs,
  long     Rows,
  decimal[] RequestsPerHour,
  decimal[] AverageMsPerHour,
  decimal[] RowsPerHour)
{
  /// <summary>
  /// Number of requests addressed at the dependency.
  /// </summary>
  public long      Requests      { get; } = Requests;

  /// <summary>
  /// Number of requests which failed.
  /// </summary>
  public long      Failed        { get; } = Failed;

  /// <summary>
  /// Average duration of a request in milliseconds.
  /// </summary>
  public decimal   AverageMs     { get; } = AverageMs;

  /// <summary>
  /// Longest duration of a request in milliseconds.
  /// </summary>
  public decimal   MaximumMs     { get; } = MaximumMs;

  /// <summary>
  /// Number of rows read.
  /// </summary>
  public long      Rows          { get; } = Rows;

  /// <summary>
  /// Requests per hour of the day.
  /// </summary>
  public decimal[] RequestsPerHour { get; } = RequestsPerHour;

  /// <summary>
  /// Average duration in milliseconds per hour of the day.
  /// </summary>
  public decimal[] AverageMsPerHour { get; } = AverageMsPerHour;

  /// <summary>
  /// Rows per hour of the day.
  /// </summary>
  public decimal[] RowsPerHour     { get; } = RowsPerHour;
}
