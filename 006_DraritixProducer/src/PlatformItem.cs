using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Item on the top-level of the WBI connection editor being product or country agnostic.
/// </summary>
public class PlatformItem : AsyncNotifyObject
{
    /// <summary>
    /// Global state to use.
    /// </summary>
    protected GlobalState owner;

    /// <summary>
    /// Execution options to use.
    /// </summary>
    protected ExecutionOptions executionOptions;

    /// <summary>
    /// Gets a value indicating whether this platform item is licensed for use.
    /// </summary>
    /// <returns>True if operations are allowed, false otherwise.</returns>
    protected virtual bool GetUseLicensed()
    {
        // Returns true here; a derived class can override this to make its platform depend on a
        // licence.
        return true;
    }

    /// <summary>
    /// Gets a value indicating whether the current user is privileged to add a database to this platform item.
    /// </summary>
    /// <returns>True if the user may add a database, false otherwise.</returns>
    protected virtual bool CanAddPrivileged()
    {
        return ViewModel.IsUserPrivileged(owner, executionOptions, "fenladex_discovery_add_database");
    }

    /// <summary>
    /// Gets a value indicating whether the current user is privileged to edit a database in this platform item.
    /// </summary>
    /// <returns>True if the user may edit a database, false otherwise.</returns>
    protected virtual bool CanEditPrivileged()
    {
        return ViewModel.IsUserPrivileged(owner, executionOptions, "fenladex_discovery_edit_database");
    }

    /// <summary>
    /// Gets a value indicating whether the current user is privileged to delete a database from this platform item.
    /// </summary>
    /// <returns>True if the user may delete a database, false otherwise.</returns>
    protected virtual bool CanDeletePrivileged()
    {
        return ViewModel.IsUserPrivileged(owner, executionOptions, "fenladex_discovery_delete_database");
    }

    /// <summary>
    /// String representation of connection item.
    /// </summary>
    /// <returns>String representation.</returns>
    public override string ToString()
    {
        return Name ?? string.Empty;
    }

    private ICommand openCustomConfiguration;
    private readonly List<IConnectionDataProvider> discoveredBy = new List<IConnectionDataProvider>();
    private AsyncObservableCollection<CustomAction> customActions = new AsyncObservableCollection<CustomAction>();
    private ICommand refreshCommand;
    private ICommand openHelpCommand;
    private ICommand editGroupCommand;
    private ICommand moveUpCommand;
    private ICommand moveDownCommand;

    /// <summary>
    /// Constructs a new platform item.
    /// </summary>
    /// <param name="owner">Global state to use.</param>
    /// <param name="executionOptions">Execution options to use.</param>
    /// <param name="viewModel">View model to which this item belongs.</param>
    /// <param name="id">Identifier of a previously saved platform group, or <c>null/Guid.Empty</c> when a new group item is being constructed so an id will be assigned.</param>
    /// <param name="name">Name of the platform hierarchy.</param>
    /// <param name="sortingOrder">Sort priority of this item within the tree; ascending.</param>
    /// <param name="icon16Uri">Uri of the 16 pixel icon to display for this item in lists.</param>
    /// <param name="icon32Uri">Uri of the 32 pixel icon to display for this item in details.</param>
    /// <param name="helpUrl">Full url to the help page for this product.</param>
    /// <param name="helpText">Title shown on hover in the master-list.</param>
    /// <param name="downloadDriverUrl">Url to download the provider.</param>
    public PlatformItem(GlobalState owner, ExecutionOptions executionOptions, AutoDiscoverViewModel viewModel, Guid? id, string name, int sortingOrder, string icon16Uri, string icon32Uri, string helpUrl, string helpText, string downloadDriverUrl)
    {
        // Both checks run before any field is set. Name cannot be empty because the generated Id
        // below is derived from it.
        if (viewModel == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpim003", "Missing view model.");
        }

        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpim004", "Missing name.");
        }

        this.owner = owner;
        this.executionOptions = executionOptions;

        ViewModel = viewModel;
        IsVisible = true;

        HelpText = helpText;

        Databases = new AsyncObservableCollection<ConnectionItem>();
        Databases.CollectionChanged += this.Connections_CollectionChanged;

        CustomActions = new AsyncObservableCollection<CustomAction>();

