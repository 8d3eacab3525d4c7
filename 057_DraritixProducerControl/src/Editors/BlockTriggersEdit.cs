/*
 * Shows three code editors bound to the instead-of insert, update and delete trigger texts of one
 * block, with edits written straight back into that block object. The public SetDataSource stores
 * the repository, block and workbook and builds a model cache. It then calls the private overload,
 * which reads those fields to bind the block and hand each editor the same cache and parameter
 * list. Any exception is passed to the application error helper instead of propagating.
 */
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System;
using System.Windows.Forms;
using Draritix.Basics;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Editor for the instead of insert, update and delete triggers of a block.
  /// </summary>
  public class BlockTriggersEdit : EditorBase
  {
    private iea_blocks_v blockData;
    private iea_database_v settingsData;
    private Workbook workbookData;
    private ModelCache modelCache;

    private System.Windows.Forms.BindingSource bindingSourceBlocks;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private CodeEditorWithBuildingBlocks blk_instead_of_insertTextBox;
    private CodeEditorWithBuildingBlocks blk_instead_of_updateTextBox;
    private CodeEditorWithBuildingBlocks blk_instead_of_deleteTextBox;
    private InformationButton blk_instead_of_insertInformationButton;
    private InformationButton blk_instead_of_updateInformationButton;
    private InformationButton blk_instead_of_deleteInformationButton;
    private AdvancedLabel blk_instead_of_insertLabel;
    private AdvancedLabel blk_instead_of_updateLabel;
    private AdvancedLabel blk_instead_of_deleteLabel;

    /// <summary>
    /// Constructor; initializes the editor.
    /// </summary>
    public BlockTriggersEdit()
    {
      try
      {
        InitializeComponent();
      }
      catch (System.Exception e)
      {
        Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e, false);
      }
    }

    /// <summary>
    /// Sets the data source for the editable values
    /// </summary>
    /// <param name="owner">Global State</param>
    /// <param name="executionOptions">Execution Options</param>
    /// <param name="settings">Repository in which the database is defined.</param>
    /// <param name="block">Block to set the trigger for.</param>
    /// <param name="workbook">Worksheet for parameters.</param>
    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings,
      iea_blocks_v block, Workbook workbook)
    {
      try
      {
        settingsData = settings;
        blockData = block;
        workbookData = workbook;
        // A new cache is built on every call and shared by all three editors.
        modelCache = new ModelCache(settings, null);

        // Must run after the fields above are set, because the overload reads blockData and
        // settingsData.
        SetDataSource(owner, executionOptions);
      }
      catch (System.Exception e)
      {
        Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
      }
    }

    /// <summary>
    /// Sets the data source for the editable values
    /// </summary>
    private void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // The designer bound the source only to the type, so the three EditorText bindings get
        // real values here; OnPropertyChanged pushes each keystroke into the block.
        bindingSourceBlocks.DataSource = blockData;

        // The parameter list is fetched once and shared by the three editors.
        Draritix.Data.ParameterList parameterList = ModelRepository.GetParametersFromModelParameters(owner, executionOptions, settingsData);

        // All three editors get identical arguments, so they offer the same cache and parameters.
        blk_instead_of_insertTextBox.SetDataSource(owner, executionOptions, modelCache, null, true, false, parameterList);
        blk_instead_of_updateTextBox.SetDataSource(owner, executionOptions, modelCache, null, true, false, parameterList);
        blk_instead_of_deleteTextBox.SetDataSource(owner, executionOptions, modelCache, null, true, false, parameterList);
      }
      catch (System.Exception e)
      {
        Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
      }
    }

    /// <summary>
    /// Builds the layout of the editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.blk_instead_of_insertLabel = new AdvancedLabel();
      this.blk_instead_of_updateLabel = new AdvancedLabel();
      this.blk_instead_of_deleteLabel = new AdvancedLabel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.blk_instead_of_insertTextBox = new CodeEditorWithBuildingBlocks();
      this.bindingSourceBlocks = new System.Windows.Forms.BindingSource(components);
      this.blk_instead_of_updateTextBox = new CodeEditorWithBuildingBlocks();
      this.blk_instead_of_deleteTextBox = new CodeEditorWithBuildingBlocks();
      this.blk_instead_of_insertInformationButton = new InformationButton();
      this.blk_instead_of_updateInformationButton = new InformationButton();
      this.blk_instead_of_deleteInformationButton = new InformationButton();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSourceBlocks)).BeginInit();
      this.SuspendLayout();
      //
      // blk_instead_of_insertLabel
      //
      this.blk_instead_of_insertLabel.AutoSize = true;
      this.blk_instead_of_insertLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_instead_of_insertLabel.Location = new System.Drawing.Point(8, 0);
      this.blk_instead_of_insertLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      this.blk_instead_of_insertLabel.Name = "blk_instead_of_insertLabel";
      this.blk_instead_of_insertLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.blk_instead_of_insertLabel.Size = new System.Drawing.Size(375, 74);
      this.blk_instead_of_insertLabel.TabIndex = 0;
      this.blk_instead_of_insertLabel.Text = "{res:fenladex_instead_of_insert}";
      //
      // blk_instead_of_updateLabel
      //
      this.blk_instead_of_updateLabel.AutoSize = true;
      this.blk_instead_of_updateLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_instead_of_updateLabel.Location = new System.Drawing.Point(8, 266);
      this.blk_instead_of_updateLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      this.blk_instead_of_updateLabel.Name = "blk_instead_of_updateLabel";
      this.blk_instead_of_updateLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.blk_instead_of_updateLabel.Size = new System.Drawing.Size(369, 74);
      this.blk_instead_of_updateLabel.TabIndex = 3;
      this.blk_instead_of_updateLabel.Text = "{res:fenladex_instead_of_update}";
      //
      // blk_instead_of_deleteLabel
      //
      this.blk_instead_of_deleteLabel.AutoSize = true;
      this.blk_instead_of_deleteLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.blk_instead_of_deleteLabel.Location = new System.Drawing.Point(8, 532);
      this.blk_instead_of_deleteLabel.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
      this.blk_instead_of_deleteLabel.Name = "blk_instead_of_deleteLabel";
      this.blk_instead_of_deleteLabel.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this.blk_instead_of_deleteLabel.Size = new System.Drawing.Size(377, 74);
      this.blk_instead_of_deleteLabel.TabIndex = 6;
      this.blk_instead_of_deleteLabel.Text = "{res:fenladex_instead_of_delete}";
      //
      // tableLayoutPanel1
      //
      this.tableLayoutPanel1.AutoScroll = true;
      this.tableLayoutPanel1.ColumnCount = 3;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_insertTextBox, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_updateTextBox, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_deleteTextBox, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_insertInformationButton, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_updateInformationButton, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_deleteInformationButton, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_insertLabel, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_updateLabel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.blk_instead_of_deleteLabel, 0, 2);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(1250, 800);
      this.tableLayoutPanel1.TabIndex = 0;
      //
      // blk_instead_of_insertTextBox
      //
      this.blk_instead_of_insertTextBox.AutoSize = true;
      this.blk_instead_of_insertTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.bindingSourceBlocks, "blk_instead_of_insert", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.blk_instead_of_insertTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.blk_instead_of_insertTextBox.Location = new System.Drawing.Point(408, 7);
      this.blk_instead_of_insertTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.blk_instead_of_insertTextBox.MinimumSize = new System.Drawing.Size(0, 250);
      this.blk_instead_of_insertTextBox.Name = "blk_instead_of_insertTextBox";
      this.blk_instead_of_insertTextBox.Size = new System.Drawing.Size(775, 252);
      this.blk_instead_of_insertTextBox.TabIndex = 1;
      //
      // bindingSourceBlocks
      //
      this.bindingSourceBlocks.DataSource = typeof(iea_blocks_v);
      //
      // blk_instead_of_updateTextBox
      //
      this.blk_instead_of_updateTextBox.AutoSize = true;
      this.blk_instead_of_updateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.bindingSourceBlocks, "blk_instead_of_update", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.blk_instead_of_updateTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.blk_instead_of_updateTextBox.Location = new System.Drawing.Point(408, 273);
      this.blk_instead_of_updateTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.blk_instead_of_updateTextBox.MinimumSize = new System.Drawing.Size(0, 250);
      this.blk_instead_of_updateTextBox.Name = "blk_instead_of_updateTextBox";
      this.blk_instead_of_updateTextBox.Size = new System.Drawing.Size(775, 252);
      this.blk_instead_of_updateTextBox.TabIndex = 4;
      //
      // blk_instead_of_deleteTextBox
      //
      this.blk_instead_of_deleteTextBox.AutoSize = true;
      this.blk_instead_of_deleteTextBox.DataBindings.Add(new System.Windows.Forms.Binding("EditorText", this.bindingSourceBlocks, "blk_instead_of_delete", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.blk_instead_of_deleteTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.blk_instead_of_deleteTextBox.Location = new System.Drawing.Point(408, 539);
      this.blk_instead_of_deleteTextBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.blk_instead_of_deleteTextBox.MinimumSize = new System.Drawing.Size(0, 250);
      this.blk_instead_of_deleteTextBox.Name = "blk_instead_of_deleteTextBox";
      this.blk_instead_of_deleteTextBox.Size = new System.Drawing.Size(775, 254);
      this.blk_instead_of_deleteTextBox.TabIndex = 7;
      //
      // blk_instead_of_insertInformationButton
      //
      this.blk_instead_of_insertInformationButton.InfoText = "{res:fenladex_blk_instead_of_insert_tip}";
      this.blk_instead_of_insertInformationButton.Location = new System.Drawing.Point(1199, 7);
      this.blk_instead_of_insertInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.blk_instead_of_insertInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.blk_instead_of_insertInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.blk_instead_of_insertInformationButton.Name = "blk_instead_of_insertInformationButton";
      this.blk_instead_of_insertInformationButton.Size = new System.Drawing.Size(53, 48);
      this.blk_instead_of_insertInformationButton.TabIndex = 2;
      this.blk_instead_of_insertInformationButton.TabStop = false;
      //
      // blk_instead_of_updateInformationButton
      //
      this.blk_instead_of_updateInformationButton.InfoText = "{res:fenladex_blk_instead_of_update_tip}";
      this.blk_instead_of_updateInformationButton.Location = new System.Drawing.Point(1199, 273);
      this.blk_instead_of_updateInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.blk_instead_of_updateInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.blk_instead_of_updateInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.blk_instead_of_updateInformationButton.Name = "blk_instead_of_updateInformationButton";
      this.blk_instead_of_updateInformationButton.Size = new System.Drawing.Size(53, 48);
      this.blk_instead_of_updateInformationButton.TabIndex = 5;
      this.blk_instead_of_updateInformationButton.TabStop = false;
      //
      // blk_instead_of_deleteInformationButton
      //
      this.blk_instead_of_deleteInformationButton.InfoText = "{res:fenladex_blk_instead_of_delete_tip}";
      this.blk_instead_of_deleteInformationButton.Location = new System.Drawing.Point(1199, 539);
      this.blk_instead_of_deleteInformationButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.blk_instead_of_deleteInformationButton.MaximumSize = new System.Drawing.Size(53, 48);
      this.blk_instead_of_deleteInformationButton.MinimumSize = new System.Drawing.Size(53, 48);
      this.blk_instead_of_deleteInformationButton.Name = "blk_instead_of_deleteInformationButton";
      this.blk_instead_of_deleteInformationButton.Size = new System.Drawing.Size(53, 48);
      this.blk_instead_of_deleteInformationButton.TabIndex = 8;
      this.blk_instead_of_deleteInformationButton.TabStop = false;
      //
      // BlockTriggersEdit
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.AutoScroll = true;
      this.AutoScrollMinSize = new System.Drawing.Size(700, 600);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
      this.Name = "BlockTriggersEdit";
      this.Size = new System.Drawing.Size(1250, 800);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSourceBlocks)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
