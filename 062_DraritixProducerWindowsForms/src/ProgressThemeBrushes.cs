using System.Windows;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The theme's brushes of the progress windows (the step details window applies them to its resources): in no file, written
/// from that caller with the brushes that the progress view's own skin sets (QueryToolProgressView.InitializeSkin).
/// </summary>
public static class ProgressThemeBrushes
{
    public static void ApplyThemeBrushes(this ResourceDictionary resources)
    {
        resources["ProgressCanvasBrush"]         = ToBrush(AppTheme.WindowBackground);
        resources["ProgressChromeBrush"]         = ToBrush(AppTheme.ControlBackground);
        resources["ProgressCardBackgroundBrush"] = ToBrush(AppTheme.ControlBackground);
        resources["ProgressBorderBrush"]         = ToBrush(AppTheme.Border);
        resources["ProgressTextBrush"]           = ToBrush(AppTheme.WindowText);
        resources["ProgressDimmedBrush"]         = ToBrush(AppTheme.DimmedText);
        resources["ProgressAccentBrush"]         = ToBrush(AppTheme.Accent);
        resources["ProgressErrorBrush"]          = ToBrush(AppTheme.ErrorText);
    }

    private static Brush ToBrush(System.Drawing.Color color)
    {
        SolidColorBrush brush = new(Color.FromArgb(color.A, color.R, color.G, color.B));
        brush.Freeze();
        return brush;
    }
}
