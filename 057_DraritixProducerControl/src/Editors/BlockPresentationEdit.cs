/*
 * Windows Forms editor for how one block is placed and framed: a layout range text, a choice
 * between an absolute start position (column, row, worksheet) and anchoring to another block's
 * corner with offsets, and a hosted WPF border and constraint editor. The constructor builds the
 * controls and swaps in translated texts. After that, a caller must use the public SetDataSource,
 * which stores the block, settings and workbook before the private overload fills the lookup lists
 * and binds the block. The bound controls and the radio-button handler both write straight into
 * the same _block object, so it holds every edit as it is made. Two click handlers build SQL for
 * the block through Utility.ConstructSql, either copying it to the clipboard or showing the
 * resulting facts in a dialog.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Producer.Windows.Forms;
using System;
using Draritix.Producer.Data;
using Draritix.Producer.Control.Integration;
using System.Windows.Forms.Integration;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;

namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Hosts every positioning control inside tableLayoutPanel4; the border and constraint editor
    /// sits in its third row through elementHost1.
    /// </summary>
    public class BlockPresentationEdit : EditorBase
    {

        /// <summary>
        /// The block being edited. It is the data source of _block_presentation_bindingSource and
        /// is also rewritten directly by BlockPresentationAbsAncCheckedChanged.
        /// </summary>
        private iea_blocks_v _block;
        /// <summary>
        /// Passed to ModelRepository.GetBlocks to list anchor candidates and to the ModelCache
        /// built in SetDataSource.
        /// </summary>
        private iea_database_v _settings;
        /// <summary>
        /// Rebuilt on each public SetDataSource call and used only as the cache argument of
        /// Utility.Current.ConstructSql.
        /// </summary>
        private ModelCache _cache;
        /// <summary>
        /// Used only to construct the BorderAndConstraintViewModel.
        /// </summary>
        private Workbook _workbook;
        /// <summary>
        /// Typed to iea_blocks_v at design time so bindings resolve; its DataSource becomes _block
        /// in SetDataSource. Every field binding uses OnPropertyChanged, so a control change
        /// reaches the block at once.
        /// </summary>
        private BindingSource _block_presentation_bindingSource;
        private AdvancedTextBox blk_layout_rangeTextBox;
        private RadioButton anchoredRadioButton;
        private RadioButton absoluteRadioButton;
        private GroupBox anchoredPositioningGroupBox;
        private GroupBox absolutePositioningGroupBox;
        /// <summary>
        /// The start-position spinners accept whole numbers from 1 to 1,000,000 with zero decimal
        /// places.
        /// </summary>
        private NullableNumericUpDown blk_start_position_zNumericUpDown;
        private NullableNumericUpDown blk_start_position_yNumericUpDown;
        private NullableNumericUpDown blk_start_position_xNumericUpDown;
        private NullableComboBox blk_anchor_to_cornerComboBox;
        /// <summary>
        /// Lists the blocks from blkBindingSource, shows blk_code and stores the chosen blk_id into
        /// the block's blk_id_anchor_to.
        /// </summary>
        private NullableComboBox blk_id_anchor_toComboBox;
        /// <summary>
        /// The offset spinners range from -1,000,000 to 1,000,000; the decimal constructor's fourth
        /// int sets the sign bit for the minimum.
        /// </summary>
        private NullableNumericUpDown blk_anchor_offset_zNumericUpDown;
        private NullableNumericUpDown blk_anchor_offset_yNumericUpDown;
        private NullableNumericUpDown blk_anchor_offset_xNumericUpDown;
        /// <summary>
        /// Holds the copied list of blocks built in SetDataSource for the anchor-to combo.
        /// </summary>
        private BindingSource blkBindingSource;
        /// <summary>
        /// Receives the corner dictionary; the corner combo shows each entry's Value and stores its
        /// Key, a corner enum, into blk_anchor_to_corner.
        /// </summary>
        private BindingSource cornersBindingSource;
        private InformationButton blk_layout_rangeInformationButton;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tableLayoutPanel8;
        private TableLayoutPanel tableLayoutPanel9;
        /// <summary>
        /// Shown instead of allowing edits when the block already has a done layout; see
        /// SetDataSource.
        /// </summary>
        private InformationButton blk_start_position_zWarningInformationButton;
        private InformationButton blk_anchor_offset_zWarningInformationButton;
        private AdvancedLabel blk_layout_rangeLabel;
        private AdvancedLabel startPositionLabel;
        private AdvancedLabel blk_start_position_xLabel;
        private AdvancedLabel blk_start_position_yLabel;
        private AdvancedLabel blk_start_position_zLabel;
        private AdvancedLabel blk_id_anchor_toLabel;
        private AdvancedLabel blk_anchor_to_cornerLabel;
        private AdvancedLabel blk_anchor_offset_xLabel;
        private AdvancedLabel blk_anchor_offset_yLabel;
        private AdvancedLabel blk_anchor_offset_zLabel;
        private AdvancedLabel constrainLabel;
        private ElementHost elementHost1;
        /// <summary>
        /// A WPF BorderAndConstraint control, not a BindingSource; it is the child of elementHost1
        /// and gets its view model through its own SetDataSource.
        /// </summary>
        private BorderAndConstraint _constraint_and_border_specification_bindingSource;
        private AdvancedLabel labelOffsets;


        /// <summary>
        /// Any failure while building or translating controls is handed to ApplicationErrorHelper,
        /// so construction does not throw to the caller.
        /// </summary>
        public BlockPresentationEdit()
        {
            try
            {
                // Must run first, because every statement below reads a field it assigns.
                InitializeComponent();

                if (absoluteRadioButton != null)
                {
                    // Replaces the design-time placeholder texts with values from
                    // DataContext.Current.Translations.
                    absoluteRadioButton.Text = DataContext.Current.Translations.fenladex_absolute;
                }

                if (anchoredRadioButton.Text != null)
                {
                    anchoredRadioButton.Text = DataContext.Current.Translations.fenladex_anchored;
                }

                if (blk_start_position_xNumericUpDown != null)
                {
                    blk_start_position_xNumericUpDown.ToolTipText = DataContext.Current.Translations.fenladex_control_blk_start_position_x_tip;
                }

                if (blk_start_position_yNumericUpDown != null)
                {
                    blk_start_position_yNumericUpDown.ToolTipText = DataContext.Current.Translations.fenladex_control_blk_start_position_y_tip;
                }

                if (blk_start_position_zNumericUpDown != null)
                {
                    blk_start_position_zNumericUpDown.ToolTipText = DataContext.Current.Translations.fenladex_control_blk_start_position_z_tip;
                }

                if (blk_anchor_offset_zNumericUpDown != null)
                {
                    blk_anchor_offset_zNumericUpDown.ToolTipText = DataContext.Current.Translations.fenladex_control_blk_anchor_offset_z_tip;
                }

                if (blk_anchor_offset_yNumericUpDown != null)
                {
                    blk_anchor_offset_yNumericUpDown.ToolTipText = DataContext.Current.Translations.fenladex_control_blk_anchor_offset_y_tip;
                }

                if (blk_anchor_offset_xNumericUpDown != null)
                {
                    blk_anchor_offset_xNumericUpDown.ToolTipText = DataContext.Current.Translations.fenladex_control_blk_anchor_offset_x_tip;
                }

                if (labelOffsets != null)
                {
                    labelOffsets.Text = DataContext.Current.Translations.fenladex_offsets;
                }
            }
            catch (Exception exception)
            {
                // The constructor has no owner argument, so errors are reported through the
                // inherited ownerClass and executionOptionsClass members.
                ApplicationErrorHelper
                    .HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }
        }

        /// <summary>
        /// The three fields are assigned before the private overload runs, because that overload
        /// reads _settings, _block and _workbook. A new ModelCache is made on each call, so
        /// repeated calls do not reuse an earlier cache.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_blocks_v block, Workbook workbook)
        {
            try
            {
                _settings = settings;
                _block = block;
                _workbook = workbook;
                _cache = new ModelCache(settings, null);

                SetDataSource(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Fills the anchor-block and corner lists, binds the block, builds the border view model
        /// and then sets the radio buttons and worksheet fields. A missing control is reported, and
        /// the remaining steps still run.
        /// </summary>
        private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                List<iea_blocks_v> blocks =
                    ModelRepository
                        .GetBlocks
                        (
                         owner, executionOptions,
                         _settings
                        )
                        ;

                // Copies into a fresh list so the binding source has its own list. A null result
                // from GetBlocks leaves it empty, and no block is filtered out.
                List<iea_blocks_v> presentableBlocks =
                    new List<iea_blocks_v>();

                if (blocks != null)
                {
                    foreach (iea_blocks_v o in blocks)
                    {
                        presentableBlocks.Add(o);
                    }
                }

                if (blkBindingSource != null)
                {
                    blkBindingSource.DataSource = presentableBlocks;
                }
                else
                {
                    // Reports the missing control without leaving the method, so the later
                    // bindings are still attempted.
                    ApplicationErrorHelper
                        .HandleUnexpectedException(owner, executionOptions,
                                                   null,
                                                   new DraritixSystemException(owner, executionOptions,
                                                                                    "itgenbpt001",
                                                                                    "The block row control is missing."
                                                                                   )
                                                  );
                }

                if (cornersBindingSource != null)
                {
                    // Capacity eight matches the eight corners added below; each key is a corner
                    // enum and each value its translated label.
                    Dictionary<iea_blocks_vBlk_anchor_to_corner, string> kvs = new Dictionary<iea_blocks_vBlk_anchor_to_corner, string>(8);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.BackBottomLeft, DataContext.Current.Translations.fenladex_bottom_left_back);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.FrontBottomLeft, DataContext.Current.Translations.fenladex_bottom_left_front);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.BackBottomRight, DataContext.Current.Translations.fenladex_bottom_right_back);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.FrontBottomRight, DataContext.Current.Translations.fenladex_bottom_right_front);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.BackTopLeft, DataContext.Current.Translations.fenladex_top_left_back);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.FrontTopLeft, DataContext.Current.Translations.fenladex_top_left_front);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.BackTopRight, DataContext.Current.Translations.fenladex_top_right_back);
                    kvs.AddSafe(owner, executionOptions, iea_blocks_vBlk_anchor_to_corner.FrontTopRight, DataContext.Current.Translations.fenladex_top_right_front);

                    cornersBindingSource.DataSource = kvs;
                }
                else
                {
                    ApplicationErrorHelper
                        .HandleUnexpectedException(owner, executionOptions,
                                                   null,
                                                   new DraritixSystemException(owner, executionOptions,
                                                                                    "itgenbpt002",
                                                                                    "The corners control is missing."
                                                                                   )
                                                  );
                }

                if (_block_presentation_bindingSource != null)
                {
                    // Setting the block here makes every control bound through this source show
                    // the block's current values.
                    _block_presentation_bindingSource.DataSource = _block;
                }

                if (_constraint_and_border_specification_bindingSource != null)
                {
                    // The view model gets the block and workbook plus the column and row limits
                    // from Utility.Current as its bounds.
                    _constraint_and_border_specification_bindingSource.SetDataSource(owner, executionOptions, new BorderAndConstraintViewModel(owner, executionOptions, _block, _workbook,
                                                                                                                            Utility.Current.MinColumnNumber,
                                                                                                                            Utility.Current.MaxColumnNumber,
                                                                                                                            Utility.Current.MinRowNumber,
                                                                                                                            Utility.Current.MaxRowNumber));
                } 
                else
                {
                    ApplicationErrorHelper
                        .HandleUnexpectedException(owner, executionOptions,
                                                   null,
                                                   new DraritixSystemException(owner, executionOptions,
                                                                                "itgenbpt003",
                                                                                    "The border and constraint specification control is missing."
                                                                                   )
                                                  );
                }

                // With no block, the radio buttons and worksheet fields keep their design-time
                // state.
                if (_block != null)
                {
                    if (absoluteRadioButton != null)
                    {
                        // Setting Checked raises CheckedChanged, so
                        // BlockPresentationAbsAncCheckedChanged runs and fills in default position
                        // values on the block right at load.
                        if (_block.blk_fixed_position)
                        {
                            absoluteRadioButton.Checked = true;
                        }
                        else
                        {
                            anchoredRadioButton.Checked = true;
                        }
                    }

                    // True when blk_has_done_layout is null or false. For example, a value of true
                    // gives false here, which disables both worksheet spinners and shows both
                    // warning buttons.
                    bool overridePositionGeneratedFile = _block.blk_has_done_layout.GetValueOrDefault() ? false : true;

                    if (blk_start_position_zNumericUpDown != null)
                    {
                        blk_start_position_zNumericUpDown.Enabled = overridePositionGeneratedFile;
                    }

                    if (blk_anchor_offset_zNumericUpDown != null)
                    {
                        blk_anchor_offset_zNumericUpDown.Enabled = overridePositionGeneratedFile;
                    }

                    if (blk_start_position_zWarningInformationButton != null)
                    {
                        blk_start_position_zWarningInformationButton.Visible = !overridePositionGeneratedFile;
                    }

                    if (blk_anchor_offset_zWarningInformationButton != null)
                    {
                        blk_anchor_offset_zWarningInformationButton.Visible = !overridePositionGeneratedFile;
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(owner, executionOptions,
                                                      null,
                                                      exception);
            }
        }
        
        /// <summary>
        /// Both radio handlers call the same method, which decides the mode by reading
        /// absoluteRadioButton.Checked, not by looking at the sender.
        /// </summary>
        private void absoluteRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                BlockPresentationAbsAncCheckedChanged();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(ownerClass, executionOptionsClass,
                                               null,
                                               exception);
            }
        }


        private void anchoredRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                BlockPresentationAbsAncCheckedChanged();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(ownerClass, executionOptionsClass,
                                               null,
                                               exception);
            }
        }

        /// <summary>
        /// Keeps the block's position fields consistent with the chosen mode: the chosen mode's
        /// fields get values and the other mode's fields are set to null, while the group boxes
        /// enable only the active set.
        /// </summary>
        private void BlockPresentationAbsAncCheckedChanged()
        {
            try
            {
                if (absoluteRadioButton.Checked)
                {
                    // Absolute mode keeps any existing start values and fills missing ones with 1.
                    // For example, x null, y 5, z null becomes 1, 5, 1; every anchor field is then
                    // cleared.
                    _block.blk_fixed_position = true;
                    anchoredRadioButton.Checked = false;
                    absolutePositioningGroupBox.Enabled = true;
                    anchoredPositioningGroupBox.Enabled = false;

                    // Actively change to the defaults.

                    _block.blk_start_position_x = _block.blk_start_position_x.GetValueOrDefault(1);
                    _block.blk_start_position_y = _block.blk_start_position_y.GetValueOrDefault(1);
                    _block.blk_start_position_z = _block.blk_start_position_z.GetValueOrDefault(1);
                    _block.blk_anchor_offset_x = null;
                    _block.blk_anchor_offset_y = null;
                    _block.blk_anchor_offset_z = null;
                    _block.blk_id_anchor_to = null;
                    _block.blk_anchor_to_corner = null;
                }
                else
                {
                    // Anchored mode defaults the offsets to x 0, y 1, z 0 and the corner to
                    // BackBottomLeft, keeping values already present; blk_id_anchor_to is left as
                    // it is.
                    _block.blk_fixed_position = false;
                    absoluteRadioButton.Checked = false;
                    absolutePositioningGroupBox.Enabled = false;
                    anchoredPositioningGroupBox.Enabled = true;

                    _block.blk_anchor_offset_x = _block.blk_anchor_offset_x.GetValueOrDefault(0);
                    _block.blk_anchor_offset_y = _block.blk_anchor_offset_y.GetValueOrDefault(1);
                    _block.blk_anchor_offset_z = _block.blk_anchor_offset_z.GetValueOrDefault(0);
                    _block.blk_anchor_to_corner = _block.blk_anchor_to_corner.GetValueOrDefault(iea_blocks_vBlk_anchor_to_corner.BackBottomLeft);
                    // The start positions are cleared so an anchored block carries no absolute
                    // coordinates.
                    _block.blk_start_position_x = null;
                    _block.blk_start_position_y = null;
                    _block.blk_start_position_z = null;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(ownerClass, executionOptionsClass,
                                               null,
                                               exception);
            }
        }

        /// <summary>
        /// Builds the block's SQL statement and places it on the clipboard. The parameter list and
        /// column dictionaries returned as out values are not used here.
        /// </summary>
        private void cbInsertSqlForBlockRange_Click(object sender, EventArgs e)
        {
            try
            {
                ParameterList parameterList;

                Dictionary<string, DatabaseColumn> columns;
                Dictionary<string, DatabaseColumn> proposedColumns;

                // The arguments match those in cbShowFactsForTable_Click except the sixth, which
                // is true here and false there.
                string sqlStatement =
                    Utility
                        .Current
                        .ConstructSql
                        (
                         ownerClass, executionOptionsClass,
                         _cache,
                         _block,
                         out parameterList,
                         out columns,
                         out proposedColumns,
                         false,
                         true,
                         null,
                         false,
                         false
                        )
                        ;

                // Passes the SQL text together with a message code to
                // Utility.Current.SetClipboardText.
                Utility
                    .Current
                    .SetClipboardText
                    (
                     ownerClass, executionOptionsClass,
                     "itgenccb003", sqlStatement
                    )
                    ;
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(ownerClass, executionOptionsClass,
                                               null,
                                               exception);
            }
        }

        /// <summary>
        /// Runs the block's query only after Utility.Current.CheckConnection succeeds; otherwise it
        /// writes an Info trace and shows nothing.
        /// </summary>
        private void cbShowFactsForTable_Click(object sender, EventArgs e)
        {
            try
            {
                if(Utility.Current.CheckConnection(ownerClass, executionOptionsClass, false))
                {
                ParameterList parameterList;

                Dictionary<string, DatabaseColumn> columns;
                Dictionary<string, DatabaseColumn> proposedColumns;

                // Unlike the clipboard handler, this keeps parameterList, because the facts dialog
                // needs it alongside the SQL text.
                string sqlStatement =
                    Utility
                        .Current
                        .ConstructSql
                        (
                         ownerClass, executionOptionsClass,
                         _cache,
                         _block,
                         out parameterList,
                         out columns,
                         out proposedColumns,
                         false,
                         false,
                         null,
                         false,
                         false
                        )
                        ;

                    // The dialog is modal with this control as owner, and the using block disposes
                    // it once ShowDialog returns.
                    using (FactsForm dataForm = new FactsForm(ownerClass, executionOptionsClass, false))
                    {
                        dataForm.SetDataSource
                            (
                             ownerClass, executionOptionsClass,
                             sqlStatement,
                             parameterList,
                             _block.blk_select_business_object
                            )
                            ;

                        dataForm.ShowDialog(this);
                    }

                   
                }
                else
                {
                    // Logs at Info level rather than raising an error, so a missing connection
                    // only skips the dialog.
                    DraritixTrace.WriteLine
                        (
                         ownerClass, executionOptionsClass,
                         "Connection not established. Facts not shown.",
                         "itgenbpt004",
                         null,
                         null,
                         null,
                         null,
                         LoggingLevel.Info
                        )
                        ;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper
                    .HandleUnexpectedException(ownerClass, executionOptionsClass,
                                               null,
                                               exception);
            }
        }

        /// <summary>
        /// Creates, binds and lays out the controls. The start x and y spinners begin at 1, while z
        /// has no design-time value. Corner and block combos get their lists through binding
        /// sources that SetDataSource fills later. Layout is suspended while properties are set and
        /// resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BlockPresentationEdit));
            this.blk_layout_rangeLabel = new AdvancedLabel();
            this.startPositionLabel = new AdvancedLabel();
            this.blk_start_position_xLabel = new AdvancedLabel();
            this.blk_start_position_yLabel = new AdvancedLabel();
            this.blk_start_position_zLabel = new AdvancedLabel();
            this.blk_id_anchor_toLabel = new AdvancedLabel();
            this.blk_anchor_to_cornerLabel = new AdvancedLabel();
            this.blk_anchor_offset_xLabel = new AdvancedLabel();
            this.blk_anchor_offset_yLabel = new AdvancedLabel();
            this.blk_anchor_offset_zLabel = new AdvancedLabel();
            this.constrainLabel = new AdvancedLabel();
            this._block_presentation_bindingSource = new BindingSource(this.components);
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.blk_layout_rangeTextBox = new AdvancedTextBox();
            this.blk_layout_rangeInformationButton = new InformationButton();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.absoluteRadioButton = new RadioButton();
            this.absolutePositioningGroupBox = new GroupBox();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.blk_start_position_xNumericUpDown = new NullableNumericUpDown();
            this.blk_start_position_yNumericUpDown = new NullableNumericUpDown();
            this.blk_start_position_zNumericUpDown = new NullableNumericUpDown();
            this.blk_start_position_zWarningInformationButton = new InformationButton();
            this.anchoredRadioButton = new RadioButton();
            this.anchoredPositioningGroupBox = new GroupBox();
            this.tableLayoutPanel7 = new TableLayoutPanel();
            this.tableLayoutPanel9 = new TableLayoutPanel();
            this.blk_anchor_offset_zNumericUpDown = new NullableNumericUpDown();
            this.blk_anchor_offset_yNumericUpDown = new NullableNumericUpDown();
            this.blk_anchor_offset_xNumericUpDown = new NullableNumericUpDown();
            this.blk_anchor_offset_zWarningInformationButton = new InformationButton();
            this.labelOffsets = new AdvancedLabel();
            this.tableLayoutPanel8 = new TableLayoutPanel();
            this.blk_id_anchor_toComboBox = new NullableComboBox();
            this.blkBindingSource = new BindingSource(this.components);
            this.blk_anchor_to_cornerComboBox = new NullableComboBox();
            this.cornersBindingSource = new BindingSource(this.components);
            this.elementHost1 = new ElementHost();
            this._constraint_and_border_specification_bindingSource = new BorderAndConstraint();
            ((ISupportInitialize)(this._block_presentation_bindingSource)).BeginInit();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.absolutePositioningGroupBox.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            ((ISupportInitialize)(this.blk_start_position_xNumericUpDown)).BeginInit();
            ((ISupportInitialize)(this.blk_start_position_yNumericUpDown)).BeginInit();
            ((ISupportInitialize)(this.blk_start_position_zNumericUpDown)).BeginInit();
            this.anchoredPositioningGroupBox.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            ((ISupportInitialize)(this.blk_anchor_offset_zNumericUpDown)).BeginInit();
            ((ISupportInitialize)(this.blk_anchor_offset_yNumericUpDown)).BeginInit();
            ((ISupportInitialize)(this.blk_anchor_offset_xNumericUpDown)).BeginInit();
            this.tableLayoutPanel8.SuspendLayout();
            ((ISupportInitialize)(this.blkBindingSource)).BeginInit();
            ((ISupportInitialize)(this.cornersBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // blk_layout_rangeLabel
            // 
            this.blk_layout_rangeLabel.AutoSize = true;
            this.blk_layout_rangeLabel.Location = new Point(21, 12);
            this.blk_layout_rangeLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_layout_rangeLabel.Name = "blk_layout_rangeLabel";
            this.blk_layout_rangeLabel.Padding = new Padding(0, 10, 0, 0);
            this.blk_layout_rangeLabel.Size = new Size(323, 42);
            this.blk_layout_rangeLabel.TabIndex = 0;
            this.blk_layout_rangeLabel.Text = "{res:fenladex_layout_range}";
            // 
            // startPositionLabel
            // 
            this.startPositionLabel.AutoSize = true;
            this.startPositionLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.startPositionLabel.Location = new Point(21, 84);
            this.startPositionLabel.Margin = new Padding(8, 0, 8, 0);
            this.startPositionLabel.Name = "startPositionLabel";
            this.startPositionLabel.Padding = new Padding(0, 10, 0, 0);
            this.startPositionLabel.Size = new Size(354, 42);
            this.startPositionLabel.TabIndex = 3;
            this.startPositionLabel.Text = "{res:fenladex_start_position}";
            // 
            // blk_start_position_xLabel
            // 
            this.blk_start_position_xLabel.Anchor = AnchorStyles.Left;
            this.blk_start_position_xLabel.AutoSize = true;
            this.blk_start_position_xLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_start_position_xLabel.Location = new Point(8, 0);
            this.blk_start_position_xLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_start_position_xLabel.Name = "blk_start_position_xLabel";
            this.blk_start_position_xLabel.Size = new Size(149, 57);
            this.blk_start_position_xLabel.TabIndex = 0;
            this.blk_start_position_xLabel.Text = "{res:fenladex_column}";
            // 
            // blk_start_position_yLabel
            // 
            this.blk_start_position_yLabel.Anchor = AnchorStyles.Left;
            this.blk_start_position_yLabel.AutoSize = true;
            this.blk_start_position_yLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_start_position_yLabel.Location = new Point(8, 57);
            this.blk_start_position_yLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_start_position_yLabel.Name = "blk_start_position_yLabel";
            this.blk_start_position_yLabel.Size = new Size(149, 57);
            this.blk_start_position_yLabel.TabIndex = 2;
            this.blk_start_position_yLabel.Text = "{res:fenladex_row}";
            // 
            // blk_start_position_zLabel
            // 
            this.blk_start_position_zLabel.Anchor = AnchorStyles.Left;
            this.blk_start_position_zLabel.AutoSize = true;
            this.blk_start_position_zLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_start_position_zLabel.Location = new Point(8, 114);
            this.blk_start_position_zLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_start_position_zLabel.Name = "blk_start_position_zLabel";
            this.blk_start_position_zLabel.Size = new Size(153, 57);
            this.blk_start_position_zLabel.TabIndex = 4;
            this.blk_start_position_zLabel.Text = "{res:fenladex_worksheet}";
            // 
            // blk_id_anchor_toLabel
            // 
            this.blk_id_anchor_toLabel.Anchor = AnchorStyles.Left;
            this.blk_id_anchor_toLabel.AutoSize = true;
            this.blk_id_anchor_toLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_id_anchor_toLabel.Location = new Point(8, 0);
            this.blk_id_anchor_toLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_id_anchor_toLabel.Name = "blk_id_anchor_toLabel";
            this.blk_id_anchor_toLabel.Size = new Size(149, 57);
            this.blk_id_anchor_toLabel.TabIndex = 0;
            this.blk_id_anchor_toLabel.Text = "{res:fenladex_block}";
            // 
            // blk_anchor_to_cornerLabel
            // 
            this.blk_anchor_to_cornerLabel.Anchor = AnchorStyles.Left;
            this.blk_anchor_to_cornerLabel.AutoSize = true;
            this.blk_anchor_to_cornerLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_anchor_to_cornerLabel.Location = new Point(8, 57);
            this.blk_anchor_to_cornerLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_anchor_to_cornerLabel.Name = "blk_anchor_to_cornerLabel";
            this.blk_anchor_to_cornerLabel.Size = new Size(149, 57);
            this.blk_anchor_to_cornerLabel.TabIndex = 2;
            this.blk_anchor_to_cornerLabel.Text = "{res:fenladex_corner}";
            // 
            // blk_anchor_offset_xLabel
            // 
            this.blk_anchor_offset_xLabel.Anchor = AnchorStyles.Left;
            this.blk_anchor_offset_xLabel.AutoSize = true;
            this.blk_anchor_offset_xLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_anchor_offset_xLabel.Location = new Point(8, 48);
            this.blk_anchor_offset_xLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_anchor_offset_xLabel.Name = "blk_anchor_offset_xLabel";
            this.blk_anchor_offset_xLabel.Size = new Size(149, 57);
            this.blk_anchor_offset_xLabel.TabIndex = 4;
            this.blk_anchor_offset_xLabel.Text = "{res:fenladex_columns}";
            // 
            // blk_anchor_offset_yLabel
            // 
            this.blk_anchor_offset_yLabel.Anchor = AnchorStyles.Left;
            this.blk_anchor_offset_yLabel.AutoSize = true;
            this.blk_anchor_offset_yLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_anchor_offset_yLabel.Location = new Point(8, 105);
            this.blk_anchor_offset_yLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_anchor_offset_yLabel.Name = "blk_anchor_offset_yLabel";
            this.blk_anchor_offset_yLabel.Size = new Size(149, 57);
            this.blk_anchor_offset_yLabel.TabIndex = 6;
            this.blk_anchor_offset_yLabel.Text = "{res:fenladex_rows}";
            // 
            // blk_anchor_offset_zLabel
            // 
            this.blk_anchor_offset_zLabel.Anchor = AnchorStyles.Left;
            this.blk_anchor_offset_zLabel.AutoSize = true;
            this.blk_anchor_offset_zLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.blk_anchor_offset_zLabel.Location = new Point(8, 162);
            this.blk_anchor_offset_zLabel.Margin = new Padding(8, 0, 8, 0);
            this.blk_anchor_offset_zLabel.Name = "blk_anchor_offset_zLabel";
            this.blk_anchor_offset_zLabel.Size = new Size(149, 74);
            this.blk_anchor_offset_zLabel.TabIndex = 8;
            this.blk_anchor_offset_zLabel.Text = "{res:fenladex_worksheets}";
            // 
            // constrainLabel
            // 
            this.constrainLabel.AutoSize = true;
            this.constrainLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.constrainLabel.Location = new Point(21, 432);
            this.constrainLabel.Margin = new Padding(8, 0, 8, 0);
            this.constrainLabel.Name = "constrainLabel";
            this.constrainLabel.Padding = new Padding(0, 10, 0, 0);
            this.constrainLabel.Size = new Size(376, 74);
            this.constrainLabel.TabIndex = 8;
            this.constrainLabel.Text = "{res:fenladex_border_width_and_constrains}";
            // 
            // _block_presentation_bindingSource
            // 
            this._block_presentation_bindingSource.DataSource = typeof(iea_blocks_v);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoScroll = true;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 400F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 67F));
            this.tableLayoutPanel4.Controls.Add(this.blk_layout_rangeTextBox, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.constrainLabel, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.blk_layout_rangeInformationButton, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.blk_layout_rangeLabel, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel5, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.startPositionLabel, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.elementHost1, 1, 2);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(8, 7);
            this.tableLayoutPanel4.Margin = new Padding(8, 7, 8, 7);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.Padding = new Padding(13, 12, 13, 12);
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 72F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 348F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel4.Size = new Size(2113, 1883);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // blk_layout_rangeTextBox
            // 
            this.blk_layout_rangeTextBox.DataBindings.Add(new Binding("Text", this._block_presentation_bindingSource, "blk_layout_range", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_layout_rangeTextBox.Dock = DockStyle.Fill;
            this.blk_layout_rangeTextBox.Location = new Point(421, 19);
            this.blk_layout_rangeTextBox.Margin = new Padding(8, 7, 8, 7);
            this.blk_layout_rangeTextBox.Name = "blk_layout_rangeTextBox";
            this.blk_layout_rangeTextBox.Size = new Size(1604, 38);
            this.blk_layout_rangeTextBox.TabIndex = 1;
            // 
            // blk_layout_rangeInformationButton
            // 
            this.blk_layout_rangeInformationButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_layout_rangeInformationButton.DeviatingImage = null;
            this.blk_layout_rangeInformationButton.InfoText = "{res:fenladex_blk_layout_range_tip}";
            this.blk_layout_rangeInformationButton.Location = new Point(2044, 22);
            this.blk_layout_rangeInformationButton.Margin = new Padding(11, 10, 11, 10);
            this.blk_layout_rangeInformationButton.MaximumSize = new Size(43, 38);
            this.blk_layout_rangeInformationButton.MinimumSize = new Size(43, 38);
            this.blk_layout_rangeInformationButton.Name = "blk_layout_rangeInformationButton";
            this.blk_layout_rangeInformationButton.Size = new Size(43, 38);
            this.blk_layout_rangeInformationButton.TabIndex = 2;
            this.blk_layout_rangeInformationButton.TabStop = false;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoScroll = true;
            this.tableLayoutPanel5.ColumnCount = 2;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tableLayoutPanel5.Controls.Add(this.absoluteRadioButton, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.absolutePositioningGroupBox, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.anchoredRadioButton, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.anchoredPositioningGroupBox, 1, 1);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(418, 89);
            this.tableLayoutPanel5.Margin = new Padding(5, 5, 5, 5);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 272F));
            this.tableLayoutPanel5.Size = new Size(1610, 338);
            this.tableLayoutPanel5.TabIndex = 10;
            // 
            // absoluteRadioButton
            // 
            this.absoluteRadioButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.absoluteRadioButton.AutoSize = true;
            this.absoluteRadioButton.Location = new Point(8, 14);
            this.absoluteRadioButton.Margin = new Padding(8, 7, 8, 7);
            this.absoluteRadioButton.Name = "absoluteRadioButton";
            this.absoluteRadioButton.Size = new Size(225, 36);
            this.absoluteRadioButton.TabIndex = 4;
            this.absoluteRadioButton.TabStop = true;
            this.absoluteRadioButton.Text = "<<absolute>>";
            this.absoluteRadioButton.UseVisualStyleBackColor = true;
            this.absoluteRadioButton.CheckedChanged += new EventHandler(this.absoluteRadioButton_CheckedChanged);
            // 
            // absolutePositioningGroupBox
            // 
            this.absolutePositioningGroupBox.Controls.Add(this.tableLayoutPanel6);
            this.absolutePositioningGroupBox.Dock = DockStyle.Fill;
            this.absolutePositioningGroupBox.Location = new Point(8, 64);
            this.absolutePositioningGroupBox.Margin = new Padding(8, 7, 8, 7);
            this.absolutePositioningGroupBox.Name = "absoluteGroupBox";
            this.absolutePositioningGroupBox.Padding = new Padding(0);
            this.absolutePositioningGroupBox.Size = new Size(628, 267);
            this.absolutePositioningGroupBox.TabIndex = 6;
            this.absolutePositioningGroupBox.TabStop = false;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.AutoScroll = true;
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 171F));
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 61F));
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_xLabel, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_xNumericUpDown, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_yNumericUpDown, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_zNumericUpDown, 1, 2);
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_zLabel, 0, 2);
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_yLabel, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.blk_start_position_zWarningInformationButton, 2, 2);
            this.tableLayoutPanel6.Dock = DockStyle.Fill;
            this.tableLayoutPanel6.Location = new Point(0, 31);
            this.tableLayoutPanel6.Margin = new Padding(5, 5, 5, 5);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 4;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel6.Size = new Size(628, 236);
            this.tableLayoutPanel6.TabIndex = 6;
            // 
            // blk_start_position_xNumericUpDown
            // 
            this.blk_start_position_xNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_start_position_xNumericUpDown.DataBindings.Add(new Binding("Value", this._block_presentation_bindingSource, "blk_start_position_x", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_start_position_xNumericUpDown.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.blk_start_position_xNumericUpDown.Location = new Point(179, 7);
            this.blk_start_position_xNumericUpDown.Margin = new Padding(8, 7, 8, 7);
            this.blk_start_position_xNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.blk_start_position_xNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.blk_start_position_xNumericUpDown.MinimumSize = new Size(160, 0);
            this.blk_start_position_xNumericUpDown.Name = "blk_start_position_xNumericUpDown";
            this.blk_start_position_xNumericUpDown.Size = new Size(380, 38);
            this.blk_start_position_xNumericUpDown.TabIndex = 1;
            this.blk_start_position_xNumericUpDown.Text = "1";
            this.blk_start_position_xNumericUpDown.ToolTipText = "";
            this.blk_start_position_xNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // blk_start_position_yNumericUpDown
            // 
            this.blk_start_position_yNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_start_position_yNumericUpDown.DataBindings.Add(new Binding("Value", this._block_presentation_bindingSource, "blk_start_position_y", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_start_position_yNumericUpDown.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.blk_start_position_yNumericUpDown.Location = new Point(179, 64);
            this.blk_start_position_yNumericUpDown.Margin = new Padding(8, 7, 8, 7);
            this.blk_start_position_yNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.blk_start_position_yNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.blk_start_position_yNumericUpDown.MinimumSize = new Size(160, 0);
            this.blk_start_position_yNumericUpDown.Name = "blk_start_position_yNumericUpDown";
            this.blk_start_position_yNumericUpDown.Size = new Size(380, 38);
            this.blk_start_position_yNumericUpDown.TabIndex = 3;
            this.blk_start_position_yNumericUpDown.Text = "1";
            this.blk_start_position_yNumericUpDown.ToolTipText = "";
            this.blk_start_position_yNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // blk_start_position_zNumericUpDown
            // 
            this.blk_start_position_zNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_start_position_zNumericUpDown.DataBindings.Add(new Binding("Value", this._block_presentation_bindingSource, "blk_start_position_z", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_start_position_zNumericUpDown.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.blk_start_position_zNumericUpDown.Location = new Point(179, 121);
            this.blk_start_position_zNumericUpDown.Margin = new Padding(8, 7, 8, 7);
            this.blk_start_position_zNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.blk_start_position_zNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.blk_start_position_zNumericUpDown.MinimumSize = new Size(160, 0);
            this.blk_start_position_zNumericUpDown.Name = "blk_start_position_zNumericUpDown";
            this.blk_start_position_zNumericUpDown.Size = new Size(380, 38);
            this.blk_start_position_zNumericUpDown.TabIndex = 5;
            this.blk_start_position_zNumericUpDown.ToolTipText = "";
            // 
            // blk_start_position_zWarningInformationButton
            // 
            this.blk_start_position_zWarningInformationButton.Anchor = AnchorStyles.None;
            this.blk_start_position_zWarningInformationButton.DeviatingImage = ((Image)(resources.GetObject("blk_start_position_zWarningInformationButton.DeviatingImage")));
            this.blk_start_position_zWarningInformationButton.InfoText = "{res:fenladex_blk_start_position_z_tip}";
            this.blk_start_position_zWarningInformationButton.Location = new Point(578, 124);
            this.blk_start_position_zWarningInformationButton.Margin = new Padding(11, 10, 11, 10);
            this.blk_start_position_zWarningInformationButton.MaximumSize = new Size(43, 38);
            this.blk_start_position_zWarningInformationButton.MinimumSize = new Size(43, 38);
            this.blk_start_position_zWarningInformationButton.Name = "blk_start_position_zWarningInformationButton";
            this.blk_start_position_zWarningInformationButton.Size = new Size(43, 38);
            this.blk_start_position_zWarningInformationButton.TabIndex = 34;
            this.blk_start_position_zWarningInformationButton.TabStop = false;
            // 
            // anchoredRadioButton
            // 
            this.anchoredRadioButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.anchoredRadioButton.AutoSize = true;
            this.anchoredRadioButton.Location = new Point(652, 14);
            this.anchoredRadioButton.Margin = new Padding(8, 7, 8, 7);
            this.anchoredRadioButton.Name = "anchoredRadioButton";
            this.anchoredRadioButton.Size = new Size(235, 36);
            this.anchoredRadioButton.TabIndex = 5;
            this.anchoredRadioButton.TabStop = true;
            this.anchoredRadioButton.Text = "<<anchored>>";
            this.anchoredRadioButton.UseVisualStyleBackColor = true;
            this.anchoredRadioButton.CheckedChanged += new EventHandler(this.anchoredRadioButton_CheckedChanged);
            // 
            // anchoredPositioningGroupBox
            // 
            this.anchoredPositioningGroupBox.Controls.Add(this.tableLayoutPanel7);
            this.anchoredPositioningGroupBox.Dock = DockStyle.Fill;
            this.anchoredPositioningGroupBox.Location = new Point(652, 64);
            this.anchoredPositioningGroupBox.Margin = new Padding(8, 7, 8, 7);
            this.anchoredPositioningGroupBox.Name = "anchoredGroupBox";
            this.anchoredPositioningGroupBox.Padding = new Padding(0);
            this.anchoredPositioningGroupBox.Size = new Size(950, 267);
            this.anchoredPositioningGroupBox.TabIndex = 7;
            this.anchoredPositioningGroupBox.TabStop = false;
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.AutoScroll = true;
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel9, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel8, 0, 0);
            this.tableLayoutPanel7.Dock = DockStyle.Fill;
            this.tableLayoutPanel7.Location = new Point(0, 31);
            this.tableLayoutPanel7.Margin = new Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel7.Size = new Size(950, 236);
            this.tableLayoutPanel7.TabIndex = 10;
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.AutoScroll = true;
            this.tableLayoutPanel9.ColumnCount = 3;
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 173F));
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 61F));
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_xLabel, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_zNumericUpDown, 1, 3);
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_zLabel, 0, 3);
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_yNumericUpDown, 1, 2);
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_yLabel, 0, 2);
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_xNumericUpDown, 1, 1);
            this.tableLayoutPanel9.Controls.Add(this.blk_anchor_offset_zWarningInformationButton, 2, 3);
            this.tableLayoutPanel9.Controls.Add(this.labelOffsets, 0, 0);
            this.tableLayoutPanel9.Dock = DockStyle.Fill;
            this.tableLayoutPanel9.Location = new Point(475, 0);
            this.tableLayoutPanel9.Margin = new Padding(0);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.RowCount = 4;
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel9.Size = new Size(475, 236);
            this.tableLayoutPanel9.TabIndex = 1;
            // 
            // blk_anchor_offset_zNumericUpDown
            // 
            this.blk_anchor_offset_zNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_anchor_offset_zNumericUpDown.DataBindings.Add(new Binding("Value", this._block_presentation_bindingSource, "blk_anchor_offset_z", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_anchor_offset_zNumericUpDown.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.blk_anchor_offset_zNumericUpDown.Location = new Point(181, 169);
            this.blk_anchor_offset_zNumericUpDown.Margin = new Padding(8, 7, 8, 7);
            this.blk_anchor_offset_zNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.blk_anchor_offset_zNumericUpDown.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.blk_anchor_offset_zNumericUpDown.MinimumSize = new Size(160, 0);
            this.blk_anchor_offset_zNumericUpDown.Name = "blk_anchor_offset_zNumericUpDown";
            this.blk_anchor_offset_zNumericUpDown.Size = new Size(225, 38);
            this.blk_anchor_offset_zNumericUpDown.TabIndex = 9;
            this.blk_anchor_offset_zNumericUpDown.ThousandsSeparator = false;
            this.blk_anchor_offset_zNumericUpDown.ToolTipText = "";
            // 
            // blk_anchor_offset_yNumericUpDown
            // 
            this.blk_anchor_offset_yNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_anchor_offset_yNumericUpDown.DataBindings.Add(new Binding("Value", this._block_presentation_bindingSource, "blk_anchor_offset_y", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_anchor_offset_yNumericUpDown.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.blk_anchor_offset_yNumericUpDown.Location = new Point(181, 112);
            this.blk_anchor_offset_yNumericUpDown.Margin = new Padding(8, 7, 8, 7);
            this.blk_anchor_offset_yNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.blk_anchor_offset_yNumericUpDown.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.blk_anchor_offset_yNumericUpDown.MinimumSize = new Size(160, 0);
            this.blk_anchor_offset_yNumericUpDown.Name = "blk_anchor_offset_yNumericUpDown";
            this.blk_anchor_offset_yNumericUpDown.Size = new Size(225, 38);
            this.blk_anchor_offset_yNumericUpDown.TabIndex = 7;
            this.blk_anchor_offset_yNumericUpDown.ThousandsSeparator = false;
            this.blk_anchor_offset_yNumericUpDown.ToolTipText = "";
            // 
            // blk_anchor_offset_xNumericUpDown
            // 
            this.blk_anchor_offset_xNumericUpDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_anchor_offset_xNumericUpDown.DataBindings.Add(new Binding("Value", this._block_presentation_bindingSource, "blk_anchor_offset_x", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_anchor_offset_xNumericUpDown.DecimalPlaces = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.blk_anchor_offset_xNumericUpDown.Location = new Point(181, 55);
            this.blk_anchor_offset_xNumericUpDown.Margin = new Padding(8, 7, 8, 7);
            this.blk_anchor_offset_xNumericUpDown.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.blk_anchor_offset_xNumericUpDown.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.blk_anchor_offset_xNumericUpDown.MinimumSize = new Size(160, 0);
            this.blk_anchor_offset_xNumericUpDown.Name = "blk_anchor_offset_xNumericUpDown";
            this.blk_anchor_offset_xNumericUpDown.Size = new Size(225, 38);
            this.blk_anchor_offset_xNumericUpDown.TabIndex = 5;
            this.blk_anchor_offset_xNumericUpDown.ThousandsSeparator = false;
            this.blk_anchor_offset_xNumericUpDown.ToolTipText = "";
            // 
            // blk_anchor_offset_zWarningInformationButton
            // 
            this.blk_anchor_offset_zWarningInformationButton.Anchor = AnchorStyles.None;
            this.blk_anchor_offset_zWarningInformationButton.DeviatingImage = ((Image)(resources.GetObject("blk_anchor_offset_zWarningInformationButton.DeviatingImage")));
            this.blk_anchor_offset_zWarningInformationButton.InfoText = "{res:fenladex_blk_anchor_offset_z_tip}";
            this.blk_anchor_offset_zWarningInformationButton.Location = new Point(425, 180);
            this.blk_anchor_offset_zWarningInformationButton.Margin = new Padding(11, 10, 11, 10);
            this.blk_anchor_offset_zWarningInformationButton.MaximumSize = new Size(43, 38);
            this.blk_anchor_offset_zWarningInformationButton.MinimumSize = new Size(43, 38);
            this.blk_anchor_offset_zWarningInformationButton.Name = "blk_anchor_offset_zWarningInformationButton";
            this.blk_anchor_offset_zWarningInformationButton.Size = new Size(43, 38);
            this.blk_anchor_offset_zWarningInformationButton.TabIndex = 34;
            this.blk_anchor_offset_zWarningInformationButton.TabStop = false;
            // 
            // labelOffsets
            // 
            this.labelOffsets.AutoSize = true;
            this.tableLayoutPanel9.SetColumnSpan(this.labelOffsets, 2);
            this.labelOffsets.Location = new Point(8, 0);
            this.labelOffsets.Margin = new Padding(8, 0, 8, 0);
            this.labelOffsets.Name = "labelOffsets";
            this.labelOffsets.Size = new Size(242, 32);
            this.labelOffsets.TabIndex = 35;
            this.labelOffsets.Text = "{res:fenladex_offsets}";
            // 
            // tableLayoutPanel8
            // 
            this.tableLayoutPanel8.AutoScroll = true;
            this.tableLayoutPanel8.ColumnCount = 2;
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 173F));
            this.tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel8.Controls.Add(this.blk_id_anchor_toLabel, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.blk_anchor_to_cornerLabel, 0, 1);
            this.tableLayoutPanel8.Controls.Add(this.blk_id_anchor_toComboBox, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.blk_anchor_to_cornerComboBox, 1, 1);
            this.tableLayoutPanel8.Dock = DockStyle.Fill;
            this.tableLayoutPanel8.Location = new Point(0, 0);
            this.tableLayoutPanel8.Margin = new Padding(0);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            this.tableLayoutPanel8.RowCount = 3;
            this.tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Absolute, 57F));
            this.tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel8.Size = new Size(475, 236);
            this.tableLayoutPanel8.TabIndex = 0;
            // 
            // blk_id_anchor_toComboBox
            // 
            this.blk_id_anchor_toComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_id_anchor_toComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.blk_id_anchor_toComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.blk_id_anchor_toComboBox.DataBindings.Add(new Binding("SelectedValue", this._block_presentation_bindingSource, "blk_id_anchor_to", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_id_anchor_toComboBox.DataSource = this.blkBindingSource;
            this.blk_id_anchor_toComboBox.DisplayMember = "blk_code";
            this.blk_id_anchor_toComboBox.FormattingEnabled = true;
            this.blk_id_anchor_toComboBox.Location = new Point(181, 7);
            this.blk_id_anchor_toComboBox.Margin = new Padding(8, 7, 8, 7);
            this.blk_id_anchor_toComboBox.MinimumSize = new Size(153, 0);
            this.blk_id_anchor_toComboBox.Name = "blk_id_anchor_toComboBox";
            this.blk_id_anchor_toComboBox.Size = new Size(286, 39);
            this.blk_id_anchor_toComboBox.TabIndex = 1;
            this.blk_id_anchor_toComboBox.ValueMember = "blk_id";
            // 
            // blkBindingSource
            // 
            this.blkBindingSource.DataSource = typeof(iea_blocks_v);
            // 
            // blk_anchor_to_cornerComboBox
            // 
            this.blk_anchor_to_cornerComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.blk_anchor_to_cornerComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.blk_anchor_to_cornerComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.blk_anchor_to_cornerComboBox.DataBindings.Add(new Binding("SelectedValue", this._block_presentation_bindingSource, "blk_anchor_to_corner", true, DataSourceUpdateMode.OnPropertyChanged));
            this.blk_anchor_to_cornerComboBox.DataSource = this.cornersBindingSource;
            this.blk_anchor_to_cornerComboBox.DisplayMember = "Value";
            this.blk_anchor_to_cornerComboBox.FormattingEnabled = true;
            this.blk_anchor_to_cornerComboBox.Location = new Point(181, 64);
            this.blk_anchor_to_cornerComboBox.Margin = new Padding(8, 7, 8, 7);
            this.blk_anchor_to_cornerComboBox.MinimumSize = new Size(153, 0);
            this.blk_anchor_to_cornerComboBox.Name = "blk_anchor_to_cornerComboBox";
            this.blk_anchor_to_cornerComboBox.Size = new Size(286, 39);
            this.blk_anchor_to_cornerComboBox.TabIndex = 3;
            this.blk_anchor_to_cornerComboBox.ValueMember = "Key";
            // 
            // cornersBindingSource
            // 
            this.cornersBindingSource.DataSource = typeof(KeyValuePair<string, string>);
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = DockStyle.Fill;
            this.elementHost1.Location = new Point(418, 437);
            this.elementHost1.Margin = new Padding(5, 5, 5, 5);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new Size(1610, 1429);
            this.elementHost1.TabIndex = 11;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this._constraint_and_border_specification_bindingSource;
            // 
            // BlockPresentationEdit
            // 
            this.AutoScaleDimensions = new SizeF(16F, 31F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel4);
            this.Margin = new Padding(8, 7, 8, 7);
            this.Name = "BlockPresentationEdit";
            this.Size = new Size(2149, 1955);
            ((ISupportInitialize)(this._block_presentation_bindingSource)).EndInit();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.absolutePositioningGroupBox.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            ((ISupportInitialize)(this.blk_start_position_xNumericUpDown)).EndInit();
            ((ISupportInitialize)(this.blk_start_position_yNumericUpDown)).EndInit();
            ((ISupportInitialize)(this.blk_start_position_zNumericUpDown)).EndInit();
            this.anchoredPositioningGroupBox.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            ((ISupportInitialize)(this.blk_anchor_offset_zNumericUpDown)).EndInit();
            ((ISupportInitialize)(this.blk_anchor_offset_yNumericUpDown)).EndInit();
            ((ISupportInitialize)(this.blk_anchor_offset_xNumericUpDown)).EndInit();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            ((ISupportInitialize)(this.blkBindingSource)).EndInit();
            ((ISupportInitialize)(this.cornersBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
