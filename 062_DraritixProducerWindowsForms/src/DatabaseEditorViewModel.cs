using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The editor of one database definition.
  /// </summary>
  public class DatabaseEditorViewModel : ViewModelBase
  {
    /// <summary>
    /// Service of the description files.
    /// </summary>
    private readonly SettingsFileService _service;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly RelayCommand _cmd_add;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly RelayCommand _cmd_delete_data_container;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly RelayCommand _cmd_move_up_data_container;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly RelayCommand _cmd_move_down_data_container;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly RelayCommand _cmd_test_data_cache;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly RelayCommand _cmd_test_data_dictionary;

    /// <summary>
    /// Snapshot of the description as it stood when it was read.
    /// </summary>
    private readonly SettingsFileSnapshot _snapshot;

    /// <summary>
    /// Name of the database group of the database.
    /// </summary>
    private readonly string _groupName;

    /// <summary>
    /// Name of the database when it was read.
    /// </summary>
    private readonly string _originalName;

    /// <summary>
    /// Whether somebody else's settings file was adopted for this definition.
    /// </summary>
    private readonly bool _isAdoption;

    /// <summary>
    /// Signature of the definition as it was read.
    /// </summary>
    private readonly string _originalFingerprint;

    /// <summary>
    /// Copy of the definition as it was read.
    /// </summary>
    private readonly SerializableDatabase _originalDatabase;

    /// <summary>
    /// Snapshot of the members edited as text, to test reversibility against.
    /// </summary>
    private readonly SerializableDatabase _roundTripReference;

    /// <summary>
    /// Members edited as text per data container, to be written with the rest.
    /// </summary>
    private readonly Dictionary<DataContainer, HashSet<string>> _changedMembers = new Dictionary<DataContainer, HashSet<string>>();

    /// <summary>
    /// Data containers whose connection string was edited as text, whether reversibly or not.
    /// </summary>
    private readonly HashSet<DataContainer> _textEditedDataContainers = new HashSet<DataContainer>();

    /// <summary>
    /// Database being edited.
    /// </summary>
    private readonly SerializableDatabase _database;

    /// <summary>
    /// Collection of the BindableNodes.
    /// </summary>
    private readonly AsyncObservableCollection<DatabaseEditorNodeViewModel> _nodes;

    /// <summary>
    /// File in which the database is written.
    /// </summary>
    private readonly string _fileNamePath;

    /// <summary>
    /// Whether the identifier was generated and written now.
    /// </summary>
    private readonly bool _identifierWasWritten;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_save;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_test_database;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_delete;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_edit_as_text;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_add_data_container;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_remove_data_container;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_move_up;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_move_down;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_test_data_cache_connection;

    /// <summary>
    /// Command of the quest.
    /// </summary>
    private readonly ICommand _cmd_test_data_dictionary_connection;

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatabaseEditorViewModel(GlobalState                    owner
                                 , ExecutionOptions               executionOptions
                                 , string                         groupName
                                 , SerializableDatabase           database
                                 , string                         sourceFileNamePath
                                 )
      : this(owner
           , executionOptions
           , groupName
           , database
           , sourceFileNamePath
           , SettingsFileServiceFactory.Create(owner, executionOptions)
           )
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public DatabaseEditorViewModel(GlobalState                    owner
                                 , ExecutionOptions               executionOptions
                                 , string                         groupName
                                 , SerializableDatabase           database
                                 , string                         sourceFileNamePath
                                 , SettingsFileService            service
                                 )
      : base(owner, executionOptions)
    {
      if (database is null)
      { throw new DraritixSystemException(owner, executionOptions, "itgendle002", "Missing database."); }

      _groupName = groupName;
      _service   = service;

      string userSettingsFile = _service.GetUserSettingsFileNamePath(owner, executionOptions);

      bool fromDiscoveryFile = !string.IsNullOrEmpty(sourceFileNamePath)
                            && SerializableDefinedDatabases.IsDiscoveryFile(Path.GetFileName(sourceFileNamePath))
                             ;

      bool canBeWrittenUnchanged  = !string.IsNullOrEmpty(sourceFileNamePath)
                                 && !fromDiscoveryFile
                                 && IsWritable(owner, executionOptions, sourceFileNamePath)
                                  ;

      // The definition is adopted, and so saved as a copy in the user's own settings file, when
      // there is no source file, when the source is a discovery file, or when the source is not
      // listed as writable. Only a listed, writable, non-discovery source file is written in
      // place.
      _isAdoption = string.IsNullOrEmpty(sourceFileNamePath) || fromDiscoveryFile || !canBeWrittenUnchanged;

      string openFile = _isAdoption ? userSettingsFile : sourceFileNamePath;

      // The snapshot is read from the file that Save will write, not from the file the definition
      // came from. For an adoption, this is the user settings file.
      _snapshot = _service.LoadFile(owner, executionOptions, openFile);

      // Explicit identifiers are only written into a file this editor writes in place. An adopted
      // file is never touched here.
      if (!_isAdoption)
      {
        var matchingGroup = _snapshot.Model.DatabaseGroups.FirstOrDefault(f => string.Equals(f.Name, groupName, StringComparison.OrdinalIgnoreCase));

        var existing = matchingGroup?.Databases.FirstOrDefault(f => string.Equals(f.Name, database.Name, StringComparison.OrdinalIgnoreCase));

        if (existing is not null)
        {
          // A non-null result means identifiers were written to the file just now. The snapshot is
          // replaced so that Save starts from the file as it now stands, not as it stood before
          // that write.
          var takenOver = _service.EnsureExplicitIds(owner, executionOptions, _snapshot, existing);

          if (takenOver is not null)
          {
            _snapshot            = takenOver.Snapshot;
            _identifierWasWritten = true;
          }
        }
      }

      // The editor works on a clone, so the caller's definition stays unchanged until Save.
      _database = database.Clone(owner, executionOptions);

      // The identifier is copied explicitly after cloning. The fingerprint and the reference
      // renaming in Save both depend on it matching the definition that was read.
      Database.Id = database.Id;

      // This copy is passed to SaveDatabase as the definition as read. The comparison reference
      // below is kept as a separate clone with the same identifier.
      _originalDatabase  = DefinitionChanges.CopyThroughJson(owner, executionOptions, database);
      _roundTripReference = database.Clone(owner, executionOptions);
      _roundTripReference.Id = database.Id;

      // The fingerprint is taken after the identifier is set. HasChanges compares against it, so
      // it must be computed from exactly the state the editor starts with.
      _originalFingerprint = Database.GetFingerprint(owner, executionOptions);

      _originalName      = Database.Name;
      _fileNamePath      = openFile;

      IsReadOnly         = false;

      _nodes = new AsyncObservableCollection<DatabaseEditorNodeViewModel>();
      // The nodes are built before any command exists. CaptureTextEdits finds no nodes yet at this
      // point, and AddNodes selects the database node.
      AddNodes(owner, executionOptions, _database);

      _cmd_save = new RelayCommand(f => Save()
                                 , f => !IsReadOnly
                                  )
                  ;
      _cmd_add = new RelayCommand(f => AddDataContainer()
                                , f => !IsReadOnly
                                 )
                 ;
      _cmd_delete_data_container = new RelayCommand(f => DeleteDataContainer()
                                                  , f => CanDeleteDataContainer()
                                                   )
                           ;
      _cmd_move_up_data_container = new RelayCommand(f => MoveDataContainer(-1)
                                                   , f => CanMoveDataContainer(-1)
                                                    )
                                   ;
      _cmd_move_down_data_container = new RelayCommand(f => MoveDataContainer(1)
                                                     , f => CanMoveDataContainer(1)
                                                      )
                            ;
      _cmd_test_data_cache = new RelayCommand(f => TestConnection("DataCache", _database.DataCacheConnectionString, DatabaseEditorTexts.DataCacheConnectionString)
                                            , f => !string.IsNullOrEmpty(_database.DataCacheConnectionString)
                                             )
                              ;
      _cmd_test_data_dictionary = new RelayCommand(f => TestConnection("DataDictionary", _database.DataDictionaryConnectionString, DatabaseEditorTexts.DataDictionaryConnectionString)
                                                 , f => !string.IsNullOrEmpty(_database.DataDictionaryConnectionString)
                                                  )
                                   ;

      // The handler is attached only after both test commands exist, because it refreshes them.
      Database.PropertyChanged += OnPropertyChanged;

      _cmd_add_data_container        = _cmd_add;
      _cmd_remove_data_container     = _cmd_delete_data_container;
      _cmd_move_up                   = _cmd_move_up_data_container;
      _cmd_move_down                 = _cmd_move_down_data_container;

      _cmd_test_data_cache_connection      = _cmd_test_data_cache;
      _cmd_test_data_dictionary_connection = _cmd_test_data_dictionary;

      // No CanExecute predicate is given, so testing is not tied to IsReadOnly or to the
      // selection.
      _cmd_test_database = new RelayCommand(f => TestDatabase()
                                          , null
                                           )
                          ;
      // A definition kept in a file this product does not change cannot be deleted from here. Only
      // a definition edited in place can be deleted.
      _cmd_delete = new RelayCommand(f => DeleteDatabase()
                                   , f => !_isAdoption
                                    )
                    ;
      // Switching text mode is not guarded by a predicate. EditAsText itself ignores selections
      // that have no connection form.
      _cmd_edit_as_text = new RelayCommand(f => EditAsText()
                                         , null
                                          )
                          ;
    }

    /// <summary>
    /// Handles an event raised when a property of the underlying object notifies that it changed.
    /// </summary>
    /// <param name="sender">Object raising the event.</param>
    /// <param name="f">Event details.</param>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs f)
    {
      // Whether the data cache and data dictionary tests are enabled depends only on their
      // connection strings. Any property change on the database therefore re-evaluates both.
      _cmd_test_data_cache.UpdateCanExecuteState();
      _cmd_test_data_dictionary.UpdateCanExecuteState();
    }

    #endregion // Constructor

    #region Properties

    /// <summary>
    /// Database being edited.
    /// </summary>
    public SerializableDatabase Database
    {
      get => _database;
    }

    /// <summary>
    /// Collection of bindable nodes.
    /// </summary>
    public AsyncObservableCollection<DatabaseEditorNodeViewModel> Nodes
    {
      [DebuggerStepThrough]
      get => _nodes;
    }

    /// <summary>
    /// The DependencyProperty for the SelectedNode property.
    /// </summary>
    public static readonly DependencyProperty SelectedNodeProperty =
      DependencyProperty.Register("SelectedNode", typeof(DatabaseEditorNodeViewModel), typeof(DatabaseEditorViewModel));

    /// <summary>
    /// SelectedNode property.
    /// </summary>
    public DatabaseEditorNodeViewModel SelectedNode
    {
      get => this.GetValue<DatabaseEditorNodeViewModel>(SelectedNodeProperty);
      set => this.SetValue<DatabaseEditorNodeViewModel>(SelectedNodeProperty, value);
    }

    /// <summary>
    /// The DependencyProperty for the IsReadOnly property.
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty =
      DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(DatabaseEditorViewModel));

    /// <summary>
    /// Whether the database definition can only be opened, not changed.
    /// </summary>
    public bool IsReadOnly
    {
      get => this.GetValue<bool>(IsReadOnlyProperty);
      set => this.SetValue<bool>(IsReadOnlyProperty, value);
    }

    /// <summary>
    /// The DependencyProperty for the ChangedMembersText property.
    /// </summary>
    public static readonly DependencyProperty ChangedMembersTextProperty =
      DependencyProperty.Register("ChangedMembersText", typeof(string), typeof(DatabaseEditorViewModel));

    /// <summary>
    /// Text stating the changed members.
    /// </summary>
    public string ChangedMembersText
    {
      get => this.GetValue<string>(ChangedMembersTextProperty);
      set => this.SetValue<string>(ChangedMembersTextProperty, value);
    }

    /// <summary>
    /// File in which the database is written.
    /// </summary>
    public string TargetFileNamePath
    {
      get => _fileNamePath;
    }

    /// <summary>
    /// Whether the identifier was generated and written now.
    /// </summary>
    public bool IdentifierWasWritten
    {
      get => _identifierWasWritten;
    }

    /// <summary>
    /// Whether somebody else's settings file was adopted for this definition.
    /// </summary>
    public bool IsAdoption
    {
      get => _isAdoption;
    }

    /// <summary>
    /// Title of this editor.
    /// </summary>
    public string TitleText
    {
      get => StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_editor_title_par2", "Edit database {0}\\{1}"), _groupName, Database.Name);
    }

    /// <summary>
    /// Line stating where this definition comes from and which identifier it holds.
    /// </summary>
    public string FileLineText
    {
      get
      {
        string scope = _service.IsUserSettingsFile(Owner, ExecutionOptions, TargetFileNamePath)
                     ? TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_your_file", "Your file")
                     : TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_from_elsewhere", "From elsewhere")
          ;

        return StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_file_line_par4", "{1}, last written {2} UTC, identifier {3}, in {0}")
                                        , TargetFileNamePath
                                        , scope
                                        , _snapshot.LastWriteTimeUtc?.ToString("yyyy-MM-dd HH:mm:ss") ?? TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_never", "never")
                                        , Database.Id
                                         );
      }
    }

    /// <summary>
    /// Statement about leaving somebody else's file out of it, where applicable.
    /// </summary>
    public string AdoptionText
    {
      get => _isAdoption
               ? TranslationsManual.Untranslated(Owner
                                               , ExecutionOptions
                                               , "fenladex_dde_adoption"
                                               , "This database comes from a settings file this product does not change. " +
                                                 "Save stores your own copy of it in your own settings file, which the products then prefer; " +
                                                 "the original stays where it is.")
               : null
        ;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand SaveCommand
    {
      [DebuggerStepThrough]
      get => _cmd_save;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand TestCommand
    {
      [DebuggerStepThrough]
      get => _cmd_test_database;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand DeleteCommand
    {
      [DebuggerStepThrough]
      get => _cmd_delete;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand EditAsTextCommand
    {
      [DebuggerStepThrough]
      get => _cmd_edit_as_text;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand AddDataContainerCommand
    {
      [DebuggerStepThrough]
      get => _cmd_add_data_container;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand RemoveDataContainerCommand
    {
      [DebuggerStepThrough]
      get => _cmd_remove_data_container;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand MoveUpCommand
    {
      [DebuggerStepThrough]
      get => _cmd_move_up;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand MoveDownCommand
    {
      [DebuggerStepThrough]
      get => _cmd_move_down;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand TestDataCacheCommand
    {
      [DebuggerStepThrough]
      get => _cmd_test_data_cache_connection;
    }

    /// <summary>
    /// Command of the quest.
    /// </summary>
    public ICommand TestDataDictionaryCommand
    {
      [DebuggerStepThrough]
      get => _cmd_test_data_dictionary_connection;
    }

    /// <summary>
    /// Helper of the window.
    /// </summary>
    public IApplicationHelper WindowHelper { get; set; }

    /// <summary>
    /// Asks which driver a new data container uses.
    /// </summary>
    public Func<string, string> ChooseDriver { get; set; }
    #endregion // Properties

    #region Actions

    /// <summary>
    /// Test a connection used by the algorithm settings of this database.
    /// </summary>
    /// <param name="key">Key of the setting.</param>
    /// <param name="connectionString">Connection string; optionally with the driver and the connection string.</param>
    /// <param name="label">Label of the setting, for messages.</param>
    private void TestConnection(string key, string connectionString, string label)
    {
      IConnectionDataProvider provider = null;

      try
      {
        // An empty setting is silently skipped. The command is normally disabled in that case
        // anyway.
        if (string.IsNullOrEmpty(connectionString))
        { return; }

        // The setting is parsed into attributes. The driver comes from "provider" and the platform
        // connection string from "connectionString", for example
        // provider=...;connectionString=....
        ConnectionStringAttributes draritixConnectionstring = ConnectionString.GetConnectionAttributes(Owner, ExecutionOptions, key, null, connectionString, "The editor of a database definition tests this connection string.");

        string draritixProvider;

        if (!draritixConnectionstring.TryGetValue("provider", out var objectDraritixProvider) ||
            (draritixProvider = objectDraritixProvider as string) == null ||
            string.IsNullOrEmpty(draritixProvider))
        {
          throw new ValidationException(Owner
                                      , ExecutionOptions
                                      , "itgendle007"
                                      , StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_side_no_driver_par1", "The connection string of {0} names no driver."), label)
                                      , TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_side_no_driver_hint", "Please state provider=... in the connection string.")
                                       );
        }

        // The driver key is removed before the connection string is read, so only the remaining
        // attributes describe the connection.
        draritixConnectionstring.Remove("provider");

        string draritixConnectionString;

        if (!draritixConnectionstring.TryGetValue("connectionString", out var objectDraritixConnectionString) ||
            (draritixConnectionString = objectDraritixConnectionString as string) == null ||
            string.IsNullOrEmpty(draritixConnectionString))
        {
          throw new ValidationException(Owner
                                      , ExecutionOptions
                                      , "itgendle008"
                                      , StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_side_no_cs_par1", "The connection string of {0} holds no connection string of the platform."), label)
                                      , TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_side_no_cs_hint", "Please state connectionString=... in the connection string.")
                                       );
        }

        // A throw-away container and database are built only for this test. The new Guid keeps the
        // test database from sharing the identifier of the definition being edited.
        var container = new SerializableDataContainer(Owner
                                                     , ExecutionOptions
                                                     , 0
                                                     , draritixProvider
                                                     , draritixConnectionString
                                                     , true
                                                     , false
                                                     , null, null, Editability.Auto, Editability.Auto, null, null, null, null);

        var database = new SerializableDatabase
                       {
                         Id           = Guid.NewGuid()
                       , Name         = label
                       };

        database.DataContainers.Add(container);

        provider = ((DataContextBase)DataContext.Current).GetConnectionManager(Owner, ExecutionOptions).InstantiateProvider(Owner, ExecutionOptions, draritixProvider);

        bool pooledConnection;
        // Opening is the test. The connection is closed in the finally block, whether or not
        // opening succeeded.
        provider.Open(Owner, ExecutionOptions, null, database, container, null, null, false, out pooledConnection);

        GenericUIHelper.ReportMessage(Owner
                                    , ExecutionOptions
                                    , null
                                    , StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_side_ok_par1", "{0} was opened and closed again."), label)
                                    , null
                                    , null
                                    , MessageType.Information
                                    , "itgendle009"
                                     );
      }
      catch (Exception e)
      {
        // Parse errors, missing driver or connection string, and open failures are all reported
        // here rather than thrown to the caller.
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e, false, null, true);
      }
      finally
      {
        try
        {
          // The provider is null if the failure happened before it was instantiated. Nothing is
          // closed then.
          provider?.Close(Owner, ExecutionOptions, null);
        }
        catch (Exception closeException)
        {
          // A failure while closing is only traced, so it does not hide the outcome already
          // reported to the user.
          DraritixTrace.WriteLine(Owner
                                  , ExecutionOptions
                                  , "The test connection of '" + label + "' could not be closed: " + closeException.Message
                                  , "itgendle010"
                                  , null
                                  , null
                                  , null
                                  , null
                                  , LoggingLevel.Error
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , null
                                  , closeException.GetNoExecutionOptionsHandlerId()
                                   );
        }
      }
    }

    /// <summary>
    /// Updates the which commands can be executed states.
    /// </summary>
    public void RefreshCommands()
    {
      // These four predicates depend on SelectedNode, which is not watched here. The view must
      // call this after the selection changes.
      _cmd_add.UpdateCanExecuteState();
      _cmd_delete_data_container.UpdateCanExecuteState();
      _cmd_move_up_data_container.UpdateCanExecuteState();
      _cmd_move_down_data_container.UpdateCanExecuteState();
    }

    /// <summary>
    /// Data Containers of the database, in order.
    /// </summary>
    private System.Collections.Generic.List<DataContainer> DataContainersInOrder
      => Database.DataContainers.OrderBy(f => f.Order).ToList();

    /// <summary>
    /// Whether the data container of the selected node can be deleted.
    /// </summary>
    private bool CanDeleteDataContainer()
    {
      // At least one data container always remains. Deleting is refused once only one is left.
      return !IsReadOnly && SelectedNode is DataContainerNodeViewModel && Database.DataContainers.Count > 1;
    }

    /// <summary>
    /// Whether the data container of the selected node can be moved.
    /// </summary>
    /// <param name="direction">Direction; eg -1 or 1.</param>
    private bool CanMoveDataContainer(int direction)
    {
      if (IsReadOnly || SelectedNode is not DataContainerNodeViewModel node)
      { return false; }

      // Positions come from sorting by Order, not from the order in the list. For example, with
      // orders 30, 10, 20, the container with order 10 is at position 0.
      System.Collections.Generic.List<DataContainer> ordered = DataContainersInOrder;

      int position = ordered.IndexOf(node.DataContainer);

      // Moving is allowed only when the neighbour exists. With 3 containers, position 0 cannot
      // move by -1 and position 2 cannot move by 1.
      return position >= 0 && position + direction >= 0 && position + direction < ordered.Count;
    }

    /// <summary>
    /// Adds a data container to the database.
    /// </summary>
    private void AddDataContainer()
    {
      try
      {
        // Orders step by 10 past the highest order. For example, orders 10 and 20 give 30; with no
        // containers the first one gets 10.
        int nextOrder = Database.DataContainers.Count == 0 ? 10 : Database.DataContainers.Max(f => f.Order) + 10;

        // The selected container's driver is offered as the default choice. This is read before
        // AddNodes rebuilds the nodes, because rebuilding resets the selection.
        string driverName = ChooseDriver?.Invoke((SelectedNode as DataContainerNodeViewModel)?.DataContainer.ProviderName);

        // A cancelled choice, or a missing ChooseDriver, adds nothing.
        if (string.IsNullOrEmpty(driverName))
        { return; }

        SerializableDataContainer added = new SerializableDataContainer(Owner, ExecutionOptions
                                                                      , nextOrder
                                                                      , driverName
                                                                      , null
                                                                      , false
                                                                      , true
                                                                      , DefaultAliasFor(Database, driverName)
                                                                      , null, Editability.Auto, Editability.Auto, null, null, null, null
                                                                       );

        Database.DataContainers.Add(added);

        // Rebuilding the nodes also captures any text edits from the current forms.
        AddNodes(Owner, ExecutionOptions, Database);

        // AddNodes selects the database node. The new container is selected here instead, falling
        // back to the database node if it is not found.
        SelectedNode = Nodes.OfType<DataContainerNodeViewModel>().FirstOrDefault(f => f.DataContainer == added) ?? SelectedNode;
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e, false, null, true);
      }
    }

    /// <summary>
    /// Alias suggested for a data container of the given driver.
    /// </summary>
    /// <param name="database">Database the data container is added to.</param>
    /// <param name="driverName">Name of the driver, eg adm or adoal.</param>
    private string DefaultAliasFor(SerializableDatabase database, string driverName)
    {
      string prefix = DefaultPrefixFor(Owner, ExecutionOptions, driverName);

      // Aliases are compared ignoring case, so "ADM" counts as already taken when "adm" exists.
      if (System.Linq.Enumerable.Any(database.DataContainers, f => string.Equals(f.Alias, prefix, System.StringComparison.OrdinalIgnoreCase)) == false)
      { return prefix; }

      // Numbers 2 to 99 are tried in turn. For example, with "adm" and "adm2" already taken, the
      // result is "adm3".
      for (int number = 2; number < 100; number++)
      {
        string candidate = prefix + number.ToString(System.Globalization.CultureInfo.InvariantCulture);

        if (System.Linq.Enumerable.Any(database.DataContainers, f => string.Equals(f.Alias, candidate, System.StringComparison.OrdinalIgnoreCase)) == false)
        { return candidate; }
      }

      // When all 99 candidates are taken, the bare prefix is returned.
      return prefix;
    }

    internal static string DefaultPrefixFor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string driverName)
    {
      // With no driver name, "dc" is used.
      if (string.IsNullOrEmpty(driverName))
      { return "dc"; }

      try
      {
        IProviderManager providerManager = ((DataContextBase)DataContext.Current)?.GetConnectionManager(owner, executionOptions);

        if (providerManager?.InstantiateProvider(owner, executionOptions, null, driverName) is GenericProvider genericProvider
         && string.IsNullOrWhiteSpace(genericProvider.ShortName) == false)
        {
          // A short name declared by a generic provider takes precedence. It is trimmed and
          // lower-cased.
          return genericProvider.ShortName.Trim().ToLowerInvariant();
        }
      }
      catch (Exception exception)
      {
        // Failing to instantiate the driver is only traced. The name-based fallback below is used
        // instead.
        DraritixTrace.WriteLine(owner
                                , executionOptions
                                , "The short name of the driver '" + driverName + "' could not be read: " + exception.Message
                                , "itgendle006"
                                , null
                                , null
                                , null
                                , null
                                , LoggingLevel.Error
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , exception.GetNoExecutionOptionsHandlerId()
                                 );
      }

      // The fallback is the first three letters lower-cased; for example, "Oracle" gives "ora".
      // Shorter names are used whole.
      if (driverName.Length > 3)
      {
        return driverName.Substring(0, 3).ToLowerInvariant();
      }

      return driverName.ToLowerInvariant();
    }

    /// <summary>
    /// Removes the data container of the selected node.
    /// </summary>
    private void DeleteDataContainer()
    {
      try
      {
        if (SelectedNode is not DataContainerNodeViewModel node)
        { return; }

        // The command's predicate keeps this from removing the last container. The method itself
        // does not check it.
        Database.DataContainers.Remove(node.DataContainer);

        // After the rebuild, the database node is selected.
        AddNodes(Owner, ExecutionOptions, Database);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e, false, null, true);
      }
    }

    /// <summary>
    /// Moves the data container of the selected node up or down in the order.
    /// </summary>
    /// <param name="direction">Direction; eg -1 or 1.</param>
    private void MoveDataContainer(int direction)
    {
      try
      {
        DatabaseEditorNodeViewModel selected = SelectedNode;

        if (selected is not DataContainerNodeViewModel node)
        { return; }

        System.Collections.Generic.List<DataContainer> ordered = DataContainersInOrder;

        int position = ordered.IndexOf(node.DataContainer);

        // The same bounds as CanMoveDataContainer are checked again, because the command may run
        // without a fresh CanExecute.
        if (position < 0 || position + direction < 0 || position + direction >= ordered.Count)
        { return; }

        DataContainer neighbour = ordered[position + direction];

        int previousOrder = node.DataContainer.Order;

        // The two Order values are swapped; the list itself is not reordered. For example, orders
        // 10 and 20 become 20 and 10, and every other container keeps its order.
        node.DataContainer.Order = neighbour.Order;
        neighbour.Order          = previousOrder;

        AddNodes(Owner, ExecutionOptions, Database);

        // The moved container is selected again, because AddNodes selected the database node.
        SelectedNode = Nodes.OfType<DataContainerNodeViewModel>().FirstOrDefault(f => f.DataContainer == node.DataContainer) ?? SelectedNode;
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e, false, null, true);
      }
    }

    #endregion // Actions

    #region Helper methods

    /// <summary>
    /// Whether this editor holds a different database than the one loaded.
    /// </summary>
    public bool HasChanges
    {
      // The comparison is ordinal, so any difference at all in the fingerprint counts as a change.
      get => !string.Equals(Database.GetFingerprint(Owner, ExecutionOptions), _originalFingerprint, StringComparison.Ordinal);
    }

    /// <summary>
    /// Adds the nodes of the database.
    /// </summary>
    /// <param name="owner">State the call belongs to.</param>
    /// <param name="executionOptions">Executionoptions of the call.</param>
    /// <param name="database">Database being edited.</param>
    private void AddNodes(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SerializableDatabase database)
    {
      // The text that was edited this session is parsed before these nodes are rebuilt, because rebuilding drops them.

      CaptureTextEdits();

      // Clearing drops the connection forms. That is why CaptureTextEdits has to run first.
      _nodes.Clear();

      var databaseNode = new DatabaseNodeViewModel(database);

      _nodes.Add(databaseNode);

      // The drivers and their icons come from the platform.

      IProviderManager providerManager = ((DataContextBase)DataContext.Current)?.GetConnectionManager(owner, executionOptions);

      foreach (var dataContainer in database.DataContainers.OrderBy(t => t.Order))
      {
        // Only serializable containers get a connection form. Others get a node without one, which
        // CaptureTextEdits and EditAsText skip.
        ConnectionFormViewModel connectionForm = dataContainer is SerializableDataContainer serializableDataContainer ? new ConnectionFormViewModel(owner, executionOptions, providerManager, serializableDataContainer) : null;

        // Credential containers always show the fixed credentials icon. Other containers ask their
        // driver for one.
        System.Windows.Media.ImageSource icon = dataContainer is SerializableCredentialsDataContainer ? UtilityBase.Current?.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/draritix_credentials_server_16.png") : GetProviderIcon(owner, executionOptions, providerManager, dataContainer.ProviderName);

        var dataNode = new DataContainerNodeViewModel(dataContainer, connectionForm)
                       {
                         Icon = icon
                       };

        // The database node shows the icon of the first container, in order, that has one.
        databaseNode.Icon ??= dataNode.Icon;

        _nodes.Add(dataNode);
      }

      int failovers = Database.FailOvers?.Count ?? 0;
      int providers = Database.Providers?.Count ?? 0;

      // The node for obsolete members appears only when there is at least one fail-over or
      // provider entry.
      if (failovers > 0 || providers > 0)
      {
        _nodes.Add(new ObsoleteNodeViewModel(failovers, providers, StringifyFormat.FormatSafe(TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_obsolete_par2", "Obsolete members ({0} fail-over, {1} providers)"), failovers, providers)));
      }

      // Every rebuild ends with the database node selected. Callers that want a different
      // selection set it afterwards.
      SelectedNode = databaseNode;
    }

    /// <summary>
    /// Retrieves the icon of a data provider.
    /// </summary>
    /// <param name="owner">State the call belongs to.</param>
    /// <param name="executionOptions">Executionoptions of the call.</param>
    /// <param name="providerManager">Manager that instantiates providers.</param>
    /// <param name="providerName">Name of the provider.</param>
    private static System.Windows.Media.ImageSource GetProviderIcon(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IProviderManager providerManager, string providerName)
    {
      // Without a provider manager or a driver name, no icon is shown.
      if (providerManager is null || string.IsNullOrEmpty(providerName))
      { return null; }

      try
      {
        IDataProvider dataProvider = providerManager.InstantiateProvider(owner, executionOptions, null, providerName);

        // A driver with no 16-pixel icon name shows none.
        return string.IsNullOrEmpty(dataProvider.IconResourceName16)
               ? null
               : UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, "/Resources/" + dataProvider.IconResourceName16);
      }
      catch (Exception e)
      {
        DraritixTrace.WriteLine(owner
                                , executionOptions
                                , "The icon of the driver '" + providerName + "' could not be loaded: " + e.Message
                                , "itgendle006"
                                , null
                                , null
                                , null
                                , null
                                , LoggingLevel.Error
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , null
                                , e.GetNoExecutionOptionsHandlerId()
                                 );

        // A driver that cannot be loaded gets no icon instead of breaking the node list.
        return null;
      }
    }

    /// <summary>
    /// Whether a file could be opened again for writing.
    /// </summary>
    /// <param name="owner">State the call belongs to.</param>
    /// <param name="executionOptions">Executionoptions of the call.</param>
    /// <param name="fileNamePath">File to ask about.</param>
    private bool IsWritable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string fileNamePath)
    {
      // A file missing from the list counts as not writable. That makes the definition an
      // adoption.
      return _service.ListFiles(owner, executionOptions, true).FirstOrDefault(f => string.Equals(f.FileNamePath, fileNamePath, StringComparison.OrdinalIgnoreCase))?.IsWritable ?? false;
    }

    /// <summary>
    /// Collects the members edited as text and applies any connection string edited as text at all.
    /// </summary>
    private void CaptureTextEdits()
    {
      // This runs at every rebuild and at Save. Results accumulate in the two collections, so
      // edits made in forms that were later dropped are kept.
      foreach (DataContainerNodeViewModel node in _nodes.OfType<DataContainerNodeViewModel>())
      {
        ConnectionFormViewModel connectionForm = node.ConnectionForm;

        if (connectionForm is null)
        { continue; }

        // With parts the connection string is composed as it is stored; a connection string edited as text is parsed
        // first, so the part fields show what the text holds.

        if (connectionForm.IsEditingAsText)
        { connectionForm.ApplyText(connectionForm.ConnectionString); }

        // Keywords are kept per container instance and compared ignoring case. Entries for removed
        // containers stay here, but BuildChanges only visits current containers.
        if (_changedMembers.TryGetValue(node.DataContainer, out HashSet<string> keywords) == false)
        {
          keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
          _changedMembers.Add(node.DataContainer, keywords);
        }

        // Keywords are unioned, so a keyword changed in an earlier form stays recorded after later
        // rebuilds.
        keywords.UnionWith(connectionForm.GetChangedKeywords());

        if (connectionForm.WasEditedAsText)
        { _textEditedDataContainers.Add(node.DataContainer); }
      }
    }

    /// <summary>
    /// Builds the changes to be written with the database.
    /// </summary>
    private System.Collections.Generic.List<DefinitionChange> BuildChanges()
    {
      // Differences in the whole connection string are dropped here. They are replaced below by
      // the keyword-level changes recorded for each container.
      var changes = DefinitionChanges.Compare(Owner, ExecutionOptions
                                            , _roundTripReference
                                            , Database).Where(f => string.Equals(f.Member, "connectionString", StringComparison.Ordinal) == false).ToList();

      foreach (var dataContainer in Database.DataContainers)
      {
        string dataContainerLabel = dataContainer.GetLabel();

        if (_changedMembers.TryGetValue(dataContainer, out HashSet<string> keywords))
        {
          // Each changed keyword becomes its own change for "connectionString" under the
          // container's label.
          changes.AddRange(keywords.Select(f => new DefinitionChange(dataContainerLabel, "connectionString", f)));
        }

        if (_textEditedDataContainers.Contains(dataContainer))
        {
          // A null keyword marks the whole connection string of a container that was edited as
          // text, even when the text matched the parts.
          changes.Add(new DefinitionChange(dataContainerLabel, "connectionString", null));
        }
      }

      return changes;
    }

    /// <summary>
    /// Checks the definition for members that nothing running the platform accepts.
    /// </summary>
    private void CheckBeforeSave()
    {
      // No reasons means the definition is saved as it is.
      var reasons = Database.GetInvalidReasons(Owner, ExecutionOptions);

      if (reasons.Count() == 0)
      { return; }

      string databaseLabel = _groupName + "\\" + Database.Name;

      // Throwing stops Save before anything is written. The message joins the lead sentence and
      // every reason with spaces.
      throw new ValidationException(Owner, ExecutionOptions
                                   , "itgendle022"
                                   , string.Join(" ", new[] { StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_dle022_msg_par1", "The database '{0}' was not saved, since the log on window would not offer it."), databaseLabel) }.Concat(reasons))
                                   , TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_dle022_hint", "Please correct the definition and save again.")
                                   , null
                                   , databaseLabel
                                   , null
                                   , false
                                   , null
                                   , true
                                    );
    }

    /// <summary>
    /// Saves the definition into the settings file of this product.
    /// </summary>
    private void Save()
    {
      try
      {
        // Text still open in a form is parsed first, so the check and the changes see it.
        CaptureTextEdits();

        // Validation comes before writing, so an invalid definition never reaches the file.
        CheckBeforeSave();

        var saved = _service.SaveDatabase(Owner, ExecutionOptions
                                        , _snapshot
                                        , _groupName
                                        , Database
                                        , BuildChanges()
                                        , _originalDatabase);

        // References are renamed from the name as read to the saved name, using the unchanged
        // identifier. When FullName is null, the group and name are joined with a backslash.
        DatabaseReferences.Rename(Owner, ExecutionOptions, _groupName + "\\" + _originalName
                                , Database.FullName ?? (_groupName + "\\" + Database.Name)
                                , Database.Id);

        // The notice about lost comments or trailing commas is shown only for the first write of
        // such a file.
        if (saved.FirstWriteOfHandWrittenFile)
        {
          GenericUIHelper.ReportMessage(Owner, ExecutionOptions
                                      , null
                                      , StringifyFormat.FormatSafe(TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_comments_lost_par1", "The settings file '{0}' held comments or trailing commas, which this product does not write back. They are gone from the file; the copy in the backup folder still has them.")
                                                                 , saved.Snapshot.FileNamePath)
                                      , null
                                      , null
                                      , MessageType.Information
                                      , "itgendle003"
                                       );
        }

        // The window closes only after a successful save. On any exception it stays open with the
        // edits.
        Close(true);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, e, false, null, true);
      }
    }

    /// <summary>
    /// Tests the connection the definition describes.
    /// </summary>
    private void TestDatabase()
    {
      WindowHelper?.ShowDatabaseTestForDefinition(Owner, ExecutionOptions, _groupName, Database);
    }

    /// <summary>
    /// Deletes the database definition.
    /// </summary>
    private void DeleteDatabase()
    {
      // The window closes after the delete dialog has been shown, whatever happened in it.
      WindowHelper?.ShowDeleteDatabaseForDefinition(Owner, ExecutionOptions, _groupName, Database, TargetFileNamePath);

      Close(true);
    }

    /// <summary>
    /// Opens the editor of the selected data container, either as text or in pieces.
    /// </summary>
    private void EditAsText()
    {
      if (SelectedNode is DataContainerNodeViewModel node && node.ConnectionForm != null)
      {
        // When leaving text mode, the text is applied first, so the part fields show what the text
        // holds before switching back.
        if (node.ConnectionForm.IsEditingAsText)
        { node.ConnectionForm.ApplyText(node.ConnectionForm.ConnectionString); }

        node.ConnectionForm.IsEditingAsText = !node.ConnectionForm.IsEditingAsText;
      }
    }

    #endregion // Helper methods
  }
}
