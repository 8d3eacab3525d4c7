/*
 * Displays the recent connection activity of a DriveActivityModel as a graph and as a list of
 * calls, filtered by search text, two check boxes and a period selected in the graph. The
 * constructor builds the controls, then subscribes to model property changes, row collection
 * changes and language changes, and removes those handlers when the window closes. Model changes
 * are merged into one deferred refresh on the UI thread, while filter edits refresh at once.
 * Refresh rebuilds the filtered list, restores the selection by call id and updates captions and
 * counts. Header and data rows share one star-column layout so they line up.
 */
namespace Draritix.Drive.App;

using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;

using Draritix.Drive.Configuration;
using Texts = Draritix.Drive.Configuration.DriveTextKeys;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;

/// <summary>
/// Shows the recent connection activity as a graph and as a filterable list of calls.
/// </summary>
public sealed class ConnectionActivityWindow : Window
{
    private readonly DriveActivityModel _model;
    private readonly ConnectionActivityGraph _graph;
    private readonly TextBox _search;
    private readonly CheckBox _onlyFailed;
    private readonly CheckBox _excludeCached;
    private readonly TextBlock _selection;
    private readonly TextBlock _counts;
    private readonly TextBlock _caption;
    private readonly ListBox _calls;
    private MenuItem? _detailsItem;
    private readonly TextBlock _graphStart;
    private readonly TextBlock _graphNow;
    private readonly TextBlock _legendNotAskedFor;
    private readonly TextBlock _legendOwnTraffic;
    private readonly TextBlock _copyHint;
    /// <summary>
    /// Filled by BuildHeaderRow with one label per column and indexed by ApplyTexts, so BuildUi
    /// must run before the first ApplyTexts.
    /// </summary>
    private readonly List<TextBlock> _headers = [];
    /// <summary>
    /// Star weights for start, time, connection, action, address, cause and result, summing to 100.
    /// This order must match the values in BuildRow and the keys in ApplyTexts.
    /// </summary>
    private static readonly double[] ColumnWidths = [9, 7, 14, 4, 27, 28, 11];

    /// <summary>
    /// Whether a refresh of the calls list is already scheduled.
    /// </summary>
    private bool _refreshQueued;

    public ConnectionActivityWindow(DriveActivityModel activity)
    {
        _model = activity;
        DataContext = activity;
        Width = 1040;
        Height = 720;
        MinWidth = 640;
        MinHeight = 420;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        AutomationProperties.SetAutomationId(this, "drive-connection-monitor");
        _search = new TextBox();
        _onlyFailed = new CheckBox();
        _excludeCached = new CheckBox();
        _selection = new TextBlock();
        _counts = new TextBlock();
        _caption = new TextBlock();
        _graphStart = new TextBlock { Opacity = .7 };
        _graphNow = new TextBlock { Opacity = .7 };
        _legendNotAskedFor = new TextBlock { Opacity = .8 };
        _legendOwnTraffic = new TextBlock { Opacity = .8 };
        _copyHint = new TextBlock { Opacity = .7 };
        _graph = new ConnectionActivityGraph();
        _calls = new ListBox();
        BuildUi();
        // Marks the model as watched and refreshes, so the list reflects rows that arrived between
        // construction and opening.
        Opened += (_, _) =>
        {
            _model.IsWindowOpen = true;
            Refresh();
        };
        // Removes every handler added below, so the model and the shared text source no longer
        // reference the closed window and stop triggering refreshes.
        Closed += (_, _) =>
        {
            _model.IsWindowOpen = false;
            _model.PropertyChanged -= ModelChanged;
            _model.Rows.CollectionChanged -= RowsChanged;
            DriveTexts.Current.LanguageChanged -= OnLanguageChanged;
        };
        // Subscribed after BuildUi, so a change raised right away finds all controls in place.
        _model.PropertyChanged += ModelChanged;
        _model.Rows.CollectionChanged += RowsChanged;
        DriveTexts.Current.LanguageChanged += OnLanguageChanged;
        // Sets every label and ends in Refresh, so the list is filled before the window opens.
        ApplyTexts();
    }

    /// <summary>
    /// Whether the window currently uses one of the dark themes.
    /// </summary>
    private bool IsDark => ActualThemeVariant == ThemeVariant.Dark;

    /// <summary>
    /// Model and row changes go through Queue, so a burst of changes costs one refresh instead of
    /// one per event.
    /// </summary>
    private void ModelChanged(object? _, PropertyChangedEventArgs e) => Queue();

    private void RowsChanged(object? _, NotifyCollectionChangedEventArgs e) => Queue();

