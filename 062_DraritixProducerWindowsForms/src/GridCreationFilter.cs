/*
 * Shortens the contents of grid cells: once a cell in a WebButton or WebCheckBox column has
 * created its child elements, each child's rectangle gets a height of 15 and keeps its position
 * and width.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


namespace Draritix.Producer.Windows.Forms;

public
class  GridCreationFilter
:
    IUIElementCreationFilter
{
    void
    IUIElementCreationFilter.AfterCreateChildElements(
        UIElement parent
    )
    {
        // Elements that are not cells return here without being changed.
        if  (parent as CellUIElement == null)
        {
            return;
        }

        var
        cell =
            parent.GetContext(typeof(UltraGridCell)) as UltraGridCell;

        if  (cell == null || (cell.Column.Style != ColumnStyle.WebButton && cell.Column.Style != ColumnStyle.WebCheckBox))
        {
            return;
        }

        foreach (UIElement childElement
                    in
                parent.ChildElements)
        {
            var
            r = childElement.Rect;

            // Rect returns a Rectangle struct copy, so the changed value must be assigned back.
            r.Height = 15;

            childElement.Rect = r;
        }
    }

    bool
    IUIElementCreationFilter.BeforeCreateChildElements(
        UIElement parent
    )
    {
        return true;
    }
}
