/*
 * Sets up the DatasetMappings summary over the FenladexDatasetMappingsV types. A static
 * constructor builds one DataSourceableCollection that every instance passes to SummaryBase with
 * the name "DatasetMappings". After DatasetMappingDetails for the record itself, two parent
 * entities are registered, each through its own relation: the dataset and the view. DatasetSummary
 * lists these mappings as a child collection, so the two summaries describe the same link from
 * both ends.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of DatasetMapping instances.
  /// </summary>
  public class DatasetMappingSummary:
    SummaryBase <FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations> dataSources;

    /// <summary>
    /// Runs once, before the first instance or static access, so all three registrations exist
    /// before any base constructor uses dataSources.
    /// </summary>
    static DatasetMappingSummary() {
      dataSources = new DataSourceableCollection<FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations>();

      // The mapping's own details are registered first and without a relation.
      DataSourceableEntity <FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.DatasetMappingDetails>(
            null, null
          , true
          );

      // The parent dataset is registered through DmgFromFenladexDatasetsVUsingDstId.
      // DatasetSummary registers the reverse direction as DstToFenladexDatasetMappingsVUsingDstId.
      DataSourceableEntity <FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations> datasetMappingsVDatasetsParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.DatasetDetails>(
            FenladexDatasetMappingsVRelations.Current.DmgFromFenladexDatasetsVUsingDstId, null, null
          , true
          );

      // The parent view is registered through DmgFromFenladexViewsVUsingViwId, after the dataset
      // parent.
      DataSourceableEntity <FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations> datasetMappingsVViewParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ViewDetails>(
            FenladexDatasetMappingsVRelations.Current.DmgFromFenladexViewsVUsingViwId, null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatasetMappingSummary() : base(dataSources, "DatasetMappings") {
    }
  }
}
