namespace Draritix.Producer
{
    /// <summary>
    /// The trace options of the command line, and their application to the process.
    /// </summary>
    public static class TraceStartupOptions
    {
        private const string OptionTraceKey = "fenladex_trs_opt_trace";

        private const string OptionTraceText = "Switch trace on from the start, as environment variable DRARITIX_TRACE_ACTIVE does.";

        private const string OptionTraceToFileKey = "fenladex_trs_opt_trace_to_file";

        private const string OptionTraceToFileText = "Write the trace to a file as well, which also switches trace on.";

        private const string OptionTraceFolderKey = "fenladex_trs_opt_trace_folder";

        private const string OptionTraceFolderText = "Write the trace files to this folder, given as a full path, which also switches trace to file on.";

        private const string TraceFolderNoFullPathKey = "fenladex_trs_tsm001_msg_par1";

        private const string TraceFolderNoFullPathText = "The trace folder '{0}' is not a full path.";

        private const string TraceFolderNoFullPathHintKey = "fenladex_trs_tsm001_hint";

        private const string TraceFolderNoFullPathHintText = "Give the trace folder as a full path, starting with a drive or a server.";

        /// <summary>The command line option -trace. The description is only filled when requested.</summary>
        public static Draritix.Basics.CommandLineOption GetTrace(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool describe = true)
        {
            return new Draritix.Basics.CommandLineOption("trace", null, describe ? T(owner, executionOptions, OptionTraceKey, OptionTraceText) : string.Empty, null, false);
        }

        /// <summary>The command line option -tracetofile, meaning -trace too.</summary>
        public static Draritix.Basics.CommandLineOption GetTraceToFile(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool describe = true)
        {
            return new Draritix.Basics.CommandLineOption("tracetofile", null, describe ? T(owner, executionOptions, OptionTraceToFileKey, OptionTraceToFileText) : string.Empty, new[] { "trace-to-file" }, false);
        }

        /// <summary>The command line option -tracefolder.</summary>
        public static Draritix.Basics.CommandLineOption GetTraceFolder(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool describe = true)
        {
            return new Draritix.Basics.CommandLineOption("tracefolder", "folder", describe ? T(owner, executionOptions, OptionTraceFolderKey, OptionTraceFolderText) : string.Empty, new[] { "trace-folder" }, false);
        }

        /// <summary>The trace command line options, for adding them to an assembly's command line options.</summary>
        public static System.Collections.Generic.IReadOnlyList<Draritix.Basics.CommandLineOption> Get(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return new[] { GetTrace(owner, executionOptions), GetTraceToFile(owner, executionOptions), GetTraceFolder(owner, executionOptions) };
        }

        /// <summary>Apply the trace options of a command line to the process.</summary>
        /// <param name="parsed">The parsed command line.</param>
        public static void Apply(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.ParsedCommandLine parsed)
        {
            Apply(owner, executionOptions, parsed.Has(owner, executionOptions, GetTrace(owner, executionOptions, false)), parsed.Has(owner, executionOptions, GetTraceToFile(owner, executionOptions, false)), parsed.GetValue(GetTraceFolder(owner, executionOptions, false)));
        }

        /// <summary>Apply trace settings to the process, to which options and environment variables may both have contributed.</summary>
        /// <param name="trace">Whether trace is to be switched on.</param>
        /// <param name="traceToFile">Whether trace is to be written to file, of which a folder being given suffices.</param>
        /// <param name="traceFolder">The folder to write the trace files to, which should be a full one.</param>
        public static void Apply(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool trace, bool traceToFile, string traceFolder)
        {
            // Cleaned the same way as the model's Normalize, but without comparing against the
            // default folder.
            string cleaned = string.IsNullOrWhiteSpace(traceFolder) ? null : System.Environment.ExpandEnvironmentVariables((traceFolder ?? string.Empty).Trim().Trim('"').Trim());

            // Leaves the current trace state untouched, including any state set by environment
            // variables.
            if (!trace && !traceToFile && cleaned == null)
            {
                // No trace requested at all, in which case the process is undisturbed.
                return;
            }

            if (cleaned != null && !Draritix.Producer.TraceSettingsModel.IsFullPath(cleaned))
            {
                // A relative folder is ambiguous, so it is refused.
                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgentsm009", Draritix.Basics.StringifyFormat.FormatSafe(T(owner, executionOptions, TraceFolderNoFullPathKey, TraceFolderNoFullPathText), cleaned), T(owner, executionOptions, TraceFolderNoFullPathHintKey, TraceFolderNoFullPathHintText));
            }

            // The boolean environment value is read as false when it is absent or cannot be read.
            bool? envToFile = Draritix.Basics.BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariableAsBoolean(owner, executionOptions, "DRARITIX_TRACE_TO_FILE", false, true);

            bool toFileByEnv = envToFile.GetValueOrDefault();

            string folderByEnv = System.Environment.GetEnvironmentVariable("DRARITIX_TRACE_FOLDER");

            // Switching on never turns off writing to file: a file already being written by the
            // trace utility stays on.
            bool toFile = traceToFile || cleaned != null || toFileByEnv || Draritix.Basics.TraceUtility.LogToFile;

            // A folder given on the command line wins over DRARITIX_TRACE_FOLDER; with neither,
            // the trace utility's default folder is used.
            Draritix.Basics.TraceUtility.ApplySettings(owner, executionOptions, true, toFile, cleaned ?? (string.IsNullOrWhiteSpace(folderByEnv) ? null : folderByEnv));

            // An empty DRARITIX_TRACE_FOLDER is logged as empty quotes rather than "default",
            // since only null falls through to "default".
            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Trace switched on by the command line: to file {toFile}, folder '{cleaned ?? folderByEnv ?? "default"}'.", "itgentsm010", Draritix.Basics.LoggingLevel.Debug, null, null, null, null, Draritix.Basics.LoggingTags.LoggerTags);
        }

        private static string T(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string key, string fallback)
        {
            // Before translations are resolved, as at early startup, the English text is used
            // without touching the translator.
            if (!Draritix.Basics.Helpers.TranslationsIsResolved)
            {
                return fallback;
            }

            string translated = null;

            try
            {
                translated = ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);
            }
            catch (System.Exception exc)
            {
                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Translation of the text of key '{key}' failed with: {exc}. Continue with the English source text.", "itgentsm011", Draritix.Basics.LoggingLevel.Debug, null, null, null, null, Draritix.Basics.LoggingTags.ExceptionHandlingTags);
            }

            // A translator that returns the key itself counts as missing, so the English fallback
            // is shown instead of the raw key.
            if (!string.IsNullOrEmpty(translated) && !string.Equals(translated, key, System.StringComparison.Ordinal))
            {
                return translated;
            }

            return fallback;
        }
    }
}
