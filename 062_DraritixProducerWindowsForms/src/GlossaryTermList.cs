/*
 * Shows glossary terms in a grid with the application code, glossary code, term,
 * language-independent flag, definition and documentation, and opens the term summary and edit
 * forms. When the grid is activated inside a GlossarySummary bound through the glossary-to-terms
 * relation, it hides the application and glossary code columns before the base activation runs. An
 * exception in that step is reported and does not stop activation.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class GlossaryTermList : ListBase<
  FenladexGlossaryTermsVCollection,
  FenladexGlossaryTermsVEntity,
  FenladexGlossaryTermsVFactory,
  FenladexGlossaryTermsVFields,
  FenladexGlossaryTermsVRelations,
  FenladexGlossaryTermsVEntityInformation>
{
  protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
  {
    var result = new DisplayColumnDefinitionCollection();
    
    result.Add(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.apn_code);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.gsy_code);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.gtm_term);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.gtm_definition,  options: ColumnOptions.CellMultiline);
    result.Add(ownerClass, executionOptionsClass, FenladexGlossaryTermsVFields.Current.gtm_documentation,  options: ColumnOptions.CellMultiline);
    
    return result;
  }

  public override string HelpTopic => "fenladex_producer_glossaryterm_list";

  protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new GlossaryTermSummaryForm();
  }
  
  protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
  {
    return new GlossaryTermEditForm();
  }

  public override void Activate()
  {
    try
    {
      var parentSummary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

      // A null summary, any other summary type or any other relation leaves all six columns in
      // place.
      if (parentSummary != null &&
          parentSummary is GlossarySummary &&
          Relation == FenladexGlossariesVRelations.Current.GsyToFenladexGlossaryTermsVUsingGsyId)
      {
        ColumnDefinitions.Remove(FenladexGlossaryTermsVFields.Current.apn_code.Name);
        // Both codes go together, because under a single parent glossary they would be the same on
        // every row.
        ColumnDefinitions.Remove(FenladexGlossaryTermsVFields.Current.gsy_code.Name);
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }

    // Placed after the try block so the base activation always runs, even if the trimming threw.
    base.Activate();
  }
}
