/*
 * Opens this provider against a serializable data container and, when opening fails, enriches and
 * rethrows the exception. OnOpen checks its inputs, applies the connection settings and resolves
 * the log-on code. It then borrows one pooled connection to read metadata, version, user language
 * and session time offset, registers the provider as active, trims the pool and may start a
 * background pool monitor. ApplyPooledConnectionMonitoring closes idle open connections toward a
 * preferred count, and lastActivityUtc under graceLock limits how often it does so. On failure,
 * the AddProviderPropertiesToException overloads write provider, session, user and connection
 * details into the exception's Data, and GetDisconnectedException may swap the exception before it
 * is rethrown.
 */
#nullable disable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

using global::Draritix.Basics;

using GlobalState = Draritix.Basics.GlobalState;



namespace Draritix.Data
{
    /// <summary>
    /// Provides an implementation meeting the requirements from the ANSI/ISO SQL:1992 Entry Level specification
    /// </summary>
    public abstract partial class AnsiSqlProviderBase
        : GenericConnectionDataProvider
    {
        #region Provider attributes

        /// <summary>
        /// Opens the connection to the data container.
        /// </summary>
        public override void OnOpen(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database,
            DataContainer dataContainer,
            Credentials credentials)
        {
            // Declared outside the try so the catch can report this connection and the finally can
            // release it; it stays null when the failure comes before acquisition.
            Connection pooledConnection = null;

            try
            {
                // The checks run in order: database, then a null container (itgenase317), then a
                // container that is not a SerializableDataContainer (itgenase316). Each throw goes
                // through the catch below.
                if (database == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase318", "Missing database.");
                }

                if (dataContainer == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase317", "Missing data container.");
                }

                // The pattern binds sdc, which SetConnection needs below.
                if (!(dataContainer is SerializableDataContainer sdc))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase316", "Missing data container.");
                }

                // When SetConnection returns false, the method returns quietly. No connection has
                // been acquired at that point, so the finally releases nothing, and this method
                // does not change IsOpened.
                if (!SetConnection(owner, executionOptions, database, sdc))
                {
                    return;
                }

                // Runs once the connection data is set and before the first pooled connection is
                // acquired and queried.
                ResetCachesWithConnectionData(owner, executionOptions);

                // Null when no credentials were given.
                string logOnCode = credentials
                    ?.UserLogOnCode;

                // Fallback used only when no log-on code was supplied and the credentials carry at
                // least one provider attribute setting.
                if (String.IsNullOrEmpty(logOnCode) && credentials?.ProviderAttributeSettings?.Any() == true)
                {
                    var logonAttributes = credentials.ProviderAttributeSettings
                        .Where(t => t.Name == "logonAttribute")
                        .ToArray();

                    // Exactly one "logonAttribute" entry is needed. With zero or two such entries,
                    // logOnCode keeps its null or empty value.
                    if (logonAttributes.Length == 1)
                    {
                        // The attribute value is converted to a string through DataUtility.
                        logOnCode = DataUtility.ConvertToString(owner, executionOptions, logonAttributes.First().GetValue());
                    }
                }

                // May receive null or an empty string when neither the credentials nor the
                // attribute supplied a code.
                SetUserLogOnCode(
                    owner,
                    executionOptions,
                    logOnCode);

                // Null when credentials are null.
                Password = credentials?.Password;

                // Name is passed as a delegate, so it is read when the delegate is invoked and not
                // at this point. It is set before the first log on, whose session I/O names it.
                SetDataContainerId(owner, executionOptions, () => Name);

                // The context carries the resolved log-on code, the container alias and the caller
                // name. Every query below in this method uses this one borrowed connection.
                pooledConnection = AcquirePooledConnection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    new ConnectionContext(
                        logOnCode,
                        dataContainer.Alias,
                        "OnOpen",
                        1391));

                // A pool that hands back nothing becomes itgenase315. It is handled in the catch
                // like any other failure.
                if (pooledConnection == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenase315", "Missing database connection.");
                }

                // Metadata is prepared before the version, language and time offset are read, all
                // on the same borrowed connection.
                PrepareMetadataStructure(owner, executionOptions, sqlExecutionStep, pooledConnection);

                // The version text is fetched from the database first and then stored; the numeric
                // version follows on the next line.
                SetDatabaseVersion(owner, executionOptions, GetDatabaseVersion(owner, executionOptions, sqlExecutionStep, pooledConnection));
                SetDatabaseVersionNumber(owner, executionOptions, GetDatabaseVersionNumber(owner, executionOptions, sqlExecutionStep, pooledConnection));

                // Assigned directly to the property, unlike the values around it, which go through
                // setters taking owner and execution options.
                UserLanguageCode = GetUserLanguage(owner, executionOptions, sqlExecutionStep, pooledConnection);

                // The session's UTC offset, in seconds, as reported by the database for this
                // connection.
                SetSessionTimeUtcOffsetSeconds(owner, executionOptions, GetSessionTimeUtcOffsetSeconds(owner, executionOptions, sqlExecutionStep, pooledConnection));

                // Registration happens only after every read above has succeeded. A failure
                // earlier leaves the provider unregistered by this call.
                Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, this);

