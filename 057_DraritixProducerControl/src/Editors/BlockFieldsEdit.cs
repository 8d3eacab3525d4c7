/*
 * Shows and edits, in a grid, the field definitions that belong to one block. A host calls
 * SetDataSource with the database settings, the block and a workbook. That call stores them,
 * builds a ModelCache and then has SetupFor bind the block and its fields, sorted by
 * fid_sorting_order, to two binding sources. The constructor replaces the designer's placeholder
 * header texts and tooltips with translated strings. The refresh button checks the connection,
 * refreshes the block's fields through the cache and rebinds the grid. The constructor,
 * SetDataSource, SetupFor and the click handler pass exceptions to ApplicationErrorHelper instead
 * of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer;
using Draritix.Producer.Control;
using System.Drawing;
using Excel=Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// The grid has nothing meaningful to show until SetDataSource has run, because both field
    /// filters read _blockSettings.
    /// </summary>
    public class BlockFieldsEdit : EditorBase
    {
        /// <summary>
        /// Block being edited. Both filter predicates compare each field's blk_id with this block's
        /// blk_id. SetupFor also reads its insert and update flags to decide whether the sync-back
        /// columns are visible.
        /// </summary>
        private iea_blocks_v _blockSettings;
        /// <summary>
        /// Database settings passed to ModelRepository.GetFields and used to build the ModelCache.
        /// </summary>
        private iea_database_v _settings;
        /// <summary>
        /// Created anew on every SetDataSource call and handed to Utility.RefreshFields by the
        /// refresh handler.
        /// </summary>
        private ModelCache _cache;
        private Excel.Workbook _workbook;
        /// <summary>
        /// The designer sets this to the iea_blocks_v type; SetupFor replaces that with the block
        /// instance itself.
        /// </summary>
        private System.Windows.Forms.BindingSource iea_blocks_vBindingSource;
        private System.Windows.Forms.Button refreshFieldsButton;
        private System.Windows.Forms.DataGridView fieldsDataGridView;
        /// <summary>
        /// Feeds fieldsDataGridView. SetupFor and the refresh handler each replace its DataSource
        /// with a new filtered field sequence.
        /// </summary>
        private System.Windows.Forms.BindingSource iea_fields_vBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_label_singularDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_internal_datatypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn fid_read_only_flagDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_expressionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn fid_expression_flagDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_expression_sync_back_fieldDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_precisionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_scaleDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_max_lengthDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn fid_replace_column_expressions_flagDataGridViewCheckBox;
        private System.Windows.Forms.DataGridViewCheckBoxColumn fid_sync_back_flagDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_default_valueDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_sorting_orderDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_list_sourceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_list_code_fieldDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_list_value_fieldDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn fid_description_originDataGridViewComboBoxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn fid_description_channelDataGridViewComboBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_description_valueDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_description_display_typeDataGridViewTextBoxColumn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private System.Windows.Forms.DataGridViewTextBoxColumn fid_list_sorting_expressionDataGridViewTextBoxColumn;

        /// <summary>
        /// The designer leaves header texts as raw property names such as "fid_label_singular";
        /// this constructor overwrites them and the tooltips with entries from
        /// DataContext.Current.Translations.
        /// </summary>
        public BlockFieldsEdit()
        {
            try
            {
                // Has to come first: before it runs, the column fields are null, and the
                // assignments below would throw.
                InitializeComponent();

                // Replaces the designer's "<<refresh>>" placeholder text.
                refreshFieldsButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_refresh_button;

                // General

                fid_nameDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_name;
                fid_nameDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_composition_fid_name_tip;
                fid_label_singularDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_label_singular;
                fid_label_singularDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_composition_fid_label_singular_tip;
                fid_internal_datatypeDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_datatype;
                fid_internal_datatypeDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_composition_fid_internal_datatype_tip;

                // Data Integration

                fid_sync_back_flagDataGridViewCheckBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_sync_back;
                fid_sync_back_flagDataGridViewCheckBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_expression_sync_back_field;
                fid_scaleDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_scale;
                fid_scaleDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_composition_fid_scale_tip;
                fid_max_lengthDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_maximum_length;
                fid_max_lengthDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_composition_fid_max_length_tip;
                fid_precisionDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_precision;
                fid_precisionDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_composition_fid_precision_tip;

                // Real-time Interface

                fid_expressionDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_expression;
                fid_expressionDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_expression_tip;
                fid_expression_flagDataGridViewCheckBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_formula;
                fid_expression_flagDataGridViewCheckBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_expression_flag_tip;
                fid_expression_sync_back_fieldDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_expression_sync_back_field;
                fid_expression_sync_back_fieldDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_expression_sync_back_field_tip;
                fid_replace_column_expressions_flagDataGridViewCheckBox.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_replace_column_expressions;
                fid_replace_column_expressions_flagDataGridViewCheckBox.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_replace_column_expressions_flag_tip;
                fid_read_only_flagDataGridViewCheckBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_read_only;
                fid_read_only_flagDataGridViewCheckBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_read_only_flag_tip;
                fid_default_valueDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_default_value;
                fid_default_valueDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_default_value_tip;

                // Lists

                fid_sorting_orderDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_position;
                fid_sorting_orderDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_sorting_order_tip;
                fid_list_code_fieldDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_list_code_field;
                fid_list_code_fieldDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_list_code_field_tip;
                fid_list_value_fieldDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_list_value_field;
                fid_list_value_fieldDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_list_value_field_tip;
                fid_list_sorting_expressionDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_list_sort_expression;
                fid_list_sorting_expressionDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_list_sort_expression_tip;
                fid_list_sourceDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_list_source;
                fid_list_sourceDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_list_source_tip;


                // Rich Text

                fid_description_originDataGridViewComboBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_description_origin;
                fid_description_originDataGridViewComboBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_description_origin_tip;
                fid_description_channelDataGridViewComboBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_description_channel;
                fid_description_channelDataGridViewComboBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_description_channel_tip;
                fid_description_valueDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_description_value;
                fid_description_valueDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_description_value_tip;
                fid_description_display_typeDataGridViewTextBoxColumn.HeaderText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_description_display_type;
                fid_description_display_typeDataGridViewTextBoxColumn.ToolTipText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_fid_description_display_type_tip;
            }
            catch (Exception e)
            {
                // A failure while building or translating is reported through ownerClass and
                // executionOptionsClass and not rethrown. The control is still created, possibly
                // with untranslated headers.
                Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
            }
        }

        /// <summary>
        /// Entry point for the host. Calling it again replaces the settings, the block, the
        /// workbook and the cache, then rebinds everything.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_blocks_v block, Excel.Workbook workbook)
        {
            try
            {
                _settings = settings;
                _blockSettings = block;
                _workbook = workbook;

                // A fresh cache per call means a later refresh always works against the most
                // recently supplied settings.
                _cache = new ModelCache(settings, null);

                // Runs only after the fields above are assigned, since GetFields reads _settings
                // and the filter reads _blockSettings.
                SetupFor(
                    owner, 
                    executionOptions);
            }
            catch (Exception e)
            {
                // Errors here are reported with the owner and options passed in, not the inherited
                // ownerClass and executionOptionsClass.
                Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Binds the block, sets the visibility of the sync-back columns, and loads the block's
        /// fields in sorting order.
        /// </summary>
        private void SetupFor(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // After this the block binding source holds the actual block object instead of a
                // type placeholder.
                iea_blocks_vBindingSource.DataSource = _blockSettings;

                // The sync-back flag column and the sync-back field column share one visibility
                // value. Both show only when the user holds the "fenladex_control_synchronize_upload"
                // privilege and the block allows inserts or updates. A privileged user on a block
                // that allows neither sees neither column.
                fid_sync_back_flagDataGridViewCheckBoxColumn.Visible =
                  fid_expression_sync_back_fieldDataGridViewTextBoxColumn.Visible =
                       Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_synchronize_upload")
                    && (_blockSettings.blk_allow_insert_flag || _blockSettings.blk_allow_update_flag);

                // GetFields returns fields for the whole database settings, so the Where keeps
                // only this block's rows. For example, fields with blk_id 7 at orders 3 and 1,
                // plus one with blk_id 8, show for block 7 as order 1, then order 3. The LINQ
                // query is deferred, so the filter reads _blockSettings when the sequence is
                // enumerated.
                var fields = ModelRepository.GetFields(owner, executionOptions, _settings)
                    .Where(iea_fields_vFilter)
                    .OrderBy(n => n.fid_sorting_order);

                // Replacing the DataSource rebinds the grid through the binding source.
                iea_fields_vBindingSource.DataSource = fields;
            }
            catch (Exception e)
            {
                Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Re-reads this block's field definitions after asking Utility to refresh them. Nothing
        /// changes unless the connection check succeeds.
        /// </summary>
        private void refreshFieldsButton_Click(object sender, EventArgs e)
        {
            try
            {
                // CheckConnection is called with two false flags. A false result skips the refresh
                // entirely.
                if (Utility.Current.CheckConnection(ownerClass, executionOptionsClass, false, false))
                {
                    // Runs before the re-read below so that GetFields returns the refreshed
                    // definitions.
                    Utility.Current.RefreshFields(ownerClass, executionOptionsClass, _cache, _blockSettings, false);

                    // Unlike SetupFor there is no OrderBy here, so after a refresh the rows appear
                    // in the order GetFields returns them, not by fid_sorting_order.
                    var fields = ModelRepository.GetFields(ownerClass, executionOptionsClass, _settings)
                        .Where(MatchOnBlock);

                    iea_fields_vBindingSource.DataSource = fields;
                }
                else
                {
                    // A missing connection is only logged at Info level under id itgenbft003. The
                    // grid keeps its previous rows.
                    DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "Connection not established. Field list not refreshed.", "itgenbft003", null, null, null, null, LoggingLevel.Info);
                }
            }
            catch (Exception ex)
            {
                // Errors in the refresh or the rebind are reported through ownerClass and
                // executionOptionsClass.
                Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Builds the layout: a one-column table whose first row holds the grid and whose second,
        /// 76-pixel row holds the refresh button, anchored bottom-right. AutoGenerateColumns is
        /// false, so the grid shows only the columns added to Columns. Users cannot add or delete
        /// rows. The name, datatype, precision, scale, max length and sorting order columns are
        /// read-only; the others can be edited. The button's Click handler is also wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Draritix.Producer.Control.Editors.BlockFieldsEdit));
            iea_blocks_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.fieldsDataGridView = new System.Windows.Forms.DataGridView();
            this.fid_nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_label_singularDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_internal_datatypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_read_only_flagDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fid_expressionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_expression_flagDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_precisionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_scaleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_max_lengthDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_replace_column_expressions_flagDataGridViewCheckBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fid_sync_back_flagDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.fid_default_valueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_sorting_orderDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_list_sourceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_list_code_fieldDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_list_value_fieldDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_description_originDataGridViewComboBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.fid_description_channelDataGridViewComboBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.fid_description_valueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fid_description_display_typeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            iea_fields_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.refreshFieldsButton = new System.Windows.Forms.Button();
            this.fid_list_sorting_expressionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(iea_blocks_vBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(iea_fields_vBindingSource)).BeginInit();
            this.tableLayoutPanel10.SuspendLayout();
            this.SuspendLayout();
            // 
            // iea_blocks_vBindingSource
            // 
            iea_blocks_vBindingSource.DataSource = typeof(iea_blocks_v);
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.AutoScroll = true;
            this.tableLayoutPanel10.ColumnCount = 1;
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel10.Controls.Add(this.fieldsDataGridView, 0, 0);
            this.tableLayoutPanel10.Controls.Add(this.refreshFieldsButton, 0, 1);
            this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel10.Location = new System.Drawing.Point(8, 7);
            this.tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            this.tableLayoutPanel10.RowCount = 2;
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            this.tableLayoutPanel10.Size = new System.Drawing.Size(2113, 1883);
            this.tableLayoutPanel10.TabIndex = 2;
            // 
            // fieldsDataGridView
            // 
            this.fieldsDataGridView.AllowUserToAddRows = false;
            this.fieldsDataGridView.AllowUserToDeleteRows = false;
            this.fieldsDataGridView.AllowUserToOrderColumns = true;
            this.fieldsDataGridView.AutoGenerateColumns = false;
            this.fieldsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.fieldsDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.fieldsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fieldsDataGridView.Columns.AddRange(this.fid_nameDataGridViewTextBoxColumn, this.fid_label_singularDataGridViewTextBoxColumn, this.fid_internal_datatypeDataGridViewTextBoxColumn, this.fid_read_only_flagDataGridViewCheckBoxColumn, this.fid_expressionDataGridViewTextBoxColumn, this.fid_expression_flagDataGridViewCheckBoxColumn, this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn, this.fid_precisionDataGridViewTextBoxColumn, this.fid_scaleDataGridViewTextBoxColumn, this.fid_max_lengthDataGridViewTextBoxColumn, this.fid_replace_column_expressions_flagDataGridViewCheckBox, this.fid_sync_back_flagDataGridViewCheckBoxColumn, this.fid_default_valueDataGridViewTextBoxColumn, this.fid_sorting_orderDataGridViewTextBoxColumn, this.fid_list_sourceDataGridViewTextBoxColumn, this.fid_list_code_fieldDataGridViewTextBoxColumn, this.fid_list_value_fieldDataGridViewTextBoxColumn, this.fid_description_originDataGridViewComboBoxColumn, this.fid_description_channelDataGridViewComboBoxColumn, this.fid_description_valueDataGridViewTextBoxColumn, this.fid_description_display_typeDataGridViewTextBoxColumn);
            this.fieldsDataGridView.DataSource = iea_fields_vBindingSource;
            this.fieldsDataGridView.Dock = DockStyle.Fill;
            this.fieldsDataGridView.Location = new Point(8, 7);
            this.fieldsDataGridView.Margin = new Padding(8, 7, 8, 7);
            this.fieldsDataGridView.MinimumSize = new System.Drawing.Size(800, 119);
            this.fieldsDataGridView.Name = "dataGridView1";
            this.fieldsDataGridView.Size = new Size(2097, 1793);
            this.fieldsDataGridView.TabIndex = 0;
            // 
            // fid_nameDataGridViewTextBoxColumn
            // 
            this.fid_nameDataGridViewTextBoxColumn.DataPropertyName = "fid_name";
            this.fid_nameDataGridViewTextBoxColumn.Frozen = true;
            this.fid_nameDataGridViewTextBoxColumn.HeaderText = "{res:fenladex_name}";
            this.fid_nameDataGridViewTextBoxColumn.MinimumWidth = 200;
            this.fid_nameDataGridViewTextBoxColumn.Name = "fid_nameDataGridViewTextBoxColumn";
            this.fid_nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.fid_nameDataGridViewTextBoxColumn.Width = 283;
            // 
            // fid_label_singularDataGridViewTextBoxColumn
            // 
            this.fid_label_singularDataGridViewTextBoxColumn.DataPropertyName = "fid_label_singular";
            this.fid_label_singularDataGridViewTextBoxColumn.HeaderText = "fid_label_singular";
            this.fid_label_singularDataGridViewTextBoxColumn.MinimumWidth = 200;
            this.fid_label_singularDataGridViewTextBoxColumn.Name = "fid_label_singularDataGridViewTextBoxColumn";
            this.fid_label_singularDataGridViewTextBoxColumn.Width = 293;
            // 
            // fid_internal_datatypeDataGridViewTextBoxColumn
            // 
            this.fid_internal_datatypeDataGridViewTextBoxColumn.DataPropertyName = "fid_internal_datatype";
            this.fid_internal_datatypeDataGridViewTextBoxColumn.HeaderText = "fid_internal_datatype";
            this.fid_internal_datatypeDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_internal_datatypeDataGridViewTextBoxColumn.Name = "fid_internal_datatypeDataGridViewTextBoxColumn";
            this.fid_internal_datatypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.fid_internal_datatypeDataGridViewTextBoxColumn.Width = 335;
            // 
            // fid_read_only_flagDataGridViewCheckBoxColumn
            // 
            this.fid_read_only_flagDataGridViewCheckBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_read_only_flagDataGridViewCheckBoxColumn.DataPropertyName = "fid_read_only_flag";
            this.fid_read_only_flagDataGridViewCheckBoxColumn.FillWeight = 10;
            this.fid_read_only_flagDataGridViewCheckBoxColumn.HeaderText = "fid_read_only_flag";
            this.fid_read_only_flagDataGridViewCheckBoxColumn.MinimumWidth = 100;
            this.fid_read_only_flagDataGridViewCheckBoxColumn.Name = "fid_read_only_flagDataGridViewCheckBoxColumn";
            this.fid_read_only_flagDataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
            this.fid_read_only_flagDataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.fid_read_only_flagDataGridViewCheckBoxColumn.Width = 302;
            // 
            // fid_expressionDataGridViewTextBoxColumn
            // 
            this.fid_expressionDataGridViewTextBoxColumn.DataPropertyName = "fid_expression";
            this.fid_expressionDataGridViewTextBoxColumn.HeaderText = "fid_expression";
            this.fid_expressionDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.fid_expressionDataGridViewTextBoxColumn.Name = "fid_expressionDataGridViewTextBoxColumn";
            this.fid_expressionDataGridViewTextBoxColumn.Width = 253;
            // 
            // fid_expression_flagDataGridViewCheckBoxColumn
            // 
            this.fid_expression_flagDataGridViewCheckBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_expression_flagDataGridViewCheckBoxColumn.DataPropertyName = "fid_expression_flag";
            this.fid_expression_flagDataGridViewCheckBoxColumn.HeaderText = "fid_expression_flag";
            this.fid_expression_flagDataGridViewCheckBoxColumn.MinimumWidth = 100;
            this.fid_expression_flagDataGridViewCheckBoxColumn.Name = "fid_expression_flagDataGridViewCheckBoxColumn";
            this.fid_expression_flagDataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
            this.fid_expression_flagDataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.fid_expression_flagDataGridViewCheckBoxColumn.Width = 315;
            // 
            // fid_expression_sync_back_fieldDataGridViewTextBoxColumn
            // 
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn.DataPropertyName = "fid_expression_sync_back_field";
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn.HeaderText = "fid_expression_sync_back_field";
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn.MinimumWidth = 200;
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn.Name = "fid_expression_sync_back_fieldDataGridViewTextBoxColumn";
            this.fid_expression_sync_back_fieldDataGridViewTextBoxColumn.Width = 470;
            // 
            // fid_precisionDataGridViewTextBoxColumn
            // 
            this.fid_precisionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_precisionDataGridViewTextBoxColumn.DataPropertyName = "fid_precision";
            this.fid_precisionDataGridViewTextBoxColumn.HeaderText = "fid_precision";
            this.fid_precisionDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_precisionDataGridViewTextBoxColumn.Name = "fid_precisionDataGridViewTextBoxColumn";
            this.fid_precisionDataGridViewTextBoxColumn.ReadOnly = true;
            this.fid_precisionDataGridViewTextBoxColumn.Width = 230;
            // 
            // fid_scaleDataGridViewTextBoxColumn
            // 
            this.fid_scaleDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_scaleDataGridViewTextBoxColumn.DataPropertyName = "fid_scale";
            this.fid_scaleDataGridViewTextBoxColumn.HeaderText = "fid_scale";
            this.fid_scaleDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_scaleDataGridViewTextBoxColumn.Name = "fid_scaleDataGridViewTextBoxColumn";
            this.fid_scaleDataGridViewTextBoxColumn.ReadOnly = true;
            this.fid_scaleDataGridViewTextBoxColumn.Width = 182;
            // 
            // fid_max_lengthDataGridViewTextBoxColumn
            // 
            this.fid_max_lengthDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_max_lengthDataGridViewTextBoxColumn.DataPropertyName = "fid_max_length";
            this.fid_max_lengthDataGridViewTextBoxColumn.HeaderText = "fid_max_length";
            this.fid_max_lengthDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_max_lengthDataGridViewTextBoxColumn.Name = "fid_max_lengthDataGridViewTextBoxColumn";
            this.fid_max_lengthDataGridViewTextBoxColumn.ReadOnly = true;
            this.fid_max_lengthDataGridViewTextBoxColumn.Width = 262;
            // 
            // fid_replace_column_expressions_flagDataGridViewCheckBox
            // 
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.DataPropertyName = "fid_replace_column_expressions_flag";
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.HeaderText = "fid_replace_column_expressions_flag";
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.MinimumWidth = 100;
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.Name = "fid_replace_column_expressions_flagDataGridViewCheckBox";
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.Resizable = DataGridViewTriState.False;
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.SortMode = DataGridViewColumnSortMode.Automatic;
            this.fid_replace_column_expressions_flagDataGridViewCheckBox.Width = 545;
            // 
            // fid_sync_back_flagDataGridViewCheckBoxColumn
            // 
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.DataPropertyName = "fid_sync_back_flag";
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.HeaderText = "fid_sync_back_flag";
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.MinimumWidth = 100;
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.Name = "fid_sync_back_flagDataGridViewCheckBoxColumn";
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.fid_sync_back_flagDataGridViewCheckBoxColumn.Width = 310;
            // 
            // fid_default_valueDataGridViewTextBoxColumn
            // 
            this.fid_default_valueDataGridViewTextBoxColumn.DataPropertyName = "fid_default_value";
            this.fid_default_valueDataGridViewTextBoxColumn.HeaderText = "fid_default_value";
            this.fid_default_valueDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_default_valueDataGridViewTextBoxColumn.Name = "fid_default_valueDataGridViewTextBoxColumn";
            this.fid_default_valueDataGridViewTextBoxColumn.Width = 286;
            // 
            // fid_sorting_orderDataGridViewTextBoxColumn
            // 
            this.fid_sorting_orderDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.fid_sorting_orderDataGridViewTextBoxColumn.DataPropertyName = "fid_sorting_order";
            this.fid_sorting_orderDataGridViewTextBoxColumn.HeaderText = "fid_sorting_order";
            this.fid_sorting_orderDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_sorting_orderDataGridViewTextBoxColumn.Name = "fid_sorting_orderDataGridViewTextBoxColumn";
            this.fid_sorting_orderDataGridViewTextBoxColumn.ReadOnly = true;
            this.fid_sorting_orderDataGridViewTextBoxColumn.Width = 282;
            // 
            // fid_list_sourceDataGridViewTextBoxColumn
            // 
            this.fid_list_sourceDataGridViewTextBoxColumn.DataPropertyName = "fid_list_source";
            this.fid_list_sourceDataGridViewTextBoxColumn.HeaderText = "fid_list_source";
            this.fid_list_sourceDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_list_sourceDataGridViewTextBoxColumn.Name = "fid_list_sourceDataGridViewTextBoxColumn";
            this.fid_list_sourceDataGridViewTextBoxColumn.Width = 251;
            // 
            // fid_list_code_fieldDataGridViewTextBoxColumn
            // 
            this.fid_list_code_fieldDataGridViewTextBoxColumn.DataPropertyName = "fid_list_code_field";
            this.fid_list_code_fieldDataGridViewTextBoxColumn.HeaderText = "fid_list_code_field";
            this.fid_list_code_fieldDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_list_code_fieldDataGridViewTextBoxColumn.Name = "fid_list_code_fieldDataGridViewTextBoxColumn";
            this.fid_list_code_fieldDataGridViewTextBoxColumn.Width = 297;
            // 
            // fid_list_value_fieldDataGridViewTextBoxColumn
            // 
            this.fid_list_value_fieldDataGridViewTextBoxColumn.DataPropertyName = "fid_list_value_field";
            this.fid_list_value_fieldDataGridViewTextBoxColumn.HeaderText = "fid_list_value_field";
            this.fid_list_value_fieldDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.fid_list_value_fieldDataGridViewTextBoxColumn.Name = "fid_list_value_fieldDataGridViewTextBoxColumn";
            this.fid_list_value_fieldDataGridViewTextBoxColumn.Width = 304;
            // 
            // fid_description_originDataGridViewComboBoxColumn
            // 
            this.fid_description_originDataGridViewComboBoxColumn.DataPropertyName = "fid_description_origin";
            this.fid_description_originDataGridViewComboBoxColumn.HeaderText = "fid_description_origin";
            this.fid_description_originDataGridViewComboBoxColumn.MinimumWidth = 100;
            this.fid_description_originDataGridViewComboBoxColumn.Name = "fid_description_originDataGridViewComboBoxColumn";
            this.fid_description_originDataGridViewComboBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.fid_description_originDataGridViewComboBoxColumn.Width = 340;
            // 
            // fid_description_channelDataGridViewComboBoxColumn
            // 
            this.fid_description_channelDataGridViewComboBoxColumn.DataPropertyName = "fid_description_channel";
            this.fid_description_channelDataGridViewComboBoxColumn.HeaderText = "fid_description_channel";
            this.fid_description_channelDataGridViewComboBoxColumn.MinimumWidth = 100;
            this.fid_description_channelDataGridViewComboBoxColumn.Name = "fid_description_channelDataGridViewComboBoxColumn";
            this.fid_description_channelDataGridViewComboBoxColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.fid_description_channelDataGridViewComboBoxColumn.Width = 370;
            // 
            // fid_description_valueDataGridViewTextBoxColumn
            // 
            this.fid_description_valueDataGridViewTextBoxColumn.DataPropertyName = "fid_description_value";
            this.fid_description_valueDataGridViewTextBoxColumn.HeaderText = "fid_description_value";
            this.fid_description_valueDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.fid_description_valueDataGridViewTextBoxColumn.Name = "fid_description_valueDataGridViewTextBoxColumn";
            this.fid_description_valueDataGridViewTextBoxColumn.Width = 338;
            // 
            // fid_description_display_typeDataGridViewTextBoxColumn
            // 
            this.fid_description_display_typeDataGridViewTextBoxColumn.DataPropertyName = "fid_description_display_type";
            this.fid_description_display_typeDataGridViewTextBoxColumn.HeaderText = "fid_description_display_type";
            this.fid_description_display_typeDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.fid_description_display_typeDataGridViewTextBoxColumn.Name = "fid_description_display_typeDataGridViewTextBoxColumn";
            this.fid_description_display_typeDataGridViewTextBoxColumn.Width = 428;
            // 
            // iea_fields_vBindingSource
            // 
            iea_fields_vBindingSource.DataSource = typeof(iea_fields_v);
            // 
            // refreshFieldsButton
            // 
            this.refreshFieldsButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.refreshFieldsButton.Location = new Point(1838, 1821);
            this.refreshFieldsButton.Margin = new Padding(8, 7, 8, 7);
            this.refreshFieldsButton.Name = "refreshFieldsButton";
            this.refreshFieldsButton.Size = new Size(267, 55);
            this.refreshFieldsButton.TabIndex = 1;
            this.refreshFieldsButton.Text = "<<refresh>>";
            this.refreshFieldsButton.UseVisualStyleBackColor = true;
            this.refreshFieldsButton.Click += new EventHandler(this.refreshFieldsButton_Click);
            // 
            // fid_list_sorting_expressionDataGridViewTextBoxColumn
            // 
            this.fid_list_sorting_expressionDataGridViewTextBoxColumn.DataPropertyName = "fid_list_sorting_field";
            this.fid_list_sorting_expressionDataGridViewTextBoxColumn.HeaderText = "fid_list_sorting_field";
            this.fid_list_sorting_expressionDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.fid_list_sorting_expressionDataGridViewTextBoxColumn.Name = "fid_list_sorting_expressionDataGridViewTextBoxColumn";
            this.fid_list_sorting_expressionDataGridViewTextBoxColumn.Width = 150;
            // 
            // BlockFieldsEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel10);
            this.Margin = new Padding(8, 7, 8, 7);
            this.Name = "BlockFieldsEdit";
            this.Size = new Size(2149, 1955);
            ((System.ComponentModel.ISupportInitialize)(iea_blocks_vBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(iea_fields_vBindingSource)).EndInit();
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel10.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Filter used by SetupFor. It throws if _blockSettings is still null, which happens when
        /// the sequence is enumerated before SetDataSource has run.
        /// </summary>
        private bool iea_fields_vFilter(iea_fields_v e)
        {
            return e.blk_id == _blockSettings.blk_id;
        }

        /// <summary>
        /// Same test as iea_fields_vFilter, used by the refresh handler. Changing one without the
        /// other would make the initial load and a refresh show different rows.
        /// </summary>
        private bool MatchOnBlock(iea_fields_v e)
        {
            return e.blk_id == _blockSettings.blk_id;
        }
    }
}
