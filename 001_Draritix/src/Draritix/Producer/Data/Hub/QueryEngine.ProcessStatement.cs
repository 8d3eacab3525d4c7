/*
 * Runs one script statement inside a script execution session and sends it down one of three
 * paths. A file-include form (the script-directory prefix or a leading "@") reads that file's
 * statements and passes them to ProcessStatements while the current script path is swapped in. A
 * statement that LocalQueryProcessor accepts is handled on the client and reported by its
 * statement type. Anything else is expanded for variables and sent to the connection manager as
 * SQL, then timed, reported and optionally printed as a table. The session, the ref resultSet and
 * the out next-step specification are the state shared with callers and nested runs, and HandleIt
 * may end processing early after a ValidationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;

using App.Explain;

namespace Draritix.Producer.Data.Hub;

internal partial class QueryEngine
{
    /// <summary>
    /// On return, resultSet holds the latest result set from a query that produced one; update-type
    /// statements leave it unchanged. nextStepSpecification is either what a nested run, an
    /// Exit-type local statement or HandleIt supplied, or the default assigned at the end of the
    /// method. fetchMoreRows and executeStatement are not called here; they are passed on to local
    /// statement processing and to nested ProcessStatements calls. isInInteractiveMode only matters
    /// to HandleIt after a validation failure.
    /// </summary>
    private void ProcessStatement(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, string statement, ref ResultSet resultSet, Action<GlobalState, ExecutionOptions, long> fetchMoreRows, Action<GlobalState, ExecutionOptions, IProgressNotifier, string, ParameterList, bool, bool, bool, bool> executeStatement, bool isInInteractiveMode, out ScriptingLanguageNextStepSpecification nextStepSpecification)
    {
        // Starts as null so the null-coalescing assignment at the end can tell whether any branch
        // or nested run already chose a next step.
        nextStepSpecification = null;

        // Regardless of the mode (script or interactive) the statements stated here are executed in script execution session.
        using (ScriptExecutionSessionScope.BeginWhenNoRunBusy(owner, executionOptions, "INTERACTIVE"))
        {
            // Current can be null when no session is active, so every session call below uses the
            // null-conditional operator and is skipped in that case rather than failing.
            ScriptExecutionSession myOwnSession = ScriptExecutionSession.Current;

            // The statement record opened here is closed by exactly one EndStatement or
            // EndStatementFailed call on each path that runs to completion; those calls are
            // skipped on the early returns after HandleIt.
            ScriptStatementExecution sessionStatement = myOwnSession?.BeginStatement(owner, executionOptions);

            // The prefixed form is tested first, and the "@" check excludes it, so a statement
            // never counts as both kinds. A statement with either form is a file include, and
            // everything after the prefix is treated as a path expression.
            bool isInlineScriptStatementInvocation = statement.StartsWith(RUN_SCRIPT_PREFIX_SCRIPT_DIRECTORY);
            bool isInlineRunStatementInvocation = statement.StartsWith("@") && !isInlineScriptStatementInvocation;

            // Both the include path and the SQL path expand scripting expressions through this
            // utility, so it is checked before any branching.
            Utility utility = Utility.GetCurrent(owner, executionOptions);

            if (utility == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendhb281", "Utility not initialized.");
            }

            // File-include branch: resolve the path, read the file, process each of its statements
            // as a nested script, then report and close the session statement.
            if (isInlineScriptStatementInvocation || isInlineRunStatementInvocation)
            {
                // Redefine argument with file name only.
                string scriptFileOrDirectoryExpression;

                if (isInlineScriptStatementInvocation)
                {
                    // The text after the prefix is the raw path expression, which is reported to
                    // the user before variables are expanded.
                    scriptFileOrDirectoryExpression = statement.Substring(RUN_SCRIPT_PREFIX_SCRIPT_DIRECTORY.Length);

                    Guid messageId0 = Guid.NewGuid();
                    GenericUIHelper.ReportMessage(owner, executionOptions, messageId0, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_run_file_script_directory_par1, scriptFileOrDirectoryExpression), null, null, MessageType.Information, "itgendhb171");
                }
                else
                {
                    // The "@" form keeps its path expression relative to the working directory,
                    // because the rebasing below only applies to the prefixed form.
                    scriptFileOrDirectoryExpression = statement.Substring("@".Length);

                    Guid messageId0 = Guid.NewGuid();
                    GenericUIHelper.ReportMessage(owner, executionOptions, messageId0, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_run_file_working_directory_par1, scriptFileOrDirectoryExpression), null, null, MessageType.Information, "itgendhb172");
                }

                // Expands variables and expressions, so the rooted check below and the file read
                // both see the final path rather than the raw text.
                scriptFileOrDirectoryExpression = utility.EvaluateScriptingExpression(owner, executionOptions, scriptFileOrDirectoryExpression);

                if (!FileUtility.IsPathRooted(owner, executionOptions, scriptFileOrDirectoryExpression))
                {
                    // Only the prefixed form is rebased. For example, while running
                    // C:\scripts\main.sql, the expression child.sql becomes C:\scripts\child.sql.
                    // With no current script path, the process working directory is used instead.
                    if (isInlineScriptStatementInvocation)
                    {
                        // Try to base it on current script.
                        // Solves the issue of scripts calling scripts in the same directory with a relative path.
                        string scriptFileDirectory;

                        if (string.IsNullOrEmpty(GetScriptFilePath()))
                        {
                            scriptFileDirectory = Environment.CurrentDirectory;
                        }
                        else
                        {
                            scriptFileDirectory = System.IO.Path.GetDirectoryName(GetScriptFilePath());
                        }

                        scriptFileOrDirectoryExpression = System.IO.Path.Combine(scriptFileDirectory!, scriptFileOrDirectoryExpression);
                    }
                }

                ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
                // Records the resolved path as the last action on the shared connection manager,
                // so it keeps the expanded path rather than the statement text.
                connectionManager.LastUsedGuiAction = scriptFileOrDirectoryExpression;

                // Log, for support.
                myOwnSession?.RegisterLocalStatement(owner, executionOptions, sessionStatement, $"RunScriptFile", statement, scriptFileOrDirectoryExpression);

                // A null result means there is nothing to run: the count becomes 0, the nested
                // processing is skipped, and the processed message and session end still happen.
                IEnumerable<string> subStatements = ReadStatementsFromFile(owner, executionOptions, scriptFileOrDirectoryExpression);

                SendToLogFile(new LogMessageEventArgs(owner, executionOptions, "itgendhb043", MessageType.Information, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb043_user_message_par1, scriptFileOrDirectoryExpression)));

                // The reported count is the number of statements read from the file, taken before
                // any of them run.
                int executedStatements = subStatements?.Count() ?? 0;

                if (subStatements != null)
                {
                    // The current script path is saved so nested relative includes resolve against
                    // the included file's directory while it runs. The finally block then restores
                    // the outer path even when a nested statement throws, so the statements that
                    // follow in the outer file still resolve correctly.
                    string originalScriptFilePath = GetScriptFilePath();

                    SetScriptFilePath(owner, executionOptions, scriptFileOrDirectoryExpression);

                    try
                    {
                        // The nested run may set nextStepSpecification, for example on an exit.
                        // That value is kept, because the null-coalescing assignment at the end of
                        // the method only fills it when it is still null.
                        ProcessStatements(owner, executionOptions, sparseArrayPool, fetchMoreRows, executeStatement, subStatements, scriptFileOrDirectoryExpression, out nextStepSpecification);
                    }
                    finally
                    {
                        SetScriptFilePath(owner, executionOptions, originalScriptFilePath);
                    }
                }

                GenericUIHelper.ReportMessage(owner, executionOptions, null, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_processed_stmts_par2, executedStatements, scriptFileOrDirectoryExpression), null, null, MessageType.Information, "itgendhb015");

                // The session statement is closed with no result set and the count of statements
                // read as its affected-row figure.
                myOwnSession?.EndStatement(owner, executionOptions, sessionStatement, null, executedStatements);

                LogStatementMeasurements(owner, executionOptions, sessionStatement);
            }
            else
            {
                // Client-side branch: the local processor decides whether the statement is one of
                // its own commands; if it is not, the statement is treated as SQL in the else
                // block further down.
                ScriptingLanguageNextStepSpecification localStatementProcessingResult = null;

                bool isLocalStatement;

                try
                {
                    // The current resultSet is passed in as context. The original statement text
                    // fills several argument positions, and the out parameter reports the
                    // statement type, the error flag and the requested next step.
                    isLocalStatement = LocalQueryProcessor.Current.ProcessClientSideStatement(owner, executionOptions, null, statement, null, resultSet, scriptingFieldDisplayDefaults, fetchMoreRows, executeStatement, statement, statement, null, false, false, false, false, out localStatementProcessingResult);
                }
                catch (ValidationException ex)
                {
                    // A validation failure is reported with the statement as context, then logged
                    // as an unexpected error without being rethrown.
                    ReportErrorContext(owner, executionOptions, null, null, statement);

                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true, null, LoggingLevel.Error, null);

                    // Marking the statement as local with type Error and the error flag set makes
                    // it go through the same reporting, logging and failed session ending as other
                    // local statements, unless HandleIt ends processing here.
                    isLocalStatement = true;

                    localStatementProcessingResult = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, true, ScriptingLanguageStatementType.Error);

                    // When HandleIt returns true, it has set nextStepSpecification and processing
                    // stops at once. The using scope still disposes the session scope on this
                    // return, but the session statement is not ended.
                    if (HandleIt(owner, executionOptions, localStatementProcessingResult, isInInteractiveMode, out nextStepSpecification))
                    {
                        return;
                    }
                }

                if (isLocalStatement)
                {
                    string translationId0;
                    string translationId1;
                    bool isSecret;

                    // Each case picks a message id (the first one when ErrorOccurred is true, the
                    // second otherwise) and the translated text to show. Because the test is ==
                    // true, a null error flag counts as success. Types without their own case fall
                    // to the default pair with the generic processed-locally text.
                    switch (localStatementProcessingResult.LastStatementType)
                    {
                        case ScriptingLanguageStatementType.ColumnSpecification:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb131" : "itgendhb093";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_column_specification_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.ConfigureLicense:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb132" : "itgendhb094";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_configure_license_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.CreateDirectory:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb133" : "itgendhb095";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_create_directory_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.DataCache:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb134" : "itgendhb096";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_data_cache_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.DefineVariable:

                            // This is a case-insensitive substring test on the whole statement.
                            // Any define whose text contains pwd, password, secret or key is
                            // treated as sensitive, so "define monkey = 1" is anonymized as well.
                            // Sensitive defines use their own message id pair, and their text is
                            // replaced in the log file and trace below.
                            isSecret = statement.IndexOf("pwd", StringComparison.OrdinalIgnoreCase) != -1 || statement.IndexOf("password", StringComparison.OrdinalIgnoreCase) != -1 || statement.IndexOf("secret", StringComparison.OrdinalIgnoreCase) != -1 || statement.IndexOf("key", StringComparison.OrdinalIgnoreCase) != -1;

                            if (isSecret)
                            {
                                translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb186" : "itgendhb187";
                            }
                            else
                            {
                                translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb135" : "itgendhb097";
                            }

                            translationId1 = DataContext.Current.Translations.fenladex_executed_define_variable_statement_dot;
                            break;
                        case ScriptingLanguageStatementType.DeleteFiles:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb136" : "itgendhb098";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_delete_files_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.Diagnostics:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb137" : "itgendhb099";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_diagnostics_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.DiscoverDatabases:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb138" : "itgendhb100";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_discover_databases_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.ExecuteLastSql:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb142" : "itgendhb104";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_execute_last_sql_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.Exit:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb143" : "itgendhb105";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_exit_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.ExitUnhandled:
                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb144" : "itgendhb128";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_exit_unhandled_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.ExportDocuments:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb145" : "itgendhb106";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_export_documents_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.ExportResults:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb146" : "itgendhb107";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_export_results_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.LoadLicense:
                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb149" : "itgendhb110";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_load_license_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.LogOn:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb151" : "itgendhb112";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_log_on_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.MoveFiles:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb153" : "itgendhb114";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_move_files_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.None:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb154" : "itgendhb115";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_none_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.Error:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb155" : "itgendhb129";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_error_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.OnError:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb156" : "itgendhb116";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_on_error_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.OnErrorContinue:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb230" : "itgendhb231";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_on_error_continue_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.OnErrorDefault:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb157" : "itgendhb117";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_on_error_continue_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.OnErrorIgnore:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb174" : "itgendhb175";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_on_error_ignore_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.OnErrorExit:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb158" : "itgendhb118";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_on_error_exit_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.OpenFile:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb159" : "itgendhb119";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_open_file_statement_dot;
                            isSecret = false;
                            break;
                        case ScriptingLanguageStatementType.OpenUrl:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb160" : "itgendhb120";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_open_url_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.RunOsCommand:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb213" : "itgendhb214";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_host_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.Preferences:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb162" : "itgendhb121";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_preferences_statement;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.Remark:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb163" : "itgendhb122";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_remark_statement;
                            isSecret = false;
                            break;
                        case ScriptingLanguageStatementType.ShowMessage:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb165" : "itgendhb124";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_show_message_statement;
                            isSecret = false;
                            break;
                        case ScriptingLanguageStatementType.UndefineVariable:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb167" : "itgendhb126";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_undefine_variable_statement_dot;
                            isSecret = false;
                            break;

                        case ScriptingLanguageStatementType.Wait:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb168" : "itgendhb127";
                            translationId1 = DataContext.Current.Translations.fenladex_executed_local_wait_statement;
                            isSecret = false;
                            break;

                        default:

                            translationId0 = localStatementProcessingResult.ErrorOccurred == true ? "itgendhb169" : "itgendhb016";
                            translationId1 = DataContext.Current.Translations.fenladex_processed_local_statement_dot;
                            isSecret = false;
                            break;
                    }

                    // ShowMessage and Remark statements get no executed message in the UI, but the
                    // log file, trace and session steps below still run for them.
                    if (localStatementProcessingResult.LastStatementType != ScriptingLanguageStatementType.ShowMessage && localStatementProcessingResult.LastStatementType != ScriptingLanguageStatementType.Remark)
                    {
                        GenericUIHelper.ReportMessage(owner, executionOptions, null, translationId1, null, null, MessageType.Information, translationId0);
                    }

                    string statementForLog;

                    // Only DefineVariable can set isSecret, so every other local statement is
                    // logged verbatim.
                    if (isSecret)
                    {
                        statementForLog = DataContext.Current.Translations.fenladex_anonymized_due_to_possible_sensitive;
                    }
                    else
                    {
                        statementForLog = statement;
                    }

                    // The log entry reuses the message id chosen in the switch, so log lines and
                    // UI messages share the same id.
                    SendToLogFile(new LogMessageEventArgs(owner, executionOptions, translationId0, MessageType.Information, statementForLog));

                    DraritixTrace.WriteLine(owner, executionOptions, $"Executed local {localStatementProcessingResult.LastStatementType} statement: {statementForLog}", "itgendhb271", LoggingLevel.Debug);

                    myOwnSession?.RegisterLocalStatement(owner, executionOptions, sessionStatement, localStatementProcessingResult.LastStatementType, statement, statement);

                    // The current on-error mode is recorded after the statement runs, so an
                    // on-error statement registers the mode it has just set.
                    myOwnSession?.RegisterOnErrorMode(sessionStatement, GetOnErrorMode());

                    // Any statement with the error flag set, including the Error type built after
                    // a validation failure, ends the session statement as failed.
                    if (localStatementProcessingResult.ErrorOccurred == true)
                    {
                        myOwnSession?.EndStatementFailed(owner, executionOptions, sessionStatement, null);
                    }
                    else
                    {
                        myOwnSession?.EndStatement(owner, executionOptions, sessionStatement, null, null);
                    }

                    LogStatementMeasurements(owner, executionOptions, sessionStatement);

                    // Only an Exit next step is passed back to the caller. Other results from
                    // local processing are dropped, and the method ends with the default
                    // specification.
                    if (localStatementProcessingResult.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Exit)
                    {
                        // Unhandled ERROR statement, with error flag supplied.
                        nextStepSpecification = localStatementProcessingResult;

                        return;
                    }
                }
                else
                {
                    try
                    {
                        // The unexpanded text is kept so the session can register both the
                        // original and the expanded form of the SQL.
                        string originalSqlStatement = statement;

                        // The SQL sent to the back end is the expanded text. From here on,
                        // statement refers to it, including in the error context reported on a
                        // validation failure.
                        statement = utility.EvaluateScriptingExpression(owner, executionOptions, statement);

                        if (!String.IsNullOrEmpty(statement))
                        {
                            string sep;

                            // The separator is a space when the expanded SQL already spans lines
                            // and a newline otherwise, and it is passed as the first format
                            // argument of the log message.
                            if (statement.Contains('\r') || statement.Contains('\n'))
                            {
                                sep = " ";
                            }
                            else
                            {
                                sep = Environment.NewLine;
                            }

                            SendToLogFile(new LogMessageEventArgs(owner, executionOptions, "itgendhb044", MessageType.Information, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb044_user_message_par2, sep, statement)));
                        }

                        myOwnSession?.RegisterSqlStatement(owner, executionOptions, sessionStatement, originalSqlStatement, statement);

                        myOwnSession?.RegisterOnErrorMode(sessionStatement, GetOnErrorMode());

                        // affected and dataToView stay null on any path that does not set them,
                        // and they are what EndStatement receives further down.
                        long? affected = null;

                        ResultSet dataToView = null;
                        ResultSetBuffer resultBuffer = null;
                        DateTime utcStatementStart = DateTime.UtcNow;

                        // These classifiers decide between the row-count path, which covers
                        // insert, update, delete, set and use, and the table-result path below.
                        bool isInsertStatement = SqlUtility.IsInsertStatement(statement);
                        bool isUpdateStatement = SqlUtility.IsUpdateStatement(statement);
                        bool isDeleteStatement = SqlUtility.IsDeleteStatement(statement);
                        bool isSetStatement = SqlUtility.IsSetStatement(statement);
                        bool isUseStatement = SqlUtility.IsUseStatement(statement);

                        bool isSelect;

                        if (isInsertStatement || isUpdateStatement || isDeleteStatement || isSetStatement || isUseStatement)
                        {
                            long? recordsAffected = null;

                            string connectionId = null;

                            // The step and progress reporter may be null. With no step, the
                            // overloads without a step argument are used, and the progress calls
                            // are skipped.
                            SqlExecutionStep executionStep = BeginStatementStep(owner, executionOptions, statement);

                            StatementProgressReporter progress = StatementProgressReporter.CreateReporter(owner, executionOptions, executionStep, statement, StatementProgressReporter.ResolveInterval(progressIntervalSecondsRequested));

                            TimeSpan ts;

                            try
                            {
                                ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
                                ParameterList parameters = null;

                                if (executionStep == null)
                                {
                                    // Both calls pass a null parameter list and a null connection
                                    // id, so the statement runs unparameterized on whatever
                                    // connection the manager resolves by default.
                                    recordsAffected = connectionManager.PassthroughSqlAction(owner, executionOptions, statement, parameters, connectionId, null);
                                }
                                else
                                {
                                    recordsAffected = connectionManager.PassthroughSqlAction(owner, executionOptions, executionStep, statement, parameters, connectionId, null);
                                }
                            }
                            finally
                            {
                                // The finally block measures elapsed time and finishes progress
                                // and step statistics even when the action throws. On a throw,
                                // recordsAffected is still null when these run.
                                ts = DateTime.UtcNow - utcStatementStart;

                                progress?.Finish(recordsAffected);

                                WriteStepStatistics(owner, executionOptions, executionStep, recordsAffected);
                            }

                            // This is a lifted comparison, so a null count is false here and goes
                            // to the else branch. A negative count such as -1 is shown as unknown
                            // rows affected with the elapsed time, and affected stays null.
                            if (recordsAffected < 0)
                            {
                                affected = null;

                                GenericUIHelper.ReportMessage(owner, executionOptions, null, StringifyFormat.FormatSafe("{0} ({1:N0} ms).", DataContext.Current.Translations.fenladex_unknown_rows_affected, ts.TotalMilliseconds), null, null, MessageType.Information, "itgendhb024");
                            }
                            else
                            {
                                affected = recordsAffected;

                                string translationId0;

                                string translationAffected;

                                // Use is tested before set, insert, delete and update, so a
                                // statement that more than one classifier matches is reported as
                                // the first match in this order.
                                if (isUseStatement)
                                {
                                    translationId0 = "itgendhb018";
                                    translationAffected = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_use_statement_dot_par1, recordsAffected);
                                }
                                else if (isSetStatement)
                                {
                                    translationId0 = "itgendhb087";
                                    translationAffected = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_set_statement_dot_par1, recordsAffected);
                                }
                                else if (isInsertStatement)
                                {
                                    translationId0 = "itgendhb088";
                                    translationAffected = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_insert_statement_dot_par1, recordsAffected);
                                }
                                else if (isDeleteStatement)
                                {
                                    translationId0 = "itgendhb089";
                                    translationAffected = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_delete_statement_dot_par1, recordsAffected);
                                }
                                else if (isUpdateStatement)
                                {
                                    translationId0 = "itgendhb090";
                                    translationAffected = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_update_statement_dot_par1, recordsAffected);
                                }
                                else
                                {
                                    translationId0 = "itgendhb091";
                                    translationAffected = StringifyFormat.FormatSafe("{0:N0} {1}", recordsAffected, DataContext.Current.Translations.fenladex_rows_affected);
                                }

                                // The milliseconds are formatted with N0, so 1234.6 ms appears as
                                // 1,235 ms under a culture that uses comma grouping.
                                GenericUIHelper.ReportMessage(owner, executionOptions, null, $"{translationAffected} ({ts.TotalMilliseconds:N0} ms).", null, null, MessageType.Information, translationId0);
                            }
                        }
                        else
                        {
                            bool isPlSqlStatement = SqlUtility.IsPlSqlStatement(statement);
                            isSelect = SqlUtility.IsSelectStatement(statement);

                            // Text that is neither PL/SQL nor a select is still sent to the back
                            // end unchanged. Only the trace line and the message chosen below
                            // differ.
                            bool isUnknownStatement = !isPlSqlStatement && !isSelect;

                            if (isUnknownStatement)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, "Unknown type of SQL statement, just hand it over to back end.", "itgendhb272", LoggingLevel.Debug);
                            }

                            SqlExecutionStep executionStep = BeginStatementStep(owner, executionOptions, statement);

                            StatementProgressReporter progress = StatementProgressReporter.CreateReporter(owner, executionOptions, executionStep, statement, StatementProgressReporter.ResolveInterval(progressIntervalSecondsRequested));

                            long? dataRowsCount;
                            string scriptingLanguageStatementType;
                            string messageText;
                            TimeSpan ts;

                            try
                            {
                                ParameterList parameters = null;

                                ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                                ToggleState resultTableType = resultTableSettings.GetTableFormat();

                                // The full table is fetched unless three conditions all hold:
                                // table format is On, the statement is a select (not PL/SQL), and
                                // results are printed. In that case, rows are streamed into a
                                // ResultSetBuffer that applies the row, byte and cell-width limits
                                // for the format.
                                if (!(resultTableType == ToggleState.On && isSelect) || isPlSqlStatement || !GetPrintResults())
                                {
                                    if (executionStep == null)
                                    {
                                        resultSet = connectionManager.PassthroughSqlActionTable(owner, executionOptions, statement, parameters, null, null);
                                    }
                                    else
                                    {
                                        resultSet = connectionManager.PassthroughSqlActionTable(owner, executionOptions, executionStep, statement, parameters, null, null);
                                    }
                                }
                                else
                                {
                                    YieldedResultSet yieldedResultSet = executionStep == null ? connectionManager.PassthroughSqlActionTableYield(owner, executionOptions, statement, parameters, null, null) : connectionManager.PassthroughSqlActionTableYield(owner, executionOptions, executionStep, statement, parameters, null, null);

                                    if (yieldedResultSet == null)
                                    {
                                        resultSet = null;
                                    }
                                    else
                                    {
                                        // The limits come from the table settings for the current
                                        // format. The next-to-last argument is 0 when the maximum
                                        // row count is 0, and the final true marks the buffer as
                                        // streaming, unlike the one built for printing below.
                                        resultBuffer = new ResultSetBuffer(owner, executionOptions, yieldedResultSet.Fields, resultTableType, resultTableSettings.GetMaxRows(resultTableType), resultTableSettings.GetMaxBytes(resultTableType), resultTableSettings.GetMaxCellWidth(resultTableType), resultTableSettings.GetMaxRows(resultTableType) == 0 ? 0 : 100000, true);

                                        // Each yielded chunk's rows are flattened into one
                                        // sequence that observes the cancellation token, so
                                        // cancelling stops the buffer fill.
                                        resultBuffer.AddRows(yieldedResultSet.Data.SelectMany(x => x.Data.ToEnumerable(executionOptions.CancellationToken)));

                                        // The new result set holds only the rows the buffer kept,
                                        // or an empty list when it has none, and is tagged as a
                                        // yielded result so the row-count logic below uses its
                                        // data count.
                                        resultSet = new ResultSet(owner, executionOptions, connectionManager, "itgendhb323", QueryTreeType.YieldedResultSet, yieldedResultSet.Fields, resultBuffer.SparseArrays ?? new List<ISparseArray>(), yieldedResultSet.AuditInformation);
                                    }
                                }

                                // This is assigned only after the fetch succeeds, so on a throw
                                // the finally block below sees a null dataToView and reports a
                                // null row count unless a buffer exists.
                                dataToView = resultSet;
                            }
                            finally
                            {
                                ts = DateTime.UtcNow - utcStatementStart;

                                progress?.Finish(resultBuffer == null ? (long?)dataToView?.Data?.Count : resultBuffer.RowCount);

                                WriteStepStatistics(owner, executionOptions, executionStep, resultBuffer == null ? (long?)dataToView?.Data?.Count : resultBuffer.RowCount);
                            }

                            // The row count comes from the first source that applies: the buffer's
                            // count, 0 when there is no data, the data count for untagged or
                            // yielded results, and otherwise the audit row count, which may be
                            // null. For example, a full fetch with 250 rows whose audit count is
                            // 10,000 reports 10,000.
                            if (resultBuffer != null)
                            {
                                dataRowsCount = resultBuffer.RowCount;
                            }
                            else if (resultSet?.Data == null)
                            {
                                dataRowsCount = 0;
                            }
                            else if (resultSet.OriginatingQueryTreeType == null || resultSet.OriginatingQueryTreeType == QueryTreeType.YieldedResultSet)
                            {
                                dataRowsCount = resultSet.Data.Count;
                            }
                            else
                            {
                                dataRowsCount = resultSet.AuditInformation?.RowCount;
                            }

                            affected = dataRowsCount;

                            // A result tagged as Psql is reported as PL/SQL even when the text
                            // classifiers matched nothing. A null count switches each message to
                            // its own no-rows text, except for select, which formats the count
                            // directly.
                            if (resultSet != null && resultSet.OriginatingQueryTreeType == QueryTreeType.Psql)
                            {
                                scriptingLanguageStatementType = "itgendhb277";
                                messageText = dataRowsCount == null ? DataContext.Current.Translations.fenladex_dhb277_no_rows_msg : StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_plsql_statement_dot_par1, dataRowsCount);
                            }
                            else if (isUnknownStatement)
                            {
                                scriptingLanguageStatementType = "itgendhb017";
                                messageText = dataRowsCount == null ? DataContext.Current.Translations.fenladex_dhb017_no_rows_msg : StringifyFormat.FormatSafe("{0:N0} {1}", dataRowsCount, DataContext.Current.Translations.fenladex_rows_affected);
                            }
                            else if (isPlSqlStatement)
                            {
                                scriptingLanguageStatementType = "itgendhb086";
                                messageText = dataRowsCount == null ? DataContext.Current.Translations.fenladex_dhb086_no_rows_msg : StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_plsql_statement_dot_par1, dataRowsCount);
                            }
                            else
                            {
                                scriptingLanguageStatementType = "itgendhb085";
                                messageText = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_executed_select_statement_dot_par1, dataRowsCount);
                            }

                            GenericUIHelper.ReportMessage(owner, executionOptions, null, $"{messageText} ({ts.TotalMilliseconds:N0} ms).", null, null, MessageType.Information, scriptingLanguageStatementType);

                            if (resultSet?.AuditInformation != null)
                            {
                                ResultSetAuditInformation auditInformation = resultSet.AuditInformation;

                                int sqlExecutionStepCount = auditInformation.GetNumberOfSqlExecutionStepsInTree(owner, executionOptions);

                                // The audit lines are collected in a dictionary sorted by message
                                // id, so they go to the log file in key order. With the optional
                                // parameter line, the order is 053, 058, 064.
                                SortedDictionary<string, string> auditMessages = new SortedDictionary<string, string>()
                                {
                                    { "itgendhb064", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb064_user_message_par1, sqlExecutionStepCount) },
                                    { "itgendhb053", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb053_user_message_par1, auditInformation.FillCpuTimeMs) }
                                };

                                if (!string.IsNullOrEmpty(auditInformation.ParameterValues))
                                {
                                    auditMessages.Add("itgendhb058", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb058_user_message_par1, auditInformation.ParameterValues));
                                }

                                foreach (KeyValuePair<string, string> auditMessage in auditMessages)
                                {
                                    SendToLogFile(new LogMessageEventArgs(owner, executionOptions, auditMessage.Key, MessageType.Information, auditMessage.Value));
                                }
                            }
                        }

                        // The session statement ends with the viewed result set (null on the
                        // update-type path) and the affected count chosen above, then its
                        // measurements are logged.
                        myOwnSession?.EndStatement(owner, executionOptions, sessionStatement, dataToView, affected);

                        LogStatementMeasurements(owner, executionOptions, sessionStatement);

                        // Statements done for delivery do not have to be printed to screen.
                        if (GetPrintResults() && resultSet?.AuditInformation?.Show != true && resultSet?.OriginatingQueryTreeType != QueryTreeType.Psql)
                        {
                            StringBuilder sb = new StringBuilder();

                            ToggleState t = resultTableSettings.GetTableFormat();

                            if (t == ToggleState.Off)
                            {
                                sb.AppendLine();
                            }

                            // When the explain formatter returns text for this statement and
                            // result, that text replaces the table.
                            string mightBeFileText = ExplainFormatter.FormatExplain(owner, executionOptions, statement, resultSet, t);

                            if (mightBeFileText != null)
                            {
                                sb.Append(mightBeFileText);
                            }
                            else if (resultSet != null)
                            {
                                // The streaming buffer is reused when there is one. Otherwise, a
                                // non-streaming buffer with the same limits is filled here from
                                // the result set's rows, or from an empty list when its data is
                                // null.
                                ResultSetBuffer usedSettings = resultBuffer ?? new ResultSetBuffer(owner, executionOptions, resultSet.Fields, t, resultTableSettings.GetMaxRows(t), resultTableSettings.GetMaxBytes(t), resultTableSettings.GetMaxCellWidth(t), 0, false);

                                if (resultBuffer == null)
                                {
                                    usedSettings.AddRows(resultSet.Data ?? new List<ISparseArray>());
                                }

                                List<string> rawHeaderNames = new List<string>(resultSet.Fields.Count);

                                foreach (DatabaseColumn fieldSpecification in resultSet.Fields)
                                {
                                    // Each header is the translated, expanded "{name}" label. When
                                    // the translation returns null, the raw field name is used
                                    // instead.
                                    rawHeaderNames.Add(Helpers.Translations.GetTranslation(owner, executionOptions, DataUtility.ExpandHeaderLabel(owner, executionOptions, "{name}", scriptingFieldDisplayDefaults, fieldSpecification)) ?? fieldSpecification.Name);
                                }

                                sb.Append(TableFormatter.FormatTable(usedSettings, t, rawHeaderNames));
                            }
                            else
                            {
                                sb.AppendLine("No data.");
                            }

                            // The console color is saved and restored in a finally block, so an
                            // exception while writing does not leave the console gray.
                            ConsoleColor co = Console.ForegroundColor;

                            try
                            {
                                ConsoleUtility.SetForegroundColor(owner, executionOptions, ConsoleColor.Gray);

                                // In Off mode, the text already starts with a blank line and
                                // WriteLine adds a trailing newline; other modes are written as
                                // they are.
                                if (t == ToggleState.Off)
                                {
                                    Console.WriteLine(sb);
                                }
                                else
                                {
                                    Console.Write(sb);
                                }
                            }
                            finally
                            {
                                ConsoleUtility.RestoreForegroundColor(owner, executionOptions, co);
                            }

                            // The same text that was printed is written to the results log,
                            // including the leading blank line in Off mode.
                            SendResultsToLogFile(owner, executionOptions, sb.ToString());
                        }
                    }
                    catch (ValidationException ex)
                    {
                        ReportErrorContext(owner, executionOptions, null, null, statement);

                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true, null, LoggingLevel.Error, null);

                        // This mirrors the client-side validation failure but tags the statement
                        // as type None. HandleIt decides whether to stop, and otherwise the method
                        // falls through to the default next step.
                        localStatementProcessingResult = new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, true, ScriptingLanguageStatementType.None);

                        if (HandleIt(owner, executionOptions, localStatementProcessingResult, isInInteractiveMode, out nextStepSpecification))
                        {
                            return;
                        }
                    }
                }
            }
        }

        // This applies when no branch chose a next step: the default is an Unspecified step with
        // no error and type None, so callers always receive a non-null specification on normal
        // completion.
        nextStepSpecification ??= new ScriptingLanguageNextStepSpecification(ScriptingLanguageNextStep.Unspecified, null, false, ScriptingLanguageStatementType.None);
    }
}
