using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The drawing of a details list view in the application's theme: in the dark theme the list takes the theme's colours
    /// and its column headers are drawn in them; in the light theme the list is drawn as the system draws it.
    /// </summary>
    public static class ListViewPainter
    {
        /// <summary>
        /// Gives the list the theme's colours and draws it by the program in the dark theme.
        /// </summary>
        public static void Prepare(ListView listView)
        {
            listView.OwnerDraw = AppTheme.IsDark;

            if (AppTheme.IsDark)
            {
                listView.BackColor = AppTheme.WindowBackground;
                listView.ForeColor = AppTheme.WindowText;
            }
        }

        /// <summary>
        /// Draws a column header in the theme's colours; false when the system is to draw it (the light theme).
        /// </summary>
        public static bool DrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            if (!AppTheme.IsDark)
            {
                return false;
            }

            using (var background = new SolidBrush(AppTheme.ControlBackground))
            using (var border = new Pen(AppTheme.Border))
            {
                e.Graphics.FillRectangle(background, e.Bounds);
                e.Graphics.DrawLine(border, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom - 1);
                e.Graphics.DrawLine(border, e.Bounds.Left, e.Bounds.Bottom - 1, e.Bounds.Right - 1, e.Bounds.Bottom - 1);
            }

            TextRenderer.DrawText(e.Graphics, e.Header?.Text, e.Font, Rectangle.Inflate(e.Bounds, -4, 0), AppTheme.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);

            return true;
        }

        /// <summary>
        /// Lets the items and their columns be drawn as the system draws them, in the list's colours.
        /// </summary>
        public static void AttachItemDrawing(ListView listView)
        {
            listView.DrawItem += (sender, e) => e.DrawDefault = true;
            listView.DrawSubItem += (sender, e) => e.DrawDefault = true;
        }
    }
}
