using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The list views in the application's theme (AppTheme), as the activity window draws its list: the colours of the
/// list, and its column headers drawn in the theme when the theme is dark (in the light theme the system draws them).
/// </summary>
public static class ListViewTheming
{
  /// <summary>
  /// Gives the list view the theme's colours; its headers are drawn by their owner in the dark theme.
  /// </summary>
  public static void ApplyTheme(ListView listView)
  {
    listView.BackColor = AppTheme.WindowBackground;
    listView.ForeColor = AppTheme.WindowText;

    if (AppTheme.IsDark)
    {
      listView.OwnerDraw = true;
    }
  }

  /// <summary>
  /// Applies the theme once the columns exist (their headers take the list's colours).
  /// </summary>
  public static void ApplyColumns(ListView listView)
  {
    ApplyTheme(listView);
  }

  /// <summary>
  /// Draws a column header in the dark theme; false in the light theme, where the system draws it.
  /// </summary>
  public static bool DrawHeader(DrawListViewColumnHeaderEventArgs e)
  {
    if (!AppTheme.IsDark)
    {
      return false;
    }

    using (var background = new SolidBrush(AppTheme.ControlBackground))
    using (var border = new Pen(AppTheme.Border))
    {
      e.Graphics.FillRectangle(background, e.Bounds);
      e.Graphics.DrawLine(border, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom);
    }

    TextRenderer.DrawText(e.Graphics, e.Header?.Text, e.Font, e.Bounds, AppTheme.ControlText,
                          TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);

    return true;
  }
}
