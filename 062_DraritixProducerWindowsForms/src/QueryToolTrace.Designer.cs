namespace Draritix.Producer.Windows.Forms
{
  partial class QueryToolTrace
  {
    /// <summary>
    /// The container of the components (binding source, timer) of the trace view.
    /// </summary>
    private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.traceToolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.traceGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this._bindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.traceToolStrip = new System.Windows.Forms.ToolStrip();
      this.traceEnableToggleButton = new System.Windows.Forms.ToolStripButton();
      this.traceClearButton = new System.Windows.Forms.ToolStripButton();
      this.traceToolStripContainer.ContentPanel.SuspendLayout();
      this.traceToolStripContainer.TopToolStripPanel.SuspendLayout();
      this.traceToolStripContainer.SuspendLayout();
      this.traceToolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.traceGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // traceToolStripContainer
      // 
      // 
      // traceToolStripContainer.ContentPanel
      // 
      this.traceToolStripContainer.ContentPanel.AutoScroll = true;
      this.traceToolStripContainer.ContentPanel.Controls.Add(this.traceGrid);
      this.traceToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1066, 266);
      this.traceToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.traceToolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.traceToolStripContainer.Name = "traceToolStripContainer";
      this.traceToolStripContainer.Size = new System.Drawing.Size(1066, 291);
      this.traceToolStripContainer.TabIndex = 0;
      this.traceToolStripContainer.Text = "traceToolStripContainer";
      // 
      // traceToolStripContainer.TopToolStripPanel
      // 
      this.traceToolStripContainer.TopToolStripPanel.Controls.Add(this.traceToolStrip);
      // 
      // traceGrid
      // 
      this.traceGrid.DataSource = this._bindingSource;
      this.traceGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
      this.traceGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
      this.traceGrid.DisplayLayout.MaxColScrollRegions = 1;
      this.traceGrid.DisplayLayout.MaxRowScrollRegions = 1;
      this.traceGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.traceGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
      this.traceGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.traceGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      this.traceGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
      this.traceGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
      this.traceGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.traceGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
      this.traceGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
      this.traceGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
      this.traceGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.traceGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
      this.traceGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.traceGrid.DisplayLayout.UseFixedHeaders = true;
      this.traceGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.traceGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
      this.traceGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.traceGrid.Location = new System.Drawing.Point(0, 0);
      this.traceGrid.Name = "traceGrid";
      this.traceGrid.Size = new System.Drawing.Size(1066, 266);
      this.traceGrid.TabIndex = 0;
      this.traceGrid.Text = "traceGrid";
      // 
      // _bindingSource
      // 
      this._bindingSource.DataSource = typeof(QueryToolTraceRecord);
      // 
      // traceToolStrip
      // 
      this.traceToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.traceToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.traceEnableToggleButton,
            this.traceClearButton});
      this.traceToolStrip.Location = new System.Drawing.Point(3, 0);
      this.traceToolStrip.Name = "traceToolStrip";
      this.traceToolStrip.Size = new System.Drawing.Size(168, 25);
      this.traceToolStrip.Stretch = true;
      this.traceToolStrip.TabIndex = 0;
      // 
      // traceEnableToggleButton
      // 
      this.traceEnableToggleButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.red_16;
      this.traceEnableToggleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.traceEnableToggleButton.Name = "traceEnableToggleButton";
      this.traceEnableToggleButton.Size = new System.Drawing.Size(156, 22);
      this.traceEnableToggleButton.Text = "{res:fenladex_trace}";
      this.traceEnableToggleButton.Click += new System.EventHandler(this.ToggleCollecting);
      // 
      // traceClearButton
      // 
      this.traceClearButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.new_16;
      this.traceClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.traceClearButton.Name = "traceClearButton";
      this.traceClearButton.Size = new System.Drawing.Size(156, 22);
      this.traceClearButton.Text = "{res:fenladex_clear}";
      this.traceClearButton.Click += new System.EventHandler(this.ClearTrace);
      // 
      // QueryToolTrace
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.traceToolStripContainer);
      this.Name = "QueryToolTrace";
      this.Size = new System.Drawing.Size(1066, 291);
      this.traceToolStripContainer.ContentPanel.ResumeLayout(false);
      this.traceToolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.traceToolStripContainer.TopToolStripPanel.PerformLayout();
      this.traceToolStripContainer.ResumeLayout(false);
      this.traceToolStripContainer.PerformLayout();
      this.traceToolStrip.ResumeLayout(false);
      this.traceToolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.traceGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._bindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ToolStripContainer traceToolStripContainer;
    private System.Windows.Forms.ToolStrip traceToolStrip;
    private System.Windows.Forms.ToolStripButton traceEnableToggleButton;
    private System.Windows.Forms.ToolStripButton traceClearButton;
    private System.Windows.Forms.BindingSource _bindingSource;
    private Infragistics.Win.UltraWinGrid.UltraGrid traceGrid;
  }
}
