using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of DatasetRow instances.
  /// </summary>
  public class DatasetRowSummaryForm:
    SummaryBaseForm <FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations, DatasetRowSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DatasetRowSummaryForm() : base() {
    }
  }
}
