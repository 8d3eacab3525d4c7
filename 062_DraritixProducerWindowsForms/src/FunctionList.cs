/*
 * Defines the grid for function rows: four columns (code, translated description, icon URL and
 * documentation), a fixed help topic, and the summary and edit forms that the base list opens. The
 * generic ListBase drives loading and row actions, and this class only supplies those pieces.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

public class FunctionList : ListBase<
    FenladexFunctionsVCollection,
    FenladexFunctionsVEntity,
    FenladexFunctionsVFactory,
    FenladexFunctionsVFields,
    FenladexFunctionsVRelations,
    FenladexFunctionsVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexFunctionsVFields.Current.ftn_code);
    result.Add(ownerClass, executionOptionsClass, FenladexFunctionsVFields.Current.ftn_description_i18n, null, "{res:fenladex_description_i18n}", options: ColumnOptions.CellMultiline);
    // The positional arguments must keep their places. The icon URL field is passed a second time
    // near the end, next to Resources.no_image, and shifting any one argument would move a value
    // into a different parameter.
    result.Add(ownerClass, executionOptionsClass, FenladexFunctionsVFields.Current.ftn_icon_url, null, null, "url", null, ColumnOptions.None, null, null, true, true, true, null, null, null, null, null, null, null, null, null, null, null, FenladexFunctionsVFields.Current.ftn_icon_url, Resources.no_image);
    result.Add(ownerClass, executionOptionsClass, FenladexFunctionsVFields.Current.ftn_documentation, null, null, options: ColumnOptions.CellMultiline);
    
    return result;
  }

  public override string HelpTopic => "fenladex_producer_function_list";

  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new FunctionSummaryForm();
  }
  
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new FunctionEditForm();
  }
}
