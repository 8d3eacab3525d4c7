using System;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public static partial class UltraGridExtensionMethods
  {
    /// <summary>
    /// Sets up a grid of a screen that shows rows of its own (the newer screens' call form): rows selected whole, one
    /// or more, read-only unless asked otherwise; the columns of the definitions (caption, position, width, format,
    /// filtering, grouping and summaries, the definition in the column's tag) on each binding, the other columns
    /// hidden; and the export menu on the tool strip, when there is one. The export's column settings are the screen's
    /// own, which its export reads.
    /// </summary>
    public static void Configure(this UltraGrid ultraGrid, GlobalState owner, ExecutionOptions executionOptions, Control host, DisplayColumnDefinitionCollection columnDefinitions, ToolStrip toolStrip = null, bool multiSelect = false, bool readOnly = true, ExportSettingColumns exportSettingColumns = null, Func<ResultSet> getResultSet = null, string objectName = null)
    {
      UltraGridOverride gridOverride = ultraGrid.DisplayLayout.Override;

      gridOverride.SelectTypeRow = multiSelect ? SelectType.Extended : SelectType.Single;
      gridOverride.SelectTypeCell = SelectType.None;
      gridOverride.CellClickAction = readOnly ? CellClickAction.RowSelect : CellClickAction.EditAndSelectText;
      gridOverride.AllowUpdate = readOnly ? DefaultableBoolean.False : DefaultableBoolean.True;
      gridOverride.AllowDelete = DefaultableBoolean.False;
      gridOverride.AllowAddNew = AllowAddNew.No;
      gridOverride.AllowRowFiltering = DefaultableBoolean.True;
      gridOverride.AllowGroupBy = DefaultableBoolean.True;

      ultraGrid.InitializeLayout += (sender, e) => ApplyColumnDefinitions(owner, executionOptions, ultraGrid, columnDefinitions);

      ApplyColumnDefinitions(owner, executionOptions, ultraGrid, columnDefinitions);

      if (toolStrip != null)
      {
        ultraGrid.AddExportMenu(owner, executionOptions, host, toolStrip, getResultSet, objectName);
      }
    }

    /// <summary>
    /// Gives the grid's columns the settings of their definitions and hides the columns that have none; without
    /// definitions the grid shows all its columns as they are.
    /// </summary>
    private static void ApplyColumnDefinitions(GlobalState owner, ExecutionOptions executionOptions, UltraGrid ultraGrid, DisplayColumnDefinitionCollection columnDefinitions)
    {
      if (columnDefinitions == null || ultraGrid.DisplayLayout.Bands.Count == 0)
      {
        return;
      }

      foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns.ToList())
      {
        if (!columnDefinitions.TryGetValue(column.Key, out DisplayColumnDefinition columnDefinition))
        {
          column.Hidden = true;

          continue;
        }

        column.Hidden = false;
        column.Header.Caption = string.IsNullOrEmpty(columnDefinition.Label) ? column.Key : columnDefinition.Label;
        column.Header.VisiblePosition = columnDefinition.Position;
        column.Tag = columnDefinition;

        if (columnDefinition.Width > 0)
        {
          column.Width = columnDefinition.Width;
        }

        if (!string.IsNullOrEmpty(columnDefinition.Format))
        {
          column.Format = columnDefinition.Format;
        }

        if (columnDefinition.ReadOnly)
        {
          column.CellActivation = Activation.NoEdit;
        }

        column.AllowRowFiltering = columnDefinition.ShowFilter ? DefaultableBoolean.Default : DefaultableBoolean.False;
        column.AllowGroupBy = columnDefinition.ShowGroupBy ? DefaultableBoolean.Default : DefaultableBoolean.False;
        column.AllowRowSummaries = columnDefinition.ShowSummary ? AllowRowSummaries.Default : AllowRowSummaries.False;
      }
    }
  }
}
