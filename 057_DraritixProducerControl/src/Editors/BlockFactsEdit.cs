/*
 * Edits one block's query definition in one of two modes: automated, built from a business object
 * with key, transaction, order, select, filter and ordering fields, or manual, a free SQL
 * statement. The constructor sets translated texts, hides the synchronize/upload rows for users
 * without that privilege and starts loading business object names in the background. The public
 * SetDataSource must run before the buttons are used: it binds the block, creates the model cache
 * shared by the four code editors and SQL construction, and applies the block's mode.
 * SetAutomatedSelected keeps the block's mode, both radio buttons and both split panels in step.
 */
namespace Draritix.Producer.Control.Editors
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Draritix.Basics;
    using Draritix.Data;
    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;
    using Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Control for editing a block in facts format.
    /// </summary>
    public partial class BlockFactsEdit : EditorBase
    {
        /// <summary>
        /// The block being edited, shared with the binding source and changed by
        /// SetAutomatedSelected; null until the public SetDataSource runs.
        /// </summary>
        iea_blocks_v            _block;
        iea_database_v    _settings;
        /// <summary>
        /// Built anew on every public SetDataSource call from the settings, then shared by all four
        /// code editors, SQL construction and field refresh.
        /// </summary>
        ModelCache         _modelCache;
        Workbook           _workbook;

        /// <summary>
        /// Constructs the control.
        /// </summary>
        public BlockFactsEdit()
        {
            // Any failure in layout, translation or the privilege check goes to the error handler
            // instead of leaving the constructor.
            try
            {
                this.InitializeComponent();

                // Replaces the designer's placeholder button texts with translated ones.
                this.showFactsButton.Text             = DataContext.Current.Translations.fenladex_show_facts;
                this.copyQueryToClipboardButton.Text  = DataContext.Current.Translations.fenladex_copy_query;
                this.refreshFieldsButton.Text         = DataContext.Current.Translations.fenladex_refresh_button;

                this.automatedSqlRadioButton.Text = DataContext.Current.Translations.fenladex_business_object;
                this.manualSqlRadioButton.Text    = DataContext.Current.Translations.fenladex_free_format_sql;

                // Without this privilege the primary key, transaction expression and upload order
                // rows, nine controls in all, are hidden by one chained assignment; the download
                // order row stays visible.
                if (!Utility.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_control_synchronize_upload"))
                {
                    this.blk_primary_keyExpressionLabel.Visible                =
                    this.blk_primary_keyExpressionTextBox.Visible              =
                    this.blk_primary_keyExpressionInformationButton.Visible    =
                    this.blk_transaction_expressionLabel.Visible               =
                    this.blk_transaction_expressionTextBox.Visible             =
                    this.blk_transaction_expressionInformationButton.Visible   =
                    this.blk_upload_orderLabel.Visible          =
                    this.blk_upload_orderTextBox.Visible        =
                    this.blk_upload_orderInformationButton.Visible = false;
                }

                // Not awaited: the constructor returns before the list is filled, and errors are
                // handled inside the method.
                this.FillBusinessObjectsAsync();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // If the handle is created before SetDataSource, _block is still null and
            // SetDataSource applies the mode itself later; otherwise the mode is applied again
            // here once the control has a handle.
            if (_block != null)
            {
                this.SetAutomatedSelected(_block.blk_sql_mode == iea_blocks_vBlk_sql_mode.AUTOMATIC);
            }
        }

        private async void FillBusinessObjectsAsync()
        {
            try
            {
                ConnectionManager manager = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

                // Metadata is read on a pool thread; the continuation resumes on the UI thread's
                // synchronization context, so the combo box can be changed afterwards.
                DatabaseMetadata metadata = await Task.Run(() => manager.GetDatabaseMetadata(ownerClass, executionOptionsClass));

                List <string> definitions = new List<string>();

                if (metadata != null)
                {
                    // Flattens the object definitions of every container into qualified names;
                    // null metadata leaves the list empty, so the combo box ends up cleared.
                    foreach (ObjectDefinition objectDefinition in metadata.Values.SelectMany(containerMetadata => containerMetadata.ObjectDefinitions))
                    {
                        definitions.Add(objectDefinition.GetFullQualifiedName(ownerClass, executionOptionsClass));
                    }
                }

                // The combo box is Sorted, so the order in which names are added does not matter.
                this.blk_select_business_objectComboBox.Items.Clear();
                this.blk_select_business_objectComboBox.Items.AddRange(definitions.ToArray());
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Stores the block, settings and workbook, creates a fresh model cache from the settings,
        /// then does the binding in the private overload.
        /// </summary>
        public void SetDataSource(
            Draritix.Basics.GlobalState        owner,
            Draritix.Basics.ExecutionOptions   executionOptions,
            iea_database_v                settings,
            iea_blocks_v                   block,
            Workbook                        workbook
            )
        {
            try
            {
                _settings          = settings;
                _block             = block;
                _workbook          = workbook;

                _modelCache         = new ModelCache(settings, null);

                this.SetDataSource(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        private void SetDataSource(
            Draritix.Basics.GlobalState        owner,
            Draritix.Basics.ExecutionOptions   executionOptions
            )
        {
            try
            {
                ModelRepository.GetBlocks(owner, executionOptions, _settings);

                // The designer bindings use OnPropertyChanged, so every edit in a bound text box
                // or editor is written straight into this block's properties.
                this.blkBindingSource.DataSource = _block;

                ParameterList modelParameterList = ModelRepository.GetParametersFromModelParameters(
                    owner,
                    executionOptions,
                    _settings);

                // All four editors share the cache and parameter list and differ only in the two
                // boolean flags: true/true here, false/true for the select clause, false/false for
                // filter and ordering.
                this.blk_sql_statementEditor.SetDataSource(
                    owner, 
                    executionOptions,
                    _modelCache,
                    null,
                    true,
                    true,
                    modelParameterList);

                this.blk_select_clauseEditor.SetDataSource(
                    owner, 
                    executionOptions,
                    _modelCache,
                    null,
                    false,
                    true,
                    modelParameterList);

                this.blk_select_filter_clauseEditor.SetDataSource(
                    owner,
                    executionOptions,
                    _modelCache,
                    null,
                    false,
                    false,
                    modelParameterList);

                this.blk_select_ordering_clauseEditor.SetDataSource(
                    owner,
                    executionOptions,
                    _modelCache,
                    null,
                    false,
                    false,
                    modelParameterList);

                // Applying the mode can change a radio button's Checked state, which fires the
                // CheckedChanged handlers; they call back with the same value and find nothing
                // left to change.
                this.SetAutomatedSelected(_block.blk_sql_mode == iea_blocks_vBlk_sql_mode.AUTOMATIC);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Builds the query through the same call as Show facts, but with the second boolean flag
        /// true instead of false; the parameter list and column outputs are ignored and only the
        /// SQL text goes to the clipboard.
        /// </summary>
        private void Block_BlockFactsClickToClipboard(object sender, EventArgs e)
        {
            try
            {
                ParameterList              parameterList;
                Dictionary<string, DatabaseColumn> columns;
                Dictionary<string, DatabaseColumn> allColumns;

                string sql = Utility.Current.ConstructSql(
                    ownerClass,
                    executionOptionsClass,
                    _modelCache,
                    _block,
                    out parameterList,
                    out columns,
                    out allColumns,
                    false,
                    true,
                    null,
                    false,
                    false
                );

                Utility.Current.SetClipboardText(ownerClass, executionOptionsClass, "itgenccb002", sql);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void Block_BlockFactsClick(object sender, EventArgs e)
        {
            try
            {
                // Times only query construction; the elapsed milliseconds are written to the trace
                // with the SQL length, which is 0 when the SQL is null.
                Stopwatch sw = Stopwatch.StartNew();

                DraritixTrace.WriteLine(
                    ownerClass,
                    executionOptionsClass,
                  $"Show facts clicked for block on business object '{_block.blk_select_business_object}'.",
                    "itgenbft004");

                // Without a connection nothing is shown to the user; only a trace entry is
                // written.
                if (Utility.Current.CheckConnection(ownerClass, executionOptionsClass))
                {
                    ParameterList              parameterList;
                    Dictionary<string, DatabaseColumn> columns;
                    Dictionary<string, DatabaseColumn> allColumns;

                    string sql = Utility.Current.ConstructSql(
                        ownerClass, 
                        executionOptionsClass, 
                        _modelCache, 
                        _block,
                        out parameterList, 
                        out columns, 
                        out allColumns,
                        false,
                        false,
                        null,
                        false,
                        false
                        );

                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                      $"Show facts: constructed query of {sql?.Length??0:N0} characters in {sw.ElapsedMilliseconds:N0} ms.", 
                      "itgenbft005",
                      elapsedMilliseconds: sw.ElapsedMilliseconds);

                    // The form is modal, owned by this control, and disposed as soon as ShowDialog
                    // returns.
                    using (FactsForm factsForm = new FactsForm(ownerClass, executionOptionsClass))
                    {
                        factsForm.SetDataSource(ownerClass, executionOptionsClass, sql, parameterList, _block.blk_select_business_object);

                        factsForm.ShowDialog(this);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "Connection not established. Facts not shown.",
                        "itgenbft001");
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void RefreshFieldsButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Refreshes the block's field list through the shared cache, but only when a
                // connection can be established; otherwise it only writes a trace line.
                if (Utility.Current.CheckConnection(ownerClass, executionOptionsClass))
                {
                    Utility.Current.RefreshFields(
                        ownerClass,
                        executionOptionsClass,
                        _modelCache,
                        _block,
                        false);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerClass,
                        executionOptionsClass,
                        "Connection not established. Field list not refreshed.",
                        "itgenbft002");
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Reads the automated button regardless of sender: both radio buttons sit in the same
        /// panel and exclude each other, so one click fires both handlers with the same result.
        /// </summary>
        private void BlockFactsEdit_IsManualCheckChanged(object sender, EventArgs e)
        {
            try
            {
                this.SetAutomatedSelected(this.automatedSqlRadioButton.Checked);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void BlockFactsEdit_IsAutomatedCheckChanged(object sender, EventArgs e)
        {
            try
            {
                this.SetAutomatedSelected(this.automatedSqlRadioButton.Checked);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Each write is guarded by a comparison, so re-entrant calls from CheckedChanged change
        /// nothing once state agrees. Example, user clicks Manual: called with false, the mode
        /// becomes MANUAL, the automated button is already unchecked, Panel2 (automated fields) was
        /// shown so it collapses, Manual is already checked, and Panel1 (manual SQL) is expanded.
        /// </summary>
        private void SetAutomatedSelected(bool isAutomatedSelected)
        {
            try
            {
                // Update the data source.
                if (isAutomatedSelected && _block.blk_sql_mode != iea_blocks_vBlk_sql_mode.AUTOMATIC)
                {
                    // The mode is only written when it differs from the requested one; otherwise
                    // the block stays untouched.
                    _block.blk_sql_mode = iea_blocks_vBlk_sql_mode.AUTOMATIC;
                }
                else if (!isAutomatedSelected && _block.blk_sql_mode != iea_blocks_vBlk_sql_mode.MANUAL)
                {
                    _block.blk_sql_mode = iea_blocks_vBlk_sql_mode.MANUAL;
                }

                // Update the user interface.
                if (this.automatedSqlRadioButton.Checked != isAutomatedSelected)
                {
                    this.automatedSqlRadioButton.Checked = isAutomatedSelected;
                }

                // Panel2 holds the automated fields, so it is collapsed exactly when manual mode
                // is chosen.
                if (this.splitContainer1.Panel2Collapsed == isAutomatedSelected)
                {
                    this.splitContainer1.Panel2Collapsed = !isAutomatedSelected;
                }

                if (this.manualSqlRadioButton.Checked == isAutomatedSelected)
                {
                    this.manualSqlRadioButton.Checked = !isAutomatedSelected;
                }

                // Panel1 holds the manual SQL editor and is collapsed exactly when automated mode
                // is chosen.
                if (this.splitContainer1.Panel1Collapsed != isAutomatedSelected)
                {
                    this.splitContainer1.Panel1Collapsed = isAutomatedSelected;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }
    }
}
