/*
 * Lists the aggregate functions used in grouped queries.
 */
namespace Draritix.Sql.V1;

/// <summary>
/// Group function.
/// </summary>
public enum SqlGroupFunction
{
    /// <summary>
    /// Values follow declaration order from zero, so inserting a member renumbers those after it.
    /// </summary>
    MaxAggregateName = 0,
    MinAggregateName,
    FirstAggregateName,
    LastAggregateName,
    AvgAggregateName,
    SumAggregateName,
    ProductAggregateName,
    CountAggregateName,
    StdDevAggregateName,
    ListAggAggregateName,
    ZipAggregateName
}
