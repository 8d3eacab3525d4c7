// Compile-only stand-in for AvalonDock (WPF docking), which no registry serves: the docking manager with its theme, the
// themes and the layout content that 062's theme bootstrap names, on the plain WPF controls. WPF does not run here.
using System.Windows.Controls;

namespace AvalonDock
{
    /// <summary>The host of the docked panes: a plain content control with the theme it is drawn in.</summary>
    public class DockingManager : ContentControl
    {
        public Themes.Theme Theme { get; set; }
    }
}

namespace AvalonDock.Themes
{
    /// <summary>The look of a docking manager.</summary>
    public abstract class Theme
    {
    }

    /// <summary>The light look.</summary>
    public class GenericTheme : Theme
    {
    }

    /// <summary>The dark look.</summary>
    public class Vs2013DarkTheme : Theme
    {
    }
}

namespace AvalonDock.Layout
{
    /// <summary>A pane's or document's content in the layout.</summary>
    public abstract class LayoutContent
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }
}
