/*
 * Extends the MySQL provider with drop-if-exists for tables and views, hooks for capturing and
 * classifying slow statements, per-connection session setup, LIKE escaping and the handling of
 * lost connections. After a pooled connection logs on, the provider subscribes to the server's
 * info messages, sets the session time zone to UTC and stores whether the sql mode disables
 * backslash escapes. That stored flag is read later when LIKE filter values are escaped, and the
 * subscription is removed again before the connection closes. IsConnectionLost is the shared test
 * for a broken connection: the log-on path uses it to retry the log on once, and
 * MustRetryOnException uses it with IsReadOnlyStatement to rerun only pure reads outside a
 * transaction and to report every other statement as possibly applied. GetClientInfo queries the
 * session host, user and server version into the provider's session properties and falls back to
 * other log-on codes when no user comes back.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;

using MySql.Data.MySqlClient;

namespace Draritix.Data.Providers.MySql;

/// <summary>
///     Implementation of a MySQL provider.
/// </summary>
/// <remarks>
///     <para>
///         See https://dev.mysql.com/doc/visual-studio/en/visual-studio-connections-server-explorer.html
///         for further information.
///     </para>
/// </remarks>
public partial class
    MySqlProvider : AnsiSqlProviderBase
{
    /// <summary>
    ///     Drops the table when it exists.
    /// </summary>
    /// <param name="owner">Indicates the owner for tracing, caching and state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="nonStandardizedCatalogName">Non standardized catalog name.</param>
    /// <param name="nonStandardizedSchemaName">Non standardized schema name.</param>
    /// <param name="nonStandardTableName">Non standardized table name.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <returns>Indication of the success of the removal.</returns>
    public override ActionResultStatus EnsureTableDropped(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string?
            nonStandardizedCatalogName
        , string? nonStandardizedSchemaName
        , string
            nonStandardTableName
        , SqlExecutionStep? sqlExecutionStep
    )
    {
        // The name is checked first, so a missing name is reported even when a catalog or schema
        // is also given; an empty name counts as missing.
        if (string.IsNullOrEmpty(nonStandardTableName))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgenmsr017"
                , "Table name is missing."
            );
        }

        // Names are only resolved in the connection's current database here, so any catalog
        // qualifier is refused instead of being ignored.
        if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgenmsr051"
                , "There is no catalog support on the driver."
                , null
                , null
                , nonStandardizedCatalogName
            );
        }

        // The same refusal applies to a schema; the offending name is passed on with the
        // exception.
        if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgenmsr052"
                , "There is no schema support on the driver."
                , null
                , null
                , nonStandardizedSchemaName
            );
        }

        // When the provider is not open no SQL is sent; the trace below records this and
        // Successful is still returned.
        if (IsOpened)
        {
            // The standardized name is used twice: as the text compared with
            // information_schema.tables.table_name and as the input for the escaped identifier in
            // the drop statement.
            var standardizedTableName = GetStandardizedIdentifier(owner, executionOptions, nonStandardTableName);

            var escapedTableNameCube = GetEscapedIdentifier(owner
                , executionOptions
                , sqlExecutionStep
                , standardizedTableName);

            // The existence test and the choice of statement happen in one round trip: the set
            // picks either the drop text or the no-op 'select 1', and prepare/execute runs
            // whichever string was chosen, so a missing table raises no error. The drop text is
            // wrapped by AsTextLiteral because it becomes a string value of the variable, not
            // direct SQL. table_schema = database() limits the lookup to the current database.
            var preparedSql = $"""
                               set /* itgenmsr034 */ @preparedStatement = 
                               (
                                 select if
                                        ( ( select count(*)
                                            from   information_schema.tables
                                            WHERE  table_name = {AsTextLiteral(standardizedTableName)}
                                            and    table_schema = database()
                                          ) > 0
                                       , {AsTextLiteral($"drop table {escapedTableNameCube}")}
                                       , 'select 1'
                                       )
                               );

                               prepare bribetra_drop_table_if_exists from @preparedStatement;
                               execute bribetra_drop_table_if_exists;
                               deallocate prepare bribetra_drop_table_if_exists;

                               """;

            // All table drops share one lock key, so they run one after another within what
            // KeyedLock covers, whatever table they target.
            using (KeyedLock.Enter("lock for any ddl"))
            {
                // Only the first tuple element, the status, is returned; the standardized name is
                // passed along with the SQL.
                return PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, preparedSql, null, standardizedTableName)
                    .Item1;
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions
            , "Ensure table dropped not possible since provider not open."
            , "itgenmsr068"
            , LoggingLevel.Debug
        );

        // Success here means that nothing was attempted while closed; no existence check was made.
        return ActionResultStatus.Successful;
    }

    /// <summary>
    ///     Drops the view when it exists.
    /// </summary>
    /// <param name="owner">Indicates the owner for tracing, caching and state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="nonStandardizedCatalogName">Non standardized catalog name.</param>
    /// <param name="nonStandardizedSchemaName">Non standardized schema name.</param>
    /// <param name="nonStandardizedViewName">Non standardized view name.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <returns>Indication of the success of the removal.</returns>
    public override ActionResultStatus EnsureViewDropped(
        GlobalState owner
        , ExecutionOptions executionOptions
        , string?
            nonStandardizedCatalogName
        , string? nonStandardizedSchemaName
        , string
            nonStandardizedViewName
        , SqlExecutionStep? sqlExecutionStep
    )
    {
        // The name is checked before the catalog and schema; an empty name counts as missing.
        if (string.IsNullOrEmpty(nonStandardizedViewName))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgenmsr018"
                , "View name is missing."
            );
        }

        // Unlike the table variant, the message includes the provider Name.
        if (!string.IsNullOrEmpty(nonStandardizedCatalogName))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgenmsr053"
                , "There is no catalog support on the " + Name + " driver."
                , null
                , null
                , nonStandardizedCatalogName
            );
        }

        if (!string.IsNullOrEmpty(nonStandardizedSchemaName))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgenmsr054"
                , "There is no schema support on the " + Name + " driver."
                , null
                , null
                , nonStandardizedSchemaName
            );
        }

        // When the provider is not open no SQL is sent; the trace below records this and
        // Successful is still returned.
        if (IsOpened)
        {
            // The standardized name is the text compared with information_schema.views.table_name
            // and the input for the escaped identifier.
            var standardizedViewName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedViewName);

            // Unlike the table variant, two extra false arguments are passed; their effect is
            // defined by GetEscapedIdentifier.
            var escapedViewName = GetEscapedIdentifier(owner
                , executionOptions
                , sqlExecutionStep
                , standardizedViewName
                , false
                , false
            );

            // Same pattern as for tables, but the existence test reads information_schema.views,
            // which also identifies a view by table_name and table_schema.
            var preparedSql = $"""
                               set /* itgenmsr035 */ @preparedStatement = 
                               (
                                 select if
                                        ( ( select count(*)
                                            from   information_schema.views
                                            WHERE  table_name = {AsTextLiteral(standardizedViewName)}
                                            and    table_schema = database()
                                          ) > 0
                                       , {AsTextLiteral($"drop view {escapedViewName}")}
                                       , 'select 1'
                                       )
                               );

                               prepare bribetra_drop_view_if_exists from @preparedStatement;
                               execute bribetra_drop_view_if_exists;
                               deallocate prepare bribetra_drop_view_if_exists;

                               """;

            // View drops lock per view name, so drops of different views may overlap while drops
            // of the same view are serialized.
            using (KeyedLock.Enter("ddl" + standardizedViewName))
            {
                return PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, preparedSql, null, standardizedViewName)
                    .Item1;
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions
            , "Ensure view dropped not possible since provider not open."
            , "itgenmsr069"
            , LoggingLevel.Debug
        );

        // Reported as successful although no existence check or drop happened.
        return ActionResultStatus.Successful;
    }

    /// <summary>
    ///     MySQL dialect used for slow statement handling.
    /// </summary>
    protected override StatementTextDialect SlowStatementTextDialect => MySqlDialect;

    /// <summary>
    ///     Kind of plan captured for slow statements.
    /// </summary>
    protected override string? SlowStatementPlanKind => "explain-json";

    /// <summary>
    ///     Backend identity, plan capture and after-cancel check are available.
    /// </summary>
    protected override SlowStatementCapabilities GetSlowStatementCapabilities(
        GlobalState owner
        , ExecutionOptions executionOptions)
    {
        // The flags are combined with bitwise or; all three features are offered regardless of the
        // owner or options passed in.
        return SlowStatementCapabilities.BackendIdentity
               | SlowStatementCapabilities.PlanCapture
               | SlowStatementCapabilities.AfterCancelCheck;
    }

    /// <summary>
    ///     The backend identity: the server thread of the MySQL connection.
    /// </summary>
    protected override (string Id, long Pid)? GetBackendIdentity(DbConnection nativeConnection)
    {
        // A connection of another type, or a server thread id of zero or less, gives no identity.
        if (nativeConnection is not MySqlConnection native
            || native.ServerThread <= 0)
        {
            return null;
        }

        // The fixed label marks the kind of id; the thread id is the number of the pair.
        return ("mysql-thread", native.ServerThread);
    }

    /// <summary>
    ///     Builds the statement retrieving the plan of the given SQL in the MySQL dialect.
    /// </summary>
    protected override System.String? BuildPlanStatement(
        System.String sql
        , System.String? backendId)
    {
        // The backend id is not used for MySQL plans; only the SQL and the dialect reach the
        // helper.
        return MySqlSlowStatementSupport.BuildPlanStatement(sql, MySqlDialect);
    }

    /// <summary>
    ///     Builds the statement checking the backend after a cancellation, when the
    ///     backend identity is valid.
    /// </summary>
    protected override System.String? BuildAfterCancelCheckStatement(
        System.String? backendId
        , System.DateTime statementEndedUtc)
    {
        // An id rejected by the helper yields null, so no check statement is run; the
        // null-forgiving operator below rests on this check.
        if (!MySqlSlowStatementSupport.IsBackendId(backendId))
        {
            return null;
        }

        return MySqlSlowStatementSupport.BuildAfterCancelCheckStatement(
            backendId!);
    }

    /// <summary>
    ///     Scrubs a captured statement plan.
    /// </summary>
    protected override System.String? ScrubStatementPlan(System.String? plan)
    {
        return MySqlSlowStatementSupport.ScrubPlan(plan);
    }

    /// <summary>
    ///     Indicates whether the exception chain holds a MySQL error for missing rights.
    /// </summary>
    protected override System.Boolean IsMissingRightException(System.Exception ex)
    {
        // Walks the whole InnerException chain, so a MySQL rights error wrapped in other
        // exceptions is still found; the first match ends the walk.
        for (var inner = ex; inner != null; inner = inner.InnerException)
        {
            if (inner is MySqlException mysql
                && MySqlSlowStatementSupport.IsMissingRight(mysql.Number))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    ///     Reads the MySQL error number out of the exception chain so a server side
    ///     timeout is classified as <see cref="SlowStatementCause.Timeout" /> and an
    ///     interrupted statement as <see cref="SlowStatementCause.Canceled" />.
    /// </summary>
    protected override SlowStatementCause ClassifyStatementFailure(
        System.Exception ex
        , System.String? errorMessage)
    {
        // The first MySqlException in the chain whose number is a server timeout or an
        // interruption decides; per exception, timeout is tested before interruption, and
        // non-MySQL exceptions are skipped.
        for (var inner = ex; inner != null; inner = inner.InnerException)
        {
            if (inner is not MySqlException mysql)
            {
                continue;
            }

            if (MySqlSlowStatementSupport.IsServerTimeout(mysql.Number))
            {
                return SlowStatementCause.Timeout;
            }

            if (MySqlSlowStatementSupport.IsInterrupted(mysql.Number))
            {
                return SlowStatementCause.Canceled;
            }
        }

        // Reached only when no MySQL number in the chain matched either test.
        return base.ClassifyStatementFailure(ex, errorMessage);
    }

    /// <summary>
    ///     Subscribes to the server messages of the connection, sets the session
    ///     time zone and registers whether backslash escapes are disabled.
    /// </summary>
    public override
        System.Boolean
        OnAfterPooledConnectionLogin(
            GlobalState
                owner
            , ExecutionOptions
                executionOptions
            , SqlExecutionStep?
                sqlExecutionStep
            , IConnection
                connection
        )
    {
        // The as cast yields null for any other connection type, in which case no subscription or
        // session setup happens and only the base handling runs.
        var nativeConnection =
            connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep)
                as MySqlConnection;

        if (nativeConnection != null)
        {
            // Paired with the removal in OnBeforeClose.
            nativeConnection.InfoMessage += OnMySqlInfoMessage;

            // The SQL mode read back decides how the backslash escaping
            // for LIKE patterns must be done.
            noBackslashEscapes = ApplySessionSettings(nativeConnection
                , executionOptions.TimeoutSec);
        }

        // The base log-on handling runs after the MySQL-specific setup and its result is returned.
        return base.OnAfterPooledConnectionLogin(
            owner
            , executionOptions
            , sqlExecutionStep
            , connection);
    }

    /// <summary>
    /// Wraps the base log on with one retry when IsConnectionLost recognizes the failure; any other
    /// exception, or a failure of the second attempt, reaches the caller unchanged.
    /// </summary>
    protected override void PooledConnectionLogin(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep? sqlExecutionStep
        , IConnection pooledConnection
        , Credentials credentials)
    {
        try
        {
            base.PooledConnectionLogin(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , pooledConnection
                                     , credentials);
        }
        catch (Exception ex) when (ex is not OperationCanceledException
                                   && IsConnectionLost(ex))
        {
            // The connection broke during the log on; after a brief pause the
            // log on is run once more on a new connection.
            owner.Trace(executionOptions
                          , "The connection to MySQL broke during the log on; it is tried once more: "
                            + ex.Message
                          , "itgenmsr096"
                          , LoggingLevel.Debug
                          , LoggingTags.ExceptionHandlingTags);

            // WaitOne returns after one second at the latest or as soon as the token is canceled;
            // the next line then turns a cancellation into OperationCanceledException instead of
            // retrying.
            executionOptions.CancellationToken.WaitHandle.WaitOne(1_000);
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            try
            {
                // The broken native connection is closed before the second attempt; the
                // null-conditional call skips this when no native connection exists.
                pooledConnection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep)
                                ?.Close();
            }
            catch (Exception closeException) when (closeException is not OperationCanceledException)
            {
                owner.Trace(executionOptions
                              , "The broken MySQL connection could not be closed: "
                                + closeException.Message
                              , "itgenmsr095"
                              , LoggingLevel.Debug
                              , LoggingTags.ExceptionHandlingTags);
            }

            // Second and last attempt; it is not guarded, so its exception reaches the caller.
            base.PooledConnectionLogin(owner
                                     , executionOptions
                                     , sqlExecutionStep
                                     , pooledConnection
                                     , credentials);
        }
    }

    /// <summary>
    ///     Sets the session time zone to UTC and indicates whether the session sql mode
    ///     of the given connection contains <c>NO_BACKSLASH_ESCAPES</c>.
    /// </summary>
    private static System.Boolean ApplySessionSettings(
        MySqlConnection nativeConnection
        , System.Nullable<System.Int32> setupTimeoutSec)
    {
        // The command is created directly on the native connection and disposed when the method
        // ends.
        using var command = nativeConnection.CreateCommand();

        // Two statements in one batch: the set produces no result set, so ExecuteScalar returns
        // the first column of the select, the session sql_mode.
        command.CommandText = "set /* itgenmsr093 */ time_zone = '+00:00'; select @@session.sql_mode";

        // Without a timeout in the options the driver's default command timeout stays in force.
        if (setupTimeoutSec.HasValue)
        {
            command.CommandTimeout = setupTimeoutSec.Value;
        }

        var sqlMode = command.ExecuteScalar() as System.String;

        // Case-insensitive substring search in the comma-separated mode list; for example
        // 'STRICT_TRANS_TABLES,NO_BACKSLASH_ESCAPES' gives true, while a null or non-text result
        // gives false.
        return sqlMode != null && sqlMode.IndexOf("NO_BACKSLASH_ESCAPES", StringComparison.OrdinalIgnoreCase) >= 0;
    }

    /// <inheritdoc />
    protected override System.String? GetEmptyTextAwareIsNullFilter(
        System.String escapedColumnName
        , System.Boolean isNull)
    {
        // Empty text is treated like null: for isNull true a column holding '' matches as well,
        // and for false the value must be non-null with a length above zero. With `c` as the
        // column, true yields (`c` is null or `c` = '').
        return isNull
            ? $"({escapedColumnName} is null or {escapedColumnName} = '')"
            : $"({escapedColumnName} is not null and length({escapedColumnName}) > 0)";
    }

    /// <summary>
    ///     Doubles backslashes in a LIKE filter value whenever the server still
    ///     interprets backslashes as escape characters.
    /// </summary>
    protected override System.Object? EscapeSqlFilterValueForLike(
        GlobalState owner
        , ExecutionOptions executionOptions
        , System.Object? value)
    {
        // Only string values holding at least one backslash can change; other values, including
        // null, are returned as they are.
        if (value is System.String stringValue
            && stringValue.IndexOf('\\') >= 0)
        {
            // Doubling happens when the log on found backslash escapes enabled, or when
            // IsBackslashEscapesActive reports them active despite the stored flag; for example a
            // text of a, one backslash, b becomes a, two backslashes, b.
            if (!noBackslashEscapes
                || IsBackslashEscapesActive(owner, executionOptions))
            {
                return stringValue.Replace("\\", "\\\\");
            }
        }

        return value;
    }

    /// <summary>
    ///     Removes the subscription on the server messages of the connection.
    /// </summary>
    public override void OnBeforeClose(GlobalState owner, ExecutionOptions executionOptions,
                                       SqlExecutionStep? sqlExecutionStep, IConnection connection)
    {
        // The base handling runs before the handler is removed.
        base.OnBeforeClose(owner, executionOptions, sqlExecutionStep, connection);

        if (connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep)
                is MySqlConnection nativeConnection)
        {
            // Removing a handler that was never added is a no-op for .NET events, so this runs
            // even for a connection that was not subscribed.
            nativeConnection.InfoMessage -= OnMySqlInfoMessage;
        }
    }

    /// <summary>
    /// Handler for InfoMessage; the sender is ignored. The event carries no owner or options, so
    /// the provider's ambientState and messageExecutionOptions are used for tracing and
    /// registration.
    /// </summary>
    private void OnMySqlInfoMessage(object? _, MySqlInfoMessageEventArgs? eventArgs)
    {
        // A missing event argument or error list produces nothing.
        if (eventArgs?.errors != null)
        {
            foreach (var serverMessage in eventArgs.errors)
            {
                // Each message is first traced at debug level with the provider Name attached.
                DraritixTrace.WriteLine(ambientState, messageExecutionOptions
                                  , $"MySQL server message with level '{serverMessage.Level}', code '{serverMessage.Code}' and message '{serverMessage.Message}'."
                                  , "itgenmsr090"
                                  , LoggingLevel.Debug
                                  , null
                                  , Name);

                // The server level is kept, the numeric code is stored as text and the message
                // type is Print.
                var registeredMessage =
                    new DatabaseMessage(ambientState, messageExecutionOptions
                                      , DatabaseMessageType.Print
                                      , serverMessage.Level
                                      , serverMessage.Code.ToString()
                                      , serverMessage.Message);

                RegisterDatabaseMessage(ambientState, messageExecutionOptions, registeredMessage);
            }
        }
    }

    /// <summary>
    /// Recurses down the InnerException chain and returns true as soon as any MySqlException number
    /// is in NonFatalErrorNumbers; false once the chain ends without a match.
    /// </summary>
    protected override
        System.Boolean
        ExceptionIndicatesLostApplicationLogOn(
            GlobalState
                owner
            , ExecutionOptions
                executionOptions
            , System.Exception
                ex
        )
    {
        if (ex is MySqlException sqlEx
            && NonFatalErrorNumbers.Contains(sqlEx
                   .Number))
        {
            return true;
        }

        return ex.InnerException != null
               && ExceptionIndicatesLostApplicationLogOn(owner, executionOptions
                      , ex.InnerException);
    }

    /// <summary>
    ///     Indicates whether the given exception means that the connection with the
    ///     MySQL server was lost. See <see cref="ConnectionLostErrorNumbers" />
    ///     for the error numbers considered.
    /// </summary>
    protected internal static System.Boolean IsConnectionLost(System.Exception ex)
    {
        // First pass: any exception in the chain that is a cancellation, a timeout or one of the
        // two usable-connection errors vetoes the result, even when an I/O error sits elsewhere in
        // the chain. For example a MySqlException 3024 wrapping an IOException gives false.
        for (var current = ex; current != null; current = current.InnerException)
        {
            // An exception which was raised by the caller or the driver itself
            // should not be suppressed.
            if (current is OperationCanceledException or TimeoutException)
            {
                return false;
            }

            // An interrupted query (1317) or a server side statement timeout (3024)
            // leaves the connection usable.
            if (current is MySqlException mysqlException
                && mysqlException.Number is 1317
                    or 3024)
            {
                return false;
            }
        }

        // Second pass, reached only without a veto: a socket or I/O error, or a MySQL number
        // listed in ConnectionLostErrorNumbers, anywhere in the chain means the connection was
        // lost.
        for (var current = ex; current != null; current = current.InnerException)
        {
            if (current is IOException or global::System.Net.Sockets.SocketException)
            {
                return true;
            }

            if (current is MySqlException mysqlException
                && ConnectionLostErrorNumbers.Contains(mysqlException.Number))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    ///     Indicates whether the given statement is without doubt a pure read.
    /// </summary>
    /// <remarks>
    ///     The check is used to decide whether an unexpected lost connection may be
    ///     ridden out with a reconnect and a retry. Anything doubtful is considered a
    ///     mutation since a repeated mutation applies a change twice. The check is a
    ///     heuristic on the leading keywords.
    /// </remarks>
    protected internal static System.Boolean IsReadOnlyStatement(
        System.String
            sql)
    {
        // Null is treated as not a pure read.
        if (sql == null)
        {
            return false;
        }

        // firstKeyword is the first word outside comments and quotes; keywordAfterWith is the
        // first data keyword at top level; both stay null until seen.
        System.String? firstKeyword = null;
        System.String? keywordAfterWith = null;
        var hasTrailingStatement = false;
        var parenthesisLevel = 0;

        // Each branch advances index itself, so the loop header has no increment.
        for (var index = 0; index < sql.Length;)
        {
            var character = sql[index];
            // The character '\0' stands for a position past the end, so the lookahead tests below
            // never index outside the text.
            var nextCharacter = index + 1 < sql.Length ? sql[index + 1] : '\0';
            var afterNextCharacter = index + 2 < sql.Length ? sql[index + 2] : '\0';

            if (Char.IsWhiteSpace(character))
            {
                index++;

                continue;
            }

            // Block comments are skipped as a whole; their content never counts as keywords or
            // semicolons.
            if (character == '/' && nextCharacter == '*')
            {
                var commentEnd = sql.IndexOf("*/", index + 2
                                                 , StringComparison.Ordinal);

                // Versioned comments are executed by the server.
                if (commentEnd < 0 || afterNextCharacter == '!'
                    || (afterNextCharacter == 'M' && index + 3 < sql.Length && sql[index + 3] == '!'))
                {
                    // An unterminated block comment also fails the check.
                    return false;
                }

                index = commentEnd + 2;

                continue;
            }

            // '#' always starts a line comment; '--' only when followed by whitespace or a control
            // character, which includes the '\0' used past the end, so a trailing '--' is a
            // comment.
            if (character == '#' || (character == '-' && nextCharacter == '-'
                                                      && (Char.IsWhiteSpace(afterNextCharacter)
                                                          || Char.IsControl(afterNextCharacter))))
            {
                // Without a newline the comment runs to the end of the text.
                var lineEnd = sql.IndexOf('\n', index);

                index = lineEnd < 0
                    ? sql.Length
                    : lineEnd + 1;

                continue;
            }

            // From here a trailing statement invalidates the verification.
            if (hasTrailingStatement)
            {
                // Whitespace and comments after a ';' are still allowed, so 'select 1; -- note'
                // passes, but any other character fails; for example 'select 1; delete from t'
                // returns false at the 'd'.
                return false;
            }

            if (character == '\'' || character == '"' || character == '`')
            {
                // The closing quote is the next same character; a doubled quote such as 'it''s' is
                // read as two adjacent quoted parts, which keeps the scan in step.
                var quoteEnd = sql.IndexOf(character, index + 1);

                if (quoteEnd < 0)
                {
                    // An unclosed quote fails the check.
                    return false;
                }

                var backslashCount = 0;

                // Counts the backslashes directly before the closing quote; the loop stops at the
                // opening quote at the latest, since that character is not a backslash.
                while (sql[quoteEnd - 1 - backslashCount] == '\\')
                {
                    backslashCount++;
                }

                // Since backslashes escape a quoted value by the time the server
                // parses it, an odd amount hides a part of the statement.
                if (character != '`' && backslashCount % 2 == 1)
                {
                    // Backticks are excluded because backslashes do not escape inside identifiers.
                    // For a quoted part made of a, one backslash and the quote, the count is 1 and
                    // the statement is rejected; with two backslashes the quote really closes the
                    // string.
                    return false;
                }

                index = quoteEnd + 1;

                continue;
            }

            if (Char.IsLetterOrDigit(character) || character == '_')
            {
                // '$' may continue a word but not start one; digits start words too, so a leading
                // number becomes firstKeyword and makes the result false.
                var wordStart = index;

                while (index < sql.Length && (Char.IsLetterOrDigit(sql[index]) || sql[index] == '_'
                                                                             || sql[index] == '$'))
                {
                    index++;
                }

                var word = sql.Substring(wordStart, index - wordStart)
                              .ToLowerInvariant();

                // Only the very first word is kept; later words never replace it.
                firstKeyword ??= word;

                switch (word)
                {
                    case "replace":
                    case "select":
                    case "insert":
                    case "update":
                    case "delete":
                        // The first data keyword at top level determines what a
                        // statement starting with 'with' does.
                        if (parenthesisLevel == 0 && keywordAfterWith == null)
                        {
                            // Data keywords inside parentheses, such as a CTE body, are ignored,
                            // so 'with x as (select 1) delete from t' records delete and is
                            // rejected, while 'with x as (select 1) select * from x' records
                            // select.
                            keywordAfterWith = word;
                        }

                        break;
                    case
                        // 'into' and 'analyze' are never considered a pure read.
                        "into":
                    case "analyze":
                        // Ends the scan at once, so 'select ... into outfile' or 'analyze table'
                        // is never accepted, wherever the word appears outside quotes and
                        // comments.
                        return false;
                }

                continue;
            }

            switch (character)
            {
                case '(':
                    parenthesisLevel++;

                    break;
                case ')':
                    // The level only steers keywordAfterWith; unbalanced parentheses do not fail
                    // the check.
                    parenthesisLevel--;

                    break;
                case ';':
                    // The flag is checked at the next significant character, so a single trailing
                    // semicolon alone is still accepted.
                    hasTrailingStatement = true;

                    break;
            }

            index++;
        }

        // Only select, explain, and with followed by a top-level select count as pure reads; every
        // other first word, or a text that is empty or only comments, gives false.
        return firstKeyword switch
        {
            null
                => false,
            "select"
                => true,
            "explain"
                => true,
            "with"
                => keywordAfterWith == "select",
            _
                => false,
        };
    }

    /// <summary>
    ///     After a lost connection only pure reads outside a transaction are run once
    ///     more on a new connection; other statements are reported since it is
    ///     unknown whether a change was applied.
    /// </summary>
    protected override
        System.Boolean
        MustRetryOnException(
            GlobalState
                owner
            , ExecutionOptions
                executionOptions
            , SqlExecutionStep?
                sqlExecutionStep
            , ref
                Connection
                connection
            , System.Exception
                ex
            , System.String
                defaultMessageCode
            , out
                System.Exception
                convertedException
        )
    {
        // A deliberate cancellation is not overruled.
        if (ex is not ValidationException { MessageCode: "itgenmsr094" }
            && !executionOptions.CancellationToken.IsCancellationRequested
            && IsConnectionLost(ex))
        {
            // The NaturalKey of the current context is taken as the statement text; without a
            // context it is null.
            var statement = connection.CurrentContext?.NaturalKey;

            // The broken connection is closed before a new one is opened;
            // problems closing it are ignored.
            try
            {
                // Closed before the decision, so both the retry path and the reporting path leave
                // the broken connection closed.
                GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection)
                    ?.Close();
            }
            catch (Exception closeException) when (closeException is not OperationCanceledException)
            {
                owner.Trace(executionOptions
                              , "The lost MySQL connection could not be closed: "
                                + closeException.Message
                              , "itgenmsr095"
                              , LoggingLevel.Debug
                              , LoggingTags.ExceptionHandlingTags);
            }

            // Inside a transaction no retry happens, whatever the statement; outside one, the
            // catalogReadLabel value is accepted as a read without parsing.
            if (ActiveTransaction == null
                    && (statement == catalogReadLabel || IsReadOnlyStatement(statement)))
            {
                owner.Trace(executionOptions
                              , "The connection to MySQL was lost; the read is run once more on a new connection: "
                                + ex.Message
                              , "itgenmsr096"
                              , LoggingLevel.Debug
                              , LoggingTags.ExceptionHandlingTags);

                // Returning true with the original exception signals a retry to the caller.
                convertedException = ex;
                return true;
            }

            // The converted exception carries the code itgenmsr094, which the first condition of
            // this method excludes, so if it is handed in again it skips this branch.
            convertedException = new ValidationException(owner, executionOptions
                , "itgenmsr094"
                , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_msr094_msg", "The connection to the MySQL server was lost during the statement, so whether a change was applied is unknown.")
                , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_msr094_hint", "Please check the data before running the statement again.")
                , null
                , null
                , ex
                , false
                , null
                , true);

            // No retry; the caller receives convertedException.
            return false;
        }

        // These three validation codes are retried as they are, before the base class decides.
        if (ex is ValidationException { MessageCode: "itgenase299" or "itgenase300" or "itgenase581" })
        {
            convertedException = ex;

            return true;
        }

        return base.MustRetryOnException(owner
                                       , executionOptions
                                       , sqlExecutionStep
                                       , ref connection
                                       , ex
                                       , defaultMessageCode
                                       , out convertedException);
    }

    /// <summary>
    ///     https://dev.mysql.com/doc/workbench/en/wb-current-session-tools.html.
    /// </summary>
    /// <param name="owner">Indicates the owner for tracing, caching and state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="connection">Connection for the action.</param>
    protected override
        UserInformation
        GetClientInfo(
            GlobalState
                owner
            , ExecutionOptions
                executionOptions
            , SqlExecutionStep?
                sqlExecutionStep
            , Connection
                connection
        )
    {
        // Everything up to the fallbacks needs an open native connection; otherwise the session
        // properties keep the values they already have.
        var nativeConnection = connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep);

        if
        (
            nativeConnection != null
            && nativeConnection.State == ConnectionState.Open)
        {
            try
            {
                // The command is created through the provider with the options' timeout and
                // disposed when the try block is left.
                using var queryCommand = CreateCommand(owner, executionOptions, sqlExecutionStep
                                                     , connection, executionOptions.TimeoutSec);

                try
                {
                    // https://dev.mysql.com/doc/workbench/en/wb-current-session-tools.html.
                    queryCommand.CommandText = "select /* itgenmsr026 */ substring_index(user(), '@', -1) host, current_user(), version()";

                    DraritixTrace
                        .WriteLine(owner, executionOptions
                                 , "Execute SQL command: " + queryCommand.CommandText
                                 , "itgenmsr065"
                                 , LoggingLevel.Debug
                        );
                    
                    // The session I/O scope records the read; it is completed once, either as
                    // failed in the catch below or as successful after it.
                    using var sessionIoScope = BeginSessionIO(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , "READ"
                        , queryCommand.CommandText
                        , null
                        , null
                        , "Session environment");

                    // Counts the rows read for the scope: 0 when none came back, otherwise 1,
                    // since only the first row is read.
                    long statementResultRowCount = 0;

                    try
                    {
                        using (var reader = queryCommand.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                statementResultRowCount++;

                                // The host is the part of user() after the last '@'; for example
                                // 'app@localhost' gives 'localhost'.
                                var hostIPAddress   = reader.GetString(0);
                                var mysqlUserName   = reader.GetString(1);
                                var databaseVersion = reader.GetString(2);

                                // A host that is not an IP address, such as 'localhost', fails to
                                // parse, leaves ipAddress null and so clears ClientIpV6Address;
                                // IPv4 addresses are stored in their IPv6-mapped form.
                                global::System.Net.IPAddress.TryParse(hostIPAddress, out var ipAddress);

                                ClientIpV6Address = ipAddress?.MapToIPv6();
                                DbSessionUser     = mysqlUserName;

                                SetDatabaseVersion(owner, executionOptions, databaseVersion);

                                // The marker prefix only appears when the pattern matched, because
                                // Replace returns the text unchanged otherwise; a version starting
                                // with three dot-separated numbers yields just those numbers
                                // without any suffix, and any other version text yields null.
                                var extractVersionNumber = global::System.Text.RegularExpressions.Regex.Replace(
                                    databaseVersion,
                                    "^([0-9]+\\.[0-9]+\\.[0-9]+).*"
                                    , "someprefix$1");

                                if (extractVersionNumber.StartsWith("someprefix"))
                                {
                                    extractVersionNumber = extractVersionNumber.Substring("someprefix".Length);
                                }
                                else
                                {
                                    extractVersionNumber = null;
                                }

                                SetDatabaseVersionNumber(owner, executionOptions, extractVersionNumber);

                                // The tier and pool descriptions are always cleared here.
                                DatabaseServiceTier    = null;
                                DatabasePricingTier    = null;
                                DatabasePoolDescription = null;
                            }
                            else
                            {
                                // No row: every session property this query fills is cleared.
                                ClientIpV6Address = null;
                                DbSessionUser     = null;

                                SetDatabaseVersion(owner, executionOptions, null);
                                SetDatabaseVersionNumber(owner, executionOptions, null);

                                DatabaseServiceTier    = null;
                                DatabasePricingTier    = null;
                                DatabasePoolDescription = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is recorded with its messages and a message code,
                        // itgenmsr066 when none is found, before the exception is rethrown to the
                        // handler below.
                        sessionIoScope.Complete(owner
                                              , executionOptions
                                              , false
                                              , ex.GetAllMessages(owner
                                                                , executionOptions
                                                                , includeTypeName: false)
                                              , ex.GetMessageCode(owner, executionOptions, "itgenmsr066")
                                              , statementResultRowCount);

                        throw;
                    }

                    sessionIoScope.Complete(owner
                                          , executionOptions
                                          , true
                                          , null
                                          , null
                                          , statementResultRowCount);
                }
                catch (Exception)
                {
                    // Since we want to continue with the next statement we need
                    // to cancel the current statement as well. This is
                    // uncommon so the related exception handling is kept less
                    // graceful.
                    try
                    {  
                        // Errors of the cancel are swallowed so that the original exception is the
                        // one rethrown.
                        queryCommand.Cancel();
                    }
                    catch (Exception)
                    {
                    }

                    // Rethrown to the outer handler after the cancel attempt.
                    throw;
                }
            }
            catch (Exception)
            {
                // Every failure of the query ends here and is only traced; the method then
                // continues with the fallbacks.
                DraritixTrace.WriteLine(owner, executionOptions
                                       , "Ignore exception, might not be supported on the connected database version."
                                       , "itgenmsr083"
                                       , LoggingLevel.Debug
                    );
            }
        }
        
        // The user name falls back in order: the session user from the query, then the provider's
        // log-on code, then the device's log-on code with domain when accessible.
        var userName = DbSessionUser;

        if (String.IsNullOrEmpty(userName))
        {
            userName = GetUserLogOnCode(owner, executionOptions);
        }

        if (String.IsNullOrEmpty(userName))
        {
            userName = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
        }

        // The same name is used as the user name and as Id; the language comes from
        // GetUserLanguage.
        return new UserInformation(owner, executionOptions, null, userName, GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection)){ Id = userName };
    }

    /// <summary>
    ///     https://dev.mysql.com/doc/workbench/en/wb-current-session-tools.html.
    /// </summary>
    /// <param name="owner">Indicates the owner for tracing, caching and state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="connection">Connection for the action.</param>
    protected override System.String? GetUserLanguage(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep? sqlExecutionStep
        , Connection connection
    )
    {
        // Always English, whatever the connection or session settings.
        return "en";
    }
}
