/*
 * Lists languages in a grid with their code, description, documentation and Oracle NLS settings
 * for numeric characters, date format, language and territory. Every cell except the code and
 * numeric characters is shown multiline. The base list handles loading and row actions, using the
 * help topic and the language summary and edit forms supplied here.
 */
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class LanguageList : ListBase<
    FenladexLanguagesVCollection,
    FenladexLanguagesVEntity,
    FenladexLanguagesVFactory,
    FenladexLanguagesVFields,
    FenladexLanguagesVRelations,
    FenladexLanguagesVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_code);
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars);
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_description, options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_oracle_nls_date_format, options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_oracle_nls_language, options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_oracle_nls_territory, options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexLanguagesVFields.Current.lge_documentation, options: ColumnOptions.CellMultiline);
    
    return result;
  }

  public override string HelpTopic => "fenladex_producer_language_list";

  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new LanguageSummaryForm();
  }
  
  /// <summary>
  /// Each call returns a new edit form, and the owner and options passed in do not affect which
  /// form is built.
  /// </summary>
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new LanguageEditForm();
  }
}
