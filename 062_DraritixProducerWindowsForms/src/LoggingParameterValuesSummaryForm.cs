/*
 * Form that hosts a LoggingParameterValuesSummary, passing the parent owner and execution options
 * unchanged to the generic summary form base.
 */
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   Form holding a SummaryBase based on FenladexLggParameterValuesVEntity.
/// </summary>
public class LoggingParameterValuesSummaryForm :
  SummaryBaseForm<FenladexLggParameterValuesVCollection, FenladexLggParameterValuesVEntity, FenladexLggParameterValuesVFactory, FenladexLggParameterValuesVFields, FenladexLggParameterValuesVRelations, FenladexLggParameterValuesVEntityInformation, LoggingParameterValuesSummary>
{
  public LoggingParameterValuesSummaryForm(GlobalState? parentOwner, ExecutionOptions executionOptions)
    : base(parentOwner, executionOptions)
  {
  }
}
