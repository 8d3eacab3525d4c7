/*
 * A WinForms editor control for a block's stored extents: a layout-done flag, min and max x and y
 * as whole numbers from -1000000 to 1000000, and min and max z picked from the workbook's
 * worksheets. The constructor builds a column index-to-name map and the controls. The public
 * SetDataSource must be called next: it stores the settings, block and workbook, creates a
 * ModelCache and fills the binding sources. Edits reach the block through data bindings that write
 * back on each property change, and two click handlers build SQL from that block and cache. The
 * constructor, both SetDataSource overloads and the handlers pass any exception to
 * ApplicationErrorHelper.HandleUnexpectedException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;

namespace Draritix.Producer.Control.Editors
{
   /// <summary>
   /// Editor for advanced editing of block coordinates and statements.
   /// </summary>
   public class BlockAdvancedEdit : EditorBase
   {
      private iea_blocks_v blockSelected;
      private iea_database_v settings;
      private ModelCache modelCache;
      /// <summary>
      /// Holds the workbook passed to SetDataSource; its worksheets supply the z choices.
      /// </summary>
      private Workbook worksheet_ws;
      /// <summary>
      /// Maps a column index to its column name, filled once in the constructor and read by both x
      /// spinner handlers.
      /// </summary>
      private Dictionary<long, string> idxToColumn;

      /// <summary>
      /// The edited block is assigned here, and every editing control binds through it.
      /// </summary>
      private BindingSource iea_blocksBindingSource;
      private BindingSource iea_blocks_vBlk_anchor_to_cornerBindingSource;
      private TableLayoutPanel tableLayoutPanel11;
      private AdvancedLabel warningNoticeLabel;
      private CheckBox blk_has_done_layoutCheckBox;
      private AdvancedLabel currentDimensionsLabel;
      /// <summary>
      /// Each z combo has its own binding source over the same worksheet map, so the min and max
      /// selections keep separate current positions and don't move together.
      /// </summary>
      private BindingSource cornerZBindingSource;
      private BindingSource cornerZ1BindingSource;
      private AdvancedLabel minPointLabel;
      private AdvancedLabel maxPointLabel;
      private NullableNumericUpDown blk_current_min_yNumericUpDown;
      private NullableNumericUpDown blk_current_max_yNumericUpDown;
      private ComboBox blk_current_min_zComboBox;
      private ComboBox blk_current_max_zComboBox;
      private TableLayoutPanel tableLayoutPanel1;
      private AdvancedLabel blk_current_min_xLabel;
      private NullableNumericUpDown current_min_xNumericUpDown;
      private TableLayoutPanel tableLayoutPanel2;
      private AdvancedLabel blk_current_max_xLabel;
      private NullableNumericUpDown current_max_xNumericUpDown;

      /// <summary>
      /// Initializes this editor.
      /// </summary>
      public BlockAdvancedEdit()
      {
         try
         {
         // Filled before InitializeComponent, so the map exists by the time the x spinners'
         // ValueChanged handlers, which read it, are attached.
         idxToColumn = Utility.Current.GetIndexToColumns(ownerClass, executionOptionsClass);         
         InitializeComponent();
         }
         catch (Exception eAny)
      {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, eAny, false);
      }
      }

      /// <summary>
      /// Links the editable items to the respective models.
      /// 
      /// Use this method after the initializing this editor.
      /// </summary>
      /// <param name="owner">The global state of this process.</param>
      /// <param name="executionOptions">The options for sql execution.</param>
      /// <param name="settings">The Draritix Producer settings.</param>
      /// <param name="block">The block to edit.</param>
      /// <param name="workbook">The workbook to work with.</param>
      public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_blocks_v block, Workbook workbook)
      {
         try
         {
            this.settings = settings;
            blockSelected = block;
            worksheet_ws = workbook;

            // A new cache is built from the settings on each call; the click handlers pass it to
            // ConstructSql.
            modelCache = new ModelCache(settings, null);

            // The private overload fills the lookup lists and binds the block, using the fields
            // set just above.
            SetDataSource(owner, executionOptions);
         }
         catch (Exception eAny)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, eAny, false);
         }
      }

      private void SetDataSource(GlobalState state, ExecutionOptions options)
      {
         try
         {
            ModelRepository.GetBlocks(state, options, settings);

            // Capacity 8 matches the eight corner values added below, each keyed by its enum value
            // with translated text.
            var cornerToDescriptionMap = new Dictionary <iea_blocks_vBlk_anchor_to_corner, string>(8);
            
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.BOTTOM_LEFT_BACK,    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_bottom_left_back);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.BOTTOM_LEFT_FRONT,   Draritix.Producer.Data.DataContext.Current.Translations.fenladex_bottom_left_front);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.BOTTOM_RIGHT_BACK,   Draritix.Producer.Data.DataContext.Current.Translations.fenladex_bottom_right_back);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.BOTTOM_RIGHT_FRONT,  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_bottom_right_front);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.TOP_LEFT_BACK,       Draritix.Producer.Data.DataContext.Current.Translations.fenladex_top_left_back);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.TOP_LEFT_FRONT,      Draritix.Producer.Data.DataContext.Current.Translations.fenladex_top_left_front);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.TOP_RIGHT_BACK,      Draritix.Producer.Data.DataContext.Current.Translations.fenladex_top_right_back);
            cornerToDescriptionMap.AddSafe(state, options, iea_blocks_vBlk_anchor_to_corner.TOP_RIGHT_FRONT,     Draritix.Producer.Data.DataContext.Current.Translations.fenladex_top_right_front);

            iea_blocks_vBlk_anchor_to_cornerBindingSource.DataSource = cornerToDescriptionMap;

            // Key is a worksheet index, value its name; the z combos store the key (ValueMember
            // "Key") and show the name.
            var worksheetIndexToNameMap = Utility.Current.GetIndexToWorksheets(state, options, worksheet_ws);

            cornerZBindingSource.DataSource =
               cornerZ1BindingSource.DataSource = worksheetIndexToNameMap;

            // Assigned after the lookup lists are filled, so the z combos' SelectedValue bindings
            // can find the block's stored keys among their items.
            iea_blocksBindingSource.DataSource = blockSelected;
         }
         catch (Exception eAny)
         {
            ApplicationErrorHelper.HandleUnexpectedException(state, options, null, eAny, false);
         }
      }

      private void advancedButton_Click(object sender, EventArgs e)
      {
         try
         {
            // Relies on modelCache and blockSelected, which the public SetDataSource sets; the
            // generated parameter list and the other out values are discarded, and only the SQL
            // text is copied.
            string sql = Utility.Current.ConstructSql(ownerClass, executionOptionsClass, modelCache, blockSelected, out _, out _, out _, false, true);

            Utility.Current.SetClipboardText(ownerClass, executionOptionsClass, "itgenccb001", sql);
         }
         catch (Exception eAny)
         {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, eAny, false);
         }
      }

      private void factsber_Click(object sender, EventArgs e)
      {
         try
         {
            if (Utility.Current.CheckConnection(ownerClass, executionOptionsClass, false))
            {
               // Unlike the clipboard handler, this keeps the generated parameter list, which the
               // dialog gets alongside the SQL and the block's business object.
               string sql = Utility.Current.ConstructSql(ownerClass, executionOptionsClass, modelCache, blockSelected, out var parameterListGenerated, out _, out _, false, false);

               // The using block disposes the form once the modal dialog closes.
               using (var f = new FactsForm(ownerClass, executionOptionsClass, false))
               {
                  f.SetDataSource(ownerClass, executionOptionsClass, sql, parameterListGenerated, blockSelected.blk_select_business_object);
                  f.ShowDialog(this);
               }
            }
            else
            {
               // When the connection check fails, no SQL is built and only a trace line is
               // written.
               DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "Connection not established. Facts not shown.", "itgenbat001", null, null, null, null, (LoggingLevel)2);
            }
         }
         catch (Exception eAny)
         {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, eAny, false);
         }
      }

      private void current_min_xNumericUpDown_ValueChanged(object sender, EventArgs e)
      {
         try
         {
            var intX = Draritix.Data.DataUtility.ConvertToLong(ownerClass, executionOptionsClass, current_min_xNumericUpDown.Value);
            // A null value clears the label. Otherwise the value is looked up, so 3 shows the name
            // stored under key 3, or "?" if the map lacks that key.
            blk_current_min_xLabel.Text = intX.HasValue ? idxToColumn.TryGetValue(intX.Value, out var columnName) ? columnName : "?" : null;
         }
         catch (Exception eAny)
         {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, eAny, false);
         }
      }

      private void current_max_xNumericUpDown_ValueChanged(object sender, EventArgs e)
      {
         try
         {
            var intX = Draritix.Data.DataUtility.ConvertToLong(ownerClass, executionOptionsClass, current_max_xNumericUpDown.Value);
            // Same lookup as for min x, applied to the max x spinner and its label.
            blk_current_max_xLabel.Text = intX.HasValue ? idxToColumn.TryGetValue(intX.Value, out var columnName) ? columnName : "?" : null;
         }
         catch (Exception eAny)
         {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, eAny, false);
         }
      }

      /// <summary>
      /// Designer layout: a nine-row, four-column table with label, min and max columns. The
      /// checkbox, the y and x spinners and the z combos all bind to iea_blocksBindingSource with
      /// OnPropertyChanged, so each change writes to the block at once. Only the x spinners also
      /// get ValueChanged handlers, which show column names next to them. BeginInit and
      /// SuspendLayout calls are matched by EndInit and ResumeLayout at the end.
      /// </summary>
      private void InitializeComponent()
      {
         iea_blocksBindingSource = new BindingSource(components);
         iea_blocks_vBlk_anchor_to_cornerBindingSource = new BindingSource(components);
         tableLayoutPanel11 = new TableLayoutPanel();
         warningNoticeLabel = new AdvancedLabel();
         blk_has_done_layoutCheckBox = new CheckBox();
         currentDimensionsLabel = new AdvancedLabel();
         minPointLabel = new AdvancedLabel();
         maxPointLabel = new AdvancedLabel();
         blk_current_min_yNumericUpDown = new NullableNumericUpDown();
         blk_current_max_yNumericUpDown = new NullableNumericUpDown();
         blk_current_min_zComboBox = new ComboBox();
         cornerZBindingSource = new BindingSource(components);
         blk_current_max_zComboBox = new ComboBox();
         cornerZ1BindingSource = new BindingSource(components);
         tableLayoutPanel1 = new TableLayoutPanel();
         blk_current_min_xLabel = new AdvancedLabel();
         tableLayoutPanel2 = new TableLayoutPanel();
         blk_current_max_xLabel = new AdvancedLabel();
         current_min_xNumericUpDown = new NullableNumericUpDown();
         current_max_xNumericUpDown = new NullableNumericUpDown();
         var blk_has_done_layoutLabel = new AdvancedLabel();
         var xAxisLabel = new AdvancedLabel();
         var yAxisLabel = new AdvancedLabel();
         var zAxisLabel = new AdvancedLabel();
         ((System.ComponentModel.ISupportInitialize)iea_blocksBindingSource).BeginInit();
         ((System.ComponentModel.ISupportInitialize)iea_blocks_vBlk_anchor_to_cornerBindingSource).BeginInit();
         tableLayoutPanel11.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)blk_current_min_yNumericUpDown).BeginInit();
         ((System.ComponentModel.ISupportInitialize)blk_current_max_yNumericUpDown).BeginInit();
         ((System.ComponentModel.ISupportInitialize)cornerZBindingSource).BeginInit();
         ((System.ComponentModel.ISupportInitialize)cornerZ1BindingSource).BeginInit();
         tableLayoutPanel1.SuspendLayout();
         tableLayoutPanel2.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)current_min_xNumericUpDown).BeginInit();
         ((System.ComponentModel.ISupportInitialize)current_max_xNumericUpDown).BeginInit();
         SuspendLayout();
         // 
         // blk_has_done_layoutLabel
         // 
         blk_has_done_layoutLabel.Anchor = AnchorStyles.Left;
         blk_has_done_layoutLabel.AutoSize = true;
         blk_has_done_layoutLabel.Location = new Point(3, 30);
         blk_has_done_layoutLabel.Name = "blk_has_done_layoutLabel";
         blk_has_done_layoutLabel.Size = new Size(141, 26);
         blk_has_done_layoutLabel.TabIndex = 1;
         blk_has_done_layoutLabel.Text = "{res:fenladex_control_layout_done}";
         // 
         // xAxisLabel
         // 
         xAxisLabel.Anchor = AnchorStyles.Left;
         xAxisLabel.AutoSize = true;
         xAxisLabel.Location = new Point(3, 150);
         xAxisLabel.Name = "blk_current_min_xLabel";
         xAxisLabel.Size = new Size(128, 13);
         xAxisLabel.TabIndex = 6;
         xAxisLabel.Text = "{res:fenladex_control_x_axis}";
         // 
         // yAxisLabel
         // 
         yAxisLabel.Anchor = AnchorStyles.Left;
         yAxisLabel.AutoSize = true;
         yAxisLabel.Location = new Point(3, 180);
         yAxisLabel.Name = "yAxisLabel";
         yAxisLabel.Size = new Size(128, 13);
         yAxisLabel.TabIndex = 9;
         yAxisLabel.Text = "{res:fenladex_control_y_axis}";
         // 
         // zAxisLabel
         // 
         zAxisLabel.Anchor = AnchorStyles.Left;
         zAxisLabel.AutoSize = true;
         zAxisLabel.Location = new Point(3, 210);
         zAxisLabel.Name = "xAxisLabel";
         zAxisLabel.Size = new Size(128, 13);
         zAxisLabel.TabIndex = 12;
         zAxisLabel.Text = "{res:fenladex_control_z_axis}";
         // 
         // iea_blocksBindingSource
         // 
         iea_blocksBindingSource.DataSource = typeof(iea_blocks_v);
         // 
         // iea_blocks_vBlk_anchor_to_cornerBindingSource
         // 
         iea_blocks_vBlk_anchor_to_cornerBindingSource.DataSource = typeof(KeyValuePair<string, string>);
         // 
         // tableLayoutPanel11
         // 
         tableLayoutPanel11.AutoScroll = true;
         tableLayoutPanel11.ColumnCount = 4;
         tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
         tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
         tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
         tableLayoutPanel11.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 22F));
         tableLayoutPanel11.Controls.Add(warningNoticeLabel, 0, 0);
         tableLayoutPanel11.Controls.Add(blk_has_done_layoutLabel, 0, 1);
         tableLayoutPanel11.Controls.Add(blk_has_done_layoutCheckBox, 1, 1);
         tableLayoutPanel11.Controls.Add(currentDimensionsLabel, 0, 3);
         tableLayoutPanel11.Controls.Add(minPointLabel, 1, 4);
         tableLayoutPanel11.Controls.Add(maxPointLabel, 2, 4);
         tableLayoutPanel11.Controls.Add(xAxisLabel, 0, 5);
         tableLayoutPanel11.Controls.Add(tableLayoutPanel1, 1, 5);
         tableLayoutPanel11.Controls.Add(tableLayoutPanel2, 2, 5);
         tableLayoutPanel11.Controls.Add(yAxisLabel, 0, 6);
         tableLayoutPanel11.Controls.Add(blk_current_min_yNumericUpDown, 1, 6);
         tableLayoutPanel11.Controls.Add(blk_current_max_yNumericUpDown, 2, 6);
         tableLayoutPanel11.Controls.Add(zAxisLabel, 0, 7);
         tableLayoutPanel11.Controls.Add(blk_current_min_zComboBox, 1, 7);
         tableLayoutPanel11.Controls.Add(blk_current_max_zComboBox, 2, 7);
         tableLayoutPanel11.Dock = DockStyle.Fill;
         tableLayoutPanel11.Location = new Point(0, 0);
         tableLayoutPanel11.Name = "tableLayoutPanel11";
         tableLayoutPanel11.RowCount = 9;
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
         tableLayoutPanel11.RowStyles.Add(new RowStyle());
         tableLayoutPanel11.Size = new Size(806, 820);
         tableLayoutPanel11.TabIndex = 0;
         // 
         // warningNoticeLabel
         // 
         tableLayoutPanel11.SetColumnSpan(warningNoticeLabel, 4);
         warningNoticeLabel.Dock = DockStyle.Fill;
         warningNoticeLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
         warningNoticeLabel.Location = new Point(3, 0);
         warningNoticeLabel.Name = "warningNoticeLabel";
         warningNoticeLabel.Size = new Size(800, 30);
         warningNoticeLabel.TabIndex = 0;
         warningNoticeLabel.Text = "{res:fenladex_control_warning_notice_edit_dimensions}";
         // 
         // blk_has_done_layoutCheckBox
         // 
         blk_has_done_layoutCheckBox.AutoSize = true;
         blk_has_done_layoutCheckBox.DataBindings.Add(new Binding("CheckState", iea_blocksBindingSource, "blk_has_done_layout", true, DataSourceUpdateMode.OnPropertyChanged));
         blk_has_done_layoutCheckBox.Location = new Point(153, 33);
         blk_has_done_layoutCheckBox.Name = "blk_has_done_layoutCheckBox";
         blk_has_done_layoutCheckBox.Size = new Size(15, 14);
         blk_has_done_layoutCheckBox.TabIndex = 2;
         blk_has_done_layoutCheckBox.UseVisualStyleBackColor = true;
         // 
         // currentDimensionsLabel
         // 
         currentDimensionsLabel.Anchor = AnchorStyles.Left;
         currentDimensionsLabel.AutoSize = true;
         currentDimensionsLabel.Location = new Point(3, 90);
         currentDimensionsLabel.Name = "currentDimensionsLabel";
         currentDimensionsLabel.Size = new Size(142, 26);
         currentDimensionsLabel.TabIndex = 3;
         currentDimensionsLabel.Text = "{res:fenladex_control_current_dimensions}";
         // 
         // minPointLabel
         // 
         minPointLabel.Anchor = AnchorStyles.Left;
         minPointLabel.AutoSize = true;
         minPointLabel.Location = new Point(153, 120);
         minPointLabel.Name = "minPointLabel";
         minPointLabel.Size = new Size(170, 13);
         minPointLabel.TabIndex = 4;
         minPointLabel.Text = "{res:fenladex_control_top_left_corner}";
         // 
         // maxPointLabel
         // 
         maxPointLabel.Anchor = AnchorStyles.Left;
         maxPointLabel.AutoSize = true;
         maxPointLabel.Location = new Point(470, 120);
         maxPointLabel.Name = "maxPointLabel";
         maxPointLabel.Size = new Size(193, 13);
         maxPointLabel.TabIndex = 5;
         maxPointLabel.Text = "{res:fenladex_control_bottom_right_corner}";
         // 
         // blk_current_min_yNumericUpDown
         // 
         blk_current_min_yNumericUpDown.DataBindings.Add(new Binding("Value", iea_blocksBindingSource, "blk_current_min_y", true, DataSourceUpdateMode.OnPropertyChanged));
         blk_current_min_yNumericUpDown.DecimalPlaces = 0m;
         blk_current_min_yNumericUpDown.Location = new Point(153, 183);
         blk_current_min_yNumericUpDown.Maximum = 1000000m;
         blk_current_min_yNumericUpDown.Minimum = -1000000m;
         blk_current_min_yNumericUpDown.Name = "blk_current_min_yNumericUpDown";
         blk_current_min_yNumericUpDown.Size = new Size(120, 20);
         blk_current_min_yNumericUpDown.TabIndex = 10;
         blk_current_min_yNumericUpDown.ToolTipText = "";
         // 
         // blk_current_max_yNumericUpDown
         // 
         blk_current_max_yNumericUpDown.DataBindings.Add(new Binding("Value", iea_blocksBindingSource, "blk_current_max_y", true, DataSourceUpdateMode.OnPropertyChanged));
         blk_current_max_yNumericUpDown.DecimalPlaces = 0m;
         blk_current_max_yNumericUpDown.Location = new Point(470, 183);
         blk_current_max_yNumericUpDown.Maximum = 1000000m;
         blk_current_max_yNumericUpDown.Minimum = -1000000m;
         blk_current_max_yNumericUpDown.Name = "blk_current_max_yNumericUpDown";
         blk_current_max_yNumericUpDown.Size = new Size(120, 20);
         blk_current_max_yNumericUpDown.TabIndex = 11;
         blk_current_max_yNumericUpDown.ToolTipText = "";
         // 
         // blk_current_min_zComboBox
         // 
         blk_current_min_zComboBox.DataBindings.Add(new Binding("SelectedValue", iea_blocksBindingSource, "blk_current_min_z", true, DataSourceUpdateMode.OnPropertyChanged));
         blk_current_min_zComboBox.DataSource = cornerZBindingSource;
         blk_current_min_zComboBox.DisplayMember = "Value";
         blk_current_min_zComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
         blk_current_min_zComboBox.FormattingEnabled = true;
         blk_current_min_zComboBox.Location = new Point(153, 213);
         blk_current_min_zComboBox.Name = "blk_current_min_zComboBox";
         blk_current_min_zComboBox.Size = new Size(200, 21);
         blk_current_min_zComboBox.TabIndex = 13;
         blk_current_min_zComboBox.ValueMember = "Key";
         // 
         // cornerZBindingSource
         // 
         cornerZBindingSource.DataSource = typeof(KeyValuePair<int, string>);
         // 
         // blk_current_max_zComboBox
         // 
         blk_current_max_zComboBox.DataBindings.Add(new Binding("SelectedValue", iea_blocksBindingSource, "blk_current_max_z", true, DataSourceUpdateMode.OnPropertyChanged));
         blk_current_max_zComboBox.DataSource = cornerZ1BindingSource;
         blk_current_max_zComboBox.DisplayMember = "Value";
         blk_current_max_zComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
         blk_current_max_zComboBox.FormattingEnabled = true;
         blk_current_max_zComboBox.Location = new Point(470, 213);
         blk_current_max_zComboBox.Name = "blk_current_max_zComboBox";
         blk_current_max_zComboBox.Size = new Size(200, 21);
         blk_current_max_zComboBox.TabIndex = 14;
         blk_current_max_zComboBox.ValueMember = "Key";
         // 
         // cornerZ1BindingSource
         // 
         cornerZ1BindingSource.DataSource = typeof(KeyValuePair<int, string>);
         // 
         // tableLayoutPanel1
         // 
         tableLayoutPanel1.AutoScroll = true;
         tableLayoutPanel1.ColumnCount = 2;
         tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         tableLayoutPanel1.Controls.Add(blk_current_min_xLabel, 1, 0);
         tableLayoutPanel1.Controls.Add(current_min_xNumericUpDown, 0, 0);
         tableLayoutPanel1.Dock = DockStyle.Fill;
         tableLayoutPanel1.Location = new Point(150, 150);
         tableLayoutPanel1.Margin = new Padding(0);
         tableLayoutPanel1.Name = "tableLayoutPanel1";
         tableLayoutPanel1.RowCount = 1;
         tableLayoutPanel1.RowStyles.Add(new RowStyle());
         tableLayoutPanel1.Size = new Size(317, 30);
         tableLayoutPanel1.TabIndex = 7;
         // 
         // blk_current_min_xLabel
         // 
         blk_current_min_xLabel.Anchor = AnchorStyles.Left;
         blk_current_min_xLabel.AutoSize = true;
         blk_current_min_xLabel.Location = new Point(129, 8);
         blk_current_min_xLabel.Name = "blk_current_min_xLabel";
         blk_current_min_xLabel.Size = new Size(35, 13);
         blk_current_min_xLabel.TabIndex = 1;
         blk_current_min_xLabel.Text = "";
         // 
         // tableLayoutPanel2
         // 
         tableLayoutPanel2.AutoScroll = true;
         tableLayoutPanel2.ColumnCount = 2;
         tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
         tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
         tableLayoutPanel2.Controls.Add(blk_current_max_xLabel, 1, 0);
         tableLayoutPanel2.Controls.Add(current_max_xNumericUpDown, 0, 0);
         tableLayoutPanel2.Dock = DockStyle.Fill;
         tableLayoutPanel2.Location = new Point(467, 150);
         tableLayoutPanel2.Margin = new Padding(0);
         tableLayoutPanel2.Name = "tableLayoutPanel2";
         tableLayoutPanel2.RowCount = 1;
         tableLayoutPanel2.RowStyles.Add(new RowStyle());
         tableLayoutPanel2.Size = new Size(317, 30);
         tableLayoutPanel2.TabIndex = 8;
         // 
         // blk_current_max_xLabel
         // 
         blk_current_max_xLabel.Anchor = AnchorStyles.Left;
         blk_current_max_xLabel.AutoSize = true;
         blk_current_max_xLabel.Location = new Point(129, 8);
         blk_current_max_xLabel.Name = "blk_current_max_xLabel";
         blk_current_max_xLabel.Size = new Size(35, 13);
         blk_current_max_xLabel.TabIndex = 1;
         blk_current_max_xLabel.Text = "";
         // 
         // current_min_xNumericUpDown
         // 
         current_min_xNumericUpDown.DataBindings.Add(new Binding("Value", iea_blocksBindingSource, "blk_current_min_x", true, DataSourceUpdateMode.OnPropertyChanged));
         current_min_xNumericUpDown.DecimalPlaces = 0m;
         current_min_xNumericUpDown.Location = new Point(3, 3);
         current_min_xNumericUpDown.Maximum = 1000000m;
         current_min_xNumericUpDown.Minimum = -1000000m;
         current_min_xNumericUpDown.Name = "blk_current_min_xNumericUpDown";
         current_min_xNumericUpDown.Size = new Size(120, 20);
         current_min_xNumericUpDown.TabIndex = 0;
         current_min_xNumericUpDown.ToolTipText = "";
         current_min_xNumericUpDown.ValueChanged += new EventHandler(current_min_xNumericUpDown_ValueChanged);
         // 
         // current_max_xNumericUpDown
         // 
         current_max_xNumericUpDown.DataBindings.Add(new Binding("Value", iea_blocksBindingSource, "blk_current_max_x", true, DataSourceUpdateMode.OnPropertyChanged));
         current_max_xNumericUpDown.DecimalPlaces = 0m;
         current_max_xNumericUpDown.Location = new Point(3, 3);
         current_max_xNumericUpDown.Maximum = 1000000m;
         current_max_xNumericUpDown.Minimum = -1000000m;
         current_max_xNumericUpDown.Name = "blk_current_max_xNumericUpDown";
         current_max_xNumericUpDown.Size = new Size(120, 20);
         current_max_xNumericUpDown.TabIndex = 0;
         current_max_xNumericUpDown.ToolTipText = "";
         current_max_xNumericUpDown.ValueChanged += new EventHandler(current_max_xNumericUpDown_ValueChanged);
         // 
         // BlockAdvancedEdit
         // 
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         Controls.Add(tableLayoutPanel11);
         Name = "BlockAdvancedEdit";
         Size = new Size(806, 820);
         ((System.ComponentModel.ISupportInitialize)iea_blocksBindingSource).EndInit();
         ((System.ComponentModel.ISupportInitialize)iea_blocks_vBlk_anchor_to_cornerBindingSource).EndInit();
         tableLayoutPanel11.ResumeLayout(false);
         tableLayoutPanel11.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)blk_current_min_yNumericUpDown).EndInit();
         ((System.ComponentModel.ISupportInitialize)blk_current_max_yNumericUpDown).EndInit();
         ((System.ComponentModel.ISupportInitialize)cornerZBindingSource).EndInit();
         ((System.ComponentModel.ISupportInitialize)cornerZ1BindingSource).EndInit();
         tableLayoutPanel1.ResumeLayout(false);
         tableLayoutPanel1.PerformLayout();
         tableLayoutPanel2.ResumeLayout(false);
         tableLayoutPanel2.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)current_min_xNumericUpDown).EndInit();
         ((System.ComponentModel.ISupportInitialize)current_max_xNumericUpDown).EndInit();
         ResumeLayout(false);
      }
   }
}
