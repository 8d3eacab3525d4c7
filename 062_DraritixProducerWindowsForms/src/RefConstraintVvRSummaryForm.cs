using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of RefConstraintVvR instances.
  /// </summary>
  public class RefConstraintVvRSummaryForm:
    SummaryBaseForm <FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations, RefConstraintVvRSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public RefConstraintVvRSummaryForm() : base() {
    }
  }
}
