using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The scroll bars of an auto-scroll container are drawn by the container's native window: they get the dark window
/// theme, so that they follow the application theme.
/// </summary>
public static class DraritixAutoScrollHelper
{
    public static void EnsureScrollBarHorizonDrawed(Control control)
    {
        WindowsUIHelper.ApplyDarkModeWindowTheme(control, AppTheme.IsDark);
    }
}
