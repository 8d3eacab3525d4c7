using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A small window without a frame over an activity indicator (the tool strip item's, the WPF dot's): it is filled with
/// the colour of the band of activity on the connections, on the backdrop of its host, refreshed every half second; a
/// click on it calls back to open the activity window.
/// </summary>
public class ConnectionActivityBandOverlayWindow : IDisposable
{
  private const int RefreshIntervalMilliseconds = 500;

  private readonly GlobalState owner;

  private readonly ExecutionOptions executionOptions;

  private readonly ConnectionActivityTracker tracker;

  private readonly Form window;

  private readonly Timer timer;

  private ConnectionActivityBand band;

  public ConnectionActivityBandOverlayWindow(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker, Action onClick)
  {
    this.owner            = owner;
    this.executionOptions = executionOptions;
    this.tracker          = tracker;

    window = new Form
    {
      FormBorderStyle = FormBorderStyle.None,
      ShowInTaskbar   = false,
      StartPosition   = FormStartPosition.Manual,
      TopMost         = true
    };

    window.Paint += (sender, e) =>
    {
      using (var brush = new SolidBrush(ConnectionActivityPalette.GetColorOfBand(band)))
      {
        e.Graphics.FillEllipse(brush, 2, 2, Math.Max(0, window.ClientSize.Width - 4), Math.Max(0, window.ClientSize.Height - 4));
      }
    };

    window.Click += (sender, e) => onClick?.Invoke();

    timer = new Timer { Interval = RefreshIntervalMilliseconds };
    timer.Tick += (sender, e) => Refresh();
    timer.Start();
  }

  /// <summary>
  /// Places the window over the bounds (screen coordinates), shown or hidden, on the backdrop colour.
  /// </summary>
  public void PositionOver(Rectangle bounds, bool visible, Color backColor)
  {
    window.BackColor = backColor;
    window.Bounds    = bounds;

    if (visible && !window.Visible)
    {
      window.Show();
    }
    else if (!visible && window.Visible)
    {
      window.Hide();
    }
  }

  private void Refresh()
  {
    ConnectionActivityBand sampled = tracker.Monitor.Sample(owner, executionOptions, DateTime.UtcNow);

    if (sampled != band)
    {
      band = sampled;
      window.Invalidate();
    }
  }

  public void Dispose()
  {
    timer.Stop();
    timer.Dispose();
    window.Dispose();
  }
}

/// <summary>
/// The overlay of the WPF activity indicator (ConnectionActivityIndicator): the band overlay under the indicator's name.
/// </summary>
public sealed class ConnectionActivityOverlay : ConnectionActivityBandOverlayWindow
{
  public ConnectionActivityOverlay(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker, Action openWindow)
    : base(owner, executionOptions, tracker, openWindow)
  {
  }

  public void Reposition(Rectangle place, bool visible, Color backdrop) => PositionOver(place, visible, backdrop);
}
