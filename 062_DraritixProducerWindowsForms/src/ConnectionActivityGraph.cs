using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The graph of the activity window (ConnectionActivityForm): the busy ratio of the connections over the span shown, one
/// bar a step, with the share of fetching ahead over it; dragging over the graph selects a period (the window then lists
/// the calls within it), a click clears the selection.
/// </summary>
public class ConnectionActivityGraph : Control
{
  private const int StepCount = 120;

  private readonly GlobalState owner;

  private readonly ExecutionOptions executionOptions;

  private readonly ConnectionActivityMonitor monitor;

  private readonly ConnectionActivityMonitor fetchingAheadMonitor;

  private double spanSeconds = ConnectionActivityMonitor.DEFAULT_GRAPH_DURATION_SEC;

  private DateTime sampledUtc = DateTime.UtcNow;

  private IReadOnlyList<double> busyRatios = new List<double>();

  private IReadOnlyList<double> fetchingAheadRatios = new List<double>();

  private int? dragStartX;

  private int? dragEndX;

  public ConnectionActivityGraph(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityMonitor monitor, ConnectionActivityMonitor fetchingAheadMonitor)
  {
    this.owner                = owner;
    this.executionOptions     = executionOptions;
    this.monitor              = monitor;
    this.fetchingAheadMonitor = fetchingAheadMonitor;

    DoubleBuffered = true;
  }

  /// <summary>
  /// The selection changed (or was cleared).
  /// </summary>
  public event EventHandler SelectionChanged;

  /// <summary>
  /// The start of the period selected; null when none is.
  /// </summary>
  public DateTime? SelectedFromUtc { get; private set; }

  /// <summary>
  /// The end of the period selected; null when none is.
  /// </summary>
  public DateTime? SelectedToUtc { get; private set; }

  /// <summary>
  /// Sets the span of time the graph shows, back from now; the monitors keep at least that much history.
  /// </summary>
  public void SetSpanSeconds(double seconds)
  {
    spanSeconds = Math.Max(ConnectionActivityMonitor.MINIMUM_GRAPH_DURATION_SEC, seconds);

    monitor.EnsureHistoryDurationSeconds((int)Math.Ceiling(spanSeconds));
    fetchingAheadMonitor?.EnsureHistoryDurationSeconds((int)Math.Ceiling(spanSeconds));

    Sample(DateTime.UtcNow);
  }

  /// <summary>
  /// Takes the monitors' history up to the moment and draws it.
  /// </summary>
  public void Sample(DateTime nowUtc)
  {
    double stepSeconds = spanSeconds / StepCount;

    sampledUtc          = nowUtc;
    busyRatios          = monitor.GetBusyRatioHistory(owner, executionOptions, nowUtc, spanSeconds, stepSeconds);
    fetchingAheadRatios = fetchingAheadMonitor?.GetBusyRatioHistory(owner, executionOptions, nowUtc, spanSeconds, stepSeconds) ?? new List<double>();

    Invalidate();
  }

  protected override void OnPaint(PaintEventArgs e)
  {
    base.OnPaint(e);

    Rectangle area = ClientRectangle;

    if (area.Width <= 0 || area.Height <= 0 || busyRatios.Count == 0)
    {
      return;
    }

    double maximum = 1;

    foreach (double ratio in busyRatios)
    {
      maximum = Math.Max(maximum, ratio);
    }

    float barWidth = (float)area.Width / busyRatios.Count;

    using (var busyBrush = new SolidBrush(ConnectionActivityPalette.GetColorOfBand(ConnectionActivityBand.Sustained)))
    using (var aheadBrush = new SolidBrush(ConnectionActivityPalette.GetColorOfBand(ConnectionActivityBand.Light)))
    {
      for (int index = 0; index < busyRatios.Count; index++)
      {
        float height = (float)(busyRatios[index] / maximum * area.Height);
        e.Graphics.FillRectangle(busyBrush, index * barWidth, area.Height - height, Math.Max(1, barWidth - 1), height);

        if (index < fetchingAheadRatios.Count)
        {
          float aheadHeight = (float)(Math.Min(fetchingAheadRatios[index], busyRatios[index]) / maximum * area.Height);
          e.Graphics.FillRectangle(aheadBrush, index * barWidth, area.Height - aheadHeight, Math.Max(1, barWidth - 1), aheadHeight);
        }
      }
    }

    if (dragStartX.HasValue && dragEndX.HasValue)
    {
      int left = Math.Min(dragStartX.Value, dragEndX.Value);

      using (var selection = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)))
      {
        e.Graphics.FillRectangle(selection, left, 0, Math.Abs(dragEndX.Value - dragStartX.Value), area.Height);
      }
    }
  }

  protected override void OnMouseDown(MouseEventArgs e)
  {
    base.OnMouseDown(e);

    dragStartX = e.X;
    dragEndX   = e.X;
  }

  protected override void OnMouseMove(MouseEventArgs e)
  {
    base.OnMouseMove(e);

    if (dragStartX.HasValue && e.Button == MouseButtons.Left)
    {
      dragEndX = e.X;
      Invalidate();
    }
  }

  protected override void OnMouseUp(MouseEventArgs e)
  {
    base.OnMouseUp(e);

    if (!dragStartX.HasValue)
    {
      return;
    }

    if (Math.Abs(e.X - dragStartX.Value) < 3 || ClientSize.Width <= 0)
    {
      dragStartX      = null;
      dragEndX        = null;
      SelectedFromUtc = null;
      SelectedToUtc   = null;
    }
    else
    {
      dragEndX        = e.X;
      SelectedFromUtc = MomentAt(Math.Min(dragStartX.Value, dragEndX.Value));
      SelectedToUtc   = MomentAt(Math.Max(dragStartX.Value, dragEndX.Value));
    }

    Invalidate();

    SelectionChanged?.Invoke(this, EventArgs.Empty);
  }

  private DateTime MomentAt(int x)
  {
    double share = Math.Max(0, Math.Min(1, (double)x / ClientSize.Width));

    return sampledUtc.AddSeconds(-spanSeconds * (1 - share));
  }
}
