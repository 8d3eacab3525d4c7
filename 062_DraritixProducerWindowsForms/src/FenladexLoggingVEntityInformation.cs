/*
 * Supplies fixed settings for FenladexLoggingVEntity: separate details and list function strings,
 * and the edit and summary forms. It overrides no icons, defaults or similar-entities query.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexLoggingVEntityInformation : EntityInformation<FenladexLoggingVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_logging_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_logging_list";
      }
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Each call ignores its arguments and returns a new LoggingEditForm. CreateSummaryForm does
      // the same with LoggingSummaryForm.
      return new LoggingEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new LoggingSummaryForm();
    }
  }
}
