/*
 * Shows a list of revision records in a grid. The static constructor defines four display columns
 * (author, workstation, date and description) once for the type, and each instance configures its
 * grid with them and sorts by date, newest first. SetDataSource stores the list and binds it
 * through the binding source, and SelectedRow hands back the record behind the first selected row.
 * Exceptions in the constructor and while loading are passed to ApplicationErrorHelper instead of
 * being thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Linq;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Lists the revisions of a model.
  /// </summary>
  public class RevisionList : EditorBase
  {
    // Available columns.

    private static DisplayColumnDefinitionCollection _dcd;

    /// <summary>
    /// Holds the list last passed to SetDataSource; it is null until then.
    /// </summary>
    private List<iea_revisions_v> _revisions;

    // Grid.
    private UltraGrid ultraGrid1;

    // Data source for UltraGrid columns.
    private System.Windows.Forms.BindingSource tiEsriSde_SplittersBindingSource2;

    /// <summary>
    /// Initializes statics.
    /// </summary>
    static RevisionList()
    {
      // Local variables during static initializer.

      GlobalState                owner                      = GlobalState.ForConstructor("RevisionList");
      // The static constructor runs once per type, so all instances share one column collection.
      ExecutionOptions           executionOptions           = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, ".cctor");

      // Static initializers.

      _dcd = new DisplayColumnDefinitionCollection();
      // Each entry gives a field key, a resource caption, a display type and a width in pixels.
      _dcd.Add(owner, executionOptions,
               null, "rvn_by",          "{res:fenladex_author}",      "text", 120);
      _dcd.Add(owner, executionOptions,
               null, "rvn_on",          "{res:fenladex_workstation}", "text", 150);
      _dcd.Add(owner, executionOptions,
               null, "rvn_at",          "{res:fenladex_date}",        "datetime", 150);
      _dcd.Add(owner, executionOptions,
               null, "rvn_description", "{res:fenladex_description}", "text", 500);
    }

    public RevisionList()
    {
      try
      {
        InitializeComponent();

        // Configure has to follow InitializeComponent, which is where the grid is created.
        ultraGrid1.Configure(ownerClass, executionOptionsClass, this, _dcd);

        // The lookup uses the key registered in the static constructor, so that key and this one
        // must stay the same.
        ultraGrid1.DisplayLayout.Bands[0].Columns[_dcd["rvn_at"].Key].SortIndicator = SortIndicator.Descending;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
      }
    }

    /// <summary>
    /// Returns the selected row.
    /// </summary>
    public iea_revisions_v SelectedRow
    {
      get
      {
        // With no selection the result is null; with several rows selected, only the first is
        // returned.
        if (ultraGrid1.Selected.Rows.Count<=0)
        {
          return null;
        }

        // The as cast gives null when the bound object is not a revision record.
        return ultraGrid1.Selected.Rows[0].ListObject as iea_revisions_v;
      } // get
    } // SelectedRow


    /// <summary>
    /// Sets the data set presenting for by binding. 
    /// </summary>
    public void SetDataSource(GlobalState        owner,
                              ExecutionOptions   executionOptions,
                              ModelCache         modelCache,
                              iea_models_v       model,
                              List<iea_revisions_v> revisions)
    {
      try
      {
        _revisions = revisions;

        LoadDataSources(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void LoadDataSources(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // Replaces the type-only data source set in InitializeComponent with the actual list, so
        // the grid shows these rows.
        tiEsriSde_SplittersBindingSource2.DataSource = _revisions;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }


    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("iea_properties_v", -1);
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ppy_id");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("mdl_id");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ppy_name");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ppy_description");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ppy_expression");
      this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.tiEsriSde_SplittersBindingSource2 = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tiEsriSde_SplittersBindingSource2)).BeginInit();
      this.SuspendLayout();
      // 
      // ultraGrid1
      // 
      this.ultraGrid1.DataSource = this.tiEsriSde_SplittersBindingSource2;
      ultraGridColumn1.Header.VisiblePosition = 0;
      ultraGridColumn3.Header.VisiblePosition = 1;
      ultraGridColumn4.Header.VisiblePosition = 2;
      ultraGridColumn5.Header.VisiblePosition = 3;
      ultraGridColumn2.Header.VisiblePosition = 4;
      ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5});
      this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
      this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
      this.ultraGrid1.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
      this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
      this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
      this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
      this.ultraGrid1.Name = "ultraGrid1";
      this.ultraGrid1.Size = new System.Drawing.Size(700, 650);
      this.ultraGrid1.TabIndex = 0;
      this.ultraGrid1.Text = "ultraGrid1";
      // 
      // tiEsriSde_SplittersBindingSource2
      // 
      this.tiEsriSde_SplittersBindingSource2.DataSource = typeof(Draritix.Producer.Control.iea_revisions_v);
      // 
      // RevisionList
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraGrid1);
      this.Name = "RevisionList";
      this.Size = new System.Drawing.Size(780, 650);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tiEsriSde_SplittersBindingSource2)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  } // RevisionList
} // Draritix.Producer.Control.Editors
