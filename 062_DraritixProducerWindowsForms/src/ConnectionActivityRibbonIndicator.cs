/*
 * Polls a connection activity tracker every 500 ms, turns the sampled band and busy ratio into a
 * ToolTip text, and raises Changed only when the band or that text differs from the previous
 * sample. Image draws one dot per band on first use and caches it, so listeners should re-read
 * Image and ToolTipText after Changed. Failures while sampling, opening the activity window or
 * detaching are written to the trace instead of thrown. Dispose stops the timer before it releases
 * the cached images and detaches the tracker.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Ribbon indicator of the activity on the database connections, shown as a coloured dot.
/// </summary>
public sealed class ConnectionActivityRibbonIndicator : IDisposable
{
    /// <summary>
    /// Refresh interval in milliseconds.
    /// </summary>
    private const int RefreshIntervalMilliseconds = 500;

    /// <summary>
    /// Side length of the dot in pixels.
    /// </summary>
    private const int DotSize = 16;

    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    private readonly ConnectionManager _manager;
    private readonly ConnectionActivityTracker _tracker;
    /// <summary>
    /// One bitmap per band, created on demand and owned here; Dispose releases them, so callers
    /// must not dispose the Image they get.
    /// </summary>
    private readonly Dictionary<ConnectionActivityBand, Image> _images = new();
    private readonly Timer _refreshTimer;
    private readonly ActivityWindowLauncher _windowLauncher = new();

    /// <summary>
    /// Starts at the enum's default value, which the first Refresh compares the first sample
    /// against.
    /// </summary>
    private ConnectionActivityBand _band;
    private EventHandler? _changed;
    private string? _toolTipText;

    /// <summary>
    /// Creates the indicator and starts observing the activity on the connections.
    /// </summary>
    public ConnectionActivityRibbonIndicator(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager)
    {
        _owner = owner;
        _executionOptions = executionOptions;
        _manager = manager;
        _tracker = new ConnectionActivityTracker();

        // Attached before the first Refresh, so that first sample is taken on an attached tracker.
        _tracker.Attach(owner, executionOptions, manager);

        // Seeding the idle text means that a first sample that is idle, with an unchanged band,
        // raises no Changed event.
        ToolTipText = DataContext.Current.Translations.fenladex_connection_activity_idle;

        // A Windows Forms timer raises Tick on the thread that owns its message loop, so Refresh
        // and the Changed handlers run there rather than on a pool thread.
        _refreshTimer = new Timer { Interval = RefreshIntervalMilliseconds };
        _refreshTimer.Tick += RefreshTimer_Tick;
        _refreshTimer.Start();

        // Sampling right away makes Image and ToolTipText correct before the first tick, 500 ms
        // later.
        Refresh();
    }

    /// <summary>
    /// Occurs when the image or the ToolTip text of the indicator changes.
    /// </summary>
    public event EventHandler? Changed
    {
        add => _changed = (EventHandler?)Delegate.Combine(_changed, value);
        remove => _changed = (EventHandler?)Delegate.Remove(_changed, value);
    }

    /// <summary>
    /// Coloured dot of the activity on the connections.
    /// </summary>
    public Image Image => GetImageOfBand(_band);

    /// <summary>
    /// Short text of the activity on the connections, showing the exact percentage of the connection busy.
    /// </summary>
    public string? ToolTipText
    {
        get => _toolTipText;
        private set => _toolTipText = value;
    }

    /// <summary>
    /// Shows the window with the full activity on the connections.
    /// </summary>
    public void ShowWindow(Icon? icon)
    {
        // A failing launch is only traced at Info level, so showing the window never throws to the
        // ribbon.
        try
        {
            _windowLauncher.Launch(_owner, _executionOptions, _tracker, icon);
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

    private void Refresh()
    {
        try
        {
            var now = DateTime.UtcNow;

            // All three readings share one timestamp, so band and ratio describe the same moment.
            var newBand = _tracker.Monitor.Sample(_owner, _executionOptions, now);
            var busyRatio = _tracker.Monitor.GetBusyRatio(_owner, _executionOptions, now);
            var inFlight = _tracker.Monitor.InFlightCount;

            // Example: a ratio of 0.374 over a 60-second window with 2 calls in flight formats 37,
            // 60 and 2. Math.Round rounds halves to even, so a ratio of 0.125 gives 12, not 13.
            var newToolTipText = newBand == ConnectionActivityBand.Idle
                ? DataContext.Current.Translations.fenladex_connection_activity_idle
                : StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_connection_activity_par3,
                    (long) Math.Round(busyRatio * 100),
                    (long) Math.Round(_tracker.Monitor.WindowSeconds),
                    inFlight);

            // Both the band and the text are compared, so a new percentage within the same band
            // still raises Changed.
            var changed = newBand != _band || !string.Equals(newToolTipText, ToolTipText, StringComparison.Ordinal);

            _band = newBand;
            ToolTipText = newToolTipText;

            // Raised only after the fields are updated, so handlers that read Image and
            // ToolTipText see the new state.
            if (changed) _changed?.Invoke(this, EventArgs.Empty);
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

    private void RefreshTimer_Tick(object? sender, EventArgs e)
    {
        Refresh();
    }

    private Image GetImageOfBand(ConnectionActivityBand band)
    {
        // After the first call for a band, later calls return that same bitmap instance.
        if (_images.TryGetValue(band, out var image)) return image;

        var bitmap = new Bitmap(DotSize, DotSize);

        using (var graphics = Graphics.FromImage(bitmap))
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.Clear(Color.Transparent);

            using var brush = new SolidBrush(ConnectionActivityPalette.GetColorOfBand(band));
            // A 3-pixel inset on every side gives a 10-pixel circle centred in the 16 by 16
            // transparent bitmap.
            graphics.FillEllipse(brush, 3, 3, DotSize - 6, DotSize - 6);
        }

        _images.Add(band, bitmap);

        return bitmap;
    }

    /// <summary>
    /// Releases the resources of the indicator and stops observing the activity on the connections.
    /// </summary>
    public void Dispose()
    {
        // The timer is stopped and unhooked first, so no Tick can sample or redraw while images
        // and tracker are released.
        _refreshTimer.Stop();
        _refreshTimer.Tick -= RefreshTimer_Tick;
        _refreshTimer.Dispose();

        _windowLauncher.Dispose();

        foreach (var image in _images.Values)
        {
            image.Dispose();
        }

        // Cleared so that disposed bitmaps are not handed out again; a later read of Image would
        // draw a fresh one.
        _images.Clear();

        try
        {
            // Undoes the constructor's Attach with the same owner, options and manager.
            _tracker.Detach(_owner, _executionOptions, _manager);
            _tracker.Dispose();
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"The indicator of the activity on the connections could not be put away: {exception}.",
                "itgenacm004",
                null,
                null,
                null,
                null,
                LoggingLevel.Error,
                LoggingTags.ExceptionHandlingTags);
        }
    }
}
