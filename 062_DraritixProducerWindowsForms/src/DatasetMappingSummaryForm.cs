using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of DatasetMapping instances.
  /// </summary>
  public class DatasetMappingSummaryForm:
    SummaryBaseForm <FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations, DatasetMappingSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DatasetMappingSummaryForm() : base() {
    }
  }
}
