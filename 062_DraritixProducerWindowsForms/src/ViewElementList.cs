/*
 * Shows view-element rows in a searchable grid. The columns cover the view, its sequence, the
 * table and the joined table, with multi-line cells for the where clause, referenced columns and
 * documentation. InitializeDocument adds a context-menu button that opens each selected element's
 * table. The button is added only when the user holds the table privilege and the list is not
 * hosted by a TableSummary. Activate hides both table code columns when the list sits inside a
 * TableSummary through the table relation. No default sort is set here, so DefaultQueryObject
 * comes unchanged from the base class.
 */
using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a searchable listing form of 'FenlaDexViewElementsV'.
    /// </summary>
    public class ViewElementList :
        ListBase<FenladexViewElementsVCollection, FenladexViewElementsVEntity, FenladexViewElementsVFactory, FenladexViewElementsVFields, FenladexViewElementsVRelations, FenladexViewElementsVEntityInformation>
    {
        /// <summary>
        /// Returns the columns to show in the screen.
        /// </summary>
        /// <returns>Columns to be shown.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Fields are added in a fixed order, from the view codes and sequence through the
            // table, alias and join columns to the documentation.
            DisplayColumnDefinitionCollection _columnDefinitions = new DisplayColumnDefinitionCollection();

            #region FenlaDexViewElementsVEntity Columns
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.apn_viw_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.viw_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.viw_name);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_seq);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.apn_tbe_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.tbe_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_alias);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_column_name);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_tbe_joined_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_tbe_joined_alias);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_joined_column_name);

            // The additional where clause and the referenced columns are free text, so they get
            // multi-line cells.
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_additional_where_clause, options: ColumnOptions.CellMultiline);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_ref_columns, options: ColumnOptions.CellMultiline);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_left_outer_join_flag);

            // Documentation is the last column and also uses multi-line cells.
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewElementsVFields.Current.vet_documentation, options: ColumnOptions.CellMultiline);
            #endregion

            return _columnDefinitions;
        }

        public override string HelpTopic
        {
            get
            {
                return "fenladex_producer_view_element_list";
            }
        }

        /// <summary>
        /// Parameters are unused; each call returns a new summary form.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ViewElementSummaryForm();
        }

        /// <summary>
        /// Parameters are unused; each call returns a new edit form.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ViewElementEditForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                // The privilege is checked once, at initialization, against the table-details key.
                bool _showOpenTableButton = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_table_details");

                // If DocumentManager is null, the is-test fails and the negation passes, so only
                // the privilege decides whether the button is added.
                if (! (DocumentManager is TableSummary) && _showOpenTableButton)
                {
                    // The label comes from the current translations, and OpenTableButton handles
                    // the click.
                    CustomContextMenuButtons.Add(DataContext.Current.Translations.fenladex_open_table, null, OpenTableButton);
                }
            }
            catch (Exception _exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }
        }

        public override void Activate()
        {
            try
            {
                // The lookup may return this control itself or null when no summary encloses it.
                ISummaryBase _isummaryBaseParent = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // When the list is hosted by a TableSummary and bound through the
                // table-to-view-elements relation, both table code columns are removed together.
                if (_isummaryBaseParent != null && _isummaryBaseParent is TableSummary && Relation == FenladexTablesVRelations.Current.TbeToFenladexViewElementsVUsingTbeId)
                {
                    ColumnDefinitions.Remove(FenladexViewElementsVFields.Current.apn_tbe_code.Name);
                    ColumnDefinitions.Remove(FenladexViewElementsVFields.Current.tbe_code.Name);
                }
            }
            catch (Exception _exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }

            // Runs after the try block even if the lookup or a removal threw.
            base.Activate();
        }

        private void OpenTableButton(object sender, EventArgs e)
        {
            try
            {
                // A null or empty selection does nothing.
                if (SelectedRows != null && SelectedRows.Count > 0)
                {
                    foreach (FenladexViewElementsVEntity _entitySelected in SelectedRows)
                    {
                        // One fetch per selected row by tbe_id. A null result opens nothing, and
                        // an exception ends the loop for the remaining rows.
                        FenladexTablesVEntity _entityTable = DataContext.Current.FenladexTablesVFactory.FetchUsingPK(_entitySelected.tbe_id);

                        if (_entityTable != null)
                        {
                            // Each matched table gets its own summary form, so two selected rows
                            // on different tables open two forms.
                            TableSummaryForm _tableSummaryForm = new TableSummaryForm();
                            _tableSummaryForm.SetDataSource(_entityTable);
                            _tableSummaryForm.Show();
                        }
                    }
                }
            }
            catch (Exception _exception)
            {
                // Fetch or form errors are reported here and not rethrown to the menu click.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }
        }
    }
}
