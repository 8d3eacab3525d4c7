using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Logging instances.
  /// </summary>
  public class LoggingSummaryForm:
    SummaryBaseForm <FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations, LoggingSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public LoggingSummaryForm() : base() {
    }
  }
}
