/*
 * Holds the query engine's state for logging, the script path, debugging, step statistics and
 * progress, and provides helpers used while a script runs. Usage assembles the command-line help
 * text and hands it to the UI helper. DbmsOutputWritten buffers server output per channel and
 * reports it as one message each time a line ends. BeginStatementStep and WriteStepStatistics
 * bracket a statement: the first picks the step tracer or else a progress root step, and the
 * second records it only when the tracer exists. The debug options and the usage check fill fields
 * and answer questions from the command-line arguments.
 */
using System;
using System.IO;
using System.Text;
using App.Explain;
using Draritix.Data;

namespace Draritix.Producer.Data.Hub
{
    internal partial class QueryEngine
    {
        private int logMessageCount;
        private StreamWriter logStreamWriter;
        private string scriptFilePath;
        private bool LogVerbose;
        private bool printResultsAlthoughHeadless;
        private bool? printResultsRequested;
        private int? progressIntervalSecondsRequested;
        private string debugOption;
        private string debugJournalPath;
        private string debugPostMortemPath;
        private string debugOutput;
        private string debugCompare;
        private DataHubDebugger debugger;
        private DataHubStepStatistics stepStatistics;
        private bool enterMultipleLineHintGiven;
        /// <summary>
        /// Two-character marker that opens an interpreter line at the top of a script.
        /// </summary>
        private const string INTERPRETER_LINE_PREFIX = "#!";
        /// <summary>
        /// The Unicode byte order mark as a one-character string.
        /// </summary>
        private const string BYTE_ORDER_MARK = "\uFEFF";
        private const string RUN_SCRIPT_PREFIX_WORKING_DIRECTORY = "@";
        /// <summary>
        /// Because this value begins with the working-directory prefix "@", a test for "@" alone
        /// also matches it.
        /// </summary>
        private const string RUN_SCRIPT_PREFIX_SCRIPT_DIRECTORY = "@@";
        private const string LOG_CHANNEL_STANDARD_OUTPUT = "STDOUT";

        /// <summary>
        /// Builds the help text as one line per option: the switch with its short and long forms in
        /// brackets, then its description, with "value : " before the description of options that
        /// take a value. Translated texts come from the current data context. The new options use
        /// Untranslated with an English default and a key. The text is shown once at the end under
        /// message id itgendhb021, not line by line.
        /// </summary>
        private void Usage(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            // 1024 is only the starting capacity; the builder grows past it as the lines are
            // appended.
            StringBuilder output = new StringBuilder(1024);

            output.Append(Basics.CommandLineUsage.ProgramFileName);
            output.Append(" /[");
            output.Append("?");
            output.Append("|");
            output.Append("help");
            output.Append("] : ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_help);

            output.Append("/[");
            output.Append("u");
            output.Append("|");
            output.Append("user");
            output.Append("][@ALIAS]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_user);

            output.Append("/[");
            output.Append("e");
            output.Append("|");
            output.Append("encryptedpassword");
            output.Append("][@ALIAS]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_encrypted_password);

            output.Append("/[");
            output.Append("p");
            output.Append("|");
            output.Append("password");
            output.Append("][@ALIAS]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_password);

            output.Append("/[");
            output.Append("d");
            output.Append("|");
            output.Append("database");
            output.Append("]: ");
            // FormatSafe fills the translation's placeholders with "c" and "connection", so the
            // help names those options without hard-coding them into the translated text.
            output.AppendLine(Basics.StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_data_hub_usage_database, "c", "connection"));

            output.Append("/[");
            output.Append("f");
            output.Append("|");
            output.Append("file");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_file);

            output.Append("/[");
            // This option's name, aliases and description come from the shared option definition
            // rather than literals, so the help stays in step with what the parser accepts. Every
            // alias is followed by "|" and the name comes last, so aliases "s" and "x" with name
            // "sql" print "/[s|x|sql]: ".
            var textOption = Basics.CommandLineOption.GetStatement(owner, executionOptions);
            foreach (var alias in textOption.Aliases)
            {
                output.Append(alias);
                output.Append("|");
            }
            output.Append(textOption.Name);
            output.Append("]: ");
            // The value name is printed only for an option that takes a value; a plain switch goes
            // straight from the brackets to its description.
            if (textOption.HasValue)
            {
                output.Append(textOption.ValueName);
                output.Append(" : ");
            }
            output.AppendLine(textOption.Description);

            var agentOption = Basics.CommandLineOption.GetAgent(owner, executionOptions);
            // The agent option is printed without brackets or aliases, as "/name: description".
            output.Append("/" + agentOption.Name + ": ");
            output.AppendLine(agentOption.Description);

            output.Append("/[");
            output.Append("l");
            output.Append("|");
            output.Append("logfile");
            output.Append("]: ");
            // The log-file help names the "logoverwrite" switch through the placeholder, matching
            // the separate entry printed further down.
            output.AppendLine(Basics.StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_data_hub_usage_log_file, "logoverwrite"));

            output.Append("/[");
            output.Append("silent");
            output.Append("|");
            output.Append("quiet");
            output.Append("]: ");
            output.Append("value : ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_silent",
                "Whether to print only the results, the errors and the warnings, as for a script or an AI agent. Valid values: true or false; without a value true. Errors and warnings go to the standard error. The log file and the trace still receive every message. Default is false."));

            output.Append("/");
            output.Append("tableformat");
            output.Append(": ");
            output.Append("value : ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_table_format",
                "Layout of the printed results. Valid values: box, a table with the column names and data types on top, and compact, a Markdown table with the data type in each header. Default is compact when an AI agent reads the output, and box otherwise."));

