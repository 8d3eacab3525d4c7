using System.Globalization;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

/// <summary>
/// The activity history of a connection: a bar per sample with the
/// not-asked-for share laid into it, and faint horizontal lines for scale. A
/// drag across a stretch of the bars selects a period.
/// </summary>
public sealed class ConnectionActivityGraph : Control
{
    /// <summary>
    /// Fine reference lines drawn below the first multiple of the step size, from coarse to fine.
    /// </summary>
    private static readonly double[] ScaleSteps = [5, 2, 0.5, 0.2];
    /// <summary>
    /// The scale never drops below 6, so small values do not stretch up to the full height.
    /// </summary>
    private const double MinimumScaleMaximum = 6;
    private const double ScaleStepSize = 5;

    private DriveActivity? _activity;
    private int? _dragAnchor;
    private bool _dragging;

    public ConnectionActivityGraph()
    {
        Focusable = true;
        Height = 150;
        MinWidth = 200;
        Avalonia.Automation.AutomationProperties.SetAutomationId(this, "drive-connection-graph");
    }

    public event Action? SelectionChanged;

    /// <summary>The selected range of history samples.</summary>
    public (int StartIndex, int EndIndex)? Selection { get; private set; }

    public bool IsDark { get; set; }

    public DriveActivity? Activity
    {
        get => _activity;
        set
        {
            _activity = value;
            InvalidateVisual();
        }
    }

    /// <summary>The selected period in UTC, counted back from the moment of the activity.</summary>
    public (DateTime StartUtc, DateTime EndUtc)? SelectedPeriod
    {
        get
        {
            if (Selection is not { } selection || _activity is null || _activity.History.Count == 0)
            {
                return null;
            }
            var count = _activity.History.Count;
            // Each sample spans one second and the last one ends at AtUtc; with 60 samples, a
            // selection of 58..59 runs from AtUtc - 2 s to AtUtc.
            return (_activity.AtUtc.AddSeconds(-(count - selection.StartIndex)), _activity.AtUtc.AddSeconds(-(count - selection.EndIndex - 1)));
        }
    }

    /// <summary>Drops the selection.</summary>
    public void ClearSelection()
    {
        if (Selection is null)
        {
            return;
        }
        Selection = null;
        InvalidateVisual();
        SelectionChanged?.Invoke();
    }

    /// <summary>
    /// Kept between renders so the scale can hold steady instead of jumping with every frame.
    /// </summary>
    private double _scaleMaximum = MinimumScaleMaximum;

