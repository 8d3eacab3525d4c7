using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Form enabling the edit of a Logging Parameter Value.
  /// System class extensible through the designer.
  /// </summary>
  public class LoggingParameterValuesEditForm
      : DetailsEditBaseForm<FenladexLggParameterValuesVCollection,
          FenladexLggParameterValuesVEntity,
          FenladexLggParameterValuesVFactory,
          FenladexLggParameterValuesVFields,
          FenladexLggParameterValuesVRelations,
          FenladexLggParameterValuesVEntityInformation,
          LoggingParameterValuesEdit
      >
  {
    /// <summary>
    /// Constructs an edit form.
    /// </summary>
    public LoggingParameterValuesEditForm(GlobalState parentOwner, ExecutionOptions executionOptions)
        : base(parentOwner, executionOptions)
    {
    }
  }
}
