/*
 * Represents one configured database connection as a bindable tile item. Its values live in the
 * AsyncNotifyObject property store, and OnValueChanged turns each stored change into notifications
 * for the derived properties (ToolTip, CanMove, StateText, MenuButtonText, HasMenu) and into the
 * SortingOrder default. The full constructor validates the name, derives a GUID from it when none
 * is given, and resolves the icon and the Use privilege through the optional
 * AutoDiscoverViewModel. The commands go through Platform and its ViewModel at execution time
 * rather than through the constructor's view model, so they do nothing until Platform is assigned.
 */
namespace Draritix.Producer;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Windows.Input;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

public class ConnectionItem
    : AsyncNotifyObject
{
    /// <summary>
    /// Passed along to the exceptions, traces, translations and view-model calls this item makes.
    /// </summary>
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    /// <summary>
    /// Used only for the icon and the AllowChangeUse check in the constructor; the commands use
    /// Platform.ViewModel instead.
    /// </summary>
    private readonly AutoDiscoverViewModel viewModel;

    /// <summary>
    /// True only while ReplaceDatabase assigns Database, so OnValueChanged keeps the current
    /// SortingOrder instead of resetting it from the new database.
    /// </summary>
    private bool replacingDatabase;

    /// <summary>
    /// Each command is created on first access and cached, so bindings keep getting the same
    /// instance.
    /// </summary>
    private ICommand editCommand;
    private ICommand testCommand;
    private ICommand duplicateCommand;
    private ICommand deleteCommand;
    private ICommand showInSettingsFilesCommand;
    private ICommand moveUpCommand;
    private ICommand moveDownCommand;

    /// <summary>
    /// Builds its own GlobalState and options and has no view model, so Icon stays null,
    /// AllowChangeUse stays false, and Id, Name and Database keep their defaults.
    /// </summary>
    public ConnectionItem()
    {
        owner = GlobalState.ForAuto();
        executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

        IsVisible = true;
    }

    public ConnectionItem(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Guid id,
            string name,
            SerializableDatabase database,
            bool use,
            bool manually,
            bool existing,
            int sortingOrder,
            string iconUri,
            AutoDiscoverViewModel viewModel = null
        )
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.viewModel = viewModel;

        IsVisible = true;

        // A null or empty name is rejected first, which also keeps the backslash test below from
        // dereferencing null.
        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencim003", "Name of connection item is missing.");
        }

        // Only non-manual items reject a backslash; for manual items the Name setter turns each
        // backslash into '-', so "a\b" is stored as "a-b".
        if (!manually && name.Contains("\\"))
        {
            throw new ValidationException(owner, executionOptions, "itgencim001", DataContext.Current.Translations.fenladex_conn_name_with_backslash_par1.FormatSafe(name));
        }

        // An empty Guid is replaced by one that GuidUtility.Create derives from the Draritix
        // namespace and the name.
        if (id == Guid.Empty)
        {
            id = GuidUtility.Create(owner, executionOptions, GuidUtility.DraritixNamespace, name);

            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned GUID '{id}' to the database '{name}'.", "itgencim002");
        }

        // Order matters: setting Id and then Database each makes OnValueChanged reset SortingOrder
        // (to int.MaxValue while Database is still null, then to database.SortingOrder), so
        // SortingOrder is assigned last to let the caller's value win.
        Id = id;
        Name = name;
        Database = database;
        Use = use;
        Manually = manually;
        Existing = existing;
        SortingOrder = sortingOrder;

        // IconResourceName16 keeps the raw URI even when no icon can be built.
        IconResourceName16 = iconUri;

        if (!string.IsNullOrEmpty(iconUri))
        {
            Icon = this.viewModel?.CreateIcon(iconUri);
        }

        // Without a view model, the user may not change Use.
        AllowChangeUse = this.viewModel?.IsUserPrivileged(owner, executionOptions, "fenladex_discover_in_exclude_databases") ?? false;
    }

    public bool IsVisible
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public string Name
    {
        get => GetValue<string>();
        // Every assignment, including later edits, replaces backslashes with '-'; null passes
        // through unchanged.
        set => SetValue(value != null && value.Contains("\\") ? value.Replace('\\', '-') : value);
    }

    public Guid Id
    {
        get => GetValue<Guid>();
        set => SetValue(value);
    }

    public int SortingOrder
    {
        get => GetValue<int>();
        set => SetValue(value);
    }

    public string IconResourceName16
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    public object Icon
    {
        get => GetValue<object>();
        private set => SetValue(value);
    }

    public SerializableDatabase Database
    {
        get => GetValue<SerializableDatabase>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Callable from any thread: off the dispatcher thread it posts itself back and returns at
    /// once, so the new Database appears only after the posted call runs. The flag keeps
    /// SortingOrder as it was, while the Database-change notifications still fire.
    /// </summary>
    public void ReplaceDatabase(SerializableDatabase database)
    {
        if (database == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencim013", "Missing database.");
        }

        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.Post(
                () =>
                {
                    ReplaceDatabase(database);
                }
            );

            return;
        }

        // The finally clears the flag even if SetValue or a change handler throws; otherwise later
        // Id or Database changes would never update SortingOrder again.
        replacingDatabase = true;

        try
        {
            Database = database;
        }
        finally
        {
            replacingDatabase = false;
        }
    }

    public bool Use
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool AllowChangeUse
    {
        get => GetValue<bool>();
        private set => SetValue(value);
    }

    public bool Manually
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool Existing
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool IsFromDiscovery
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool IsInReadOnlyFile
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public bool IsShadowed
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public PlatformItem Platform
    {
        get => GetValue<PlatformItem>();
        set => SetValue(value);
    }

    /// <summary>
    /// Null when there is no Database.
    /// </summary>
    public string SourceFileNamePath => Database?.SourceFileNamePath;

    /// <summary>
    /// Only a database stored in a writable settings file that discovery does not maintain can be
    /// reordered.
    /// </summary>
    public bool CanMove =>
        Database != null
        && !IsFromDiscovery
        && !IsInReadOnlyFile
        && !string.IsNullOrEmpty(Database.SourceFileNamePath)
        ;

    /// <summary>
    /// Describes only the first data container and falls back to fixed messages: "no connection"
    /// without a Database, "no settings" when there are no containers or the first one is null, and
    /// "unknown type" for any other container class.
    /// </summary>
    public string ToolTip
    {
        get
        {
            if (Database == null)
            {
                return DataContext.Current.Translations.fenladex_remark_no_connection;
            }

            if (Database.DataContainers != null
                && Database.DataContainers.Count > 0)
            {
                var dataContainer = Database.DataContainers[0];

                if (dataContainer == null)
                {
                    return DataContext.Current.Translations.fenladex_remark_no_connection_settings;
                }

                var description = Database.Description;

                if (dataContainer is SerializableDataContainer sdc)
                {
                    var sb = new System.Text.StringBuilder(128);

                    // The translated description forms the first line without a label; empty
                    // values add no line.
                    AppendToolTipLine(sb, null,
                        Helpers.Translations.GetTranslation(owner, executionOptions, description));
                    AppendToolTipLine(sb, DataContext.Current.Translations.fenladex_connector, sdc.ProviderName);
                    AppendToolTipLine(sb, DataContext.Current.Translations.fenladex_connection_string,
                        sdc.ConnectionString);
                    AppendToolTipLine(sb, DataContext.Current.Translations.fenladex_source_file,
                        Database.SourceFileNamePath);

                    return sb.ToString();
                }

                if (dataContainer is SerializableCredentialsDataContainer scdc)
                {
                    var sb = new System.Text.StringBuilder(128);

                    AppendToolTipLine(sb, null,
                        Helpers.Translations.GetTranslation(owner, executionOptions, description));
                    AppendToolTipLine(sb, DataContext.Current.Translations.fenladex_remote_database_name,
                        scdc.DatabaseSegment);
                    AppendToolTipLine(sb, DataContext.Current.Translations.fenladex_url, scdc.ServerUrl);
                    AppendToolTipLine(sb, DataContext.Current.Translations.fenladex_source_file,
                        Database.SourceFileNamePath);

                    return sb.ToString();
                }

                return DataContext.Current.Translations.fenladex_remark_unknown_connection_type;
            }

            return DataContext.Current.Translations.fenladex_remark_no_connection_settings;
        }
    }

    /// <summary>
    /// Appends one line as label 'value', or just the value when the label is empty, and skips
    /// empty values. A line break is added only between lines; label Connector with value X gives
    /// Connector 'X'.
    /// </summary>
    private static void AppendToolTipLine(System.Text.StringBuilder sb, string label, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        if (sb.Length > 0)
        {
            sb.AppendLine();
        }

        if (string.IsNullOrEmpty(label))
        {
            sb.Append(value);
            return;
        }

        sb.Append(label);
        sb.Append(" '");
        sb.Append(value);
        sb.Append('\'');
    }

    /// <summary>
    /// The menu appears only when a Platform allows editing or deleting.
    /// </summary>
    public bool HasMenu => Platform != null && (Platform.CanEdit || Platform.CanDelete);

    public string MenuButtonText =>
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_tile_menu_par1").FormatSafe(Name);

    public string DuplicateText =>
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_duplicate");

    public string ShowInSettingsFilesText =>
        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_show_in_files");

    /// <summary>
    /// Precedence: maintained by discovery wins over a read-only file, which wins over shadowed;
    /// null means there is no state to show.
    /// </summary>
    public string StateText
    {
        get
        {
            if (IsFromDiscovery)
            {
                return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_maint_by_discovery");
            }

            if (IsInReadOnlyFile)
            {
                return DataContext.Current.Translations.fenladex_dde_read_only_file;
            }

            if (IsShadowed)
            {
                return DataContext.Current.Translations.fenladex_dde_shadowed;
            }

            return null;
        }
    }

    /// <summary>
    /// Edit and Duplicate are enabled only when the Platform allows editing; Delete is enabled only
    /// when it allows deleting.
    /// </summary>
    public ICommand EditCommand
    {
        get
        {
            if (editCommand == null)
            {
                editCommand = new RelayCommand(_o =>
                    Act((_model, _platform) => _model.EditConnection(owner, executionOptions, _platform, this)),
                    _o => Platform?.CanEdit ?? false);
            }

            return editCommand;
        }
    }

    /// <summary>
    /// Has no CanExecute predicate; Act still does nothing without a Platform and its view model.
    /// </summary>
    public ICommand TestCommand
    {
        get
        {
            if (testCommand == null)
            {
                testCommand = new RelayCommand(_o =>
                    Act((_model, _platform) => _model.TestConnection(owner, executionOptions, _platform, this)));
            }

            return testCommand;
        }
    }

    public ICommand DuplicateCommand
    {
        get
        {
            if (duplicateCommand == null)
            {
                duplicateCommand = new RelayCommand(_o =>
                    Act((_model, _platform) => _model.DuplicateConnection(owner, executionOptions, _platform, this)),
                    _o => Platform?.CanEdit ?? false);
            }

            return duplicateCommand;
        }
    }

    public ICommand DeleteCommand
    {
        get
        {
            if (deleteCommand == null)
            {
                deleteCommand = new RelayCommand(_o =>
                        Act((_model, _platform) => _model.DeleteConnection(owner, executionOptions, _platform, this)),
                    _o => Platform?.CanDelete ?? false);
            }

            return deleteCommand;
        }
    }

    public ICommand ShowInSettingsFilesCommand
    {
        get
        {
            if (showInSettingsFilesCommand == null)
            {
                showInSettingsFilesCommand = new RelayCommand(_o =>
                        Act((_model, _platform) => _model.ShowSettingsFiles(owner, executionOptions, SourceFileNamePath)));
            }

            return showInSettingsFilesCommand;
        }
    }

    public ICommand MoveUpCommand
    {
        get
        {
            if (moveUpCommand == null)
            {
                // A delta of -1 moves the tile up and +1 moves it down; the platform view model
                // decides whether that move is possible.
                moveUpCommand = new RelayCommand(_o =>
                        Act((_model, _platform) => _model.MoveTileBy(owner, executionOptions, this, -1)),
                        _o => Platform?.ViewModel?.CanMoveTileBy(this, -1) ?? false
                    );
            }

            return moveUpCommand;
        }
    }

    public ICommand MoveDownCommand
    {
        get
        {
            if (moveDownCommand == null)
            {
                moveDownCommand = new RelayCommand(_o =>
                        Act((_model, _platform) => _model.MoveTileBy(owner, executionOptions, this, 1)),
                        _o => Platform?.ViewModel?.CanMoveTileBy(this, 1) ?? false
                    );
            }

            return moveDownCommand;
        }
    }

    /// <summary>
    /// Looks up Platform and its ViewModel when the command executes and skips the action if either
    /// is missing, so a command fired before Platform is set has no effect.
    /// </summary>
    private void Act(Action<AutoDiscoverViewModel, PlatformItem> action)
    {
        var connectionItem = Platform;

        var viewModel = connectionItem?.ViewModel;

        if (connectionItem != null && viewModel != null)
        {
            action(viewModel, connectionItem);
        }
    }

    /// <summary>
    /// Derived properties have no storage of their own, so their change notifications are raised
    /// here from the stored properties they depend on.
    /// </summary>
    protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
    {
        switch (propertyName)
        {
            case "Id":
            case "Database":

                // An Id or Database change resets SortingOrder to the database's own order, or to
                // int.MaxValue when there is no database.
                if (!replacingDatabase)
                {
                    SortingOrder = Database != null ? Database.SortingOrder : int.MaxValue;
                }

                if (propertyName == "Database")
                {
                    OnPropertyChanged("ToolTip");
                    OnPropertyChanged("SourceFileNamePath");
                    OnPropertyChanged("CanMove");
                }

                break;

            case "Name":
                OnPropertyChanged("MenuButtonText");
                break;

            case "IsFromDiscovery":
            case "IsInReadOnlyFile":
                OnPropertyChanged("StateText");
                OnPropertyChanged("CanMove");
                break;

            case "IsShadowed":
                OnPropertyChanged("StateText");
                break;

            case "Platform":
                OnPropertyChanged("HasMenu");
                break;
        }
    }
}
