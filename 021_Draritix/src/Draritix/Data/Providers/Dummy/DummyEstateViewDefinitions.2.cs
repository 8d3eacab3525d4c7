using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy.Derived;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Derived Estate views that are not in the code, but in an external file '_view_definitions.ndjson' in a data
/// folder. Every line is a JSON object; the first line is a header object with the property '@views', every next
/// line a view with a 'name', a 'select' and optionally a 'source' and 'determined' columns.
/// 
/// Definitions of later folders override those of earlier folders. A file is read again when its time or size
/// changes.
/// </summary>
public static class DummyEstateViewDefinitions
{
    #region Fields
    
    /// <summary>
    /// Per full file path, the last good read and the time and length it was taken at. The entries
    /// are kept for the whole process.
    /// </summary>
    private static readonly ConcurrentDictionary<string, FileCacheEntry> FileCache =
        new(StringComparer.OrdinalIgnoreCase);
    
    #endregion File cache

    #region Props

    /// <summary>
    /// Naam van het definitiebestand.
    /// </summary>
    public const string FileName = "_view_definitions.ndjson";

    /// <summary>
    /// Eigenschap van de kopregel, de header.
    /// </summary>
    public const string HeaderProperty = "@views";
    
    private static readonly GlobalState state = GlobalState.ForConstructor("DummyEstateViewDefinitions");

    private static ExecutionOptions? _executionOptions;
    
    private static ExecutionOptions executionOptions =>
        ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(state, ref _executionOptions);
            
    #endregion Props

    #region Cache

    private static readonly object CollectionLock = new();

    /// <summary>
    /// One snapshot per folder list. The key keeps the folder order, because later folders override
    /// earlier ones.
    /// </summary>
    private static readonly ConcurrentDictionary<string, CollectionEntry> Collections =
        new(StringComparer.OrdinalIgnoreCase);
    
    #endregion Lock
    
    /// <summary>
    /// Views from Define. They are looked up before the files, and a repeated Define replaces the
    /// earlier one.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Lazy<CompiledView>> NamedEntries =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Null folders means the default data folders. A snapshot is reused only while every existing
    /// file keeps the same path, write time and length, and no file appears or vanishes.
    /// </summary>
    private static CollectionEntry Collection(IReadOnlyList<string>? folders)
    {
        folders ??= DummyNdjsonTables.GetDataFolders();

        string key = string.Join("|", folders);

        List<string> files = [];
        foreach (string folder in folders)
        {
            string file = Path.Combine(folder, FileName);
            if (File.Exists(file))
            {
                files.Add(file);
            }
        }

        StringBuilder signature = new();
        foreach (string file in files)
        {
            FileInfo info = new(file);
            signature.Append(file)
                .Append('|')
                .Append(info.LastWriteTimeUtc.Ticks)
                .Append('|')
                .Append(info.Length)
                .Append(';');
        }

        // Fast path without the lock. It is checked again under the lock so that concurrent
        // callers build only one snapshot.
        if (Collections.TryGetValue(key, out CollectionEntry? existing) && existing.Signature == signature.ToString())
        {
            return existing;
        }

        lock (CollectionLock)
        {
            if (Collections.TryGetValue(key, out existing) && existing.Signature == signature.ToString())
            {
                return existing;
            }

            Dictionary<string, ParsedView> views = new(StringComparer.OrdinalIgnoreCase);

            foreach (string file in files)
            {
                // In folder order, so a name in a later file replaces the same name from an
                // earlier file, compared case-insensitively.
                foreach (KeyValuePair<string, ParsedView> pair in FileViews(file))
                {
                    views[pair.Key] = pair.Value;
                }
            }

            // A new snapshot starts with an empty compile cache, so after a change every statement
            // is compiled again.
            CollectionEntry fresh = new()
            {
                Signature = signature.ToString(),
                Views     = views
            };

            Collections[key] = fresh;

            return fresh;
        }
    }

    private static IReadOnlyDictionary<string, ParsedView> FileViews(string fileName)
    {
        FileInfo info = new(fileName);
        // Locked per file, so different files can be read at the same time.
        FileCacheEntry entry = FileCache.GetOrAdd(Path.GetFullPath(fileName), _ => new());
        
        lock (entry)
        {
            if (entry.Views is not null &&
                entry.When == info.LastWriteTimeUtc &&
                entry.Length == info.Length)
            {
                return entry.Views;
            }

            // A failed read is remembered for this time and length. The file is read again only
            // once one of them changes.
            if (entry.Unusable is not null &&
                entry.When == info.LastWriteTimeUtc &&
                entry.Length == info.Length)
            {
                // Do not try again on every query.

                return entry.Views ?? new Dictionary<string, ParsedView>();
            }
            
            // Recorded before reading, so a failing read also marks this version of the file as
            // tried.
            entry.When            = info.LastWriteTimeUtc;
            entry.Length          = info.Length;

            try
            {
                entry.Views           = ReadFile(fileName);
                entry.Unusable        = null;
            }
            catch (Exception x) when (x is JsonException or IOException or InvalidDataException or ArgumentException)
            {
                // Views is left as it was, so the last good read, or an empty set, is still
                // served.
                entry.Unusable        = x.Message;

                DraritixTrace.WriteLine(
                    state,
                    executionOptions,
                    $"The view definitions of '{fileName}' cannot be read: {x.Message}. The last good read stays in use.",
                    "itgendmy062",
                    LoggingLevel.Warning,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);
            }

            return entry.Views ?? new Dictionary<string, ParsedView>();
        }
    }

