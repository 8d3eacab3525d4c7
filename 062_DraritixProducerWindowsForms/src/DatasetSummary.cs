/*
 * Sets up the Datasets summary over the FenladexDatasetsV types. A static constructor builds one
 * DataSourceableCollection that every instance passes to SummaryBase with the name "Datasets". It
 * registers DatasetDetails and the parent ApplicationDetails as single entities. It also registers
 * two child lists, DatasetMappingList and DatasetRowList, through AddCollectionUsingRelation. The
 * mapping and row summaries register DatasetDetails as their parent, so those summaries and this
 * one point at each other.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Dataset instances.
  /// </summary>
  public class DatasetSummary:
    SummaryBase <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations> dataSources;

    /// <summary>
    /// Runs once per type, before any instance or static access, so the base constructor always
    /// receives all four registrations.
    /// </summary>
    static DatasetSummary() {
      dataSources = new DataSourceableCollection<FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations>();

      // The dataset's own details take no relation and are registered first.
      DataSourceableEntity <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.DatasetDetails>(
            null, null
          , true
          );

      // The owning application is registered as a parent entity through
      // DstFromFenladexApplicationsVUsingApnId. ServerPageSummary registers ApplicationDetails the
      // same way.
      DataSourceableEntity <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations> datasetsVApplicationParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ApplicationDetails>(
            FenladexDatasetsVRelations.Current.DstFromFenladexApplicationsVUsingApnId, null, null
          , true
          );

      // Child mappings are registered as a list rather than a single entity, using a "To" relation
      // keyed on the dataset id.
      DataSourceableEntity <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations> datasetsVDatasetMappingChild =
        dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.DatasetMappingList>(
            FenladexDatasetsVRelations.Current.DstToFenladexDatasetMappingsVUsingDstId, null, null
          , true
          );

      // Child rows are added the same way as the mappings, through
      // DstToFenladexDatasetRowsVUsingDstId.
      DataSourceableEntity <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations> datasetsVDatasetRowChild =
        dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.DatasetRowList>(
            FenladexDatasetsVRelations.Current.DstToFenladexDatasetRowsVUsingDstId, null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatasetSummary() : base(dataSources, "Datasets") {
    }
  }
}
