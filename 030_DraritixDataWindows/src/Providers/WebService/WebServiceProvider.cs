using Draritix.Basics;
using Draritix.Cryptography;
using Draritix.Data.Advanced;
using Draritix.Data.Providers.WebService;
using Draritix.Licensing;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;

#nullable disable

namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// Class WebServiceProvider.
    /// Implements the <see cref="GenericConnectionDataProvider" />
    /// </summary>
    /// <seealso cref="GenericConnectionDataProvider" />
    /// <inheritdoc />
    public partial class WebServiceProvider 
        : GenericConnectionDataProvider
    {
        /// <summary>
        /// The name of the web service type.
        /// </summary>
        private const string WebServiceTypeName = "WebService";

        /// <summary>
        /// Interval in milliseconds.
        /// </summary>
        private const int IntervalMilliseconds = 500;

        /// <summary>
        /// The default maximum number of open attempts.
        /// </summary>
        private const int DefaultMaxOpenAttempts = 2;

        /// <summary>
        /// OAuth token of the user.
        /// </summary>
        private OAuthToken oauthToken;

        /// <summary>
        /// Optional alternative URL to use to make the connection.
        /// </summary>
        private string alternativeUrl;

        /// <summary>
        /// The maximum number of open attempts, when set.
        /// </summary>
        private int? maxOpenAttempts;

        /// <summary>
        /// The service client.
        /// </summary>
        private CustomServiceClient serviceClient;

        /// <summary>
        /// The web service utility.
        /// </summary>
        private WebServiceUtility webServiceUtility;

        /// <summary>
        /// Random number generator.
        /// </summary>
        private readonly Random random = new Random();

        /// <summary>
        /// The wsdl query command.
        /// </summary>
        private string wsdlQueryCommand = SELBENOR.BO.E(58447);

        /// <summary>
        /// The name of the catalog provided by this provider.
        /// </summary>
        private const string CatalogName = "draritix";

        /// <summary>
        /// Initializes a new instance of the <see cref="WebServiceProvider"/> class.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        public WebServiceProvider(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
        }

        /// <summary>
        /// Gets the name of the main catalog.
        /// </summary>
        /// <value>The name of the main catalog.</value>
        protected override String MainCatalog
        {
            get
            {
                // Same text source as Name.
                return SELBENOR.BO.E(30420);
            }
        }

        /// <summary>
        /// Gets the name of the main category.
        /// </summary>
        /// <value>The name of the main category.</value>
        public override string MainCategory => SELBENOR.BO.E(42180);

        /// <summary>
        /// Gets the unique identifier used in a discovery group.
        /// </summary>
        /// <value>The discovery group identifier.</value>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupDraritixWebServiceDefaultId;

        /// <summary>
        /// Gets the name of the discovery group.
        /// </summary>
        /// <value>The name of the discovery group.</value>
        public override string DiscoveryGroupName => SELBENOR.BO.E(42191);

        /// <summary>
        /// Gets the discovery group sorting order.
        /// </summary>
        /// <value>The discovery group sorting order.</value>
        public override int DiscoveryGroupSortingOrder => 6000;

        /// <summary>
        /// Gets the name of the icon resource to use in the discovery group.
        /// </summary>
        /// <value>The name of the discovery group icon resource.</value>
        public override string DiscoveryGroupIconResourceName16 => SELBENOR.BO.E(42234);

        /// <summary>
        /// Gets the name of the icon resource to use in the discovery group.
        /// </summary>
        /// <value>The name of the discovery group icon resource.</value>
        public override string DiscoveryGroupIconResourceName32 => SELBENOR.BO.E(42291);

        /// <summary>
        /// Gets the discovery database sorting order.
        /// </summary>
        /// <value>The discovery database sorting order.</value>
        public override int DiscoveryDatabaseSortingOrder => 2020;

        /// <summary>
        /// Discovers the available databases.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <returns>ICollection&lt;Database&gt;.</returns>
        public override SerializableDatabaseGroup[] Discover(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Passed empty to the group below. KD receives this same collection on the next step.
            var databasesDiscovered = new System.Collections.ObjectModel.ObservableCollection<SerializableDatabase>();

            var databaseGroup =
                new SerializableDatabaseGroup(
                    DiscoveryGroupId,
                    DiscoveryGroupName,
                    DiscoveryGroupSortingOrder,
                    null,
                    null,
                    Description,
                    DiscoveryGroupIconResourceName16,
                    DiscoveryGroupIconResourceName32,
                    databasesDiscovered);

            KD(owner, executionOptions, databasesDiscovered);

            // Always exactly one group, even when nothing was discovered.
            return (new[] { databaseGroup });
        }

        /// <summary>
        /// Gets a value indicating whether this instance is production use allowed.
        /// </summary>
        /// <value><c>true</c> if this instance is production use allowed; otherwise, <c>false</c>.</value>
        public override bool IsProductionUseAllowed => true;

        /// <summary>
        /// Gets a value indicating whether this instance is public data source.
        /// </summary>
        /// <value><c>true</c> if this instance is public data source; otherwise, <c>false</c>.</value>
        public override bool IsPublicDataSource => false;

        /// <summary>
        /// Gets a value indicating whether this instance is community edition.
        /// </summary>
        /// <value><c>true</c> if this instance is community edition; otherwise, <c>false</c>.</value>
        public override bool IsCommunityEdition => false;

        /// <summary>
        /// Gets a value indicating whether this instance is influencer maximum number of joins.
        /// </summary>
        /// <value><c>true</c> if this instance is influencer maximum number of joins; otherwise, <c>false</c>.</value>
        public override bool IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Gets a value indicating whether [supports native SQL].
        /// </summary>
        /// <value><c>true</c> if [supports native SQL]; otherwise, <c>false</c>.</value>
        public override bool SupportsNativeSql => true;

        /// <summary>
        /// Gets the name of this data provider.
        /// Every class-type must use a different name throughout the current application.
        /// The name can be used to retrieve a reference to the data provider using its name.
        /// </summary>
        /// <value>The name.</value>
        public override String Name
        {
            get
            {
                return SELBENOR.BO.E(30420);
            }
        }

        /// <summary>
        /// Gets the display name of this data provider.
        /// </summary>
        /// <value>The display name.</value>
        public override String DisplayName => SELBENOR.BO.E(42191);

        /// <summary>
        /// Gets the short name of this data provider.
        /// </summary>
        /// <value>The short name.</value>
        public override String ShortName => SELBENOR.BO.E(42348);

        /// <summary>
        /// Gets the abbreviation of this data provider.
        /// </summary>
        /// <value>The abbreviation.</value>
        public override String Abbreviation => SELBENOR.BO.E(42348);

        /// <summary>
        /// Gets a description about this data provider.
        /// Typically this is just a sentence or two.
        /// </summary>
        /// <value>The description.</value>
        public override String Description => SELBENOR.BO.E(42353);

        /// <summary>
        /// Gets the documentation for this data provider in html form.
        /// Typically this contains usage instructions and examples.
        /// </summary>
        /// <value>The documentation.</value>
        public override string Documentation => null;

        /// <summary>
        /// Gets and sets the URL where the supported arguments of the underlying technology are being described.
        /// </summary>
        /// <value>The documentation url.</value>
        public override string TechnicalDocumentationURL => null;

        /// <summary>
        /// The default value for user log on code when creating new containers.
        /// </summary>
        /// <value>The default user log on code.</value>
        public override string DefaultUserLogonCode => null;

        /// <summary>
        /// The default value for password when creating new containers.
        /// </summary>
        /// <value>The default password.</value>
        public override string DefaultPassword => null;

        /// <summary>
        /// The editability of the user log on code.
        /// </summary>
        /// <value>Mode of the user log on code.</value>
        public override Editability UserLogonCodeMode => Editability.Never;

        /// <summary>
        /// The editability of the password.
        /// </summary>
        /// <value>Mode of the password.</value>
        public override Editability PasswordMode => Editability.Never;

        /// <summary>
        /// Gets the default connection's unique identifier.
        /// </summary>
        /// <value>The default connection identifier.</value>
        public override Guid DefaultConnectionId => new Guid(SELBENOR.BO.E(42438));

        /// <summary>
        /// Gets the user log on code label.
        /// </summary>
        /// <value>The user log on code label.</value>
        public override String UserLogOnCodeLabel => null;

        /// <summary>
        /// Gets the password label.
        /// </summary>
        /// <value>The password label.</value>
        public override String PasswordLabel => null;

        /// <summary>
        /// Gets the password hint.
        /// </summary>
        /// <value>The password hint.</value>
        public override String PasswordHint => null;

        /// <summary>
        /// Gets the name of this data provider's icon's resourse.
        /// </summary>
        /// <value>The name of the icon resource.</value>
        public override string IconResourceName16 => SELBENOR.BO.E(42234);

        /// <summary>
        /// Gets the name of this data provider's icon's resourse.
        /// </summary>
        /// <value>The name of the icon resource.</value>
        public override string IconResourceName32 => SELBENOR.BO.E(42291);

        /// <summary>
        /// Gets the user log on code hint.
        /// </summary>
        /// <value>The user log on code hint.</value>
        public override String UserLogonCodeHint => null;

        /// <summary>
        /// Gets the URL at which the customer can find this data provider on Internet.
        /// </summary>
        /// <value>The documentation URL.</value>
        public override string DocumentationURL => null;

        /// <summary>
        /// Gets the URL at which to download the software to implement this datasource.
        /// </summary>
        /// <value>The download URL.</value>
        public override string DownloadImplementationURL => null;

        /// <summary>
        /// The maximum number of open attempts when opening a new connection. Normally connections are being kept as opened state, but when a server has recycled this needs to be detected and  resolved.
        /// </summary>
        /// <value>The max open attempts.</value>
        public int MaxOpenAttempts
        {
            get
            {
                // Reads as 2 until a value is set. A set value is stored unchecked, including 0 or
                // a negative number.
                return maxOpenAttempts ?? DefaultMaxOpenAttempts;
            }

            set
            {
                this.maxOpenAttempts = value;
            }
        }

        /// <summary>
        /// When the SQL engine is remote the prefix parameter can be overridden.
        /// </summary>
        public override string SqlPrefixParameter { get; protected set; }

        /// <summary>
        /// Gets the remote connection provider which is being worked with.
        /// </summary>
        public string RemoteConnectionProvider { get; private set; }

        /// <summary>
        /// Determines whether this instance is remote.
        /// </summary>
        /// <returns><c>true</c> if this instance is remote; otherwise, <c>false</c>.</returns>
        public override bool IsRemote
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Information about the user currently connected, performing an action using this provider.
        /// </summary>
        /// <value>The user information.</value>
        public override UserInformation UserInformation
        {
            get
            {
                return SELBENOR.JL.T;
            }
        }

        /// <summary>
        /// Gets the data container of this provider in typed format.
        /// </summary>
        /// <value>The data container.</value>
        private SerializableWebServiceDataContainer WebServiceDataContainer
        {
            get
            {
                return SELBENOR.KL.T(DataContainer);
            }

            set
            {
                DataContainer = value;
            }
        }

        /// <summary>
        /// Gets the web service client.
        /// </summary>
        /// <value>The service being consumed.</value>
        private CustomServiceClient ServiceClient
        {
            get
            {
                // Uses its own auto global state and options instead of the caller's, since a
                // property getter has none to pass on.
                GlobalState i = GlobalState.ForAuto(SELBENOR.BO.E(42511));
                ExecutionOptions x = SELBENOR.BN.T;
                // A missing or closed client is reopened on every access. Reading any member that
                // goes through ServiceClient can therefore start a connection.
                if (serviceClient == null || serviceClient.IsClosed)
                {
                    OD(i, x, false);
                }

                return serviceClient;
            }
        }

        /// <summary>
        /// Gets the URL used in the current connection.
        /// </summary>
        /// <value>The URL.</value>
        private string ConnectionUrl
        {
            get
            {
                var c = SELBENOR.GL.T(DataContainer);
                // Without a typed container, the URL falls back to the same fixed text that
                // ActiveDatabaseName uses when no database is set.
                return c == null ? SELBENOR.BO.E(42538) : c.Url;
            }
        }

        /// <summary>
        /// Gets the resolved connection address used in the current connection.
        /// </summary>
        /// <value>The resolved service address.</value>
        private IPAddress ResolvedServiceAddress
        {
            get
            {
                var i = GlobalState.ForAuto(SELBENOR.BO.E(42549));
                var x = SELBENOR.BN.T;
                // Resolved again on every read from the current ConnectionUrl. Nothing is cached
                // here.
                return HttpHelper.GetResolvedConnectionIPAddress(i, x, ConnectionUrl, false);
            }
        }

        /// <summary>
        /// Gets the name of the active database.
        /// </summary>
        /// <value>The name of the database.</value>
        private string ActiveDatabaseName => Database != null ? Database.Name : SELBENOR.BO.E(42538);

        /// <summary>
        /// Called before the initialize.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="attributeValues">The attribute values.</param>
        protected override void OnBeforeInitialize(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes attributeValues)
        {
            // Must run before any request, since every response passes through
            // webServiceUtility.ProcessErrorMessage and exception enrichment reads it as well.
            webServiceUtility = WebServiceUtility.GetCurrent(owner, executionOptions, Manager);
        }

        /// <summary>
        /// Called when closing the connection.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        protected override void OnClose(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Cleared first, so operations arriving during close see IsOpened false and return
            // Fail.
            IsOpened = false;
            IsAfterOpened = false;

            // Close sessionId of connection with service.

            CloseClient(owner, executionOptions);

            Database = SELBENOR.UL.T;
            WebServiceDataContainer = SELBENOR.ML.T;
            // Resetting serviceClient only after CloseClient keeps the open session from being
            // left unclosed.
            serviceClient = SELBENOR.LL.T;

            // Unregistered before base.OnClose runs.
            Manager.UnregisterAsActiveConnectionProvider(owner, executionOptions, this);

            base.OnClose(owner, executionOptions);
        }

        /// <summary>
        /// Closes the client.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        private void CloseClient(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // A null client or one that reports it cannot close is skipped.
                if (serviceClient != null && serviceClient.CanClose)
                {
                    serviceClient.Close(owner, executionOptions);
                }
            }
            catch (Exception x)
            {
                // Close failures are traced and swallowed, so OnClose always goes on to reset
                // state and unregister.
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(46267), x));
            }
        }

        /// <summary>
        /// Called after a connection has been re-initialized (by taking it out of the connection pool).
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        public override void AfterReinitializeConnection(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only traces. A pooled provider that is still opened is kept as it is.
            if (IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(46342));
            }
        }

        /// <summary>
        /// Opens the client.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        private void OpenClient(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Passes the manager's current WriteInteractions setting. Under DummyProviderManager
            // it is always false.
            serviceClient.Initialize(owner, executionOptions, Manager.WriteInteractions);
        }

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <returns>ActionResultStatus.</returns>
        public override ActionResultStatus BeginTransaction(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Transactions get no reconnect and retry. Any failure, a disconnect included,
            // propagates with its stack trace kept.
            try
            {
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(46463));

                    var response = ServiceClient.BeginTransaction(owner, executionOptions);

                    return ActionResultStatus.CompletedSuccess;
                }

                // Not opened: no request is sent and no trace is written, unlike EndTransaction,
                // which traces the refusal.
                return ActionResultStatus.Fail;
            }
            catch (Exception x)
            {
                throw RethrowException(x);
            }
        }

        /// <summary>
        /// Ends the transaction.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="transactionCompletion">The transaction completion.</param>
        /// <returns>ActionResultStatus.</returns>
        public override ActionResultStatus EndTransaction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TransactionCompletion transactionCompletion)
        {
            try
            {
                // Same rule as BeginTransaction: a request goes out only when opened.
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(46500));

                    var response = ServiceClient.EndTransaction(owner, executionOptions, transactionCompletion);

                    return ActionResultStatus.CompletedSuccess;
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(46555));

                    return ActionResultStatus.Fail;
                }
            }
            catch (Exception x)
            {
                throw RethrowException(x);
            }
        }

        /// <summary>
        /// Executes the SQL action.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="action">The action.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
        /// <returns>ActionResultStatus.</returns>
        public override (ActionResultStatus actionResultStatus, Int64 numberOfRowsReturned) ExecuteAction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            String action,
            ParameterList parameters,
            string callSafeNameOverrule = null)
        {
            // Marks whether this frame started the reconnect. Only that frame clears IsRetrying in
            // the finally, so a nested retry cannot reset the flag its caller set.
            var retrying = false;

            try
            {
                try
                {
                    if (IsOpened)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(46614), action));

                        ActionRequest request =
                            new ActionRequest()
                            {
                                ActionType = WebServiceActionType.ExecuteAction,
                                Attributes =
                                    CopyAttributes(
                                        owner,
                                        executionOptions,
                                        new Dictionary<String, object>
                                        {
                                            { SELBENOR.BO.E(46687), action},
                                            { SELBENOR.BO.E(46700), parameters},
                                            { SELBENOR.BO.E(46721), callSafeNameOverrule},
                                            { SELBENOR.BO.E(46762), executionOptions }
                                        })
                            };
                        var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                        // Kept ahead of reading the response, so the result is taken only after
                        // the error message was processed. Every operation here keeps this order.
                        webServiceUtility.ProcessErrorMessage(response);

                        return (ActionResultStatus.CompletedSuccess, response.NumberOfRowsReturned);
                    }

                    // Not opened: Fail with -1 rows and no request sent.
                    return (ActionResultStatus.Fail, -1);
                }
                catch (WebServiceDisconnectedException x)
                {
                    // Reports the lost connection as a status event before reconnecting. Of the
                    // operations here, only ExecuteAction does this.
                    EventContext unexpectedEventContext =
                        new EventContext
                        {
                            ActionName = Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(46795))
                        };

                    Manager.FireEvent(
                        owner,
                        executionOptions,
                        SELBENOR.BO.E(46896),
                        EventType.StatusReport,
                        unexpectedEventContext);

                    // IsRetrying is shared by every call on this instance, so one disconnect gets
                    // at most one reconnect and retry. The nested call sees the flag set and
                    // returns Fail instead of reconnecting again.
                    if (!IsRetrying)
                    {
                        retrying = IsRetrying = true;
                        // Reconnects before the single retry. If the provider is still not opened
                        // afterwards, the call returns Fail rather than throwing.
                        OD(owner, executionOptions, true);

                        if (IsOpened)
                        {
                            try
                            {
                                // Recursive retry with the same action and parameters. It runs
                                // with IsRetrying still set, so a second disconnect inside it
                                // returns Fail.
                                return ExecuteAction(owner, executionOptions, action, parameters);
                            }
                            catch (Exception)
                            {
                                // If the retry fails for any reason, its own exception is dropped
                                // and the first disconnect exception is rethrown with its first
                                // stack trace.
                                ExceptionDispatchInfo.Capture(x).Throw();
                            }
                        }
                        else
                        {
                            return (ActionResultStatus.Fail, -1);
                        }

                        // Reached only if Throw returned, which it never does. The compiler cannot
                        // see that, so a return is needed here.
                        return (ActionResultStatus.Fail, -1);
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, -1);
                    }
                }
                finally
                {
                    // Clears the flag only when this frame set it, whether the retry succeeded,
                    // failed or threw.
                    if (retrying)
                    {
                        IsRetrying = false;
                    }
                }
            }
            catch (Exception x)
            {
                // Add context information.
                x.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(46919), action);
                // The bare throw keeps the stack trace. Every exception leaving ExecuteAction,
                // including the rethrown disconnect, carries the action text in its Data.
                throw;
            }
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="action">The action.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
        /// <returns>ActionResultStatus.</returns>
        public override (ActionResultStatus actionResultStatus, Object scalarResult) ExecuteScalar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            String action,
            ParameterList parameters,
            string callSafeNameOverrule = null)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(46992), action));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.ExecuteActionScalar,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(46687), action},
                                    { SELBENOR.BO.E(46700), parameters},
                                    { SELBENOR.BO.E(46721), callSafeNameOverrule},
                                    { SELBENOR.BO.E(46762), executionOptions }
                                    }
                                )
                        };

                    var response = ServiceClient.ExecuteActionScalar(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    return (ActionResultStatus.CompletedSuccess, response.ScalarResult);
                }

                return (ActionResultStatus.Fail, null);
            }
            catch (WebServiceDisconnectedException x)
            {
                // Same single-retry rule as ExecuteAction, but without the status event and
                // without tagging exceptions with the action text.
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return ExecuteScalar(owner, executionOptions, action, parameters);
                        }
                        catch (Exception)
                        {
                            // The retry's own exception is discarded in favour of the first
                            // disconnect exception.
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, null);
                    }

                    return (ActionResultStatus.Fail, null);
                }
                else
                {
                    return (ActionResultStatus.Fail, null);
                }
            }
            finally
            {
                // Only the frame that set IsRetrying clears it, so the outer call resets the flag
                // after its nested retry returns.
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Fetches the internal.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query object.</param>
        /// <param name="parameters">The condition values.</param>
        /// <param name="fetchSingle">If set to <c>true</c> then [fetch single].</param>
        /// <param name="fetchCountFirst">If set to <c>true</c> then [fetch count first].</param>
        /// <param name="pagingSteps">The paging steps.</param>
        /// <param name="fetchCount">If set to <c>true</c> then [fetch count].</param>
        /// <returns>ResultSet.</returns>
        protected override (ActionResultStatus actionResultStatus, ResultSet resultSet, long countUnpaged) FetchInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            bool fetchSingle,
            bool fetchCountFirst,
            int pagingSteps,
            bool fetchCount)
        {
            // A call whose entityFields equals SELBENOR.PQ.T fails here, before the license check and
            // before any request is sent.
            if (entityFields == SELBENOR.PQ.T)
            {
                throw new DraritixSystemException(owner, executionOptions, SELBENOR.BO.E(47096), SELBENOR.BO.E(14020));
            }

            // The license check runs before IsOpened is consulted, so an unlicensed select fails
            // even on a closed provider. This throw and the one above sit outside the try, so the
            // reconnect handling never sees them.
            if (!SoftLicenseValidation.AllowDraritixSqlSelect
                && SoftLicenseValidation.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
            {
                throw new DraritixLicenseException(
                        owner,
                        executionOptions,
                        SELBENOR.BO.E(47119),
                        Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(47142)),
                        Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(47201)),
                        null,
                        entityFields.FullQualifiedName
                    );
            }

            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(47244), entityFields.FullQualifiedName));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.Fetch,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(47281), entityFields},
                                    { SELBENOR.BO.E(47306), queryObject},
                                    { SELBENOR.BO.E(46700), parameters},
                                    { SELBENOR.BO.E(47329), fetchSingle},
                                    { SELBENOR.BO.E(47352), fetchCountFirst},
                                    { SELBENOR.BO.E(47383), pagingSteps},
                                    { SELBENOR.BO.E(47406), fetchCount},
                                    { SELBENOR.BO.E(46762), executionOptions }
                                    }
                                )
                        };

                    var response = ServiceClient.ExecuteAction(
                        owner,
                        executionOptions,
                        request);

                    webServiceUtility.ProcessErrorMessage(response);

                    var countUnpaged = response.CountUnpaged;

                    // The singular format is used only when countUnpaged is exactly 1. 0 and 25
                    // both use the plural format.
                    var rowsString = countUnpaged == 1 ? SELBENOR.BO.E(47427) : SELBENOR.BO.E(47496);

                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(rowsString, countUnpaged, entityFields.FullQualifiedName));

                    var resultSet = response.Result;

                    return (ActionResultStatus.CompletedSuccess, resultSet, countUnpaged);
                }

                // Not opened: Fail, with SELBENOR.KU.T as the result and -1 as the count.
                return
                    (
                        ActionResultStatus.Fail,
                        SELBENOR.KU.T,
                        -1
                    );
            }
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            // The retry goes back through base.Fetch with the same arguments,
                            // rather than calling FetchInternal directly.
                            return
                                base.Fetch(
                                    owner,
                                    executionOptions,
                                    entityFields,
                                    queryObject,
                                    parameters,
                                    fetchSingle,
                                    fetchCountFirst,
                                    pagingSteps,
                                    fetchCount);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, SELBENOR.KU.T, -1);
                    }

                    return (ActionResultStatus.Fail, SELBENOR.KU.T, -1);
                }
                else
                {
                    return (ActionResultStatus.Fail, SELBENOR.KU.T, -1);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Fetches the internal yield.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query object.</param>
        /// <param name="parameters">The condition values.</param>
        /// <param name="fetchSingle">If set to <c>true</c> then [fetch single].</param>
        /// <param name="fetchCountFirst">If set to <c>true</c> then [fetch count first].</param>
        /// <param name="pagingSteps">The paging steps.</param>
        /// <param name="fetchCount">If set to <c>true</c> then [fetch count].</param>
        /// <returns>ResultSet.</returns>
        protected override (ActionResultStatus actionResultStatus, YieldedResultSet resultSet) FetchYieldUnfilteredInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameters,
            bool fetchSingle,
            bool fetchCountFirst,
            int pagingSteps,
            bool fetchCount)
        {
            if (entityFields == SELBENOR.PQ.T)
            {
                throw new DraritixSystemException(owner, executionOptions, SELBENOR.BO.E(47567), SELBENOR.BO.E(14020));
            }

            // As in FetchInternal, the license check comes before IsOpened and outside the try.
            if (!SoftLicenseValidation.AllowDraritixSqlSelect
                && SoftLicenseValidation.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
            {
                throw new DraritixLicenseException(
                        owner,
                        executionOptions,
                        SELBENOR.BO.E(47590),
                        Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(47613)),
                        Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(47672)),
                        null,
                        entityFields.FullQualifiedName
                    );
            }

            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(47715), entityFields.FullQualifiedName));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.FetchYield,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(47281), entityFields},
                                    { SELBENOR.BO.E(47306), queryObject},
                                    { SELBENOR.BO.E(46700), parameters},
                                    { SELBENOR.BO.E(47329), fetchSingle},
                                    { SELBENOR.BO.E(47352), fetchCountFirst},
                                    { SELBENOR.BO.E(47383), pagingSteps},
                                    { SELBENOR.BO.E(47406), fetchCount},
                                    { SELBENOR.BO.E(46762), executionOptions }
                                    }
                                )
                        };

                    var response = ServiceClient.ExecuteAction(
                        owner,
                        executionOptions,
                        request);

                    webServiceUtility.ProcessErrorMessage(response);

                    // The count is null when the response has no Result or no Data, and that null
                    // is what reaches the trace.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        StringifyFormat.FormatSafe(
                            SELBENOR.BO.E(47496),
                            response.Result?.Data?.Count,
                            entityFields.FullQualifiedName));

                    // A missing Result gives SELBENOR.XL.T, the same value returned on Fail, instead
                    // of a conversion.
                    var resultSet = response.Result == null ? SELBENOR.XL.T : response.Result.ToYieldedResultSet(owner, executionOptions, Manager, this);

                    return (ActionResultStatus.CompletedSuccess, resultSet);
                }

                return
                    (
                        ActionResultStatus.Fail,
                        SELBENOR.XL.T
                    );
            }
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            // The retry goes back through base.FetchYieldUnfiltered with the same
                            // arguments.
                            return
                                base.FetchYieldUnfiltered(
                                    owner,
                                    executionOptions,
                                    entityFields,
                                    queryObject,
                                    parameters,
                                    fetchSingle,
                                    fetchCountFirst,
                                    pagingSteps,
                                    fetchCount);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, SELBENOR.XL.T);
                    }

                    return (ActionResultStatus.Fail, SELBENOR.XL.T);
                }
                else
                {
                    return (ActionResultStatus.Fail, SELBENOR.XL.T);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Inserts the specified owner.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="parameterList">The value list.</param>
        /// <param name="identifiedBy">Optional extra identification.</param>
        /// <param name="attachTo">A container to attach the inserted rows to.</param>
        /// <returns>Int64.</returns>
        public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) Insert(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            ParameterList parameterList,
            Object identifiedBy,
            Object attachTo)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    // Both checks sit inside the IsOpened branch, so a closed provider returns
                    // Fail without validating entityFields or the license.
                    if (entityFields == SELBENOR.PQ.T)
                    {
                        throw new DraritixSystemException(owner, executionOptions, SELBENOR.BO.E(47768), SELBENOR.BO.E(47791));
                    }

                    if (!SoftLicenseValidation.AllowDraritixSqlInsert)
                    {
                        throw new DraritixLicenseException(
                                owner,
                                executionOptions,
                                SELBENOR.BO.E(47872),
                                Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(47895)),
                                Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(47954)),
                                null,
                                entityFields.FullQualifiedName
                            );
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(47997), parameterList.ToString()));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.Insert,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(47281), entityFields },
                                    { SELBENOR.BO.E(48034), parameterList },
                                    { SELBENOR.BO.E(48047), identifiedBy },
                                    { SELBENOR.BO.E(48072), attachTo }
                                    }
                                )
                        };

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    // The key arrives as ScalarResult and is handed back as the primary key after
                    // DataUtility converts it to decimal.
                    var primaryKey = DataUtility.ConvertToDecimal(owner, executionOptions, response.ScalarResult);

                    var insertResponse =
                        new InsertResponse
                        {
                            PrimaryKey = primaryKey
                        };

                    return (ActionResultStatus.CompletedSuccess, insertResponse);
                }

                // A closed provider gives Fail with a null InsertResponse.
                // InsertReturnAffectedCount gives InsertResponse.ACTION_FAILED in the same case.
                return (ActionResultStatus.Fail, null);
            }

            // Catch errors caused by errors in the connection to the server.
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return
                                Insert(
                                    owner,
                                    executionOptions,
                                    entityFields,
                                    parameterList,
                                    identifiedBy,
                                    attachTo);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, null);
                    }

                    return (ActionResultStatus.Fail, null);
                }
                else
                {
                    return (ActionResultStatus.Fail, null);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Inserts the return affected count.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="parameterList">The parameter list.</param>
        /// <param name="identifiedBy">Optional extra identification.</param>
        /// <param name="attachTo">A container to attach the inserted rows to.</param>
        /// <returns>Int64.</returns>
        public override (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCount(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            ParameterList parameterList,
            Object identifiedBy,
            Object attachTo)
        {
            var retrying = false;

            try
            {
                // Unlike Insert, there is no entityFields or license check before the request is
                // sent.
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(48089), parameterList.ToString()));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.InsertReturnAffectedCount,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(47281), entityFields },
                                    { SELBENOR.BO.E(48034), parameterList },
                                    { SELBENOR.BO.E(48047), identifiedBy },
                                    { SELBENOR.BO.E(48072), attachTo }
                                    }
                                )
                        };

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    // Convert.ToInt32 turns a null ScalarResult into 0. It throws
                    // OverflowException beyond Int32 range, for example for 3000000000.
                    var insertedResponse =
                            new InsertResponse
                            {
                                RowsInserted = Convert.ToInt32(response.ScalarResult)
                            };

                    return (ActionResultStatus.CompletedSuccess, insertedResponse);
                }

                // Not opened: Fail with InsertResponse.ACTION_FAILED, which every failure path of
                // this method also uses.
                return (ActionResultStatus.Fail, InsertResponse.ACTION_FAILED);
            }
            // Catch errors caused by errors in the connection to the server.
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return
                                InsertReturnAffectedCount(
                                    owner,
                                    executionOptions,
                                    entityFields,
                                    parameterList,
                                    identifiedBy,
                                    attachTo);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, InsertResponse.ACTION_FAILED);
                    }

                    return (ActionResultStatus.Fail, InsertResponse.ACTION_FAILED);
                }
                else
                {
                    return (ActionResultStatus.Fail, InsertResponse.ACTION_FAILED);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Update the specified columns for the specified condition in a SQL dialect supported by this provider.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The columns to update.</param>
        /// <param name="queryObject">The query object.</param>
        /// <param name="parameterList">The value list.</param>
        /// <param name="sourceContext">The source context so results can be fed into the update.</param>
        /// <returns>Number of updated records.</returns>
        public override (ActionResultStatus actionResultStatus, Int64 countAffected) Update(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList parameterList,
            ResultSet sourceContext)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    // Validation and the license check run only when opened. Otherwise the method
                    // returns Fail with -1.
                    if (entityFields == SELBENOR.PQ.T)
                    {
                        throw new DraritixSystemException(owner, executionOptions, SELBENOR.BO.E(48170), SELBENOR.BO.E(48193));
                    }

                    if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
                    {
                        throw new DraritixLicenseException(
                                owner,
                                executionOptions,
                                SELBENOR.BO.E(48274),
                                Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(48297)),
                                Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(48356)),
                                null,
                                entityFields.FullQualifiedName
                            );
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(48399), parameterList.ToString()));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.Update,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(47281), entityFields },
                                    { SELBENOR.BO.E(47306), queryObject },
                                    { SELBENOR.BO.E(48034), parameterList }
                                    }
                                )
                        };

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    // The count is read as Int32 and then widened. A count above 2147483647 makes
                    // Convert.ToInt32 throw OverflowException instead of reaching the Int64
                    // return.
                    var numberRecordsUpdated = Convert.ToInt32(response.ScalarResult);

                    DraritixTrace.WriteLine(owner, executionOptions, string.Format(SELBENOR.BO.E(48436), numberRecordsUpdated));

                    return (ActionResultStatus.CompletedSuccess, (Int64)numberRecordsUpdated);
                }

                // -1 marks Fail, so it stays distinct from a successful update of 0 rows.
                return (ActionResultStatus.Fail, -1);
            }
            // Catch errors caused by errors in the connection to the server.
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return
                                Update(
                                    owner,
                                    executionOptions,
                                    entityFields,
                                    queryObject,
                                    parameterList,
                                    sourceContext);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, -1);
                    }

                    return (ActionResultStatus.Fail, -1);
                }
                else
                {
                    return (ActionResultStatus.Fail, -1);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Delete the specified directions in the source for the specified condition in a SQL dialect supported by this provider.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The columns to delete.</param>
        /// <param name="queryObject">The query object.</param>
        /// <returns>Number of deleted records.</returns>
        public override (ActionResultStatus actionResultStatus, Int64 countAffected) Delete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    // Validation and the license check run only when opened. A closed provider
                    // returns Fail with -1.
                    if (entityFields == SELBENOR.PQ.T)
                    {
                        throw new DraritixSystemException(owner, executionOptions, SELBENOR.BO.E(48479), SELBENOR.BO.E(48502));
                    }

                    if (!SoftLicenseValidation.AllowDraritixSqlDelete)
                    {
                        throw new DraritixLicenseException(
                                owner,
                                executionOptions,
                                SELBENOR.BO.E(48583),
                                Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(48606)),
                                Manager.GetTranslationOfKey(owner, executionOptions, SELBENOR.BO.E(48665)),
                                null,
                                entityFields.FullQualifiedName
                            );
                    }

                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(48708), queryObject.ToString()));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.Delete,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>()
                                    {
                                    { SELBENOR.BO.E(47281), entityFields },
                                    { SELBENOR.BO.E(47306), queryObject },
                                    { SELBENOR.BO.E(46762), executionOptions }
                                    })
                        };

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    // Same Int32 limit as Update. A null ScalarResult counts as 0 deleted rows.
                    var numberRecordsDeleted = Convert.ToInt32(response.ScalarResult);

                    DraritixTrace.WriteLine(owner, executionOptions, string.Format(SELBENOR.BO.E(48743), numberRecordsDeleted));

                    return (ActionResultStatus.CompletedSuccess, (Int64)numberRecordsDeleted);
                }

                return (ActionResultStatus.Fail, -1);
            }
            // Catch errors caused by errors in the connection to the server.
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return
                                Delete(
                                    owner,
                                    executionOptions,
                                    entityFields,
                                    queryObject);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, -1);
                    }

                    return (ActionResultStatus.Fail, -1);
                }
                else
                {
                    return (ActionResultStatus.Fail, -1);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether supports partitions.
        /// </summary>
        /// <value><c>true</c> if supports partitions; otherwise, <c>false</c>.</value>
        public override bool SupportsPartitions => false;

        /// <summary>
        /// Gets a value indicating whether supports no selected partitions.
        /// </summary>
        /// <value><c>true</c> if supports no selected partitions; otherwise, <c>false</c>.</value>
        public override bool SupportsNoSelectedPartitions => false;

        /// <summary>
        /// Gets a value indicating whether supports multiple selected partitions.
        /// </summary>
        /// <value><c>true</c> if supports multiple selected partitions; otherwise, <c>false</c>.</value>
        public override bool SupportsMultipleSelectedPartitions => false;

        /// <summary>
        /// Gets a value indicating whether data model is static.
        /// </summary>
        /// <value><c>true</c> if data model is static; otherwise, <c>false</c>.</value>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Sets the selected partitions.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="setPartitionMode">The set partition mode.</param>
        /// <param name="specificPartitions">The specific partitions.</param>
        /// <returns>ActionResultStatus.</returns>
        public override ActionResultStatus SetSelectedPartitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SetPartitionMode setPartitionMode,
            String[] specificPartitions)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    // The partition request is forwarded to the service although this provider
                    // reports SupportsPartitions as false.
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(50858), setPartitionMode, StringifyFormat.JoinNull(SELBENOR.BO.E(8123), specificPartitions)));

                    ActionRequest request =
                        new ActionRequest()
                        {
                            ActionType = WebServiceActionType.SetSelectedPartitions,
                            Attributes =
                                CopyAttributes(
                                    owner,
                                    executionOptions,
                                    new Dictionary<String, object>
                                    {
                                    { SELBENOR.BO.E(50907), setPartitionMode},
                                    { SELBENOR.BO.E(50940), specificPartitions}
                                    })
                        };

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(50957));

                    return ActionResultStatus.CompletedSuccess;
                }

                return ActionResultStatus.Fail;
            }
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return
                                SetSelectedPartitions(
                                    owner,
                                    executionOptions,
                                    setPartitionMode,
                                    specificPartitions);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return ActionResultStatus.Fail;
                    }

                    return ActionResultStatus.Fail;
                }
                else
                {
                    return ActionResultStatus.Fail;
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Passthroughs the SQL action to native database.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="actionSql">The raw SQL action to execute on the native database.</param>
        /// <param name="parameters">The parameter list.</param>
        /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
        /// <returns>ActionResultStatus.</returns>
        public override (ActionResultStatus actionResultStatus, Object scalarResult) PassthroughSqlActionScalar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            String actionSql,
            ParameterList parameters,
            string callSafeNameOverrule = null)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(53608), actionSql));

                    ActionRequest request =
                        new ActionRequest
                        {
                            ActionType = WebServiceActionType.SqlActionScalar
                        };

                    // The comparison is by reference, not by content. Only that exact instance
                    // leaves the parameters entry out of the request, while any other list, empty
                    // or not, is sent.
                    if (ReferenceEquals(parameters, SELBENOR.NL.T))
                    {
                        request.Attributes =
                            CopyAttributes(
                                owner,
                                executionOptions,
                                new Dictionary<String, object>
                                {
                                { SELBENOR.BO.E(51048), actionSql }
                                });
                    }
                    else
                    {
                        request.Attributes =
                            CopyAttributes(
                                owner,
                                executionOptions,
                                new Dictionary<String, object>
                                {
                                { SELBENOR.BO.E(51048), actionSql },
                                { SELBENOR.BO.E(46700), parameters }
                                });
                    }

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    return (ActionResultStatus.CompletedSuccess, response.ScalarResult);
                }

                return (ActionResultStatus.Fail, null);
            }
            catch (WebServiceDisconnectedException x)
            {
                if (!IsRetrying)
                {
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return PassthroughSqlActionScalar(
                                        owner,
                                        executionOptions,
                                        actionSql,
                                        parameters);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, null);
                    }

                    return (ActionResultStatus.Fail, null);
                }
                else
                {
                    return (ActionResultStatus.Fail, null);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Passthroughs the SQL action to native database.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="actionSql">The raw SQL action to execute on the native database.</param>
        /// <param name="parameters">The parameter list.</param>
        /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
        /// <returns>ActionResultStatus.</returns>
        public override (ActionResultStatus actionResultStatus, ResultSet scalarResult) PassthroughSqlActionTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            String actionSql,
            ParameterList parameters,
            string callSafeNameOverrule = null)
        {
            var retrying = false;

            try
            {
                if (IsOpened)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(53661), actionSql));

                    ActionRequest request =
                        new ActionRequest
                        {
                            ActionType = WebServiceActionType.SqlActionTable
                        };

                    // Same reference test as in PassthroughSqlActionScalar. An equal but different
                    // list is still sent.
                    if (ReferenceEquals(parameters, SELBENOR.NL.T))
                    {
                        request.Attributes =
                            CopyAttributes(
                                owner,
                                executionOptions,
                                new Dictionary<String, object>
                                {
                                { SELBENOR.BO.E(51048), actionSql }
                                });
                    }
                    else
                    {
                        request.Attributes =
                            CopyAttributes(
                                owner,
                                executionOptions,
                                new Dictionary<String, object>
                                {
                                { SELBENOR.BO.E(51048), actionSql },
                                { SELBENOR.BO.E(46700), parameters }
                                });
                    }

                    var response = ServiceClient.ExecuteAction(owner, executionOptions, request);

                    webServiceUtility.ProcessErrorMessage(response);

                    return (ActionResultStatus.CompletedSuccess, response.Result);
                }

                return (ActionResultStatus.Fail, null);
            }
            catch (WebServiceDisconnectedException x)
            {
                // Only the table passthrough traces the disconnect message and the retry attempt.
                DraritixTrace.WriteLine(owner, executionOptions, x.Message);

                if (!IsRetrying)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, SELBENOR.BO.E(53688));
                    retrying = IsRetrying = true;
                    OD(owner, executionOptions, true);

                    if (IsOpened)
                    {
                        try
                        {
                            return PassthroughSqlActionTable(
                                        owner,
                                        executionOptions,
                                        actionSql,
                                        parameters);
                        }
                        catch (Exception)
                        {
                            ExceptionDispatchInfo.Capture(x).Throw();
                        }
                    }
                    else
                    {
                        return (ActionResultStatus.Fail, null);
                    }

                    return (ActionResultStatus.Fail, null);
                }
                else
                {
                    return (ActionResultStatus.Fail, null);
                }
            }
            finally
            {
                if (retrying)
                {
                    IsRetrying = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether supports ordering.
        /// </summary>
        /// <value><c>true</c> if supports ordering; otherwise, <c>false</c>.</value>
        /// <inheritdoc />
        public override bool SupportsOrdering { get; protected set; }

        /// <summary>
        /// Gets the sort key flag for the data source driver. If True, then select must specify that the SortKey column is in the where clause for querying.
        /// </summary>
        /// <value>CountColumnFilters.</value>
        /// <inheritdoc />
        public override bool SupportsColumnFiltering { get; protected set; }

        /// <summary>
        /// Gets a legal characters which Sql uses. Other characters than listed here need to be put in quotes.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <returns>legal characters.</returns>
        public override ICollection<char> GetLegalSqlCharacters(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Same collection as for first characters, so an identifier's first character follows
            // the same rule as the rest.
            return SELBENOR.OL.T;
        }

        /// <summary>
        /// Gets the legal SQL first characters.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <returns>ICollection&lt;char&gt;.</returns>
        public override ICollection<char> GetLegalSqlFirstCharacters(
                                GlobalState owner,
                                ExecutionOptions executionOptions)
        {
            return SELBENOR.OL.T;
        }

        /// <summary>
        /// Determines whether the specified column name is hidden.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns><c>true</c> if the specified column name is hidden; otherwise, <c>false</c>.</returns>
        public override Boolean IsHiddenColumn(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string columnName)
        {
            // No column is ever treated as hidden.
            return false;
        }

        /// <summary>
        /// Returns the value as valid SQL text.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="value">The value.</param>
        /// <param name="columnDataType">Type of the column data.</param>
        /// <returns>System.String.</returns>
        public override String ValueAsSqlValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            object value,
            string columnDataType)
        {
            // columnDataType plays no part. Every value goes through the same format string, which
            // uses the current culture.
            return string.Format(SELBENOR.BO.E(20157), value);
        }

        /// <summary>
        /// Returns DDL create table statement.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="exportSettings">The export settings.</param>
        /// <returns>System.String.</returns>
        public override String SqlCreateTableText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<DatabaseColumn> entityFields,
            Interfaces.ExportSettings exportSettings)
        {
            // The same value whatever the columns or export settings. SqlInsertText and
            // SqlSelectText below behave alike.
            return SELBENOR.TN.T;
        }

        /// <summary>
        /// Gets the sql insert text.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="data">The data.</param>
        /// <param name="exportSettings">The export settings.</param>
        /// <param name="splitOften">if set to <c>true</c> then [split often].</param>
        /// <returns>System.String.</returns>
        public override String SqlInsertText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<DatabaseColumn> entityFields,
            List<ISparseArray> data,
            Interfaces.ExportSettings exportSettings,
            bool splitOften = true)
        {
            return SELBENOR.TN.T;
        }

        /// <summary>
        /// Gets the select text.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="exportSettings">The export settings.</param>
        /// <param name="splitOften">if set to <c>true</c> then split often.</param>
        /// <returns>System.String.</returns>
        public override String SqlSelectText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<DatabaseColumn> entityFields,
            Interfaces.ExportSettings exportSettings,
            bool splitOften = true)
        {
            return SELBENOR.TN.T;
        }

        /// <summary>
        /// Recovers the log on through the provider manager.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="ignoreDecryptionErrors">Ignore decryption errors.</param>
        /// <param name="decryptionErrorsOccurred">A value indicating whether decryption errors have occurred.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        private bool RecoverLogOn(
            GlobalState owner,
            ExecutionOptions executionOptions,
            bool ignoreDecryptionErrors,
            out bool decryptionErrorsOccurred)
        {
            // Set for the whole recovery and cleared in the finally even if recovery throws. While
            // it is set, IsLogOnRecoverable answers false, so a failure during recovery cannot
            // start another recovery.
            Manager.IsRecoveringLogOn = true;

            try
            {
                return Manager.AutoRecoverLogOn(owner, executionOptions, ignoreDecryptionErrors, out decryptionErrorsOccurred);
            }
            finally
            {
                Manager.IsRecoveringLogOn = false;
            }
        }

        /// <summary>
        /// Determines whether the log on can be recovered after the specified exception.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="exception">The exception raised.</param>
        /// <param name="context">The context used to convert the exception.</param>
        /// <returns><c>true</c> if the log on can be recovered, <c>false</c> otherwise.</returns>
        private bool IsLogOnRecoverable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception exception,
            string context)
        {
            // Recovery already running: never recover again from inside it.
            if (Manager.IsRecoveringLogOn)
            {
                return false;
            }

            var message = exception.Message;

            var recoverablePrefixes = new[]
            {
                SELBENOR.BO.E(54203), SELBENOR.BO.E(54222), SELBENOR.BO.E(54241), SELBENOR.BO.E(54260),
                SELBENOR.BO.E(54279), SELBENOR.BO.E(54298), SELBENOR.BO.E(54317), SELBENOR.BO.E(54336),
                SELBENOR.BO.E(54355), SELBENOR.BO.E(54374), SELBENOR.BO.E(54393), SELBENOR.BO.E(54412),
                SELBENOR.BO.E(54431), SELBENOR.BO.E(54450), SELBENOR.BO.E(54469), SELBENOR.BO.E(54488),
                SELBENOR.BO.E(54507), SELBENOR.BO.E(54526), SELBENOR.BO.E(54545), SELBENOR.BO.E(54564),
                SELBENOR.BO.E(54583), SELBENOR.BO.E(54602)
            };

            // A message counts as recoverable when it starts with any listed prefix, contains
            // either marker text, or starts with the last text. StartsWith here is
            // culture-sensitive, while Contains is ordinal.
            if (recoverablePrefixes.Any(prefix => message.StartsWith(prefix))
                || message.Contains(SELBENOR.BO.E(54621))
                || message.Contains(SELBENOR.BO.E(54640))
                || message.StartsWith(SELBENOR.BO.E(54659)))
            {
                return true;
            }

            // Falls back to the message code of a ValidationException. A failed TryConvert or a
            // null result means not recoverable.
            return ValidationException.TryConvert(owner, executionOptions, exception, context, out ValidationException validationException)
                && validationException != null
                && SELBENOR.EY.T(validationException.MessageCode, SELBENOR.BO.E(54700));
        }

        /// <summary>
        /// Registers an interaction when interactions are being written.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="text">The interaction text.</param>
        /// <param name="parameters">The parameters.</param>
        private void WriteInteraction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text,
            ParameterList parameters)
        {
            try
            {
                // Nothing is written unless the manager is opened and interactions are switched
                // on. With DummyProviderManager, WriteInteractions is always false.
                if (Manager.IsOpened && Manager.WriteInteractions)
                {
                    // Saved so that LastActionSql holds the same value after the interaction
                    // statement as it did before.
                    var lastActionSql = LastActionSql;

                    // Capacity 1, for the single text parameter added next.
                    var interactionParameters = new ParameterList(1);
                    interactionParameters.Add(owner, executionOptions, SELBENOR.BO.E(54725), SELBENOR.BO.E(14254), text, null, false);

                    Manager.ExecuteAction(owner, executionOptions, SELBENOR.BO.E(54728), interactionParameters);

                    // Restored only on success. If ExecuteAction throws, whatever value it left
                    // stays.
                    LastActionSql = lastActionSql;
                }
            }
            catch (Exception x)
            {
                // Failures are traced and swallowed, so writing an interaction never fails the
                // caller.
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(54767), x));
            }
        }

        /// <summary>
        /// Traces the duration of an activity.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="description">The description of the activity.</param>
        /// <param name="durationMs">The duration in milliseconds.</param>
        private void TraceDuration(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string description,
            double durationMs)
        {
            // Only strictly more than 1000 ms uses the first format. Exactly 1000 ms, or 250 ms,
            // uses the second.
            if (durationMs > 1000d)
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format(SELBENOR.BO.E(54874), durationMs, description));
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, string.Format(SELBENOR.BO.E(54985), durationMs, description));
            }
        }

        /// <summary>
        /// Copies the attributes of a request into a new dictionary.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="attributes">The attributes.</param>
        /// <returns>The copied attributes.</returns>
        private Dictionary<string, object> CopyAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Dictionary<string, object> attributes)
        {
            // The instance held in SELBENOR.JU.T is handed back itself, compared by reference, so no
            // copy is made for it. Any other dictionary is copied entry by entry.
            if (ReferenceEquals(attributes, SELBENOR.JU.T))
            {
                return attributes;
            }

            // Presized to the source count, so copying four attributes reserves room for four.
            var result = new Dictionary<string, object>(attributes.Count);

            foreach (var attribute in attributes)
            {
                result.AddSafe(owner, executionOptions, attribute.Key, attribute.Value);
            }

            return result;
        }

        /// <summary>
        /// Rethrows the exception preserving the original stack trace.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>Never returns.</returns>
        private Exception RethrowException(Exception exception)
        {
            // Rethrows with the first stack trace instead of starting a new one at this frame.
            ExceptionDispatchInfo.Capture(exception).Throw();

            // Never reached. Returning an Exception type lets callers write throw
            // RethrowException(x), which tells the compiler the path ends.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The compressed bytes passed.
        /// </summary>
        /// <value>The compressed bytes passed.</value>
        public ulong CompressedBytesPassed { get; internal set; }

        /// <summary>
        /// The uncompressed bytes passed.
        /// </summary>
        /// <value>The uncompressed bytes passed.</value>
        public ulong UncompressedBytesPassed { get; internal set; }

        /// <summary>
        /// The cache hits.
        /// </summary>
        /// <value>The cache hits.</value>
        public long CacheHits { get; internal set; }

        /// <summary>
        /// The cache misses.
        /// </summary>
        /// <value>The cache misses.</value>
        public long CacheMisses { get; internal set; }

        /// <summary>
        /// The cache hit bytes.
        /// </summary>
        /// <value>The cache hit bytes.</value>
        public ulong CacheHitBytes { get; internal set; }

        /// <summary>
        /// The cache miss bytes.
        /// </summary>
        /// <value>The cache miss bytes.</value>
        public ulong CacheMissBytes { get; internal set; }

        /// <summary>
        /// The total requests.
        /// </summary>
        /// <value>The total requests.</value>
        public long TotalRequests { get; internal set; }

        /// <summary>
        /// Gets the number of cache items.
        /// </summary>
        /// <value>The number of cache items.</value>
        public int NumberOfCacheItems
        {
            get
            {
                // Goes through ServiceClient and may reopen the client. The same holds for the
                // other cache getters below.
                return ServiceClient.NumberOfCacheItems;
            }
        }

        /// <summary>
        /// Gets the size of the cache in bytes.
        /// </summary>
        /// <value>The size of the cache in bytes.</value>
        public ulong CacheSizeBytes
        {
            get
            {
                return ServiceClient.CacheSizeBytes;
            }
        }

        /// <summary>
        /// The cache last item added UTC.
        /// </summary>
        /// <value>The cache last item added UTC.</value>
        public DateTime? CacheLastItemAddedUtc
        {
            get
            {
                return ServiceClient.CacheLastItemAddedUtc;
            }
        }

        /// <summary>
        /// When was the cache last garbaged collected in UTC.
        /// </summary>
        /// <value>The cache last gc UTC.</value>
        public DateTime? CacheLastGCUtc
        {
            get
            {
                return ServiceClient.CacheLastGCUtc;
            }
        }

        /// <summary>
        /// Gets the run count of the gc runs.
        /// </summary>
        /// <value>The gc run count.</value>
        public long GCRunCount
        {
            get
            {
                return ServiceClient.GCRunCount;
            }
        }

        /// <summary>
        /// Gets the number of objects garbage collected in the cache.
        /// </summary>
        /// <value>The number of cache items gc.</value>
        public long NumberOfCacheItemsGC
        {
            get
            {
                return ServiceClient.NumberOfCacheItemsGC;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is retrying.
        /// </summary>
        /// <value><c>true</c> if this instance is retrying; otherwise, <c>false</c>.</value>
        private bool IsRetrying { get; set; }

        /// <summary>
        /// Gets the databases available on the service providing the data.
        /// This is a public method and can be called before the provider is opened.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <returns>SerializableDefinedDatabases.</returns>
        public SerializableDefinedDatabases GetAvailableDatabases(
                GlobalState owner,
                ExecutionOptions executionOptions)
        {
            // Works before Open because ServiceClient creates the client on demand.
            return ServiceClient.GetPublicDatabases(owner, executionOptions);
        }

        /// <summary>
        /// Adds information provider-specific information which is needed to analyze exceptions which occurred while this provider was actively providing data.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="ex">The exception to enrich.</param>
        protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            // Base entries are added first, so they are present even if everything below fails.
            base.AddProviderPropertiesToException(owner, executionOptions, ex);

            // Several getters below can fail. ResolvedServiceAddress resolves the address, and the
            // cache figures go through ServiceClient, which may reopen the client. The first
            // failure stops the remaining entries, and those already added stay.
            try
            {
                {
                    var revisionweb = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55080), SELBENOR.BO.E(37001));
                    var url = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(45157), ConnectionUrl);
                    var resolvedServiceAddress = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(45208), ResolvedServiceAddress);
                    var remote = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55169), IsRemote);
                    var supportsOrdering = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55232), SupportsOrdering);
                    var cacheHits = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55295), CacheHits);
                    var cacheHitBytes = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55372), CacheHitBytes);
                    var cacheMisses = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55449), CacheMisses);
                    var cacheMissBytes = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55530), CacheMissBytes);
                    var cacheLastGcUtc = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55611), CacheLastGCUtc);
                    var cacheLastItemAddedUtc = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55690), CacheLastItemAddedUtc);
                    var cacheSizeBytes = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55771), CacheSizeBytes);
                    var compressedBytesPassed = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55836), CompressedBytesPassed);
                    var databaseName = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55927), ActiveDatabaseName);
                    var gcRunCount = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55980), GCRunCount);
                    var maxOpenAttemptsAdded = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(56051), MaxOpenAttempts);
                    var numberOfCacheItems = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(55771), NumberOfCacheItems);
                    var totalRequests = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(56130), TotalRequests);
                    var uncompressedBytesPassed = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(56203), UncompressedBytesPassed);
                    var lastProtocolHeader = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(56298), webServiceUtility.LastProtocolHeader);
                    var sessionId = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(56373), webServiceUtility.SessionID);
                    // Added last, so it is skipped when any getter above throws.
                    TraceUtility.AddTraceCache(owner, executionOptions, ex);
                }
            }
            catch (Exception x)
            {
                // The enrichment failure is traced, not thrown, so the exception being enriched is
                // never replaced.
                DraritixTrace.WriteLine(owner, executionOptions, string.Format(SELBENOR.BO.E(15125), x));

                // The enrichment failure text is stored on the original exception under its own
                // key.
                var key = ex.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(56438), x.ToString());
            }
        }

        /// <summary>
        /// Retrieves the available databases.
        /// </summary>
        /// <param name="owner">Handle to global state.</param>
        /// <param name="executionOptions">Optional settings on how to process execution.</param>
        /// <param name="url">The URL.</param>
        /// <param name="discoverySourceName">Name of the discovery source.</param>
        /// <returns>List&lt;Database&gt;.</returns>
        private List<SerializableDatabase> RetrieveAvailableDatabases(GlobalState owner,
            ExecutionOptions executionOptions,
            String url,
            string discoverySourceName = null)
        {
            // Returned even after a failure, holding whatever was added before the exception. It
            // stays empty when opening fails.
            var result = new List<SerializableDatabase>();

            WebServiceProvider provider = null;

            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(59370), discoverySourceName, url));

                // A temporary container for the given url only. It is never stored on this
                // provider.
                var dataContainer = new SerializableWebServiceDataContainer(
                    1,
                    url,
                    SELBENOR.BO.E(41805),
                    WebServiceCompressionType.Draritix,
                    null,
                    false,
                    -1,
                    SELBENOR.BO.E(59508),
                    true);

                var database = new SerializableDatabase();

                database.DataContainers.Add(dataContainer);

                // A separate provider with DummyProviderManager keeps discovery away from this
                // provider's connection and from the real manager. The dummy's register,
                // unregister and transaction calls do nothing.
                provider = new WebServiceProvider(owner, executionOptions);

                var dummyProviderManager = new DummyProviderManager();

                provider.Initialize(
                    owner,
                    executionOptions,
                    dummyProviderManager,
                    SELBENOR.SM.T);

                // One open attempt instead of the default 2.
                provider.MaxOpenAttempts = 1;

                provider.Open(
                            owner,
                            executionOptions,
                            database,
                            dataContainer,
                            null,
                            false,
                            out _
                    );

                // Goes through the temporary provider's ServiceClient, which reopens the client if
                // the open above left it missing or closed.
                var definedDatabases =
                        provider.GetAvailableDatabases(owner, executionOptions);

                foreach (var databaseGroup in definedDatabases.DatabaseGroups)
                {
                    foreach (var discoveredDatabase in databaseGroup.Databases)
                    {
                        // Null when the discovered database has no containers. The ?. accesses
                        // below then pass null on.
                        var discoveryDataContainer = discoveredDatabase.DataContainers.FirstOrDefault();

                        // Without a discoverySourceName the remote name is used unchanged. With
                        // one, SELBENOR.LN.T combines both.
                        var name =
                            string.IsNullOrEmpty(discoverySourceName)
                                ? discoveredDatabase.Name
                                : SELBENOR.LN.T(
                                        discoveredDatabase.Name,
                                        SELBENOR.BO.E(59557),
                                        discoverySourceName);

                        var remoteFullDatabaseName = SELBENOR.TN.T;

                        // Labels and hints prefer the discovered container's values and fall back
                        // to this provider's, which are all null here.
                        var retrievedDatabase =
                            new SerializableDatabase(
                                discoveredDatabase.Id,
                                name,
                                discoveredDatabase.Description,
                                discoveredDatabase.ShortDescription,
                                discoveryDataContainer?.UserLogonCodeMode,
                                discoveryDataContainer?.DefaultUserLogonCode,
                                discoveryDataContainer?.PasswordMode,
                                discoveryDataContainer?.DefaultPassword,
                                discoveredDatabase.SortingOrder,
                                discoveredDatabase.AuthenticationMode,
                                discoveredDatabase.RemoteAuthenticationMode,
                                discoveredDatabase.AllowSqlTrace,
                                false,
                                new List<DataContainer>()
                                {
                                    (DataContainer)new SerializableWebServiceDataContainer(
                                            10,
                                            url,
                                            SELBENOR.BO.E(41805),
                                            WebServiceCompressionType.Draritix,
                                            null,
                                            false,
                                            0,
                                            discoveredDatabase.Name,
                                            true,
                                            remoteFullDatabaseName,
                                            discoveredDatabase.Comment,
                                            discoveredDatabase.UserLogonCodeMode,
                                            discoveredDatabase.PasswordMode,
                                            discoveredDatabase.UserLogonCodeLabel,
                                            discoveredDatabase.UserLogonCodeHint,
                                            discoveredDatabase.PasswordLabel,
                                            discoveredDatabase.PasswordHint)
                                },
                                null,
                                null,
                                discoveryDataContainer?.UserLogonCodeLabel ?? UserLogOnCodeLabel,
                                discoveryDataContainer?.PasswordLabel ?? PasswordLabel,
                                discoveryDataContainer?.UserLogonCodeHint ?? UserLogonCodeHint,
                                discoveryDataContainer?.PasswordHint ?? PasswordHint,
                                null,
                                null,
                                IconResourceName16,
                                false,
                                null,
                                null,
                                SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions));

                        result.Add(retrievedDatabase);
                    }
                }
            }
            catch (ValidationException x)
            {
                // Handled and not rethrown, so a failing url leaves discovery with an empty or
                // partial list instead of an exception.
                if (SELBENOR.EY.T(x.MessageCode, SELBENOR.BO.E(43196)))
                {
                    {
                        // Tags the exception with the same text that Name returns. It then goes to
                        // this provider's own Manager, not to the dummy of the temporary provider.
                        var key = x.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(59045), SELBENOR.BO.E(30420));
                        base.Manager.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false, null, LoggingLevel.Error, null, null, null, SELBENOR.FN.T);
                    }
                }
                else
                {
                    {
                        var key = x.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(59045), SELBENOR.BO.E(30420));
                        base.Manager.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false, null, LoggingLevel.Error, null, null, null, SELBENOR.FN.T);
                    }
                }
            }
            catch (Exception x)
            {
                {
                    var key = x.Data.AddOrKeepUntyped(owner, executionOptions, SELBENOR.BO.E(59045), SELBENOR.BO.E(30420));
                    base.Manager.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false, null, LoggingLevel.Error, null, null, null, SELBENOR.FN.T);
                }

                // Only the general case also traces the url.
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(SELBENOR.BO.E(59566), url, x));
            }
            finally
            {
                // Closes the temporary provider's service session, whether discovery succeeded or not.
                provider?.CloseClient(owner, executionOptions);
            }

            return result;
        }

        /// <summary>
        /// The name of the root container overriding the real root.
        /// The root gets renamed to include the country
        /// and name of the licensee.
        /// </summary>
        /// <value>The name of the root container overrule.</value>
        private string RootContainerNameOverrule
        {
            get
            {
                var owner = GlobalState.ForAuto(SELBENOR.BO.E(59730));
                var executionOptions = SELBENOR.BN.T;

                // Country and licensee name are each rewritten as a URL path segment before they
                // are formatted into the name.
                return StringifyFormat.FormatSafe(SELBENOR.BO.E(59761), HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, DraritixLicenseManager.GetCurrentLicenseeCountry(owner, executionOptions)), HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, DraritixLicenseManager.GetCurrentLicenseeName(owner, executionOptions)));
            }
        }

        /// <summary>
        /// Generates the log on URL.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GenerateLogOnUrl() => SELBENOR.LN.T(WebServiceDataContainer.Url, SELBENOR.BO.E(17410), WebServiceDataContainer.RemoteFullDatabaseName);

        /// <summary>
        /// Location of a web service.
        /// </summary>
        private class WebServiceLocation
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="WebServiceLocation"/> class.
            /// </summary>
            /// <param name="url">The URL.</param>
            /// <param name="serviceName">Name of the service.</param>
            public WebServiceLocation(string url, string serviceName)
            {
                Url = url;
                ServiceName = serviceName;
            }

            /// <summary>
            /// Gets the URL.
            /// </summary>
            /// <value>The URL.</value>
            public string Url { get; private set; }

            /// <summary>
            /// Gets the name of the service.
            /// </summary>
            /// <value>The name of the service.</value>
            public string ServiceName { get; private set; }

            /// <summary>
            /// Returns a <see cref="System.String"/> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
            public override string ToString()
            {
                // The service name comes first, then the URL.
                return SELBENOR.LN.T(ServiceName, SELBENOR.BO.E(113846), Url);
            }
        }

        /// <summary>
        /// A dummy provider manager used to discover databases.
        /// </summary>
        private class DummyProviderManager : IProviderManager, IBasicProviderManager
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DummyProviderManager"/> class.
            /// </summary>
            public DummyProviderManager()
            {
                // Real session objects, since these two are plain properties that callers may use.
                // Most other members return fixed values or throw NotSupportedException.
                SessionGalvoDor = new LoggedSessionGalvoDor();

                SessionVariables = new SessionVariables();
            }

            /// <summary>
            /// Gets the session i os.
            /// </summary>
            /// <value>The session i os.</value>
            public LoggedSessionGalvoDor SessionGalvoDor
            {
                get;
            }

            /// <summary>
            /// Gets or sets the session variables.
            /// </summary>
            /// <value>The session variables.</value>
            public SessionVariables SessionVariables
            {
                get;
            }

            /// <summary>
            /// Gets the state.
            /// </summary>
            /// <value>The state.</value>
            ConnectionStates IProviderManager.State
            {
                get
                {
                    // Reports Uninitialized while IsOpened and IsLoggedOn report true.
                    return ConnectionStates.Uninitialized;
                }
            }

            /// <summary>
            /// Gets the name of the active database.
            /// </summary>
            /// <value>The name of the active database.</value>
            string IProviderManager.ActiveDatabaseFullName
            {
                get
                {
                    return SELBENOR.BO.E(160021);
                }
            }

            /// <summary>
            /// Gets the active database.
            /// </summary>
            /// <value>The active database.</value>
            SerializableDatabase IProviderManager.ActiveDatabase
            {
                get
                {
                    return SELBENOR.UL.T;
                }
            }

            /// <summary>
            /// Gets the name of the database.
            /// </summary>
            /// <value>The name of the database.</value>
            string IProviderManager.DatabaseFullName
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Gets the name of the current user's log on account.
            /// This is the log on code as specified in the connection-string.
            /// In case single-sign-on/windows authentification is being used this
            /// contains the concatenation of partitition code and windows login name.
            /// When this property is requested before or outside a database connection, the
            /// application OperatingSystemUser is returned.
            /// </summary>
            /// <value>The user log on code.</value>
            string IBasicProviderManager.UserLogOnCode
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Gets the active user connection provider.
            /// </summary>
            /// <value>The active connection provider.</value>
            IConnectionDataProvider IProviderManager.ActiveConnectionProvider
            {
                get
                {
                    return SELBENOR.RW.T;
                }
            }

            /// <summary>
            /// Gets the name last tried provider.
            /// </summary>
            /// <value>The name last tried provider.</value>
            string IProviderManager.NameLastTriedProvider
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Gets a value indicating whether [automatic open].
            /// </summary>
            /// <value><c>true</c> if [automatic open]; otherwise, <c>false</c>.</value>
            bool IProviderManager.AutoOpen
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Begins the transaction.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            void IProviderManager.BeginTransaction(
                GlobalState owner,
                ExecutionOptions executionOptions)
            {
            }

            /// <summary>
            /// Fires when the connection with the data store is opened.
            /// </summary>
            public event EventHandler ConnectionOpened;

            /// <summary>
            /// Gets a value indicating whether this instance is opened.
            /// </summary>
            /// <value><c>true</c> if this instance is opened; otherwise, <c>false</c>.</value>
            bool IBasicProviderManager.IsOpened
            {
                get
                {
                    // Always true, so checks on the manager being opened pass during discovery.
                    return true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is opening.
            /// </summary>
            /// <value><c>true</c> if this instance is opening; otherwise, <c>false</c>.</value>
            bool IBasicProviderManager.IsOpening
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets a value indicating whether a user session is active.
            /// When the session has ended this is no longer possible as the user has logged off.
            /// </summary>
            /// <returns><c>true</c> if [is logged on]; otherwise, <c>false</c>.</returns>
            bool IProviderManager.IsLoggedOn
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether [is distributed database].
            /// </summary>
            /// <value><c>true</c> if [is distributed database]; otherwise, <c>false</c>.</value>
            bool IProviderManager.IsDistributedDatabase
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets a value indicating whether [require draritix SQL engine].
            /// </summary>
            /// <value><c>true</c> if [require draritix SQL engine]; otherwise, <c>false</c>.</value>
            bool IProviderManager.RequireDraritixSqlEngine
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Gets a value indicating whether the engine uses a shared string implementation.
            /// </summary>
            /// <value><c>true</c> if [share strings]; otherwise, <c>false</c>.</value>
            /// <inheritdoc />
            public bool ShareStrings => true;

            /// <summary>
            /// Gets a value indicating whether the engine uses a shared byte array implementation.
            /// </summary>
            /// <value><c>true</c> if [share byte arrays]; otherwise, <c>false</c>.</value>
            /// <inheritdoc />
            public bool ShareByteArrays => true;

            /// <summary>
            /// Gets a value indicating whether the engine uses a compressed sparse array implementation.
            /// </summary>
            /// <value><c>true</c> if [compress sparse arrays]; otherwise, <c>false</c>.</value>
            /// <inheritdoc />
            public bool CompressSparseArrays => true;

            /// <summary>
            /// Gets the user information.
            /// </summary>
            /// <value>The user information.</value>
            UserInformation IProviderManager.UserInformation
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Deletes the specified parameters from the specified data source connection.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="queryObject">The query object.</param>
            /// <returns>System.Int64.</returns>
            long IProviderManager.Delete(
                GlobalState owner,
                ExecutionOptions executionOptions,
                EntityFieldCollection entityFields,
                QueryObject queryObject)
            {
                // -1 is returned as a failure count and nothing is deleted. ExecuteAction,
                // PassthroughSqlAction and Update do the same.
                return -1;
            }

            /// <summary>
            /// Ends the transaction.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="transactionCompletion">The transaction completion.</param>
            void IProviderManager.EndTransaction(
                GlobalState owner,
                ExecutionOptions executionOptions,
                TransactionCompletion transactionCompletion)
            {
            }

            /// <summary>
            /// Execute an action, query, stored procedure, etc, in the action language of the connected database.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="action">The action.</param>
            /// <param name="parameters">The parameters.</param>
            /// <returns>Number of records or negative number in case of failure.</returns>
            long IProviderManager.ExecuteAction(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String action,
                ParameterList parameters)
            {
                return -1;
            }

            /// <summary>
            /// Executes an action and retrieve the first property of the first row of the output.
            /// Throws an exception when the action causes an error.
            /// </summary>
            /// <typeparam name="T">Expected type of result.</typeparam>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="action">The action to execute.</param>
            /// <param name="parameters">The parameters.</param>
            /// <returns>The value as requested.</returns>
            T IProviderManager.ExecuteActionScalar<T>(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String action,
                ParameterList parameters)
            {
                return default(T);
            }

            /// <summary>
            /// Executes the scalar.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="action">The action.</param>
            /// <param name="parameters">The parameters.</param>
            /// <returns>Retrieved value.</returns>
            object IProviderManager.ExecuteActionScalar(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String action,
                ParameterList parameters)
            {
                return SELBENOR.YN.T;
            }

            /// <summary>
            /// Executes the action table.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="action">The action.</param>
            /// <param name="parameters">The parameters.</param>
            /// <returns>ResultSet.</returns>
            ResultSet IProviderManager.ExecuteActionTable(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String action,
                ParameterList parameters)
            {
                return SELBENOR.KU.T;
            }

            /// <summary>
            /// Fetches the specified owner.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="queryObject">The query object.</param>
            /// <param name="parameters">The condition values.</param>
            /// <param name="fetchSingle">if set to <c>true</c> then [fetch single].</param>
            /// <param name="fetchCountFirst">if set to <c>true</c> then [fetch count first].</param>
            /// <param name="pagingSteps">The paging steps.</param>
            /// <param name="fetchCount">if set to <c>true</c> then [fetch count].</param>
            /// <returns>ResultSet.</returns>
            ResultSet IProviderManager.Fetch(
                GlobalState owner,
                ExecutionOptions executionOptions,
                EntityFieldCollection entityFields,
                QueryObject queryObject,
                ParameterList parameters,
                bool fetchSingle,
                bool fetchCountFirst,
                int pagingSteps,
                bool fetchCount)
            {
                return SELBENOR.KU.T;
            }

            /// <summary>
            /// Fires an event.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="MessageCode">The message code.</param>
            /// <param name="eventType">Type of the event.</param>
            /// <param name="EventContexe">The event contexe.</param>
            /// <param name="data">The data.</param>
            /// <returns>Always <c>true</c>.</returns>
            bool IProviderManager.FireEvent(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String MessageCode,
                EventType eventType,
                EventContext EventContexe,
                object data)
            {
                return true;
            }

            /// <summary>
            /// Gets the name of the active data provider by.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="nameOrFullName">Name of the alias.</param>
            /// <returns>IDataProvider.</returns>
            IDataProvider IProviderManager.GetActiveDataProviderByName(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String nameOrFullName)
            {
                return SELBENOR.YW.T;
            }

            /// <summary>
            /// Gets the active data provider by a specific type.
            /// </summary>
            /// <typeparam name="T">The type to retrieve.</typeparam>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>Data provider or null.</returns>
            T IProviderManager.GetActiveDataProviderByType<T>(
                GlobalState owner,
                ExecutionOptions executionOptions)
            {
                return default;
            }

            /// <summary>
            /// Inserts the specified entity.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="values">The value list.</param>
            /// <param name="identifiedBy">Optional extra identification.</param>
            /// <param name="attachTo">A container to attach the inserted rows to.</param>
            /// <returns>Int64.</returns>
            InsertResponse IProviderManager.Insert(
               GlobalState owner,
                ExecutionOptions executionOptions,
                EntityFieldCollection entityFields,
                ParameterList values,
                Object identifiedBy,
                Object attachTo)
            {
                return SELBENOR.NW.T;
            }

            /// <summary>
            /// Inserts the query with affected count.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="values">The values.</param>
            /// <param name="identifiedBy">Optional extra identification.</param>
            /// <param name="attachTo">A container to attach the inserted rows to.</param>
            /// <returns>Int64.</returns>
            InsertResponse IProviderManager.InsertQueryWithAffectedCount(
                GlobalState owner,
                ExecutionOptions executionOptions,
                EntityFieldCollection entityFields,
                ParameterList values,
                Object identifiedBy,
                Object attachTo)
            {
                return InsertResponse.ACTION_FAILED;
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is recovering log on.
            /// </summary>
            /// <value><c>true</c> if this instance is recovering log on; otherwise, <c>false</c>.</value>
            bool IProviderManager.IsRecoveringLogOn
            {
                get
                {
                    // Always false and ignores writes. Under this manager, RecoverLogOn's flag has
                    // no effect and IsLogOnRecoverable never returns early.
                    return false;
                }
                set
                {
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether [is transaction active].
            /// </summary>
            /// <value><c>true</c> if [is transaction active]; otherwise, <c>false</c>.</value>
            bool IProviderManager.IsTransactionActive
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Passthrough action to native database.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="actionSql">The raw SQL action to execute on the native database.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
            /// <returns>ActionResultStatus.</returns>
            long IProviderManager.PassthroughSqlAction(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string actionSql,
                ParameterList parameters,
                string callSafeNameOverrule)
            {
                return -1;
            }

            /// <summary>
            /// Passthroughs the SQL action scalar.
            /// </summary>
            /// <typeparam name="T">Type of scalar result to retrieve.</typeparam>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="actionSql">The action SQL.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
            /// <returns>Scalar result as specified.</returns>
            T IProviderManager.PassthroughSqlActionScalar<T>(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String actionSql,
                ParameterList parameters,
                string callSafeNameOverrule)
            {
                return default(T);
            }

            /// <summary>
            /// Passthroughs the SQL action scalar.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="actionSql">The action SQL.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
            /// <returns>Scalar result as unspecified type.</returns>
            object IProviderManager.PassthroughSqlActionScalar(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String actionSql,
                ParameterList parameters,
                string callSafeNameOverrule)
            {
                return SELBENOR.YN.T;
            }

            /// <summary>
            /// Passthroughs the SQL action table.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="actionSql">The action SQL.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
            /// <returns>ResultSet.</returns>
            ResultSet IProviderManager.PassthroughSqlActionTable(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String actionSql,
                ParameterList parameters,
                string callSafeNameOverrule)
            {
                return SELBENOR.KU.T;
            }

            /// <summary>
            /// Passthroughs the SQL action table.
            /// </summary>
            /// <typeparam name="T">Type to retrieve rows as in the result set.</typeparam>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="actionSql">The action SQL.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
            /// <returns>IEnumerable&lt;T&gt;.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            IEnumerable<T> IProviderManager.PassthroughSqlActionTable<T>(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string callSafeNameOverrule)
            {
                throw new System.NotSupportedException();
            }

            /// <summary>
            /// Passthroughs the SQL action table yield.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="actionSql">The action SQL.</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
            /// <returns>YieldedResultSet.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            YieldedResultSet IProviderManager.PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string callSafeNameOverrule)
            {
                throw new System.NotSupportedException();
            }

            /// <summary>
            /// Gets the installation folder.
            /// Usefull for finding DLL's used by a provider.
            /// </summary>
            /// <value>The application installation folder.</value>
            string IProviderManager.InstallationFolder
            {
                get
                {
                    return AssemblyInfo.ExecutingAssemblyLocation;
                }
            }

            /// <summary>
            /// Raises the database opened.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="credentialsContainer">The credentials container.</param>
            void IProviderManager.RaiseDatabaseOpened(
            GlobalState owner,
                ExecutionOptions executionOptions,
                CredentialsContainer credentialsContainer)
            {
            }

            /// <summary>
            /// Registers as active connection provider.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="connectionDataProvider">The connection data provider.</param>
            void IProviderManager.RegisterAsActiveConnectionProvider(
            GlobalState owner,
                ExecutionOptions executionOptions,
                IDataProvider connectionDataProvider)
            {
            }

            /// <summary>
            /// Unregisters as active connection provider.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="connectionDataProvider">The connection data provider.</param>
            void IProviderManager.UnregisterAsActiveConnectionProvider(
            GlobalState owner,
                ExecutionOptions executionOptions,
                IDataProvider connectionDataProvider)
            {
            }

            /// <summary>
            /// Updates the specified entity using the automatically specified link fields.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="queryObject">The query object.</param>
            /// <param name="values">The value list.</param>
            /// <param name="sourceContext">The source context.</param>
            /// <returns>Count of updated rows.</returns>
            long IProviderManager.Update(
                GlobalState owner,
                ExecutionOptions executionOptions,
                EntityFieldCollection entityFields,
                QueryObject queryObject,
                ParameterList values,
                ResultSet sourceContext)
            {
                return -1;
            }

            /// <summary>
            /// Gets the concurrent actions.
            /// </summary>
            /// <value>The concurrent actions.</value>
            int IProviderManager.ConcurrentActions
            {
                get
                {
                    return 0;
                }
            }

            UserInformation IProviderManager.ApplicationUserInfo { get { return SELBENOR.JL.T; } }

            /// <summary>
            /// Basic information about the user on the calling platform when executing an action.
            /// </summary>
            /// <value>The platform user information.</value>
            UserInformation IBasicProviderManager.PlatformUserInfo { get { return SELBENOR.JL.T; } }

            /// <summary>
            /// Gets or sets the billing identifier.
            /// </summary>
            /// <value>The billing identifier.</value>
            string IBasicProviderManager.BillingId { get { return SELBENOR.TN.T; } set { } }

            /// <summary>
            /// Gets the billing identifier not null.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>Actual billing code.</returns>
            public string GetBillingIdNotNull(
                GlobalState owner,
                ExecutionOptions executionOptions)
            {
                var actual = BillingId;

                if (String.IsNullOrEmpty(actual))
                {
                    actual = DraritixLicenseManager.GetCurrentLicenseContractCode(owner, executionOptions, true);
                }

                return actual;
            }

            /// <summary>
            /// Gets the name of the IUID source alias.
            /// This represents the alias defined in the SQL WITH clause used to specify the source system.
            /// </summary>
            /// <value>The name of the IUID source alias.</value>
            string IBasicProviderManager.IuidSourceAlias { get { return SELBENOR.TN.T; } set { } }

            /// <summary>
            /// Gets or sets the billing reference.
            /// This is a free type field which can be used to reference some ERP or similar tool.
            /// </summary>
            /// <value>The billing reference.</value>
            string IBasicProviderManager.BillingReference { get { return SELBENOR.TN.T; } set { } }

            /// <summary>
            /// Gets or sets an identification which identifies a collection of connections.
            /// </summary>
            /// <value>The pool identity.</value>
            string IBasicProviderManager.PoolIdentity { get { return SELBENOR.TN.T; } set { } }

            /// <summary>
            /// Gets the session unique identifier.
            /// </summary>
            /// <value>The session identifier.</value>
            string IBasicProviderManager.SessionId { get { return SELBENOR.TN.T; } }

            /// <summary>
            /// Gets or sets a value indicating whether [write interactions].
            /// </summary>
            /// <value><c>true</c> if [write interactions]; otherwise, <c>false</c>.</value>
            bool IProviderManager.WriteInteractions { get { return false; } set { } }

            /// <summary>
            /// Gets the translation.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="key">The key.</param>
            /// <returns>System.String.</returns>
            string IBasicProviderManager.GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string key)
            {
                // Every translation returns its input unchanged, so discovery messages keep their
                // raw keys.
                return key;
            }

            /// <summary>
            /// Gets the translation.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="text">The text.</param>
            /// <param name="foundTranslation">if set to <c>true</c> [found translation].</param>
            /// <returns>System.String.</returns>
            string IBasicProviderManager.GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation)
            {
                foundTranslation = true;
                return text;
            }

            /// <summary>
            /// Gets the translation.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="key">The key.</param>
            /// <param name="languageCode">The language code.</param>
            /// <returns>System.String.</returns>
            string IBasicProviderManager.GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string key, string languageCode)
            {
                return key;
            }

            /// <summary>
            /// Gets the translation of key.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="key">The key.</param>
            /// <returns>System.String.</returns>
            string IBasicProviderManager.GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key)
            {
                return key;
            }

            /// <summary>
            /// Occurs when [connection opened].
            /// </summary>
            event EventHandler IProviderManager.ConnectionOpened
            {
                // Subscribing through IProviderManager throws, while the public ConnectionOpened
                // event above accepts handlers.
                add { throw new NotSupportedException(); }
                remove { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Gets a value indicating whether [supports column filtering].
            /// </summary>
            /// <value><c>true</c> if [supports column filtering]; otherwise, <c>false</c>.</value>
            bool IProviderManager.SupportsColumnFiltering
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Gets a value indicating whether [supports ordering].
            /// </summary>
            /// <value><c>true</c> if [supports ordering]; otherwise, <c>false</c>.</value>
            bool IProviderManager.SupportsOrdering
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Gets the last query start time UTC.
            /// </summary>
            /// <value>The last query start time UTC.</value>
            DateTime? IProviderManager.LastQueryStartTimeUtc
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Gets the latest authenticated time UTC.
            /// </summary>
            /// <value>The latest authenticated time UTC.</value>
            DateTime? IBasicProviderManager.LastAuthenticatedTimeUtc
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Gets the last log message identifier.
            /// </summary>
            /// <value>The identifier.</value>
            string IBasicProviderManager.Draretro
            {
                get
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Gets the last used session i o identifier.
            /// </summary>
            /// <value>The last used session i o identifier.</value>
            public long LastUsedSessionIOId
            {
                get => 0;
            }

            /// <summary>
            /// Gets the last used GUI action.
            /// </summary>
            /// <value>The last used GUI action.</value>
            public string LastUsedGuiAction
            {
                get => null;
            }

            /// <summary>
            /// Gets the last used database.
            /// </summary>
            /// <value>The last used database.</value>
            public string LastUsedDatabase
            {
                get => null;
            }

            /// <summary>
            /// Gets or sets the logging GUI action.
            /// </summary>
            /// <value>The logging GUI action.</value>
            public string LoggingGuiAction
            {
                get => null;
            }

            /// <summary>
            /// Gets or sets the billing identifier.
            /// </summary>
            /// <value>The billing identifier.</value>
            public string BillingId { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            /// <summary>
            /// Gets or sets the billing reference.
            /// This is a free type field which can be used to reference some ERP or similar tool.
            /// </summary>
            /// <value>The billing reference.</value>
            public string BillingReference { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            /// <summary>
            /// Gets or sets the pool identity.
            /// </summary>
            /// <value>The pool identity.</value>
            public string PoolIdentity { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            /// <summary>
            /// Maximum amount of rows.
            /// </summary>
            /// <value>The maximum row count session level.</value>
            public long? MaxRowCountSessionLevel { get => throw new NotSupportedException(); }

            /// <summary>
            /// The number of records in the last invocation when the maximum was lowered to on base of the result of a previous invocation.
            /// </summary>
            /// <value>The row count session level when constrained.</value>
            public long RowCountSessionLevelWhenConstrained { get => throw new NotSupportedException(); }

            /// <summary>
            /// The number of records at session level.
            /// </summary>
            /// <value>The row count session level.</value>
            public long RowCountSessionLevel { get => throw new NotSupportedException(); }

            /// <summary>
            /// Returns DDL create table statement (does not work with local connections).
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="exportSettings">The export settings.</param>
            /// <returns>System.String.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            string IProviderManager.SqlCreateTableText(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> entityFields, Interfaces.ExportSettings exportSettings)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the sql insert text (does not work with local connections).
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="data">The data.</param>
            /// <param name="exportSettings">The export settings.</param>
            /// <param name="splitOften">Allow splitting into multiple insert statements when data is serialized.</param>
            /// <returns>System.String.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            string IProviderManager.SqlInsertText(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> entityFields, List<ISparseArray> data, Interfaces.ExportSettings exportSettings, bool splitOften)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the select text (does not work with local connections).
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="exportSettings">The export settings.</param>
            /// <param name="splitOften">Allow splitting into multiple select statements when data is serialized.</param>
            /// <returns>System.String.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            string IProviderManager.SqlSelectText(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<DatabaseColumn> entityFields, Interfaces.ExportSettings exportSettings, bool splitOften)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the query metadata.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="baseObject">The base object.</param>
            /// <param name="actionSql">The action SQL.</param>
            /// <param name="parameters">The parameters.</param>
            /// <returns>Resolved columns if possible.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            DatabaseColumnDefinitionCollection IProviderManager.GetQueryMetadata(GlobalState owner, ExecutionOptions executionOptions, string baseObject, string actionSql, ParameterList parameters)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets metadata about the current database.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>Metadata about the current database.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            DatabaseMetadata IProviderManager.GetDatabaseMetadata(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Obtains if appropriate that the application should take special precautions due to not recognized exceptions.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="messageId">The (optional) identifier of the end user message to show.</param>
            /// <param name="exceptionRaised">The exception raised.</param>
            /// <param name="askContinue">if set to <c>true</c> then ask continue.</param>
            /// <param name="customErrorMessage">The custom error message.</param>
            /// <param name="showErrorToUser">if set to <c>true</c> then [show error to user].</param>
            /// <param name="parameters">The parameters associated.</param>
            /// <param name="level">The logging level.</param>
            /// <param name="applicationName">Name of the application.</param>
            /// <param name="originatingProvider">The provider which initiated the functionality causing the exception.</param>
            /// <returns><c>true</c> if continue, <c>false</c> otherwise.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            public bool HandleUnexpectedException(
                GlobalState owner,
                ExecutionOptions executionOptions,
                Guid? messageId,
                Exception exceptionRaised,
                bool askContinue = false,
                string customErrorMessage = null,
                bool showErrorToUser = true,
                string parameters = null,
                LoggingLevel level = LoggingLevel.Error,
                string applicationName = null,
                IBasicProviderInfo originatingProvider = null)
            {
                // Only this public overload throws. Calls typed as IBasicProviderManager reach the
                // explicit overload below, which returns true.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the type of meta data about the underlying data source table, view, etc.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="objectName">Name of the object to get meta data for.</param>
            /// <returns>Metadata about the object.</returns>
            DataContainerColumnMetadata IProviderManager.GetObjectMetadata(
            GlobalState owner,
                ExecutionOptions executionOptions,
                string objectName)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets a textual representation of a function in a provider-specific way.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="function">The function to obtain.</param>
            /// <param name="arguments">The arguments to replace.</param>
            /// <returns>Function text.</returns>
            string IProviderManager.GetFormat(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string function,
                params object[] arguments)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Whether or not this provider supports a function.
            /// </summary>
            /// <param name="owner">The owner.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="function">The function.</param>
            /// <returns><c>true</c> if supporting, <c>false</c> otherwise.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            bool IProviderManager.Supports(GlobalState owner, ExecutionOptions executionOptions, string function)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Handles a not anticipated exception.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="messageId">The message identifier.</param>
            /// <param name="exceptionRaised">The exception raised.</param>
            /// <param name="askContinue">if set to <c>true</c> then [ask continue].</param>
            /// <param name="customErrorMessage">The custom error message.</param>
            /// <param name="showErrorToUser">if set to <c>true</c> then [show error to user].</param>
            /// <param name="parameters">The parameters.</param>
            /// <param name="level">The level.</param>
            /// <param name="applicationNameWithVersion">Name of the application with version.</param>
            /// <param name="applicationName">Name of the application.</param>
            /// <param name="applicationVersion">The application version.</param>
            /// <param name="provider">The provider raising the exception.</param>
            /// <returns><c>true</c> if can continue, <c>false</c> otherwise.</returns>
            bool IBasicProviderManager.HandleUnexpectedException(
                GlobalState owner,
                ExecutionOptions executionOptions,
                Guid? messageId,
                Exception exceptionRaised,
                bool askContinue,
                string customErrorMessage,
                bool showErrorToUser,
                string parameters,
                LoggingLevel level,
                string applicationNameWithVersion,
                string applicationName,
                string applicationVersion,
                IBasicProviderInfo provider)
            {
                // Answers continue without logging or showing anything.
                return true;
            }

            /// <summary>
            /// Gets the active provider by connection alias.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="alias">The alias.</param>
            /// <param name="failWhenNotFound">if set to <c>true</c> [fail when not found].</param>
            /// <returns>IDataProvider.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            IDataProvider IProviderManager.GetActiveProviderByConnectionAlias(GlobalState owner, ExecutionOptions executionOptions, string alias, bool failWhenNotFound)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Creates the table.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="applicationCode">The application code (optional).</param>
            /// <param name="nonStandardizedPartitionCode">The partition's code.</param>
            /// <param name="tableName">Name of the table.</param>
            /// <param name="tableCode">The table code (optional).</param>
            /// <param name="resultSet">The result set.</param>
            /// <param name="maxBatchSizeRows">Maximum allowable size of the batch in rows.</param>
            /// <returns>The number of inserted records.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            long IProviderManager.CreateTable(
                GlobalState owner,
                ExecutionOptions executionOptions,
                String? applicationCode,
                string? nonStandardizedPartitionCode,
                string tableName,
                string tableCode,
                ResultSet resultSet,
                int? maxBatchSizeRows)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Drops the table.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="applicationCode">The application code (optional).</param>
            /// <param name="nonStandardizedPartitionCode">The partition's code.</param>
            /// <param name="tableName">Name of the table.</param>
            /// <returns>
            /// The number of rows inserted.
            /// </returns>
            /// <exception cref="System.NotSupportedException"></exception>
            /// <inheritdoc />
            long IProviderManager.DropTable(GlobalState owner, ExecutionOptions executionOptions, String? applicationCode, string? nonStandardizedPartitionCode, string tableName)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Refreshes the o authentication token.
            /// </summary>
            /// <param name="owner">The owner.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="provider">The provider.</param>
            /// <returns><c>true</c> if new token is retrieved, <c>false</c> otherwise.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            bool IProviderManager.RefreshOAuthToken(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Registers available data providers sorted by descending preference.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>The registered data providers.</returns>
            System.Collections.Generic.IEnumerable<IDataProvider> IProviderManager.GetAllRegisteredDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Retrieves all active data providers sorted by descending preference.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>The active data providers.</returns>
            System.Collections.Generic.IEnumerable<IDataProvider> IProviderManager.GetActiveDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Fetches the specified owner.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="entityFields">The entity fields.</param>
            /// <param name="queryObject">The query object.</param>
            /// <param name="parameters">The condition values.</param>
            /// <param name="fetchSingle">if set to <c>true</c> then [fetch single].</param>
            /// <param name="fetchCountFirst">if set to <c>true</c> then [fetch count first].</param>
            /// <param name="pagingSteps">The paging steps.</param>
            /// <param name="fetchCount">if set to <c>true</c> then [fetch count].</param>
            /// <returns>YieldedResultSet.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            YieldedResultSet IProviderManager.FetchYieldUnfiltered(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Profiles the operation request.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="resultSet">The result set.</param>
            /// <param name="provider">Provider used to retrieve result set.</param>
            /// <param name="sqlStatement">SQL text.</param>
            /// <param name="callSafeTableName">Database-safe name of the table.</param>
            /// <param name="origin">The origin.</param>
            /// <exception cref="System.NotSupportedException"></exception>
            void IProviderManager.CompleteAudit(GlobalState owner, ExecutionOptions executionOptions, IAuditable resultSet, IDataProvider provider, string sqlStatement, string callSafeTableName, string origin)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the SQL engine provider attributes.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>ProviderAttributes.</returns>
            ProviderAttributes IProviderManager.GetSqlEngineProviderAttributes(
                GlobalState owner,
                ExecutionOptions executionOptions)
            {
                // A new empty instance on every call.
                return new ProviderAttributes();
            }

            public IEnumerable<KeyValuePair<string, IDataProvider>> GetActiveDataContainersWithAliasSortedByPreference(
                GlobalState owner,
                ExecutionOptions executionOptions)
            {
                // Throws on either access path, as does the explicit implementation below.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets all active data containers.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>The collection of data containers the query must be executed on.</returns>
            IEnumerable<KeyValuePair<string, IDataProvider>> IProviderManager.GetActiveDataContainersWithAliasSortedByPreference(
                GlobalState owner,
                ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Adds the step.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="step">The step.</param>
            /// <exception cref="System.NotSupportedException"></exception>
            void IProviderManager.AddExecutionStep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep step)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Instantiates the provider.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="provider">The provider.</param>
            /// <returns>IConnectionDataProvider.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            IConnectionDataProvider? IProviderManager.InstantiateProvider(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string provider)
            {
                throw new NotSupportedException();
            }

            InsertResponse IProviderManager.InsertBulk(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection fields, ResultSet inputResultSet, int? maxBatchSizeRows)
            {
                throw new NotSupportedException();
            }

            DatabaseColumnDefinitionCollection IProviderManager.Parse(GlobalState owner, ExecutionOptions executionOptions, string query, IDataProvider callingProvider)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the active data provider by the data container.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="dataContainerId">The data container identifier.</param>
            /// <returns>The data provider hosting the data container.</returns>
            IDataProvider IProviderManager.GetActiveDataProviderByDataContainerId(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string? dataContainerId)
            {
                throw new NotSupportedException();
            }

            IDataProvider IProviderManager.RegisterProvider(GlobalState owner, ExecutionOptions executionOptions, int handlingOrder, Type objectType, Func<bool> isLicensedFunction, ConnectionStringAttributes attributeValues, string providerName, bool essential)
            {
                throw new NotSupportedException();
            }

            void IProviderManager.RegisterProviders(GlobalState owner, ExecutionOptions executionOptions, ProviderRegistrations providerRegistrations)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets a value indicating whether the maximum number of rows configured has been applied due to data providers activated.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns><c>true</c> if [get apply application limits due to providers used]; otherwise, <c>false</c>.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            bool IProviderManager.GetApplyApplicationLimitsDueToProvidersUsed(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the version of the SQL engine.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>System.String.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            string IProviderManager.GetSqlEngineVersion(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Opens the specified credentials container for API connection.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="credentialsContainer">The credentials container.</param>
            /// <param name="ignoreDecryptionErrors">Ignore DCRA errors.</param>
            /// <param name="decryptionErrorsOccurred">A value indicating whether decryption errors have occurred.</param>
            public void Open(
                GlobalState owner,
                ExecutionOptions executionOptions,
                CredentialsContainer credentialsContainer,
                bool ignoreDecryptionErrors,
                out bool decryptionErrorsOccurred)
            {
                // Opens nothing and reports no decryption errors.
                decryptionErrorsOccurred = false;
            }

            /// <summary>
            /// Automatically recovers the logged on user session using environment-specific like, etc.
            /// domain user credentials.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="ignoreDecryptionErrors">Ignore DCRA errors.</param>
            /// <param name="decryptionErrorsOccurred">A value indicating whether decryption errors have occurred.</param>
            /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
            public bool AutoRecoverLogOn(
                GlobalState owner,
                ExecutionOptions executionOptions,
                bool ignoreDecryptionErrors,
                out bool decryptionErrorsOccurred)
            {
                // Always reports success without recovering anything.
                decryptionErrorsOccurred = false;

                return true;
            }

            /// <summary>
            /// Opens the data cache.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="connectionString">The connection string.</param>
            /// <exception cref="System.NotSupportedException"></exception>
            void IProviderManager.OpenDataCache(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string? connectionString)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Opens the data dictionary.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="connectionString">The connection string.</param>
            /// <exception cref="System.NotSupportedException"></exception>
            void IProviderManager.OpenDataDictionary(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string? connectionString)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Writes to DBMS output.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="channel">The channel.</param>
            /// <param name="txt">The text.</param>
            /// <param name="occurrenceTimeUtc">The occurrence time UTC.</param>
            public void WriteToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc)
            {
                // The public and the explicit IProviderManager versions both throw.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Writes the line to DBMS output.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="channel">The channel.</param>
            /// <param name="txt">The text.</param>
            public void WriteLineToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the rls configuration.
            /// </summary>
            /// <value>The rls configuration.</value>
            RlsConfiguration IProviderManager.RlsConfiguration
            {
                get => null;
            }

            /// <summary>
            /// Correct invalid dates when converting types.
            /// </summary>
            /// <value><c>true</c> if [correct invalid dates]; otherwise, <c>false</c>.</value>
            public bool CorrectInvalidDates
            {
                get => false;
            }

            /// <summary>
            /// Writes to DBMS output.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="channel">The channel.</param>
            /// <param name="txt">The text.</param>
            /// <param name="occurrenceTimeUtc">The occurrence time UTC.</param>
            /// <exception cref="System.NotSupportedException"></exception>
            void IProviderManager.WriteToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Writes the line to DBMS output.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <param name="channel">The channel.</param>
            /// <param name="txt">The text.</param>
            /// <param name="occurrenceTimeUtc">The occurrence time UTC.</param>
            /// <exception cref="System.NotSupportedException"></exception>
            void IProviderManager.WriteLineToDbmsOutput(GlobalState owner, ExecutionOptions executionOptions, string channel, string txt, DateTime occurrenceTimeUtc)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the language code.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns>System.String.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            public string GetLanguageCode(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Determines whether the specified owner has db_mon_output written handlers.
            /// </summary>
            /// <param name="owner">Handle to global state.</param>
            /// <param name="executionOptions">Optional settings on how to process execution.</param>
            /// <returns><c>true</c> if the specified owner has db_mon_output written handlers; otherwise, <c>false</c>.</returns>
            /// <exception cref="System.NotSupportedException"></exception>
            public bool HasDbmsOutputWrittenHandlers(GlobalState owner, ExecutionOptions executionOptions)
            {
                throw new NotSupportedException();
            }
        }
    }
}
