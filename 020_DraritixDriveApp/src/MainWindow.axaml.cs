using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Styling;
using Avalonia.Threading;

using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

using Microsoft.Win32;

namespace Draritix.Drive.App;

/// <summary>
///     Code behind of the MainWindow class.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// The Draritix forum base URL.
    /// </summary>
    private const string ForumUrl = "https://forums.example";

    /// <summary>
    /// The maximum number of hits in a change disk search.
    /// </summary>
    private const int SearchResultLimit = 1000;

    /// <summary>
    /// A short 300 ms interval that OnStatusTimerTick runs on. It is wired here but started
    /// elsewhere.
    /// </summary>
    private readonly DispatcherTimer RefreshTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };

    /// <summary>
    /// Initializes a new instance of the <see cref="MainWindow"/> class.
    /// </summary>
    public MainWindow()
    {
        InitializeComponent();

        // Display assembly version.
        VersionText.Text = $"v{System.Reflection.Assembly.GetExecutingAssembly().GetName().Version}";

        // Selecting the first section here raises the selection handler, which shows its panel.
        Navigation.SelectedItem = ActivityItem;

        // Trigger periodic monitor refresh.
        var monitorRefreshTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(30)
        };
        monitorRefreshTimer.Tick += OnRefreshActivityAge;
        monitorRefreshTimer.Start();

        RefreshTimer.Tick += OnStatusTimerTick;

        // Activity work is stopped when the window closes.
        Closed += OnStopActivityRequested;

        // Pick the translated window texts up when the language changes.
        var uiLanguageChanged = new Action(ScheduleUiRefresh);
        DriveTexts.Current.LanguageChanged += uiLanguageChanged;
        // Unsubscribing on close stops the shared text source from keeping the closed window alive
        // and refreshing it.
        Closed += (_, _) => DriveTexts.Current.LanguageChanged -= uiLanguageChanged;

        DataContextChanged += BindActivityList;
    }

    /// <summary>
    /// The search text of the change disk box, trimmed.
    /// </summary>
    private string SearchText
    {
        get { return ActivityFilterBox.Text?.Trim() ?? String.Empty; }
    }

    /// <summary>
    /// Indicates whether or not a search is active.
    /// </summary>
    private Boolean HasSearchText
    {
        get { return this.SearchText.Length > 0; }
    }

    /// <summary>
    /// The sync items or view in the change disk list.
    /// </summary>
    private IReadOnlyList<SyncItem> CurrentItems
    {
        // When the list source is not a SyncItem list, for example before binding, this falls back
        // to an empty array instead of null.
        get { return ActivityList.ItemsSource as IReadOnlyList<SyncItem> ?? Array.Empty<SyncItem>(); }
    }

    /// <summary>
    /// Refreshes the change disk list from the recent activity or the last search.
    /// </summary>
    private void RefreshActivityList()
    {
        // An empty or whitespace-only search shows the full recent activity and hides the no-match
        // text.
        if (!this.HasSearchText)
        {
            ActivityList.ItemsSource = this.Model.Activity;
            ActivityNoMatchText.IsVisible = false;
            return;
        }

        // The search is capped at SearchResultLimit hits, 1000, to keep the list bounded.
        var hits = this.Model.SearchActivity(this.SearchText, SearchResultLimit);

        ActivityList.ItemsSource = hits;
        ActivityNoMatchText.Text = DriveTexts.Current.Format("fenladex_drv_no_change_matches", this.SearchText);
        // The no-match text is only shown when the search returns nothing. It is filled in on
        // every search so it always names the current search text.
        ActivityNoMatchText.IsVisible = hits.Count == 0;
    }

    private void OnSearchTextChanged(object? sender, TextChangedEventArgs p)
    {
        this.RefreshActivityList();
    }

    /// <summary>
    /// Gets the windows model.
    /// </summary>
    private DriveConfigurationModel Model
    {
        // Casting DataContext throws when it holds another type. A missing DataContext throws a
        // system failure, so every handler that reads Model needs one bound first.
        get { return (DriveConfigurationModel?)DataContext ?? throw DriveFailure.System("itgendrv134", "Missing model of the window."); }
    }

    private static void OpenUrl(string p)
    {
        Process.Start(new ProcessStartInfo
        {
            FileName = p,
            UseShellExecute = true
        });
    }

    /// <summary>
    /// Shows the given surface and hides all others.
    /// </summary>
    private void ShowPanel(Control p)
    {
        foreach (var control in new[] { ActivityPanel, EmptyStatePanel, ActivityPage, ErrorsPanel, PreferencesPage, AboutPage })
        {
            // Exactly one panel ends up visible when the given control is in the list. If it is
            // not, all of them are hidden.
            control.IsVisible = control == p;
        }
    }

    private void OnSectionSelectionChanged(object? sender, SelectionChangedEventArgs p)
    {
        var selected = Navigation.SelectedItem;

        if (selected == null)
        {
            return;
        }

        Control surface;

        if (selected == ActivityItem2)
        {
            surface = ActivityPage;
        }
        else if (selected == ErrorsItem)
        {
            surface = ErrorsPanel;
        }
        else if (selected == PreferencesItem)
        {
            surface = PreferencesPage;
        }
        else if (selected == AboutItem)
        {
            surface = AboutPage;
        }
        else
        {
            // Any other navigation item, including ActivityItem, falls back to the activity panel.
            surface = ActivityPanel;
        }

        this.ShowPanel(surface);
    }

    private void OnSignOutClicked(object? sender, RoutedEventArgs p)
    {
        this.Model.SignOut();
    }

    private void OnAddDemoDatabaseClicked(object? sender, RoutedEventArgs p)
    {
        this.Model.AddDemoDatabase();
    }

    private void OnTogglePauseClicked(object? sender, RoutedEventArgs p)
    {
        this.Model.TogglePause();
    }

    private void OnSelectProblemsSection(object? sender, RoutedEventArgs p)
    {
        Navigation.SelectedItem = PreferencesItem;
    }

    private void OnSelectErrorsSection(object? sender, RoutedEventArgs p)
    {
        Navigation.SelectedItem = ErrorsItem;
    }

    private void OnForumClicked(object? sender, RoutedEventArgs p)
    {
        OpenUrl(ForumUrl);
    }

    private void OnQuitClicked(object? sender, RoutedEventArgs p)
    {
        (Application.Current as App)?.Quit();
    }

    /// <summary>
    /// Opens the cloud database registrations in a browser.
    /// </summary>
    private void OnCloudDatabasesClicked(object? sender, RoutedEventArgs p)
    {
        OpenUrl(this.Model.CloudDatabasesUrl);
    }

    private void OnClearNotificationsClicked(object? sender, RoutedEventArgs p)
    {
        this.Model.ClearNotifications();
    }

    private void OnOpenSyncRootClicked(object? sender, RoutedEventArgs p)
    {
        // The sync root is quoted so paths with spaces reach Explorer as one argument.
        Process.Start(new ProcessStartInfo
        {
            FileName = "explorer.exe",
            Arguments = "\"" + this.Model.SyncRootPath + "\"",
            UseShellExecute = true
        });
    }

    private void OnSearchHitTapped(object? sender, Avalonia.Input.TappedEventArgs p)
    {
        if (SearchHitsList.SelectedItem is DriveSearchHit hit)
        {
            // The hit path is relative to the sync root. A rooted hit path would make Path.Combine
            // return it unchanged.
            var fullPath = Path.Combine(this.Model.SyncRootPath, hit.Path);

            // Open a folder, or the file's folder with the file selected.
            var arguments = hit.IsFolder ? $"\"{fullPath}\"" : $"/select,\"{fullPath}\"";

            Process.Start(new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = arguments,
                UseShellExecute = true
            });
        }
    }

    private Task SyncSelectedAsync()
    {
        var selected = ActivityList.Selection.SelectedIndexes.ToHashSet();

        // Take the selected items, or all items if none is selected.
        var hits = this.CurrentItems;
        // With no selection every current item is taken. Otherwise the indexes come from the
        // current ItemsSource, so they must be read against the same list the user selected from,
        // whether that is the activity or a search result.
        var itemTests = (selected.Count == 0 ? hits : hits.Where((p, i) => selected.Contains(i))).Select(p => p.Text);

        return AppendLinesAsync(itemTests);
    }

    /// <summary>
    /// Opens the notification file in Explorer.
    /// </summary>
    private void OnRevealInExplorerClicked(object? sender, RoutedEventArgs p)
    {
        var filePath = (sender as MenuItem)?.Tag as String;

        if (filePath != null)
        {
            // Select an existing file or folder. For a path that no longer exists, open its parent
            // folder instead, so Explorer does not report an error for a missing target.
            var arguments = File.Exists(filePath) || Directory.Exists(filePath)
                ? $"/select,\"{filePath}\""
                : $"\"{Path.GetDirectoryName(filePath)}\"";

            Process.Start(new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = arguments,
                UseShellExecute = true
            });
        }
    }

    private void OnShowErrorsClicked(object? sender, RoutedEventArgs p)
    {
        // Errors are shown in the advanced part of the preferences page, so that section is
        // selected and the expander is opened.
        Navigation.SelectedItem = PreferencesItem;
        AdvancedExpander.IsExpanded = true;
    }

    /// <summary>
    /// Opens the trace folder in Explorer for support investigations.
    /// </summary>
    private void OnOpenTraceFolderClicked(object? sender, RoutedEventArgs p)
    {
        var folder = this.Model.TraceFolder;

        try
        {
            // The folder is created first so Explorer always has something to open. Failures from
            // creating it or from starting Explorer are both reported as a problem instead of
            // escaping the click handler.
            Directory.CreateDirectory(folder);

            Process.Start(new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = "\"" + folder + "\"",
                UseShellExecute = true
            });
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException or System.ComponentModel.Win32Exception)
        {
            DriveTrace.Handled("itgendrv145", ex, "The trace folder is not opened; the problem is in the notifications.");

            this.Model.ReportProblem(DriveTexts.Current.Format("fenladex_drv_trace_folder_not_opened_par2", folder, ex.Message));
        }
    }
}