            output.Append("/");
            output.Append("maxrows");
            output.Append(": ");
            output.Append("value : ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_max_rows",
                "Largest number of rows printed in full; a larger result shows its first and last 20 rows. 0 or -1 prints every row. Default is 40 at a terminal, 1000 for an AI agent, and every row otherwise."));

            output.Append("/");
            output.Append("maxbytes");
            output.Append(": ");
            output.Append("value : ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_max_bytes",
                "Largest number of bytes printed in full in the compact layout. 0 or -1 for no limit. Default is 10000."));

            output.Append("/");
            output.Append("progress");
            output.Append(": ");
            output.Append("value : ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_progress",
                "Seconds between two progress lines on the standard error while a statement runs, with the calls, the files read and the rows read, processed and returned so far. 0 prints none. Default is 5 in agent mode and 0 otherwise."));

            output.Append("/");
            output.Append("no-agent");
            output.Append(": ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_no_agent",
                "Switch agent mode off, so the output is the one for a person also within the context of an AI agent; -no-agent and --no-agent are accepted as well. The environment variable DRARITIX_AGENT_MODE with 0 or 1 switches it off or on."));

            output.Append("/");
            output.Append("maxcellwidth");
            output.Append(": ");
            output.Append("value : ");
            output.AppendLine(Basics.TranslationsManual.Untranslated(
                owner, executionOptions, "fenladex_hub_opt_max_cell_width",
                "Largest number of characters printed per value. 0 or -1 for no limit. Default is 50 in the box layout and 500 in the compact layout."));

            output.Append("/[");
            output.Append("verbose");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_verbose);

            output.Append("/[");
            output.Append("lo");
            output.Append("|");
            output.Append("logoverwrite");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_log_overwrite);

            output.Append("/[");
            output.Append("i");
            output.Append("|");
            output.Append("interactive");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_interactive);

            output.Append("/[");
            // Same layout as the statement option above: aliases, then the name, then the value
            // name only when HasValue is true.
            var resultsOption = Basics.CommandLineOption.GetResults(owner, executionOptions);
            foreach (var alias in resultsOption.Aliases)
            {
                output.Append(alias);
                output.Append("|");
            }
            output.Append(resultsOption.Name);
            output.Append("]: ");
            if (resultsOption.HasValue)
            {
                output.Append(resultsOption.ValueName);
                output.Append(" : ");
            }
            output.AppendLine(resultsOption.Description);

            output.Append("/[");
            output.Append("t");
            output.Append("|");
            output.Append("timestamp");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_prefix_timestamp);

            output.Append("/[");
            output.Append("lk");
            output.Append("|");
            output.Append("licensekey");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_license_key);

            output.Append("/[");
            output.Append("acceptlicense");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_accept_license);

            output.Append("/[");
            output.Append("personfirstname");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_person_first_name);

            output.Append("/[");
            output.Append("personlastname");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_person_last_name);

            output.Append("/[");
            output.Append("personphonework");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_person_phone_work);

            output.Append("/[");
            output.Append("licenseinfo");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_license_info);

            output.Append("/[");
            output.Append("trace");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_trs_opt_trace);

            output.Append("/[");
            output.Append("tracetofile");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_trs_opt_trace_to_file);

            output.Append("/");
            output.Append("tracefolder");
            output.Append(": value : ");
            output.AppendLine(DataContext.Current.Translations.fenladex_trs_opt_trace_folder);

            output.Append("/[");
            output.Append("v");
            output.Append("|");
            output.Append("variables");
            output.Append("]: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_variables);

            output.Append("/[");
            output.Append("a");
            output.Append("|");
            output.Append("attributes");
            // The "(NAME[@ALIAS])+" marker shows that this option takes one or more attribute
            // names, each with an optional alias.
            output.Append("]:(NAME[@ALIAS])+: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_data_hub_usage_provider_attributes);

            output.Append("/");
            output.Append("debug");
            output.Append(":<plan>|");
            output.Append("interactive");
            output.Append(": ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_debug);

            output.Append("/");
            output.Append("debugjournal");
            output.Append(":<file>: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_debug_journal);

            output.Append("/");
            output.Append("postmortem");
            output.Append(":<file>: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_post_mortem);

            output.Append("/");
            output.Append("debugoutput");
            output.Append(":text|ndjson: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_debug_output);

            output.Append("/");
            output.Append("debugcompare");
            output.Append(":<journal>,<journal>: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_debug_compare);

            output.Append("/");
            output.Append("steps");
            output.Append(":<file>: ");
            output.AppendLine(DataContext.Current.Translations.fenladex_hub_opt_steps);

            GenericUIHelper.UserInteraction.ShowUsageInstructions(owner, executionOptions, "itgendhb021", output.ToString());
        }

        /// <summary>
        /// Handles each piece of server output. Every piece is appended to the buffer of its
        /// channel. Only a piece that ends a line causes the buffer to be read, cleared and
        /// reported, so pieces written without a line end are held until one comes.
        /// </summary>
        private void DbmsOutputWritten(object sender, DbmsOutputWriteEventArgs e)
        {
            var moveToNewLine = e.MoveToNewLine;
            // The occurrence time is passed only for a piece that does not end the line; the
            // line-ending piece passes null.
            dbmsOutputMemory.Append(e.Owner, e.ExecutionOptions, e.Channel, moveToNewLine ? (DateTime?)null : e.OccurrenceTimeUtc, e.Text);

            if (moveToNewLine)
            {
                // For example DBMS_OUTPUT.PUT('abc');DBMS_OUTPUT.NEW_LINE;NULL;DBMS_OUTPUT.PUT_LINE('def');
                string bufferContent = dbmsOutputMemory.GetAndClean(e.Owner, e.ExecutionOptions, e.Channel);
                // The whole buffered line goes out as one information message, so "abc" written in
                // two pieces and then ended yields one message "abc", not two.
                string messageId = "itgendhb216";
                GenericUIHelper.ReportMessage(e.Owner, e.ExecutionOptions, null, bufferContent, null, null, Basics.MessageType.Information, messageId);
            }
        }

        private string GetScriptFilePath()
        {
            return scriptFilePath;
        }

        /// <summary>
        /// Besides storing the path, sets it as the connection manager's last used action. That is
        /// done first, so if getting the manager throws, the field keeps its old value.
        /// </summary>
        private void SetScriptFilePath(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string value)
        {
            DataContext
                .Current
                .GetConnectionManager(owner, executionOptions)
                .LastUsedGuiAction = value;

            scriptFilePath = value;
        }

        // The step event tracer or else the live progress; null when there is no sink.
        private Basics.SqlExecutionStep BeginStatementStep(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string statement)
        {
            // With no step tracer the null-conditional call yields null, and the progress fallback
            // below is tried.
            var stepsRoot = stepStatistics?.BeginStatement(owner, executionOptions, statement);

            // The progress root step is made only when the resolved interval is above zero. With
            // no tracer and an interval of 0 the method returns null, and callers then have no
            // step to record.
            if (stepsRoot == null && StatementProgressReporter.ResolveInterval(progressIntervalSecondsRequested) > 0)
            {
                stepsRoot = StatementProgressReporter.CreateRootStep(owner, executionOptions, statement);
            }

            return stepsRoot;
        }

        // Record the root step and its rows out on the step event tracer; a write error reports
        // its number and message and stops the tracer, so the statement and the job go on.
        private void WriteStepStatistics(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep stepsRoot, long? rowsOut)
        {
            // Returns at once without a root step or without a tracer. A root step created only
            // for live progress is therefore never passed to EndStatement.
            if (stepsRoot == null || stepStatistics == null)
            {
                return;
            }

            try
            {
                stepStatistics.EndStatement(owner, executionOptions, stepsRoot, rowsOut);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                // The warning itgendhb308 carries the tracer's file path and the exception text,
                // filled into the translated message.
                GenericUIHelper.ReportMessage(
                    owner, executionOptions, null,
                    Basics.StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_dhb308_msg_par2, stepStatistics.Path, exception.Message),
                    null, null, Basics.MessageType.Warning,
                    "itgendhb308");
            }
        }

        /// <summary>
        /// Writes one measurement line for a finished statement straight to the log through
        /// SendToLogFile, as information message itgendhb326. A null execution writes nothing.
        /// </summary>
        private void LogStatementMeasurements(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.ScriptStatementExecution statementExecution)
        {
            if (statementExecution == null)
            {
                return;
            }

            SendToLogFile(new Draritix.Data.LogMessageEventArgs(owner, executionOptions, "itgendhb326", Basics.MessageType.Information, StatementMeasurementLine.Format(statementExecution), null, null));
        }

        // Store the value of a debugging option; any other name holds the journals to compare.
        private void SetDebugOption(string name, string value)
        {
            if (string.Equals(name, "debug", StringComparison.OrdinalIgnoreCase))
            {
                debugOption = value;
                return;
            }

            if (string.Equals(name, "debugjournal", StringComparison.OrdinalIgnoreCase))
            {
                debugJournalPath = value;
                return;
            }

            if (string.Equals(name, "postmortem", StringComparison.OrdinalIgnoreCase))
            {
                debugPostMortemPath = value;
                return;
            }

            if (string.Equals(name, "debugoutput", StringComparison.OrdinalIgnoreCase))
            {
                debugOutput = value;
                return;
            }

            // Any name not matched above lands here, so a misspelt option name would also be
            // stored as the pair of journals to compare.
            debugCompare = value;
        }

        // Return true when the command line asks for the usage.
        private static bool GetUsageRequested(string[] arguments)
        {
            // A null argument array is treated as empty and returns false.
            foreach (var argument in arguments ?? System.Array.Empty<string>())
            {
                // A null argument counts as empty, and surrounding spaces are trimmed, so " /? "
                // matches.
                var name = (argument ?? string.Empty).Trim();

                // The comparison is ordinal and case-sensitive, and only the slash form is
                // checked, so "/HELP" or "-?" does not count as a usage request here.
                if (string.Equals(name, "/?", StringComparison.Ordinal)
                    || string.Equals(name, "/help", StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
