// Compile-only stand-in for Fluent.Ribbon's theme provider, which no registry serves: the provider that 062's theme
// bootstrap registers with the theme manager. WPF does not run here.
namespace Fluent.Theming;

/// <summary>The provider of the ribbon's themes.</summary>
public class RibbonLibraryThemeProvider : ControlzEx.Theming.LibraryThemeProvider
{
    public static RibbonLibraryThemeProvider DefaultInstance { get; } = new RibbonLibraryThemeProvider();
}
