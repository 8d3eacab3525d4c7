/*
 * Sets up the DatasetRows summary over the FenladexDatasetRowsV types. A static constructor fills
 * one DataSourceableCollection that each instance passes to SummaryBase with the name
 * "DatasetRows". Unlike the other summaries here, the parent DatasetDetails entity is registered
 * before the row's own DatasetRowDetails.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of DatasetRow instances.
  /// </summary>
  public class DatasetRowSummary:
    SummaryBase <FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations> dataSources;

    /// <summary>
    /// C# guarantees this body runs exactly once, before the first instance is created, so every
    /// instance receives the same populated collection.
    /// </summary>
    static DatasetRowSummary() {
      dataSources = new DataSourceableCollection<FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations>();

      // The parent dataset is registered first, through DrwFromFenladexDatasetsVUsingDstId.
      // DatasetSummary registers the reverse direction as DstToFenladexDatasetRowsVUsingDstId.
      DataSourceableEntity <FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations> datasetRowsVIdParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.DatasetDetails>(
            FenladexDatasetRowsVRelations.Current.DrwFromFenladexDatasetsVUsingDstId, null, null
          , true
          );

      // The row's own details are registered second and without a relation.
      DataSourceableEntity <FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.DatasetRowDetails>(
            null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatasetRowSummary() : base(dataSources, "DatasetRows") {
    }
  }
}