        // These overridable permission methods are called from the constructor, so an override
        // runs before the derived class's own constructor body and must not depend on its fields.
        // They also need owner, executionOptions and ViewModel to be set first, which the lines
        // above do.
        IsUseLicensed = GetUseLicensed();
        CanAdd = CanAddPrivileged();
        CanEdit = CanEditPrivileged();
        CanDelete = CanDeletePrivileged();
        // Refresh stays off until a provider is recorded through RememberDiscoveredBy.
        AllowRefresh = false;
        AllowDownloadDriverUrl = ViewModel.AllowDownloadDriverUrl;
        AllowCustomActions = ViewModel.AllowCustomActions;

        // Name is set after the flags above, so the OnValueChanged calls it triggers already see
        // the final permissions and the Databases collection.
        Name = name;
        SortingOrder = sortingOrder;

        IconResourceName16 = icon16Uri;
        if (!string.IsNullOrEmpty(icon16Uri))
        {
            Icon16 = ViewModel.CreateIcon(icon16Uri);
        }

        IconResourceName32 = icon32Uri;
        if (!string.IsNullOrEmpty(icon32Uri))
        {
            Icon32 = ViewModel.CreateIcon(icon32Uri);
        }

        HelpUrl = helpUrl;

        DownloadDriverUrl = downloadDriverUrl;

        // This runs after DownloadDriverUrl is set and with AllowDownloadDriverUrl already known,
        // so the OnValueChanged handlers for both properties work with final values. Setting
        // ProviderInstalled here runs the handler that clears StatusText.
        ProviderInstalled = true;

