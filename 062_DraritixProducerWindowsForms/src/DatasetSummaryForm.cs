using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Dataset instances.
  /// </summary>
  public class DatasetSummaryForm:
    SummaryBaseForm <FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations, DatasetSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DatasetSummaryForm() : base() {
    }
  }
}
