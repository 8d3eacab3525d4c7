using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The Windows text, combo and up-down controls draw their own colours: they get the theme's window colours and the
/// dark window theme for their native parts (scroll bars, drop-down buttons).
/// </summary>
public static class DraritixTextControlHelper
{
    public static void ApplyNativeColors(Control control)
    {
        control.BackColor = AppTheme.WindowBackground;
        control.ForeColor = AppTheme.WindowText;

        WindowsUIHelper.ApplyDarkModeWindowTheme(control, AppTheme.IsDark);
    }
}
