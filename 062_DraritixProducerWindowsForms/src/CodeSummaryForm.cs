using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Code instances.
  /// </summary>
  public class CodeSummaryForm:
    SummaryBaseForm <FenladexCodesVCollection, FenladexCodesVEntity, FenladexCodesVFactory, FenladexCodesVFields, FenladexCodesVRelations, CodeSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public CodeSummaryForm() : base() {
    }
  }
}
