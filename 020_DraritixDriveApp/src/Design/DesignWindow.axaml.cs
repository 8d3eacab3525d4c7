using System;
using System.Diagnostics;
using System.Globalization;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace Draritix.Drive.App.Design;

/// <summary>
/// The window for design mode: switching between the sample scenarios, switching between
/// light and dark, and applying a changed theme.
/// </summary>
public partial class DesignWindow : Window
{
    //// The theme file Theme.axaml from the sources, when one is found; otherwise not.
    private readonly ThemeLoader _theme;

    /// <summary>
    /// Not for normal use; only the XAML previewer uses it.
    /// </summary>
    public DesignWindow ()
        : this (DesignScenario.All[0], theme: null)
    {
    }

    /// <summary>
    /// The design window; <paramref name="theme"/> holds the theme file from the sources, when
    /// there is one; the XAML previewer has none.
    /// </summary>
    public DesignWindow (DesignScenario current, ThemeLoader theme)
    {
        _theme = theme;
        InitializeComponent ();

        scenarioList.ItemsSource = DesignScenario.All;
        scenarioList.SelectedItem = current;

        themeText.Text = theme is null
            ? "No Theme.axaml of the sources found; start with --theme <path> to change the theme while the app runs."
            : $"Saving {theme.Path} applies it at once. Build the app to keep the result.";

        // Both theme buttons stay disabled without a theme file, as in the XAML previewer.
        openThemeButton.IsEnabled = theme is not null;
        reloadThemeButton.IsEnabled = theme is not null;
    }

    /// <summary>
    /// Shows what happened on trying to load a changed theme.
    /// </summary>
    public void ShowThemeStatus (string status) => themeStatusText.Text = status;

    /// <summary>
    /// Starts the chosen scenario in a new instance, which waits for this one to end, and
    /// shuts this application down.
    /// </summary>
    private void OnSwitchClick (object sender, RoutedEventArgs e)
    {
        // Without a selected scenario or a known executable path there is nothing to restart, so
        // the click does nothing.
        if (scenarioList.SelectedItem is not DesignScenario scenario
            || Environment.ProcessPath is not string processPath)
        {
            return;
        }

        var startInfo = new ProcessStartInfo (processPath)
        {
            UseShellExecute = false
        };

        startInfo.ArgumentList.Add ("--design");
        startInfo.ArgumentList.Add (scenario.Name);
        startInfo.ArgumentList.Add ("--wait-for");
        // The invariant culture keeps the id in plain digits whatever the current culture is, so
        // the new instance can parse it.
        startInfo.ArgumentList.Add (Environment.ProcessId.ToString (CultureInfo.InvariantCulture));

        if (_theme is not null)
        {
            // Passing the theme path on keeps theme editing available in the restarted instance.
            startInfo.ArgumentList.Add ("--theme");
            startInfo.ArgumentList.Add (_theme.Path);
        }

        // The new instance is started before shutting down; it gets this process id after
        // --wait-for, so it waits for this one to end.
        Process.Start (startInfo);

        (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.Shutdown ();
    }

    /// <summary>
    /// Changes the variant of the running application at once, and keeps the choice there.
    /// </summary>
    private void OnVariantChanged (object sender, RoutedEventArgs e)
    {
        // IsCheckedChanged also fires on the button being unchecked; only the newly checked one
        // acts, so each switch sets the variant once and not twice.
        if (Application.Current is not { } app || sender is not RadioButton { IsChecked: true } button)
        {
            return;
        }

        // Anything other than Light or Dark, the "As Windows" button included, falls back to
        // Default, which follows the system setting.
        app.RequestedThemeVariant = ReferenceEquals (button, lightVariantButton) ? ThemeVariant.Light
            : ReferenceEquals (button, darkVariantButton) ? ThemeVariant.Dark
            : ThemeVariant.Default;
    }

    /// <summary>
    /// Shows the theme file with the editor Windows assigned for XAML files; when that fails,
    /// with Notepad.
    /// </summary>
    private void OnOpenThemeClick (object sender, RoutedEventArgs e)
    {
        if (_theme is null)
        {
            return;
        }

        try
        {
            Process.Start (new ProcessStartInfo (_theme.Path)
            {
                UseShellExecute = true
            });
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // The path is quoted so that spaces in it reach Notepad as one argument.
            Process.Start (new ProcessStartInfo ("notepad.exe", $"\"{_theme.Path}\"")
            {
                UseShellExecute = true
            });
        }
    }

    /// <summary>
    /// Applies the saved theme to the running application.
    /// </summary>
    private void OnReloadClick (object sender, RoutedEventArgs e) => _theme?.Load ();
}
