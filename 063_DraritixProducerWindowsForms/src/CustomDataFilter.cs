using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  ///   Filter applied by the GUI components when interpreting the value in an edit field before displaying.
  /// </summary>
  public class CustomDataFilter : IEditorDataFilter
  {
    private CustomDataFilterEventHandler eventHandler;

    /// <summary>
    ///   Initializes this custom filter with applied function.
    /// </summary>
    /// <param name="eventHandler">Filtering function.</param>
    /// <param name="tag"></param>
    public CustomDataFilter(CustomDataFilterEventHandler eventHandler, object tag = null)
    {
      this.eventHandler = eventHandler;
      Tag               = tag;
    }

    /// <summary>
    ///   The tag value handed over with the filtering event handling.
    /// </summary>
    public object Tag { get; set; }

    /// <summary>
    ///   Converts the value in a cell according to the underlying event handler, which
    ///   will mostly be a filtering and formatting operation.
    /// </summary>
    /// <param name="e">Conversion arguments with the value.</param>
    /// <returns>The converted value.</returns>
    public object Convert(EditorDataFilterConvertArgs e)
    {
      // With no handler, every conversion returns null.
      if (eventHandler != null)
      {
        // The context is cast to a grid cell, so any other context type makes this cast throw.
        var cell = (UltraGridCell) e.Context;

        // Cells without a UI element, such as rows scrolled out of view, return null and never
        // reach the handler.
        var cellUiElement = (CellUIElement) cell.GetUIElement();
        if (cellUiElement == null)
        {
          // No U/I element to interpret: row data is not visible.
          return null;
        }

        if (cell != null)
        {
          UltraGridRow row = cell.Row;

          // Add rows, template add rows and rows with a negative index return null without calling
          // the handler.
          if (row.IsAddRow || row.Index < 0 || row.IsTemplateAddRow)
          {
            // No meaning for new rows.
            return null;
          }

          // The grid is found by walking up from the cell's UI element; 'as' yields null when the
          // context is not an UltraGrid.
          var grid = cellUiElement.GetAncestor(typeof (UltraGridUIElement)).GetContext() as UltraGrid;

          return eventHandler(grid, new CustomDataFilterEventArgs(e, Tag));
        }
      }

      return null;
    }
  }
}
