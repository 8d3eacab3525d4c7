// Compile-only stand-in for ControlzEx's theme manager (the theme library under Fluent.Ribbon), which no registry serves:
// the members that 062's theme bootstrap calls. The base colour it is given is kept per application or element; the
// windows keep WPF's own theme. WPF does not run here.
using System.Windows;

namespace ControlzEx.Theming;

/// <summary>A provider of a library's themes (Fluent.Ribbon's).</summary>
public abstract class LibraryThemeProvider
{
}

/// <summary>The manager of the themes: the registered providers and the base colour (light or dark) in force.</summary>
public class ThemeManager
{
    public const string BaseColorLight = "Light";

    public const string BaseColorDark = "Dark";

    private static readonly DependencyProperty BaseColorProperty =
        DependencyProperty.RegisterAttached("BaseColor", typeof(string), typeof(ThemeManager));

    private readonly System.Collections.Generic.List<LibraryThemeProvider> providers = new System.Collections.Generic.List<LibraryThemeProvider>();

    public static ThemeManager Current { get; } = new ThemeManager();

    public void RegisterLibraryThemeProvider(LibraryThemeProvider libraryThemeProvider)
    {
        if (!providers.Contains(libraryThemeProvider))
        {
            providers.Add(libraryThemeProvider);
        }
    }

    public void ChangeThemeBaseColor(Application application, string baseColor)
    {
        application.Properties[BaseColorProperty.Name] = baseColor;
    }

    public void ChangeThemeBaseColor(FrameworkElement frameworkElement, string baseColor)
    {
        frameworkElement.SetValue(BaseColorProperty, baseColor);
    }
}
