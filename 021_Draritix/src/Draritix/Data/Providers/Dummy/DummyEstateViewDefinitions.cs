using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using Discretion2;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// Declared views over the estate-tables: a view is a SELECT-statement under a name.
    /// <para>
    /// They live on the file system -
    /// <c>&lt;folder&gt;/_view_definitions.ndjson</c>, beside the files of the estate - and per line one
    /// view: <c>{"name":"cdb_staffs_o","select":"select ..."}</c>. The first line is the header
    /// <c>{"@views":true}</c>. Per view: how it is called in the FROM and its <c>select</c>;
    /// the optional <c>source</c> names the estate table the view reads from.
    /// </para>
    /// <para>
    /// A view definition that fails to parse reads as no view; a query whose execution runs
    /// into corrupt data reads as nothing - in a debug setup
    /// (<c>RuntimeSettings.Current.Data.Providers.Estate.SqlDebugEnabled</c>) it is raised instead.
    /// The parsed views are cached together with the file causing them - its last write time
    /// and length - and re-read when it changes.
    /// </para>
    /// </summary>
    public static class DummyEstateViewDefinitions
    {
        /// <summary>
        /// File name of the view definitions.
        /// </summary>
        public const string FileName = "_view_definitions.ndjson";

        /// <summary>
        /// First key of the file.
        /// </summary>
        public const string HeaderProperty = "@views";

        /// <summary>
        /// The last parse of each definition file, keyed by full path. Keys compare
        /// case-insensitively, so paths that differ only in case share one entry and one lock.
        /// </summary>
        private static readonly ConcurrentDictionary<string, FileCacheEntry> DefinitionFiles = new ConcurrentDictionary<string, FileCacheEntry>(StringComparer.OrdinalIgnoreCase);

        private static readonly GlobalState _globalState = GlobalState.ForConstructor("DummyEstateViewDefinitions");

        private static ExecutionOptions _defaultExecutionOptions;

        /// <summary>
        /// Created on first use, which is the trace of a definition file that cannot be read.
        /// </summary>
        private static ExecutionOptions _executionOptions => _defaultExecutionOptions ??= ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_globalState);

        /// <summary>
        /// Translate sets exactly one of Query and Error. A null Query is treated everywhere as "no
        /// such view".
        /// </summary>
        private sealed class CompiledView
        {
            internal ExpressionEvaluator Query;

            internal string Error;
        }

        /// <summary>
        /// The merged views of one folder list, plus the fingerprint they were built from. Compiled
        /// views hang off the snapshot, so a rebuilt snapshot starts with nothing compiled and
        /// stale compilations go with the old one.
        /// </summary>
        private sealed class ViewSnapshot
        {
            internal string Fingerprint = string.Empty;

            internal IReadOnlyDictionary<string, ViewDefinition> Views = new Dictionary<string, ViewDefinition>();

            internal readonly ConcurrentDictionary<string, Lazy<CompiledView>> CompiledViews = new ConcurrentDictionary<string, Lazy<CompiledView>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Serialises snapshot rebuilds for all folder lists, so two threads that see the same
        /// change parse it only once.
        /// </summary>
        private static readonly object _definitionSetLock = new object();

        private static readonly ConcurrentDictionary<string, ViewSnapshot> DefinitionSets = new ConcurrentDictionary<string, ViewSnapshot>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Views declared by Define. They are consulted before any folder, and only by Translated,
        /// so Check and the compiled query see them but Select, Source and the names do not.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Lazy<CompiledView>> ExtraDefinitions = new ConcurrentDictionary<string, Lazy<CompiledView>>(StringComparer.OrdinalIgnoreCase);

        private sealed class ViewDefinition
        {
            internal string Name = string.Empty;

            internal string Select2 = string.Empty;

            internal string Source2 = string.Empty;

            internal string[] DeterminedColumns = Array.Empty<string>();
        }

        /// <summary>
        /// LastWriteUtc and FileLength identify the file state that Views or LastError belong to. A
        /// new entry has no Views and no LastError, so its first read always parses.
        /// </summary>
        private sealed class FileCacheEntry
        {
            internal DateTime LastWriteUtc;

            internal IReadOnlyDictionary<string, ViewDefinition> Views;

            internal string LastError;

            internal long FileLength = -1L;
        }

        /// <summary>
        /// A null folder list means the data folders. The fingerprint holds path, write ticks and
        /// length of each existing file, e.g. "...\_view_definitions.ndjson|&lt;ticks&gt;|1204;".
        /// Adding, removing, touching or resizing a file therefore forces a rebuild.
        /// </summary>
        private static ViewSnapshot AllDefinitions(IReadOnlyList<string> folders)
        {
            if (folders == null)
            {
                folders = DummyNdjsonTables.GetDataFolders();
            }

            string key = string.Join("|", folders);

            List<string> files = new List<string>();

            foreach (string folder in folders)
            {
                string file = Path.Combine(folder, FileName);

                if (File.Exists(file))
                {
                    files.Add(file);
                }
            }

            StringBuilder sb = new StringBuilder();

            foreach (string file in files)
            {
                FileInfo fileInfo = new FileInfo(file);

                sb.Append(file)
                  .Append('|')
                  .Append(fileInfo.LastWriteTimeUtc.Ticks)
                  .Append('|')
                  .Append(fileInfo.Length)
                  .Append(';');
            }

            string stamp = sb.ToString();

            // Unlocked fast path. The check is repeated under the lock because another thread may
            // have rebuilt in between.
            if (DefinitionSets.TryGetValue(key, out ViewSnapshot existing) && existing.Fingerprint == stamp)
            {
                return existing;
            }

            lock (_definitionSetLock)
            {
                if (DefinitionSets.TryGetValue(key, out existing) && existing.Fingerprint == stamp)
                {
                    return existing;
                }

                // Folders are merged in order. A view defined in a later folder overrides one with
                // the same name, in any casing, from an earlier folder.
                var byName = new Dictionary<string, ViewDefinition>(StringComparer.OrdinalIgnoreCase);

                foreach (string file in files)
                {
                    foreach (KeyValuePair<string, ViewDefinition> viewEntry in ReadDefinitionFile(file))
                    {
                        byName[viewEntry.Key] = viewEntry.Value;
                    }
                }

                var fresh = new ViewSnapshot
                {
                    Fingerprint = stamp,
                    Views = byName
                };

                // Threads already holding the previous snapshot keep using it and its compiled
                // views.
                DefinitionSets[key] = fresh;

                return fresh;
            }
        }

        /// <summary>
        /// Parses a file only when its write time or length changed since the last attempt. On
        /// failure it returns the last good parse, or an empty set if there never was one.
        /// </summary>
        private static IReadOnlyDictionary<string, ViewDefinition> ReadDefinitionFile(string file)
        {
            FileInfo fileInfo = new FileInfo(file);

            FileCacheEntry cache = DefinitionFiles.GetOrAdd(Path.GetFullPath(file), p => new FileCacheEntry());

            lock (cache)
            {
                if (cache.Views != null && cache.LastWriteUtc == fileInfo.LastWriteTimeUtc && cache.FileLength == fileInfo.Length)
                {
                    return cache.Views;
                }

                // After a failed read of an unchanged file there is no re-parse; the failure is
                // traced only once per file state.
                if (cache.LastError != null && cache.LastWriteUtc == fileInfo.LastWriteTimeUtc && cache.FileLength == fileInfo.Length)
                {
                    return cache.Views
                                                                         ?? new Dictionary<string, ViewDefinition>();
                }

                // The state is recorded before parsing, so a failing file is not retried until it
                // changes again.
                cache.LastWriteUtc = fileInfo.LastWriteTimeUtc;
                cache.FileLength = fileInfo.Length;

                try
                {
                    // On a failure Views keeps its previous value. A bad edit therefore leaves the
                    // last good definitions in place.
                    cache.Views = ParseDefinitionFile(file);
                    cache.LastError = null;
                }
                catch (Exception ex) when (ex is JsonException or IOException or InvalidDataException or ArgumentException)
                {
                    cache.LastError = ex.Message;

                    DraritixTrace.WriteLine
                    (
                        _globalState,
                        _executionOptions,
                        $"The view definitions of '{file}' cannot be read: {ex.Message}. The last good read stays in use.",
                        "itgendmy062",
                        LoggingLevel.Info,
                        null,
                        null,
                        null,
                        null,
                        LoggingTags.ExceptionHandlingTags
                    );
                }

                return cache.Views
                                                                     ?? new Dictionary<string, ViewDefinition>();
            }
        }

        /// <summary>
        /// One bad line fails the whole file with InvalidDataException. Blank lines are skipped but
        /// still counted in the reported line numbers. A file with no non-blank lines yields no
        /// views and no error.
        /// </summary>
        private static Dictionary<string, ViewDefinition> ParseDefinitionFile(string file)
        {
            var result = new Dictionary<string, ViewDefinition>(StringComparer.OrdinalIgnoreCase);

            int lineNumber = 0;

            bool headerSeen = false;

            // The FileShare flags let the file be rewritten or deleted while it is read. A byte
            // order mark overrides the UTF-8 default.
            using var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, bufferSize: 65536, FileOptions.SequentialScan), new UTF8Encoding(false), detectEncodingFromByteOrderMarks: true, bufferSize: 65536);

            string line;

            while ((line = reader.ReadLine()) != null)
            {
                lineNumber++;

                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                JObject row;

                try
                {
                    row = JObject.Parse(line);
                }
                catch (JsonReaderException jre)
                {
                    throw new InvalidDataException($"Line {lineNumber}: {jre.Message}");
                }

                // The header is the first non-blank line. Only the presence of the property is
                // checked, and the header defines no view.
                if (!headerSeen)
                {
                    if (row[HeaderProperty] == null)
                    {
                        throw new InvalidDataException($"Line {lineNumber}: the first line must be an object with the property '{HeaderProperty}'.");
                    }

                    headerSeen = true;

                    continue;
                }

                string name = (string)row["name"];

                string select = (string)row["select"];

                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(select))
                {
                    throw new InvalidDataException($"Line {lineNumber}: a view needs a 'name' and a 'select'.");
                }

                // A name that repeats within the file keeps its last line. Non-array "determined"
                // values give no columns, and null or empty entries are dropped.
                result[name] = new ViewDefinition
                {
                    Name = name,
                    Select2 = select,
                    Source2 = (string)row["source"] ?? string.Empty,
                    DeterminedColumns = row["determined"] is JArray determinedTables
                        ? determinedTables.Select(t => (string)t ?? string.Empty).Where(t => t.Length > 0).ToArray()
                        : Array.Empty<string>()
                };
            }

            return result;
        }

        /// <summary>
        /// Each name is compiled at most once per snapshot, even under concurrent calls. Unknown
        /// names are cached too, as "No definition.".
        /// </summary>
        private static CompiledView TranslatedFromSnapshot(ViewSnapshot snapshot, string name)
        {
            return snapshot.CompiledViews.GetOrAdd(name, defName => new Lazy<CompiledView>(() =>
            {
                if (!snapshot.Views.TryGetValue(defName, out ViewDefinition def))
                {
                    return new CompiledView
                    {
                        Error = "No definition."
                    };
                }

                return Translate(def.Select2, def.DeterminedColumns);
            }, LazyThreadSafetyMode.ExecutionAndPublication)).Value;
        }

        /// <summary>
        /// Parse failures of the listed kinds become Error. Any other exception escapes, and the
        /// enclosing Lazy then rethrows it on every later read.
        /// </summary>
        private static CompiledView Translate(string select, string[] determined = null)
        {
            try
            {
                ExpressionEvaluator run = ExpressionEvaluator.Parse(select);

                run.SetPushDownColumns(determined);

                return new CompiledView
                {
                    Query = run
                };
            }
            catch (ExpressionEvaluator.EvaluationException nte)
            {
                return new CompiledView
                {
                    Error = nte.Message
                };
            }
            catch (Exception ex) when (ex is FormatException or InvalidOperationException or ArgumentException or NullReferenceException or IndexOutOfRangeException)
            {
                return new CompiledView
                {
                    Error = "Cannot be parsed: " + ex.Message
                };
            }
        }

        /// <summary>
        /// Inline definitions win regardless of the folders passed.
        /// </summary>
        private static CompiledView Translated(string name, IReadOnlyList<string> folders)
        {
            if (ExtraDefinitions.TryGetValue(name, out Lazy<CompiledView> inline))
            {
                return inline.Value;
            }

            return TranslatedFromSnapshot(AllDefinitions(folders), name);
        }

        /// <summary>
        /// The view over the estate-tables with this name, as estate-table read over the estate
        /// context - or <see langword="null"/> when no view with this name is defined.
        /// </summary>
        internal static FunctionRegistry.RowSource CreateRowSource(string name, IReadOnlyList<string> folders = null)
        {
            // An undefined view and one whose select does not translate both give null.
            ExpressionEvaluator view = Translated(name, folders).Query;

            if (view == null)
            {
                return null;
            }

            return context =>
            {
                try
                {
                    // The rows are materialised here so that data errors surface inside this try,
                    // not while the caller enumerates.
                    return view.ExecuteRows(context).ToList();
                }
                catch (Exception ex) when (IsRecoverableQueryError(ex))
                {
                    // In a debug setup the data problem is raised; otherwise the view reads as empty.
                    if (RuntimeSettings.Current.Data.Providers.Estate.SqlDebugEnabled)
                    {
                        throw;
                    }

                    return new List<Dictionary<string, object>>();
                }
            };
        }

        internal static ExpressionEvaluator GetCompiledQuery(string name, IReadOnlyList<string> folders = null)
        {
            return Translated(name, folders).Query;
        }

        // Errors of a corrupt estate: raised in a debug setup, swallowed otherwise.
        internal static bool IsRecoverableQueryError(Exception ex)
        {
            // Exceptions treated as corrupt data rather than as program faults. Anything else
            // always propagates, even outside a debug setup.
            return ex is ExpressionEvaluator.EvaluationException
                || ex is InvalidCastException
                || ex is FormatException
                || ex is OverflowException
                || ex is ArgumentException
                || ex is NullReferenceException
                || ex is IndexOutOfRangeException
                || ex is KeyNotFoundException
                || ex is InvalidOperationException
                || ex is DivideByZeroException;
        }

        /// <summary>
        /// The total number of rows loaded by the query evaluator.
        /// </summary>
        public static long DerivedRowsLoaded => ExpressionEvaluator.TotalRowCount;

        /// <summary>
        /// The reason the definition of a view does not translate - <c>null</c> when it does.
        /// </summary>
        public static string Check(string name)
        {
            // An undefined name returns "No definition.", not null.
            return Translated(name, null).Error;
        }

        /// <summary>
        /// The SELECT of the definition of a view - <see langword="null"/> when the view is not defined.
        /// </summary>
        public static string Select(string name)
        {
            return Select(name, null);
        }

        public static string Select(string name, IReadOnlyList<string> folders)
        {
            return AllDefinitions(folders).Views.TryGetValue(name, out ViewDefinition def) ? def.Select2 : null;
        }

        /// <summary>
        /// The estate-table a view reads from - <c>null</c> when no view with the name is defined
        /// or the definition names no source.
        /// </summary>
        public static string Source(string name)
        {
            return AllDefinitions(null).Views.TryGetValue(name, out ViewDefinition def) ? def.Source2 : null;
        }

        // The names of the views defined in the data folders.
        public static IEnumerable<string> Names => GetNames(null);

        public static string Check(string name, IReadOnlyList<string> folders)
        {
            return Translated(name, folders).Error;
        }

        public static string Source(string name, IReadOnlyList<string> folders)
        {
            return AllDefinitions(folders).Views.TryGetValue(name, out ViewDefinition def) ? def.Source2 : null;
        }

        public static IEnumerable<string> GetNames(IReadOnlyList<string> folders)
        {
            // A copy, so later snapshot rebuilds do not affect the caller's list.
            return AllDefinitions(folders).Views.Keys.ToList();
        }

        /// <summary>
        /// Declares a view with the SQL of its <c>select</c> - beside, not instead of the
        /// definitions of a folder: an inline view overrules the folder definition of the same
        /// name. The translation is done at the first reading of the view and kept.
        /// </summary>
        public static void Define(string name, string sql, params string[] determined)
        {
            // A second Define with the same name replaces the first. Translation errors appear
            // only on first use, through Check or a null query.
            ExtraDefinitions[name] = new Lazy<CompiledView>(() => Translate(sql, determined), LazyThreadSafetyMode.ExecutionAndPublication);
        }
    }
}
