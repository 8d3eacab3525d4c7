/*
 * Sets up the Logging summary over the FenladexLoggingV types. A static constructor creates one
 * DataSourceableCollection holding only LoggingDetails, with no related entities or lists. Every
 * instance passes that collection to SummaryBase with the name "Logging".
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Logging instances.
  /// </summary>
  public class LoggingSummary:
    SummaryBase <FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations> dataSources;

    /// <summary>
    /// Runs once before the first instance, so the shared collection is ready when the constructor
    /// passes it on.
    /// </summary>
    static LoggingSummary() {
      dataSources = new DataSourceableCollection<FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations>();

      // The sole registration takes no relation.
      DataSourceableEntity <FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.LoggingDetails>(
            null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public LoggingSummary() : base(dataSources, "Logging") {
    }
  }
}
