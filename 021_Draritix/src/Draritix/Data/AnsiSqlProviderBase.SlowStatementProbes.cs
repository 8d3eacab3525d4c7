using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// ANSI SQL data provider.
    /// </summary>
    public abstract partial class AnsiSqlProviderBase: GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
    {
        /// <summary>
        /// Statement diagnostics: the bind variable substitutions of the statement, after masking the values confidential in the current security settings.
        /// </summary>
        private static string FormatParameters(GlobalState owner, ExecutionOptions executionOptions, object parameters)
        {
            // Anything other than a non-empty ParameterList yields null, not an empty string.
            if (!(parameters is ParameterList list) || list.Count == 0)
            {
                return null;
            }

            var sb = new StringBuilder();
            foreach (var parameter in list)
            {
                // The separator goes only between entries.
                if (sb.Length > 0)
                {
                    sb.Append("; ");
                }

                sb.Append(parameter.Name)
                    .Append(' ')
                    .Append(parameter.DotnetDataType);

                object value = parameter.Value;
                // The length is appended before the masking decision, so every string value shows
                // its length. For example, "p1 String(5) h=..." holds a five-character value.
                if (value is string text)
                {
                    sb.Append('(')
                        .Append(text.Length)
                        .Append(')');
                }

                // Null is tested before confidentiality, so a null confidential parameter shows as
                // " null" rather than as masked.
                if (value == null)
                {
                    sb.Append(" null");
                }
                else if (parameter.ExcludeFromLogging || SecurityUtility.IsSecretSettingName(owner, executionOptions, parameter.Name))
                {
                    // A value flagged as confidential is masked on purpose: it must not leak into the statement diagnostics any more than into the regular log.
                    sb.Append(" h=masked");
                }
                else
                {
                    // The invariant culture keeps numbers and dates rendered the same whatever the
                    // thread culture. A null from the conversion becomes an empty string.
                    sb.Append(" h=")
                        .Append(
                            SlowStatementTextCleaner.HashStatement(
                                Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty,
                                4));
                }

                // The cap is checked after the entry is appended, so the text can run past 480
                // characters by one entry plus "; ...", and the remaining parameters are dropped.
                if (sb.Length > 480)
                {
                    sb.Append("; ...");
                    break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits a statement diagnostics record to the regular draritix log, at error level.
        /// </summary>
        private static void WriteSlowStatementTrace(GlobalState owner, ExecutionOptions executionOptions, SlowStatementTraceRecord record)
        {
            // Fields are serialized once, and every record kind carries the same JSON.
            string structured = JsonSerializer.Serialize(record.Fields);

            // Each kind has its own message code and its own choice of record fields. For example,
            // Snapshot passes no provider name or table, and Suppressed passes no table. Any other
            // kind falls to the default under itgenase642. All kinds are logged at error level.
            switch (record.Kind)
            {
                case SlowStatementRecordKind.Event:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase638",
                        LoggingLevel.Error,
                        durationMs: record.DurationMs,
                        quantity: record.Quantity,
                        providerName: record.ProviderName,
                        providerAlias: record.ProviderAlias,
                        fullQualifiedObjectName: record.TableName,
                        parameter1: structured,
                        timeoutMs: record.LimitMs);
                    return;

                case SlowStatementRecordKind.Shape:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase639",
                        LoggingLevel.Error,
                        providerName: record.ProviderName,
                        providerAlias: record.ProviderAlias,
                        fullQualifiedObjectName: record.TableName,
                        parameter1: structured);
                    return;

                case SlowStatementRecordKind.Suppressed:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase640",
                        LoggingLevel.Error,
                        providerName: record.ProviderName,
                        providerAlias: record.ProviderAlias,
                        parameter1: structured);
                    return;

                case SlowStatementRecordKind.AfterCancelCheck:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase644",
                        LoggingLevel.Error,
                        providerName: record.ProviderName,
                        providerAlias: record.ProviderAlias,
                        fullQualifiedObjectName: record.TableName,
                        parameter1: structured);
                    return;

                case SlowStatementRecordKind.Snapshot:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase647",
                        LoggingLevel.Error,
                        quantity: record.Quantity,
                        parameter1: structured);
                    return;

                case SlowStatementRecordKind.EntryEnded:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase641",
                        LoggingLevel.Error,
                        durationMs: record.DurationMs,
                        quantity: record.Quantity,
                        providerName: record.ProviderName,
                        providerAlias: record.ProviderAlias,
                        parameter1: structured);
                    return;

                default:
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        record.Message,
                        "itgenase642",
                        LoggingLevel.Error,
                        providerName: record.ProviderName,
                        providerAlias: record.ProviderAlias,
                        parameter1: structured);
                    return;
            }
        }

        /// <summary>
        /// What a database connection can do for statement diagnostics with this platform. Defaults to nothing.
        /// </summary>
        protected virtual SlowStatementCapabilities GetSlowStatementCapabilities(GlobalState owner, ExecutionOptions executionOptions)
        {
            // With no capabilities, the diagnostics have nothing to ask this platform.
            return SlowStatementCapabilities.None;
        }

        /// <summary>
        /// The kind of statement plan the platform captures; 'none' by default.
        /// </summary>
        protected virtual string SlowStatementPlanKind => "none";

        /// <summary>
        /// The identity of the backend behind the native ADO.NET connection, without asking the database.
        /// </summary>
        /// <param name="nativeConnection">The open connection to the database.</param>
        protected virtual (string Id, long Pid)? GetBackendIdentity(System.Data.Common.DbConnection nativeConnection)
        {
            // Null makes callers fall back to GetBackendIdentityByAsking.
            return null;
        }

        /// <summary>
        /// The identity of the backend behind the native ADO.NET connection, asking the database about it.
        /// The question runs with the given statement timeout.
        /// </summary>
        /// <param name="nativeConnection">The open connection to the database.</param>
        /// <param name="timeoutSec">The statement timeout in seconds.</param>
        protected virtual (string Id, long Pid)? GetBackendIdentityByAsking(System.Data.Common.DbConnection nativeConnection, int timeoutSec)
        {
            return null;
        }

        /// <summary>
        /// Remembers the identity of the backend behind the pooled connection, once per connection.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="pooledConnection">The pooled connection used.</param>
        private void CacheBackendIdentity(GlobalState owner, ExecutionOptions executionOptions, Connection pooledConnection)
        {
            // Every failure is swallowed, so identity caching never breaks the statement being
            // run.
            try
            {
                if (!RuntimeSettings.Current.Data.Providers.SlowStatement.Enabled)
                {
                    return;
                }

                // No identity query runs while the manager is recovering its log on.
                if (Manager.IsRecoveringLogOn)
                {
                    return;
                }

                // A holder is stored even when no identity was found, so a failed lookup is not
                // repeated for the same pooled connection here.
                if (backendIdentityByConnection.TryGetValue(pooledConnection, out _))
                {
                    return;
                }

                // The native connection is only fetched after the cache check, so a connection
                // seen before costs no further work.
                var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, null, pooledConnection);
                if (nativeConnection is null || nativeConnection.State != ConnectionState.Open)
                {
                    return;
                }

                // The database is asked only when the platform cannot tell the identity without a
                // query, and the question is bounded by ProbeTimeoutSec.
                var identity = GetBackendIdentity(nativeConnection)
                    ?? GetBackendIdentityByAsking(nativeConnection, RuntimeSettings.Current.Data.Providers.SlowStatement.ProbeTimeoutSec);

                backendIdentityByConnection.GetValue(
                    pooledConnection,
                    connection => new BackendIdentityHolder { Identity = identity });
            }
            catch (Exception)
            {
                // The diagnostics never get in the way of the query sequence.
            }
        }

        /// <summary>
        /// The statement to read a statement plan for the given statement with, or null when the platform has none.
        /// </summary>
        protected virtual string BuildPlanStatement(string sql, string backendId)
        {
            return null;
        }

        /// <summary>
        /// The statement to check the backend with after a cancel, or null when the platform has none.
        /// </summary>
        protected virtual string BuildAfterCancelCheckStatement(string backendId, DateTime statementEndedUtc)
        {
            return null;
        }

        /// <summary>
        /// Removes confidential values from a captured statement plan; returns the plan unchanged by default.
        /// </summary>
        protected virtual string ScrubStatementPlan(string plan)
        {
            return plan;
        }

        /// <summary>
        /// Whether the exception is the database saying the user does not have a right.
        /// </summary>
        protected virtual bool IsMissingRightException(Exception ex)
        {
            return false;
        }

        /// <summary>
        /// The interface routes to protected virtuals, so a platform overrides those and not the
        /// interface members.
        /// </summary>
        SlowStatementCapabilities ISlowStatementProbes.GetCapabilities(GlobalState owner, ExecutionOptions executionOptions) =>
            GetSlowStatementCapabilities(owner, executionOptions);

        string ISlowStatementProbes.PlanKind => SlowStatementPlanKind;

        /// <summary>
        /// With no plan statement for the platform, the outcome is NotSupported.
        /// </summary>
        ProbeOutcome ISlowStatementProbes.CapturePlan(GlobalState owner, ExecutionOptions executionOptions, string sql, string backendId, int timeoutSec) =>
            RunProbeQuery(owner, executionOptions, BuildPlanStatement(sql, backendId), timeoutSec);

        /// <summary>
        /// With no check statement for the platform, the outcome is NotSupported.
        /// </summary>
        ProbeOutcome? ISlowStatementProbes.CheckBackendAfterCancel(GlobalState owner, ExecutionOptions executionOptions, string backendId, DateTime statementEndedUtc, int timeoutSec) =>
            RunProbeQuery(owner, executionOptions, BuildAfterCancelCheckStatement(backendId, statementEndedUtc), timeoutSec);

        string ISlowStatementProbes.ScrubPlan(string plan) => ScrubStatementPlan(plan);

        /// <summary>
        /// The identity of the database connection the flow of execution currently works over.
        /// Returns no backend id when there is no identity to be had.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        private (string BackendId, string Pid) ResolveBackendIdentity(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // No connection in the current flow means there is no identity to report.
                var connection = currentConnection.Value;
                if (connection == null)
                {
                    return (null, null);
                }

                var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, null, connection);
                if (nativeConnection == null)
                {
                    return (null, null);
                }

                (string Id, long Pid)? identity = null;
                // A cached holder may carry a null identity. Unlike in CacheBackendIdentity, that
                // does not stop a fresh attempt below.
                if (backendIdentityByConnection.TryGetValue(connection, out var cached))
                {
                    identity = cached.Identity;
                }

                // The cheap identity is tried first. The database is asked only over an open
                // connection, within ProbeTimeoutSec.
                identity ??= GetBackendIdentity(nativeConnection)
                    ?? (nativeConnection.State == ConnectionState.Open
                        ? GetBackendIdentityByAsking(nativeConnection, RuntimeSettings.Current.Data.Providers.SlowStatement.ProbeTimeoutSec)
                        : null);

                // The positional pattern only matches when the id is not null, so an identity with
                // a null id but a known pid still comes back as (null, null). The pid is rendered
                // with the invariant culture.
                return identity is (string id, var pid)
                    ? (id, pid.ToString(CultureInfo.InvariantCulture))
                    : (null, null);
            }
            catch (Exception)
            {
                // The diagnostics never get in the way of the caller.
            }

            // Reached only after an exception was swallowed.
            return (null, null);
        }

        /// <summary>
        /// Asks the database a statement diagnostics question over a connection taken from the pool of the provider, with the given statement timeout.
        /// Wraps the answer, nothing else.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="sql">The question.</param>
        /// <param name="timeoutSec">The statement timeout in seconds.</param>
        private ProbeOutcome RunProbeQuery(GlobalState owner, ExecutionOptions executionOptions, string sql, int timeoutSec)
        {
            // A platform without a statement for this question is reported as NotSupported without
            // taking a connection. The default Build methods always return null.
            if (sql == null)
            {
                return new ProbeOutcome(ProbeStatus.NotSupported, null);
            }

            // Saved here and put back in the finally block.
            var priorConnection = currentConnection.Value;
            var dead = new List<Connection>();
            Connection connection = null;
            System.Data.Common.DbConnection nativeConnection = null;
            try
            {
                // At most three attempts, stopping early once the pool reports itself empty. An
                // empty pool at the start means no attempt at all.
                for (int attempt = 0; attempt < 3 && !pooledConnections.IsEmpty; attempt++)
                {
                    var candidate = AcquireConnection(
                        owner,
                        executionOptions,
                        null,
                        new ConnectionContext(GetUserLogOnCode(owner, executionOptions), "slow statement diagnostics", "RunDiagnosticQuery"),
                        true);
                    // Nothing could be acquired, so there is no point in retrying.
                    if (candidate == null)
                    {
                        break;
                    }

                    var nativeCandidate = GetNativeDatabaseConnection(owner, executionOptions, null, candidate);
                    if (nativeCandidate != null && nativeCandidate.State == ConnectionState.Open)
                    {
                        connection = candidate;
                        nativeConnection = nativeCandidate;
                        break;
                    }

                    // A connection that is not open is kept out of the pool until the finally
                    // block rather than released at once, so the next attempt does not draw the
                    // same one again.
                    dead.Add(candidate);
                }

                if (connection is null || nativeConnection is null)
                {
                    // No connection acquired at all, either because the pool was empty from the
                    // start or acquiring returned null, gives PoolExhausted. One to three acquired
                    // but none open gives PoolUnavailable.
                    return new ProbeOutcome(dead.Count == 0 ? ProbeStatus.SkippedPoolFull : ProbeStatus.SkippedConnectionUnusable, null);
                }

                using var command = nativeConnection.CreateCommand();
                command.CommandText = sql;
                // The timeout is in seconds. By ADO.NET convention, 0 means no limit.
                command.CommandTimeout = timeoutSec;
                // Only the first column of the first row is read. A null, DBNull or empty value
                // all map to NoAnswer.
                var value = command.ExecuteScalar();
                var plan = value is null || value is DBNull
                    ? null
                    : Convert.ToString(value, CultureInfo.InvariantCulture);

                return string.IsNullOrEmpty(plan)
                    ? new ProbeOutcome(ProbeStatus.NoAnswer, null)
                    : new ProbeOutcome(ProbeStatus.Ok, plan);
            }
            catch (Exception ex)
            {
                // A missing right is recognised before any timeout, so a rights error wrapping a
                // timeout still reports NotPermitted.
                if (IsMissingRightException(ex))
                {
                    return new ProbeOutcome(ProbeStatus.NotPermitted, null);
                }

                // The whole inner-exception chain is searched, so a TimeoutException wrapped by
                // the provider's exception still counts. Only that type counts as a timeout;
                // anything else is Failed.
                for (var cause = ex; cause != null; cause = cause.InnerException)
                {
                    if (cause is TimeoutException)
                    {
                        return new ProbeOutcome(ProbeStatus.TimedOut, null);
                    }
                }

                return new ProbeOutcome(ProbeStatus.Failed, null);
            }
            finally
            {
                // Every connection taken here goes back, both the closed ones and the one used.
                // Each release has its own try, so one failing release neither skips the others
                // nor replaces the outcome already chosen.
                foreach (var used in dead.Append(connection).Where(used => used != null))
                {
                    try
                    {
                        ReleasePooledConnection(owner, executionOptions, null, used);
                    }
                    catch (Exception ex)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Releasing the connection of a diagnostic question failed and is ignored: " + ex.Message,
                            "itgenase646",
                            LoggingLevel.Warning);
                    }
                }

                // Restored last, after the releases, so the probe leaves the flow's current
                // connection as it was, whatever acquiring and releasing set it to.
                currentConnection.Value = priorConnection;
            }
        }

        /// <summary>
        /// The version of the database the provider requires as baseline, if any: the very first version supported, or null when the provider supports any version.
        /// Overridden per provider.
        /// </summary>
        protected virtual (int Release, int Update)? MinimumSupportedDatabaseVersion => null;

        /// <summary>
        /// The version of the database the provider requires when the database is used as a backing database for the Draritix Data Cache, when it differs from the general baseline.
        /// Null when the baseline holds for the cache as well.
        /// </summary>
        public virtual (int Release, int Update)? MinimumSupportedDatabaseVersionAsDataCacheBackingDatabase => null;

        /// <summary>
        /// Whether the database is supported as backing database for an Draritix Data Cache.
        /// </summary>
        public virtual bool IsSupportedAsDataCacheBackingDatabase => false;

        /// <summary>
        /// Checks the version of the database against <see cref="MinimumSupportedDatabaseVersion"/>, failing with a message naming the version the platform is and the one the provider requires.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="sqlExecutionStep">The custom step executing the SQL.</param>
        protected virtual void CheckDatabaseVersionSupported(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            CheckDatabaseVersionAtLeast(owner, executionOptions, MinimumSupportedDatabaseVersion, null);
        }

        /// <summary>
        /// Checks whether the database can serve as backing database for an Draritix Data Cache.
        /// The required version is the higher of <see cref="MinimumSupportedDatabaseVersion"/> and <see cref="MinimumSupportedDatabaseVersionAsDataCacheBackingDatabase"/>.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="sqlExecutionStep">The custom step executing the SQL.</param>
        public virtual void CheckSupportedAsDataCacheBackingDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // An unsupported platform fails before any version is read.
            if (!IsSupportedAsDataCacheBackingDatabase)
            {
                throw new DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgendch263",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch263_user_message_par1"),
                        Name));
            }

            var minimum = MinimumSupportedDatabaseVersion;
            var cacheMinimum = MinimumSupportedDatabaseVersionAsDataCacheBackingDatabase;
            if (minimum.HasValue)
            {
                // The cache requirement becomes the higher of the two. For example, baseline (12,
                // 1) with cache (12, 0) gives (12, 1), and baseline (12, 1) with no cache value
                // gives (12, 1). When the baseline is null, the cache value stays as it is,
                // possibly null, which means no check.
                if (!cacheMinimum.HasValue
                    || minimum.Value.Release > cacheMinimum.Value.Release
                    || (minimum.Value.Release == cacheMinimum.Value.Release && minimum.Value.Update > cacheMinimum.Value.Update))
                {
                    cacheMinimum = minimum;
                }
            }

            // Passing a purpose selects the message form that names what the version is required
            // for.
            CheckDatabaseVersionAtLeast(owner, executionOptions, cacheMinimum, "Draritix Data Cache");
        }

        /// <summary>
        /// The release level of the database as two numbers, for example '25' and '2'.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="release">The MAJOR of the release level, 0 when it can not be determined.</param>
        /// <param name="update">The MINOR of the release level, 0 when it can not be determined.</param>
        /// <returns>True when the platform reports a release level of the form 'DIGITS.DIGITS'.</returns>
        protected bool TryGetDatabaseVersionNumbers(GlobalState owner, ExecutionOptions executionOptions, out int release, out int update)
        {
            release = 0;
            update = 0;

            var databaseVersionNumber = GetDatabaseVersionNumber(owner, executionOptions);
            if (string.IsNullOrEmpty(databaseVersionNumber))
            {
                return false;
            }

            var position = 0;
            release = ParseLeadingDigits(databaseVersionNumber, ref position);

            // Fails unless the leading digits are followed by a dot. For example, '25' gives false
            // while release already holds 25, so on false the out values are not always 0. A
            // negative parse result counts as no number.
            if (release < 0 || position >= databaseVersionNumber.Length || databaseVersionNumber[position] != '.')
            {
                return false;
            }

            position++;
            // For '25.2.1' the update is 2 and the rest is ignored.
            update = ParseLeadingDigits(databaseVersionNumber, ref position);

            return update >= 0;
        }

        /// <summary>
        /// Checks whether the database reports a release level of at least the given one.
        /// Fails with a message naming the version the platform is and the one the given purpose requires otherwise, and stays silent when no comparison is possible.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="minimumSupportedDatabaseVersion">The release level the caller requires, for example <see cref="MinimumSupportedDatabaseVersion"/> or <see cref="MinimumSupportedDatabaseVersionAsDataCacheBackingDatabase"/>, or null for no requirement.</param>
        /// <param name="purpose">What the platform is required for, when the requirement is not the baseline of the provider, or null.</param>
        protected void CheckDatabaseVersionAtLeast(GlobalState owner, ExecutionOptions executionOptions, (int Release, int Update)? minimumSupportedDatabaseVersion, string purpose)
        {
            // Null means no requirement, and the database version is then not read at all.
            if (!minimumSupportedDatabaseVersion.HasValue)
            {
                return;
            }

            // A version that cannot be parsed only logs a warning, so an unknown version passes
            // this check. IsDatabaseVersionKnownToBeAtLeast treats the same case as false.
            if (!TryGetDatabaseVersionNumbers(owner, executionOptions, out var release, out var update))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Skip the check on the minimum supported version of '{Name}': the platform reports the version number as '{GetDatabaseVersionNumber(owner, executionOptions)}'.",
                    "itgenase532",
                    LoggingLevel.Warning);

                return;
            }

            // Release is compared first, and update only on an equal release. With a minimum of
            // (12, 2), 13.0 passes, 12.2 passes and 12.1 fails.
            if (release > minimumSupportedDatabaseVersion.Value.Release
                || (release == minimumSupportedDatabaseVersion.Value.Release && update >= minimumSupportedDatabaseVersion.Value.Update))
            {
                return;
            }

            // For a minimum of (12, 2) this gives '12.2'.
            var wanted = StringifyFormat.FormatSafe(
                "{0}.{1}",
                minimumSupportedDatabaseVersion.Value.Release,
                minimumSupportedDatabaseVersion.Value.Update);

            // The message names the parsed release and update. The hint instead shows the full
            // reported version text, read through base.GetDatabaseVersion and so bypassing any
            // override in a derived provider. In the hint template, {0} is the wanted version and
            // {1} the reported one.
            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgenase531",
                purpose is null
                    ? StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ase531_msg_par4", "{0} version {1}.{2} is not supported; version {3} or later is required."),
                        CommercialName,
                        release,
                        update,
                        wanted)
                    : StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ase531b_msg_par5", "{0} version {1}.{2} is not supported by {3}; version {4} or later is required."),
                        CommercialName,
                        release,
                        update,
                        purpose,
                        wanted),
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ase531_hint_par2", "Upgrade the platform from the reported version '{1}' to version {0} or later."),
                    wanted,
                    base.GetDatabaseVersion(owner, executionOptions)));
        }

        /// <summary>
        /// Checks whether the database reports a release level of at least the given one, without failing.
        /// Returns false when the release level can not be determined.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="minimum">The release level required.</param>
        protected bool IsDatabaseVersionKnownToBeAtLeast(GlobalState owner, ExecutionOptions executionOptions, (int Release, int Update) minimum)
        {
            // Unlike CheckDatabaseVersionAtLeast, an unknown version counts as not meeting the
            // minimum. For example, with minimum (12, 2), 13.0 and 12.2 pass while 12.1 fails.
            return TryGetDatabaseVersionNumbers(owner, executionOptions, out var release, out var update)
                && (release > minimum.Release
                    || (release == minimum.Release && update >= minimum.Update));
        }

        /// <summary>
        /// Switches off write interactions of the manager, remembering the prior setting.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        private void BeginNoWriteInteractions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Without a manager, a placeholder is still pushed, so every End call finds one entry
            // to pop. End then changes nothing.
            if (Manager is null)
            {
                poolingSuspendStack.Push(false);
            }
            else
            {
                // The prior setting is pushed before switching off, so nested Begin/End pairs
                // restore in reverse order.
                poolingSuspendStack.Push(Manager.GetWriteInteractions(owner, executionOptions));
                Manager.SetWriteInteractions(owner, executionOptions, false);
            }
        }

        /// <summary>
        /// Restores the write interactions of the manager to the setting remembered last.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        private void EndNoWriteInteractions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Must pair with exactly one earlier BeginNoWriteInteractions call, or the stack gets
            // out of step.
            var priorWriteInteractions = poolingSuspendStack.Pop();

            Manager?.SetWriteInteractions(owner, executionOptions, priorWriteInteractions);
        }

        /// <summary>
        /// The <see cref="GetUserLanguage" /> but without any logging, i.e. safe for within logging. The read environment value is hidden from any session log.
        /// </summary>
        /// <param name="pooledConnection">Pooled connection.</param>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="sqlExecutionStep">The custom step executing the SQL.</param>
        /// <returns>Language code of user to use.</returns>
        protected string GetUserLanguageNoAudit(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Connection pooledConnection)
        {
            // The finally block restores the setting even when the read throws.
            BeginNoWriteInteractions(owner, executionOptions);

            try
            {
                return GetUserLanguage(owner, executionOptions, sqlExecutionStep, pooledConnection);
            }
            finally
            {
                EndNoWriteInteractions(owner, executionOptions);
            }
        }

        /// <summary>
        /// The <see cref="GetDataContainerId" /> but without any logging, i.e. safe for within logging. The read environment value is hidden from any session log.
        /// </summary>
        /// <param name="pooledConnection">Pooled connection.</param>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="sqlExecutionStep">The custom step executing the SQL.</param>
        /// <returns>ID of the default data container.</returns>
        protected string GetDataContainerIdNoAudit(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Connection pooledConnection)
        {
            // The finally block restores the setting even when the read throws.
            BeginNoWriteInteractions(owner, executionOptions);

            try
            {
                return GetDataContainerId(owner, executionOptions, sqlExecutionStep, pooledConnection);
            }
            finally
            {
                EndNoWriteInteractions(owner, executionOptions);
            }
        }

        /// <summary>
        /// The <see cref="GetDatabaseVersion" /> but without any logging, i.e. safe for within logging. The read environment value is hidden from any session log.
        /// </summary>
        /// <param name="pooledConnection">Pooled connection.</param>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="sqlExecutionStep">The custom step executing the SQL.</param>
        protected string? GetDatabaseVersionNoAudit(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Connection pooledConnection)
        {
            // The finally block restores the setting even when the read throws.
            BeginNoWriteInteractions(owner, executionOptions);

            try
            {
                return GetDatabaseVersion(owner, executionOptions, sqlExecutionStep, pooledConnection);
            }
            finally
            {
                EndNoWriteInteractions(owner, executionOptions);
            }
        }

        /// <summary>
        /// Logging and ends the native call, with SQL.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="ex">Exception to store.</param>
        /// <param name="sessionIOScope">Scope to fill during execution for session IO reporting.</param>
        /// <param name="sqlExecutionStep">The custom step executing the SQL.</param>
        /// <param name="nativeCallUid">Identification for the native call.</param>
        /// <param name="messageCode">The official message code related to the call in the format 'xxxpppnnn' with xxx in (TDA, VPE, IUT, ITP, UTP) and ppp in (LIC, LOG, UTI, VPM, VPD, IDS, DDS, LZA, BAS, UDO, GUI, WUI, DOP).</param>
        /// <param name="callDirection">Direction of the call.</param>
        /// <param name="actionSql">Executed action SQL statement.</param>
        /// <param name="startUtc">When did the action start.</param>
        /// <param name="endUtc">When did the action end.</param>
        /// <param name="durationMs">Duration in millisecs of the native call.</param>
        /// <param name="description">Description of the native call.</param>
        /// <param name="responseStatus">HTTP response status.</param>
        /// <param name="responseBody">Body of the HTTP response.</param>
        /// <param name="requestBody">Body of the HTTP request.</param>
        /// <param name="objectDefinition">The object definition as far as known.</param>
        /// <param name="partitionCode">Code of partition requested.</param>
        /// <param name="callSafeNameOverrule">Overruled name of object to call at the side of others; null to use the safe name of the object to retrieve.</param>
        /// <param name="parameters">Parameters to send.</param>
        /// <param name="nativeRequestContents">URL query string contents native request.</param>
        /// <param name="nativeResponseContents">URL query string contents native response.</param>
        /// <param name="additionalContext">Textual additional context 'code=value[, code2=value2]' with values encoded away related to the call.</param>
        /// <param name="success">Did we succeed?</param>
        /// <param name="errorMessage">Message of the error of this level from the platform.</param>
        /// <param name="rowCount">Row count affected or 0, -1 when unknown.</param>
        /// <param name="bytesReceived">Number of bytes received on the channel.</param>
        /// <param name="bytesSent">Number of bytes sent on the channel.</param>
        /// <param name="isActionSqlSecuritySensitive">Are credentials exposed in the action SQL?</param>
        /// <param name="remoteCorrelationIds">Textual remote side correlation ids 'code=value[, code2=value2]' with values encoded away related to the call.</param>
        /// <param name="loggingTableName">Name of the table used for logging.</param>
        /// <param name="errorMessageCode">The official message code related such as 'FENLADEX1234'.</param>
        protected void LogNativeCallAnsi(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            Guid? nativeCallUid,
            string messageCode,
            CallDirection callDirection,
            string actionSql,
            DateTime startUtc,
            DateTime? endUtc,
            double durationMs,
            string description,
            string responseStatus,
            object responseBody,
            object requestBody,
            ObjectDefinition? objectDefinition,
            string partitionCode,
            string? callSafeNameOverrule,
            ParameterList parameters,
            string nativeRequestContents,
            string nativeResponseContents,
            string additionalContext,
            bool success,
            string loggingTableName,
            string errorMessageCode,
            string errorMessage,
            long rowCount,
            long bytesReceived,
            long bytesSent,
            bool isActionSqlSecuritySensitive,
            string remoteCorrelationIds,
            Exception? ex,
            SessionIOScope sessionIOScope)
        {
            // Slow-statement logging and completion recording get the parameters and the table
            // name before the base log entry is written.
            LogSlowStatement(
                owner,
                executionOptions,
                description,
                rowCount,
                durationMs,
                loggingTableName,
                parameters);

            RecordStatementCompletion(
                owner,
                executionOptions,
                actionSql,
                parameters,
                loggingTableName,
                durationMs,
                rowCount,
                success,
                errorMessageCode,
                errorMessage,
                ex,
                sessionIOScope);

            string debugLoggingActionSql;

            // SELECT and SET statements count as READ, and everything else as WRITE. The label is
            // used only in the redacted text below.
            if (SqlUtility.IsSelectStatement(actionSql))
            {
                debugLoggingActionSql = "READ";
            }
            else if (SqlUtility.IsSetStatement(actionSql))
            {
                debugLoggingActionSql = "READ";
            }
            else
            {
                debugLoggingActionSql = "WRITE";
            }

            // Too much debug logging for ANSI SQL platforms.
            string actionLabel = null;

            base.LogNativeCall(
                owner,
                executionOptions,
                sqlExecutionStep,
                nativeCallUid,
                messageCode,
                callDirection,
                actionLabel,
                startUtc,
                endUtc,
                description,
                responseStatus,
                responseBody,
                requestBody,
                null,
                null,
                objectDefinition,
                partitionCode,
                callSafeNameOverrule,
                parameters,
                nativeRequestContents,
                nativeResponseContents,
                additionalContext,
                success,
                remoteCorrelationIds,
                ex);

            // This splits the duration by the platform multiplier. For example, 200 ms with a
            // multiplier of 0.25 gives 50 ms CPU and 150 ms suspended.
            var cpuDurationMs = durationMs * BaseSystemHelper.DurationCpuMultiplierDb;
            var suspendedMillisec = durationMs - cpuDurationMs;
            var durationFirstResultsMs = 0.0;
            // Each call is recorded as a single execution with no first-results timing.
            var executionCount = 1;
            var concurrentActionsContext = new ConcurrentActionsContext();

            // The SQL is replaced only when the caller flags credentials and the text also holds a
            // confidential keyword outside bind variable names, giving, for example, "WRITE with
            // credentials". Otherwise the full SQL reaches the session IO report.
            var sqlRedacted =
                isActionSqlSecuritySensitive && SecurityUtility.ContainsConfidentialKeywordsOutsideBindVariableNames(owner, executionOptions, actionSql)
                    ? debugLoggingActionSql + " with credentials"
                    : actionSql;

            sessionIOScope.Complete(
                owner,
                executionOptions,
                durationMs,
                cpuDurationMs,
                suspendedMillisec,
                durationFirstResultsMs,
                success,
                sqlRedacted,
                errorMessage,
                errorMessageCode,
                partitionCode,
                bytesReceived,
                bytesSent,
                executionCount,
                rowCount);
        }

        /// <summary>
        /// Text placed before an identifier to escape it.
        /// </summary>
        protected override string EscapePrefixText => "\"";

        /// <summary>
        /// Text placed after an identifier to escape it.
        /// </summary>
        protected override string EscapePostfixText => "\"";

        /// <summary>
        /// Whether an index can be created on the column, based on its .NET data type and maximum length.
        /// </summary>
        /// <param name="owner">Instance requesting the action.</param>
        /// <param name="executionOptions">Execution options to take into account.</param>
        /// <param name="databaseColumn">The column to check.</param>
        public override bool IsColumnIndexable(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn)
        {
            // Both checks fail hard, since the indexability decision rests on the .NET data type.
            if (databaseColumn is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase084",
                    "Missing database column.");
            }

            if (string.IsNullOrEmpty(databaseColumn.DotnetDataType))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenase355",
                    "Missing database column .NET data type.");
            }

            // The maximum length is passed on because the platform may refuse an index on long
            // text columns.
            return IsColumnTypeIndexable(databaseColumn.DotnetDataType, databaseColumn.MaximumLengthCharacters);
        }
    }
}
