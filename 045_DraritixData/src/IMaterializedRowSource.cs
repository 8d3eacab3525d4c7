namespace Draritix.Data;


/// <summary>
/// Implemented by columns whose pre-materialized rows the planner should copy verbatim
/// into the inlined sub-result set instead of synthesising them lazily through a
/// <c>SingleValueIntervalFixed(rowIdx → constant)</c> interval. Added with the
/// <c>WITH</c> clause expansion so each CTE name referenced in a query can carry its
/// rows directly.
/// </summary>
public interface IMaterializedRowSource<out TResult>
{
  /// <summary>
  /// The rows copied as they stand into the inlined sub-result. Because TResult is declared out, a
  /// source of a derived row type can be used where a base row type is expected.
  /// </summary>
  IReadOnlyList<TResult> MaterializedRows
  {
    get;
  }
}
