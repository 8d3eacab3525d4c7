using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Cloud;
using Draritix.Data.Providers.OAuth;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Tests whether the cloud/database connections of a serializable database can be opened.
    ///
    /// The tests mirror the tree structure of the databases editor.
    ///
    /// For a plain data container the specific driver is instantiated and opened, performing
    /// an actual connect and log-on. For a serializable credentials data container the
    /// central server is called to resolve the credentials. The data containers it hands
    /// over are listed below it.
    ///
    /// Tests run one at a time, in the order of execution, on a background task. The UI
    /// remains responsive and the test can be cancelled.
    /// </summary>
    public class DatabaseTestViewModel
        : ViewModelBase
    {
        /// <summary>
        /// The database to test.
        /// </summary>
        readonly SerializableDatabase _database;

        /// <summary>
        /// The name of the database group in the databases editor.
        /// </summary>
        readonly string _groupName;

        /// <summary>
        /// The CancellationTokenSource of the currently running test, if any.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// The tests of all cloud/database connections, mirroring the tree structure of the editor.
        /// </summary>
        readonly AsyncObservableCollection<TestRowViewModel>
            _rows;

        /// <summary>
        /// Human readable title of the window.
        /// </summary>
        public string TitleText
        {
            get
            {
                return
                    StringifyFormat
                        .FormatSafe(
                            TranslationsManual.Untranslated
                                (Owner, ExecutionOptions, "fenladex_dde_test_title_par2", "Test database {0}\\{1}"),
                            _groupName,
                            _database.Name
                        );
            }
        }

        /// <summary>
        /// Dependency property IsTesting
        /// </summary>
        public static readonly DependencyProperty IsTestingProperty
            = DependencyProperty
                .Register
                    (
                        nameof(IsTesting)
                        , typeof(bool)
                        , typeof(DatabaseTestViewModel)
                    );

        /// <summary>
        /// Whether a test is currently being performed.
        /// </summary>
        public bool IsTesting
        {
            get
            {
                return GetValue<bool>(IsTestingProperty);
            }

            set
            {
                // Setting the value first matters: the commands re-read IsTesting to decide
                // whether they can run. Execute is used because this setter is also called from
                // the background task, in the finally of TestConnections.
                SetValue(IsTestingProperty, value);

                // Without this refresh, Start would stay disabled and Cancel stay enabled after a
                // run ends, because RelayCommand is not told that IsTesting changed.
                Execute(UpdateCanExecuteCommands);
            }
        }

        /// <summary>
        /// Dependency property SelectedRow
        /// </summary>
        public static readonly DependencyProperty SelectedRowProperty
            = DependencyProperty
                .Register
                    (
                        nameof(SelectedRow)
                        , typeof(TestRowViewModel)
                        , typeof(DatabaseTestViewModel)
                    );

        /// <summary>
        /// The test row whose details are shown.
        /// </summary>
        public TestRowViewModel SelectedRow
        {
            get
            {
                return GetValue<TestRowViewModel>(SelectedRowProperty);
            }

            set
            {
                SetValue(SelectedRowProperty, value);

                // HasSelection always follows SelectedRow, so setting SelectedRow to null (for
                // example on an empty tree) hides the details.
                HasSelection = value != null;
            }
        }

        /// <summary>
        /// Dependency property HasSelection
        /// </summary>
        public static readonly DependencyProperty HasSelectionProperty
            = DependencyProperty
                .Register
                    (
                        nameof(HasSelection)
                        , typeof(bool)
                        , typeof(DatabaseTestViewModel)
                    );

        /// <summary>
        /// Whether a test is selected, so the details of a tested connection are shown.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                return GetValue<bool>(HasSelectionProperty);
            }

            private set
            {
                SetValue(HasSelectionProperty, value);
            }
        }

        /// <summary>
        /// The tests of all cloud/database connections.
        /// </summary>
        public AsyncObservableCollection<TestRowViewModel> Rows
        {
            get
            {
                return _rows;
            }
        }

        /// <summary>
        /// Command to start the test of all cloud/database connections.
        /// </summary>
        public ICommand StartCommand
        {
            get
            {
                return _startCommand;
            }
        }

        /// <summary>
        /// Command to cancel the test.
        /// </summary>
        public ICommand CancelTestCommand
        {
            get
            {
                return _cancelTestCommand;
            }
        }

        /// <summary>
        /// Command to copy the details of all cloud/database connections.
        /// </summary>
        public ICommand CopyDetailsCommand
        {
            get
            {
                return _copyDetailsCommand;
            }
        }

        /// <summary>
        /// Creates the view-model to test the cloud/database connections of a database.
        ///
        /// </summary>
        /// <param name="owner">                State of execution supporting external connections.</param>
        /// <param name="executionOptions">     Options of execution supporting external connections.</param>
        /// <param name="groupName">    The name of the database group in the databases editor.</param>
        /// <param name="database">     The database to test.</param>
        public DatabaseTestViewModel(GlobalState owner, ExecutionOptions executionOptions, string groupName, SerializableDatabase database)
            : base(owner, executionOptions)
        {
            // A null database throws at once, because the title, the rows and every test read
            // _database.
            _database = database
                        ??
                        throw new DraritixSystemException (owner, executionOptions, "itgendbt001",
                                                              "Missing database.");

            _groupName    = groupName;

            _rows         = new AsyncObservableCollection<TestRowViewModel>();

            // The rows are built once, here. The tests later pair rows with data containers by
            // index, so the rows must keep this order and count.
            InitializeRows (owner, executionOptions);

            _startCommand
                    =
                new RelayCommand
                    (
                    StartTests
                    , CanStartTests
                    );

            _cancelTestCommand
                =
                new RelayCommand
                    (
                        CancelTests
                        , CanCancelTests
                    );

            _copyDetailsCommand
                    =
                new RelayCommand
                    (
                    ExecuteCopyDetails
                    );
        }

        /// <summary>
        /// Builds the tree of tests, mirroring the tree structure of the databases editor.
        /// </summary>
        void InitializeRows(GlobalState owner, ExecutionOptions executionOptions)
        {
            Rows.Clear();

            // The rows are sorted by Order, the same key TestConnections sorts by. Both sorts must
            // stay the same, or row i would show the result of a different data container.
            foreach (DataContainer dataContainer in _database.DataContainers.OrderBy(r => r.Order))
            {
                ImageSource icon          = null;
                string      providerName  = dataContainer.ProviderName ?? string.Empty;
                string      label         = dataContainer.Alias;
                // The driver code starts as the provider name, and a credentials data container
                // overrides it below. An empty code skips loading the icon.
                string      driverCode    = dataContainer.ProviderName ?? string.Empty;

                if (dataContainer is SerializableCredentialsDataContainer credentialsDataContainer)
                {
                    providerName    = TranslationsManual.Untranslated(owner, executionOptions, "fenladex_dde_test_cred_server", "Draritix Credentials Server");
                    label           = string.IsNullOrEmpty(credentialsDataContainer.DatabaseSegment)
                                        ? credentialsDataContainer.ServerUrl
                                        : credentialsDataContainer.DatabaseSegment;

                    driverCode      = "DraritixOAuthCredentialsServer";
                }

                // Loading the icon or display name is only cosmetic. Any failure is traced, and
                // the row is still added with no icon and the plain provider name.
                try
                {
                    // Load the icon of the driver.

                    IProviderManager providerManager                            =
                        string.IsNullOrEmpty(driverCode)
                            ? null
                            : DataContext.Current?.GetConnectionManager(owner, executionOptions);

                    IDataProvider instantiatedProvider                          =
                        providerManager?.InstantiateProvider(owner, executionOptions, null, driverCode);

                    if (!string.IsNullOrEmpty(instantiatedProvider?.IconResourceName16))
                    {
                        icon =
                            UtilityBase.
                                Current.
                                CreateWpfImageSourceFromResourceUri(owner, executionOptions,
                                                                      "/Resources/" + instantiatedProvider.IconResourceName16);
                    }

                    // The display name of this type of driver.

                    if (instantiatedProvider is GenericProvider genericProvider
                        &&
                        !string.IsNullOrEmpty(genericProvider.DisplayName))
                    {
                        // If no translation is found, the untranslated provider name is kept.
                        providerName = Helpers.Translations.GetTranslation(owner, executionOptions, genericProvider.DisplayName) ?? providerName;
                    }
                }
                catch (Exception exc)
                {
                    DraritixTrace
                        .WriteLine
                            (
                                owner, executionOptions
                                , $"The icon of the driver '{dataContainer.ProviderName}' could not be loaded: {exc.Message}"
                                , "itgendbt002"
                                , null, null, null, null
                                , LoggingLevel.Error
                                , null, null, null, null, null, null, null, null, null, null
                                , null, null, null, null, null, null, null, null, null, null
                                , exc.GetNoExecutionOptionsHandlerId()
                            );
                }

                TestRowViewModel row =
                    new TestRowViewModel(label, providerName, icon)
                    {
                        StateText = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_not_tested")
                    };

                InitializeChildRows(owner, executionOptions, dataContainer, row);

                Rows.Add(row);
            }

            // With no data containers this sets null, so HasSelection becomes false.
            SelectedRow = Rows.FirstOrDefault();
        }

        /// <summary>
        /// For a serializable credentials data container, adds a row for each plain data container it hands over.
        /// </summary>
        void InitializeChildRows(GlobalState owner, ExecutionOptions executionOptions, DataContainer dataContainer, TestRowViewModel
                                     row)
        {
            if (!(dataContainer is SerializableCredentialsDataContainer credentialsDataContainer))
                return;

            string dataContainerList = credentialsDataContainer.DataContainerList;

            // An empty list or "*" hands over every data container. The names are only known after
            // resolving, so no child rows are added in advance.
            if (string.IsNullOrEmpty(dataContainerList)
                ||
                string.Equals(dataContainerList, "*", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            foreach (string dataContainerName in dataContainerList.SplitCsv().SelectMany(fields => fields))
            {
                // Blank entries and "*" inside the list are skipped. For example "a, ,*,b" gives
                // the two children "a" and "b".
                if (string.IsNullOrWhiteSpace(dataContainerName)
                    ||
                    string.Equals(dataContainerName, "*", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                row.Children
                    .Add
                        (
                            new TestRowViewModel(dataContainerName.Trim()
                                                 , Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                                                              "fenladex_dde_test_cred_server")
                                                 , row.Icon)
                            {
                                StateText     = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_not_tested"),
                                Summary       = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_dde_test_cred_child")
                            }
                        );
            }
        }

        /// <summary>
        /// Starts the test of all cloud/database connections, one at a time and in the order of execution.
        /// </summary>
        void StartTests()
        {
            // Each run gets a fresh source, so a cancel of an earlier run cannot leak into this
            // one. The previous source is disposed first.
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();

            CancellationToken cancellationToken = _cancellationTokenSource.Token;

            // IsTesting is set before the task starts, so Start is disabled at once and a double
            // click cannot start two runs.
            IsTesting = true;

            // The task is not awaited. Failures inside TestConnection are caught per row, and
            // IsTesting is reset in the finally.
            Task.Run
                (
                () => TestConnections(cancellationToken)
                );
        }

        /// <summary>
        /// Cancels the currently running test.
        /// </summary>
        void CancelTests()
        {
            // Cancelling only stops the next rows from starting. A connection that is already
            // opening runs to its end.
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Tests all cloud/database connections, one at a time and in the order of execution.
        /// </summary>
        void TestConnections(CancellationToken cancellationToken)
        {
            try
            {
                // This must stay the same sort as in InitializeRows. The bound on Rows.Count
                // guards against a change in the number of data containers after the rows were
                // built.
                List<DataContainer> dataContainers = _database.DataContainers.OrderBy(f => f.Order).ToList();

                for (int i = 0; i < dataContainers.Count && i < Rows.Count; i++)
                {
                    // After a cancel, the rows still left are marked Cancelled instead of being
                    // left "not tested", so the copied details show where the run stopped.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        Rows[i].State = DatabaseTestState.Cancelled;
                        Rows[i].StateText =
                            TranslationsManual.Untranslated
                                (Owner, ExecutionOptions, "fenladex_dde_test_cancelled", "Cancelled");

                        continue;
                    }

                    TestConnection(dataContainers [i], Rows [i]);
                }
            }
            finally
            {
                IsTesting = false;
            }
        }

        /// <summary>
        /// Resolves the credentials and connections via a serializable credentials data container.
        /// </summary>
        void TestCredentialsServer(SerializableCredentialsDataContainer dataContainer, TestRowViewModel row, DateTime started)
        {
            // The manager is only read through ?. here, and a missing one becomes a validation
            // error shown on the row.
            IProviderManager providerManager =
                DataContext
                    .Current
                    ?.GetConnectionManager(Owner, ExecutionOptions);

            if (providerManager == null)
                throw new ValidationException (Owner, ExecutionOptions, "itgendbt004", TranslationsManual.Untranslated
                                                 (Owner, ExecutionOptions, "fenladex_dde_test_no_manager", "The drivers of this product are not available."));

            Credentials credentials =
                new Credentials(Owner, ExecutionOptions, dataContainer.DefaultUserLogonCode, dataContainer.DefaultPassword
                                , null
                );

            CloudDatabaseConnectionInfo result =
                DraritixOAuthCredentialsServerProvider
                    .GetDatabaseConnectionInfo
                        (
                        Owner, ExecutionOptions, null,
                        (ConnectionManager)providerManager,
                        dataContainer,
                        credentials,
                        _database.Name
                        );

            // These results are written only after GetDatabaseConnectionInfo returns. If it
            // throws, the exception reaches the catch in TestConnection.
            row.State = DatabaseTestState.Resolved;
            row.StateText = TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_resolved", "Resolved");
            row.DurationMs = (DateTime.UtcNow - started).TotalMilliseconds;
            row.Version = result.Name;
            row.Summary =
                StringifyFormat
                    .FormatSafe
                        (
                            TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_cred_count_par1",
                                                              "{0} data container(s) handed over."),
                            result.DataContainers.Count
                        );

            // The individual database connections, mirroring the tree of the editor.

            row.Children.Clear();

            // The child rows are rebuilt from the resolved result in execution order. They replace
            // the placeholders from InitializeChildRows, or the children of an earlier run.
            foreach (CloudDataContainerConnectionInfo cloudDataContainer in result.DataContainers.OrderBy(i => i.ExecutionOrder))
            {
                row.Children
                    .Add
                        (
                            new TestRowViewModel(cloudDataContainer.Alias, cloudDataContainer.Name ?? string.Empty, row.Icon)
                            {
                                State     = DatabaseTestState.Resolved,
                                StateText = TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_resolved", "Resolved"),
                                Summary   =
                                    TranslationsManual.Untranslated
                                        (
                                            Owner, ExecutionOptions, "fenladex_dde_test_cred_child"
                                            , "Handed over by the Credentials Server at log-on.")
                            }
                        );
            }
        }

        /// <summary>
        /// Tests the connection of a single cloud/database connection, with duration and message.
        /// </summary>
        void TestConnection(DataContainer dataContainer, TestRowViewModel row)
        {
            // All result fields are reset, so a rerun never shows stale details from the previous
            // run.
            row.State        = DatabaseTestState.Testing;
            row.StateText    = TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_testing", "Testing…");
            row.Version      = null;
            row.Error        = null;
            row.KindRequest  = null;
            row.NaturalKey   = null;
            row.Summary      = null;
            row.MessageCode  = null;
            row.Hint         = null;

            // UtcNow is used so the duration is not affected by local clock changes. The duration
            // is set in the finally, so failed tests get a duration too.
            DateTime started  = DateTime.UtcNow;

            IConnectionDataProvider connectedProvider = null;

            try
            {
                if (dataContainer is SerializableCredentialsDataContainer credentialsDataContainer)
                {
                    // The credentials server path sets its own results and returns. The finally
                    // still records the duration, and the provider is null there, so nothing is
                    // closed.
                    TestCredentialsServer(credentialsDataContainer, row, started);

                    return;
                }

                if (string.IsNullOrEmpty(dataContainer.ProviderName))
                    throw new ValidationException (Owner, ExecutionOptions, "itgendbt003", TranslationsManual.Untranslated
                                                     (Owner, ExecutionOptions, "fenladex_dde_test_no_driver", "This data container names no driver."), TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_no_driver_hint", "Please choose a driver on the connection page.")
                                                 );

                ConnectionManager     providerManager = DataContext.Current.GetConnectionManager(Owner, ExecutionOptions);

                connectedProvider = providerManager.InstantiateProvider(Owner, ExecutionOptions, dataContainer.ProviderName);

                connectedProvider.Open(Owner, ExecutionOptions, null, _database, dataContainer, null, null
                                       , false, out _);

                bool isFromCredentialsServer = dataContainer is SerializableCredentialsDataContainer;

                row.State     = isFromCredentialsServer
                                    ? DatabaseTestState.Resolved
                                    : DatabaseTestState.Connected;
                row.StateText = isFromCredentialsServer
                                    ? TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_resolved", "Resolved")
                                    : TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_connected", "Connected");
                row.Version   = connectedProvider.GetDatabaseVersion(Owner, ExecutionOptions)
                                ??
                                TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_no_version", "no version");
                row.Summary = row.Version;
            }
            catch (Exception exc)
            {
                // The message code falls back to "itgendbt004" when the exception carries none.
                // That code is also the prefix stripped from the shown error.
                string messageCode = ValidationException.GetMessageCodeDefaulted(exc, "itgendbt004");
                row.State     = DatabaseTestState.Failed;
                row.StateText = TranslationsManual.Untranslated(Owner, ExecutionOptions, "fenladex_dde_test_failed", "Not connected");
                row.Error     = CleanMessagePrefix(exc.Message, messageCode);
                row.MessageCode =  messageCode;

                // The optional details of the first exception of the wrapped stack that holds them.

                row.KindRequest =
                    FirstWrappedDataValue
                        (
                            exc,
                            c =>
                                (c as ValidationException)
                                ?.KindRequest,
                            "draritix-exception-kind-request"
                        );
                row.NaturalKey = FirstWrappedDataValue
                                     (
                                         exc,
                                         c =>
                                             (c as ValidationException)
                                             ?.NaturalKey,
                                         "draritix-exception-natural-key"
                                     );
                // The hint keeps the full message, including any code prefix, while Error holds
                // the stripped form.
                row.Hint = exc.Message;
                row.Summary = row.Error;
            }
            finally
            {
                row.DurationMs = (DateTime.UtcNow - started).TotalMilliseconds;

                // A failure to close is only traced, so it never hides the result of the test.
                try
                {
                    connectedProvider
                        ?.Close(Owner, ExecutionOptions, null);
                }
                catch (Exception exc)
                {
                    DraritixTrace
                        .WriteLine
                            (
                                Owner, ExecutionOptions
                                , $"The test connection of '{row.Label}' could not be closed: {exc.Message}"
                                , "itgendbt005"
                                , null, null, null, null
                                , LoggingLevel.Error
                                , null, null, null, null, null, null, null, null, null, null
                                , null, null, null, null, null, null, null, null, null, null
                                , exc.GetNoExecutionOptionsHandlerId()
                            );
                }
            }
        }

        /// <summary>
        /// Searches the exception and its inner exceptions for a value.
        /// </summary>
        /// <param name="exception">        The exception to search.</param>
        /// <param name="fromException">    Extraction of the typed value of one level, possibly null.</param>
        /// <param name="dataKey">          Key of the optional value in the Data map.</param>
        static string FirstWrappedDataValue(Exception exception, Func<Exception, string> fromException, string dataKey)
        {
            // The outer exception is checked first. At each level the typed value comes before the
            // Data entry.
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                string value = fromException (current);

                if (!string.IsNullOrEmpty (value))
                    return value;

                string dataValue = current.Data [dataKey]?.ToString();

                if (!string.IsNullOrEmpty (dataValue))
                    return dataValue;
            }

            return null;
        }

        /// <summary>
        /// Strips a leading message code prefix ("itgendbt004: ") of the rendering of a message code.
        /// </summary>
        static string CleanMessagePrefix(string message, string messageCode)
        {
            if (string.IsNullOrEmpty (message)
                || string.IsNullOrEmpty(messageCode))
            {
                // Null becomes empty, so the row never shows null as its error.
                return message ?? string.Empty;
            }

            string prefix =
                messageCode
                + ": ";

            // The match ignores case. For example "ITGENDBT004: Timeout" with code "itgendbt004"
            // gives "Timeout".
            return message.StartsWith (prefix, StringComparison.OrdinalIgnoreCase)
                       ? message.Substring(prefix.Length)
                       : message;
        }

        /// <summary>
        /// The command to copy the details of all cloud/database connections to the clipboard.
        /// </summary>
        readonly RelayCommand _copyDetailsCommand;

        /// <summary>
        /// The command to start the test of all cloud/database connections.
        /// </summary>
        readonly RelayCommand
            _startCommand;

        /// <summary>
        /// The command to cancel the test.
        /// </summary>
        readonly RelayCommand _cancelTestCommand;

        /// <summary>
        /// Copies the details of all cloud/database connections to the clipboard.
        /// </summary>
        void ExecuteCopyDetails()
        {
            try
            {
                System.Text.StringBuilder sb =
                    new System.Text.StringBuilder(512);

                foreach (TestRowViewModel row in Rows)
                {
                    // Invariant formatting keeps the durations the same on every locale, for
                    // example 1234.5 gives "1,235".
                    sb.AppendLine (FormattableString.Invariant($"{row.Label}: {row.StateText} ({row.DurationMs:N0} ms) {row.MessageCode} {row.Summary} {row.KindRequest} {row.NaturalKey}"));

                    foreach (TestRowViewModel child in row.Children)
                    {
                        // Child rows are indented by two spaces. Only two levels are written.
                        sb.AppendLine (FormattableString.Invariant($"  {child.Label}: {child.StateText} ({child.DurationMs:N0} ms) {child.MessageCode} {child.Summary} {child.KindRequest} {child.NaturalKey}"));
                    }
                }

                UtilityBase
                    .Current
                    .SetClipboardText(Owner, ExecutionOptions, "itgenwcb059", sb.ToString());
            }
            catch (Exception ex)
            {
                // Clipboard errors go to the central handler instead of crashing the dialog.
                ApplicationErrorHelper.HandleUnexpectedException (Owner, ExecutionOptions, null, ex);
            }
        }

        private void CancelTests(object commandParameter)
        {
            CancelTests();
        }

        private bool CanCancelTests(object commandParameter)
        {
            return IsTesting;
        }

        private void ExecuteCopyDetails(object commandParameter)
        {
            ExecuteCopyDetails();
        }

        private void StartTests(object commandParameter)
        {
            StartTests();
        }

        private bool CanStartTests(object commandParameter)
        {
            return !IsTesting;
        }

        /// <summary>
        /// Updates the can execute state of all commands of this view-model.
        /// </summary>
        void UpdateCanExecuteCommands()
        {
            _startCommand.UpdateCanExecuteState();
            _cancelTestCommand.UpdateCanExecuteState();
        }
    }
}
