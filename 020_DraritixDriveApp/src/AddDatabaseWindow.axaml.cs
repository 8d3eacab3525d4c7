/*
 * Guides the user through a wizard that picks a database, either from settings files in a folder
 * on this computer or from the credentials server, and adds it to the model. The list _steps and
 * the index _stepIndex drive ShowCurrentStep, which shows one step panel and, for the Choose and
 * Check steps, loads the database list or previews the connections. HandleNext rebuilds the step
 * list when leaving the Source step and advances. On the last step it adds the chosen database and
 * closes the window only if no error text appeared. The asynchronous model calls go through
 * RunActionAsync, which turns the expected exceptions into ErrorText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;

using Draritix.Basics;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

/// <summary>
/// The window to add a database from this computer or from the credentials server, in guided
/// steps: the source, the account, the database, and then a check of the connections with the
/// platform logos and any reason why nothing can be opened on this computer.
/// </summary>
public partial class AddDatabaseWindow : Window
{
    private readonly DriveConfigurationModel _model;

    /// <summary>
    /// Steps in display order; _steps holds the subset in use, so a step's position depends on the
    /// source and the sign-in state.
    /// </summary>
    private enum WizardStep
    {
        Source,
        Account,
        Choose,
        Check
    }

    /// <summary>
    /// A row of the database list: a header for the party or a database itself.
    /// </summary>
    public sealed class DatabaseRow
    {
        /// <summary>
        /// Header is set only for party rows and Database only for database rows; IsHeader and
        /// IsDatabase follow from whether Database is null.
        /// </summary>
        public string? Header { get; init; }
        public CredentialsDatabase? Database { get; init; }

        public bool IsHeader => Database == null;
        public bool IsDatabase => Database != null;
        /// <summary>
        /// Falls back from the name to the segment to the header, so a database without a name
        /// shows its segment.
        /// </summary>
        public string Text => Database?.Name ?? Database?.Segment ?? Header ?? string.Empty;
        /// <summary>
        /// For a local database this is the settings file name without extension, so "shop.json"
        /// gives "shop"; for a cloud database it is the description; for a header it is null.
        /// </summary>
        public string? Origin => Database == null ? null :
            (Database.IsDefinedLocally ? System.IO.Path.GetFileNameWithoutExtension(Database.SettingsFile) : Database.Description);
        public bool HasDummyConnection => Database?.HasDummyConnection == true;
        public override string ToString() => Database?.ToString() ?? Header ?? string.Empty;
    }

    /// <summary>
    /// Starts with the three local steps so the counter can show a total before the source is
    /// known; it is replaced when leaving the Source step.
    /// </summary>
    private List<WizardStep> _steps;
    private int _stepIndex;
    /// <summary>
    /// Cleared on each entry to the Choose step, set by the list selection, and read by the check
    /// and the add.
    /// </summary>
    private CredentialsDatabase? _chosenDatabase;
    /// <summary>
    /// Set only by CheckDatabaseAsync, so the add is refused until a check of the current choice
    /// has finished.
    /// </summary>
    private bool _canAdd;

    public AddDatabaseWindow(DriveConfigurationModel model)
    {
        _model = model;
        _steps = new List<WizardStep> { WizardStep.Source, WizardStep.Choose, WizardStep.Check };

        InitializeComponent();

        LocalSourceExplainedText.Text = DriveTexts.Current.Format(
            "fenladex_drv_source_local_explained", model.DefinedDatabasesFolder);

        // ShowCurrentStep is async void and is not awaited here; the Source step has nothing to
        // await.
        ShowCurrentStep(0);
    }

    /// <summary>
    /// Read from the radio button on each use, so going back and switching the source changes the
    /// filtering and the steps.
    /// </summary>
    private bool IsLocal => LocalSourceButton.IsChecked == true;
    private WizardStep CurrentStep => _steps[_stepIndex];

    /// <summary>
    /// The steps after the choice of the source: the account is only asked for the cloud when
    /// not signed in yet.
    ///</summary>
    private void HandleStepsForLocalSource()
    {
        // A cloud source while signed out gives four steps, so the counter reads "of 4"; a local
        // source or a signed-in account gives three.
        _steps = IsLocal || _model.IsSignedIn
            ? new List<WizardStep> { WizardStep.Source, WizardStep.Choose, WizardStep.Check }
            : new List<WizardStep> { WizardStep.Source, WizardStep.Account, WizardStep.Choose, WizardStep.Check };
    }

    /// <summary>
    /// Show the widgets of the current step and enable the navigation.
    ///</summary>
    private async void ShowCurrentStep(int stepIndex)
    {
        // The index is stored first because CurrentStep reads _steps at this index.
        _stepIndex = stepIndex;
        WizardStep step = CurrentStep;

        // Cleared so that each step starts without an earlier step's message.
        ErrorText.Text = string.Empty;
        SourceStep.IsVisible = step == WizardStep.Source;
        AccountStep.IsVisible = step == WizardStep.Account;
        ChooseStep.IsVisible = step == WizardStep.Choose;
        CheckStep.IsVisible = step == WizardStep.Check;
        BackButton.IsEnabled = stepIndex > 0;
        // Shows a one-based position: index 1 of four steps passes 2 and 4.
        StepText.Text = DriveTexts.Current.Format("fenladex_drv_step_of", stepIndex + 1, _steps.Count);
        TitleText.Text = DriveTexts.Current.Get(step switch
        {
            WizardStep.Source => "fenladex_drv_where_is_the_database",
            WizardStep.Account => "fenladex_drv_your_account",
            WizardStep.Choose => "fenladex_drv_choose_a_database",
            _ => "fenladex_drv_check_and_add"
        });
        NextButton.Content = DriveTexts.Current.Get(step == WizardStep.Check ? "fenladex_drv_add_to_drive" : "fenladex_drv_next");

        switch (step)
        {
            case WizardStep.Source:
                NextButton.IsEnabled = true;
                break;

            case WizardStep.Account:
                AccountText.Text = _model.IsSignedIn
                    ? DriveTexts.Current.Format("fenladex_drv_signed_in_as", _model.SignedInUser)
                    : DriveTexts.Current.Get("fenladex_drv_you_are_not_signed_in_yet");
                SignInButton.IsVisible = !_model.IsSignedIn;
                SignInButton.Content = _model.SignInText;
                // Next stays disabled until signed in; HandleSignIn shows this step again so the
                // text and the button are updated.
                NextButton.IsEnabled = _model.IsSignedIn;

                break;

            case WizardStep.Choose:
                ChooseText.Text = IsLocal
                    ? DriveTexts.Current.Get("fenladex_drv_pick_a_database_of_this_computer")
                    : DriveTexts.Current.Get("fenladex_drv_pick_the_database_to_add_a_database");
                NewInCloudButton.IsVisible = !IsLocal;
                // The choice and the selection are cleared on each entry, so Next stays disabled
                // until a database is picked again.
                _chosenDatabase = null;
                DatabaseList.SelectedItem = null;
                NextButton.IsEnabled = false;

                await RefreshDatabasesAsync();

                break;

            case WizardStep.Check:
                // Reset before awaiting the preview so Add cannot act on a result for an earlier
                // choice.
                _canAdd = false;
                NextButton.IsEnabled = false;
                await CheckDatabaseAsync();
                break;
        }
    }

    /// <summary>
    /// Go a step further, or add at the end.
    ///</summary>
    private async void HandleNext(
        object? sender,
        RoutedEventArgs e)
    {
        // The steps are recomputed only here, because the source and the sign-in state at this
        // moment decide whether the Account step is needed.
        if (CurrentStep == WizardStep.Source)
        {
            HandleStepsForLocalSource();
        }

        if (CurrentStep != WizardStep.Check)
        {
            ShowCurrentStep(_stepIndex + 1);
            return;
        }

        // Guards the add: both a choice and a positive check are needed.
        if (_chosenDatabase == null || !_canAdd)
        {
            return;
        }

        // Disabled to block a second click while the add runs.
        NextButton.IsEnabled = false;
        await RunActionAsync(() => _model.AddDatabaseAsync(_chosenDatabase, CancellationToken.None));

        // RunActionAsync reports failure only through ErrorText, so empty text counts as success;
        // on failure the window stays open with the message.
        if (string.IsNullOrEmpty(ErrorText.Text))
        {
            Close();
        }
    }

    private void HandleBack(
        object? sender,
        RoutedEventArgs e)
    {
        // Clamped so Back on the first step stays on it.
        ShowCurrentStep(Math.Max(0, _stepIndex - 1));
    }

    private async void HandleSignIn(
        object? sender,
        RoutedEventArgs e)
    {
        await RunActionAsync(() => SignInWindow.SignInAsync(this, _model));

        // Shows the same step again so the account text, the sign-in button and Next reflect the
        // new sign-in state.
        ShowCurrentStep(_stepIndex);
    }

    /// <summary>
    /// Refresh the list of the chosen source; for the computer the folder of this computer is read.
    ///</summary>
    private async Task RefreshDatabasesAsync()
    {
        // The list is emptied and a loading text shown while refreshing; the button is disabled so
        // refreshes cannot overlap.
        RefreshButton.IsEnabled = false;
        DatabaseList.ItemsSource = null;
        EmptyText.Text = DriveTexts.Current.Get("fenladex_drv_loading_your_databases");
        EmptyPanel.IsVisible = true;

        if (IsLocal)
        {
            // The local folder is read synchronously and is not wrapped in RunActionAsync.
            _model.RefreshDefinedDatabases();
        }
        else
        {
            await RunActionAsync(() => _model.RefreshDatabasesAsync(CancellationToken.None));
        }

        RefreshButton.IsEnabled = true;

        // The list is rebuilt from the model's databases whether or not the refresh reported an
        // error.
        Filter();
    }

    /// <summary>
    /// Fill the list of databases with the filter, the headers per party and the empty state.
    ///</summary>
    private void Filter()
    {
        string filter = FilterBox.Text?.Trim() ?? string.Empty;

        // The model holds local and cloud databases together; only those of the chosen source are
        // kept.
        List<CredentialsDatabase> forSource = _model.Databases
            .Where(d => d.IsDefinedLocally == IsLocal)
            .ToList();

        // Databases already in the drive are left out.
        List<CredentialsDatabase> notInDrive = forSource.Where(d => !_model.IsInDrive(d)).ToList();

        // An empty filter keeps all; otherwise a case-insensitive substring match on the display
        // text is used.
        List<CredentialsDatabase> matching = notInDrive
            .Where(d => filter.Length == 0
                     || d.ToString().Contains(filter, StringComparison.CurrentCultureIgnoreCase))
            .ToList();

        DatabaseList.ItemsSource = ForList(matching);
        EmptyPanel.IsVisible = matching.Count == 0;
        // Only visible when nothing matches. For example, a local source with two settings files
        // read but no usable database shows the folder, 2 and the number of databases in the
        // files; a source that has databases all in the drive gets its own text.
        EmptyText.Text = forSource.Count == 0
            ? (IsLocal
                ? (_model.DefinedSettingsFilesRead == 0
                    ? DriveTexts.Current.Format("fenladex_drv_no_settings_files_on_this_computer", _model.DefinedDatabasesFolder)
                    : DriveTexts.Current.Format("fenladex_drv_no_database_with_documents_in_settings_files", _model.DefinedDatabasesFolder, _model.DefinedSettingsFilesRead, _model.DefinedDatabasesInFiles))
                : DriveTexts.Current.Get("fenladex_drv_no_databases_on_credentials_server"))
            : (notInDrive.Count == 0
                ? DriveTexts.Current.Get("fenladex_drv_all_databases_in_the_drive")
                : DriveTexts.Current.Format("fenladex_drv_no_database_matches", filter));
    }

    /// <summary>
    /// The databases grouped per party, with a left header per party.
    ///</summary>
    private static List<DatabaseRow> ForList(IEnumerable<CredentialsDatabase> databases)
    {
        List<DatabaseRow> rows = new();

        // Databases without a party get the empty key, which sorts first and gets no header.
        // Parties "b", none and "A" give the unheaded databases, then header "A" with its
        // databases, then header "b".
        foreach (IGrouping<string, CredentialsDatabase> party in databases
                     .GroupBy(d => d.PartyName ?? string.Empty)
                     .OrderBy(p => p.Key, StringComparer.CurrentCultureIgnoreCase))
        {
            if (party.Key.Length > 0)
            {
                rows.Add(new DatabaseRow { Header = party.Key });
            }

            rows.AddRange(party
                .OrderBy(d => d.Name, StringComparer.CurrentCultureIgnoreCase)
                .Select(d => new DatabaseRow { Database = d }));
        }

        return rows;
    }

    private async void HandleRefresh(
        object? sender,
        RoutedEventArgs e)
    {
        await RefreshDatabasesAsync();
    }

    /// <summary>
    /// Open the page to manage the databases in the cloud in the browser.
    ///</summary>
    private void HandleNewInCloud(
        object? sender,
        RoutedEventArgs e)
    {
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(_model.CloudDatabasesUrl) { UseShellExecute = true });
    }

    private void HandleFilter(
        object? sender,
        TextChangedEventArgs e)
    {
        Filter();
    }

    private void HandleChosenDatabase(
        object? sender,
        SelectionChangedEventArgs e)
    {
        // A header row cannot be chosen: its selection is undone.
        if (DatabaseList.SelectedItem is DatabaseRow { IsHeader: true })
        {
            DatabaseList.SelectedItem = null;
            return;
        }

        _chosenDatabase = (DatabaseList.SelectedItem as DatabaseRow)?.Database;
        NextButton.IsEnabled = _chosenDatabase != null;
    }

    /// <summary>
    /// Show the connections of the chosen database with the platform logo, and whether the chosen
    /// database can be added.
    ///</summary>
    private async Task CheckDatabaseAsync()
    {
        // Without a choice nothing is checked and Next stays disabled from ShowCurrentStep.
        if (_chosenDatabase == null)
        {
            return;
        }

        ChosenText.Text = _chosenDatabase.ToString();
        CheckText.Text = _chosenDatabase.IsDefinedLocally
            ? string.Empty
            : DriveTexts.Current.Get("fenladex_drv_asking_credentials_server_for_connections");

        ContainerList.ItemsSource = null;

        // Stays empty if the preview fails, so no rows are shown and a cloud database cannot be
        // added.
        IReadOnlyList<CredentialsDataContainer> containers = Array.Empty<CredentialsDataContainer>();
        await RunActionAsync(async () => containers = await _model.PreviewDatabaseAsync(_chosenDatabase, CancellationToken.None));

        List<Control> items = new();

        foreach (CredentialsDataContainer container in containers)
        {
            DrivePlatform? platform = DrivePlatform.ForProvider(container.ProviderName);
            // The provider name "credentials" marks the server's own entry, shown with a fixed
            // label instead of a platform and alias.
            bool isDefinedLocally = container.ProviderName == "credentials";

            Image logo = new Image { Classes = { "platformlogo" } };
            // A provider without a known platform passes a null URL for the logo.
            RemoteImage.SetUrl(logo, platform?.IconUrl);

            TextBlock text = new()
            {
                Text = isDefinedLocally
                    ? "Draritix Credentials Server"
                    : $"{platform?.Name ?? container.ProviderName} · {container.Alias}{(platform == null ? "  (no documents)" : string.Empty)}",
                VerticalAlignment = VerticalAlignment.Center
            };

            if (platform == null && !isDefinedLocally)
            {
                text.Classes.Add("faint");
            }

            StackPanel row = new() { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 3) };
            row.Children.Add(logo);
            row.Children.Add(text);

            // Screen readers get the same text that is shown.
            AutomationProperties.SetName(row, text.Text);
            items.Add(row);
        }

        ContainerList.ItemsSource = items;

        // A local database is judged by its catalog; a cloud database needs at least one container
        // whose provider is a known platform.
        bool canAdd = _chosenDatabase.IsDefinedLocally
            ? DefinedDatabaseCatalog.MayHaveDocuments(_chosenDatabase)
            : containers.Any(c => DrivePlatform.ForProvider(c.ProviderName) != null);

        // Without containers no verdict is shown, so an empty or failed preview leaves only
        // ErrorText.
        CheckText.Text = containers.Count == 0
            ? string.Empty
            : DriveTexts.Current.Get(canAdd
                ? "fenladex_drv_ready_to_add_the_drive_restarts"
                : "fenladex_drv_none_of_its_platforms_offers_documents");

        _canAdd = canAdd;
        NextButton.IsEnabled = canAdd;
        // When adding is refused, the help text of Next explains why.
        AutomationProperties.SetHelpText(NextButton, canAdd ? string.Empty : CheckText.Text ?? string.Empty);
    }

    /// <summary>
    /// Run an action on the server or the local database, and show a raised exception in the
    /// window instead of an unhandled exception.
    ///</summary>
    private async Task RunActionAsync(Func<Task> action)
    {
        // Only the four listed exception types are traced and shown in ErrorText; any other
        // exception propagates to the caller.
        try
        {
            await action();
        }
        catch (Exception ex) when (ex is ValidationException
                                       or InvalidOperationException
                                       or System.Net.Http.HttpRequestException
                                       or OperationCanceledException)
        {
            DriveTrace.Handled("itgendrv068", ex, "The action of the window to add a database failed; the message is shown in the window.");
            ErrorText.Text = ex.Message;
        }
    }
}