        // With no saved id, the id is derived from the name, so building the same name again gives
        // the same id each time. Two new items with the same name therefore share an id.
        if (id == null || id == Guid.Empty)
        {
            Id = GuidUtility.Create(owner, executionOptions, GuidUtility.DraritixNamespace, name);

            DraritixTrace.WriteLine(owner, executionOptions, $"Assigned GUID '{Id}' to the platform item '{Name}'.", "itgenpim005");
        }
        else
        {
            Id = id.Value;
        }
    }

    /// <summary>
    /// View model to which this item belongs.
    /// </summary>
    public AutoDiscoverViewModel ViewModel { get; }

    /// <summary>
    /// Provider which sources connection providers.
    /// </summary>
    public IDataProvider Provider { get; }

    /// <summary>
    /// Removes all databases which are not registered as existing.
    /// </summary>
    protected void RemoveDatabasesAddedAfterLastDiscovery()
    {
        // Databases is bound to the UI, so any change to it goes through the dispatcher thread.
        if (Dispatcher.CheckAccess())
        {
            this.RemoveDatabasesAddedAfterLastDiscoveryAction();
        }
        else
        {
            Dispatcher.Invoke(() => this.RemoveDatabasesAddedAfterLastDiscoveryAction());
        }
    }

    /// <summary>
    /// Implements database removal.
    /// </summary>
    protected void RemoveDatabasesAddedAfterLastDiscoveryAction()
    {
        // After a removal, i is stepped back so that the item which moved into slot i is checked
        // too. Without this, two non-existing items in a row would leave the second one in place.
        for (int i = 0; i < Databases.Count; i++)
        {
            if (!Databases[i].Existing)
            {
                Databases.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Adding or replacing runs on the dispatcher thread. Dispatcher.Invoke blocks the calling
    /// thread until the change is done.
    /// </summary>
    protected void AddDatabase(Guid id, string name, SerializableDatabase database, bool manually, int sortingOrder)
    {
        Dispatcher.Invoke(() =>
        {
            if (Databases != null)
            {
                // Guid.Empty is the "no id" sentinel for connections configured without a backing group; matching it against connections discovered without a group assignment could spuriously match an unrelated connection.
                ConnectionItem existingConnection = Databases.FirstOrDefault(_x => _x.Id == id && _x.Existing && _x.Id != Guid.Empty);

                // A new item is added when no existing item has the same non-empty id. Every item
                // passed with Guid.Empty is therefore added again, never replaced.
                if (existingConnection == null)
                {
                    database.Manual = manually;

                    Databases.Add(new ConnectionItem(
                        this.owner,
                        this.executionOptions,
                        id,
                        name,
                        database,
                        true,
                        manually,
                        false,
                        sortingOrder,
                        null,
                        ViewModel
                    ));

                    DraritixTrace.WriteLine(owner, executionOptions, "Added new connection '{0}'.".FormatSafe(name), "itgenpim006");
                }
                else
                {
                    // An item from discovery is replaced by removing it and adding a new one, so
                    // it moves to the end of the list. An item that was added or changed by hand
                    // always wins over the result of discovery.
                    if (!existingConnection.Manually)
                    {
                        Databases.Remove(existingConnection);
                        database.Manual = manually;

                        Databases.Add(new ConnectionItem(
                            this.owner,
                            this.executionOptions,
                            id,
                            name,
                            database,
                            true,
                            manually,
                            false,
                            sortingOrder,
                            null,
                            ViewModel
                        ));

                        DraritixTrace.WriteLine(owner, executionOptions, "Replaced existing connection '{0}'.".FormatSafe(name), "itgenpim007");
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "The connection '{0}' was manually altered. Suggested changes from discovery ignored.".FormatSafe(name), "itgenpim008", loggingLevel: LoggingLevel.Failure);
                    }
                }
            }
        });
    }

    public ICommand OpenCustomConfiguration
    {
        get
        {
            if (openCustomConfiguration == null)
            {
                openCustomConfiguration = new RelayCommand(_o =>
                {
                    // A null parameter means "add a new connection"; any other value is taken to
                    // be the ConnectionItem to edit and is cast to it. Each branch checks its own
                    // permission, because the command itself is always enabled.
                    if (_o == null)
                    {
                        if (CanAdd)
                        {
                            ViewModel.AddConnection(owner, executionOptions, this);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "User not privileged to add database definitions.", "itgenpim009", loggingLevel: LoggingLevel.Failure);
                        }
                    }
                    else
                    {
                        if (CanEdit)
                        {
                            ViewModel.EditConnection(owner, executionOptions, this, (ConnectionItem)_o);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, "User not privileged to edit database definitions.", "itgenpim010", loggingLevel: LoggingLevel.Failure);
                        }
                    }
                });
            }

            return openCustomConfiguration;
        }
    }

    /// <summary>
    /// Records that the provider has discovered this platform item, enabling the refresh command when the current user is privileged and the view model allows it.
    /// </summary>
    /// <param name="provider">Connection data provider that sourced this item.</param>
    internal void RememberDiscoveredBy(IConnectionDataProvider provider)
    {
        // For some platforms, more than one provider can produce the same platform item thus handling multiples.
        if (provider == null)
        {
            return;
        }

        // Providers can report from more than one thread, so the list is locked while it is read
        // or changed. The Contains check keeps each provider in the list only once.
        lock (this.discoveredBy)
        {
            if (!this.discoveredBy.Contains(provider))
            {
                this.discoveredBy.Add(provider);
            }
        }

        // This runs after every call with a provider, including ones that were already recorded,
        // so it picks up the current privilege and view model setting each time.
        AllowRefresh = ViewModel.IsUserPrivileged(owner, executionOptions, "fenladex_discover_refresh_databases") && ViewModel.AllowRefreshGroup;
    }

    internal void SetDiscovering(bool discovering)
    {
        IsDiscovering = discovering;
    }

    internal IConnectionDataProvider[] DiscoveredBy
    {
        get
        {
            lock (this.discoveredBy)
            {
                // A copy of the list is returned inside the lock, so callers can go through it
                // while other providers are still being added.
                return this.discoveredBy.ToArray();
            }
        }
    }


    /// <summary>
    /// Command to refresh this platform item with the original discovery mechanisms.
    /// </summary>
    public ICommand RefreshCommand
    {
        get
        {
            if (refreshCommand == null)
            {
                refreshCommand = new RelayCommand(
                    _o =>
                    {
                        // A refresh is ignored while discovery is still running, so a group is
                        // never refreshed twice at the same time.
                        if (!IsDiscovering)
                        {
                            ViewModel.RefreshGroup(this.owner, this.executionOptions, this);
                        }
                    });
            }

            return refreshCommand;
        }
    }

    /// <summary>
    /// Command to open the driver download URL of this platform item in a browser.
    /// </summary>
    public ICommand OpenHelpCommand
    {
        get
        {
            if (openHelpCommand == null)
            {
                openHelpCommand = new RelayCommand(_o =>
                {
                    // Although this command is named for help, it opens DownloadDriverUrl and not
                    // HelpUrl. When the url is empty, it does nothing.
                    string url = this.DownloadDriverUrl;

                    if (!string.IsNullOrEmpty(url))
                    {
                        ViewModel.OpenUrl(this.owner, this.executionOptions, url);
                    }
                });
            }

            return openHelpCommand;
        }
    }

    /// <summary>
    /// Name of the platform.
    /// </summary>
    public string Name
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Sort priority of this item within the tree; ascending.
    /// </summary>
    public int SortingOrder
    {
        get => GetValue<int>();
        set => SetValue(value);
    }

    /// <summary>
    /// Identifier of the group.
    /// </summary>
    public Guid Id
    {
        get => GetValue<Guid>();
        protected set => SetValue(value);
    }

    /// <summary>
    /// Uri to the icon of the provider or this group.
    /// </summary>
    public string IconResourceName16
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Uri to the icon of the provider or this group.
    /// </summary>
    public string IconResourceName32
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    /// <summary>
    /// WindowsThemedImageSource containing the 16 pixel icon of the provider or this group for use in a Binding.
    /// </summary>
    public object Icon16
    {
        get => GetValue<object>();
        private set => SetValue(value);
    }

    /// <summary>
    /// WindowsThemedImageSource containing the 32 pixel icon of the provider or this group for use in a Binding.
    /// </summary>
    public object Icon32
    {
        get => GetValue<object>();
        private set => SetValue(value);
    }

    /// <summary>
    /// URL to the help page of this group.
    /// </summary>
    public string HelpUrl
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    /// <summary>
    /// URL to the driver download of this group.
    /// </summary>
    public string DownloadDriverUrl
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Gets a value that indicates if this platform is used based on licensing.
    /// </summary>
    public bool IsUseLicensed
    {
        get => GetValue<bool>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Gets a value that indicates if this platform is installed.
    /// </summary>
    public bool ProviderInstalled
    {
        get => GetValue<bool>();
        protected set => SetValue(value);
    }

    public bool ShowDownloadDriverButton
    {
        get => GetValue<bool>();
        protected set => SetValue(value);
    }

    /// <summary>
    /// List of database connections for this platform item.
    /// </summary>
    public AsyncObservableCollection<ConnectionItem> Databases { get; }

    /// <summary>
    /// List of custom actions for this platform item.
    /// </summary>
    public AsyncObservableCollection<CustomAction> CustomActions
    {
        get
        {
            // When custom actions are turned off, each read returns a new empty collection. Items
            // added to that collection are lost, and the stored customActions list is kept as it
            // was.
            if (!AllowCustomActions)
            {
                return new AsyncObservableCollection<CustomAction>();
            }

            return customActions;
        }

        private set => customActions = value;
    }

    private void Connections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The count in Title changes with every add or removal, so the binding is told to read
        // Title again.
        OnPropertyChanged(nameof(Title));
    }

    /// <summary>
    /// Gets a indicating whether a discover operation is in progress.
    /// </summary>
    public bool IsDiscovering
    {
        get => GetValue<bool>();
        protected set => SetValue(value);
    }

    /// <summary>
    /// Current status text, such as the help text when the provider is not installed.
    /// </summary>
    public string StatusText
    {
        get => GetValue<string>();
        protected set => SetValue(value);
    }

    /// <summary>
    /// Help text to show when an item cannot be processed because the driver or platform isn't available yet, or another reason.
    /// </summary>
    public string HelpText
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Gets a value indicating whether the current user is privileged to add, i.e. manually create new connections to, this platform item.
    /// </summary>
    public bool CanAdd
    {
        get => GetValue<bool>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Gets a value indicating whether the current user is privileged to firstly configure the name of a group with the edit option and secondly edit, i.e. modify already discovered platform items with, databases of this platform item.
    /// </summary>
    public bool CanEdit
    {
        get => GetValue<bool>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Command to edit the name, short and long description, plus the sorting order of this item's group. Enabled only when the current user may edit.
    /// </summary>
    public ICommand EditGroupCommand
    {
        get
        {
            if (editGroupCommand == null)
            {
                editGroupCommand = new RelayCommand(
                    _o =>
                    {
                        ViewModel.EditGroup(owner, executionOptions, this);
                    },
                    _o =>
                    {
                        return CanEdit;
                    }
                );
            }

            return editGroupCommand;
        }
    }

    /// <summary>
    /// Command to move this group one position up.
    /// </summary>
    public ICommand MoveUpCommand
    {
        get
        {
            if (moveUpCommand == null)
            {
                moveUpCommand = new RelayCommand(
                    _o =>
                    {
                        ViewModel.MoveGroupBy(owner, executionOptions, this, -1);
                    },
                    _o =>
                    {
                        return ViewModel.CanMoveGroupBy(this, -1);
                    }
                );
            }

            return moveUpCommand;
        }
    }

    /// <summary>
    /// Command to move this group one position down.
    /// </summary>
    public ICommand MoveDownCommand
    {
        get
        {
            if (moveDownCommand == null)
            {
                moveDownCommand = new RelayCommand(
                    _o =>
                    {
                        ViewModel.MoveGroupBy(owner, executionOptions, this, 1);
                    },
                    _o =>
                    {
                        return ViewModel.CanMoveGroupBy(this, 1);
                    }
                );
            }

            return moveDownCommand;
        }
    }

    /// <summary>
    /// Text representation used on the button to edit this group.
    /// </summary>
    public string EditGroupButtonText => DataContext.Current.Translations.fenladex_dde_edit_group_par1.FormatSafe(Name);

    /// <summary>
    /// Text representation used on the button to add a database to this group.
    /// </summary>
    public string NewButtonText => DataContext.Current.Translations.fenladex_dde_new_in_group_par1.FormatSafe(Name);

    /// <summary>
    /// Text representation used on the button to refresh items in this group.
    /// </summary>
    public string RefreshButtonHint => DataContext.Current.Translations.fenladex_dde_refresh_group_hint;

    /// <summary>
    /// Gets a value indicating whether the element is visible.
    /// </summary>
    public bool IsVisible
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Text representation used on the button to refresh items in this group.
    /// </summary>
    public string RefreshButtonText => DataContext.Current.Translations.fenladex_dde_refresh_group_par1.FormatSafe(Name);

    /// <summary>
    /// Text representation used for the databases section within this group.
    /// </summary>
    public string DatabaseListText => DataContext.Current.Translations.fenladex_dde_databases_in_par1.FormatSafe(Name);

    /// <summary>
    /// Text representation used for the actions section within this group.
    /// </summary>
    public string ActionListText => DataContext.Current.Translations.fenladex_dde_actions_for_par1.FormatSafe(Name);

    /// <summary>
    /// Gets a value indicating whether the current user is privileged to delete, i.e. manually remove already discovered platform items with, databases of this platform item.
    /// </summary>
    public bool CanDelete
    {
        get => GetValue<bool>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this item originated from discovery.
    /// </summary>
    public bool IsFromDiscovery
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Gets a value indicating whether the items in this item can be refreshed according to the current privileges.
    /// </summary>
    public bool AllowRefresh
    {
        get => GetValue<bool>();
        private set => SetValue(value);
    }

    /// <summary>
    /// Gets a value indicating whether the items in this item have a driver download url Uri available according configuration.
    /// </summary>
    public bool AllowDownloadDriverUrl { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the items in this item have a custom action definition.
    /// </summary>
    public bool AllowCustomActions { get; private set; }

    /// <summary>
    /// Title with the name and the number of databases shown in parenthesis.
    /// </summary>
    public string Title
    {
        get
        {
            if (Databases.Count == 0)
            {
                return Name;
            }
            else
            {
                return "{0} ({1})".FormatSafe(Name, Databases.Count);
            }
        }
    }

    /// <summary>
    /// Title with the name of the translation key of sortingOrder and the sortingOrder.
    /// </summary>
    public string TitleToolTip => "{0}: {1}".FormatSafe(((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_sorting_order}"), SortingOrder);

    /// <summary>
    /// Values that are computed from other properties have no setters, so each one must be raised
    /// here when the property it depends on changes.
    /// </summary>
    protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
    {
        switch (propertyName)
        {
            case nameof(Name):
            {
                OnPropertyChanged(nameof(Title));

                // Captions bound to Name must sync with edits from the group editor.
                OnPropertyChanged(nameof(EditGroupButtonText));
                OnPropertyChanged(nameof(NewButtonText));
                OnPropertyChanged(nameof(RefreshButtonText));
                OnPropertyChanged(nameof(DatabaseListText));
                OnPropertyChanged(nameof(ActionListText));
                break;
            }

            case nameof(Id):
            {
                OnPropertyChanged(nameof(Title));
                break;
            }

            case nameof(SortingOrder):
            {
                OnPropertyChanged(nameof(TitleToolTip));
                break;
            }

            case nameof(DownloadDriverUrl):
            {
                // The download button depends on both the url and the configuration.
                // AllowDownloadDriverUrl does not raise a change of its own, so it must be set
                // before DownloadDriverUrl.
                ShowDownloadDriverButton = !string.IsNullOrEmpty(DownloadDriverUrl) && AllowDownloadDriverUrl;
                break;
            }

            case nameof(ProviderInstalled):
            {
                // When the provider is missing, StatusText shows HelpText as it is at that moment.
                // Later changes to HelpText are not copied until ProviderInstalled changes again.
                StatusText = !ProviderInstalled
                    ? HelpText
                    : null;

                break;
            }
        }
    }
}
