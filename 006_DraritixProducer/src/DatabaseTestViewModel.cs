using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Cloud;
using Draritix.Producer;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// The modal window model of the test of the server connections of one database: one row per configured server
/// connection, with the provider name enriched with a bitmap of the driver of that connection, kept up to date
/// while the test runs.
/// </summary>
public class DatabaseTestViewModel
  : AsyncNotifyViewModel
{
  private readonly SerializableDatabase database;
  private readonly string groupName;
  private readonly IDatabaseEditorHost? host;

  private CancellationTokenSource? cancellation;

  private readonly RelayCommand startCommand;
  private readonly RelayCommand cancelTestCommand;

  public DatabaseTestViewModel(GlobalState owner, ExecutionOptions executionOptions, String groupName, SerializableDatabase database, IDatabaseEditorHost? host = null  )
    : base(owner, executionOptions)
  {
    // A missing database is rejected here, so every later member may read the definition without a
    // null check.
    this.database = database ?? throw new DraritixSystemException(owner, executionOptions, "itgendbt001", "Missing database.");
    this.groupName= groupName;
    this.host     = host;

    Rows= new AsyncObservableCollection<TestRowViewModel>();

    // Rows are built before the commands exist; the null-conditional calls in OnValueChanged cover
    // the window where IsTesting could change before the commands are assigned.
    BuildRows(owner, executionOptions);

    startCommand = new RelayCommand(
      (o) =>
        {
          Start();
        },
      (o) => !IsTesting);

    cancelTestCommand = new RelayCommand(
      (o) =>
        {
          CancelTest();
        },
      (o) => IsTesting);

    StartCommand       = startCommand;
    CancelTestCommand  = cancelTestCommand;
    CopyDetailsCommand = new RelayCommand((o) => CopyDetails());

  }

  public AsyncObservableCollection<TestRowViewModel> Rows { get;  }

  /// <summary>
  /// Whether a test run is in progress.
  /// </summary>
  public Boolean IsTesting
  {
    get => GetValue<Boolean>();
    set => SetValue(value);
  }

  /// <summary>
  /// The currently selected test result row, if any.
  /// </summary>
  public TestRowViewModel? SelectedRow
  {
    get => GetValue<TestRowViewModel?>();
    set => SetValue(value);
  }

  /// <summary>
  /// Whether a test result row is selected.
  /// </summary>
  public Boolean HasSelection
  {
    get => GetValue<Boolean>();
    private set => SetValue(value);
  }

  /// <inheritdoc />
  protected override void OnValueChanged(String propertyName, Object? oldValue, Object? newValue)
  {
    switch (propertyName)
    {
          case nameof(IsTesting):
            // Both commands read IsTesting in their can-execute test, so each must be re-queried
            // whenever it flips, otherwise Start and Cancel stay greyed out or enabled after a
            // run.
            startCommand?.UpdateCanExecuteState();

            cancelTestCommand?.UpdateCanExecuteState();

            break;

      case nameof(SelectedRow):
        // HasSelection is derived, never set on its own, so it always mirrors whether SelectedRow
        // is null.
        HasSelection= newValue != null;

        break;
    }
  }

  public String TitleText => DataContext.Current.Translations.fenladex_dde_test_title_par2.FormatSafe(groupName, database.Name);

  public ICommand StartCommand { get; }

  public ICommand CancelTestCommand { get; }

  public ICommand CopyDetailsCommand { get; }

  /// <summary>
  /// Builds the test rows of the database from the configured server connections.
  /// </summary>
  /// <remarks>
  /// The driver of a server connection is only instantiated to enrich its icon: instantiating it opens no connection, so
  /// the rows can be built without testing them.
  /// </remarks>
  private void BuildRows(GlobalState owner, ExecutionOptions executionOptions)
  {
    var t= DataContext.Current.Translations;

    Rows.Clear();

    // Rows are ordered by Order here and again in RunAll; both must use the same ordering because
    // RunAll pairs containers and rows by index.
    foreach (var dataContainer in database.DataContainers.OrderBy(x => x.Order))
    {
      Object?      icon  = null;
      String       label = dataContainer.ProviderName ?? string.Empty;
      String       kind  = dataContainer.Alias;
      String       providerName= dataContainer.ProviderName ?? string.Empty;

      // A credentials server has no driver name of its own for the icon lookup, so it gets a fixed
      // provider name, a translated label and its segment or, when the segment is empty, its
      // server URL as kind.
      if (dataContainer is SerializableCredentialsDataContainer)
      {
        label     = t.fenladex_dde_test_cred_server;
        kind      = string.IsNullOrEmpty(((SerializableCredentialsDataContainer)dataContainer).DatabaseSegment) ? ((SerializableCredentialsDataContainer)dataContainer).ServerUrl : ((SerializableCredentialsDataContainer)dataContainer).DatabaseSegment;
        providerName= "DraritixOAuthCredentialsServer";
      }

      // Icon and label enrichment is cosmetic: any failure is only traced and the row is still
      // added with the plain provider name and no icon.
      try
      {
        var connectionDataProvider = string.IsNullOrEmpty(providerName) ? null : DataContext.Current?.GetConnectionManager(owner, executionOptions)
          ?.InstantiateProvider(owner, executionOptions, null, providerName);
        var iconResourceName= connectionDataProvider?.IconResourceName16;

        if (host != null && iconResourceName is not null and not "")
        {
          icon = host.CreateIcon(iconResourceName);
        }

        if (connectionDataProvider is GenericProvider genericProvider && !string.IsNullOrEmpty(genericProvider.DisplayName))
        {
          label = (((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, genericProvider.DisplayName)) ?? label;
        }
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"The icon of the driver '{dataContainer.ProviderName}' could not be loaded: {ex.Message}",
          "itgendbt002",
          LoggingLevel.Warning,
          noExecutionOptionsHandlerId: ex.GetNoExecutionOptionsHandlerId());
      }

      var row= new TestRowViewModel(kind, label, icon)
                 {
                   StateText = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_not_tested")
                 };

      AddCredentialsChildren(owner, executionOptions, dataContainer, row);

      Rows.Add(row);
    }

    SelectedRow= Rows.FirstOrDefault();
  }

  /// <summary>
  /// Adds the connections of the data containers list below a Credentials server connection.
  /// </summary>
  /// <remarks>
  /// A data containers list of '*' leaves the children unresolved, the
  /// connections resolved by the Credentials Server are not reported in the definition.
  /// </remarks>
  private void AddCredentialsChildren(GlobalState owner, ExecutionOptions executionOptions, DataContainer dataContainer, TestRowViewModel row)
  {
    var credentialsDataContainer= dataContainer as SerializableCredentialsDataContainer;

    if (credentialsDataContainer is null)
    {
      return;
    }

    var listedDataContainerList= credentialsDataContainer.DataContainerList;

    // A list of '*' means the server decides which connections it resolves, so no children can be
    // shown before a test.
    if (string.IsNullOrEmpty(listedDataContainerList) || string.Equals(listedDataContainerList, "*", StringComparison.OrdinalIgnoreCase))
    {
      return;
    }

    foreach (var resolvedContainerId in listedDataContainerList.SplitCsv().SelectMany(field => field))
    {
      // Blank and '*' entries inside a list are skipped for the same reason, so "a, ,*,b" yields
      // only the children a and b.
      if (string.IsNullOrWhiteSpace(resolvedContainerId) || string.Equals(resolvedContainerId, "*", StringComparison.OrdinalIgnoreCase))
      {
        continue;
      }

      row.Children.Add(
        new TestRowViewModel(resolvedContainerId.Trim(), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_cred_server"), row.Icon)
          {
            StateText = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_not_tested"),
            Summary   = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_cred_child")
          });
    }
  }

  /// <summary>
  /// Starts the test of all server connections on a background thread.
  /// </summary>
  private void Start()
  {
    // A previous run's source is disposed before being replaced; a run still holding its old token
    // keeps working with that token.
    cancellation?.Dispose();
    cancellation= new CancellationTokenSource();

    var token= cancellation.Token;

    IsTesting= true;

    // The run is not awaited; IsTesting is reset by RunAll itself, so exceptions are not observed
    // here.
    Task.Run(() => RunAll(token));
  }

  /// <summary>
  /// Cancels the running test (if any).
  /// </summary>
  private void CancelTest()
  {
    cancellation?.Cancel();
  }

  /// <summary>
  /// Tests all server connections sequentially, updating the rows as they start and complete.
  /// </summary>
  private void RunAll(CancellationToken token)
  {
    try
    {
      var dataContainers= database.DataContainers.OrderBy(x => x.Order).ToList();

      // Bounded by both counts so that a definition changed after the rows were built cannot index
      // past the rows.
      for (var i= 0; i < dataContainers.Count && i < Rows.Count; i++)
      {
        // Once cancelled, every remaining row is marked Cancelled instead of breaking out, so no
        // row keeps a stale "not tested" or earlier result; a connection already being tested runs
        // to completion.
        if (token.IsCancellationRequested)
        {
          Rows[i].State     = DatabaseTestState.Cancelled;
          Rows[i].StateText = DataContext.Current.Translations.fenladex_dde_test_cancelled;

          continue;
        }

        RunOne(dataContainers[i], Rows[i]);
      }
    }
    finally
    {
      // Reset in finally so the commands become usable again even when a row throws outside
      // RunOne's own handling.
      IsTesting= false;
    }
  }

  /// <summary>
  /// Tests a Credentials Server connection: the Database endpoint returns the concrete connections resolved for the
  /// logon credentials.
  /// </summary>
  /// <remarks>
  /// The resolved connections are reported as the children of the tested row, so the user sees exactly where
  /// the generic query points.
  /// </remarks>
  private void RunCredentials(SerializableCredentialsDataContainer dataContainer, TestRowViewModel row, DateTime startUtc)
  {
    var t= DataContext.Current.Translations;

    var connectionManager= DataContext.Current?.GetConnectionManager(Owner, ExecutionOptions);

    if (connectionManager is null)
    {
      throw new ValidationException(Owner, ExecutionOptions, "itgendbt013", t.fenladex_dde_test_no_manager);
    }

    var credentials= new Credentials(Owner, ExecutionOptions, dataContainer.DefaultUserLogonCode, dataContainer.DefaultPassword, null);

    CloudDatabaseConnectionInfo cloudDatabaseConnectionInfo;

    using (TraceActivity.Start(Owner, ExecutionOptions, "Test Credentials Server database", ActivityKind.Internal, "itgendbt016"))
    {
      // Called inside the trace activity so the duration of the remote resolution is recorded
      // under its own activity.
      cloudDatabaseConnectionInfo= DraritixOAuthCredentialsServerProvider.GetDatabaseConnectionInfo(Owner, ExecutionOptions, null, connectionManager, dataContainer, credentials, database.Name);
    }

    row.State         = DatabaseTestState.Resolved;
    row.StateText     = t.fenladex_dde_test_resolved;
    // Set here because the early return in RunOne skips its normal result code, although its
    // finally block overwrites it shortly after.
    row.DurationMs    = (DateTime.UtcNow - startUtc).TotalMilliseconds;
    row.Version       = cloudDatabaseConnectionInfo.Name;
    row.Summary       = t.fenladex_dde_test_cred_count_par1.FormatSafe(cloudDatabaseConnectionInfo.DataContainers.Count);

    // The children listed from the definition before the test are replaced by the connections the
    // server actually resolved.
    row.Children.Clear();

    foreach (var dataContainerConnectionInfo in cloudDatabaseConnectionInfo.DataContainers.OrderBy(x => x.ExecutionOrder))
    {
      row.Children.Add(
        new TestRowViewModel(dataContainerConnectionInfo.Alias, dataContainerConnectionInfo.Name ?? string.Empty, row.Icon)
          {
            State     = DatabaseTestState.Resolved,
            StateText = t.fenladex_dde_test_resolved,
            Summary   = t.fenladex_dde_test_cred_child
          });
    }
  }

  /// <summary>
  /// Tests one server connection: the driver of the connection is instantiated and its Database endpoint is called with
  /// the credentials of the definition, exactly as in a regular query.
  /// </summary>
  private void RunOne(DataContainer dataContainer, TestRowViewModel row)
  {
    row.State     = DatabaseTestState.Testing;
    row.StateText = DataContext.Current.Translations.fenladex_dde_test_testing;
    // All result fields are cleared first so a rerun never shows the version, error or tips of the
    // previous run next to the new state.
    row.Version   = null;
    row.Error     = null;
    row.KindRequest  = null;
    row.NaturalKey   = null;
    row.Summary   = null;
    row.MessageCode     = null;
    row.Hint      = null;
    row.Tips      = null;
    row.TipsHeader= null;

    var startUtc= DateTime.UtcNow;

    IConnectionDataProvider? connectionDataProvider= null;

    try
    {
      if (dataContainer is SerializableCredentialsDataContainer credentialsDataContainer)
      {
        // Credentials servers are resolved through the server instead of opened through a driver;
        // the finally below still records the duration and closes nothing since no provider was
        // created.
        RunCredentials(credentialsDataContainer, row, startUtc);
        return;
      }

      var providerName= dataContainer.ProviderName;

      if (string.IsNullOrEmpty(providerName))
      {
        throw new ValidationException(Owner, ExecutionOptions, "itgendbt003", DataContext.Current.Translations.fenladex_dde_test_no_driver, DataContext.Current.Translations.fenladex_dde_test_no_driver_hint);
      }

      connectionDataProvider= DataContext.Current
        .GetConnectionManager(Owner, ExecutionOptions)
        .InstantiateProvider(Owner, ExecutionOptions, providerName);

      connectionDataProvider.Open(Owner, ExecutionOptions, null, database, dataContainer, null, null, false, out _);

      var credentialsConnection= dataContainer is SerializableCredentialsDataContainer;

      row.State     = credentialsConnection ? DatabaseTestState.Resolved : DatabaseTestState.Connected;
      row.StateText = credentialsConnection ? DataContext.Current.Translations.fenladex_dde_test_resolved : DataContext.Current.Translations.fenladex_dde_test_connected;
      row.Version   = connectionDataProvider.GetDatabaseVersion(Owner, ExecutionOptions) ?? DataContext.Current.Translations.fenladex_dde_test_no_version;
      row.Summary   = row.Version;
    }
    catch (Exception ex)
    {
      // Falls back to itgendbt004 when the exception carries no message code, so every failed row
      // has a code for the tips lookup and the copied details.
      var messageCode= ValidationException.GetMessageCodeDefaulted(ex, "itgendbt004");

      row.State= DatabaseTestState.Failed;
      row.StateText= DataContext.Current.Translations.fenladex_dde_test_failed;
      row.Error    = StripMessageCode(ex.Message, messageCode);
      row.MessageCode   = messageCode;
      // The kind request and natural key may sit on any exception in the inner chain, either typed
      // or in the Data dictionary.
      row.KindRequest  = ReadFact(ex, x => (x as ValidationException)?.KindRequest, "draritix-exception-kind-request");
      row.NaturalKey   = ReadFact(ex, x => (x as ValidationException)?.NaturalKey, "draritix-exception-natural-key");
      row.Hint     = ex.Message;
      row.Summary  = row.Error;

      LoadTips(row, messageCode);
    }
    finally
    {
      // Duration covers success, failure and the credentials path alike, so every tested row gets
      // a time.
      row.DurationMs= (DateTime.UtcNow - startUtc).TotalMilliseconds;

      // A failing close is only traced so that it cannot overwrite the connect result already set
      // on the row.
      try
      {
        connectionDataProvider?.Close(Owner, ExecutionOptions, null);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          Owner,
          ExecutionOptions,
          $"The test connection of '{row.Label}' could not be closed: {ex.Message}",
          "itgendbt005",
          LoggingLevel.Warning,
          noExecutionOptionsHandlerId: ex.GetNoExecutionOptionsHandlerId());
      }
    }
  }

  /// <summary>
  /// Loads the online help tips on the message code of a failed test asynchronously, as those live in the cloud.
  /// </summary>
  /// <remarks>
  /// The lookup is asynchronous by design, a test must not fail due to the absence of network access.
  /// </remarks>
  private void LoadTips(TestRowViewModel row, String? messageCode)
  {
    if (string.IsNullOrEmpty(messageCode))
    {
      return;
    }

    // Before the utilities are initialized the user's language is not available, so the default
    // language is used.
    var languageCode= UtilityBaseCore.CurrentInitialized ? UserSettings.LastLanguage :  KnownLanguages.DefaultLanguageCode;

    Task.Run(() =>
               {
                 try
                 {
                   var connectionManager= DataContext.Current.GetConnectionManager(Owner, ExecutionOptions);

                   var draretro= Basics.DraretroUtility.GetDraretro(Owner, ExecutionOptions);
                   var iuid= IuidUtility.GetIuid(Owner, ExecutionOptions, null, connectionManager, draretro);

                   var response= CustomerServiceClientUtility.GetOnlineHelpTips(Owner, ExecutionOptions, null, connectionManager, draretro, iuid, null, messageCode, languageCode, languageCode, "en", false, 3, true, true, true, null, null, null, "itgendbt014");

                   // An empty or missing answer leaves Tips and TipsHeader null, as RunOne cleared
                   // them.
                   if ((response?.OnlineHelpTips?.Count ?? 0) == 0)
                   {
                     return;
                   }

                   // The tips collection is bound by the view, so it is replaced on the interface
                   // thread.
                   RunOnInterfaceThread(() =>
                                          {
                                            row.Tips= new ObservableCollection<ErrorTipsViewModel>(response.OnlineHelpTips
                                              .Select(t => new ErrorTipsViewModel(Owner, ExecutionOptions, messageCode, t.Title ?? string.Empty, t.ReadMoreUrl ?? string.Empty, t.IsQuestion, t.HasAnswer)));
                                            row.TipsHeader= DataContext.Current.Translations.fenladex_related_forums_topics;
                                          });
                 }
                 catch (Exception ex)
                 {
                   // Best effort, a failed lookup must not disturb the test itself.
                   DraritixTrace.WriteLine(
                     Owner,
                     ExecutionOptions,
                     $"Retrieving the tips on message code '{messageCode}' for the test failed: {ex.Message}",
                     "itgendbt015",
                     LoggingLevel.Info,
                     null,
                     messageCode,
                     noExecutionOptionsHandlerId: ex.GetNoExecutionOptionsHandlerId());
                 }
               });
  }

  /// <summary>
  /// Runs the action on the interface thread.
  /// </summary>
  private void RunOnInterfaceThread(Action action)
  {
    // Runs inline when already on the interface thread; otherwise it is posted and runs later, not
    // before this method returns.
    if (Dispatcher.CheckAccess())
    {
      action();
      return;
    }

    Dispatcher.Post(action);
  }

  /// <summary>
  /// Reads a fact of the diagnostic facets of an exception chain: the strongly typed property of the typed
  /// occupants or the data dictionary of a generic carrier.
  /// </summary>
  private static String? ReadFact(Exception exception, Func<Exception, String?> fromException, String dataKey)
  {
    // Walks from the outer exception inward and returns the first non-empty value; per exception
    // the typed property wins over the Data entry.
    for (var current= exception; current != null; current= current.InnerException)
    {
      var propertyValue= fromException(current);

      if (!string.IsNullOrEmpty(propertyValue))
      {
        return propertyValue;
      }

      var dataValue= current.Data[dataKey]?.ToString();

      if (!string.IsNullOrEmpty(dataValue))
      {
        return dataValue;
      }
    }

    return null;
  }

  /// <summary>
  /// Removes the message code prefix of a message text, that prefix is shown as a separate column.
  /// </summary>
  private static String StripMessageCode(String message, String? messageCode)
  {
    if (string.IsNullOrEmpty(message) || string.IsNullOrEmpty(messageCode))
    {
      return message ?? string.Empty;
    }

    var prefix= messageCode + ": ";

    // With code "ABC1" the message "abc1: Timeout" becomes "Timeout"; the prefix match ignores
    // case, and a message without the exact "code: " prefix stays unchanged.
    return message.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? message.Substring(prefix.Length) : message;
  }

  /// <summary>
  /// Copies the state, duration and details of all test rows and their children to the system clipboard.
  /// </summary>
  private void CopyDetails()
  {
    // Without a host there is no clipboard access, so copying does nothing.
    if (host == null)
    {
      return;
    }

    try
    {
      var sb= new StringBuilder(512);

      foreach (var testRowViewModel in Rows)
      {
        // Formatted invariantly so the copied text, such as "1,234 ms", does not depend on the
        // user's culture.
        sb.AppendLine(FormattableString.Invariant($"{testRowViewModel.Label}: {testRowViewModel.StateText} ({testRowViewModel.DurationMs:N0} ms) {testRowViewModel.MessageCode} {testRowViewModel.Summary} {testRowViewModel.KindRequest} {testRowViewModel.NaturalKey}"));

        foreach (var child in testRowViewModel.Children)
        {
          sb.AppendLine(FormattableString.Invariant($"  {child.Label}: {child.StateText} ({child.DurationMs:N0} ms) {child.MessageCode} {child.Summary} {child.KindRequest} {child.NaturalKey}"));
        }
      }

      host.SetClipboardText(Owner, ExecutionOptions, "itgenpbc001", sb.ToString());
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, ex);
    }
  }
}
