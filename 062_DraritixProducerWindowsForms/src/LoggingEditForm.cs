/*
 * Declares the edit form for logging records by closing the generic details-edit form base over
 * the logging types and the LoggingEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class LoggingEditForm : DetailsEditBaseForm<FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations, LoggingEdit>
  {
    public LoggingEditForm()
    {
      // Intentionally left empty.
    }
  }

}
