/*
 * Walks the user through adding a new database to a settings group. The first step names the
 * database, and each data container is then made by choosing a kind, a driver for the direct kind,
 * connection details and log-on fields; Finish writes the database into the user settings file.
 * Next and Back move CurrentStep along a fixed path. Changes of CurrentStep, IsDirectKind,
 * SelectedDriver and DriverSearchText pass through OnValueChanged, which refreshes the commands,
 * the title and the filtered driver list. A container is built when leaving Kind or Driver, held
 * in a private field until it is added to Database on leaving LogOnFields, and still referenced by
 * DataContainerBeingMade afterwards, so going back and choosing again replaces it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Adds a data source to a database: kind, database, driver choice, and connection.
/// </summary>
public class DatabaseWizardViewModel
    : AsyncNotifyViewModel
{
    /// <summary>
    /// Loads the target file and saves the database into it in Finish, and also supplies
    /// TargetFileNamePath.
    /// </summary>
    private readonly SettingsFileService service;
    /// <summary>
    /// Unfiltered driver list, copied once in the constructor; Drivers is rebuilt from it whenever
    /// the search text changes.
    /// </summary>
    private readonly List<DriverChoiceViewModel> allDrivers;
    /// <summary>
    /// Container built but not yet added to Database; it is null once committed or when a new
    /// container is started, which lets CommitDataContainer add it at most once.
    /// DataContainerBeingMade keeps pointing at the container after the commit.
    /// </summary>
    private DataContainer dataContainerBeingMade;

    /// <summary>
    /// Kept as RelayCommand fields, and not only as the ICommand properties, so that
    /// RefreshCommands can call UpdateCanExecuteState on them.
    /// </summary>
    private readonly RelayCommand nextCommand;
    private readonly RelayCommand backCommand;
    private readonly RelayCommand finishCommand;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatabaseWizardViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string groupName,
        IDatabaseEditorHost host = null)
        : this(owner, executionOptions, groupName, SettingsFileServiceFactory.Create(owner, executionOptions), host)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatabaseWizardViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string groupName,
        SettingsFileService service,
        IDatabaseEditorHost host = null)
        : this(owner, executionOptions, groupName, service, LoadDriverChoices(owner, executionOptions, host))
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatabaseWizardViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string groupName,
        SettingsFileService service,
        IReadOnlyList<DriverChoiceViewModel> drivers)
        : base(owner, executionOptions)
    {
        this.service = service;

        // The new database gets a fresh id from Uuid7Utility, is marked Manual and gets sorting
        // order 500 before any step runs.
        Database = new SerializableDatabase();
        Database.Id = Uuid7Utility.CreateNew();
        Database.Manual = true;
        Database.SortingOrder = 500;

        GroupName = groupName;

        Drivers = new ObservableCollection<DriverChoiceViewModel>();
        // Drivers starts with every choice; ApplyDriverSearch later clears it and refills it from
        // allDrivers.
        allDrivers = new List<DriverChoiceViewModel>(drivers);

        foreach (DriverChoiceViewModel driver in allDrivers)
            Drivers.Add(driver);

        // The database is saved into the user settings file reported by the service, not into a
        // file the user picks.
        TargetFileNamePath = this.service.GetUserSettingsFileNamePath(owner, executionOptions);

        nextCommand = new RelayCommand(
            delegate { Next(); },
            delegate { return CanGoNext(); });

        // Back is enabled on every step except the first; Back has no case for Database, so it
        // would do nothing there anyway.
        backCommand = new RelayCommand(
            delegate { Back(); },
            delegate { return CurrentStep != DatabaseWizardStep.Database; });

        // Only committed containers count, so Finish stays disabled until LogOnFields has been
        // left at least once.
        finishCommand = new RelayCommand(
            delegate { Finish(); },
            delegate { return Database.DataContainers.Count > 0; });

        NextCommand = nextCommand;
        BackCommand = backCommand;
        FinishCommand = finishCommand;

        // No can-execute check: starting another container is always allowed and sends the wizard
        // back to the Kind step.
        AddDataContainerCommand = new RelayCommand(
            delegate { StartDataContainer(); });

        TitleText = BuildTitle();
    }

    /// <summary>
    /// Reevaluates the can-execute state of the wizard commands.
    /// </summary>
    public void RefreshCommands()
    {
        // Database.Name and GroupName are not watched by OnValueChanged, so the Next state of the
        // first step changes only when this method is called or a watched value changes.
        nextCommand.UpdateCanExecuteState();
        backCommand.UpdateCanExecuteState();
        finishCommand.UpdateCanExecuteState();
    }

    /// <summary>
    /// The database (section) being created.
    /// </summary>
    public SerializableDatabase Database { get; }

    /// <summary>
    /// The name of the group the database is added to.
    /// </summary>
    public string GroupName { get; set; }

    /// <summary>
    /// The driver selection list.
    /// </summary>
    public ObservableCollection<DriverChoiceViewModel> Drivers { get; }

    /// <summary>
    /// The file the database will be saved in.
    /// </summary>
    public string TargetFileNamePath { get; private set; }

    /// <summary>
    /// Changing the step refreshes all three commands and rebuilds TitleText through
    /// OnValueChanged.
    /// </summary>
    public DatabaseWizardStep CurrentStep
    {
        get => GetValue<DatabaseWizardStep>();
        set => SetValue(value);
    }

    public string TitleText
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    protected override void OnValueChanged(
        string propertyName,
        object oldValue,
        object newValue)
    {
        switch (propertyName)
        {
            case nameof(CurrentStep):
                RefreshCommands();
                TitleText = BuildTitle();
                break;

            // IsCredentialsKind is computed from IsDirectKind and has no stored value of its own,
            // so its change notification is raised by hand here.
            case nameof(IsDirectKind):
                OnPropertyChanged(nameof(IsCredentialsKind));
                RefreshCommands();
                break;

            case nameof(SelectedDriver):
                RefreshCommands();
                break;

            case nameof(DriverSearchText):
                ApplyDriverSearch();
                break;
        }
    }

    private string BuildTitle()
    {
        // The first and last steps show the generic wizard title. The container steps show the
        // database name, falling back to the generic title while the name is blank.
        if (CurrentStep == DatabaseWizardStep.Database
            || CurrentStep == DatabaseWizardStep.Save)
            return DatabaseEditorTexts.WizardTitle;

        return DataContext.Current.Translations.fenladex_dde_wizard_add_dc_par1
            .FormatSafe(
                string.IsNullOrWhiteSpace(Database.Name)
                    ? DatabaseEditorTexts.WizardTitle
                    : Database.Name);
    }

    public bool IsDirectKind
    {
        // An unset value means direct: the stored bool? stays null until a kind is picked, so the
        // wizard starts on the direct path.
        get => GetValue<bool?>() ?? true;
        set => SetValue(value);
    }

    /// <summary>
    /// Inverse view of IsDirectKind for a second choice; setting it writes IsDirectKind, which
    /// raises both notifications.
    /// </summary>
    public bool IsCredentialsKind
    {
        get => !IsDirectKind;
        set => IsDirectKind = !value;
    }

    public DriverChoiceViewModel SelectedDriver
    {
        get => GetValue<DriverChoiceViewModel>();
        set => SetValue(value);
    }

    public string DriverSearchText
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public ConnectionFormViewModel ConnectionForm
    {
        get => GetValue<ConnectionFormViewModel>();
        set => SetValue(value);
    }

    /// <summary>
    /// The data container being composed.
    /// </summary>
    public DataContainer DataContainerBeingMade
    {
        get => GetValue<DataContainer>();
        private set => SetValue(value);
    }

    /// <summary>
    /// The credentials data container being composed, when the kind is credentials.
    /// </summary>
    public SerializableCredentialsDataContainer CredentialsBeingMade
    {
        get => GetValue<SerializableCredentialsDataContainer>();
        private set => SetValue(value);
    }

    public ICommand NextCommand { get; }
    public ICommand BackCommand { get; }
    public ICommand AddDataContainerCommand { get; }
    public ICommand FinishCommand { get; }

    /// <summary>
    /// Is the current step valid for proceeding?
    /// </summary>
    public bool CanGoNext()
    {
        // Save has no further step, so Next is off there; steps without a case, such as Kind and
        // LogOnFields, always allow Next.
        switch (CurrentStep)
        {
            case DatabaseWizardStep.Database:
                return !string.IsNullOrWhiteSpace(Database.Name)
                    && !string.IsNullOrWhiteSpace(GroupName);

            case DatabaseWizardStep.Driver:
                return SelectedDriver?.IsSelectable ?? false;

            case DatabaseWizardStep.Connection:
                // A direct container can always proceed here, while a credentials container needs
                // a non-blank DatabaseSegment.
                return IsDirectKind
                    ? true
                    : !string.IsNullOrWhiteSpace(CredentialsBeingMade?.DatabaseSegment);

            case DatabaseWizardStep.Save:
                return false;

            default:
                return true;
        }
    }

    /// <summary>
    /// Advances to the next step.
    /// </summary>
    public void Next()
    {
        switch (CurrentStep)
        {
            case DatabaseWizardStep.Database:
                // Leaving the name step resets all container state and moves to Kind.
                StartDataContainer();
                break;

            case DatabaseWizardStep.Kind:
                // A direct container waits for a driver before it is built; a credentials
                // container is built now and skips the Driver step.
                if (IsDirectKind)
                {
                    CurrentStep = DatabaseWizardStep.Driver;
                }
                else
                {
                    BuildCredentialsDataContainer();
                    CurrentStep = DatabaseWizardStep.Connection;
                }
                break;

            case DatabaseWizardStep.Driver:
                BuildDataContainer();
                CurrentStep = DatabaseWizardStep.Connection;
                break;

            case DatabaseWizardStep.Connection:
                CurrentStep = DatabaseWizardStep.LogOnFields;
                break;

            case DatabaseWizardStep.LogOnFields:
                // The container is committed when leaving LogOnFields; going Back from Save and
                // Next again would find it already cleared; choosing the driver or kind again takes
                // the added container out first.
                CommitDataContainer();
                CurrentStep = DatabaseWizardStep.Save;
                break;
        }
    }

    /// <summary>
    /// Goes back to the previous step.
    /// </summary>
    public void Back()
    {
        switch (CurrentStep)
        {
            case DatabaseWizardStep.Kind:
                CurrentStep = DatabaseWizardStep.Database;
                break;

            case DatabaseWizardStep.Driver:
                CurrentStep = DatabaseWizardStep.Kind;
                break;

            case DatabaseWizardStep.Connection:
                // Back follows the path Next took, because a credentials container never visited
                // Driver.
                CurrentStep = IsDirectKind
                    ? DatabaseWizardStep.Driver
                    : DatabaseWizardStep.Kind;
                break;

            case DatabaseWizardStep.LogOnFields:
                CurrentStep = DatabaseWizardStep.Connection;
                break;

            case DatabaseWizardStep.Save:
                CurrentStep = DatabaseWizardStep.LogOnFields;
                break;
        }
    }

    /// <summary>
    /// Starts an extra data container on this database by choosing its kind.
    /// </summary>
    public void StartDataContainer()
    {
        // Both the field and the property are cleared, so a later build does not remove the
        // previously committed container from Database. An uncommitted container is simply
        // dropped, since it was never added.
        dataContainerBeingMade = null;
        DataContainerBeingMade = null;
        CredentialsBeingMade = null;
        ConnectionForm = null;
        SelectedDriver = null;
        CurrentStep = DatabaseWizardStep.Kind;
    }

    /// <summary>
    /// Starts composing a data container for the selected driver.
    /// </summary>
    private void BuildDataContainer()
    {
        // A container that was already committed (property still set, field cleared) is taken out
        // before the new one is made, so choosing the driver again replaces it instead of adding a
        // second copy.
        if (DataContainerBeingMade != null)
        {
            Database.DataContainers.Remove(DataContainerBeingMade);
        }

        // The order is computed after the removal. With no containers it is 10 and the alias gets
        // no suffix; with one committed container it is 20 and the alias gets the suffix 2 (20 /
        // 10).
        int order = (Database.DataContainers.Count + 1) * 10;

        SerializableDataContainer dataContainer = new SerializableDataContainer
        {
            Order = order,
            ProviderName = SelectedDriver?.Name,
            Alias = DriverChoiceViewModel.ShortName(Owner, ExecutionOptions, SelectedDriver?.Name)
                    + (order > 10 ? (order / 10).ToString(CultureInfo.InvariantCulture) : string.Empty)
        };

        dataContainerBeingMade = dataContainer;
        DataContainerBeingMade = dataContainer;
        CredentialsBeingMade = null;

        // The connection manager is null when DataContext.Current is null and is passed to the
        // form as it is.
        IProviderManager providerManager = DataContext.Current?.GetConnectionManager(
            Owner,
            ExecutionOptions);

        ConnectionForm = new ConnectionFormViewModel(
            Owner,
            ExecutionOptions,
            providerManager,
            dataContainer);
    }

    /// <summary>
    /// Starts composing a data container which refers to database credentials.
    /// </summary>
    private void BuildCredentialsDataContainer()
    {
        // Same replacement rule as in BuildDataContainer: a committed container from an earlier
        // pass is taken out first.
        if (DataContainerBeingMade != null)
        {
            Database.DataContainers.Remove(DataContainerBeingMade);
        }

        // Same numbering as for driver containers: 10 for the first, 20 for the second, and so on.
        int order = (Database.DataContainers.Count + 1) * 10;

        SerializableCredentialsDataContainer credentials = new SerializableCredentialsDataContainer(
            Owner,
            ExecutionOptions)
        {
            Order = order,
            DataContainerList = "*"
        };

        dataContainerBeingMade = credentials;
        DataContainerBeingMade = credentials;
        CredentialsBeingMade = credentials;
        // A credentials container has no connection form, so any form from an earlier driver
        // choice is dropped.
        ConnectionForm = null;
    }

    /// <summary>
    /// Adds the composed data container to the database.
    /// </summary>
    private void CommitDataContainer()
    {
        if (dataContainerBeingMade == null)
            return;

        Database.DataContainers.Add(dataContainerBeingMade);
        dataContainerBeingMade = null;
    }

    private void Finish()
    {
        try
        {
            // The target file is read fresh just before saving. The wizard closes with true only
            // after both the load and the save succeed; an exception goes to the error helper and
            // Close is not reached. A null GroupName is saved as an empty group name.
            SettingsFileSnapshot snapshot = service.LoadFile(
                Owner,
                ExecutionOptions,
                TargetFileNamePath);

            service.SaveDatabase(
                Owner,
                ExecutionOptions,
                snapshot,
                GroupName ?? string.Empty,
                Database);

            Close(true);
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e);
        }
    }

    private static List<DriverChoiceViewModel> LoadDriverChoices(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IDatabaseEditorHost host)
    {
        // Icons are created through the host only when one is given; without a host the loader
        // receives a null icon factory.
        return DriverChoiceViewModel.Load(
            owner,
            executionOptions,
            host == null ? null : new Func<string, object>(host.CreateIcon));
    }

    /// <summary>
    /// Filters the visible driver list by the search text.
    /// </summary>
    private void ApplyDriverSearch()
    {
        // Drivers is rebuilt in allDrivers order. A null or blank search shows every driver;
        // otherwise the label must contain the text ignoring case, so 'ab' keeps a label 'XABY'.
        // SelectedDriver is left as it is, even when its driver is filtered out.
        string search = DriverSearchText;

        Drivers.Clear();

        foreach (DriverChoiceViewModel driver in allDrivers)
        {
            if (search == null
                || string.IsNullOrWhiteSpace(search)
                || driver.Label.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Drivers.Add(driver);
            }
        }
    }
}
