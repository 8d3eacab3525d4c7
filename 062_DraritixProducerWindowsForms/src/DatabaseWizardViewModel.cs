using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Back end of the wizard that adds a database with its data containers. The steps are
    /// Database (name and product group), Kind (direct driver versus credentials), Driver,
    /// Connection (the driver's own connection form), LogOnFields, then Save.
    ///
    /// Each data container made is added to the database on leaving the LogOnFields step; the
    /// database itself is saved to the user's settings file once, at the end.
    /// </summary>
    public class DatabaseWizardViewModel : ViewModelBase
    {
        public static readonly DependencyProperty CurrentStepProperty = DependencyProperty.Register("CurrentStep", typeof(DatabaseWizardStep), typeof(DatabaseWizardViewModel));
        public static readonly DependencyProperty IsDirectKindProperty = DependencyProperty.Register("IsDirectKind", typeof(bool), typeof(DatabaseWizardViewModel), new PropertyMetadata(true));
        public static readonly DependencyProperty SelectedDriverProperty = DependencyProperty.Register("SelectedDriver", typeof(DriverChoiceViewModel), typeof(DatabaseWizardViewModel));
        public static readonly DependencyProperty DriverSearchTextProperty = DependencyProperty.Register("DriverSearchText", typeof(string), typeof(DatabaseWizardViewModel), new PropertyMetadata(null, OnDriverSearchTextChanged));
        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register("TitleText", typeof(string), typeof(DatabaseWizardViewModel));
        public static readonly DependencyProperty DataContainerBeingMadeProperty = DependencyProperty.Register("DataContainerBeingMade", typeof(DataContainer), typeof(DatabaseWizardViewModel));
        public static readonly DependencyProperty CredentialsBeingMadeProperty = DependencyProperty.Register("CredentialsBeingMade", typeof(SerializableCredentialsDataContainer), typeof(DatabaseWizardViewModel));
        public static readonly DependencyProperty ConnectionFormProperty = DependencyProperty.Register("ConnectionForm", typeof(ConnectionFormViewModel), typeof(DatabaseWizardViewModel));
        private readonly SettingsFileService _settingsService;
        // All drivers, which the search filter reads from.
        private readonly List<DriverChoiceViewModel> _allDrivers;
        // The data container being made; added to the database on leaving the LogOnFields step.
        private DataContainer? _dataContainer;
        // The commands whose enabled state is re-evaluated as the flow moves.
        private readonly RelayCommand _nextCommand;
        private readonly RelayCommand _backCommand;
        private readonly RelayCommand _finishCommand;
        // The database being made, saved under its group when the wizard finishes.
        private readonly SerializableDatabase _database;
        private string? _groupName;
        private readonly ObservableCollection<DriverChoiceViewModel> _drivers;
        private string _targetFileNamePath;
        private readonly ICommand _nextPresentationCommand;
        private readonly ICommand _backPresentationCommand;
        private readonly ICommand _addDataContainerPresentationCommand;
        private readonly ICommand _finishPresentationCommand;

        public DatabaseWizardViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName)
            : this(owner, executionOptions, groupName, SettingsFileServiceFactory.Create(owner, executionOptions))
        {
        }

        public DatabaseWizardViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName, SettingsFileService service)
            : base(owner, executionOptions)
        {
            _settingsService = service;

            _database = new SerializableDatabase();
            _database.Id = Guid.NewGuid();
            _database.Manual = true;
            // 500 places a database made here in the sort order; the value is taken as it stands
            // and not derived from other databases.
            _database.SortingOrder = 500;
            GroupName = groupName;

            _drivers = new ObservableCollection<DriverChoiceViewModel>();
            _allDrivers = LoadDrivers(owner, executionOptions);
            foreach (DriverChoiceViewModel driver in _allDrivers)
            {
                Drivers.Add(driver);
            }

            // The save target is fixed when the wizard opens; it is the user's settings file, not
            // whatever file was open elsewhere.
            _targetFileNamePath = _settingsService.GetUserSettingsFileNamePath(owner, executionOptions);

            _nextCommand = new RelayCommand(NextPresentation, CanNextPresentation);
            _backCommand = new RelayCommand(BackPresentation, CanBackPresentation);
            _finishCommand = new RelayCommand(AddDatabasePresentation, CanAddDatabasePresentation);
            _nextPresentationCommand = _nextCommand;
            _backPresentationCommand = _backCommand;
            _finishPresentationCommand = _finishCommand;
            // No can-execute check: starting another data container is allowed from any step.
            _addDataContainerPresentationCommand = new RelayCommand(StartDataContainerPresentation, null);

            // The step is still its default here, and the CurrentStep setter only runs on
            // assignment, so the first title is computed by hand.
            TitleText = ComputeTitle();
        }

        /// <summary>
        /// The database being made; the add-database fields are filled into it.
        /// </summary>
        public SerializableDatabase Database
        {
            get { return _database; }
        }

        /// <summary>
        /// The name of the product group the database is added under.
        /// </summary>
        public string? GroupName
        {
            get { return _groupName; }
            // Setting the group does not refresh the commands, so Next on the Database step only
            // re-evaluates when something else calls RefreshCommands, such as the window's
            // text-changed handler.
            set { _groupName = value; }
        }

        /// <summary>
        /// The producer's driver list, filtered by the search box when it is used. A driver the
        /// licence does not allow stays listed with a note.
        /// </summary>
        public ObservableCollection<DriverChoiceViewModel> Drivers
        {
            get { return _drivers; }
        }

        /// <summary>
        /// The settings file the database is saved to, the user's settings file.
        /// </summary>
        public string? TargetFileNamePath
        {
            get { return _targetFileNamePath; }
            private set { _targetFileNamePath = value; }
        }

        /// <summary>
        /// Where the flow is.
        /// </summary>
        public DatabaseWizardStep CurrentStep
        {
            get { return GetValue<DatabaseWizardStep>(CurrentStepProperty); }
            set
            {
                SetValue(CurrentStepProperty, value);

                // Every step change re-evaluates Next, Back and Finish, because each one's enabled
                // state depends on the step.
                RefreshCommands();
                TitleText = ComputeTitle();
            }
        }

        /// <summary>
        /// The wizard's title text, following the step.
        /// </summary>
        public string? TitleText
        {
            get { return GetValue<string>(TitleTextProperty); }
            private set { SetValue(TitleTextProperty, value); }
        }

        private string ComputeTitle()
        {
            // The Database and Save steps are about the database as a whole; the steps in between
            // are about one data container, so they name the database.
            if (CurrentStep == DatabaseWizardStep.Database || CurrentStep == DatabaseWizardStep.Save)
            {
                return DatabaseEditorTexts.WizardTitle;
            }

            return StringifyFormat.FormatSafe(
                TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_wizard_add_dc_par1", "Add Data Container to {0}"),
                string.IsNullOrWhiteSpace(Database.Name) ? DatabaseEditorTexts.WizardTitle : Database.Name
            );
        }

        /// <summary>
        /// Whether the data container being made is a direct driver one rather than a
        /// credentials one.
        /// </summary>
        public bool IsDirectKind
        {
            get { return GetValue<bool>(IsDirectKindProperty); }
            set
            {
                // Switching kind does not clear a container already made. Next on the Kind step
                // builds a fresh one for whichever kind is chosen.
                SetValue(IsDirectKindProperty, value);
            }
        }

        public bool IsCredentialsKind
        {
            get { return !IsDirectKind; }
            set { IsDirectKind = !value; }
        }

        public DriverChoiceViewModel? SelectedDriver
        {
            get { return GetValue<DriverChoiceViewModel>(SelectedDriverProperty); }
            set { SetValue(SelectedDriverProperty, value); }
        }

        public string? DriverSearchText
        {
            get { return GetValue<string>(DriverSearchTextProperty); }
            set { SetValue(DriverSearchTextProperty, value); }
        }

        /// <summary>
        /// The driver's own connection form for the data container being made, null until the
        /// Driver step has run.
        /// </summary>
        public ConnectionFormViewModel? ConnectionForm
        {
            get { return GetValue<ConnectionFormViewModel>(ConnectionFormProperty); }
            set { SetValue(ConnectionFormProperty, value); }
        }

        /// <summary>
        /// The data container being made.
        /// </summary>
        public DataContainer? DataContainerBeingMade
        {
            get { return GetValue<DataContainer>(DataContainerBeingMadeProperty); }
            private set { SetValue(DataContainerBeingMadeProperty, value); }
        }

        /// <summary>
        /// The credentials data container being made, null on the direct flow.
        /// </summary>
        public SerializableCredentialsDataContainer? CredentialsBeingMade
        {
            get { return GetValue<SerializableCredentialsDataContainer>(CredentialsBeingMadeProperty); }
            private set { SetValue(CredentialsBeingMadeProperty, value); }
        }

        /// <summary>
        /// Moves to the next page.
        /// </summary>
        public ICommand NextCommand
        {
            get { return _nextPresentationCommand; }
        }

        /// <summary>
        /// Moves to the page before it.
        /// </summary>
        public ICommand BackCommand
        {
            get { return _backPresentationCommand; }
        }

        /// <summary>
        /// Starts over with another data container.
        /// </summary>
        public ICommand AddDataContainerCommand
        {
            get { return _addDataContainerPresentationCommand; }
        }

        /// <summary>
        /// Saves the database and its data containers to the settings file and closes the window.
        /// </summary>
        public ICommand FinishCommand
        {
            get { return _finishPresentationCommand; }
        }

        public new void RefreshCommands()
        {
            _nextCommand.UpdateCanExecuteState();
            _backCommand.UpdateCanExecuteState();
            _finishCommand.UpdateCanExecuteState();
        }

        public bool CanGoNext()
        {
            switch (CurrentStep)
            {
                case DatabaseWizardStep.Database:
                    return !string.IsNullOrWhiteSpace(Database.Name)
                        && !string.IsNullOrWhiteSpace(GroupName);

                case DatabaseWizardStep.Driver:
                    // Only a licensed driver can be taken forward. An unlicensed one can be
                    // selected but leaves Next disabled, and so does no selection at all.
                    return SelectedDriver?.IsLicensed == true;

                case DatabaseWizardStep.Connection:
                    // A credentials container cannot leave the Connection step without a database
                    // segment. A direct one relies on the driver's own form.
                    return IsDirectKind
                        || !string.IsNullOrWhiteSpace(CredentialsBeingMade?.DatabaseSegment);

                case DatabaseWizardStep.Save:
                    // Save is the last step; leaving it goes through FinishCommand, not Next.
                    return false;

                default:
                    // Kind and LogOnFields have nothing to check before moving on.
                    return true;
            }
        }

        public void Next()
        {
            switch (CurrentStep)
            {
                case DatabaseWizardStep.Database:
                    // StartDataContainer also moves the flow to Kind, so no step is set here.
                    StartDataContainer();
                    break;

                case DatabaseWizardStep.Kind:
                    if (IsDirectKind)
                    {
                        CurrentStep = DatabaseWizardStep.Driver;
                    }
                    else
                    {
                        // The credentials flow skips the Driver step and has no connection form,
                        // which is why Back from Connection goes to Kind.
                        MakeCredentialsDataContainer();

                        CurrentStep = DatabaseWizardStep.Connection;
                    }
                    break;

                case DatabaseWizardStep.Driver:
                    // Building the connection form hands the driver the data container being made.
                    SelectDriver();

                    CurrentStep = DatabaseWizardStep.Connection;
                    break;

                case DatabaseWizardStep.Connection:
                    CurrentStep = DatabaseWizardStep.LogOnFields;
                    break;

                case DatabaseWizardStep.LogOnFields:
                    // The container is added before the step changes, so Finish on the Save step
                    // already sees it in the count.
                    AddDataContainerToDatabase();

                    CurrentStep = DatabaseWizardStep.Save;
                    break;
            }
        }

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
                    // Back has to mirror the path Next took: from Connection, the direct flow
                    // returns to Driver and the credentials flow to Kind.
                    CurrentStep = IsDirectKind
                        ? DatabaseWizardStep.Driver
                        : DatabaseWizardStep.Kind;
                    break;

                case DatabaseWizardStep.LogOnFields:
                    CurrentStep = DatabaseWizardStep.Connection;
                    break;

                case DatabaseWizardStep.Save:
                    // Going back from Save does not take the added container out of the database.
                    // Moving forward again finds _dataContainer null and adds nothing twice.
                    CurrentStep = DatabaseWizardStep.LogOnFields;
                    break;
            }
        }

        // Starts a data container being made from scratch.
        public void StartDataContainer()
        {
            // All state for the previous container is cleared so none of its driver, form or
            // credentials carries over; containers already added stay in the database.
            _dataContainer = null;
            DataContainerBeingMade = null;
            CredentialsBeingMade = null;
            ConnectionForm = null;
            SelectedDriver = null;

            CurrentStep = DatabaseWizardStep.Kind;
        }

        // Sets up a data container for the chosen driver, with a sort order of ten times the number
        // it will have in the list, and builds the driver's own connection form on it.
        private void SelectDriver()
        {
            // With two containers already added, this gives (2 + 1) * 10 = 30. Going Back and
            // choosing again rebuilds the container with the same order, since one already added
            // for this pass is taken out first.
            if (DataContainerBeingMade != null)
            {
                Database.DataContainers.Remove(DataContainerBeingMade);
            }

            int order = (Database.DataContainers.Count + 1) * 10;

            SerializableDataContainer container = new SerializableDataContainer();
            container.Order = order;
            container.ProviderName = SelectedDriver?.Name;
            // From the second data container on, the alias carries its number.
            container.Alias = DatabaseEditorViewModel.DefaultPrefixFor(Owner, ExecutionOptions, SelectedDriver?.Name) + (order > 10 ? (order / 10).ToString(CultureInfo.InvariantCulture) : string.Empty);

            _dataContainer = container;
            DataContainerBeingMade = container;
            // Clearing this keeps a credentials container left over from an earlier choice of kind
            // out of view.
            CredentialsBeingMade = null;

            var connectionManager = DataContext.Current?.GetConnectionManager(Owner, ExecutionOptions);

            ConnectionForm = new ConnectionFormViewModel(Owner, ExecutionOptions, connectionManager, container);
        }

        // Sets up a credentials data container, covering all data containers, with a sort order of
        // ten times the number it will have in the list. It has no connection form.
        private void MakeCredentialsDataContainer()
        {
            if (DataContainerBeingMade != null)
            {
                Database.DataContainers.Remove(DataContainerBeingMade);
            }

            int order = (Database.DataContainers.Count + 1) * 10;

            var credentials = new SerializableCredentialsDataContainer(Owner, ExecutionOptions);
            credentials.Order = order;
            // "*" makes the credentials apply to every data container of the database.
            credentials.DataContainerList = "*";

            _dataContainer = credentials;
            DataContainerBeingMade = credentials;
            CredentialsBeingMade = credentials;
            ConnectionForm = null;
        }

        // Adds the data container being made to the database, once.
        private void AddDataContainerToDatabase()
        {
            // Null after a container has been added or after a fresh start, so a repeated pass
            // through LogOnFields adds nothing.
            if (_dataContainer == null)
            {
                return;
            }

            Database.DataContainers.Add(_dataContainer);
            _dataContainer = null;
        }

        private void NextPresentation(object parameter) => Next();

        private bool CanNextPresentation(object parameter) => CanGoNext();

        private void BackPresentation(object parameter) => Back();

        private bool CanBackPresentation(object parameter) => CurrentStep != DatabaseWizardStep.Database;

        private void StartDataContainerPresentation(object parameter) => StartDataContainer();

        /// <summary>
        /// Finish is only offered once at least one container has been added, so a database is
        /// never saved empty.
        /// </summary>
        private bool CanAddDatabasePresentation(object parameter) => Database.DataContainers.Count > 0;

        private void AddDatabasePresentation(object parameter) => AddDatabasePresentation();

        // Writes the database and the data container(s) made here into the user's settings file
        // and closes the window.
        private void AddDatabasePresentation()
        {
            try
            {
                // The file is loaded fresh at save time, so changes written to it since the wizard
                // opened are kept.
                SettingsFileSnapshot snapshot = _settingsService.LoadFile(Owner, ExecutionOptions, TargetFileNamePath);

                // An empty group name is passed on as is when none is set. The Database step's
                // check normally rules this out.
                _settingsService.SaveDatabase(Owner, ExecutionOptions, snapshot, GroupName ?? string.Empty, Database);

                Close(true);
            }

            catch (Exception exception)
            {
                // On failure the window stays open with everything entered, so the user can try
                // again.
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exception, false, null, true);
            }
        }

        // Lists the producer's drivers from the connection manager, licensed ones first. The
        // licence of each is resolved per driver; an unlicensed driver stays listed with a note.
        internal static List<DriverChoiceViewModel> LoadDrivers(GlobalState owner, ExecutionOptions executionOptions)
        {
            List<DriverChoiceViewModel> result = new List<DriverChoiceViewModel>(64);

            // This is timed only for the trace message below.
            DateTime started = DateTime.UtcNow;

            try
            {
                ConnectionManager? connectionManager = DataContext.Current?.GetConnectionManager(owner, executionOptions);

                if (connectionManager == null)
                {
                    // Without a connection manager the list is empty and no driver can be chosen,
                    // so the Driver step blocks Next.
                    return result;
                }

                foreach (IDataProvider provider in connectionManager.GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions))
                {
                    // Service providers are not offered as a driver.
                    if (provider is GenericProvider genericProvider && genericProvider.IsServiceProvider)
                    {
                        continue;
                    }

                    // A provider with no known licence setting counts as allowed.
                    bool isLicensed = KnownProviders.GetPropertyIsAllowed(owner, executionOptions, provider.Name) ?? true;

                    ImageSource? icon = string.IsNullOrEmpty(provider.IconResourceName16)
                        ? null
                        : (ImageSource?)UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/{provider.IconResourceName16}");

                    result.Add(new DriverChoiceViewModel(
                        provider.Name,
                        provider.Name,
                        icon,
                        isLicensed,
                        isLicensed ? null : TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_driver_unlicensed", "Not in your licence")
                    ));
                }
            }

            catch (Exception exception)
            {
                // A failure partway through keeps the drivers already listed. The count and order
                // below still apply to them.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The drivers could not be listed: " + exception.Message,
                    "itgendbw001",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Error,
                    null,
                    null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, null,
                    null,
                    exception.GetNoExecutionOptionsHandlerId()
                );
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                string.Format("Listed {0} driver(s) for the wizard in {1:N0} ms.", result.Count, (DateTime.UtcNow - started).TotalMilliseconds),
                "itgendbw003",
                null,
                null,
                null,
                result.Count,
                LoggingLevel.Info
            );

            // true sorts before false when descending, so licensed drivers come first, each group
            // in case-insensitive label order.
            return result
                .OrderByDescending(v => v.IsLicensed)
                .ThenBy(x => x.Label, StringComparer.OrdinalIgnoreCase)
                .ToList<DriverChoiceViewModel>();
        }

        private static void OnDriverSearchTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DatabaseWizardViewModel viewModel)
            {
                // The filter runs on every change of the search text, since this is a dependency
                // property callback.
                viewModel.ApplyDriverSearchFilter();
            }
        }

        // Shows the drivers whose label the search text occurs in; an empty search text shows all.
        private void ApplyDriverSearchFilter()
        {
            string? searchText = DriverSearchText;

            // The bound collection is refilled in place rather than replaced, so the view stays
            // bound to the same instance.
            Drivers.Clear();

            foreach (DriverChoiceViewModel driver in _allDrivers)
            {
                // The order of _allDrivers is kept, so licensed drivers stay on top while
                // filtering.
                if (string.IsNullOrWhiteSpace(searchText) || driver.Label.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    Drivers.Add(driver);
                }
            }
        }
    }
}