    /// <summary>
    /// Blank lines are skipped but still counted in the 1-based line numbers. The first non-blank
    /// line must be the header, and a later view line with an existing name replaces the earlier
    /// one. The stream shares read, write and delete, so the file can be read while another process
    /// writes or replaces it. A byte order mark is honoured.
    /// </summary>
    private static Dictionary<string, ParsedView> ReadFile(string fileName)
    {
        Dictionary<string, ParsedView> result = new(StringComparer.OrdinalIgnoreCase);

        int lineNumber= 0;
        bool headerSeen = false;

        using StreamReader reader = new(
            new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 65536, FileOptions.SequentialScan),
            new UTF8Encoding(false),
            detectEncodingFromByteOrderMarks: true,
            bufferSize: 65536);
        
        while (reader.ReadLine() is { } line)
        {
            lineNumber++;

            if (string.IsNullOrWhiteSpace(line))
            {
                continue;
            }
            
            JObject value;
            
            try
            {
                value = JObject.Parse(line);
            }
            catch (JsonReaderException readerException)
            {
                // Turned into an InvalidDataException with the line number added, which the caller
                // catches.
                throw new InvalidDataException(
                    $"Line {lineNumber}: {readerException.Message}");
            }
            
            if (!headerSeen)
            {
                if (value[HeaderProperty] is null)
                {
                    throw new InvalidDataException(
                        $"Line {lineNumber}: the first line must be an object with the property '{HeaderProperty}'.");
                }
                
                headerSeen = true;
                continue;
            }
            
            string? name   = (string?)value["name"];
            string? select = (string?)value["select"];
            
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(select))
            {
                throw new InvalidDataException(
                    $"Line {lineNumber}: a view needs a 'name' and a 'select'.");
            }

