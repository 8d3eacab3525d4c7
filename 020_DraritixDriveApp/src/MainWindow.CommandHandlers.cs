using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Draritix.Basics;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Drive.App;

/// <summary>
/// The main window: databases, log, notifications and synchronizations.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// Shows the license window and, when a license was activated, has the app discover again.
    /// </summary>
    private async Task ShowLicenseAsync()
    {
        bool activated = await LicenseWindow.ShowAsync(this, Model, null);

        // Discovery only reruns when a license was activated and the running application is this
        // app's type.
        if (activated &&
            Avalonia.Application.Current is App localApp)
        {
            await localApp.DiscoverAfterLicenseChangeAsync();
        }
    }

    private async void OnSearchKeyDownAsync(object? sender, KeyEventArgs e)
    {
        string query = FilterTextBox.Text?.Trim() ?? string.Empty;

        // A blank or whitespace-only query is ignored, and the key is then left unhandled for
        // other handlers.
        if (e.Key == Key.Enter && query.Length > 0)
        {
            e.Handled = true;
            
            // Clearing the navigation selection and showing the empty panel first keeps a
            // previously selected page from staying visible while the search runs.
            Navigation.SelectedItem = null;
            ShowPanel(EmptyStatePanel);
            await RunBusyAsync(() => Model.SearchAsync(query, CancellationToken.None));
        }
    }

    private async void OnShortcutKeyDown(object? sender, KeyEventArgs e)
    {
        // Control+C is taken over for synchronization, so this handler also keeps the key from
        // reaching default copy handling.
        if (e.Key == Key.C && e.KeyModifiers.HasFlag(KeyModifiers.Control))
        {
            e.Handled = true;

            await SyncSelectedAsync();
        }
    }
    
    private async void OnAddDatabase(object? sender, RoutedEventArgs e)
    {
        AddDatabaseWindow window = new(Model) { Icon = Icon };
        await window.ShowDialog(this);
    }

    private async void OnSync(object? sender, RoutedEventArgs e) => await SyncSelectedAsync();

    private async void OnLog(object? sender, RoutedEventArgs e) => await AppendLinesAsync(Model.Log);

    /// <summary>
    /// Copies the texts of the notifications.
    /// </summary>
    private async void OnNotifications(object? sender, RoutedEventArgs e) =>
        await AppendLinesAsync(Model.Notifications.Select(p => p.Text));

    /// <summary>
    /// Applies the trace folder entered in the window when it differs from the one of the model,
    /// and then shows the trace folder of the model.
    /// </summary>
    private async Task ApplyTraceFolderAsync()
    {
        DriveConfigurationModel? model = DataContext as DriveConfigurationModel;

        if (model != null)
        {
            // The entered text is trimmed for the comparison only, so surrounding blanks alone
            // never trigger a change, while the untrimmed text is what gets stored.
            if (!string.Equals(PathTextBox.Text?.Trim() ?? string.Empty, model.TraceFolder, System.StringComparison.Ordinal))
            {
                // Active and ToFile are copied from the model, so changing the folder never alters
                // whether tracing is on or writes to a file.
                await RunBusyAsync(() => model.SetTraceSettingsAsync(new DriveTraceSettings
                                                                     {
                                                                         Active = model.TraceActive,
                                                                         ToFile = model.TraceToFile,
                                                                         Folder = PathTextBox.Text
                                                                     }));
            }
            
            // Runs even when nothing was applied or the change failed, so the box always ends up
            // showing the folder the model actually holds.
            PathTextBox.SetCurrentValue(TextBox.TextProperty, model.TraceFolder);
        }
    }

    /// <summary>
    /// Opens the detail view of a synchronization in a separate window.
    /// </summary>
    private async void OnSyncFile(object? sender, RoutedEventArgs e)
    {
        if ((sender as MenuItem)?.Tag is SyncItem item)
        {
            FileDetailsWindow window = new(Model, item) { Icon = Icon };
            await window.ShowDialog(this);
        }
    }

    /// <summary>
    /// Opens the editing of the database behind a status card.
    /// </summary>
    private async void OnEditDatabase(object? sender, RoutedEventArgs e)
    {
        if ((sender as Button)?.Tag is DatabaseView view)
        {
            DatabaseWindow window = new(Model, view) { Icon = Icon };
            await window.ShowDialog(this);
        }
    }

    /// <summary>
    /// Context menu on a result: copies the text of the menu item.
    /// </summary>
    private async void OnResultCommand(object? sender, RoutedEventArgs e)
    {
        if ((sender as MenuItem)?.Tag is string text)
        {
            await AppendLinesAsync(new[] { text });
        }
    }

    /// <summary>
    /// Reloads the cockpit.
    /// </summary>
    private async void OnRefresh(object? sender, RoutedEventArgs e) => await RefreshAsync();

    /// <summary>
    /// Puts the passed lines on the clipboard.
    /// </summary>
    private async Task AppendLinesAsync(IEnumerable<string> lines)
    {
        var clipboard = Clipboard;

        // Without a clipboard the copy is skipped silently.
        if (clipboard != null)
        {
            // Lines are joined with the platform newline; an empty sequence puts an empty string
            // on the clipboard.
            await clipboard.SetTextAsync(string.Join(System.Environment.NewLine, lines));
        }
    }

    /// <summary>
    /// Runs an action of the main window. Expected failures (validation, invalid state, network
    /// or cancellation) are traced as handled, so the app continues.
    /// </summary>
    private static async Task RunBusyAsync(System.Func<Task> action)
    {
        try
        {
            // The action is awaited inside the try, so failures thrown after its first await are
            // filtered the same way as synchronous ones.
            await action();
        }
        catch (System.Exception localException) when (localException is ValidationException ||
                                                      localException is System.InvalidOperationException ||
                                                      localException is System.Net.Http.HttpRequestException ||
                                                      localException is System.OperationCanceledException)
        {
            // Only validation, invalid-state, HTTP and cancellation failures are caught here; any
            // other exception still propagates to the async void handler that awaited this.
            DriveTrace.Handled("itgendrv071", localException,
                               "An action of the main window failed; the failure is in the notifications and the app continues.");
        }
    }
}
