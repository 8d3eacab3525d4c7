namespace Draritix.Producer.Control;

partial class PendingChangeList
{
  private void InitializeComponent()
  {
    Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("iea_pending_changes_v", -1);
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_id");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_seq");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blk_id");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_pk_value");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_transaction_last_updated");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_transaction_last_updatedSpecified");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_action");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_first_date_of_change");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_first_changed_by");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_first_changed_on");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_last_date_of_change");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_last_changed_by");
    Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_last_changed_on");
    this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
    this.iea_pending_changes_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
    ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.iea_pending_changes_vBindingSource)).BeginInit();
    this.SuspendLayout();
    // 
    // ultraGrid1
    // 
    this.ultraGrid1.DataSource = this.iea_pending_changes_vBindingSource;
    ultraGridColumn1.Header.VisiblePosition = 0;
    ultraGridColumn2.Header.VisiblePosition = 1;
    ultraGridColumn3.Header.VisiblePosition = 2;
    ultraGridColumn4.Header.VisiblePosition = 3;
    ultraGridColumn5.Format = "N0";
    ultraGridColumn5.Header.VisiblePosition = 4;
    ultraGridColumn6.Header.VisiblePosition = 6;
    ultraGridColumn7.Header.VisiblePosition = 5;
    ultraGridColumn8.Format = "G";
    ultraGridColumn8.Header.VisiblePosition = 7;
    ultraGridColumn9.Header.VisiblePosition = 8;
    ultraGridColumn10.Header.VisiblePosition = 9;
    ultraGridColumn11.Format = "G";
    ultraGridColumn11.Header.VisiblePosition = 10;
    ultraGridColumn12.Header.VisiblePosition = 11;
    ultraGridColumn13.Header.VisiblePosition = 12;
    ultraGridBand1.Columns.AddRange(new object[] {
      ultraGridColumn1,
      ultraGridColumn2,
      ultraGridColumn3,
      ultraGridColumn4,
      ultraGridColumn5,
      ultraGridColumn6,
      ultraGridColumn7,
      ultraGridColumn8,
      ultraGridColumn9,
      ultraGridColumn10,
      ultraGridColumn11,
      ultraGridColumn12,
      ultraGridColumn13});
    this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
    this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
    this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
    this.ultraGrid1.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
    this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
    this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
    this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
    this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
    this.ultraGrid1.Name = "ultraGrid1";
    this.ultraGrid1.Size = new System.Drawing.Size(700, 650);
    this.ultraGrid1.TabIndex = 0;
    this.ultraGrid1.Text = "ultraGrid1";
    this.ultraGrid1.AfterRowActivate += new System.EventHandler(this.ultraGrid1_AfterRowActivate);
    // 
    // iea_pending_changes_vBindingSource
    // 
    this.iea_pending_changes_vBindingSource.DataSource = typeof(iea_pending_changes_v);
    // 
    // PendingChangeList
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.ultraGrid1);
    this.Name = "PendingChangeList";
    this.Size = new System.Drawing.Size(700, 650);
    ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.iea_pending_changes_vBindingSource)).EndInit();
    this.ResumeLayout(false);
  }

  private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
  private System.Windows.Forms.BindingSource iea_pending_changes_vBindingSource;
}
