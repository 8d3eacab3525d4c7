/*
 * Lists code values in six columns, with the description and documentation columns shown as
 * multiline cells. It supplies its own help topic and its own summary and edit forms, and it uses
 * the inherited DefaultQueryObject. Activate hides cde_code when the list sits under a CodeSummary
 * bound through the code-to-value relation, then always calls base.Activate.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Handles a list of Codevalue entities, presenting it in a listview.
    /// </summary>
    public class CodeValueList : ListBase
    <
        FenladexCodeValuesVCollection, 
        FenladexCodeValuesVEntity, 
        FenladexCodeValuesVFactory, 
        FenladexCodeValuesVFields, 
        FenladexCodeValuesVRelations, 
        FenladexCodeValuesVEntityInformation
    >
    {
        #region GetColumnDefinitions
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection definitions = [];
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodeValuesVFields.Current.cde_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodeValuesVFields.Current.cve_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodeValuesVFields.Current.cve_description, options: ColumnOptions.CellMultiline);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodeValuesVFields.Current.cve_sorting_order);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodeValuesVFields.Current.cve_icon_url);
            definitions.Add(ownerClass, executionOptionsClass, FenladexCodeValuesVFields.Current.cve_documentation, options: ColumnOptions.CellMultiline);
            return definitions;
        }
        #endregion

        public override string HelpTopic => @"fenladex_producer_code_value_list";

        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new CodeValueSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new CodeValueEditForm();
        }

        public override void Activate()
        {
            try
            {
                // Searches from this control outward; if no summary is found, the host is a
                // different summary type, or the list is bound through another relation, all
                // columns stay.
                ISummaryBase? summaryBase = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);
                if (summaryBase != null && summaryBase is CodeSummary && Relation == FenladexCodesVRelations.Current.CdeToFenladexCodeValuesVUsingCdeId)
                {
                    ColumnDefinitions.Remove(FenladexCodeValuesVFields.Current.cde_code.Name);
                }
            }
            catch (Exception exception)
            {
                // The exception is reported here and not rethrown, so base.Activate below still
                // runs.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }

            base.Activate();
        }
    }
}
