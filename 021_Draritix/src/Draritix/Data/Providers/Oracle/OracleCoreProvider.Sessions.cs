/*
 * Configures Oracle sessions and data readers for the provider. It registers named provider
 * attributes with their defaults and getter/setter pairs, backing settings such as client tagging,
 * fetch size and DDL lock timeout. After a pooled connection logs in, the session is tagged with
 * module, action and client info, an info-message handler is attached, the DDL lock timeout is set
 * and DBMS_OUTPUT is enabled. Before close the handler is detached again. Info messages are
 * traced, registered as database messages and, when compilation errors are detected, reported
 * against the sender. After each command, DBMS_OUTPUT draining is scheduled only while handlers
 * for its output exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json.Linq;
using NJsonSchema;
using NSwag;
using Oracle.ManagedDataAccess.Client;
namespace Draritix.Data.Providers.Oracle
{
    /// <summary>
    /// Provider via native Oracle.
    /// </summary>
    public partial class OracleCoreProvider : AnsiSqlProviderBase
    {
        /// <summary>
        /// Sets the fetch size of an Oracle data reader when a positive fetch size has been configured.
        /// </summary>
        protected override void SetDataReaderProperties(GlobalState owner, ExecutionOptions executionOptions, IDataReader dataReader)
        {
            // A missing reader raises a system exception with message code itgenora797 instead of
            // being skipped, so the caller learns that it passed no reader.
            if (dataReader == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenora797", "Missing data reader.");
            }

            // Readers of other types, and a configured size of zero or below, leave the driver's
            // own FetchSize untouched. With the attribute default of 5242880, each round trip
            // fetches up to that many bytes.
            if (dataReader is OracleDataReader oracleDataReader
                && DataReaderFetchSizeBytes > 0)
            {
                oracleDataReader.FetchSize = DataReaderFetchSizeBytes;
            }
        }

        /// <summary>
        /// If set to 'true', return NULL when ORA-22288 is returned on a character datatype.
        /// </summary>
        public bool ReturnNullOnOra22288
        {
            // The getter and the private setter simply wrap returnNullOnOra22288Flag, so only code
            // inside the provider can change the flag.
            get
            {
                return returnNullOnOra22288Flag;
            }
            private set
            {
                returnNullOnOra22288Flag = value;
            }
        }

        /// <summary>
        /// If set to 'true', the client ID is set to the Draritix session ID, so allowing administrators to correlate 
        /// database sessions to Draritix ones. An additional ID for the user login is also included.
        /// </summary>
        public bool SetClientIdAsDraritixSessionId
        {
            // Wraps setClientIdFlag. OnAfterPooledConnectionLogin reads it when choosing the
            // ClientInfo value.
            get
            {
                return setClientIdFlag;
            }
            private set
            {
                setClientIdFlag = value;
            }
        }

        /// <summary>
        /// If set to 'true', the client info is set to the Draritix application name and version, so allowing administrators to 
        /// correlate database sessions to Draritix applications.
        /// </summary>
        public bool SetClientInfoAsDraritixApplication
        {
            // Wraps setClientInfoFlag. When it is true at login, its value replaces the session-ID
            // tag built from SetClientIdAsDraritixSessionId.
            get
            {
                return setClientInfoFlag;
            }
            private set
            {
                setClientInfoFlag = value;
            }
        }

        /// <summary>
        /// Gets the provider attributes for this provider.
        /// </summary>
        /// <param name="owner">Fundamental context about the state of the system.</param>
        /// <param name="executionOptions">Options to use for the duration of the execution, and reflecting supported capabilities and their usage.</param>
        /// <param name="sqlExecutionStep">Provider context information.</param>
        /// <returns>The provider attributes.</returns>
        public override ProviderAttributes GetProviderAttributes(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Begins with the base attributes and appends the Oracle-specific ones. In each entry
            // the lambda returns the default value (for example 300, true or 250), and the last
            // two arguments read and write the current value.
            var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            result.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "bulk-insert-timeout-sec",
                    null,
                    "{res:fenladex_pae_bulk_insert_timeout_sec_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => 300,
                    GetRowPrefetchCount,
                    SetRowPrefetchCount));

            // Defaults to true, so sessions receive a session-ID tag unless the client-info
            // attribute overrides it at login.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "client-id-as-draritix-session-id",
                    null,
                    "{res:fenladex_pae_client_id_as_draritix_session_id_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => true,
                    GetClientIdAsSessionId,
                    SetClientIdAsSessionId));

            // Also defaults to true. With both defaults in force, the application name and version
            // end up in ClientInfo.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "client-info-as-draritix-application",
                    null,
                    "{res:fenladex_pae_client_info_as_draritix_application_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => true,
                    GetClientInfoAsApplication,
                    SetClientInfoAsApplication));

            // Both self-tuning entries are boolean and default to true.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "connection-string-self-tuning-add",
                    null,
                    "{res:fenladex_pae_connection_string_self_tuning_add_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => true,
                    GetAddSelfTuningToConnectionString,
                    SetAddSelfTuningToConnectionString));

            result.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "connection-string-self-tuning-value",
                    null,
                    "{res:fenladex_pae_connection_string_self_tuning_value_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => true,
                    GetSelfTuningValueToConnectionString,
                    SetSelfTuningValueToConnectionString));

            // Boolean switch, paired with the integer cache-size value registered next.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "connection-string-statement-cache-size-add",
                    null,
                    "{res:fenladex_pae_connection_string_statement_cache_size_add_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => true,
                    GetAddStatementCacheSizeToConnectionString,
                    SetAddStatementCacheSizeToConnectionString));

            // Integer value with a default of 250.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "connection-string-statement-cache-size-value",
                    null,
                    "{res:fenladex_pae_connection_string_statement_cache_size_value_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => 250,
                    GetStatementCacheSizeInConnectionString,
                    SetStatementCacheSizeInConnectionString));

            // The default 5242880 equals 5 × 1024 × 1024 bytes.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "data-reader-fetch-size-bytes",
                    null,
                    "{res:fenladex_pae_data_reader_fetch_size_bytes_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => 5242880, // 5 MB
                    GetDataReaderFetchSizeBytes,
                    SetDataReaderFetchSizeBytes));

            // This value is concatenated into the alter session statement issued after login. The
            // default of 30 produces "ddl_lock_timeout=30".
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<int>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "ddl-lock-timeout-sec",
                    null,
                    "{res:fenladex_pae_ddl_lock_timeout_sec_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => 30, // 30 sec
                    GetDdlLockTimeoutSec,
                    SetDdlLockTimeoutSec));

            // Defaults to false, so NULL is not returned on ORA-22288 unless this is configured.
            result.Add(
                owner, executionOptions,
                new ProviderAttribute<bool>(
                    owner, executionOptions, sqlExecutionStep,
                    typeof(OracleCoreProvider),
                    "return-null-on-ora-22288",
                    null,
                    "{res:fenladex_pae_return_null_on_ora_22288_desc}",
                    null,
                    (w,x,_sqlExecutionStep) => false,
                    GetReturnNullOnOra22288,
                    SetReturnNullOnOra22288));

            return result;
        }

        /// <inheritdoc />
        protected override bool TryClassifyLogOnException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception ex,
            out string? messageCode,
            out string? messageText)
        {
            // Oracle-specific log-on codes take precedence and reuse the exception's own message
            // as the text. Any exception not recognised falls through to the base classification.
            if (OracleErrorUtility.TryGetLogOnMessageCode(ex, out messageCode))
            {
                messageText = ex.Message;
                return true;
            }

            return base.TryClassifyLogOnException(owner, executionOptions, ex, out messageCode, out messageText);
        }

        /// <inheritdoc />
        protected override bool ExceptionIndicatesLostApplicationLogOn(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception ex)
        {
            // Decided entirely by OracleErrorUtility, with no fallback to the base implementation.
            return OracleErrorUtility.ExceptionIndicatesLostApplicationLogOn(ex);
        }

        /// <inheritdoc />
        /// <summary>
        /// Marks the session as originating from this Draritix product by tagging it with:
        /// - <c>Module</c> and <c>Action</c>.
        /// - optional: <c>ClientInfo</c>, cut off with <see cref="Draritix.Basics.ExtensionMethods.CutOutWithEllipsis"/>
        ///   because of a maximum of 64 characters.
        /// 
        /// These tags can subsequently be used in the dynamic performance view 'V$SESSION', which contains active session information.
        /// Also sets the DDL lock timeout and enables DBMS_OUTPUT for the session.
        /// </summary>
        /// <param name="owner">Fundamental context about the state of the system.</param>
        /// <param name="executionOptions">Options to use for the duration of the execution, and reflecting supported capabilities and their usage.</param>
        /// <param name="sqlExecutionStep">Provider context information.</param>
        /// <param name="connection">Connected database connection.</param>
        /// <returns>Indication the connection can be used in the connection pool.</returns>
        /// <see href="https://docs.oracle.com/en/database/oracle/oracle-database/19/ntdrc/Performance-and-Resource-Issues.html"/>
        /// <seealso cref="OnBeforeClose"/>
        public override bool OnAfterPooledConnectionLogin(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection)
        {
            // When the native connection is not an OracleConnection, all tagging and session setup
            // are skipped, but the base hook below still runs.
            var oracleDbConnection = connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep) as OracleConnection;

            if (oracleDbConnection != null)
            {
                // These tags are set before the session statements below, so those statements run
                // under module "OnAfterLogin" and action "init".
                oracleDbConnection.ModuleName = "OnAfterLogin";
                oracleDbConnection.ActionName = "init";

                string? clientInfo = null;

                if (SetClientIdAsDraritixSessionId)
                {
                    // If no user information is available, the null name concatenates as empty, so
                    // the tag becomes "@bribetra:" followed by the session ID.
                    clientInfo = GetUserInformation(owner, executionOptions)?.FullNameAndCompany + "@bribetra:" + Manager.SessionId;
                }

                // When both flags are true, this assignment overwrites the session-ID tag, so
                // ClientInfo carries only the application name and version.
                if (SetClientInfoAsDraritixApplication)
                {
                    clientInfo = Application.GetApplicationNameWithVersion(owner, executionOptions);
                }

                // Truncation applies to whichever value was chosen. When both flags are false,
                // clientInfo stays null and ClientInfo is set to null.
                clientInfo = clientInfo?.CutOutWithEllipsis(64);
                oracleDbConnection.ClientInfo = clientInfo;
                // Paired with the removal in OnBeforeClose, so HandleInfoMessage stops receiving
                // events for this connection once it is closed.
                oracleDbConnection.InfoMessage += HandleInfoMessage;

                using (var setStateCommand = oracleDbConnection.CreateCommand())
                {
                    // DdlLockTimeoutSec is an integer appended to the text. The leading comment
                    // tags the statement with its message code.
                    setStateCommand.CommandText = "/* itgenora846 */ alter session set ddl_lock_timeout=" + DdlLockTimeoutSec;
                    setStateCommand.CommandType = CommandType.Text;

                    // The session IO scope records this statement. It is completed exactly once,
                    // with failure details in the catch block or with success after execution, and
                    // it is disposed at the end of the using block.
                    using var sessionIoScopeSession = BeginSessionIO(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "READ",
                        setStateCommand.CommandText,
                        null,
                        null,
                        "Session environment");

                    try
                    {
                        // Executes the alter session statement on the pooled connection.
                        setStateCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex2)
                    {
                        sessionIoScopeSession.Complete(
                            owner,
                            executionOptions,
                            false,
                            ex2.GetAllMessages(owner, executionOptions),
                            ex2.GetMessageCode(owner, executionOptions, "itgenora810"),
                            null);

                        // The rethrow makes the login hook fail. The DBMS_OUTPUT block below and
                        // the base hook are then never reached.
                        throw;
                    }

                    sessionIoScopeSession.Complete(
                        owner,
                        executionOptions,
                        true,
                        null,
                        null,
                        null);
                }

                using (var setStateCommand = oracleDbConnection.CreateCommand())
                {
                    // In Oracle, passing NULL as buffer_size enables DBMS_OUTPUT with no buffer
                    // limit. This lets ScheduleDbmsOutputDrain read whatever later commands write.
                    setStateCommand.CommandText = "/* itgenora849 */ begin dbms_output.enable(buffer_size => NULL); end;";
                    setStateCommand.CommandType = CommandType.Text;

                    // Recorded the same way as the DDL timeout statement, but with itgenora811
                    // passed to GetMessageCode on failure.
                    using var sessionIoScopeSession = BeginSessionIO(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "READ",
                        setStateCommand.CommandText,
                        null,
                        null,
                        "Session environment");

                    try
                    {
                        // Executes the anonymous block that enables DBMS_OUTPUT.
                        setStateCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex2)
                    {
                        sessionIoScopeSession.Complete(
                            owner,
                            executionOptions,
                            false,
                            ex2.GetAllMessages(owner, executionOptions),
                            ex2.GetMessageCode(owner, executionOptions, "itgenora811"),
                            null);

                        // As above, a failure here propagates and the base hook is not called.
                        throw;
                    }

                    sessionIoScopeSession.Complete(
                        owner,
                        executionOptions,
                        true,
                        null,
                        null,
                        null);
                }
            }

            // The base result decides whether the connection may stay in the pool, whether or not
            // Oracle setup ran.
            return base.OnAfterPooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection);
        }

        /// <inheritdoc />
        public override void OnBeforeClose(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection)
        {
            // The base hook runs first. The handler is detached afterwards, which is the reverse
            // of the login order.
            base.OnBeforeClose(owner, executionOptions, sqlExecutionStep, connection);

            // Only Oracle native connections had HandleInfoMessage attached at login.
            var oracleDbConnection = connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep) as OracleConnection;

            if (oracleDbConnection != null)
            {
                oracleDbConnection.InfoMessage -= HandleInfoMessage;
            }
        }

        /// <summary>
        /// Runs as a driver event without the caller's context, so it uses the fields globalState
        /// and callbackExecutionOptions for tracing and registration. Null event arguments are
        /// ignored.
        /// </summary>
        private void HandleInfoMessage(object sender, OracleInfoMessageEventArgs e)
        {
            if (e is not null)
            {
                // A null Errors collection becomes an empty list. Count is then 0 and the error
                // description is an empty string.
                var errors = e.Errors == null
                    ? new List<OracleError>()
                    : e.Errors.Cast<OracleError>().ToList();

                // Non-null evidence from the error numbers or the message text upgrades the
                // database message to an Error and triggers a reported error against the sender.
                var compilationErrorEvidence = OracleProviderUtility.GetCompilationErrorEvidence(
                    errors.Select(ae => ae.Number),
                    e.Message);

                // Uses a zero-based index per error. Two errors give "[0] number …, source '…',
                // message '…'; [1] …".
                var errorDescription = string.Join(
                    "; ",
                    errors.Select((af, ag) => $"[{ag}] number {af.Number}, source '{af.Source}', message '{af.Message}'"));

                // When no compilation evidence is found, the text ends with "identified by:
                // nothing".
                var logMessage =
                    $"Oracle information message from source '{e.Source}' with message '{e.Message}' and {errors.Count} errors: {errorDescription}. Compilation error identified by: {compilationErrorEvidence ?? "nothing"}.";

                // Every info message is traced at Warning level, whatever type the registered
                // database message gets.
                DraritixTrace.WriteLine(
                    globalState,
                    callbackExecutionOptions,
                    logMessage,
                    messageCode: "itgenora869",
                    loggingLevel: LoggingLevel.Warning,
                    providerName: Name);

                var databaseMessage = new DatabaseMessage(
                    globalState,
                    callbackExecutionOptions,
                    compilationErrorEvidence != null ? DatabaseMessageType.Error : DatabaseMessageType.Notification,
                    e.Source,
                    null,
                    e.Message);

                // Each info message is registered, including plain notifications.
                RegisterDatabaseMessage(globalState, callbackExecutionOptions, databaseMessage);
                
                // The reported error is registered against sender, so it is skipped when the event
                // has no sender.
                if (compilationErrorEvidence != null && sender != null)
                {
                    // The driver's message is appended to the fixed text under message code
                    // itgenora870.
                    RegisterReportedError(
                        sender,
                        "itgenora870",
                        "The object has been created, but with compilation errors. " + e.Message,
                        null);
                }
            }
        }

        /// <summary>
        /// After a command has been executed, schedules draining the DBMS_OUTPUT buffer when handlers for
        /// written DBMS_OUTPUT are registered.
        /// </summary>
        /// <param name="owner">Fundamental context about the state of the system.</param>
        /// <param name="executionOptions">Options to use for the duration of the execution, and reflecting supported capabilities and their usage.</param>
        /// <param name="command">Command that has been executed.</param>
        public override void OnAfterCommand(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IDbCommand? command)
        {
            // The base hook always runs first, even when no DBMS_OUTPUT handlers exist.
            base.OnAfterCommand(owner, executionOptions, command);

            // Skips scheduling when nothing would consume the DBMS_OUTPUT lines.
            if (!Manager.HasDbmsOutputWrittenHandlers(owner, executionOptions))
            {
                return;
            }
            
            // The command, which may be null, is passed through unchanged.
            ScheduleDbmsOutputDrain(owner, executionOptions, command);
        }
    }
}
