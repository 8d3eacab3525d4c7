/*
 * A Windows Forms user control that lists pending changes in an Infragistics grid and raises
 * PendingChangeSelected when the user activates a row. SetDataSource stores the settings and list,
 * then rebuilds a block lookup keyed by block id and binds the list to the grid. Two static cell
 * callbacks, registered in the shared column definitions, find the owning control through the
 * grid's parent and turn raw values into display text. Initialize must run before Activate or
 * Deactivate, because it stores the document manager and builds the toolbar those two methods add
 * and remove. Most public methods pass any exception to Utility.Current.HandleUnexpectedException
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  public class PendingChangeList : UserControl, IDocument
  {
    public PendingChangeList()
    {
      try
      {
        InitializeComponent();
      } catch (Exception ex) {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }


    /// <summary>
    /// Raised after a row becomes active, carrying the row's pending change; it is not raised when
    /// there is no active row.
    /// </summary>
    public event PendingChangeSelectedEventHandler PendingChangeSelected;

    #region Column definitions static initialization

    /// <summary>
    /// Shared by every instance and filled once by the static constructor; UpdateDataSource hands
    /// it to the grid through SetAllowedKeys.
    /// </summary>
    private static readonly ColumnDefinitionCollection columnDefinitions =
      new ColumnDefinitionCollection();


    /// <summary>
    /// Each entry pairs a bound data member with a translated header, a width and visibility
    /// options. Only the data set id and action columns get a display callback; the others show
    /// their bound values as they are.
    /// </summary>
    static PendingChangeList()
    {
      columnDefinitions.Add(
        null, "pde_pde_id", Draritix.Producer.Control.Translations.hdr_column_0
        , null, 80, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "pde_pdh_get_data_set_id", Draritix.Producer.Control.Translations.hdr_column_1
        , null, 80, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , ProcessCustomCellItemsPendingChange
        , null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "flw_object_name_applies_to_bus", Draritix.Producer.Control.Translations.hdr_column_3
        , null, 100, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "pde_pce_action", Draritix.Producer.Control.Translations.hdr_column_2
        , null, 60, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , ProcessCustomCellPendingChangeAction
        , null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "pce_from_created_at", Draritix.Producer.Control.Translations.hdr_column_6
        , null, 120, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "pce_from_created_by", Draritix.Producer.Control.Translations.hdr_column_7
        , null, 70, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "flw_change_data", Draritix.Producer.Control.Translations.hdr_column_4
        , null, 100, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);


      columnDefinitions.Add(
        null, "pce_to_created_at", Draritix.Producer.Control.Translations.hdr_column_8
        , null, 120, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);

      columnDefinitions.Add(
        null, "pce_to_created_by", Draritix.Producer.Control.Translations.hdr_column_9
        , null, 70, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);

      columnDefinitions.Add(
        null, "gds_columns", Draritix.Producer.Control.Translations.hdr_column_5
        , null, 120, ColumnOptions.Visible | ColumnOptions.ShowDropDown
        , null, null, false, false, false
        , null, null, null, null, null, null, null, null, null, null, null, null, null);

    }
    #endregion

    /// <summary>
    /// Delegate to process a custom cell.
    /// </summary>
    static object ProcessCustomCellItemsPendingChange(object sender, Producer.Windows.Forms.CustomDataFilterEventArgs e)
    {
      // Context carries the grid cell, so the row's bound item can be read back.
      UltraGridCell cell = (UltraGridCell)e.Context;

      UltraGridRow row = cell.Row;

      iea_pending_changes_v pendingChange = (iea_pending_changes_v)row.ListObject;

      switch (e.Direction)
      {
        // Leaves the edited value to the grid's default conversion.
        case Infragistics.Win.ConversionDirection.EditorToOwner:
          e.Handled = false;
          return e.Value;

        // Looks the row's blk_id up in the owning list's blocksPerId and shows that block's code.
        // An id with no entry makes the indexer throw.
        case Infragistics.Win.ConversionDirection.EditorToDisplay:
          e.Handled = true;
          iea_blocks_v block = GetOwnerList(cell).blocksPerId[(long)pendingChange.blk_id];
          return block.blk_code;

        default:
          e.Handled = true;
          return null;
      }
    }

    /// <summary>
    /// Delegate to process a custom cell.
    /// </summary>
    static object ProcessCustomCellPendingChangeAction(object sender, Producer.Windows.Forms.CustomDataFilterEventArgs e)
    {
      // Context is the grid cell being converted; its row's ListObject is the bound pending
      // change.
      UltraGridCell cell = (UltraGridCell)e.Context;

      UltraGridRow row = cell.Row;

      iea_pending_changes_v pendingChange = (iea_pending_changes_v)row.ListObject;

      switch (e.Direction)
      {
        case Infragistics.Win.ConversionDirection.EditorToOwner:
          e.Handled = false;
          return e.Value;

        // Maps the one-letter action to translated text: i becomes the insert text, u the update
        // text and d the delete text.
        case Infragistics.Win.ConversionDirection.EditorToDisplay:
          e.Handled = true;

          switch (pendingChange.pce_action)
          {
            case iea_pending_changes_vPce_action.i:
              return DataContext.Current.Translations.fenladex_insert;
            case iea_pending_changes_vPce_action.u:
              return DataContext.Current.Translations.fenladex_update;
            case iea_pending_changes_vPce_action.d:
              return DataContext.Current.Translations.fenladex_delete;
            // Any other action value throws rather than showing a blank cell.
            default:
              throw new Exception("Internal program error");
          }

        default:
          e.Handled = true;
          return null;
      }
    }

    #region public SetDataSource

    /// <summary>
    /// The settings select the blocks whose codes the data set id column displays.
    /// </summary>
    public void SetDataSource(iea_database_v settings, List<iea_pending_changes_v> pendingChanges)
    {
      try
      {
        this.settings = settings;
        this.pendingChanges = pendingChanges;
        
        UpdateDataSource();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    #endregion

    #region private UpdateDataSource

    private void UpdateDataSource()
    {
      try
      {
        // A new dictionary on each call drops blocks from earlier settings. A duplicate blk_id
        // makes Add throw; the handler then reports it, and the list is not rebound.
        blocksPerId = new Dictionary<long, iea_blocks_v>();
        foreach (iea_blocks_v block in Utility.Current.GetBlocks(settings))
        blocksPerId.Add(block.blk_id, block);
        // The lookup is filled before binding so the display callbacks can find each block when
        // the grid asks for cell text.
        pendingChangeBindingSource.DataSource = pendingChanges;

        ultraGridPendingChanges.SetAllowedKeys
        (
          columnDefinitions
          , toolStripPendingChanges
          , true
          , true
        );


      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }
    #endregion

    /// <summary>
    /// Null when the grid has no active row; otherwise the item bound to that row.
    /// </summary>
    public iea_pending_changes_v SelectedPendingChange
    {
      get
      {
        if (ultraGridPendingChanges.ActiveRow != null)
          return (iea_pending_changes_v)ultraGridPendingChanges.ActiveRow.ListObject;
        return null;
      }
    }


    /// <summary>
    /// Runs only when there is an active row and at least one subscriber.
    /// </summary>
    private void ultraGridPendingChanges_AfterRowActivate(object sender, EventArgs e)
    {
      try
      {
        if (SelectedPendingChange != null)
        {
          if (PendingChangeSelected != null)
          {
            PendingChangeSelected(this, new PendingChangeSelectedEventArgs(SelectedPendingChange));
          }
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Set by Initialize; Activate and Deactivate use it to reach the shared toolbar panel.
    /// </summary>
    private Draritix.Windows.Forms.IDocumentManager documentManager;
    /// <summary>
    /// Built in Initialize with a single translated label and shown only while the document is
    /// active.
    /// </summary>
    private ToolStrip toolStripPendingChanges;
    private iea_database_v settings;
    private List<iea_pending_changes_v> pendingChanges;
    /// <summary>
    /// The blocks of this list's settings. The static cell callbacks reach it through the list
    /// that owns the grid.
    /// </summary>
    private Dictionary<long, iea_blocks_v> blocksPerId;

    /// <summary>
    /// Depends on the grid being a direct child of this control, as InitializeComponent adds it.
    /// Placing the grid inside another container would make this cast fail.
    /// </summary>
    private static PendingChangeList GetOwnerList(UltraGridCell cell)
    {
      return (PendingChangeList)cell.Row.Band.Layout.Grid.Parent;
    }

    #region public Activate
    /// <summary>
    /// Before Initialize, documentManager is null and the resulting exception goes to the handler.
    /// </summary>
    public void Activate()
    {
      try
      {
        documentManager.DefaultToolStripPanel.Controls.Add(toolStripPendingChanges);
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }
    #endregion

    #region public Deactivate
    /// <summary>
    /// Returns true after the toolbar is removed and false if removal threw.
    /// </summary>
    public bool Deactivate()
    {
      try
      {
        documentManager.DefaultToolStripPanel.Controls.Remove(toolStripPendingChanges);
        return true;
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
      return false;
    }
    #endregion

    #region public Initialize
    public void Initialize(IDocumentManager documentManager)
    {
      try
      {
        this.documentManager = documentManager;


        toolStripPendingChanges = new ToolStrip();

        toolStripPendingChanges.Items.Add(new ToolStripLabel(DataContext.Current.Translations.fenladex_pending_changes));

      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }
    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;
    private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridPendingChanges;
    private System.Windows.Forms.BindingSource pendingChangeBindingSource;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The band defines 13 columns, among them primary_key, pde_created_at and build_values, which
    /// have no column definition. The two date columns use a round-trip style format in which FFF
    /// drops trailing zero fractions and K appends the zone. The binding source starts from the
    /// item type, so the grid knows the schema before any list is assigned.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("iea_pending_changes_v", -1);
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("primary_key");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pde_pde_id");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pde_pdh_get_data_set_id");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("flw_object_name_applies_to_bus");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pde_created_at");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("build_values");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pde_pce_action");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_from_created_at");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_from_created_by");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("flw_change_data");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_to_created_at");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pce_to_created_by");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("gds_columns");
      this.ultraGridPendingChanges = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.pendingChangeBindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGridPendingChanges)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pendingChangeBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // ultraGridPendingChanges
      // 
      this.ultraGridPendingChanges.DataSource = this.pendingChangeBindingSource;
      ultraGridColumn1.Header.VisiblePosition = 0;
      ultraGridColumn2.Header.VisiblePosition = 1;
      ultraGridColumn3.Header.VisiblePosition = 2;
      ultraGridColumn4.Header.VisiblePosition = 3;
      ultraGridColumn5.Format = "G";
      ultraGridColumn5.Header.VisiblePosition = 4;
      ultraGridColumn6.Header.VisiblePosition = 5;
      ultraGridColumn7.Header.VisiblePosition = 6;
      ultraGridColumn8.Format = "yyyy-MM-dd\\THH:mm:ss.FFFK";
      ultraGridColumn8.Header.VisiblePosition = 7;
      ultraGridColumn9.Header.VisiblePosition = 8;
      ultraGridColumn10.Header.VisiblePosition = 9;
      ultraGridColumn11.Format = "yyyy-MM-dd\\THH:mm:ss.FFFK";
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
      this.ultraGridPendingChanges.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
      this.ultraGridPendingChanges.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraGridPendingChanges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ultraGridPendingChanges.Location = new System.Drawing.Point(0, 0);
      this.ultraGridPendingChanges.Name = "ultraGridPendingChanges";
      this.ultraGridPendingChanges.Size = new System.Drawing.Size(600, 300);
      this.ultraGridPendingChanges.TabIndex = 0;
      this.ultraGridPendingChanges.Text = "ultraGridPendingChanges";
      this.ultraGridPendingChanges.AfterRowActivate += new System.EventHandler(this.ultraGridPendingChanges_AfterRowActivate);
      // 
      // pendingChangeBindingSource
      // 
      this.pendingChangeBindingSource.DataSource = typeof(iea_pending_changes_v);
      // 
      // PendingChangeList
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraGridPendingChanges);
      this.Name = "PendingChangeList";
      this.Size = new System.Drawing.Size(600, 300);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGridPendingChanges)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pendingChangeBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
