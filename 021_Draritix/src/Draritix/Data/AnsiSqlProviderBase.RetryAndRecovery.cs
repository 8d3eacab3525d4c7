using System;
using System.Data;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data
{
    public abstract partial class AnsiSqlProviderBase
        : GenericConnectionDataProvider
            , Draritix.Data.IDdlProvider
            , Draritix.Data.IDataProvider
            , Draritix.Data.DrabeDexProvider
            , Draritix.Basics.IBasicProviderInfo
            , Draritix.Data.IDmlProvider
            , Draritix.Data.IDdlLockProvider
            , Draritix.Data.IDdlStreamingProvider
            , Draritix.Data.ISlowStatementProbes
    {
        /// <inheritdoc />
        public override string GetFormat(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            string                           function,
            params object[]                  arguments)
        {
            switch (function)
            {
                // Only the first argument is used; extra arguments are ignored. Without arguments
                // the template with its {0} placeholder is returned, so the caller can format it
                // later. Example: for argument abc the result is the wildcard, abc, and the
                // wildcard again.
                case "ANSI_SQL_SURROUND_WITH_LIKE_WILDCARD":
                    String ret = SqlLikeWildcardCharacter + "{0}" + SqlLikeWildcardCharacter;
                    return
                        arguments == null || arguments.Length == 0
                            ? ret
                            : ret.FormatSafe(arguments[0]);

                // The wildcard goes after the value only, giving a starts-with match.
                case "ANSI_SQL_POSTFIX_WITH_LIKE_WILDCARD":
                    String ret2 = "{0}" + SqlLikeWildcardCharacter;
                    return
                        arguments == null || arguments.Length == 0
                            ? ret2
                            : ret2.FormatSafe(arguments[0]);

                // The value is wrapped in the lower-case function, e.g. LOWER(name) when the
                // keyword is LOWER.
                case "ANSI_SQL_LOWER":
                    String lower = SQL_KEYWORD_LOWER + "({0})";
                    return
                        arguments == null || arguments.Length == 0
                            ? lower
                            : lower.FormatSafe(arguments[0]);

                case "ANSI_SQL_UPPER":
                    String upper = SQL_KEYWORD_UPPER + "({0})";
                    return
                        arguments == null || arguments.Length == 0
                            ? upper
                            : upper.FormatSafe(arguments[0]);
            }

            // An unknown function gives null, not an exception; callers must treat null as
            // unsupported.
            return null;
        }

        private string ResolveDomainName(
            GlobalState      owner,
            ExecutionOptions executionOptions)
        {
            // Double-checked caching: the lookup runs at most once per instance, under
            // connectionStatesLock. Once set, the value is never looked up again, even when it is
            // an empty computer domain name.
            if (lastSqlStatement == null)
            {
                lock (connectionStatesLock)
                {
                    if (lastSqlStatement == null)
                    {
                        // The user's domain is preferred; the computer's domain is only a
                        // fallback.
                        if (!string.IsNullOrEmpty(Environment.UserDomainName))
                        {
                            lastSqlStatement = Environment.UserDomainName;

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Found the network domain name '{0}' of the user.".FormatSafe(lastSqlStatement),
                                "itgenase277",
                                loggingLevel: LoggingLevel.Warning);
                        }
                        else
                        {
                            lastSqlStatement = IPGlobalProperties.GetIPGlobalProperties().DomainName;

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "No user domain. Reverting to computer domain name '{0}'.".FormatSafe(lastSqlStatement),
                                "itgenase278",
                                loggingLevel: LoggingLevel.Warning);
                        }
                    }
                }
            }

            return lastSqlStatement;
        }

        /// <summary>
        /// Log on again on a pooled connection and re-apply the application-level log on when needed.
        /// </summary>
        /// <param name="owner">Process global data.</param>
        /// <param name="executionOptions">Draritix execution options.</param>
        /// <param name="sqlExecutionStep">Step used to execute this.</param>
        /// <param name="pooledConnection">Open pooled connection to use.</param>
        private bool RecoverLogOn(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            Connection            pooledConnection)
        {
            // Raised for the whole login, so an error during the login itself makes
            // MustRetryOnException refuse a retry instead of starting another recovery. It is
            // lowered in finally, even when the login throws.
            Manager.IsRecoveringLogOn = true;

            try
            {
                // The database is checked before the login, since its source file time is part of
                // the credentials.
                if (Database == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenase476",
                        "Database is missing.");
                }

                // Credentials
                PooledConnectionLogin(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pooledConnection,
                    new Credentials(
                            owner,
                            executionOptions,
                            this.GetUserLogOnCode(owner, executionOptions),
                            Password,
                            Database.SourceFileLastModifiedUtc));
            }
            finally
            {
                Manager.IsRecoveringLogOn = false;
            }

            // This runs after the flag is lowered, so errors while the application-level log on is
            // re-applied follow the normal retry rules again. It only runs when no
            // OnOpenSqlStatement is configured.
            if (string.IsNullOrEmpty(this.OnOpenSqlStatement))
            {
                // OnOpenSqlStatement empty, re-apply the application-level log on.
                this.ReapplyApplicationLogOn(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    pooledConnection);
            }

            // The result is always true when no exception was thrown.
            return true;
        }

        /// <summary>
        /// Re-applies the application-level log on on a rebuilt database session.
        /// </summary>
        /// <param name="owner">Process global data.</param>
        /// <param name="executionOptions">Draritix execution options.</param>
        /// <param name="sqlExecutionStep">Step used to execute this.</param>
        /// <param name="connection">Open connection to use.</param>
        private void ReapplyApplicationLogOn(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            IConnection connection)
        {
            if (!Manager.HasApplicationLogOn)
            {
                return;
            }

            // Flag the rebuilt session as already carrying the application-level log on.
            connection.ApplicationLogOnRecovered = true;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Re-apply the application-level log on on the rebuilt database session of connection with ID #{connection.Id:N0}.",
                "itgenase522");

            Manager.RecoverApplicationLogOn(
                owner,
                executionOptions,
                sqlExecutionStep);
        }

        /// <summary>
        /// Is this exception interpreted as an application-level log on lost?
        /// </summary>
        /// <param name="owner">State of container.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="ex">The exception to inspect.</param>
        /// <remarks>
        /// Providers with a (dedicated) database session recognize the engine-specific errors
        /// of a dropped session; the default recognizes nothing.
        /// </remarks>
        protected virtual bool ExceptionIndicatesLostApplicationLogOn(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            Exception ex)
        {
            // Providers without their own session rules never retry for a lost application-level
            // log on.
            return false;
        }

        /// <summary>
        /// Classify an exception during log on into a message code and text.
        /// </summary>
        /// <param name="owner">State of container.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="ex">The exception to inspect.</param>
        /// <param name="messageCode">Message code to report when classified.</param>
        /// <param name="messageText">Message text to report when classified.</param>
        /// <remarks>
        /// The default classifies nothing.
        /// </remarks>
        protected virtual bool TryClassifyLogOnException(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            Exception        ex,
            out string       messageCode,
            out string       messageText)
        {
            // The defaults are empty strings, not null, when nothing is classified.
            messageCode = string.Empty;
            messageText = string.Empty;
            return false;
        }

        /// <summary>
        /// Is this exception interpreted as the database server dropping the connection while
        /// it is being set up, e.g. because its firewall or access list rejects the client?
        /// </summary>
        /// <param name="owner">State of container.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="ex">The exception to inspect.</param>
        /// <param name="dataSource">The data source the connection targets.</param>
        /// <param name="messageCode">Message code to report when classified.</param>
        /// <param name="messageText">Message text to report when classified.</param>
        /// <param name="messageKindRequest">Advice on how to solve or differentiate it, or null.</param>
        /// <remarks>
        /// The exception chain is searched for a socket reset or abort.
        /// </remarks>
        protected static bool TryClassifyConnectionClosedByServer(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            Exception        ex,
            string           dataSource,
            out string       messageCode,
            out string       messageText,
            out string       messageKindRequest)
        {
            // The first socket reset or abort anywhere in the inner chain decides. The socket
            // details are added to the data of the outer exception, where callers see them.
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                if (current is SocketException socketException 
                    && (socketException.SocketErrorCode == SocketError.ConnectionReset
                     || socketException.SocketErrorCode == SocketError.ConnectionAborted))
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-open-connection-error-socket-code", socketException.SocketErrorCode);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-sql-open-connection-error-native-code", socketException.NativeErrorCode);

                    messageCode  = "itgenase655";
                    messageText  = string.Format(
                        CultureInfo.InvariantCulture,
                        TranslateMessage(
                            owner,
                            executionOptions,
                            "fenladex_sql_ase655_msg_par1", 
                            "The database server '{0}' closed the connection while it was being set up, typically because its firewall or access list does not allow the address of this machine."),
                        dataSource);
                    
                    messageKindRequest = TranslateMessage(
                            owner,
                            executionOptions,
                            "fenladex_sql_ase655_hint", 
                            "Allow the public address of this machine in the firewall or access list of the database server, and check that the port belongs to the database server.");
                    return true;                    
                }
            }

            // Without a match the texts are empty and the advice is null, so callers should use
            // the return value and not the strings.
            messageCode        = string.Empty;
            messageText        = string.Empty;
            messageKindRequest = null;
            return false;
        }

        /// <summary>
        /// Translate the message key, falling back to the untranslated text.
        /// </summary>
        private static string TranslateMessage(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            string           key,
            string           untranslatedText)
        {
            string translatedText = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, key, out bool found);

            // A translation equal to its key counts as missing, so the untranslated text is used
            // instead of the bare key.
            if (found && !string.IsNullOrEmpty(translatedText) && translatedText != key)
            {
                return translatedText;
            }

            return TranslationsManual.Untranslated(key, untranslatedText);
        }

        /// <summary>
        /// Is a retry allowed to get the application-level log on back on a connection
        /// whose database session was rebuilt while it was in use?
        /// </summary>
        /// <param name="owner">State of container.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="pooledConnection">Connection on which the code failed.</param>
        /// <param name="ex">The exception of the failure.</param>
        protected bool MustRetryToRecoverApplicationLogOn(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            IConnection      pooledConnection,
            Exception        ex)
        {
            // Each condition blocks a loop or a pointless retry: no connection, a retry already
            // used on it, no application-level log on to restore, nobody logged on, or a login
            // recovery already running.
            if (pooledConnection == null
             || pooledConnection.ApplicationLogOnRecovered
             || !Manager.HasApplicationLogOn
             || !Manager.IsLoggedOn
             || Manager.IsRecoveringLogOn)
            {
                return false;
            }

            if (!ExceptionIndicatesLostApplicationLogOn(owner, executionOptions, ex))
            {
                return false;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The error on connection with ID #{pooledConnection.Id:N0} can be explained by an application-level log on lost when the database session was rebuilt.",
                "itgenase524");

            return true;
        }

        /// <summary>
        /// When the run is stopped through the cancellation token, cancel the command on the
        /// platform as well, so a long running statement is broken instead of waiting for
        /// the database timeout.
        /// </summary>
        private CancellationTokenRegistration RegisterCancellation(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            IDbCommand       command
            )
        {
            var cancellationToken = executionOptions.CancellationToken;

            // An already cancelled token throws here before registering, so the statement never
            // starts. Registering on a cancelled token would run the callback at once, on this
            // thread.
            cancellationToken
                .ThrowIfCancellationRequested();

            // Dispose the returned registration when the command is done, so a later stop does not
            // cancel a finished command.
            return cancellationToken
                .Register(() =>
                    {
                        // The callback runs on the thread that cancels the token, so any error
                        // from Cancel is logged here instead of reaching that thread.
                        try
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Cancel the statement on the platform since the run is being stopped.",
                                "itgenase625",
                                loggingLevel:                LoggingLevel.Warning,
                                dataContainerAlias: this.Name,
                                category:    DataContainerAlias);

                            command.Cancel();
                        }
                        catch (Exception ex)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Ignore exception during cancel of a stopped statement: {ex}",
                                "itgenase626");
                        }
                });
        }

        /// <summary>
        /// Is a retry allowed based on this exception?
        /// </summary>
        /// <param name="owner">State of container.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Step used to execute this.</param>
        /// <param name="pooledConnection">Connection to re-establish ownership.</param>
        /// <param name="ex">The exception to test.</param>
        /// <param name="convertedException">In case the exception is of a type allowing retries, return a more user-friendly information.</param>
        /// <param name="defaultMessageCode">Message code to log/report in case a new DatabaseException is created.</param>
        protected bool MustRetry(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            ref Connection                   pooledConnection,
            Exception ex,
            string                           defaultMessageCode,
            out Exception convertedException)
        {
            // Cancellation is checked before any other rule, so a stopped run never retries, even
            // on a lost connection. The original exception is returned unchanged.
            if (executionOptions.CancellationToken.IsCancellationRequested)
            {
                // The run is being stopped; the exception of the (broken) statement must not
                // start a retry.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "No retry on exception of type '" + ex.GetType().Name + "' since the run is being stopped.",
                    "itgenase552",
                    loggingLevel: LoggingLevel.Warning);

                convertedException = ex;

                return false;
            }

            return MustRetryOnException(
                owner,
                executionOptions,
                sqlExecutionStep,
                ref pooledConnection,
                ex,
                defaultMessageCode,
                out convertedException);
        }

        /// <summary>
        /// Is a retry allowed based on this exception?
        /// </summary>
        /// <param name="owner">State of container.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Step used to execute this.</param>
        /// <param name="pooledConnection">Connection to re-establish ownership.</param>
        /// <param name="ex">The exception to test.</param>
        /// <param name="convertedException">In case the exception is of a type allowing retries, return a more user-friendly information.</param>
        /// <param name="defaultMessageCode">Message code to log/report in case a new DatabaseException is created.</param>
        protected virtual bool MustRetryOnException(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            ref Connection                   pooledConnection,
            Exception ex,
            string                           defaultMessageCode,
            out Exception convertedException)
        {
            var exceptionTypeName = ex.GetType().Name;

            // This check comes first: an error raised while logging on again must not start a new
            // recovery.
            if (Manager.IsRecoveringLogOn)
            {
                // When we are already recovering, don't re-recover. It might cause (additional)
                // infinite recursions.

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "No retry on exception of type '" + exceptionTypeName + "' since recovering log on.",
                    "itgenase309",
                    loggingLevel: LoggingLevel.Warning);

                convertedException = ex;

                return false;
            }

            // The application-level log on check comes before conversion, so such an error is
            // retried with the exception unchanged.
            if (MustRetryToRecoverApplicationLogOn(owner, executionOptions, pooledConnection, ex))
            {
                convertedException = ex;

                return true;
            }

            Boolean converteren;
            DatabaseException? convertedExceptionInternal;
            
            try
            {
                converteren = DatabaseException.TryConvert(
                    owner,
                    executionOptions,
                    this,
                    sqlExecutionStep,
                    pooledConnection,
                    ex,
                    defaultMessageCode,
                    out convertedExceptionInternal);
            }
            catch (Exception exConvertingDatabaseException)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Could not convert exception due to {exConvertingDatabaseException}",
                    "itgenase330");
                
                converteren = false;
                convertedExceptionInternal = null;
            }

            // Only a conversion to message code itgenconn002 allows a retry. Any other converted
            // exception is returned without a retry.
            if (converteren
                && convertedExceptionInternal != null
                && convertedExceptionInternal.MessageCode == "itgenconn002")
            {
                // Only when the connection was lost.

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Allow retry on exception of type '" + exceptionTypeName + "' since itgenconn002.",
                    "itgenase310",
                    loggingLevel: LoggingLevel.Warning);

                convertedException = convertedExceptionInternal;

                return true;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No retry on exception of type '" + exceptionTypeName + "'; default behaviour.",
                "itgenase311",
                loggingLevel: LoggingLevel.Warning);

            // The converted exception is preferred when there is one; otherwise the original is
            // passed on.
            convertedException = convertedExceptionInternal ?? ex;

            return false;
        }

        /// <summary>
        /// Registreert interactie per actie.
        /// </summary>
        /// <param name="owner">Process global data.</param>
        /// <param name="executionOptions">Draritix execution options.</param>
        /// <param name="sqlExecutionStep">Step used to execute this.</param>
        /// <param name="interactieType">Type of interaction.</param>
        /// <param name="parameters">Values of bind variables.</param>
        private void RegisterInteraction(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            SqlExecutionStep                 sqlExecutionStep,
            string                           interactieType,
            ParameterList parameters)
        {
            // Any error here is logged and dropped, so registering an interaction never fails the
            // caller.
            try
            {

                if (this.Manager != null
                    && this.Manager.IsOpened
                    && this.Manager.GetWriteInteractions(owner, executionOptions)
                    && isReadOnlySession == false)
                {
                    // LastActionSql is saved here and put back below, so after this call it still
                    // holds the caller's statement and not the one of the interaction. It is not
                    // put back when the action throws.
                    String s  = LastActionSql;

                    ParameterList params2 = new ParameterList(1);

                    params2.Add(
                        owner,
                        executionOptions,
                        "1",
                        "string",
                        interactieType);

                    try
                    {
                        // The flag is raised while the interaction is written, so the guard above
                        // refuses a nested registration coming from that action's own execution.
                        // It is lowered in finally, so a failing action does not leave later
                        // registrations switched off.
                        isReadOnlySession = true;
                        this.Manager.ExecuteAction(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "RegisterInteraction",
                            params2,
                            null);
                    }
                    finally
                    {
                        isReadOnlySession = false;
                    }

                    LastActionSql = s;
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Ignoring exception during close: {ex}",
                    "itgenase279");
            }
        }

        /// <summary>
        /// Logt een SQL query met de duur ervan.
        /// </summary>
        /// <param name="owner">Process global data.</param>
        /// <param name="executionOptions">Draritix execution options.</param>
        /// <param name="query">query die op deze sessie is uitgevoerd.</param>
        /// <param name="rowCount">Aantal rijen dat teruggehaald is voor de query.</param>
        /// <param name="executionTimeMs">uitvoering van de tijd in ms (slechts informatief).</param>
        /// <param name="tableName">Tabel naam in het geval het om een eenvoudig statement gaat.</param>
        /// <param name="parameters">Values of bind variables.</param>
        private void LogSlowStatement(
            GlobalState        owner,
            ExecutionOptions   executionOptions,
            string           query,
            long?              rowCount,
            double             executionTimeMs,
            string           tableName,
            ParameterList parameters)
        {
            // Without parameters the bind values are null.
            var bindVariableValues =
                parameters
                    ?.ToString(
                        owner,
                        executionOptions,
                        true,
                        true,
                        true,
                        10,
                        240);

            // Statements above 1,000 ms use code itgenase280, all others itgenase281. Both are
            // written at warning level with the same fields. A null row count shows as an empty
            // number.
            if (executionTimeMs > 1000)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{executionTimeMs:N0} ms for {rowCount:N0} rows: '{query}'.",
                    "itgenase280", 
                    LoggingLevel.Warning,
                    null,
                    null,
                    executionTimeMs,
                    rowCount,
                    dataContainerAlias: this.Name,
                    objectName: tableName,
                    category:    DataContainerAlias,
                    sourceData: bindVariableValues);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{executionTimeMs:N0} ms for {rowCount:N0} rows: '{query}'.",
                    "itgenase281", 
                    LoggingLevel.Warning,
                    null,
                    null,
                    executionTimeMs,
                    rowCount,
                    dataContainerAlias: this.Name,
                    objectName: tableName,
                    category:    DataContainerAlias,
                    sourceData: bindVariableValues);
            }
        }

        // ===== Slow-statement diagnostics =====

        /// <summary>
        /// Syntax rules used for this provider's statements; overridden for engines with
        /// specific rules.
        /// </summary>
        protected virtual StatementTextDialect SlowStatementTextDialect => textDialect;

        /// <summary>
        /// Classifies a failed execution: timed out, cancelled by the user, or failed.
        /// </summary>
        /// <param name="ex">The exception of the statement.</param>
        /// <param name="errorMessage">The message of the engine client, also searched for
        /// text of timeouts and cancels.</param>
        protected virtual SlowStatementCause ClassifyStatementFailure(
            Exception ex,
            string    errorMessage)
        {
            // Exception types in the whole inner chain are checked before any message text, so a
            // typed timeout or cancel wins over the text. A null exception skips the loop.
            // OperationCanceledException also matches its derived types, such as
            // TaskCanceledException.
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                if (current is TimeoutException)
                {
                    return SlowStatementCause.Timeout;
                }

                if (current is OperationCanceledException)
                {
                    return SlowStatementCause.Canceled;
                }
            }

            if (errorMessage != null)
            {
                // Timeout text is tested before cancel text, so a message with both counts as a
                // timeout. A null message ends up as Failed.
                if (errorMessage.Contains("timeout", StringComparison.OrdinalIgnoreCase)
                    || errorMessage.Contains("timed out", StringComparison.OrdinalIgnoreCase))
                {
                    return SlowStatementCause.Timeout;
                }

                if (errorMessage.Contains("cancel", StringComparison.OrdinalIgnoreCase))
                {
                    return SlowStatementCause.Canceled;
                }
            }

            return SlowStatementCause.Failed;
        }

        /// <summary>
        /// Passes a finished execution to the instance-wide diagnostics; a fast statement is
        /// only counted, not recorded.
        /// </summary>
        private void RecordStatementCompletion(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            string           actionSql,
            ParameterList    bindVariableValues,
            string           dataObjectAlias,
            double           executionTimeMs,
            long             rowCount,
            bool             succeeded,
            string           errorMessage,
            string           errorMessageCode,
            Exception        exception,
            SessionIOScope   ioScope)
        {
            try
            {
                // The timeout of the execution options wins over the provider's command timeout,
                // and the minimum is then enforced. Example: options none, command 30, minimum 60
                // gives 60. With neither timeout and a minimum of 0 it stays null, which is
                // recorded as NaN.
                int? effectiveTimeoutSec = executionOptions.TimeoutSec ?? CommandTimeoutSec;

                if (effectiveTimeoutSec.HasValue)
                {
                    effectiveTimeoutSec = Math.Max(
                        effectiveTimeoutSec.Value,
                        CommandTimeoutSecMinimum);
                }
                else if (CommandTimeoutSecMinimum > 0)
                {
                    effectiveTimeoutSec = CommandTimeoutSecMinimum;
                }

                // A failed statement is always considered. A successful one only from the
                // configured minimum duration, e.g. 2 s means 2,000 ms or more.
                bool considered =
                       !succeeded
                    || executionTimeMs >= RuntimeSettings.Current.Data.Providers.SlowStatement.MinimumDurationSec * 1000.0;

                string callContext = null;
                string callStack   = null;

                // The identity lookup is skipped for statements that are only counted.
                if (considered)
                {
                    // Only for statements worth looking at.
                    (callContext, callStack) = ResolveBackendIdentity(owner, executionOptions);
                }

                string engineVersion = null;

                if (considered && succeeded)
                {
                    // Only for the ones worth keeping: the version is one round trip

                    try
                    {
                        // Only kept successful statements pay for this extra round trip. If
                        // reading the version fails, the record is kept without it.
                        engineVersion = GetDatabaseVersionNumber(owner, executionOptions);
                    }
                    catch (Exception)
                    {
                        // ignore: the record is kept without it
                    }
                }

                SlowStatementCause cause = SlowStatementCause.CompletedSlow;

                if (!succeeded)
                {
                    // A stopped run always counts as cancelled, whatever the engine client
                    // reported.
                    cause = executionOptions.CancellationToken.IsCancellationRequested
                        ? SlowStatementCause.Canceled
                        : ClassifyStatementFailure(exception, errorMessage);

                    if (cause == SlowStatementCause.Canceled)
                    {
                        // A statement aborted by the command timeout is often only reported
                        // as a cancel by the engine client.
                        bool cancelWasCommandTimeout =
                               !executionOptions.CancellationToken.IsCancellationRequested
                            && effectiveTimeoutSec is { } timeoutSec
                            && executionTimeMs >= timeoutSec * 1000.0;

                        if (cancelWasCommandTimeout)
                        {
                            cause = SlowStatementCause.Timeout;
                        }
                    }
                }

                // Empty names are used instead of null for the container fields; the other texts
                // may still be null.
                StatementCompletion completion = new(
                    Name ?? string.Empty,
                    DataContainerAlias ?? string.Empty,
                    dataObjectAlias,
                    actionSql,
                    bindVariableValues,
                    executionTimeMs,
                    rowCount,
                    succeeded,
                    cause,
                    errorMessage,
                    ioScope.PoolWaitMs,
                    ioScope.ToFirstRowMs,
                    ioScope.FetchWaitMs,
                    effectiveTimeoutSec == null
                        ? double.NaN
                        : effectiveTimeoutSec.Value * 1000.0,
                    engineVersion,
                    SlowStatementTextDialect,
                    this,
                    callContext,
                    callStack);

                GetDiagnostics(owner, executionOptions).OnStatementCompleted(
                    owner,
                    executionOptions,
                    in completion);
            }
            catch (Exception ex)
            {
                // A diagnostics fault must never break the statement it describes.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Recording of a database statement for diagnostics failed and is ignored: " + ex.Message,
                    "itgenase643");
            }
        }

        /// <summary>
        /// Get the process-wide slow statement diagnostics, created on first use.
        /// </summary>
        private static SlowStatementDiagnostics GetDiagnostics(
            GlobalState      provider,
            ExecutionOptions options)
        {
            // Double-checked creation: the field is read once into a local for the fast path. It
            // is checked again under the lock, so only one instance is ever created per process.
            SlowStatementDiagnostics created = slowStatementDiagnostics;

            if (created != null)
            {
                return created;
            }

            lock (diagnosticsLock)
            {
                if (slowStatementDiagnostics == null)
                {
                    SlowStatementDiagnostics slowDiagnostics = new SlowStatementDiagnostics(
                        TimeProvider.System,
                        // Read at every use, so a setting changed while the process is running
                        // takes effect without a restart.
                        () => RuntimeSettings.Current.Data.Providers.SlowStatement,
                        Application.GetMyApp(
                                provider, 
                                options, 
                                ignoreErrors: true)
                            .IsServerProduct,
                        textDialect,
                        (p, o, text) => SecurityUtility.ContainsConfidentialKeywordsOutsideBindVariableNames(p, o, text),
                        FormatParameters,
                        WriteSlowStatementTrace);

                    // Exit handlers are attached before the instance is published.
                    // RegisterDiagnosticSettings runs after publishing, so another thread can use
                    // the diagnostics just before the settings are registered.
                    SubscribeSnapshotHandlers(slowDiagnostics);

                    slowStatementDiagnostics = slowDiagnostics;

                    RegisterDiagnosticSettings(slowDiagnostics);
                }

                return slowStatementDiagnostics;
            }
        }

        /// <summary>
        /// Registers the current values of the slow statement diagnostics as runtime settings.
        /// </summary>
        private static void RegisterDiagnosticSettings(
            SlowStatementDiagnostics diagnostics)
        {
            string registryTypeName    = typeof(SlowStatementRegistry).FullName;
            string rateLimiterTypeName = typeof(SlowStatementRateLimiter).FullName;

            // Each value is read through its delegate at query time, so it shows the current state
            // of the diagnostics and not a copy.
            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.Registry.MaximumEntries",
                registryTypeName,
                $"The number of slow statements which the registry of the process keeps now; its maximum was fixed at {diagnostics.Statements.MaximumEntries} when it was made.",
                (owner, executionOptions) => diagnostics.Statements.Count);

            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.Registry.EntriesAfterEviction",
                registryTypeName,
                "The number of slow statements which remain after a removal, as fixed when the registry was made.",
                (owner, executionOptions) => diagnostics.Statements.EntriesAfterEviction);

            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.Registry.ServerLifetimeSec",
                registryTypeName,
                "The seconds a slow statement stays after it was last seen, as fixed when the registry was made: the server or the client lifetime by the product.",
                (owner, executionOptions) => (long)diagnostics.Statements.Lifetime.TotalSeconds);

            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.Registry.ClientLifetimeSec",
                registryTypeName,
                "The seconds a slow statement stays after it was last seen, as fixed when the registry was made: the server or the client lifetime by the product.",
                (owner, executionOptions) => (long)diagnostics.Statements.Lifetime.TotalSeconds);

            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.MaximumRecordsPerMinute",
                rateLimiterTypeName,
                "The records of slow statements written in the current minute, and those over the limit.",
                (owner, executionOptions) => FormatLimiterCounts(diagnostics.RecordLimiter.GetCounts()));

            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.MaximumProbesPerMinute",
                rateLimiterTypeName,
                "The probes of plans made in the current minute, and those over the limit.",
                (owner, executionOptions) => FormatLimiterCounts(diagnostics.ProbeLimiter.GetCounts()));

            RuntimeSettingValues.RegisterCurrentValue(
                "Draritix.Data.Providers.SlowStatement.PermissionRetryAfterSec",
                typeof(ProbePermissionMemory).FullName,
                "The probes remembered as failed for lack of a right, tried again after this time, and those not possible at all.",
                (owner, executionOptions) => $"{diagnostics.Permissions.MissingCount} without right, {diagnostics.Permissions.NotSupportedCount} not possible");
        }

        /// <summary>
        /// Writes a report of the collected monitoring data when the process exits.
        /// </summary>
        private static void SubscribeSnapshotHandlers(
            SlowStatementDiagnostics diagnostics)
        {
            SlowStatementExitHandler exitHandler = new SlowStatementExitHandler();
            exitHandler.diagnostics = diagnostics;

            // The snapshot is hooked both as an exit step and on ProcessExit, so it is reached by
            // whichever exit path runs.
            BaseSystemHelper.RegisterExitStep(
                "slow statements snapshot",
                exitHandler.WriteSnapshotSafely);

            AppDomain.CurrentDomain.ProcessExit += exitHandler.OnProcessExit;
        }
    }
}
