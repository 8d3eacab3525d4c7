using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The tab headers of a themed tab control: drawn by the control in the theme's colours (the selected one
/// highlighted), each as wide as the widest text needs.
/// </summary>
public static class DraritixTabControlHelper
{
    private const int HeaderPadding = 6;

    public static void ApplyHeaderSizing(TabControl tabControl)
    {
        if (tabControl.DrawMode == TabDrawMode.OwnerDrawFixed)
        {
            return;
        }

        int width = 0;

        foreach (TabPage tabPage in tabControl.TabPages)
        {
            width = Math.Max(width, TextRenderer.MeasureText(tabPage.Text, tabControl.Font).Width);
        }

        tabControl.SizeMode = TabSizeMode.Fixed;
        tabControl.ItemSize = new Size(width + 2 * HeaderPadding, tabControl.Font.Height + HeaderPadding);
        tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
        tabControl.DrawItem += DrawHeader;
    }

    private static void DrawHeader(object sender, DrawItemEventArgs e)
    {
        var tabControl = (TabControl)sender;
        bool selected = e.Index == tabControl.SelectedIndex;

        using (var background = new SolidBrush(selected ? AppTheme.Highlight : AppTheme.ControlBackground))
        {
            e.Graphics.FillRectangle(background, e.Bounds);
        }

        TextRenderer.DrawText(e.Graphics, tabControl.TabPages[e.Index].Text, tabControl.Font, e.Bounds, selected ? AppTheme.HighlightText : AppTheme.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
    }
}
