/*
 * Gives grids one shared set of display, sorting, filtering, selection and clipboard settings.
 * Apply sets the grid-wide layout and calls ApplyClipboardFormat, which can also be used alone on
 * any layout, so copied cells come out as tab-separated text with one line per row.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Common layout for grids.
/// </summary>
public static class StandardGridLayout
{
  public const string ClipboardCellSeparator = "\t";
  /// <summary>
  /// A static readonly field rather than a const, because Environment.NewLine is only known at run
  /// time.
  /// </summary>
  public static readonly string ClipboardRowSeparator = System.Environment.NewLine;
  
  public static void ApplyClipboardFormat(UltraGridLayout layout)
  {
    // No delimiter is put around cell values, so the copied block is plain separated text.
    layout.ClipboardCellDelimiter = string.Empty;
    layout.ClipboardCellSeparator = ClipboardCellSeparator;
    layout.ClipboardRowSeparator  = ClipboardRowSeparator;
  }
  
  public static void Apply(UltraGrid grid)
  {
    grid.DisplayLayout.Appearance.ImageVAlign                  = VAlign.Top;
    grid.DisplayLayout.AutoFitStyle                            = AutoFitStyle.None;
    grid.DisplayLayout.CaptionVisible                          = DefaultableBoolean.False;
    ApplyClipboardFormat(grid.DisplayLayout);
    grid.DisplayLayout.ScrollStyle                             = ScrollStyle.Immediate;
    grid.DisplayLayout.ScrollBounds                            = ScrollBounds.ScrollToLastItem;
    grid.DisplayLayout.UseFixedHeaders                         = true;
    grid.DisplayLayout.ViewStyle                               = ViewStyle.SingleBand;
    grid.DisplayLayout.ViewStyleBand                           = ViewStyleBand.OutlookGroupBy;
    // Copy is the only multi-cell operation allowed, so pasting or deleting a block of cells is
    // not offered.
    grid.DisplayLayout.Override.AllowMultiCellOperations       = AllowMultiCellOperation.Copy;
    grid.DisplayLayout.Override.AllowColSizing                 = AllowColSizing.Free;
    grid.DisplayLayout.Override.AllowRowFiltering              = DefaultableBoolean.True;
    grid.DisplayLayout.Override.AllowRowSummaries              = AllowRowSummaries.True;
    grid.DisplayLayout.Override.CellClickAction                = CellClickAction.CellSelect;
    grid.DisplayLayout.Override.ColumnAutoSizeMode             = ColumnAutoSizeMode.VisibleRows;
    grid.DisplayLayout.Override.HeaderClickAction              = HeaderClickAction.SortMulti;
    grid.DisplayLayout.Override.RowSelectorHeaderStyle         = RowSelectorHeaderStyle.ColumnChooserButton;
    grid.DisplayLayout.Override.RowSelectors                   = DefaultableBoolean.True;
    grid.DisplayLayout.Override.RowSizing                      = RowSizing.Free;
    grid.DisplayLayout.Override.SelectTypeCol                  = SelectType.None;
    // Columns cannot be selected, but rows can be selected one at a time or in ranges.
    grid.DisplayLayout.Override.SelectTypeRow                  = SelectType.Extended;
    grid.DisplayLayout.Override.TipStyleCell                   = TipStyle.Show;
    // Rows are loaded as they are needed for display rather than all at once.
    grid.DisplayLayout.LoadStyle                               = LoadStyle.LoadOnDemand;
  }
}
