/*
 * Shows view-column rows in a searchable grid with a long set of columns and sorts them by
 * vcn_display_order_ult. Long free-text fields such as definition, example, conversion, select
 * clause and documentation get multi-line cells. InitializeDocument adds a context-menu button
 * that opens the linked table column. The button is added only when the user holds the matching
 * privilege and the list is not hosted by a TableColumnSummary. Activate hides the view code
 * column when the list sits inside a ViewSummary through the view relation. The button handler
 * fetches each selected row's table column by tcn_id and opens one summary form for each match.
 */
using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a searchable listing form of 'FenlaDexViewColumnsV'.
    /// </summary>
    public class ViewColumnList :
        ListBase<FenladexViewColumnsVCollection, FenladexViewColumnsVEntity, FenladexViewColumnsVFactory, FenladexViewColumnsVFields, FenladexViewColumnsVRelations, FenladexViewColumnsVEntityInformation>
    {
        /// <summary>
        /// Returns the columns to show in the screen.
        /// </summary>
        /// <returns>Columns to be shown.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Fields are added in a fixed order. Those passed ColumnOptions.CellMultiline are the
            // free-text ones whose cells may span several lines; every other field uses the
            // default options.
            DisplayColumnDefinitionCollection _columnDefinitions = new DisplayColumnDefinitionCollection();

            #region FenlaDexViewColumnsVEntity Columns
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.apn_viw_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_name);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_data_type);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_data_length);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_data_length_type);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_data_precision);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_data_scale);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_label_singular);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_label_singular_prefix);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_label_plural);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_label_plural_prefix);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_label_heading);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_control_name);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_order);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_length_avg);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_length_sd);

            // Definition, example and conversion are the first three multi-line fields.
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_definition, options: ColumnOptions.CellMultiline);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_example, options: ColumnOptions.CellMultiline);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_conversion, options: ColumnOptions.CellMultiline);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_create_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_nullable_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_filter_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_results_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_lov_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_record_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_autocompleted_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_confidential_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_derived_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_user_changeable_flag);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_influences_insert_flag);

            // The select clause and documentation close the list, both as multi-line cells.
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_select_clause, options: ColumnOptions.CellMultiline);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_documentation, options: ColumnOptions.CellMultiline);
            #endregion

            return _columnDefinitions;
        }

        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Same null fallback as other lists. The only sort key is vcn_display_order_ult,
                // which is not among the displayed columns; vcn_display_order is displayed but not
                // used for sorting.
                QueryObject _result = base.DefaultQueryObject ?? new QueryObject();

                _result.AddSort(ownerClass, executionOptionsClass, FenladexViewColumnsVFields.Current.vcn_display_order_ult);

                return _result;
            }
        }

        public override string HelpTopic
        {
            get
            {
                return "fenladex_producer_view_column_list";
            }
        }

        /// <summary>
        /// Parameters are unused; each call returns a new summary form.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ViewColumnSummaryForm();
        }

        /// <summary>
        /// Parameters are unused; each call returns a new edit form.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ViewColumnEditForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                // The privilege is checked once here, when the document is initialized, using the
                // key string as written.
                bool _showOpenTableColumnButton = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_table_column_details");

                // Both conditions must hold. If DocumentManager is null, the is-test is false, so
                // the negation is true and the button is added whenever the user holds the
                // privilege.
                if (! (DocumentManager is TableColumnSummary) && _showOpenTableColumnButton)
                {
                    // The label comes from the current translations. The second argument is passed
                    // as null, and OpenTableColumnButton is the click handler.
                    CustomContextMenuButtons.Add(DataContext.Current.Translations.fenladex_open_table_column, null, OpenTableColumnButton);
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
                // May return the control itself or null when no summary encloses it.
                ISummaryBase _isummaryBaseParent = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // Only a ViewSummary host bound through the view-to-view-columns relation drops
                // apn_viw_code; every other hosting keeps all columns.
                if (_isummaryBaseParent != null && _isummaryBaseParent is ViewSummary && Relation == FenladexViewsVRelations.Current.ViwToFenladexViewColumnsVUsingViwId)
                {
                    ColumnDefinitions.Remove(FenladexViewColumnsVFields.Current.apn_viw_code.Name);
                }
            }
            catch (Exception _exception)
            {
                // Errors are reported and execution continues to the base activation below.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }

            // Runs whether or not the try block succeeded.
            base.Activate();
        }

        private void OpenTableColumnButton(object sender, EventArgs e)
        {
            try
            {
                // A null or empty selection does nothing.
                if (SelectedRows != null && SelectedRows.Count > 0)
                {
                    // Each selected item is treated as a view-column entity. An exception on any
                    // row goes to the catch below and stops the loop, so later rows open no form.
                    foreach (FenladexViewColumnsVEntity _entitySelected in SelectedRows)
                    {
                        // Rows whose tcn_id is null have no linked table column and are skipped
                        // without a message.
                        if (_entitySelected.tcn_id != null)
                        {
                            // One fetch per selected row; a null result, meaning no match for the
                            // key, opens nothing.
                            FenladexTableColumnsVEntity _entityTableColumn = DataContext.Current.FenladexTableColumnsVFactory.FetchUsingPK(_entitySelected.tcn_id);

                            if (_entityTableColumn != null)
                            {
                                // A separate form is created for each match, so selecting three
                                // linked rows opens three table-column summaries.
                                TableColumnSummaryForm _tableColumnSummaryForm = new TableColumnSummaryForm();
                                _tableColumnSummaryForm.SetDataSource(_entityTableColumn);
                                _tableColumnSummaryForm.Show();
                            }
                        }
                    }
                }
            }
            catch (Exception _exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }
        }
    }
}
