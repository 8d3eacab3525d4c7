/*
 * Lists application-language rows in a grid, with a summary form and an edit form for a selected
 * row. GetColumnDefinitions supplies five columns and DefaultQueryObject sets the row order.
 * Activate removes the column that repeats the parent record when the list sits under an
 * application or language summary through the matching relation, then calls the base activation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationLanguageList: ListBase<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations, FenladexApnLanguagesVEntityInformation>
    {
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var columnDefinitions= new DisplayColumnDefinitionCollection();
            
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.apn_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.lge_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.lge_description);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag);
            // Documentation is the only column given the CellMultiline option.
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.ale_documentation, columnOptions: ColumnOptions.CellMultiline);

            return columnDefinitions;
        }

        public override QueryObject DefaultQueryObject
        {
            get
            {
                var result= new QueryObject();
                // The descending flag sort puts rows usable in the UI first, and the second sort
                // orders each of those groups by language code ascending.
                result.AddSort(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, SortDirection.Descending);
                result.AddSort(ownerClass, executionOptionsClass, FenladexApnLanguagesVFields.Current.lge_code, SortDirection.Ascending);
                return result;
            }
        }

        public override string HelpTopic => "fenladex_producer_application_language_list";


        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ApplicationLanguageSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ApplicationLanguageEditForm();
        }

        public override void Activate()
        {
            try
            {
                // The result may be null when no summary parent is found, so both checks below
                // test for null first.
                var parentForm = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass,this);
                // The application code column is removed only when the parent is an
                // ApplicationSummary and the list is linked through this application relation; if
                // either condition fails, the column stays.
                if (parentForm != null && parentForm is ApplicationSummary && Relation == FenladexApplicationsVRelations.Current.ApnToFenladexApnLanguagesVUsingApnId)
                {
                    ColumnDefinitions.Remove(FenladexApnLanguagesVFields.Current.apn_code.Name);
                }
                // The language code column is removed under the same rule, with a LanguageSummary
                // parent and the language relation.
                if (parentForm != null && parentForm is LanguageSummary && Relation == FenladexLanguagesVRelations.Current.LgeToFenladexApnLanguagesVUsingLgeId)
                {
                    ColumnDefinitions.Remove(FenladexApnLanguagesVFields.Current.lge_code.Name);
                }

            }
            catch (Exception ex)
            {
               // An exception while adjusting columns goes to the error helper and is not
               // rethrown.
               ApplicationErrorHelper.HandleUnexpectedException(ownerClass,executionOptionsClass, null, ex);
            }

            // This runs after the column adjustment, whether or not that step succeeded.
            base.Activate();
        }

    }
}
