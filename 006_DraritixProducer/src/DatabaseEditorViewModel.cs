using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// The view model of the database editor. It works on a clone of the database and writes every plain save through the SettingsFileService.
    /// </summary>
    public class DatabaseEditorViewModel : AsyncNotifyViewModel
    {
        private readonly SettingsFileService service;
        private readonly IDatabaseEditorHost host;

        private readonly RelayCommand addDataContainerCommand;
        private readonly RelayCommand removeDataContainerCommand;
        private readonly RelayCommand moveUpCommand;
        private readonly RelayCommand moveDownCommand;
        private readonly RelayCommand testDataCacheCommand;
        private readonly RelayCommand testDataDictionaryCommand;
        private readonly RelayCommand moreAttributesCommand;
        private readonly RelayCommand buildDataCacheConnectionCommand;
        private readonly RelayCommand buildDataDictionaryConnectionCommand;

        /// <summary>
        /// The file the database is written to, as loaded when the form opens; the save writes on the basis of this snapshot.
        /// </summary>
        private readonly SettingsFileSnapshot snapshot;

        /// <summary>
        /// The group the edited copy belongs to.
        /// </summary>
        private readonly string groupName;

        /// <summary>
        /// The name the database had when opened; the save renames the reference when the name changed.
        /// </summary>
        private readonly string originalName;

        /// <summary>
        /// Whether opening the database implied an adoption into the user-settings file.
        /// </summary>
        private readonly bool isAdoption;

        /// <summary>
        /// The fingerprint of the database when it was opened.
        /// </summary>
        private readonly string originalFingerprint;

        /// <summary>
        /// A copy through JSON of the database as opened, offered to the save as its reference.
        /// </summary>
        private readonly SerializableDatabase reference;

        /// <summary>
        /// A clone of the database as opened, identifier included, against which the intended changes are measured.
        /// </summary>
        private readonly SerializableDatabase baseline;

        /// <summary>
        /// The keywords changed per data container since opening the form, recorded before the nodes are rebuilt. The connection form itself
        /// cannot serve as it is rebuilt with the nodes.
        /// </summary>
        private readonly Dictionary<DataContainer, HashSet<string>> keywordsChanged = new();
        /// <summary>
        /// The data containers whose connection string was edited as text at some point since opening the form, recorded before the nodes are rebuilt
        /// as the mode set of the active form is lost.
        /// </summary>
        private readonly HashSet<DataContainer> editedAsText = new();

        /// <summary>
        /// The constructor for UI usage.
        /// </summary>
        /// <param name="owner">The overall global shared state.</param>
        /// <param name="executionOptions">The global execution options.</param>
        /// <param name="groupName">The group the database belongs to.</param>
        /// <param name="database">The database as loaded from the definition.</param>
        /// <param name="sourceFileNamePath">The file the database was read from.</param>
        /// <param name="host">The host offering the UI elements.</param>
        public DatabaseEditorViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string groupName,
            SerializableDatabase database,
            string sourceFileNamePath,
            IDatabaseEditorHost host = null)
            : this(
                owner,
                executionOptions,
                groupName,
                database,
                sourceFileNamePath,
                SettingsFileServiceFactory.Create(owner, executionOptions),
                host)
        {
        }

        /// <summary>
        /// The constructor offering the service explicitly, for usage without dependency injection.
        /// </summary>
        /// <param name="owner">The overall global shared state.</param>
        /// <param name="executionOptions">The global execution options.</param>
        /// <param name="groupName">The group the database belongs to.</param>
        /// <param name="database">The database as loaded from the definition.</param>
        /// <param name="sourceFileNamePath">The file the database was read from.</param>
        /// <param name="service">The settings file service.</param>
        /// <param name="host">The host offering the UI elements.</param>
        public DatabaseEditorViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string groupName,
            SerializableDatabase database,
            string sourceFileNamePath,
            SettingsFileService service,
            IDatabaseEditorHost host = null)

            : base(owner, executionOptions)
        {
            if (database == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendle002", "Missing database.");
            }

            this.groupName = groupName;
            this.service = service;
            this.host = host;

            string userSettingsFileNamePath =
                this.service.GetUserSettingsFileNamePath(owner, executionOptions);

            // An empty path is treated like a missing one, so both lead to an adoption.
            string sourceFileName =
                sourceFileNamePath is null || sourceFileNamePath.Length == 0
                    ? null
                    : sourceFileNamePath;

            bool isDiscoveryFile =
                sourceFileName is not null
                &&
                SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(sourceFileName));

            // A discovery file never counts as writable here, even when the settings service lists
            // it as writable.
            bool isWritableAlready =
                !isDiscoveryFile
                &&
                sourceFileName is not null
                    &&
                    IsWritable(owner, executionOptions, sourceFileName);

            // An adoption happens when there is no source file, the source is a discovery file, or
            // the source is not a writable settings file. In every such case the database is
            // written into the user-settings file instead of where it came from.
            isAdoption =
                sourceFileName is null
                ||
                isDiscoveryFile
                ||
                !isWritableAlready;

            // When there is no adoption, the source file is known to be non-null, so the fallback
            // to the user-settings file only covers the adoption case.
            string targetFileNamePath =
                (isAdoption  ? userSettingsFileNamePath : (sourceFileName ?? userSettingsFileNamePath));

            // This snapshot of the target file is what Save writes against. It is taken once, when
            // the form opens.
            snapshot = this.service.LoadFile(owner, executionOptions, targetFileNamePath);

            // Explicit identifiers are only ensured in a file the database already lives in. An
            // adopted database has no entry yet in the target file.
            if (!isAdoption)
            {
                SerializableDatabaseGroup currentGroup =
                    snapshot.Model.DatabaseGroups
                        .FirstOrDefault(
                            x =>
                                string.Equals(
                                    x.Name,
                                    groupName,
                                    StringComparison.OrdinalIgnoreCase));

                SerializableDatabase currentDatabase = currentGroup?.Databases
                    .FirstOrDefault(
                        x =>
                            string.Equals(
                                x.Name,
                                database.Name,
                                StringComparison.OrdinalIgnoreCase));

                if (currentDatabase is not null)
                {
                    // Ensuring the ids may write the file. The snapshot is then replaced by the
                    // written one, so a later save starts from the file as it now is and not from
                    // the stale load.
                    SaveOutcome idOutcome = this.service.EnsureExplicitIds(owner, executionOptions, snapshot, currentDatabase);

                    if (idOutcome is not null)
                    {
                        snapshot                     = idOutcome.Snapshot;
                        IdentifierWasWritten         = true;
                    }
                }
            }

            // The editor works only on this clone. The database passed in stays untouched until
            // Save writes the clone back through the service.
            Database = database.Clone(owner, executionOptions);

            // The clone does not carry the identifier over, so it is copied here. Without this,
            // the edited copy would go to the save and the reference rename with a different id
            // than the database that was opened.
            Database.Id = database.Id;

            // The reference goes through JSON and the baseline through Clone. The save gets the
            // JSON copy, while the intended changes are computed against the clone.
            reference =
                DefinitionChanges.CopyThroughJson(owner, executionOptions, database);

            baseline =
                database.Clone(owner, executionOptions);

            // Restore the id that the base cloning does not copy.

            baseline.Id =
                database.Id;

            // The fingerprint is taken after the id is restored, so HasChanges compares like with
            // like.
            originalFingerprint = Database.GetFingerprint(owner, executionOptions);
            originalName = Database.Name;
            TargetFileNamePath = targetFileNamePath;

            IsReadOnly = false;

            Nodes = new AsyncObservableCollection<DatabaseEditorNodeViewModel>();

            addDataContainerCommand = new RelayCommand(_ => AddDataContainer(), _ => !IsReadOnly);
            removeDataContainerCommand =
                new RelayCommand(_ => RemoveDataContainer(), _ => CanRemoveDataContainer());
            moveUpCommand = new RelayCommand(_ => MoveDataContainer(-1), _ => CanMoveDataContainer(-1));
            moveDownCommand = new RelayCommand(_ => MoveDataContainer(1), _ => CanMoveDataContainer(1));
            moreAttributesCommand =
                new RelayCommand(
                    _ => ChooseMoreAttributes(_ as DataContainerNodeViewModel),
                    _ => CanChooseMoreAttributes());
            buildDataCacheConnectionCommand =
                new RelayCommand(_ => BuildDataCacheConnection(), _ => !IsReadOnly);
            buildDataDictionaryConnectionCommand =
                new RelayCommand(_ => BuildDataDictionaryConnection(), _ => !IsReadOnly);

            testDataCacheCommand =
                new RelayCommand(
                    _ => TestSideConnection("DataCache", Database.DataCacheConnectionString, DatabaseEditorTexts.DataCacheConnectionString),
                    _ => !string.IsNullOrEmpty(Database.DataCacheConnectionString));

            testDataDictionaryCommand =
                new RelayCommand(
                    _ => TestSideConnection("DataDictionary", Database.DataDictionaryConnectionString, DatabaseEditorTexts.DataDictionaryConnectionString),
                    _ => !string.IsNullOrEmpty(Database.DataDictionaryConnectionString));

            // The connection strings are bound straight to text boxes, so the test commands must
            // re-evaluate on every property change of the clone.
            Database.PropertyChanged += Database_PropertyChanged;

            AddDataContainerCommand = addDataContainerCommand;
            RemoveDataContainerCommand = removeDataContainerCommand;
            MoveUpCommand = moveUpCommand;
            MoveDownCommand = moveDownCommand;
            TestDataCacheCommand = testDataCacheCommand;
            TestDataDictionaryCommand = testDataDictionaryCommand;
            MoreAttributesCommand = moreAttributesCommand;
            BuildDataCacheConnectionCommand = buildDataCacheConnectionCommand;
            BuildDataDictionaryConnectionCommand = buildDataDictionaryConnectionCommand;

            SaveCommand = new RelayCommand(_ => Save(), _ => !IsReadOnly);
            TestCommand = new RelayCommand(_ => Test(), _ => true);
            // Deletion is offered only when the database already lives in the target file. An
            // adopted database has no entry there to delete.
            DeleteCommand = new RelayCommand(_ => Delete(), _ => !isAdoption);
            EditAsTextCommand = new RelayCommand(_ => ToggleEditAsText(), _ => true);
            CancelEditAsTextCommand = new RelayCommand(_ => CancelEditAsText(), _ => true);

            // The nodes are built last, after the commands exist, because BuildNodes sets
            // SelectedNode and that refreshes the commands.
            BuildNodes(owner, executionOptions);
        }

        /// <summary>
        /// Reevaluates the test connection commands, as the connection strings are edited directly in a text box.
        /// </summary>
        private void Database_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            testDataCacheCommand.UpdateCanExecuteState();
            testDataDictionaryCommand.UpdateCanExecuteState();
        }

        /// <summary>
        /// The database being edited; a clone of the original.
        /// </summary>
        public SerializableDatabase Database { get; }
        /// <summary>
        /// The objects shown in the left pane.
        /// </summary>
        public AsyncObservableCollection<DatabaseEditorNodeViewModel> Nodes { get; }

        /// <summary>
        /// The selected node, driving the right pane.
        /// </summary>
        public DatabaseEditorNodeViewModel SelectedNode
        {
            get => GetValue<DatabaseEditorNodeViewModel>();
            set => SetValue(value);
        }

        /// <summary>
        /// Whether the database cannot be written.
        /// </summary>
        public bool IsReadOnly
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// The text describing the changed members.
        /// </summary>
        public string ChangedMembersText
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
        {
            // The add, remove, move and attribute commands depend on the selected node, so a
            // selection change re-evaluates them.
            if (propertyName == nameof(SelectedNode))
            {
                RefreshCommands();
            }
        }

        /// <summary>
        /// The writable file the database is written to, also when the database came from another file.
        /// </summary>
        public string TargetFileNamePath { get; }

        /// <summary>
        /// Whether opening the database wrote explicit identifiers in an existing file.
        /// </summary>
        public bool IdentifierWasWritten { get; }
        /// <summary>
        /// Whether opening the database implies an adoption into the user-settings file.
        /// </summary>
        public bool IsAdoption => isAdoption;

        /// <summary>
        /// The title of the editor window.
        /// </summary>
        public string TitleText => DataContext.Current.Translations.fenladex_dde_editor_title_par2.FormatSafe(groupName, Database.Name);

        /// <summary>
        /// The line telling where the database is written.
        /// </summary>
        public string FileLineText
        {
            get
            {
                string sectionText =
                    service.IsUserSettingsFile(
                        Owner,
                        ExecutionOptions,
                        TargetFileNamePath)
                        ? DataContext.Current.Translations.fenladex_dde_your_file
                        : DataContext.Current.Translations.fenladex_dde_from_elsewhere;

                return DataContext.Current.Translations.fenladex_dde_file_line_par4.FormatSafe(
                    TargetFileNamePath,
                    sectionText,
                    snapshot.LastWriteTimeUtc?.ToString("yyyy-MM-dd HH:mm:ss")
                    ?? DataContext.Current.Translations.fenladex_dde_never,
                    Database.Id);
            }
        }

        /// <summary>
        /// The adoption text for the databases that are added to the user-settings file, null otherwise.
        /// </summary>
        public string AdoptionText =>
            !isAdoption
                ? null
                : string.Join(
                    " ",
                    [
                        DataContext.Current.Translations.fenladex_dde_adoption,
                        DataContext.Current.Translations.fenladex_dde_adoption_save
                    ]);

        /// <summary>
        /// The command to save the database.
        /// </summary>
        public ICommand SaveCommand { get; }

        /// <summary>
        /// The command to test the database for all selected tables.
        /// </summary>
        public ICommand TestCommand { get; }

        /// <summary>
        /// The command to delete the database from the file holding it.
        /// </summary>
        public ICommand DeleteCommand { get; }

        /// <summary>
        /// The command to edit the connection string of the selected data container as text.
        /// </summary>
        public ICommand EditAsTextCommand { get; }

        /// <summary>
        /// The command to leave the text editing of the connection string of the selected data container.
        /// </summary>
        public ICommand CancelEditAsTextCommand { get; }

        /// <summary>
        /// The command to open the attribute chooser of the connection string of the selected data container.
        /// </summary>
        public ICommand MoreAttributesCommand { get; }

        /// <summary>
        /// The command to open the connection string builder of the DataCache connection string.
        /// </summary>
        public ICommand BuildDataCacheConnectionCommand { get; }

        /// <summary>
        /// The command to open the connection string builder of the DataDictionary connection string.
        /// </summary>
        public ICommand BuildDataDictionaryConnectionCommand { get; }

        /// <summary>
        /// The command to add a data container.
        /// </summary>
        public ICommand AddDataContainerCommand { get; }

        /// <summary>
        /// The command to remove the selected data container.
        /// </summary>
        public ICommand RemoveDataContainerCommand { get; }

        /// <summary>
        /// The command to move the selected data container up.
        /// </summary>
        public ICommand MoveUpCommand { get; }

        /// <summary>
        /// The command to move the selected data container down.
        /// </summary>
        public ICommand MoveDownCommand { get; }

        /// <summary>
        /// The command to test the DataCache connection string.
        /// </summary>
        public ICommand TestDataCacheCommand { get; }

        /// <summary>
        /// The command to test the DataDictionary connection string.
        /// </summary>
        public ICommand TestDataDictionaryCommand { get; }

        /// <summary>
        /// The window helper for opening the test during editing. Offered by the presentation layer after construction.
        /// </summary>
        public IDatabaseDefinitionHelper WindowHelper { get; set; }

        /// <summary>
        /// Opens the driver chooser. Offered by the window layer.
        /// </summary>
        public Func<DriverChooserViewModel, bool?> ShowDriverChooser { get; set; }

        /// <summary>
        /// Opens the attribute chooser. Offered by the window layer.
        /// </summary>
        public Func<ProviderAttributeChooserViewModel, bool?> ShowAttributeChooser { get; set; }

        /// <summary>
        /// Opens the connection string builder. Offered by the window layer.
        /// </summary>
        public Func<ConnectionStringBuilderViewModel, bool?> ShowConnectionStringBuilder { get; set; }

        /// <summary>
        /// Tests the connection described by a side connection string, reporting the outcome.
        /// </summary>
        /// <param name="knownProviderName">The driver per the settings file, for providers which determine their own driver from the connection string.</param>
        /// <param name="connectionString">The connection string of the side to test.</param>
        /// <param name="what">What is tested, used in the messages.</param>
        private void TestSideConnection(string knownProviderName, string connectionString, string what)
        {
            IConnectionDataProvider provider = null;

            try
            {
                // An empty connection string returns at once. The command normally prevents this,
                // but the string can change between evaluation and execution.
                if (connectionString is null || connectionString.Length == 0)
                {
                    return;
                }

                ConnectionStringAttributes connectionAttributes =
                    ConnectionString.GetConnectionAttributes(
                        Owner,
                        ExecutionOptions,
                        knownProviderName,
                        null,
                        connectionString,
                        "The editor of a database definition tests this connection string.");

                // The side connection string must name its driver in a "provider" attribute.
                // Without one there is nothing to instantiate, so the test is refused with a hint.
                if (!connectionAttributes.TryGetValue("provider", out object providerValue)
                    || providerValue is not string providerName || string.IsNullOrEmpty(providerName))
                {
                    throw new ValidationException(
                        Owner,
                        ExecutionOptions,
                        "itgendle007",
                        DataContext.Current.Translations.fenladex_dde_side_no_driver_par1.FormatSafe(what),
                        DataContext.Current.Translations.fenladex_dde_side_no_driver_hint);
                }

                connectionAttributes.Remove("provider");

                // The inner connection string is what the provider actually opens. A missing or
                // empty one is refused before any provider is created.
                if (!connectionAttributes.TryGetValue("connectionString", out object innerConnectionStringValue)
                    || innerConnectionStringValue is not string innerConnectionString || string.IsNullOrEmpty(innerConnectionString))
                {
                    throw new ValidationException(
                        Owner,
                        ExecutionOptions,
                        "itgendle008",
                        DataContext.Current.Translations.fenladex_dde_side_no_cs_par1.FormatSafe(what),
                        DataContext.Current.Translations.fenladex_dde_side_no_cs_hint);
                }

                // This container exists only for the test. It is never added to the edited
                // database, and its order of 0 has no meaning beyond that.
                SerializableDataContainer dataContainer =
                    new(
                        Owner,
                        ExecutionOptions,
                        0,
                        providerName,
                        innerConnectionString,
                        true,
                        false,
                        null, null, Editability.Auto, Editability.Auto, null, null, null, null);

                // A throwaway database with a fresh id wraps the test container, so the provider
                // opens it without touching the edited definition.
                SerializableDatabase database =
                    new()
                    {
                        Id = Guid.NewGuid(),
                        Name = what
                    };

                database.DataContainers.Add(dataContainer);

                provider =
                    DataContext.Current
                        .GetConnectionManager(Owner, ExecutionOptions)
                        .InstantiateProvider(
                            Owner,
                            ExecutionOptions,
                            providerName);

                provider.Open(
                    Owner,
                    ExecutionOptions,
                    default,
                    database,
                    dataContainer,
                    null,
                    null,
                    false,
                    out bool autoCommits);

                GenericUIHelper.ReportMessage(
                    Owner,
                    ExecutionOptions,
                    null,
                    DataContext.Current.Translations.fenladex_dde_side_ok_par1.FormatSafe(what),
                    null,
                    null,
                    MessageType.Information,
                    "itgendle009");
            }
            catch (Exception exc)
            {
                // Any failure, including the validation refusals above, is reported through the
                // general handler and does not leave the editor.
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
            finally
            {
                // Closing has its own try, so a failure to close is only traced and never replaces
                // the outcome already reported.
                try
                {
                    provider?.Close(Owner, ExecutionOptions, null);
                }
                catch (Exception exc)
                {
                    DraritixTrace.WriteLine(
                        Owner,
                        ExecutionOptions,
                        $"The test connection of '{what}' could not be closed: {exc.Message}",
                        "itgendle010",
                        noExecutionOptionsHandlerId: exc.GetNoExecutionOptionsHandlerId());
                }
            }
        }
        /// <summary>
        /// Marks the commands evaluated on the selected node for evaluation again.
        /// </summary>
        public void RefreshCommands()
        {
            addDataContainerCommand.UpdateCanExecuteState();
            removeDataContainerCommand.UpdateCanExecuteState();
            moveUpCommand.UpdateCanExecuteState();
            moveDownCommand.UpdateCanExecuteState();
            moreAttributesCommand.UpdateCanExecuteState();
        }

        /// <summary>
        /// Maintains the commands evaluated per form, as the attribute chooser depends on its text editing state.
        /// </summary>
        private void Form_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the text-editing state matters here, because the attribute chooser is refused
            // while a form is edited as text.
            if (string.Equals(e.PropertyName, "IsEditingAsText", StringComparison.Ordinal))
            {
                moreAttributesCommand.UpdateCanExecuteState();
            }
        }

        /// <summary>
        /// The data containers ordered by their order value, as the list order itself says nothing.
        /// </summary>
        private List<DataContainer> DataContainersInOrder =>
            Database.DataContainers.OrderBy(x => x.Order).ToList();

        /// <summary>
        /// Whether the selected data container may be removed: a data container is selected, the database is writable, and not all data containers are removed, as a
        /// database needs at least one.
        /// </summary>
        private bool CanRemoveDataContainer() =>
            !IsReadOnly
                && SelectedNode is DataContainerNodeViewModel
                && Database.DataContainers.Count > 1;

        /// <summary>
        /// Whether the selected data container may be moved by the direction indicated.
        /// </summary>
        private bool CanMoveDataContainer(int direction)
        {
            if (IsReadOnly || SelectedNode is not DataContainerNodeViewModel node)
            {
                return false;
            }

            List<DataContainer> ordered = DataContainersInOrder;

            int index = ordered.IndexOf(node.DataContainer);

            // The target position must stay within the list. Example: with three containers, the
            // first cannot move up (0 - 1 < 0) and the third cannot move down (2 + 1 = 3).
            return
                index >= 0
                    && index + direction >= 0
                    && index + direction < ordered.Count;
        }

        /// <summary>
        /// Adds a data container to the database, of the driver chosen.
        /// </summary>
        private void AddDataContainer()
        {
            try
            {
                // A new container goes after all existing ones, with a gap of 10. Example: orders
                // 10, 20, 35 give 45; an empty database gives 10.
                int newOrder =
                    Database.DataContainers.Count == 0
                        ? 10
                        : Database.DataContainers.Max(x => x.Order) + 10;

                // The driver of the selected container is offered as the preferred choice. When
                // none is selected, no driver is preferred.
                string driverName = AskForDriver((SelectedNode as DataContainerNodeViewModel)?.DataContainer.ProviderName);

                // A cancelled or unavailable chooser adds nothing.
                if (string.IsNullOrEmpty(driverName))
                {
                    return;
                }

                SerializableDataContainer added =
                    new(
                        Owner,
                        ExecutionOptions,
                        newOrder,
                        driverName,
                        null,
                        false,
                        true,
                        NextAlias(Database, driverName),
                        null, Editability.Auto, Editability.Auto, null, null, null, null);

                Database.DataContainers.Add(added);

                // Rebuilding resets the selection to the database node, so the added container is
                // looked up again and selected.
                BuildNodes(Owner, ExecutionOptions);

                SelectedNode =
                    Nodes.OfType<DataContainerNodeViewModel>()
                        .FirstOrDefault(x => x.DataContainer == added)
                        ?? SelectedNode;
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }

        /// <summary>
        /// Asks for the driver of a data container to add; null when the user cancelled or no driver chooser is offered.
        /// </summary>
        private string AskForDriver(string preferred)
        {
            if (ShowDriverChooser is null)
            {
                return null;
            }

            DriverChooserViewModel chooser = new(Owner, ExecutionOptions, preferred, host);

            ShowDriverChooser(chooser);

            return chooser.ChosenDriverName;
        }

        /// <summary>
        /// An alias for a newly added data container, matching its driver, unused within the database.
        /// </summary>
        private string NextAlias(SerializableDatabase database, string driverName)
        {
            // The alias starts from the short name of the driver.
            string prefix = DriverChoiceViewModel.ShortName(Owner, ExecutionOptions, driverName);

            if (!database.DataContainers.Any(x => string.Equals(x.Alias, prefix, StringComparison.OrdinalIgnoreCase)))
            {
                return prefix;
            }

            // A taken alias is numbered from 2 up. Example: with the prefix "X" and "X" and "X2"
            // taken, the result is "X3".
            for (int index = 2; index < 100; index++)
            {
                string candidate = prefix + index.ToString(CultureInfo.InvariantCulture);

                if (!database.DataContainers.Any(x => string.Equals(x.Alias, candidate, StringComparison.OrdinalIgnoreCase)))
                {
                    return candidate;
                }
            }

            return prefix;
        }

        /// <summary>
        /// Removes the selected data container from the database.
        /// </summary>
        private void RemoveDataContainer()
        {
            try
            {
                if (SelectedNode is not DataContainerNodeViewModel node)
                {
                    return;
                }

                // Removing happens on the clone only. The node list is rebuilt right after, which
                // resets the selection to the database node.
                Database.DataContainers.Remove(node.DataContainer);

                BuildNodes(Owner, ExecutionOptions);
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }

        /// <summary>
        /// Moves the selected data container by swapping its order value with that of its neighbour.
        /// </summary>
        /// <param name="direction">-1 for up, 1 for down.</param>
        private void MoveDataContainer(int direction)
        {
            try
            {
                if (SelectedNode is not DataContainerNodeViewModel node)
                {
                    return;
                }

                List<DataContainer> ordered = DataContainersInOrder;

                int index = ordered.IndexOf(node.DataContainer);

                // The same bounds as CanMoveDataContainer are checked again, as the command may
                // run after the list has changed.
                if (index < 0 || index + direction < 0 || index + direction >= ordered.Count)
                {
                    return;
                }

                DataContainer neighbour = ordered[index + direction];

                int previousOrder = node.DataContainer.Order;

                // Only the Order values are swapped; the list itself is left as it is. Example:
                // orders 10 and 20 become 20 and 10, which exchanges their places in the ordered
                // view.
                node.DataContainer.Order = neighbour.Order;
                neighbour.Order = previousOrder;

                BuildNodes(Owner, ExecutionOptions);

                // After the rebuild the moved container is selected again, so repeated moves keep
                // working on it.
                SelectedNode =
                    Nodes.OfType<DataContainerNodeViewModel>()
                        .FirstOrDefault(x => x.DataContainer == node.DataContainer)
                        ?? SelectedNode;
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }
        /// <summary>
        /// Whether the clone differs from what it was opened as.
        /// </summary>
        public bool HasChanges =>
            !string.Equals(
                Database.GetFingerprint(Owner, ExecutionOptions), originalFingerprint, StringComparison.Ordinal);

        /// <summary>
        /// Builds the left pane from the database, with the connection forms for the connection strings of the data containers.
        /// </summary>
        private void BuildNodes(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The forms are about to be discarded with the nodes. Their changed keywords and
            // text-editing state must be recorded first, or they would be lost from the intended
            // changes.
            CollectConnectionFormChanges();

            // Clearing drops the old forms. Their PropertyChanged handlers stay attached to forms
            // that are no longer shown.
            Nodes.Clear();

            DatabaseNodeViewModel databaseNode = new(Database);
            Nodes.Add(databaseNode);

            IProviderManager manager =
                DataContext.Current.GetConnectionManager(owner, executionOptions);

            // Only serializable containers get a connection form. Other containers are shown
            // without one.
            foreach (DataContainer dataContainer in Database.DataContainers.OrderBy(x => x.Order))
            {
                ConnectionFormViewModel form =
                    dataContainer is SerializableDataContainer serializableContainer
                        ? new ConnectionFormViewModel(owner, executionOptions, manager, serializableContainer)
                        : null;

                if (form is not null)
                {
                    form.PropertyChanged += Form_PropertyChanged;
                }

                // Credentials data containers have no host driver; they use the server key icon. Others use the icon of their driver.

                object icon =
                    dataContainer is SerializableCredentialsDataContainer
                        ? host?.CreateIcon("draritix_credentials_server_16.png")
                        : DriverIcon(owner, executionOptions, host, manager, dataContainer.ProviderName);

                DataContainerNodeViewModel node = new(dataContainer, form)
                {
                    Icon = icon
                };

                // The database node takes the icon of the first container in order that produced
                // one.
                if (databaseNode.Icon is null)
                {
                    databaseNode.Icon = node.Icon;
                }

                Nodes.Add(node);
            }

            // Obsolete failovers and providers per file, read-only.

            int failovers = Database.FailOvers?.Count ?? 0;
            int updaters = Database.Providers?.Count ?? 0;

            if (failovers > 0 || updaters > 0)
            {
                Nodes.Add(
                    new ObsoleteNodeViewModel(
                        failovers,
                        updaters,
                        DataContext.Current.Translations.fenladex_dde_obsolete_par2
                            .FormatSafe(failovers, updaters)));
            }

            // Every rebuild selects the database node. Callers that want another selection set it
            // afterwards.
            SelectedNode = databaseNode;
        }

        /// <summary>
        /// The icon of the driver named, offered by an instance of the driver; a missing icon resource is none. A driver which cannot be
        /// instantiated has no icon, as opening the editor still is possible with an unreachable driver.
        /// </summary>
        private static object DriverIcon(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDatabaseEditorHost host,
            IProviderManager manager,
            string providerName)
        {
            // Without a host, a manager or a driver name, there is no icon. This is not an error.
            if (host is null || manager is null || providerName is null || providerName.Length == 0)
            {
                return null;
            }

            try
            {
                // An instance of the driver is created only to read its icon resource name.
                IDataProvider provider =
                    manager.InstantiateProvider(
                        owner,
                        executionOptions,
                        null,
                        providerName);

                return
                    string.IsNullOrEmpty(provider.IconResourceName16)
                        ? null
                        : host.CreateIcon(provider.IconResourceName16);
            }
            catch (Exception exc)
            {
                // A driver that cannot be instantiated is traced and gets no icon, so the editor
                // still opens.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The icon of the driver '{providerName}' could not be loaded: {exc.Message}",
                    "itgendle024",
                    noExecutionOptionsHandlerId: exc.GetNoExecutionOptionsHandlerId());

                return null;
            }
        }

        /// <summary>
        /// Whether a file is a writable settings file.
        /// </summary>
        private bool IsWritable(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath) =>
            service.ListFiles(owner, executionOptions, true)
                .FirstOrDefault(
                    x =>
                        string.Equals(
                            x.FileNamePath,
                            fileNamePath,
                            StringComparison.OrdinalIgnoreCase))
                ?.IsWritable
                == true;

        /// <summary>
        /// Records the settled state of the connection forms against the data containers they are offered for, before the forms are dismissed or rebuilt,
        /// as both lose it.
        /// </summary>
        private void CollectConnectionFormChanges()
        {
            foreach (DataContainerNodeViewModel node in Nodes.OfType<DataContainerNodeViewModel>())
            {
                ConnectionFormViewModel form = node.ConnectionForm;

                if (form is null)
                {
                    continue;
                }

                // Pending text is applied first, so the keywords changed in text mode are part of
                // what is recorded.
                if (form.IsEditingAsText)
                {
                    form.ApplyText(form.ConnectionString);
                }

                // Keywords are gathered per container across rebuilds, so changes from earlier
                // forms for the same container are kept. The keywords are compared without regard
                // to case.
                if (!keywordsChanged.TryGetValue(node.DataContainer, out HashSet<string> keywords))
                {
                    keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    keywordsChanged.Add(node.DataContainer, keywords);
                }

                keywords.UnionWith(form.GetChangedKeywords());

                // Once edited as text, a container stays marked until the editor closes, even if
                // later forms were not edited as text.
                if (form.WasEditedAsText)
                {
                    editedAsText.Add(node.DataContainer);
                }
            }
        }

        /// <summary>
        /// Everything intended in the clone since opening the form, keywords of the connection strings per data container included.
        /// </summary>
        private List<DefinitionChange> GetIntendedChanges()
        {
            // Changes to the connection string as a whole are left out here. They are replaced
            // below by one change per keyword, or by a whole-string change for text edits.
            List<DefinitionChange> changes =
                [
                    .. DefinitionChanges
                        .Compare(Owner, ExecutionOptions, baseline, Database)
                        .Where(x => !string.Equals(x.Member, "connectionString", StringComparison.Ordinal))
                ];

            // Containers removed since opening have no entry here, so their recorded keywords are
            // not reported.
            foreach (DataContainer dataContainer in Database.DataContainers)
            {
                string dataContainerLabel = dataContainer.GetLabel();

                if (keywordsChanged.TryGetValue(dataContainer, out HashSet<string> keywords))
                {
                    changes.AddRange(
                        keywords.Select(
                            x =>
                                new DefinitionChange(
                                    dataContainerLabel,
                                    "connectionString",
                                    x)));
                }

                // A null keyword stands for the whole connection string, because a text edit
                // cannot be narrowed to single keywords.
                if (editedAsText.Contains(dataContainer))
                {
                    changes.Add(
                        new DefinitionChange(
                            dataContainerLabel,
                            "connectionString",
                            null));
                }
            }

            return changes;
        }

        /// <summary>
        /// Refuses the definition of the clone before the save: an invalid one, such as an aliasless data container, gets no file entry.
        /// </summary>
        private void RefuseInvalidDefinition()
        {
            // An empty list means the definition is valid and the save goes ahead.
            List<string> reasons = Database.GetInvalidReasons(Owner, ExecutionOptions).ToList();

            if (reasons.Count == 0)
            {
                return;
            }

            string databaseFullName = $"{groupName}\\{Database.Name}";

            // All the reasons are joined into one message, after the line naming the database as
            // group\name.
            throw new ValidationException(
                Owner,
                ExecutionOptions,
                "itgendle022",
                string.Join(
                    " ",
                    [
                        DataContext.Current.Translations.fenladex_dde_dle022_msg_par1.FormatSafe(databaseFullName),
                        .. reasons
                    ]),
                DataContext.Current.Translations.fenladex_dde_dle022_hint,
                null,
                databaseFullName,
                null,
                false,
                null,
                true);
        }
        /// <summary>
        /// Writes the clone back to its group and file through the SettingsFileService, with a valid fingerprint.
        /// </summary>
        private void Save()
        {
            try
            {
                // Recording the form state comes first, because it also applies pending text to
                // the clone. Validation and the intended changes must see that text.
                CollectConnectionFormChanges();

                // An invalid definition throws here, before anything is written.
                RefuseInvalidDefinition();

                SaveOutcome outcome =
                    service.SaveDatabase(
                        Owner,
                        ExecutionOptions,
                        snapshot,
                        groupName,
                        Database,
                        GetIntendedChanges(),
                        reference);

                // The reference is renamed only after the write succeeded. The old name is the one
                // from opening, the new one the full name or group\name, with the same id.
                DatabaseReferences.Rename(
                    Owner,
                    ExecutionOptions,
                    $"{groupName}\\{originalName}",
                    Database.FullName ?? $"{groupName}\\{Database.Name}",
                    Database.Id);

                // On the first write of a hand-written file, the user is told that comments were
                // lost and are kept in a backup.
                if (outcome.FirstWriteOfHandWrittenFile)
                {
                    GenericUIHelper.ReportMessage(
                        Owner,
                        ExecutionOptions,
                        null,
                        string.Join(
                            " ",
                            [
                                DataContext.Current.Translations.fenladex_dde_comments_lost_par1.FormatSafe(
                                    outcome.Snapshot.FileNamePath),
                                DataContext.Current.Translations.fenladex_dde_comments_in_backup
                            ]),
                        null,
                        null,
                        MessageType.Information,
                        "itgendle003");
                }

                // The editor closes only after a successful save. Any failure above is reported
                // and the editor stays open with the edits intact.
                Close(true);
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }

        /// <summary>
        /// Tests the database for all its selected tables, through the test view of the window.
        /// </summary>
        private void Test()
        {
            WindowHelper?.ShowDatabaseTestForDefinition(Owner, ExecutionOptions, groupName, Database);
        }

        /// <summary>
        /// Deletes this database from the file holding it, then closes the editor like a save.
        /// </summary>
        private void Delete()
        {
            // The delete goes to the target file, which is where an existing database lives when
            // there is no adoption.
            WindowHelper?.ShowDeleteDatabaseForDefinition(
                Owner,
                ExecutionOptions,
                groupName,
                Database,
                TargetFileNamePath);

            Close(true);
        }

        /// <summary>
        /// Toggles the text editing of the connection string of the selected data container.
        /// </summary>
        private void ToggleEditAsText()
        {
            (SelectedNode as DataContainerNodeViewModel)?.ConnectionForm?.ToggleEditAsText();
        }

        /// <summary>
        /// Leaves the text editing of the connection string of the selected data container, without applying the text.
        /// </summary>
        private void CancelEditAsText()
        {
            (SelectedNode as DataContainerNodeViewModel)?.ConnectionForm?.CancelTextEditing();
        }

        /// <summary>
        /// Whether the attribute chooser may be offered for the selected data container.
        /// </summary>
        private bool CanChooseMoreAttributes()
        {
            ConnectionFormViewModel form =
                (SelectedNode as DataContainerNodeViewModel)?.ConnectionForm;

            // The chooser works on the composed attributes, so it is refused while the string is
            // edited as text.
            return form is not null && !form.IsEditingAsText;
        }

        /// <summary>
        /// Offers the attribute chooser for the connection string of a data container, which the button of its header pane bound to that data container names; the
        /// keyboard shortcut offers the selected one.
        /// </summary>
        public void ChooseMoreAttributes(DataContainerNodeViewModel node = null)
        {
            try
            {
                ConnectionFormViewModel form =
                    (node ?? SelectedNode as DataContainerNodeViewModel)?.ConnectionForm;

                if (form is null || ShowAttributeChooser is null)
                {
                    return;
                }

                // The chooser is created from the form, so its rows are bound to that form.
                ProviderAttributeChooserViewModel chooser = form.CreateAttributeChooser();

                try
                {
                    ShowAttributeChooser(chooser);
                }
                finally
                {
                    // The chooser is detached from the rows even when showing it fails, so the
                    // rows no longer point at a closed chooser.
                    chooser.DetachFromRows();
                }

                // The connection string is composed again from the attributes, whatever the
                // chooser returned.
                form.Compose();
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }

        /// <summary>
        /// Offers the connection string builder for the DataCache connection string.
        /// </summary>
        public void BuildDataCacheConnection()
        {
            try
            {
                string connectionString = BuildConnectionString(DatabaseEditorTexts.BuildCacheConnection, Database.DataCacheConnectionString);

                // A null result means no builder or a cancel, and the connection string stays as
                // it was.
                if (connectionString is not null)
                {
                    Database.DataCacheConnectionString = connectionString;
                }
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }

        /// <summary>
        /// Offers the connection string builder for the DataDictionary connection string.
        /// </summary>
        public void BuildDataDictionaryConnection()
        {
            try
            {
                string connectionString =
                    BuildConnectionString(
                        DatabaseEditorTexts.BuildDictionaryConnection,
                        Database.DataDictionaryConnectionString);

                if (connectionString is not null)
                {
                    Database.DataDictionaryConnectionString = connectionString;
                }
            }
            catch (Exception exc)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
            }
        }

        /// <summary>
        /// Offers the connection string builder starting from a side connection string, null when no builder is offered or the user cancelled.
        /// </summary>
        private string BuildConnectionString(string title, string connectionString)
        {
            if (ShowConnectionStringBuilder is null)
            {
                return null;
            }

            ConnectionStringBuilderViewModel builder = new(Owner, ExecutionOptions, title, connectionString);

            // Only an explicit true accepts the built string. False or null count as a cancel.
            return ShowConnectionStringBuilder(builder) == true ? builder.ConnectionString : null;
        }
    }
}
