/*
 * Lists interaction records in a grid: logon code, module, machine, query, action, interaction
 * number, time, last transaction number and session id, with the query and session id cells shown
 * multiline. It only supplies the column definitions, a help topic and the summary and edit forms
 * for the base list. It does not override Activate, so no column is hidden by parent context.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class InteractionList : ListBase<
    FenladexInteractionsVCollection,
    FenladexInteractionsVEntity,
    FenladexInteractionsVFactory,
    FenladexInteractionsVFields,
    FenladexInteractionsVRelations,
    FenladexInteractionsVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_logon_code);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_module);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_machine);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_query, options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_action);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_interaction_number);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_time);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_last_transaction_number);
    result.Add(ownerClass, executionOptionsClass, FenladexInteractionsVFields.Current.ian_sessionid, options: ColumnOptions.CellMultiline);
    
    return result;
  }

  public override string HelpTopic => "fenladex_producer_interaction_list";

  /// <summary>
  /// Returns a new summary form on each call, and the owner and execution options passed in do not
  /// change which form is built.
  /// </summary>
  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new InteractionSummaryForm();
  }
  
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new InteractionEditForm();
  }
}
