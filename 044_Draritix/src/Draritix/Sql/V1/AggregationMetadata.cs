/*
 * Holds one aggregation's projection metadata, its position and the optional order-by column
 * indexes with their directions. ToString shows only the projection metadata.
 */
namespace Draritix.Sql.V1 {
  using Draritix.Data;


  public class AggregationMetadata
    {
    public AggregationMetadata(
      ProjectionMetadata meta,
      int position,
      (int columnIndex, SortDirection sortDirection)[] orderByColumns = null
    )
      {
      this.Meta = meta;
      this.Position = position;
      this.OrderByColumns = orderByColumns;
      }

    public ProjectionMetadata Meta { get; private set; }
    public int Position { get; private set; }

    /// <summary>
    /// Stays null when the constructor gets no ordering.
    /// </summary>
    public (int columnIndex, SortDirection sortDirection)[] OrderByColumns { get; private set; }

    public override string ToString()
    {
      return this.Meta.ToString();
      }
    }
  }
