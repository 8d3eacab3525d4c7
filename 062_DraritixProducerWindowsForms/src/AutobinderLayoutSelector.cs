/*
 * Picks a style for a docked item by interface: tool bars get ToolStyle, documents get
 * DocumentStyle, and anything else falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Selects the style for docked tool bars and documents.
/// </summary>
public class AutobinderLayoutSelector : StyleSelector
{
    private Style _documentStyle;
    private Style _toolStyle;

    public Style DocumentStyle
    {
        get { return _documentStyle; }
        set { _documentStyle = value; }
    }

    public Style ToolStyle
    {
        get { return _toolStyle; }
        set { _toolStyle = value; }
    }

    public override Style SelectStyle(object item, DependencyObject container)
    {
        // Checked first, so an item that implements both interfaces gets the tool style; a style
        // that was never set is returned as null.
        if (item is IAvalonDockToolBar)
        {
            return _toolStyle;
        }

        if (item is IAvalonDockDocument)
        {
            return _documentStyle;
        }

        return base.SelectStyle(item, container);
    }
}
