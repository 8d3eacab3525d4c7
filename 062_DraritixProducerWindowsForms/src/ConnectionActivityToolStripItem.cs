#nullable enable

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Toolstripitem voor de activiteit op de database connecties.
///
/// Toont een gekleurde dot als samenvatting; gaat de muis erover, dan staat het exacte
/// percentage.
/// </summary>
public class ConnectionActivityToolStripItem : ToolStripItem
{
    /// <summary>
    /// Refresh interval in milliseconds.
    /// </summary>
    private const int RefreshIntervalMilliseconds = 500;

    /// <summary>
    /// Maximale middellijn van de dot in pixels.
    /// </summary>
    private const int MaximumDotSize = 10;

    /// <summary>
    /// Marge links van het item in pixels.
    /// </summary>
    private const int LeftMargin = 10;

    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    /// <summary>
    /// The tracker comes from the caller and is never detached or disposed here; its owner keeps
    /// that responsibility.
    /// </summary>
    private readonly ConnectionActivityTracker _tracker;
    private readonly Timer _refreshTimer;
    private readonly ConnectionActivityBandOverlayWindow _bandOverlayWindow;
    private readonly ActivityWindowLauncher _windowLauncher = new();

    private ConnectionActivityBand _band;

    /// <summary>
    /// Creates the item and starts observing the activity on the connections.
    /// </summary>
    public ConnectionActivityToolStripItem(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker)
    {
        _owner = owner;
        _executionOptions = executionOptions;
        _tracker = tracker;

        // The overlay window opens the same activity window through ShowWindowFromBand when it is
        // clicked.
        _bandOverlayWindow = new ConnectionActivityBandOverlayWindow(
            owner,
            executionOptions,
            tracker,
            ShowWindowFromBand);

        // AutoSize is off so the fixed 18 by 18 size holds regardless of text or image.
        AutoSize = false;
        Size = new Size(18, 18);

        // Aan de rechterkant van de balk.
        Alignment = ToolStripItemAlignment.Right;
        Margin = new Padding(LeftMargin, 1, 4, 2);

        _refreshTimer = new Timer { Interval = RefreshIntervalMilliseconds };
        _refreshTimer.Tick += RefreshTimer_Tick;
        _refreshTimer.Start();

        Refresh();
    }

    /// <summary>
    /// Bepaalt de kleur per band. Subclasses kunnen deze overschrijven.
    /// </summary>
    protected virtual Color GetColorOfBand(ConnectionActivityBand band)
    {
        return ConnectionActivityPalette.GetColorOfBand(band);
    }

    private void Refresh()
    {
        try
        {
            var now = DateTime.UtcNow;

            var newBand = _tracker.Monitor.Sample(_owner, _executionOptions, now);
            var busyRatio = _tracker.Monitor.GetBusyRatio(_owner, _executionOptions, now);
            var inFlight = _tracker.Monitor.InFlightCount;

            // The tooltip is set on every tick, but the dot is only repainted when the band
            // changes.
            ToolTipText = newBand == ConnectionActivityBand.Idle
                ? DataContext.Current.Translations.fenladex_connection_activity_idle
                : StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_connection_activity_par3,
                    (long) Math.Round(busyRatio * 100),
                    (long) Math.Round(_tracker.Monitor.WindowSeconds),
                    inFlight);

            // Only a band change needs a repaint, because the dot shows nothing but the band's
            // colour.
            if (newBand != _band)
            {
                _band = newBand;

                Invalidate();
            }

            // Called on every tick, so the overlay follows the item when the strip moves, resizes
            // or is hidden.
            PositionBandOverlayWindow();
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Observing the activity on the connections failed with: {exception}.",
                "itgenacm004",
                null,
                null,
                null,
                null,
                LoggingLevel.Error,
                LoggingTags.ExceptionHandlingTags);
        }
    }

    private void PositionBandOverlayWindow()
    {
        try
        {
            // An item has no handle of its own; its Bounds are relative to the owning strip and
            // are converted to screen coordinates through that strip.
            var host = Owner;

            // PointToScreen would need a handle; without one the overlay keeps its last position
            // until a later tick.
            if (host == null || !host.IsHandleCreated)
            {
                return;
            }

            var bounds = new Rectangle(host.PointToScreen(Bounds.Location), Bounds.Size);

            // Shown only while both the item and its strip are visible, in the strip's background
            // colour.
            _bandOverlayWindow.PositionOver(bounds, Visible && host.Visible, host.BackColor);
        }
        catch (Exception)
        {
            // Een kapot overloopvenster gaat niet ten koste van de indicator zelf.
        }
    }

    private void RefreshTimer_Tick(object? sender, EventArgs e)
    {
        Refresh();
    }

    /// <summary>
    /// Opens the window with the full activity on the connections.
    /// </summary>
    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);

        try
        {
            // The form's icon is cloned so the launched window owns its own copy and can dispose
            // it without touching the form's icon.
            var icon = Owner?.FindForm()?.Icon;

            _windowLauncher.Launch(_owner, _executionOptions, _tracker, icon == null ? null : (Icon) icon.Clone());
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Opening the window of the connection activity failed with: {exception}.",
                "itgenacm004",
                null,
                null,
                null,
                null,
                LoggingLevel.Info,
                LoggingTags.ExceptionHandlingTags);
        }
    }

    /// <summary>
    /// In a toolstrip, which switches it off by default, the ToolTip has to be switched on, otherwise nobody sees the percentage of the connection busy.
    /// </summary>
    protected override void OnOwnerChanged(EventArgs e)
    {
        base.OnOwnerChanged(e);

        // Switched on only when off, and never switched back off when the item is removed.
        if (Owner != null && !Owner.ShowItemToolTips)
        {
            Owner.ShowItemToolTips = true;
        }
    }

    /// <summary>
    /// Draws the dot in the colour of the band.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Checked after the base call, so the base always receives the arguments as given.
        if (e == null) return;

        // At most 10 pixels, and never larger than the item's shorter side; with 18 by 18 the dot
        // is 10 and starts at 4, 4.
        var dot = Math.Min(MaximumDotSize, Math.Min(Width, Height));
        var x = (Width - dot) / 2;
        var y = (Height - dot) / 2;

        // The Graphics is shared with the rest of the strip, so the previous smoothing mode is put
        // back in finally.
        var previous = e.Graphics.SmoothingMode;
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        try
        {
            using var brush = new SolidBrush(GetColorOfBand(_band));

            e.Graphics.FillEllipse(brush, x, y, dot, dot);
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Drawing the dot of the connection activity failed with: {exception}. The bar is left without it.",
                "itgenacm004",
                null,
                null,
                null,
                null,
                LoggingLevel.Info,
                LoggingTags.ExceptionHandlingTags);
        }
        finally
        {
            e.Graphics.SmoothingMode = previous;
        }
    }

    /// <summary>
    /// Stops the observation and releases the resources of the item.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Managed members are released only from an explicit Dispose, not from the finalizer path.
        if (disposing)
        {
            _refreshTimer.Stop();
            _refreshTimer.Tick -= RefreshTimer_Tick;
            _refreshTimer.Dispose();

            _windowLauncher.Dispose();
            _bandOverlayWindow.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Opens the window with the full activity when the overlay window is clicked.
    /// </summary>
    private void ShowWindowFromBand()
    {
        // Not wrapped like OnClick, so any exception goes back to the overlay window that calls
        // it.
        _windowLauncher.Launch(_owner, _executionOptions, _tracker, null);
    }
}
