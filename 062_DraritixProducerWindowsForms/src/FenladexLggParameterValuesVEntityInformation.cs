/*
 * Supplies fixed settings for FenladexLggParameterValuesVEntity: separate details and list
 * function strings, and the edit and summary forms. It overrides no icons, defaults or
 * similar-entities query.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexLggParameterValuesVEntityInformation : EntityInformation<FenladexLggParameterValuesVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_logging_parameter_value_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_logging_parameter_values_list";
      }
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Unlike the other form factories here, both methods pass owner and executionOptions into
      // the new form's constructor. A new form is built on every call.
      return new LoggingParameterValuesEditForm( owner, executionOptions );
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new LoggingParameterValuesSummaryForm( owner, executionOptions );
    }
  }
}
