using System;

using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// The small model behind the trace settings of an application.
    /// </summary>
    public sealed class TraceSettingsModel
    {
        private readonly Draritix.Basics.GlobalState _owner;

        private readonly Draritix.Basics.ExecutionOptions _executionOptions;

        private readonly System.Func<Draritix.Producer.TraceSettings> _read;

        private readonly System.Action<Draritix.Producer.TraceSettings> _apply;

        private readonly System.Func<string> _defaultFolder;

        private readonly System.Func<string> _currentFile;

        /// <summary>
        /// Construct a TraceSettingsModel.
        /// </summary>
        /// <param name="owner">The global state of the application.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="read">How to read the settings off the process. Null for reading them off the process.</param>
        /// <param name="apply">How to apply the settings to the process. Null for applying them through the trace utility.</param>
        /// <param name="defaultFolder">The default folder. Null for the default trace folder of the trace utility.</param>
        /// <param name="currentFile">The trace file being written, or null when none. Null for the trace file of the trace utility.</param>
        public TraceSettingsModel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, System.Func<Draritix.Producer.TraceSettings> read = null, System.Action<Draritix.Producer.TraceSettings> apply = null, System.Func<string> defaultFolder = null, System.Func<string> currentFile = null)
        {
            _owner = owner;

            _executionOptions = executionOptions;

            // Each fallback closes over the owner and options given here, so the reads and writes
            // go to the process-wide trace utility for that owner.
            _read = read ?? (() => ReadOfProcess(owner, executionOptions));

            _apply = apply ?? (settings => Draritix.Basics.TraceUtility.ApplySettings(owner, executionOptions, settings.Active, settings.ToFile, settings.Folder));

            _defaultFolder = defaultFolder ?? (() => Draritix.Basics.TraceUtility.GetDefaultTraceFolder(owner, executionOptions));

            // The file name is read each time it is asked for, so it tracks a file that the trace
            // utility switches while running.
            _currentFile = currentFile ?? (() => Draritix.Basics.TraceUtility.TraceFileNamePath);
        }

        /// <summary>
        /// Whether the current user is privileged to trace.
        /// </summary>
        /// <param name="owner">The global state of the application.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>Whether the trace items are enabled, which is false when the check itself is not possible.</returns>
        public static bool IsAllowed(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            UtilityBaseCore utilBr = UtilityBaseCore.Current;

            // A missing utility counts as not privileged, so IsAllowed never throws because the
            // utility is absent.
            return utilBr != null && utilBr.IsUserPrivileged(owner, executionOptions, "fenladex_trace");
        }

        /// <summary>Read the trace settings off the process.</summary>
        /// <param name="owner">The global state of the application.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <remarks>
        /// The folder is the one given by the environment variable DRARITIX_TRACE_FOLDER, if any.
        /// </remarks>
        /// <returns>The trace settings of the process.</returns>
        public static Draritix.Producer.TraceSettings ReadOfProcess(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // An unset or blank variable gives a null folder, since the TraceSettings constructor
            // turns whitespace into null.
            return new Draritix.Producer.TraceSettings(Draritix.Basics.DraritixTrace.GetActive(owner, executionOptions), Draritix.Basics.TraceUtility.LogToFile, System.Environment.GetEnvironmentVariable("DRARITIX_TRACE_FOLDER"));
        }

        /// <summary>
        /// The trace settings of the process, as it is leading.
        /// </summary>
        /// <remarks>An empty folder or the default folder is returned as null.</remarks>
        public Draritix.Producer.TraceSettings Current
        {
            get
            {
                // Reads fresh each time, so two reads in one call, as in Describe, can see
                // different states if another thread applies settings in between.
                Draritix.Producer.TraceSettings settings = _read();

                // The folder is normalized, so a folder that names the default folder reads back
                // as null, the same as no folder.
                return new Draritix.Producer.TraceSettings(settings.Active, settings.ToFile, Normalize(settings.Folder));
            }
        }

        /// <summary>
        /// The default folder trace files are written to when no folder is given.
        /// </summary>
        public string DefaultFolder { get { return _defaultFolder(); } }

        /// <summary>
        /// The folder trace files are written to, which is the default folder while no folder is given.
        /// </summary>
        public string Folder { get { return Current.Folder ?? DefaultFolder ?? string.Empty; } }

        /// <summary>The trace file being written, or null when none.</summary>
        public string CurrentFile { get { return _currentFile(); } }

        /// <summary>Switch trace on or off, leaving the trace folder as it is.</summary>
        /// <param name="on">Whether trace is to run.</param>
        /// <returns>The trace settings in effect.</returns>
        public Draritix.Producer.TraceSettings SwitchTrace(bool on)
        {
            Draritix.Producer.TraceSettings settings = Current;

            // Switching off also clears ToFile, because Apply would switch trace back on for any
            // settings with ToFile set.
            return Apply(new Draritix.Producer.TraceSettings(on, on && settings.ToFile, settings.Folder));
        }

        /// <summary>Switch trace to file on or off, keeping trace running and the folder when not given.</summary>
        /// <param name="on">Whether trace is to be written to file.</param>
        /// <param name="folder">The folder to write the trace files to, or null to keep the current folder.</param>
        /// <returns>The trace settings in effect.</returns>
        public Draritix.Producer.TraceSettings SwitchTraceToFile(bool on, string folder = null)
        {
            Draritix.Producer.TraceSettings settings = Current;

            // Switching to file on forces trace on; switching it off keeps trace running if it
            // already was.
            return Apply(new Draritix.Producer.TraceSettings(on || settings.Active, on, folder ?? settings.Folder));
        }

        /// <summary>Change only the folder trace files are written to, keeping whether trace runs and whether it writes to file.</summary>
        /// <param name="folder">The folder to write the trace files to, or an empty folder for the default folder.</param>
        /// <returns>The trace settings in effect.</returns>
        public Draritix.Producer.TraceSettings ChangeFolder(string folder)
        {
            Draritix.Producer.TraceSettings settings = Current;

            // An empty or whitespace folder clears the folder, returning to the default.
            return Apply(new Draritix.Producer.TraceSettings(settings.Active, settings.ToFile, folder));
        }

        /// <summary>Apply the trace settings wanted, blocking the calling thread.</summary>
        /// <param name="wanted">The trace settings to apply, where an empty folder is the default folder of the owner.</param>
        /// <returns>The trace settings in effect afterwards.</returns>
        /// <exception cref="Draritix.Basics.ValidationException">Thrown when the folder wanted is not a full path.</exception>
        public Draritix.Producer.TraceSettings Apply(Draritix.Producer.TraceSettings wanted)
        {
            if (wanted == null)
            {
                throw new Draritix.Basics.DraritixSystemException(_owner, _executionOptions, "itgentsm003", "Missing trace settings.");
            }

            // The folder is normalized before the check, so quotes, spaces and environment
            // variables are resolved first, and a folder equal to the default is stored as null.
            string folder = Normalize(wanted.Folder);

            // Null, meaning the default folder, skips the check because there is no path given to
            // check.
            if (folder != null && !IsFullPath(folder))
            {
                throw new Draritix.Basics.ValidationException(_owner, _executionOptions, "itgentsm001", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_trs_tsm001_msg_par1, folder), DataContext.Current.Translations.fenladex_trs_tsm001_hint);
            }

            // ToFile implies Active: writing to file without running trace is never passed on to
            // the trace utility.
            Draritix.Producer.TraceSettings settings = new Draritix.Producer.TraceSettings(wanted.Active || wanted.ToFile, wanted.ToFile, folder);

            _apply(settings);

            Draritix.Basics.DraritixTrace.WriteLine(_owner, _executionOptions, $"Trace settings applied: active {settings.Active}, to file {settings.ToFile}, folder '{settings.Folder ?? "default"}'.", "itgentsm002", Draritix.Basics.LoggingLevel.Debug, null, null, null, null, Draritix.Basics.LoggingTags.LoggerTags);

            // Returns a fresh read rather than the settings built here, so the caller sees what
            // actually took effect.
            return Current;
        }

        /// <summary>Apply the trace settings wanted, without blocking the calling thread.</summary>
        /// <param name="wanted">The trace settings to apply, where an empty folder is the default folder of the owner.</param>
        /// <returns>The trace settings in effect afterwards.</returns>
        /// <exception cref="Draritix.Basics.ValidationException">Thrown when the folder wanted is not a full path.</exception>
        public System.Threading.Tasks.Task<Draritix.Producer.TraceSettings> ApplyAsync(Draritix.Producer.TraceSettings wanted)
        {
            // Runs on the thread pool; a ValidationException surfaces when the task is awaited,
            // not when this call is made.
            return System.Threading.Tasks.Task.Run(() => Apply(wanted));
        }

        /// <summary>The folder trace files are written to, while it exists, so its contents can be opened in the file manager.</summary>
        /// <returns>The existing folder currently written to.</returns>
        /// <exception cref="Draritix.Basics.ValidationException">Thrown when no folder is set, or it does not exist.</exception>
        public string GetFolderToOpen()
        {
            string folder = Folder;

            // Folder is empty only when neither a set folder nor a default folder exists.
            if (folder.Length == 0)
            {
                throw new Draritix.Basics.ValidationException(_owner, _executionOptions, "itgentsm004", DataContext.Current.Translations.fenladex_trs_tsm004_msg, DataContext.Current.Translations.fenladex_trs_tsm004_hint);
            }

            // Checked at the time of the call; the folder can still disappear before it is opened.
            if (!System.IO.Directory.Exists(folder))
            {
                throw new Draritix.Basics.ValidationException(_owner, _executionOptions, "itgentsm012", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_trs_tsm012_msg_par1, folder), DataContext.Current.Translations.fenladex_trs_tsm012_hint);
            }

            return folder;
        }

        /// <summary>The trace settings of Current, as a sequence of texts and values.</summary>
        public System.Collections.Generic.IReadOnlyList<System.Collections.Generic.KeyValuePair<string, string>> Describe()
        {
            Draritix.Producer.Data.Translations translations = DataContext.Current.Translations;

            Draritix.Producer.TraceSettings settings = Current;

            return new[]
            {
                new KeyValuePair<string, string>(translations.fenladex_trs_trace_active, settings.Active ? translations.fenladex_yes : translations.fenladex_no),
                new KeyValuePair<string, string>(translations.fenladex_trs_trace_to_file, settings.ToFile ? translations.fenladex_yes : translations.fenladex_no),
                new KeyValuePair<string, string>(translations.fenladex_trs_trace_folder, Folder),

                // The trace file currently being written.
                new KeyValuePair<string, string>(translations.fenladex_trace_file, CurrentFile ?? string.Empty)
            };
        }

        /// <summary>Describe, as text on lines.</summary>
        public string DescribeAsText()
        {
            List<string> lines = new System.Collections.Generic.List<string>();

            foreach (System.Collections.Generic.KeyValuePair<string, string> line in Describe())
            {
                lines.Add(Draritix.Basics.StringifyFormat.FormatSafe("{0}: {1}", line.Key, line.Value));
            }

            return string.Join(System.Environment.NewLine, lines);
        }

        private string Normalize(string folder)
        {
            // Trims spaces, then surrounding quotes, then spaces again, so '  "C:\t" ' becomes
            // C:\t before variables are expanded.
            string cleaned = System.Environment.ExpandEnvironmentVariables((folder ?? string.Empty).Trim().Trim('"').Trim());

            if (cleaned.Length == 0)
            {
                return null;
            }

            string defaultFolder = DefaultFolder;

            // Trailing separators are ignored and case is not, so C:\Trace\ matches a default of
            // c:\trace and yields null.
            if (defaultFolder != null && string.Equals(Unrooted(cleaned), Unrooted(defaultFolder), System.StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return cleaned;
        }

        private static string Unrooted(string folder)
        {
            // A bare root such as "/" trims to an empty string, so it matches only another bare
            // root.
            return folder.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Whether a path is a full one, which is starting at a disk or a server rather than at a folder relative to a process.
        /// </summary>
        public static bool IsFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // Windows separators: a path like C:\x or a server path \\s\x counts as full. C:x and
            // \x do not, because they depend on the current drive or folder.
            if (System.IO.Path.DirectorySeparatorChar == '\\')
            {
                // Rooted by a disk, or a server.
                bool rootedByDisk = path.Length >= 3 && IsDiskLetter(path[0]) && path[1] == ':' && IsSeparator(path[2]);

                bool rootedByServer = path.Length >= 2 && IsSeparator(path[0]) && IsSeparator(path[1]);

                return rootedByDisk || rootedByServer;
            }

            // Elsewhere, only a path starting with '/' counts as full; path is known to be
            // non-empty here.
            return path[0] == '/';
        }

        private static bool IsSeparator(char value)
        {
            return value == '\\' || value == '/';
        }

        private static bool IsDiskLetter(char value)
        {
            return (value >= 'A' && value <= 'Z') || (value >= 'a' && value <= 'z');
        }
    }
}
