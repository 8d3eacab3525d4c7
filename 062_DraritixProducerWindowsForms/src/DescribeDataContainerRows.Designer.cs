namespace Draritix.Producer.Windows.Forms
{
    partial class DescribeDataContainerRows
    {
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.rowsToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.rowsToolStrip = new System.Windows.Forms.ToolStrip();
            this.rowsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.rowsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rowsToolStripContainer.ContentPanel.SuspendLayout();
            this.rowsToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.rowsToolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rowsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // rowsToolStrip
            // 
            this.rowsToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.rowsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.rowsToolStrip.Location = new System.Drawing.Point(3, 0);
            this.rowsToolStrip.Name = "rowsToolStrip";
            this.rowsToolStrip.Size = new System.Drawing.Size(890, 25);
            this.rowsToolStrip.Stretch = true;
            this.rowsToolStrip.TabIndex = 0;
            // 
            // rowsGrid
            // 
            this.rowsGrid.DataSource = this.rowsBindingSource;
            this.rowsGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.rowsGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.rowsGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.rowsGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.rowsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.rowsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.rowsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.rowsGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
            this.rowsGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.rowsGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.rowsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.rowsGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.rowsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.rowsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.rowsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.rowsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.rowsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.rowsGrid.DisplayLayout.UseFixedHeaders = true;
            this.rowsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.rowsGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.rowsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsGrid.Location = new System.Drawing.Point(0, 0);
            this.rowsGrid.Name = "rowsGrid";
            this.rowsGrid.Size = new System.Drawing.Size(890, 185);
            this.rowsGrid.TabIndex = 1;
            this.rowsGrid.Text = "rowsGrid";
            // 
            // rowsToolStripContainer
            // 
            this.rowsToolStripContainer.ContentPanel.Controls.Add(this.rowsGrid);
            this.rowsToolStripContainer.ContentPanel.Size = new System.Drawing.Size(890, 185);
            this.rowsToolStripContainer.TopToolStripPanel.Controls.Add(this.rowsToolStrip);
            this.rowsToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsToolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.rowsToolStripContainer.Name = "rowsToolStripContainer";
            this.rowsToolStripContainer.Size = new System.Drawing.Size(890, 210);
            this.rowsToolStripContainer.TabIndex = 0;
            // 
            // DescribeDataContainerRows
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rowsToolStripContainer);
            this.Name = "DescribeDataContainerRows";
            this.Size = new System.Drawing.Size(890, 210);
            this.rowsToolStripContainer.ContentPanel.ResumeLayout(false);
            this.rowsToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.rowsToolStripContainer.TopToolStripPanel.PerformLayout();
            this.rowsToolStripContainer.ResumeLayout(false);
            this.rowsToolStripContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rowsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStripContainer rowsToolStripContainer;
        private System.Windows.Forms.ToolStrip rowsToolStrip;
        private System.Windows.Forms.BindingSource rowsBindingSource;
        private Infragistics.Win.UltraWinGrid.UltraGrid rowsGrid;
    }
}
