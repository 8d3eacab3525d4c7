namespace Draritix.Producer.Windows.Forms;

partial class ProgressDrawer
{
    private void InitializeComponent()
    {
        drawerToolStripContainer = new System.Windows.Forms.ToolStripContainer();
        drawerGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
        drawerBindingSource = new System.Windows.Forms.BindingSource(components);
        drawerToolStrip = new System.Windows.Forms.ToolStrip();
        drawerTitleLabel = new System.Windows.Forms.ToolStripLabel();
        drawerCloseButton = new System.Windows.Forms.ToolStripButton();
        drawerToolStripContainer.ContentPanel.SuspendLayout();
        drawerToolStripContainer.TopToolStripPanel.SuspendLayout();
        drawerToolStripContainer.SuspendLayout();
        drawerToolStrip.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(drawerGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(drawerBindingSource)).BeginInit();
        SuspendLayout();
        // 
        // drawerToolStripContainer
        // 
        drawerToolStripContainer.ContentPanel.AutoScroll = true;
        drawerToolStripContainer.ContentPanel.Controls.Add(drawerGrid);
        drawerToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1066, 175);
        drawerToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        drawerToolStripContainer.Location = new System.Drawing.Point(0, 0);
        drawerToolStripContainer.Name = "drawerToolStripContainer";
        drawerToolStripContainer.Size = new System.Drawing.Size(1066, 200);
        drawerToolStripContainer.TabIndex = 0;
        drawerToolStripContainer.Text = "drawerToolStripContainer";
        drawerToolStripContainer.TopToolStripPanel.Controls.Add(drawerToolStrip);
        // 
        // drawerGrid
        // 
        drawerGrid.DataSource = drawerBindingSource;
        drawerGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.None;
        drawerGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
        drawerGrid.DisplayLayout.MaxColScrollRegions = 1;
        drawerGrid.DisplayLayout.MaxRowScrollRegions = 1;
        drawerGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
        drawerGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
        drawerGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
        drawerGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
        drawerGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
        drawerGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
        drawerGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
        drawerGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
        drawerGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
        drawerGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
        drawerGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
        drawerGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
        drawerGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
        drawerGrid.DisplayLayout.UseFixedHeaders = true;
        drawerGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
        drawerGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
        drawerGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        drawerGrid.Location = new System.Drawing.Point(0, 0);
        drawerGrid.Name = "drawerGrid";
        drawerGrid.Size = new System.Drawing.Size(1066, 175);
        drawerGrid.TabIndex = 0;
        drawerGrid.Text = "drawerGrid";
        // 
        // drawerToolStrip
        // 
        drawerToolStrip.Dock = System.Windows.Forms.DockStyle.None;
        drawerToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
        {
            drawerTitleLabel,
            drawerCloseButton
        });
        drawerToolStrip.Location = new System.Drawing.Point(3, 0);
        drawerToolStrip.Name = "drawerToolStrip";
        drawerToolStrip.Size = new System.Drawing.Size(300, 25);
        drawerToolStrip.Stretch = true;
        drawerToolStrip.TabIndex = 0;
        // 
        // drawerTitleLabel
        // 
        drawerTitleLabel.Name = "drawerTitleLabel";
        drawerTitleLabel.Size = new System.Drawing.Size(200, 22);
        // 
        // drawerCloseButton
        // 
        drawerCloseButton.Image = Properties.Resources.delete_16;
        drawerCloseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        drawerCloseButton.Name = "drawerCloseButton";
        drawerCloseButton.Size = new System.Drawing.Size(100, 22);
        drawerCloseButton.Text = "{res:fenladex_close}";
        drawerCloseButton.Click += DrawerCloseButton_Click;
        // 
        // ProgressDrawer
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(drawerToolStripContainer);
        Name = "ProgressDrawer";
        Size = new System.Drawing.Size(1066, 200);
        drawerToolStripContainer.ContentPanel.ResumeLayout(false);
        drawerToolStripContainer.TopToolStripPanel.ResumeLayout(false);
        drawerToolStripContainer.TopToolStripPanel.PerformLayout();
        drawerToolStripContainer.ResumeLayout(false);
        drawerToolStripContainer.PerformLayout();
        drawerToolStrip.ResumeLayout(false);
        drawerToolStrip.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(drawerGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(drawerBindingSource)).EndInit();
        ResumeLayout(false);
    }

    private System.Windows.Forms.ToolStripContainer drawerToolStripContainer;
    private System.Windows.Forms.ToolStrip drawerToolStrip;
    private System.Windows.Forms.ToolStripLabel drawerTitleLabel;
    private System.Windows.Forms.ToolStripButton drawerCloseButton;
    private System.Windows.Forms.BindingSource drawerBindingSource;
    private Infragistics.Win.UltraWinGrid.UltraGrid drawerGrid;
}
