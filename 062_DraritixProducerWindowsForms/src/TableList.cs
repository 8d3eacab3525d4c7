/*
 * Defines the grid list for table definitions (FenladexTablesV rows). GetColumnDefinitions builds
 * the visible columns in display order, and HelpTopic names the help page. The two Create
 * overrides hand the base list a TableSummaryForm for viewing and a TableEditForm for adding or
 * editing. Activate trims the column set in one context and only then calls ListBase.Activate, so
 * the column change comes before the base activation.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The six type arguments bind ListBase to the table view's collection, entity, factory, field,
    /// relation and entity-information types; the other lists in this namespace follow the same
    /// pattern with their own view.
    /// </summary>
    public class TableList : ListBase<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields
        , FenladexTablesVRelations, FenladexTablesVEntityInformation>
    {

        #region Base overrides
        /// <summary>
        /// Builds a new collection on each call, and the order of the Add calls is the column
        /// order. The short Add form takes default options, while the long form passes
        /// ColumnOptions.CellMultiline for free-text fields such as names, labels, column lists and
        /// documentation.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columns = new DisplayColumnDefinitionCollection();

            // The application code comes first, and Activate removes this column by field name, so
            // its key must remain apn_code.Name.
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.apn_code);

            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_code);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_name);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_legacy_name, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_default_ref_columns, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_default_select_columns, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_singular, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_plural, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_singular_ref, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_label_plural_ref, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_create_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_is_interface_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_create_history_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_show_history_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_partition_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_number_rows);

            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_definition, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_example, null, null, null, null, ColumnOptions.CellMultiline);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_documentation, null, null, null, null, ColumnOptions.CellMultiline);

            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_select_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_insert_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_update_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_grant_delete_flag);
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_attach_documents_flag);
            // tbe_data_ind is the only column set up as a "picklist", fed by the
            // FenladexLovTbeDataR factory with its label and code fields. The three true values
            // and the many nulls are positional arguments of this Add overload and must keep their
            // positions.
            columns.Add(ownerClass, executionOptionsClass, FenladexTablesVFields.Current.tbe_data_ind, null, null, "picklist", null, ColumnOptions.None, null, null, true, true,true, null, null,   null, null,DataContext.Current.FenladexLovTbeDataRFactory, null, null, null,  FenladexLovTbeDataRFields.Current.label, FenladexLovTbeDataRFields.Current.code,null,null,null);
            return columns;
        }
        #endregion Base overrides

        public override String HelpTopic => "fenladex_producer_table_list";

        /// <summary>
        /// Owner and execution options are not passed on, and each call returns a new form.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new TableSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new TableEditForm();
        }

        /// <summary>
        /// Verbergt de applicatiekolom wanneer de lijst binnen een applicatieoverzicht getoond wordt.
        /// </summary>
        public override void Activate()
        {
            try
            {
                // Searches from this control upward for the first ISummaryBase, which may be the
                // list itself.
                var summaryTableV1Form = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);
                if(summaryTableV1Form != null)
                {
                    // Both tests must hold. Under any other summary, or when the list is reached
                    // through a different relation, the application column stays.
                    if ((summaryTableV1Form is ApplicationSummary) && Relation == FenladexApplicationsVRelations.Current.ApnToFenladexTablesVUsingApnId)
                    {
                        ColumnDefinitions.Remove(FenladexTablesVFields.Current.apn_code.Name);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure here is reported and swallowed, so base.Activate below still runs with
                // whatever columns remain.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }

            base.Activate();
        }
    }
}
