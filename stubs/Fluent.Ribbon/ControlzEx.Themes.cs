// Compile-only stand-in for ControlzEx (the theme library under Fluent.Ribbon), which no registry serves: the
// namespace of its theme manager, which the Authenticator's export window imports. WPF does not run here.
namespace ControlzEx.Themes;

/// <summary>The manager of the application's themes; the windows keep WPF's own theme.</summary>
public static class ThemeManager
{
}
