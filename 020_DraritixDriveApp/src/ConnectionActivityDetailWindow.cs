/*
 * Shows every recorded field of one call as a two-column grid of localized names and values. The
 * constructor reads labels from DriveTexts.Current and pairs each one with either a text already
 * on the row or a value from row.Call formatted in the current culture. It then adds a header row
 * and one grid row per field. Both Text overloads build selectable, wrapping text blocks placed in
 * grid cells, so the values can be copied.
 */
using System.Globalization;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

/// <summary>Displays every recorded field of a call and its exact timestamps for copying.</summary>
public sealed class ConnectionActivityDetailWindow : Window
{
    /// <summary>
    /// Start, connection, action, address, cause and result are used as the row already holds them.
    /// The id, UTC start, duration and HTTP status come from row.Call. A null duration or status
    /// shows as empty text.
    /// </summary>
    public ConnectionActivityDetailWindow(DriveActivityRow row)
    {
        var t = DriveTexts.Current;
        var call = row.Call;
        Title = $"{t.Get("fenladex_drv_details")} {row.Start}";
        Width = 760; Height = 520; MinWidth = 420; MinHeight = 260;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        Avalonia.Automation.AutomationProperties.SetAutomationId(this, "drive-connection-monitor-details");

        // The four boolean fields are shown as these two localized words, which are fetched once
        // and reused.
        var yes = t.Get("fenladex_drv_yes");
        var no = t.Get("fenladex_drv_no");
        (string Name, string Value)[] fields =
        [
            (t.Get("fenladex_drv_cm_call_id"), call.Id.ToString(CultureInfo.CurrentCulture)),
            (t.Get("fenladex_drv_cm_start"), row.Start),
            (t.Get("fenladex_drv_cm_started_utc"), call.StartUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.CurrentCulture)),
            (t.Get("fenladex_drv_cm_duration_ms"), call.DurationMs?.ToString("N0", CultureInfo.CurrentCulture) ?? string.Empty),
            (t.Get("fenladex_drv_cm_connection"), row.Connection),
            (t.Get("fenladex_drv_cm_action"), row.Action),
            (t.Get("fenladex_drv_cm_address"), row.Address),
            (t.Get("fenladex_drv_cm_cause"), row.Cause),
            (t.Get("fenladex_drv_cm_field_not_asked_for"), call.NotAskedFor ? yes : no),
            (t.Get("fenladex_drv_cm_result"), row.Result),
            (t.Get("fenladex_drv_cm_http_status"), call.HttpStatusCode?.ToString(CultureInfo.CurrentCulture) ?? string.Empty),
            (t.Get("fenladex_drv_cm_field_failed"), call.Failed ? yes : no),
            (t.Get("fenladex_drv_cm_field_from_cache"), call.FromCache ? yes : no),
            (t.Get("fenladex_drv_cm_field_running"), call.Running ? yes : no)
        ];

        // Column 0 sizes to its widest name and column 1 takes the remaining width. Row 0 is the
        // header, and field i goes to row i + 1: the 14 fields give 15 rows.
        var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*"), Margin = new Thickness(16) };
        grid.Children.Add(Text(t.Get("fenladex_drv_name"), 0, 0));
        grid.Children.Add(Text(t.Get("fenladex_drv_cm_value"), 1, 0));
        grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        for (var i = 0; i < fields.Length; i++)
        {
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            // Names use normal weight at 0.7 opacity and values use full opacity, while the header
            // uses the semibold overload.
            grid.Children.Add(Text(fields[i].Name, 0, i + 1, FontWeight.Normal, 0.7));
            grid.Children.Add(Text(fields[i].Value, 1, i + 1, FontWeight.Normal, 1));
        }
        // With horizontal scrolling disabled, the value column gets a bounded width, so long
        // values wrap instead of widening the grid. Extra rows scroll vertically.
        Content = new ScrollViewer { Content = grid, HorizontalScrollBarVisibility = Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled };
    }

    private static Control Text(string text, int column, int row) => Text(text, column, row, FontWeight.SemiBold, 1);

    /// <summary>
    /// Only column 0 gets a 24 right margin, which separates names from values, and every cell gets
    /// 6 below it to space the rows.
    /// </summary>
    private static Avalonia.Controls.SelectableTextBlock Text(string text, int column, int row, FontWeight weight, double opacity) => new()
    {
        Text = text,
        FontWeight = weight,
        Opacity = opacity,
        TextWrapping = Avalonia.Media.TextWrapping.Wrap,
        Margin = new Thickness(0, 0, column == 0 ? 24 : 0, 6),
        VerticalAlignment = VerticalAlignment.Top,
        [Grid.ColumnProperty] = column,
        [Grid.RowProperty] = row
    };
}
