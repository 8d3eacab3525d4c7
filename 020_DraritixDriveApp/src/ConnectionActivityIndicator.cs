/*
 * Shows connection activity as a coloured dot on a round button. The button follows its
 * DataContext: when that is a DriveConfigurationModel with a ConnectionActivity, it subscribes to
 * that model's PropertyChanged and redraws the dot colour, tooltip and automation name on each
 * change. Otherwise it hides itself. A click opens one ConnectionActivityWindow, which is reused
 * until it closes. Paint is also used by ConnectionActivityGraph for its bars.
 */
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;

using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

/// <summary>Shows the state of activity as one coloured dot with a tooltip. Clicking on it opens the monitor.</summary>
public sealed class ConnectionActivityIndicator : Button
{
    private const double DotSize = 12;
    private DriveActivityModel? _activity;
    private ConnectionActivityWindow? _window;
    private readonly Avalonia.Controls.Shapes.Ellipse _dot = new()
    {
        Width = DotSize,
        Height = DotSize,
        HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center,
        VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center
    };

    public ConnectionActivityIndicator()
    {
        Classes.Add("round");
        Content = _dot;
        Avalonia.Automation.AutomationProperties.SetAutomationId(this, "drive-connection-activity");
        Click += (_, _) => OpenMonitor();
        DataContextChanged += (_, _) => Attach();
        ActualThemeVariantChanged += (_, _) => Render();
        Render();
    }

    /// <summary>
    /// Returning Button lets this subclass pick up the styles defined for Button rather than
    /// looking for styles keyed to its own type.
    /// </summary>
    protected override Type StyleKeyOverride => typeof(Button);

    /// <summary>The same colour code the connection list uses, read against the actual theme.</summary>
    public static Color Paint(byte red, byte green, byte blue, bool isDark) =>
        isDark && red == 0 && green == 0 && blue == 0
            ? Color.FromRgb(0x60, 0x60, 0x60)
            : Color.FromRgb(red, green, blue);

    private bool IsDark => ActualThemeVariant == ThemeVariant.Dark;

    private void Attach()
    {
        // The handler is detached from the previous model before switching, so that model's
        // changes stop redrawing this control.
        if (_activity is not null)
        {
            _activity.PropertyChanged -= OnActivityChanged;
        }
        // Any other DataContext, or a null ConnectionActivity, leaves _activity null, and Render
        // then hides the button.
        _activity = (DataContext as DriveConfigurationModel)?.ConnectionActivity;
        if (_activity is not null)
        {
            _activity.PropertyChanged += OnActivityChanged;
        }
        Render();
    }

    private void OnActivityChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => Render();

    private void Render()
    {
        if (_activity is null)
        {
            IsVisible = false;
            return;
        }
        IsVisible = true;
        var (red, green, blue) = _activity.DotColour;
        // In the dark theme, Paint turns pure black (0,0,0) into grey 0x60; every other colour
        // passes through unchanged.
        _dot.Fill = new SolidColorBrush(Paint(red, green, blue, IsDark));
        Avalonia.Automation.AutomationProperties.SetName(this, _activity.AutomationName);
        ToolTip.SetTip(this, _activity.Tooltip);
    }

    public void OpenMonitor()
    {
        if (_activity is null)
        {
            return;
        }
        // Further clicks only bring the already open window forward.
        if (_window is not null)
        {
            _window.Activate();
            return;
        }
        _window = new ConnectionActivityWindow(_activity);
        // Clearing the field when the window closes lets the next click create a fresh window.
        _window.Closed += (_, _) => _window = null;
        // The monitor is owned by the window that hosts this button when there is one, and shown
        // unowned otherwise.
        if (TopLevel.GetTopLevel(this) is Window owner)
        {
            _window.Show(owner);
        }
        else
        {
            _window.Show();
        }
    }
}