    /// <summary>
    /// Posted to the UI thread rather than run inside the event's caller, so texts are only changed
    /// through the dispatcher.
    /// </summary>
    private void OnLanguageChanged() => Dispatcher.UIThread.Post(ApplyTexts);

    /// <summary>
    /// Defers the refresh of the calls list to after the current UI operation.
    /// </summary>
    private void Queue()
    {
        // A pending Deferred will see every change made before it runs, so a second post adds
        // nothing.
        if (_refreshQueued)
        {
            return;
        }

        _refreshQueued = true;
        Dispatcher.UIThread.Post(Deferred, DispatcherPriority.Default);
    }

    /// <summary>
    /// Refreshes the calls list once at least the current UI task has completed.
    /// </summary>
    private void Deferred()
    {
        // Cleared before refreshing, so a change raised during or after Refresh queues a new pass
        // instead of being lost.
        _refreshQueued = false;
        Refresh();
    }

    private void BuildUi()
    {
        AutomationProperties.SetAutomationId(_search, "drive-monitor-search");
        AutomationProperties.SetAutomationId(_onlyFailed, "drive-monitor-only-failed");
        AutomationProperties.SetAutomationId(_excludeCached, "drive-monitor-exclude-cached");
        AutomationProperties.SetAutomationId(_calls, "drive-monitor-calls");
        _search.MinWidth = 220;
        // Filter edits refresh synchronously, not through Queue, so the list follows typing
        // immediately.
        _search.TextChanged += (_, _) => Refresh();
        _onlyFailed.IsCheckedChanged += (_, _) => Refresh();
        _excludeCached.IsCheckedChanged += (_, _) => Refresh();
        _graph.SelectionChanged += Refresh;
        _graph.Margin = new Thickness(0, 4, 0, 0);
        _caption.Opacity = .7;
        _selection.Opacity = .7;
        _selection.VerticalAlignment = VerticalAlignment.Center;
        _counts.Opacity = .7;
        // Multiple selection lets Ctrl+C copy several calls, and Refresh restores the whole set.
        _calls.SelectionMode = SelectionMode.Multiple;
        // A null item yields no control instead of an empty grid.
        _calls.ItemTemplate = new FuncDataTemplate<DriveActivityRow>((row, _) => row is null
            ? null
            : BuildRow(row));
        _calls.KeyDown += OnListKeyDown;

        var detailsItem = new MenuItem();
        detailsItem.Click += (_, _) => ShowSelectedDetails();
        _detailsItem = detailsItem;
        var context = new ContextMenu();
        context.Items.Add(detailsItem);
        // The header is set on each opening so it follows the current language. With no call
        // selected the menu is cancelled, so Details never runs with nothing to show.
        context.Opening += (_, e) =>
        {
            detailsItem.Header = DriveTexts.Current.Get(nameof(Texts.fenladex_drv_details));
            if (_calls.SelectedItems?.OfType<DriveActivityRow>().Any() != true)
            {
                e.Cancel = true;
            }
        };
        _calls.ContextMenu = context;
        // The start label sits in the left column and the "now" label in the right one; the star
        // column between them pushes them to the graph's edges.
        var headerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto") };
        headerGrid.Children.Add(_graphStart);
        _graphNow.SetValue(Grid.ColumnProperty, 2);
        headerGrid.Children.Add(_graphNow);
        var filters = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 16,
            Margin = new Thickness(0, 10, 0, 6)
        };
        filters.Children.Add(_search);
        filters.Children.Add(_onlyFailed);
        filters.Children.Add(_excludeCached);
        filters.Children.Add(_selection);
        var legend = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 20,
            Margin = new Thickness(0, 6, 0, 0)
        };
        legend.Children.Add(_legendNotAskedFor);
        legend.Children.Add(_legendOwnTraffic);
        var headerRow = BuildHeaderRow();
        var footer = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto"), Margin = new Thickness(0, 6, 0, 0) };
        footer.Children.Add(_copyHint);
        _counts.SetValue(Grid.ColumnProperty, 1);
        footer.Children.Add(_counts);
        var top = new StackPanel { Spacing = 0 };
        top.Children.Add(_caption);
        top.Children.Add(_graph);
        top.Children.Add(headerGrid);
        top.Children.Add(legend);
        top.Children.Add(filters);
        top.Children.Add(headerRow);
        // The list is added last, so it fills the space left between the top panel and the footer.
        var dockPanel = new DockPanel { Margin = new Thickness(16) };
        DockPanel.SetDock(top, Dock.Top);
        DockPanel.SetDock(footer, Dock.Bottom);
        dockPanel.Children.Add(top);
        dockPanel.Children.Add(footer);
        dockPanel.Children.Add(_calls);
        Content = dockPanel;
    }

    private Grid BuildHeaderRow()
    {
        var grid = BuildGrid();
        for (var i = 0; i < ColumnWidths.Length; i++)
        {
            // Created without text; ApplyTexts sets it by index.
            var label = new TextBlock { FontWeight = FontWeight.SemiBold, Margin = new Thickness(10, 7), TextTrimming = TextTrimming.CharacterEllipsis };
            label.SetValue(Grid.ColumnProperty, i);
            grid.Children.Add(label);
            _headers.Add(label);
        }

        // Hidden from the accessibility tree as raw content, because each data row carries its own
        // name from the row description.
        AutomationProperties.SetAccessibilityView(grid, AccessibilityView.Raw);
        return grid;
    }

    /// <summary>
    /// Creates a grid with columns proportional to their weight. Star widths keep the header row
    /// and the data rows aligned, even when the long address and cause columns are truncated.
    /// </summary>
    private static Grid BuildGrid()
    {
        var grid = new Grid();
        foreach (var weight in ColumnWidths)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition(weight, GridUnitType.Star));
        }

        return grid;
    }

    /// <summary>
    /// Fills the same column layout as the header. Column 6 (result) turns red for failed calls and
    /// shows ResultWithCode as its tooltip, and column 5 (cause) turns blue for calls not asked
    /// for.
    /// </summary>
    private static Control BuildRow(DriveActivityRow row)
    {
        var grid = BuildGrid();
        string[] values = [row.Start, row.Time, row.Connection, row.Action, row.Address, row.Cause, row.Result];
        for (var i = 0; i < values.Length; i++)
        {
            var text = new TextBlock { Text = values[i], Margin = new Thickness(10, 4), TextTrimming = TextTrimming.CharacterEllipsis };
            if (i == 6 && row.Failed)
            {
                text.Foreground = Brushes.Firebrick;
            }

            if (i == 5 && row.NotAskedFor)
            {
                text.Foreground = Brushes.SteelBlue;
            }

            if (i == 6)
            {
                ToolTip.SetTip(text, row.ResultWithCode);
            }

            text.SetValue(Grid.ColumnProperty, i);
            grid.Children.Add(text);
        }

        AutomationProperties.SetName(grid, row.Description);
        return grid;
    }

    private void ApplyTexts()
    {
        var texts = DriveTexts.Current;
        Title = texts.Get(nameof(Texts.fenladex_drv_connection_monitor));
        AutomationProperties.SetName(_graph, texts.Get(nameof(Texts.fenladex_drv_cm_graph)));
        AutomationProperties.SetName(_search, texts.Get(nameof(Texts.fenladex_drv_cm_search_calls)));
        _search.Watermark = texts.Get(nameof(Texts.fenladex_drv_cm_search_calls));
        _onlyFailed.Content = texts.Get(nameof(Texts.fenladex_drv_cm_only_failed));
        _excludeCached.Content = texts.Get(nameof(Texts.fenladex_drv_cm_exclude_cached));
        _legendNotAskedFor.Text = texts.Get(nameof(Texts.fenladex_drv_cm_not_asked_for));
        _legendOwnTraffic.Text = texts.Get(nameof(Texts.fenladex_drv_cm_own_traffic));
        _copyHint.Text = texts.Get(nameof(Texts.fenladex_drv_cm_copy_hint));
        // Key order must match ColumnWidths and the values in BuildRow, or the headers label the
        // wrong columns.
        string[] columns = [nameof(Texts.fenladex_drv_cm_start), nameof(Texts.fenladex_drv_cm_time), nameof(Texts.fenladex_drv_cm_connection), nameof(Texts.fenladex_drv_cm_action), nameof(Texts.fenladex_drv_cm_address), nameof(Texts.fenladex_drv_cm_cause), nameof(Texts.fenladex_drv_cm_result)];
        for (var i = 0; i < columns.Length; i++)
        {
            _headers[i].Text = texts.Get(columns[i]);
        }

        // Refreshes so the caption, the "now" label, the counts and the selection text appear in
        // the new language.
        Refresh();
    }

    /// <summary>
    /// A row must pass every active filter. The search joins connection, address, cause and result
    /// with spaces and compares without case in the current culture, so an empty needle matches all
    /// rows. For the period, the call spans from its start to start plus duration, or to now
    /// without a duration, and it is dropped only when it starts after the period or ends before
    /// it.
    /// </summary>
    private bool Matches(DriveActivityRow row, string needle, (DateTime Start, DateTime End)? period)
    {
        if (_onlyFailed.IsChecked == true && !row.Failed)
        {
            return false;
        }

        if (_excludeCached.IsChecked == true && row.Call.FromCache)
        {
            return false;
        }

        if (needle.Length > 0 &&
            !$"{row.Connection} {row.Address} {row.Cause} {row.Result}".Contains(needle, StringComparison.CurrentCultureIgnoreCase))
        {
            return false;
        }

        // Example: for a period from 10:00:00 to 10:00:10, a call starting at 09:59:58 with 5000
        // ms runs until 10:00:03, overlaps the period and is kept.
        if (period is (var start, var end))
        {
            var calledUntil = row.Call.DurationMs is { } duration
                ? row.Call.StartUtc.AddMilliseconds(duration)
                : DateTime.UtcNow;
            if (row.Call.StartUtc > end || calledUntil < start)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Refreshes the graph, the caption, the counts and the calls shown.
    /// </summary>
    private void Refresh()
    {
        var texts = DriveTexts.Current;
        _graph.IsDark = IsDark;
        _graph.Activity = _model.Activity;
        // Without activity the history counts as 300 seconds. Integer division truncates, so 300
        // gives 5 minutes and 90 gives 1.
        _caption.Text = texts.Format(nameof(Texts.fenladex_drv_cm_last_minutes), (_model.Activity?.HistorySeconds ?? 300) / 60);
        // For 300 seconds the left axis label reads "-5:00".
        _graphStart.Text = $"-{(_model.Activity?.HistorySeconds ?? 300) / 60}:00";
        _graphNow.Text = texts.Get(nameof(Texts.fenladex_drv_cm_now));
        var needle = _search.Text?.Trim() ?? string.Empty;
        (DateTime Start, DateTime End)? period = _graph.SelectedPeriod;
        // Selected call ids are captured before ItemsSource is replaced, because the new list
        // loses the previous selection. Only rows that still match get selected again.
        var selectedIds = _calls.SelectedItems?.OfType<DriveActivityRow>().Select(row => row.Call.Id).ToHashSet() ?? [];
        var matching = _model.Rows.Where(row => Matches(row, needle, period)).ToList();
        _calls.ItemsSource = matching;
        foreach (var row in matching.Where(row => selectedIds.Contains(row.Call.Id)))
        {
            _calls.SelectedItems?.Add(row);
        }

        // The total adds the model's NotShown count to its rows, so the footer reads as shown out
        // of all calls.
        _counts.Text = texts.Format(nameof(Texts.fenladex_drv_cm_shown), matching.Count, _model.Rows.Count + _model.NotShown);
        // The period bounds are shown in local time as HH:mm:ss, with the count of matching calls.
        // The label is hidden when nothing is selected in the graph.
        _selection.Text = period is { } selected
            ? texts.Format(nameof(Texts.fenladex_drv_cm_selected), selected.Start.ToLocalTime().ToString("HH:mm:ss"), selected.End.ToLocalTime().ToString("HH:mm:ss"), matching.Count)
            : string.Empty;
        _selection.IsVisible = period is not null;
    }

    /// <summary>
    /// Copies the selected calls or opens their details when Enter is pressed.
    /// </summary>
    private async void OnListKeyDown(object? _, KeyEventArgs e)
    {
        // Enter is handled first and opens the details regardless of modifiers.
        if (e.Key == Key.Enter)
        {
            ShowSelectedDetails();
            e.Handled = true;
            return;
        }

        // Only Ctrl+C with an available clipboard copies; every other key is left unhandled for
        // the list's own navigation.
        if (e.Key != Key.C || !e.KeyModifiers.HasFlag(KeyModifiers.Control) || Clipboard is not { } clipboard)
        {
            return;
        }

        // One line per selected call from ToCopyLine, joined by the platform newline; no selection
        // copies an empty string.
        var lines = (_calls.SelectedItems?.OfType<DriveActivityRow>().Select(row => row.ToCopyLine()) ??
                Array.Empty<string>());
        await clipboard.SetTextAsync(string.Join(Environment.NewLine, lines));
        e.Handled = true;
    }

    /// <summary>
    /// Opens the details of the first selected call.
    /// </summary>
    private void ShowSelectedDetails()
    {
        // Only the first selected call is opened, in SelectedItems order. With no selection
        // nothing happens, and the detail window is shown with this window as its owner.
        var row = _calls.SelectedItems?.OfType<DriveActivityRow>().FirstOrDefault();
        if (row is not null)
        {
            new ConnectionActivityDetailWindow(row).Show(this);
        }
    }
}