                // Runs on every successful open, not only the first one, so each open may close
                // surplus idle connections.
                ApplyPooledConnectionMonitoring(owner, executionOptions, sqlExecutionStep);

                // With monitoring switched on, the pool monitor runs in the background from the
                // first successful open on.
                if (IsConnectionPoolMonitoringActive && backgroundTask == null)
                {
                    // The token source is kept in a field so the monitor task can be cancelled
                    // later. While backgroundTask is set, a later open does not start another
                    // monitor.
                    cancellationSource = new System.Threading.CancellationTokenSource();
                    backgroundTask = monitorAnsiSqlConnectionPool(owner, executionOptions, sqlExecutionStep, cancellationSource.Token);
                }
            }
            catch (Exception ex)
            {
                // Statistics are passed as null. pooledConnection may also be null, in which case
                // only provider-level keys are added.
                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, pooledConnection, ex);

                // Both flags are cleared so the provider is not reported as open after a failed
                // attempt.
                IsOpened = false;
                IsAfterOpened = false;

                // Recomputed because the sdc bound in the try is out of scope here.
                SerializableDataContainer sdc = dataContainer as SerializableDataContainer;
                
                if (sdc != null)
                {
                    // Uses open-specific keys without the alias prefix, so the connection string
                    // is recorded even though the prefixed key is also written.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-open-connection-string", AnonymizedConnectionString, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-open-provider-name", sdc == null ? "(none)" : sdc.ProviderName, false);
                }

                // The base version returns the same instance. A derived provider may return a
                // different exception, for example for a lost connection.
                var newEx = GetDisconnectedException(owner, executionOptions, sqlExecutionStep, ex);

                // When the exception is unchanged, a bare throw keeps its original stack trace.
                // Otherwise the replacement is thrown with a new trace starting here.
                if (newEx == ex)
                {
                    throw;
                }

                throw newEx;
            }
            finally
            {
                // Runs after both success and failure, so the borrowed connection goes back to the
                // pool even when the catch rethrows.
                if (pooledConnection != null)
                {
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
                }
            }
        }

        /// <summary>
        /// Release superfluous, pooled connections.
        /// </summary>
        /// <param name="owner">Session context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step.</param>
        private void ApplyPooledConnectionMonitoring(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Null means no preferred size is configured; then only the trace in the else branch
            // runs.
            int? preferredNumberOfConnections = GetPreferredNumberOfConnections(owner, executionOptions);

            if (preferredNumberOfConnections != null)
            {
                // Example: 10 connections defined and a preferred size of 4 give at most 6 closes.
                // When defined is at or below preferred, the value is zero or negative and nothing
                // is closed.
                int connectionsToCloseMaximumToCutDownOnPreferred = NumberConnectionsDefined - preferredNumberOfConnections.Value;

                // Counts the entries in connectionsById. It is used only for the trace and the
                // non-empty check.
                int totalBasedOnCount = connectionsById.Values.Count;

                // This trace is written only when acquisition logging is switched on.
                if (LogAcquireConnection)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Release superfluous connections from connection pool.",
                        "itgenase136",
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        this.Name,
                        null,
                        null,
                        DataContainerAlias,
                        null,
                        totalBasedOnCount,
                        connectionsToCloseMaximumToCutDownOnPreferred,
                        lastActivityUtc);
                }

                // Trimming needs three things: a preferred size below the maximum, a positive
                // surplus, and at least one connection in the pool.
                if (preferredNumberOfConnections < GetMaximumNumberOfConnections(owner, executionOptions) &&
                    connectionsToCloseMaximumToCutDownOnPreferred > 0 &&
                    totalBasedOnCount > 0)
                {
                    // Captured once so both time checks use the same instant and the idle cutoff
                    // is derived from it.
                    DateTime utcNow = DateTime.UtcNow;

                    // Throttle: with a 60 s interval and last activity at t, a call at t+30 s does
                    // nothing and one at t+61 s proceeds. A null lastActivityUtc counts as
                    // DateTime.MinValue, so the first call always passes.
                    if (lastActivityUtc.GetValueOrDefault(DateTime.MinValue).AddSeconds(IntervalBetweenPooledConnectionReleaseSec) < utcNow)
                    {
                        // The check is repeated under graceLock because another thread may have
                        // finished a release pass and moved lastActivityUtc between the first
                        // check and taking the lock.
                        lock (graceLock)
                        {
                            if (lastActivityUtc.GetValueOrDefault(DateTime.MinValue).AddSeconds(IntervalBetweenPooledConnectionReleaseSec) < utcNow)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Check whether it is possible to release and close up to {connectionsToCloseMaximumToCutDownOnPreferred:N0} connections in the pool to cut down to the preferred number of {preferredNumberOfConnections} connections in the pool.",
                                    "itgenase151",
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    this.Name,
                                    null,
                                    null,
                                    DataContainerAlias);

                                // Only connections whose last use ended more than 30 seconds
                                // before now are candidates.
                                DateTime evaluationUtcNow = utcNow.AddSeconds(-30);

                                // Counts only successful closes and is compared against the
                                // surplus limit.
                                int connectionsClosedPermanently = 0;

                                // Candidates have an acquisition depth of zero, no owning thread
                                // and an old last-use end. ToList takes a snapshot before any
                                // connection is closed.
                                foreach (Connection connectionBagged in connectionsById.Values
                                             .Where(t => t.AcquisitionDepth == 0 &&
                                                    t.AcquiredByManagedThreadId == null &&
                                                    t.LastUseEndUtc < evaluationUtcNow)
                                             .ToList())
                                {
                                    // Stops once the surplus is reached. With a limit of 6, the
                                    // seventh eligible connection is left open.
                                    if (connectionsClosedPermanently >= connectionsToCloseMaximumToCutDownOnPreferred)
                                    {
                                        break;
                                    }

                                    // A candidate with no native connection, or one not in the
                                    // Open state, is skipped and not counted.
                                    DbConnection databaseConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connectionBagged);

                                    if (databaseConnection == null || databaseConnection.State != ConnectionState.Open)
                                    {
                                        continue;
                                    }

                                    // Locks the pooled wrapper while closing it, and the state is
                                    // checked again under the lock because it may have changed
                                    // since the check above.
                                    lock (connectionBagged)
                                    {
                                        if (databaseConnection.State != ConnectionState.Open)
                                        {
                                            continue;
                                        }

                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"The database connection with ID #{connectionBagged.Id} is eligible for permanent close. It was created on {connectionBagged.CreatedUtc} (UTC) and used {connectionBagged.NumberOfUsages:N0} times for a total of {connectionBagged.UsageDurationMs:N0} ms. Last use ended on {connectionBagged.LastUseEndUtc} (UTC).",
                                            "itgenase152",
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            null,
                                            this.Name,
                                            null,
                                            null,
                                            DataContainerAlias,
                                            null,
                                            connectionBagged.Id,
                                            connectionBagged.NumberOfUsages,
                                            connectionBagged.UsageDurationMs);

                                        try
                                        {
                                            // OnBeforeClose runs while the native connection is
                                            // still open, before Close is called.
                                            OnBeforeClose(owner, executionOptions, sqlExecutionStep, connectionBagged);

                                            databaseConnection.Close();

                                            // Only the native connection is cleared. The wrapper
                                            // stays in connectionsById.
                                            connectionBagged.SetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, null);

                                            // Incremented only after Close and clearing have both
                                            // succeeded.
                                            connectionsClosedPermanently++;
                                        }
                                        catch (Exception x)
                                        {
                                            // A failing close is traced and not counted, and the
                                            // loop moves on to the next candidate.
                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                $"Ignore problems on close of database connection #{connectionBagged.Id}: {x}",
                                                "itgenase153");

                                            continue;
                                        }
                                    }
                                }

                                // The summary trace is written even when no connection was closed.
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Closed {connectionsClosedPermanently:N0} connections in the database connection pool to work towards the preferred number of {preferredNumberOfConnections:N0} database connections.",
                                    "itgenase154",
                                    null,
                                    null,
                                    null,
                                    connectionsClosedPermanently,
                                    null,
                                    null,
                                    this.Name,
                                    null,
                                    null,
                                    DataContainerAlias,
                                    null,
                                    GetPreferredNumberOfConnections(owner, executionOptions));

                                // Starts the next throttle interval after every completed pass,
                                // including one that closed nothing.
                                lastActivityUtc = DateTime.UtcNow;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a preferred size the pool is never trimmed here; the trace records that.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection pool has no preferred number of connections. No connections are being released.",
                    "itgenase155",
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    this.Name,
                    null,
                    null,
                    DataContainerAlias);
            }
        }
        #endregion Provider attributes

        #region Correlation identifier

        /// <summary>
        /// Adds properties of the provider to the exception data.
        /// </summary>
        /// <param name="owner">Session context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step.</param>
        /// <param name="ex">Exception to be extended.</param>
        protected sealed override void AddProviderPropertiesToException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExecutionStatistics executionStatistics,
            Exception ex)
        {
            // Forwards with no pooled connection, so only provider-level keys are added and the
            // per-connection block is skipped.
            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, null, ex);
        }

        /// <summary>
        /// Adds properties of the provider and the database connection to the exception data.
        /// </summary>
        /// <param name="owner">Session context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step.</param>
        /// <param name="pooledConnection">Database connection.</param>
        /// <param name="ex">Exception to be extended.</param>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        protected virtual void AddProviderPropertiesToException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExecutionStatistics executionStatistics,
            IConnection pooledConnection,
            Exception ex)
        {
            // The base properties are added before the ANSI-specific keys below.
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            // Keys carry the alias, or ShortName when the alias is empty, so several providers on
            // one exception do not collide. For example, alias "main" gives
            // "draritix-ansi-main-assembly-name".
            string prefix = !String.IsNullOrEmpty(DataContainerAlias)
                ? DataContainerAlias
                : ShortName;

            // These keys are written unconditionally; their values may be null or zero when the
            // provider has not read them from the database yet.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-assembly-name", AssemblyFullName, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-assembly-loaded-name-version", AssemblyLoadedFullNameWithVersion, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-number-connections-in-use", NumberConnectionsInUse, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-number-connections-free", NumberConnectionsFree, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-number-connections-defined", NumberConnectionsDefined, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-command-timeout-sec", CommandTimeoutSec, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-pool-monitoring-active", IsConnectionPoolMonitoringActive, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-interval-pooled-connection-release-sec", IntervalBetweenPooledConnectionReleaseSec, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-interval-pooled-connection-monitor-sec", IntervalBetweenConnectionPoolMonitoringChecksSec, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-comp-id-separator-pattern", dataSourceCompositeIdentifierSeparatorPattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-product-name", DataSourceDataSourceProductName, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-product-version", dataSourceProductVersion, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-id-pattern", dataSourceIdentifierPattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-id-case", dataSourceIdentifierCase, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-group-by-behavior", dataSourceGroupByBehavior, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-parameter-marker-format", dataSourceParameterMarkerFormat, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-parameter-market-pattern", dataSourceParameterMarkerPattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-source-parameter-name-pattern", dataSourceParameterNamePattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-quoted-id-pattern", dataSourceQuotedIdentifierPattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-quoted-id-case", dataSourceQuotedIdentifierCase, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-statement-separator-pattern", dataSourceStatementSeparatorPattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-string-literal-pattern", dataSourceStringLiteralPattern, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-supported-join-operators", dataSourceSupportedJoinOperators, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-order-by-columns-select", dataSourceOrderByColumnsInSelect, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-parameter-name-max-length", dataSourceParameterNameMaxLength, false);
            // Only the anonymized form of the connection string is written into the exception
            // data.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-string", AnonymizedConnectionString, false);

            // Session and client values below are added only when present, so a missing value
            // leaves no key at all.
            if (!String.IsNullOrEmpty(DbHostName))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-db-host-name", DbHostName, false);
            }

            if (!String.IsNullOrEmpty(DbUniqueName))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-db-unique-name", DbUniqueName, false);
            }

            if (!String.IsNullOrEmpty(DbVolatileSessionId))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-db-volatile-session-id", DbVolatileSessionId, false);
            }

            if (!String.IsNullOrEmpty(DbSessionUser))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-db-session-user", DbSessionUser, false);
            }

            if (!String.IsNullOrEmpty(DbSessionId))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-db-session-id", DbSessionId, false);
            }

            if (ClientIpV6Address != null)
            {
                // Stored as the address's database string form rather than as the address object.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-client-ip-address", ClientIpV6Address?.GetDatabaseString(), false);
            }

            if (!String.IsNullOrEmpty(ClientHostName))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-client-host-name", ClientHostName, false);
            }

            if (!String.IsNullOrEmpty(ClientOsUser))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-client-os-user", ClientOsUser, false);
            }

            // GetUserLogOnCode is read once for the test and again for the value.
            if (!String.IsNullOrEmpty(GetUserLogOnCode(owner, executionOptions)))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-user-logon-code", GetUserLogOnCode(owner, executionOptions), false);
            }

            // A null UserInformation gives null through the ?. operator, which IsNullOrEmpty
            // treats as empty, so the key is skipped.
            if (!String.IsNullOrEmpty(UserInformation?.FullName))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-user-full-name", UserInformation?.FullName, false);
            }

            if (!String.IsNullOrEmpty(UserInformation?.EmailAddress))
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-user-email-address", UserInformation?.EmailAddress, false);
            }

            // Guarded block: any exception while reading the container, attributes, manager or
            // connection is traced and stored under the -connection-error key. It never replaces
            // the exception being enriched.
            try
            {
                // A container of another type, or none at all, simply adds no provider-name key.
                SerializableDataContainer sdc = DataContainer as SerializableDataContainer;
                if (sdc != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-provider-name", sdc.ProviderName, false);
                }

                // Connections.
                ProviderAttributes.AddProviderAttributesToException(owner, executionOptions, sqlExecutionStep, ex);

                if (Manager != null)
                {
                    // IsOpened is read through the IBasicProviderManager interface.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-loggedon", ((IBasicProviderManager)Manager).IsOpened, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-recovering", Manager.IsRecoveringLogOn, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-autoopen", Manager.AutoOpen, false);
                }

                // Connection keys appear only when a pooled connection is passed, as OnOpen does;
                // the sealed overload passes null.
                if (pooledConnection != null)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-created-utc", pooledConnection.CreatedUtc, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-id", pooledConnection.Id, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-last-use-duration", pooledConnection.LastUseDurationMs, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-last-use-end-utc", pooledConnection.LastUseEndUtc, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-last-use-start-utc", pooledConnection.LastUseStartUtc, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-usage-count", pooledConnection.NumberOfUsages, false);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-usage-duration", pooledConnection.UsageDurationMs, false);

                    // The wrapper may hold no native connection, for example after the pool closed
                    // it, and then only the wrapper's statistics are recorded.
                    DbConnection c = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

                    if (c != null)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-db-timeout", c.ConnectionTimeout, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-db-state", c.State, false);

                        // The database name is read only from an open connection.
                        if (c.State == ConnectionState.Open)
                        {
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-db-database", c.Database, false);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // The trace keeps the full text of the secondary exception alongside the copy
                // stored on the key below.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Silently ignored exception during determination of user-friendly exception: {x}",
                    "itgenase156");

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-connection-error", x.ToString(), false);
            }

            // Second guarded block: a failure while reading the invariant name or in the base call
            // is only traced, and the original exception is left as it is.
            try
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-" + prefix + "-provider-invariant-name", ProviderInvariantName, false);
                base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);
            }
            catch (Exception x)
            {
                // No throw; catches *any* unhandled exceptions.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Ignore exception raised during exception handling of retrieving factory: {x}",
                    "itgenase157");
            }
        }

        /// <summary>
        /// Returns a disconnected exception based on the current input.
        /// </summary>
        /// <param name="owner">Session context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step.</param>
        /// <param name="ex">Exception.</param>
        /// <returns>Exception or inner exception, if an ot a disconnected one.</returns>
        protected virtual Exception GetDisconnectedException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex)
        {
            // By default the exception is returned unchanged, so OnOpen rethrows it with a bare
            // throw and keeps the original stack trace.
            return ex;
        }

        #endregion Correlation identifier
    }
}
