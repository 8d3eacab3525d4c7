using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of CodeValue instances.
  /// </summary>
  public class CodeValueSummaryForm:
    SummaryBaseForm <FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations, CodeValueSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public CodeValueSummaryForm() : base() {
    }
  }
}
