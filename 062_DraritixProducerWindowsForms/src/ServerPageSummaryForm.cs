using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of ServerPage instances.
  /// </summary>
  public class ServerPageSummaryForm:
    SummaryBaseForm <FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations, ServerPageSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ServerPageSummaryForm() : base() {
    }
  }
}
