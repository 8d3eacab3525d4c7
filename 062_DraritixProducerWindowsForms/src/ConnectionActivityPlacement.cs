using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The activity on the connections, placed in a content control of a WPF window (the data loader's, the Query Tool's and
/// the runtime's windows place it so): a dot that is lit while the connections are busy, with the same text as the
/// ribbon's indicator in its tip, sampled from a tracker attached to the connection manager every half second.
/// Disposing it stops the sampling and detaches the tracker.
/// </summary>
public sealed class ConnectionActivityPlacement : IDisposable
{
    private const int RefreshIntervalMilliseconds = 500;

    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ConnectionManager manager;
    private readonly ConnectionActivityTracker tracker = new ConnectionActivityTracker();
    private readonly Ellipse dot = new Ellipse { Width = 10, Height = 10, Margin = new System.Windows.Thickness(4, 0, 4, 0) };
    private readonly DispatcherTimer timer;

    private ConnectionActivityPlacement(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, ContentControl content)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.manager = manager;

        tracker.Attach(owner, executionOptions, manager);

        content.Content = dot;

        timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(RefreshIntervalMilliseconds) };
        timer.Tick += (sender, e) => Refresh();
        timer.Start();

        Refresh();
    }

    /// <summary>
    /// Places the activity on the connections of the manager in the content control.
    /// </summary>
    public static ConnectionActivityPlacement PlaceInContent(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, ContentControl content)
    {
        return new ConnectionActivityPlacement(owner, executionOptions, manager, content);
    }

    private void Refresh()
    {
        try
        {
            var now = DateTime.UtcNow;

            var band = tracker.Monitor.Sample(owner, executionOptions, now);

            dot.Fill = band == ConnectionActivityBand.Idle ? Brushes.LightGray : SystemColors.HighlightBrush;

            dot.ToolTip = band == ConnectionActivityBand.Idle
                ? DataContext.Current.Translations.fenladex_connection_activity_idle
                : StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_connection_activity_par3,
                    (long)Math.Round(tracker.Monitor.GetBusyRatio(owner, executionOptions, now) * 100),
                    (long)Math.Round(tracker.Monitor.WindowSeconds),
                    tracker.Monitor.InFlightCount);
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Observing the activity on the connections failed with: {exception}.", "itgenacm004", null, null, null, null, LoggingLevel.Info, LoggingTags.ExceptionHandlingTags);
        }
    }

    public void Dispose()
    {
        timer.Stop();
        tracker.Detach(owner, executionOptions, manager);
        tracker.Dispose();
    }
}
