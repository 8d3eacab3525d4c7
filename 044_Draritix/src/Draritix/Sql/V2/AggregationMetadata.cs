namespace Draritix.Sql.V2;

/// <summary>
/// Describes information available for aggregation columns, used in ORDER BY for grouped
/// queries.
/// </summary>
public class AggregationMetadata
{

  #region Properties

  public ProjectionMetadata Meta { get; private set; }

  /// <summary>
  /// Position in projection.
  /// </summary>
  public int Position { get; private set; }

  /// <summary>
  /// Each entry pairs an int with its sort direction.
  /// </summary>
  public (int, Draritix.Data.SortDirection)[] OrderByColumns { get; private set; }

  #endregion

  public AggregationMetadata(ProjectionMetadata meta, int position, (int, Draritix.Data.SortDirection)[] orderByColumns)
  {
    Meta = meta;
    Position = position;
    // The array is stored, not copied, so later changes the caller makes to it show here.
    OrderByColumns = orderByColumns;
  }

}