    public override void Render(DrawingContext context)
    {
        var bounds = new Rect(Bounds.Size);
        // A transparent fill makes the whole area hit-testable, so drags also start on empty
        // space.
        context.FillRectangle(Brushes.Transparent, bounds);
        if (_activity is not { History.Count: > 0 } activity)
        {
            return;
        }
        var count = activity.History.Count;
        var barWidth = bounds.Width / count;
        // The scale covers both series; an empty not-asked-for list counts as 0 so Max does not
        // throw.
        _scaleMaximum = NiceScaleMaximum(Math.Max(activity.History.Max(), activity.HistoryNotAskedFor.Count == 0 ? 0 : activity.HistoryNotAskedFor.Max()), _scaleMaximum);
        var maximum = _scaleMaximum;
        // Two pixels are kept at the top and bottom for the axis line and the selection frame.
        var height = bounds.Height - 4;

        DrawGridLines(context, bounds, height);

        var notAskedForBrush = new SolidColorBrush(ConnectionActivityIndicator.Paint(activity.NotAskedForRed, activity.NotAskedForGreen, activity.NotAskedForBlue, IsDark));
        for (var i = 0; i < count; i++)
        {
            // Values above the scale are cut to full height; zero samples draw nothing.
            var value = Math.Min(1, activity.History[i] / maximum) * height;
            if (value <= 0)
            {
                continue;
            }
            // Samples without a colour of their own fall back to a fixed green.
            var argb = i < activity.HistoryColours.Count ? activity.HistoryColours[i] : 0x22_8B_22;
            var brush = new SolidColorBrush(ConnectionActivityIndicator.Paint((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, IsDark));
            var left = i * barWidth;
            // Bars keep a 1-pixel gap but are never narrower than one pixel, even when there are
            // many samples.
            var width = Math.Max(1, barWidth - 1);
            context.FillRectangle(brush, new Rect(left, bounds.Height - 2 - value, width, value));
            // The not-asked-for part is laid over the bottom of its bar and is never taller than
            // the bar.
            var notAskedFor = i < activity.HistoryNotAskedFor.Count ? Math.Min(value, activity.HistoryNotAskedFor[i] / maximum * height) : 0;
            if (notAskedFor > 0)
            {
                context.FillRectangle(notAskedForBrush, new Rect(left, bounds.Height - 2 - notAskedFor, width, notAskedFor));
            }
        }

        var axis = IsDark ? Brushes.DimGray : Brushes.LightGray;
        context.DrawLine(new Pen(axis, 1), new Point(0, bounds.Height - 1.5), new Point(bounds.Width, bounds.Height - 1.5));

        DrawScaleLabels(context, bounds, height);

        if (Selection is { } selection)
        {
            var selectionBrush = IsDark ? Brushes.LightSkyBlue : Brushes.RoyalBlue;
            context.DrawRectangle(null, new Pen(selectionBrush, 1.5, dashStyle: new DashStyle([4, 3], 0)),
                new Rect(selection.StartIndex * barWidth, 1, (selection.EndIndex - selection.StartIndex + 1) * barWidth, bounds.Height - 2));
        }
    }

    /// <summary>The biggest sample rounded up to a multiple of the step size, and at least the
    /// minimum. A larger scale is taken at once; a smaller one only when it is clearly smaller
    /// or the biggest sample no longer fills it.</summary>
    private static double NiceScaleMaximum(double maximum, double currentMaximum)
    {
        // A biggest sample of 13 gives ceil(13 / 5) * 5 = 15; anything at or below 6 gives 6.
        var desiredMaximum = maximum <= MinimumScaleMaximum
            ? MinimumScaleMaximum
            : Math.Ceiling(maximum / ScaleStepSize) * ScaleStepSize;

        if (desiredMaximum >= currentMaximum) {
            return desiredMaximum; // Fit on a higher value, to use fully.
        }

        // Falling by less than one step is not enough on its own to shrink: from 20, only values
        // below 15 are taken at once.
        var minimumMaximum = Math.Max(MinimumScaleMaximum, currentMaximum - ScaleStepSize);   

        if (desiredMaximum < minimumMaximum) {
            // Well below the current scale.
            return desiredMaximum;
        }

        // Otherwise the scale shrinks only when the biggest sample leaves at least a tenth of the
        // new maximum free; this damps flicker around a boundary.
        if (maximum <= desiredMaximum * 0.9) {
            return desiredMaximum;
        }

        // Current value still very nice.

        return currentMaximum;
    }

    /// <summary>The view steps through an increasingly fine scale, so the reference lines that
    /// are drawn never cover more than a couple of pixels each.</summary>
    private static IEnumerable<double> ReferenceScaleSteps(double scaleMaximum)
    {
        // Multiples of 5 downward from the scale, stopping above the first fine step: a scale of
        // 15 yields 15, 10, then 5, 2, 0.5, 0.2.
        for (var round = Math.Floor(scaleMaximum / ScaleStepSize) * ScaleStepSize; round > ScaleSteps[0]; round -= ScaleStepSize)
        {
            yield return round;
        }
        foreach (var step in ScaleSteps)
        {
            yield return step;
        }
    }

    /// <summary>Where, within the height of the bars, a value of the given scale lands. The bars are
    /// drawn against the same maximum, so the lines keep their place in the graph.</summary>
    private double MaximumScaleTop(double value, Rect bounds, double height) =>
        bounds.Height - 2 - Math.Min(1, value / _scaleMaximum) * height;

    private void DrawGridLines(DrawingContext context, Rect bounds, double height)
    {
        var pen = new Pen(IsDark ? Brushes.DimGray : Brushes.LightGray, 1);
        foreach (var step in ReferenceScaleSteps(_scaleMaximum))
        {
            // Rounding plus .5 centres the one-pixel line on a device pixel so it stays sharp.
            var top = Math.Round(MaximumScaleTop(step, bounds, height)) + .5;
            context.DrawLine(pen, new Point(0, top), new Point(bounds.Width, top));
        }
    }

    /// <summary>The percentage reached at each reference line, kept clear of the edges of the bars
    /// and of one another. Labels that would land on one another are simply not drawn; the lines
    /// themselves keep their place, which is what the view is there to show.</summary>
    private void DrawScaleLabels(DrawingContext context, Rect bounds, double height)
    {
        var background = new SolidColorBrush(IsDark ? Color.FromArgb(0xd0, 0x17, 0x1f, 0x25) : Color.FromArgb(0xd0, 0xff, 0xff, 0xff));
        var labelColour = IsDark ? new SolidColorBrush(Color.FromRgb(0x9a, 0x9a, 0x9a)) : new SolidColorBrush(Color.FromRgb(0x6e, 0x6e, 0x6e));
        var face = new Typeface(FontFamily.Default, FontStyle.Normal, FontWeight.Normal, FontStretch.Normal);
        // The bottom edge of the last label drawn; steps go from high to low values, so labels go
        // downward.
        var lowest = double.MinValue;
        foreach (var step in ReferenceScaleSteps(_scaleMaximum))
        {
            var top = Math.Round(MaximumScaleTop(step, bounds, height));
            // Steps are fractions: 0.5 is shown as 50%.
            var label = new FormattedText($"{Math.Round(step * 100):N0}%", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, face, 10, labelColour);
            var textTop = top - label.Height;
            if (textTop < 0)
            {
                // A label that would rise above the top edge is placed below its line instead.
                textTop = top + 1;
            }
            // A label that would overlap the previous one is skipped, but its line stays.
            if (textTop < lowest)
            {
                continue;
            }
            context.FillRectangle(background, new Rect(1, textTop, label.Width + 4, label.Height));
            context.DrawText(label, new Point(3, textTop));
            lowest = textTop + label.Height;
        }
    }

    private int SampleAt(Point point)
    {
        var count = _activity?.History.Count ?? 0;
        if (count == 0 || Bounds.Width <= 0)
        {
            return 0;
        }
        // Maps x to a sample index proportionally; the clamp keeps drags past either edge on the
        // first or last sample.
        return Math.Clamp((int)(point.X / Bounds.Width * count), 0, count - 1);
    }

    private void SetSelection(int from, int to)
    {
        Selection = (Math.Min(from, to), Math.Max(from, to));
        InvalidateVisual();
        SelectionChanged?.Invoke();
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);
        if (_activity is null || !e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
        {
            return;
        }
        Focus();
        _dragging = true;
        _dragAnchor = SampleAt(e.GetPosition(this));
        // Pointer capture keeps move events arriving while the drag goes outside the control.
        e.Pointer.Capture(this);
        // A press alone selects the single sample under the pointer.
        SetSelection(_dragAnchor.Value, _dragAnchor.Value);
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);
        if (_dragging && _dragAnchor is { } anchor)
        {
            SetSelection(anchor, SampleAt(e.GetPosition(this)));
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);
        _dragging = false;
        e.Pointer.Capture(null);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        var count = _activity?.History.Count ?? 0;
        if (count == 0)
        {
            return;
        }
        switch (e.Key)
        {
            case Key.Escape:
                ClearSelection();
                e.Handled = true;
                break;
            case Key.Left or Key.Right:
                var step = e.Key == Key.Left ? -1 : 1;
                // With no selection, the arrow keys start from the newest sample.
                var current = Selection ?? (count - 1, count - 1);
                if (e.KeyModifiers.HasFlag(KeyModifiers.Shift))
                {
                    // Shift moves only the end; SetSelection reorders the two ends, so the range
                    // may flip around its start.
                    SetSelection(current.StartIndex, Math.Clamp(current.EndIndex + step, 0, count - 1));
                }
                else
                {
                    var moved = Math.Clamp(current.EndIndex + step, 0, count - 1);
                    SetSelection(moved, moved);
                }
                e.Handled = true;
                break;
        }
    }
}