            result[name] = new ParsedView
                               {
                                   Name       = name,
                                   Select     = select,
                                   Source     = (string?) value["source"] ?? string.Empty,
                                   DeterminedColumns = (value["determined"] as JArray)?
                                        .Select(t => (string?) t ?? string.Empty)
                                        .Where(t => t.Length > 0)
                                        .ToArray() ?? Array.Empty<string>()
                               };
        }

        return result;
    }

    private static CompiledView CompiledFromSet(CollectionEntry snapshot, string name)
    {
        // The Lazy compiles each name once per snapshot, even under concurrent calls. An unknown
        // name caches an entry that holds only an error.
        Lazy<CompiledView> entry = snapshot.Compiled.GetOrAdd(name, key => new(() =>
        {
            if (!snapshot.Views.TryGetValue(key, out ParsedView? definition))
            {
                return new CompiledView { Error = "No definition." };
            }

            return Compile(definition.Select, definition.DeterminedColumns);
        }));

        return entry.Value;
    }

    /// <summary>
    /// Parse failures come back as an Error with a null Block instead of as an exception.
    /// </summary>
    private static CompiledView Compile(string sql, string[]? determined = null)
    {
        try
        {
            UQueryBlock query = UQueryBlock.Parse(sql);
            query.SetColumnsWithUniqueValueAtExecute(determined);
            return new() {Block = query};
        }
        catch (UQueryBlock.UParseException x)
        {
            return new() {Error = x.Message};
        }
        catch (Exception x) when (x is FormatException or InvalidOperationException or ArgumentException or NullReferenceException or IndexOutOfRangeException)
        {
            return new() {Error = "Cannot be parsed: " + x.Message};
        }
    }
    
    private static CompiledView CompiledFromFolders(string name, IReadOnlyList<string>? folders)
    {
        // Views from Define win over any file definition with the same name.
        if (NamedEntries.TryGetValue(name, out Lazy<CompiledView>? entry))
        {
            // Defined by means of Define.

            return entry.Value;
        }

        return CompiledFromSet(Collection(folders), name);
    }

    /// <summary>
    /// The evaluator of the view, or null when not to be derived from this copy.
    /// </summary>
    internal static DerivedViewRegistry.DerivedViewSource? Resolve(
        string name,
        IReadOnlyList<string>? folders = null)
    {
        // Null when the view is not defined or its statement does not compile.
        UQueryBlock? query = CompiledFromFolders(name, folders).Block;

        if (query is null)
        {
            return null;
        }

        // The delegate keeps this compiled statement, even when the files change afterwards.
        return context =>
        {
            try
            {
                // ToList, so that also an evaluation error shows up here.

                return query.Evaluate(context).ToList();
            }
            catch (Exception x) when (Runnable(x))
            {
                // Outside the debug mode a view that cannot be evaluated comes back empty.

                if (RuntimeSettings.Current.Data.Providers.Estate.SqlDebugEnabled)
                {
                    // Only with SQL debugging switched on does the error reach the caller.
                    throw;
                }

                return [];
            }
        };
    }

    /// <summary>
    /// The compiled statement of the view, or null when not to be derived from this copy.
    /// </summary>
    internal static UQueryBlock? BlockFor(
        string name,
        IReadOnlyList<string>? folders = null)
    {
        return CompiledFromFolders(name, folders).Block;
    }

    /// <summary>
    /// Whether the exception is about the computing of a derived view, and with that is to be exposed as an empty
    /// view instead of as an exception.
    /// </summary>
    internal static bool Runnable(Exception x)
        => x is UQueryBlock.UParseException
            or InvalidCastException
            or FormatException
            or OverflowException
            or ArgumentException
            or NullReferenceException
            or IndexOutOfRangeException
            or KeyNotFoundException
            or InvalidOperationException
            or DivideByZeroException;

    /// <summary>
    /// How many rows have been loaded for derived views in this process.
    /// </summary>
    public static long DerivedRowsLoaded => UQueryBlock.HashJoinRowsLoaded;

    /// <summary>
    /// The error message when the statement of a view cannot be compiled; null otherwise.
    /// </summary>
    public static string? Check(string name)
        => CompiledFromFolders(name, null).Error;

    /// <summary>
    /// The statement of a declared view, or null when it is not declared.
    /// </summary>
    public static string? Select(string name)
        => Select(name, null);

    /// <summary>
    /// The statement of a declared view, or null when it is not declared.
    /// </summary>
    public static string? Select(string name, IReadOnlyList<string>? folders)
    {
        // Only views from the files are found here; a view given by Define is not.
        CollectionEntry snapshot = Collection(folders);

        if (!snapshot.Views.TryGetValue(name, out ParsedView? view))
        {
            return null;
        }

        return view.Select;
    }

    /// <summary>
    /// The source of a declared view, or null when it is not declared.
    /// </summary>
    public static string? Source(string name)
    {
        // Always uses the default data folders.
        CollectionEntry set = Collection(null);

        return set.Views.TryGetValue(name, out ParsedView? view)
            ? view.Source
            : null;
    }
    
    /// <summary>
    /// Declared view names.
    /// </summary>
    public static IEnumerable<string> Names
        => GetNames(null);
    
    /// <summary>
    /// For validating: the error message when the statement cannot be compiled; null otherwise.
    /// </summary>
    public static string? Check(string name, IReadOnlyList<string>? folders)
        => CompiledFromFolders(name, folders).Error;

    /// <summary>
    /// For validating: the source of a declared view, or null.
    /// </summary>
    public static string? Source(string name, IReadOnlyList<string>? folders)
    {
        CollectionEntry set = Collection(folders);

        return set.Views.TryGetValue(name, out ParsedView? view)
            ? view.Source
            : null;
    }

    /// <summary>
    /// For validating.
    /// </summary>
    public static IEnumerable<string> GetNames(IReadOnlyList<string>? folders)
        => Collection(folders).Views.Keys.ToList();

    /// <summary>
    /// Defines a view in code, as an alternative to the file; it takes precedence over the files.
    /// </summary>
    public static void Define(string name, string sql, params string[] determined)
        => NamedEntries[name] = new(() => Compile(sql, determined));

    private sealed class ParsedView
    {
        internal string Name = string.Empty;
        internal string Select = string.Empty;
        internal string Source = string.Empty;
        internal string[] DeterminedColumns = Array.Empty<string>();
    }

    /// <summary>
    /// Compile sets exactly one of Block and Error.
    /// </summary>
    private sealed class CompiledView
    {
        internal UQueryBlock? Block;
        internal string? Error;
    }

    // A snapshot of the definitions of a set of folders, with the statements compiled on first use.
    private sealed class CollectionEntry
    {
        internal string Signature = string.Empty;
        internal IReadOnlyDictionary<string, ParsedView> Views = new Dictionary<string, ParsedView>();
        internal readonly ConcurrentDictionary<string, Lazy<CompiledView>> Compiled = new(StringComparer.OrdinalIgnoreCase);
    }

    private sealed class FileCacheEntry
    {
        internal DateTime When;
        /// <summary>
        /// -1 never equals a real file length, so a new entry never passes the checks and the file
        /// is always read first.
        /// </summary>
        internal long Length = -1;
        internal IReadOnlyDictionary<string, ParsedView>? Views;
        internal string? Unusable;
    }
}
