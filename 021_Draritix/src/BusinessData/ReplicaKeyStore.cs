/*
 * Reads key descriptions of replica tables from a newline-delimited JSON file in each folder and
 * applies them as primary, unique and foreign keys on table definitions. ReadKeyFiles parses each
 * folder's key file into KeyRecord values. ComputeTableDependencies writes those records into the
 * definitions. It grades each key Enforced or Declared by checking recorded file lengths against
 * the files on disk and against the tables changed, and it returns which tables depend on which.
 * WeakenReplicaKeys later lowers a table's keys, and the foreign keys into it, to Declared; the
 * definitions passed in are changed in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json.Linq;

using static Draritix.Data.SqlUtility;

namespace BusinessData
{
    /// <summary>
    /// Holds no state of its own: every method works only on its arguments and the files they name.
    /// </summary>
    internal static class ReplicaKeyStore
    {
        /// <summary>
        /// One key read from a line of a key file: folder, table, kind (only "primary", "unique"
        /// and "foreign" are acted on), columns, optional target, verified flag, recorded file
        /// lengths and, for keys that cover their whole folder, the folder lengths. Equality is by
        /// value over every field, but the lists and dictionaries use their own Equals, which for
        /// the List and Dictionary instances built by ReadKeyFiles is by reference.
        /// </summary>
        internal sealed class KeyRecord
            : IEquatable<KeyRecord>
        {
            readonly string folder;
            readonly string table;
            readonly string kind;
            readonly string name;
            readonly IReadOnlyList<string> columns;
            readonly string referencedTable;
            /// <summary>
            /// Null when the line has no referencedColumns array; ComputeTableDependencies then
            /// drops a foreign key.
            /// </summary>
            readonly IReadOnlyList<string> referencedColumns;
            readonly bool verified;
            /// <summary>
            /// File name, relative to Folder, mapped to the byte length the key file recorded for
            /// it; a null value was read as -1. DetermineGuarantee compares these with the current
            /// sizes.
            /// </summary>
            readonly IReadOnlyDictionary<string, long> lengths;
            readonly IReadOnlyDictionary<string, long> folderLengths;
            /// <summary>
            /// Stores the arguments as given, with no copying or checks; ReadKeyFiles validates
            /// table, kind and columns before calling.
            /// </summary>
            public KeyRecord(string folder, string table, string kind, string Name, IReadOnlyList<string> columns, string ReferencedTable, IReadOnlyList<string> ReferencedColumns, bool verified, IReadOnlyDictionary<string, long> lengths, IReadOnlyDictionary<string, long> FolderLengths)
            {
                this.folder = folder;
                this.table = table;
                this.kind = kind;
                this.name = Name;
                this.columns = columns;
                this.referencedTable = ReferencedTable;
                this.referencedColumns = ReferencedColumns;
                this.verified = verified;
                this.lengths = lengths;
                this.folderLengths = FolderLengths;
            }
            /// <summary>
            /// Ties equality to the exact type; since the class is sealed this is always KeyRecord
            /// and never separates two records on its own.
            /// </summary>
            private Type EqualityContract
            {
                get
                {
                    return typeof(KeyRecord);
                }
            }
            public string Folder
            {
                get
                {
                    return this.folder;
                }

                init
                {
                    this.folder = value;
                }
            }
            public string Table
            {
                get
                {
                    return this.table;
                }

                init
                {
                    this.table = value;
                }
            }
            public string Kind
            {
                get
                {
                    return this.kind;
                }

                init
                {
                    this.kind = value;
                }
            }
            public string Name
            {
                get
                {
                    return this.name;
                }

                init
                {
                    this.name = value;
                }
            }
            public IReadOnlyList<string> Columns
            {
                get
                {
                    return this.columns;
                }

                init
                {
                    this.columns = value;
                }
            }
            public string ReferencedTable
            {
                get
                {
                    return this.referencedTable;
                }

                init
                {
                    this.referencedTable = value;
                }
            }
            public IReadOnlyList<string> ReferencedColumns
            {
                get
                {
                    return this.referencedColumns;
                }

                init
                {
                    this.referencedColumns = value;
                }
            }
            public bool Verified
            {
                get
                {
                    return this.verified;
                }

                init
                {
                    this.verified = value;
                }
            }
            public IReadOnlyDictionary<string, long> Lengths
            {
                get
                {
                    return this.lengths;
                }

                init
                {
                    this.lengths = value;
                }
            }
            public IReadOnlyDictionary<string, long> FolderLengths
            {
                get
                {
                    return this.folderLengths;
                }

                init
                {
                    this.folderLengths = value;
                }
            }
            /// <summary>
            /// Yields "Key { Folder = ..., FolderLengths = ... }"; PrintMembers always returns
            /// true, so a space always precedes the closing brace.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.Append("Key");
                builder.Append(" { ");
                if (this.PrintMembers(builder))
                {
                    builder.Append(' ');
                }

                builder.Append('}');
                return builder.ToString();
            }
            private bool PrintMembers(System.Text.StringBuilder builder)
            {
                // Throws InsufficientExecutionStackException rather than overflowing the stack
                // when printing nests too deep.
                System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
                builder.Append("Folder = ");
                builder.Append((object)this.Folder);
                builder.Append(", Table = ");
                builder.Append((object)this.Table);
                builder.Append(", Kind = ");
                builder.Append((object)this.Kind);
                builder.Append(", Name = ");
                builder.Append((object)this.Name);
                builder.Append(", Columns = ");
                // Collections print through their own ToString, which for List and Dictionary
                // gives the type name, not the elements.
                builder.Append((object)this.Columns);
                builder.Append(", ReferencedTable = ");
                builder.Append((object)this.ReferencedTable);
                builder.Append(", ReferencedColumns = ");
                builder.Append((object)this.ReferencedColumns);
                builder.Append(", Verified = ");
                builder.Append(this.Verified.ToString());
                builder.Append(", Lengths = ");
                builder.Append((object)this.Lengths);
                builder.Append(", FolderLengths = ");
                builder.Append((object)this.FolderLengths);
                return true;
            }
            public static bool operator !=(KeyRecord left, KeyRecord right)
            {
                return !(left == right);
            }
            /// <summary>
            /// Two nulls are equal, a null left side equals no non-null right side, and otherwise
            /// Equals decides.
            /// </summary>
            public static bool operator ==(KeyRecord left, KeyRecord right)
            {
                return (object)left == (object)right || (object)left != null && left.Equals(right);
            }
            /// <summary>
            /// Mixes the same fields Equals compares, so equal records hash alike; the collection
            /// fields add reference-based hash codes for List and Dictionary.
            /// </summary>
            public override int GetHashCode()
            {
                return (((((((((EqualityComparer<Type>.Default.GetHashCode(this.EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.folder)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.table)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.kind)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.name)) * -1521134295 + EqualityComparer<IReadOnlyList<string>>.Default.GetHashCode(this.columns)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.referencedTable)) * -1521134295 + EqualityComparer<IReadOnlyList<string>>.Default.GetHashCode(this.referencedColumns)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(this.verified)) * -1521134295 + EqualityComparer<IReadOnlyDictionary<string, long>>.Default.GetHashCode(this.lengths)) * -1521134295 + EqualityComparer<IReadOnlyDictionary<string, long>>.Default.GetHashCode(this.folderLengths);
            }
            public override bool Equals(object obj)
            {
                return this.Equals(obj as KeyRecord);
            }
            /// <summary>
            /// Returns true at once for the same reference and false for null, then compares field
            /// by field.
            /// </summary>
            public bool Equals(KeyRecord other)
            {
                return (object)this == (object)other || (object)other != null && this.EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(this.folder, other.folder) && EqualityComparer<string>.Default.Equals(this.table, other.table) && EqualityComparer<string>.Default.Equals(this.kind, other.kind) && EqualityComparer<string>.Default.Equals(this.name, other.name) && EqualityComparer<IReadOnlyList<string>>.Default.Equals(this.columns, other.columns) && EqualityComparer<string>.Default.Equals(this.referencedTable, other.referencedTable) && EqualityComparer<IReadOnlyList<string>>.Default.Equals(this.referencedColumns, other.referencedColumns) && EqualityComparer<bool>.Default.Equals(this.verified, other.verified) && EqualityComparer<IReadOnlyDictionary<string, long>>.Default.Equals(this.lengths, other.lengths) && EqualityComparer<IReadOnlyDictionary<string, long>>.Default.Equals(this.folderLengths, other.folderLengths);
            }
            /// <summary>
            /// Shallow copy: the new record shares this record's lists and dictionaries.
            /// </summary>
            public KeyRecord Clone()
            {
                return new KeyRecord(this);
            }
            private KeyRecord(KeyRecord original)
            {
                this.folder = original.folder;
                this.table = original.table;
                this.kind = original.kind;
                this.name = original.name;
                this.columns = original.columns;
                this.referencedTable = original.referencedTable;
                this.referencedColumns = original.referencedColumns;
                this.verified = original.verified;
                this.lengths = original.lengths;
                this.folderLengths = original.folderLengths;
            }
            /// <summary>
            /// Hands back the fields in constructor order, so positional deconstruction lines up
            /// with the constructor's parameters.
            /// </summary>
            public void Deconstruct(out string folder, out string table, out string kind, out string Name, out IReadOnlyList<string> columns, out string ReferencedTable, out IReadOnlyList<string> ReferencedColumns, out bool verified, out IReadOnlyDictionary<string, long> lengths, out IReadOnlyDictionary<string, long> FolderLengths)
            {
                folder = this.Folder;
                table = this.Table;
                kind = this.Kind;
                Name = this.Name;
                columns = this.Columns;
                ReferencedTable = this.ReferencedTable;
                ReferencedColumns = this.ReferencedColumns;
                verified = this.Verified;
                lengths = this.Lengths;
                FolderLengths = this.FolderLengths;
            }
        }
        /// <summary>
        /// Key file looked up directly inside each folder; ReadKeyFiles and IsFolderUnchanged use
        /// the same literal.
        /// </summary>
        internal const string KeyFileName = "_keys.ndjson";
        /// <summary>
        /// Property whose presence makes a line folder metadata rather than a key; ReadKeyFiles
        /// checks the same literal.
        /// </summary>
        private const string KeysMarker = "@keys";
        /// <summary>
        /// Collects the keys of every folder that holds a key file, in folder order and then line
        /// order; folders without one add nothing. Each non-blank line is one JSON object. A line
        /// that fails to parse, or lacks table, kind or columns, is logged as a warning with its
        /// line number and skipped, and the rest of the file is still read.
        /// </summary>
        internal static List<KeyRecord> ReadKeyFiles(GlobalState state, ExecutionOptions options, IEnumerable<string> folders)
        {
            List<KeyRecord> keys = new List<KeyRecord>();
            foreach (string folder in folders)
            {
                string keyFile = Path.Combine(folder, "_keys.ndjson");
                if (File.Exists(keyFile))
                {
                    int lineNumber = 0;
                    // Reset per folder, so folder lengths carry only from a marker line to the key
                    // lines after it in the same file; a later marker replaces an earlier one.
                    Dictionary<string, long> folderLengths = null;
                    foreach (string line in File.ReadLines(keyFile))
                    {
                        // Counts blank lines too, so the number in a warning matches the file's
                        // own line numbering.
                        lineNumber++;
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            try
                            {
                                JObject entry = JObject.Parse(line);
                                // A marker line never yields a key.
                                JToken marker = entry["@keys"];
                                if (marker != null)
                                {
                                    JObject markerLengths;
                                    // Only an object marker holding a "lengths" object updates the
                                    // folder lengths; a marker of another shape is skipped and
                                    // leaves the earlier lengths in place.
                                    if ((markerLengths = (marker as JObject)?["lengths"] as JObject) != null)
                                    {
                                        // Null values become -1; the ignore-case comparer lets
                                        // file names match in any case.
                                        folderLengths = markerLengths.Properties().ToDictionary<JProperty, string, long>((JProperty property) => property.Name, (JProperty property) => ((long?)property.Value).GetValueOrDefault(-1L), StringComparer.OrdinalIgnoreCase);
                                    }

                                    continue;
                                }

                                // A missing table or kind throws InvalidDataException, which the
                                // catch below turns into a skipped line.
                                string table = (string)entry["table"] ?? throw new InvalidDataException("A key names no table.");
                                string kind = (string)entry["kind"] ?? throw new InvalidDataException("A key has no kind.");
                                JArray columnsArray;
                                // Null column entries become empty strings so the check below
                                // rejects them; a missing array gives an empty list, rejected the
                                // same way.
                                List<string> columns = ((columnsArray = entry["columns"] as JArray) != null) ? columnsArray.Select<JToken, string>((JToken column) => (string)column ?? string.Empty).ToList<string>() : new List<string>();
                                JArray referencedColumnsArray;
                                List<string> referencedColumns = ((referencedColumnsArray = entry["referencedColumns"] as JArray) != null) ? referencedColumnsArray.Select<JToken, string>((JToken column) => (string)column ?? string.Empty).ToList<string>() : null;
                                JObject lengthsObject;
                                // Missing lengths give an empty dictionary, for which
                                // DetermineGuarantee returns Declared.
                                Dictionary<string, long> lengths = ((lengthsObject = entry["lengths"] as JObject) != null) ? lengthsObject.Properties().ToDictionary<JProperty, string, long>((JProperty property) => property.Name, (JProperty property) => ((long?)property.Value).GetValueOrDefault(-1L), StringComparer.OrdinalIgnoreCase) : new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
                                if (columns.Count == 0 || columns.Any<string>(string.IsNullOrEmpty))
                                {
                                    throw new InvalidDataException("A key has no columns.");
                                }

                                // Example: after a marker line
                                // {"@keys":{"lengths":{"a.ndjson":10}}}, a key with "folder": true
                                // gets that dictionary and a key without it gets null. A folder
                                // key with no marker before it gets an empty dictionary, which
                                // IsFolderUnchanged treats as changed.
                                IReadOnlyDictionary<string, long> keyFolderLengths = ((bool?)entry["folder"]).GetValueOrDefault() ? (folderLengths ?? new Dictionary<string, long>()) : null;
                                // "name" and "referencedTable" are optional and may be null; all
                                // folder keys after one marker share the same dictionary instance.
                                keys.Add(new KeyRecord(folder, table, kind, (string)entry["name"], columns, (string)entry["referencedTable"], referencedColumns, ((bool?)entry["verified"]).GetValueOrDefault(), lengths, keyFolderLengths));
                            }
                            catch (Exception exception) when (exception is Newtonsoft.Json.JsonReaderException || exception is InvalidDataException || exception is FormatException || exception is InvalidCastException || exception is ArgumentException)
                            {
                                DraritixTrace.WriteLine(state, options, $"Line {lineNumber:N0} of '{keyFile}' left out: {exception.Message}", "itgendmy084", LoggingLevel.Warning);
                            }
                        }
                    }
                }
            }

            return keys;
        }
        /// <summary>
        /// Applies the keys to the table definitions and returns, for each table, the tables whose
        /// keys rest on its file. tablePaths maps table names to data files; tablesChanged lists
        /// tables whose rows changed, and any key touching them is graded Declared. For tables that
        /// have keys, UniqueKeys and ForeignKeys are replaced, not merged.
        /// </summary>
        internal static Dictionary<string, HashSet<string>> ComputeTableDependencies(GlobalState state, ExecutionOptions options, IReadOnlyList<KeyRecord> keys, IReadOnlyDictionary<string, ObjectDefinition> definitions, IReadOnlyDictionary<string, string> tablePaths, ICollection<string> tablesChanged)
        {
            // Full paths of all table files; a file a key relies on that is not among them counts
            // as dirty.
            HashSet<string> pathsInEffect = new HashSet<string>(tablePaths.Values.Select<string, string>(Path.GetFullPath), StringComparer.OrdinalIgnoreCase);
            // Reverse of tablePaths on full paths; when two tables share a path, the later one
            // wins.
            Dictionary<string, string> tableOfPath = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, HashSet<string>> dependents = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            // Cache behind GetFileLength, shared by all keys, so each file is measured at most
            // once per call.
            Dictionary<string, long?> lengthOfFile = new Dictionary<string, long?>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, string> tablePath in tablePaths)
            {
                tableOfPath[Path.GetFullPath(tablePath.Value)] = tablePath.Key;
            }

            // First pass: a key whose recorded lengths cover another table's file depends on that
            // table. Example: a key of "orders" recording "customers.ndjson", which tablePaths
            // maps to "customers", adds "orders" to dependents["customers"]; files of the key's
            // own or referenced table add nothing.
            foreach (KeyRecord key in keys)
            {
                foreach (string lengthFile in key.Lengths.Keys)
                {
                    string dependentTable;
                    if (tableOfPath.TryGetValue(Path.GetFullPath(Path.Combine(key.Folder, lengthFile)), out dependentTable) && !ColumnNameComparer.Equals(dependentTable, key.Table) && !ColumnNameComparer.Equals(dependentTable, key.ReferencedTable))
                    {
                        HashSet<string> dependentSet;
                        if (!dependents.TryGetValue(dependentTable, out dependentSet))
                        {
                            dependentSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                            dependents[dependentTable] = dependentSet;
                        }

                        dependentSet.Add(key.Table);
                    }
                }
            }

            // Second pass: folder keys make every table whose file sits directly in their folder a
            // dependency. Grouping by full path merges one folder written in different ways.
            foreach (IGrouping<string, KeyRecord> folderGroup in keys.Where<KeyRecord>((KeyRecord record) => record.FolderLengths != null).GroupBy<KeyRecord, string>((KeyRecord record) => Path.GetFullPath(record.Folder), StringComparer.OrdinalIgnoreCase))
            {
                HashSet<string> folderTables = new HashSet<string>(folderGroup.Select<KeyRecord, string>((KeyRecord record) => record.Table), StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, string> pathEntry in tableOfPath)
                {
                    // Trailing separators are trimmed because GetDirectoryName returns none; e.g.
                    // folder "C:\data\" compares as "C:\data" against "C:\data\x.ndjson".
                    if (string.Equals(Path.GetDirectoryName(pathEntry.Key), folderGroup.Key.TrimEnd(new char[]
                    {
                        Path.DirectorySeparatorChar,
                        Path.AltDirectorySeparatorChar
                    }), StringComparison.OrdinalIgnoreCase))
                    {
                        HashSet<string> existing;
                        // An existing set is merged into a new set; otherwise the folder's set
                        // itself is stored, so several tables of one folder can hold the same
                        // instance.
                        dependents[pathEntry.Value] = dependents.TryGetValue(pathEntry.Value, out existing) ? new HashSet<string>(existing.Concat<string>(folderTables), StringComparer.OrdinalIgnoreCase) : folderTables;
                    }
                }
            }

            // Per-folder results of IsFolderUnchanged, keyed by full path.
            Dictionary<string, bool> folderUnchanged = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            int promised = 0;
            // Third pass, per table; keys of a table without a definition are skipped.
            foreach (IGrouping<string, KeyRecord> tableGroup in keys.GroupBy<KeyRecord, string>((KeyRecord record) => record.Table, StringComparer.OrdinalIgnoreCase))
            {
                ObjectDefinition definition;
                if (definitions.TryGetValue(tableGroup.Key, out definition))
                {
                    List<UniqueKeyDefinition> uniqueKeys = new List<UniqueKeyDefinition>();
                    List<ForeignKeyDefinition> foreignKeys = new List<ForeignKeyDefinition>();
                    foreach (KeyRecord key in tableGroup)
                    {
                        // Graded before the kind is checked, so the count also includes dropped
                        // foreign keys and keys of other kinds.
                        KeyGuarantee guarantee = DetermineGuarantee(key);
                        if (guarantee != KeyGuarantee.Declared)
                        {
                            promised++;
                        }

                        switch (key.Kind)
                        {
                            case "primary":
                            case "unique":
                                {
                                    bool isPrimary = key.Kind == "primary";
                                    if (isPrimary)
                                    {
                                        // A single-column primary key is taken only when no
                                        // composite key is set and the field is unset or already
                                        // that column; only this case records PrimaryKeyGuarantee.
                                        if (key.Columns.Count == 1 && definition.CompositePrimaryKeyFields == null && (definition.PrimaryKeyField == null || ColumnNameComparer.Equals(definition.PrimaryKeyField, key.Columns[0])))
                                        {
                                            definition.PrimaryKeyField = key.Columns[0];
                                            definition.PrimaryKeyGuarantee = guarantee;
                                        }
                                        else if (key.Columns.Count > 1 && definition.PrimaryKeyField == null && (definition.CompositePrimaryKeyFields == null || definition.CompositePrimaryKeyFields.SequenceEqual<string>(key.Columns, ColumnNameComparer)))
                                        {
                                            // Taken only when no single field is set and any
                                            // composite key already set has the same columns in
                                            // order; its guarantee is carried only by the unique
                                            // key added below.
                                            definition.CompositePrimaryKeyFields = key.Columns.ToArray<string>();
                                        }
                                        else
                                        {
                                            // A primary key that clashes with one already set
                                            // becomes a plain unique key. Example: with
                                            // PrimaryKeyField "id", a primary key on "code" is
                                            // added as unique, not primary.
                                            isPrimary = false;
                                        }
                                    }

                                    // Every primary or unique key is listed as a unique key,
                                    // whether or not it was taken as the primary key.
                                    uniqueKeys.Add(new UniqueKeyDefinition(key.Name, key.Columns, isPrimary, guarantee));
                                    break;
                                }
                            case "foreign":
                                {
                                    // A foreign key without a target, or with a different number
                                    // of columns on each side, is dropped silently.
                                    if (key.ReferencedTable == null || key.ReferencedColumns == null || key.ReferencedColumns.Count != key.Columns.Count)
                                    {
                                        break;
                                    }

                                    ObjectDefinition referenced;
                                    // For an unknown referenced table the name is kept as written,
                                    // the schema is null and the grade is Declared.
                                    string referencedSchema = definitions.TryGetValue(key.ReferencedTable, out referenced) ? referenced.SchemaName : null;
                                    foreignKeys.Add(new ForeignKeyDefinition(key.Name, key.Columns, referencedSchema, referenced?.TableName ?? key.ReferencedTable, key.ReferencedColumns, referenced == null ? KeyGuarantee.Declared : guarantee));
                                    break;
                                }
                        }
                    }
                    // Empty lists become null, replacing any earlier keys even when every key of
                    // the table was dropped.
                    definition.UniqueKeys = ((uniqueKeys.Count == 0) ? null : uniqueKeys);
                    definition.ForeignKeys = ((foreignKeys.Count == 0) ? null : foreignKeys);
                }
            }

            DraritixTrace.WriteLine(state, options, $"{keys.Count:N0} keys of replica tables read, of which {promised:N0} promised to the engine.", "itgendmy085", LoggingLevel.Debug, default(DateTime?), null, default(double?), keys.Count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, default(double?), default(Guid?));
            return dependents;

            // True when the folder still matches its marker: no *.ndjson file apart from the key
            // file is unlisted, every listed file keeps its recorded length, and every listed data
            // file is a table file in effect whose table did not change. The result is cached per
            // folder, so later keys of that folder reuse the first record's answer.
            bool IsFolderUnchanged(KeyRecord record)
            {
                string fullFolder = Path.GetFullPath(record.Folder);
                bool unchanged;
                if (folderUnchanged.TryGetValue(fullFolder, out unchanged))
                {
                    return unchanged;
                }

                // Empty folder lengths or a missing folder count as changed.
                unchanged = record.FolderLengths.Count != 0 && Directory.Exists(fullFolder);
                if (unchanged)
                {
                    // Any data file the marker does not list marks the folder as changed.
                    foreach (string file in Directory.EnumerateFiles(fullFolder, "*.ndjson"))
                    {
                        string fileName = Path.GetFileName(file);
                        if (!string.Equals(fileName, "_keys.ndjson", StringComparison.OrdinalIgnoreCase) && !record.FolderLengths.ContainsKey(fileName))
                        {
                            unchanged = false;
                            break;
                        }
                    }
                }

                if (unchanged)
                {
                    foreach (KeyValuePair<string, long> folderLength in record.FolderLengths)
                    {
                        string filePath = Path.Combine(fullFolder, folderLength.Key);
                        // Names starting with an underscore are only checked for length, not for
                        // belonging to a table.
                        bool isDataFile = !folderLength.Key.StartsWith("_", StringComparison.Ordinal);
                        string changedTable;
                        // A missing file has a null length and so never equals the recorded value.
                        if (GetFileLength(filePath) != folderLength.Value || isDataFile && (!pathsInEffect.Contains(filePath) || (tableOfPath.TryGetValue(filePath, out changedTable) && tablesChanged.Contains(changedTable))))
                        {
                            unchanged = false;
                            break;
                        }
                    }
                }

                folderUnchanged[fullFolder] = unchanged;
                return unchanged;
            }

            // Current byte length, or null if the file does not exist; cached, so a file that
            // changes during the call keeps its first measured length.
            long? GetFileLength(string path)
            {
                long? cachedLength;
                if (!lengthOfFile.TryGetValue(path, out cachedLength))
                {
                    long? length;
                    if (!File.Exists(path))
                    {
                        length = default(long?);
                    }
                    else
                    {
                        FileInfo info = new FileInfo(path);
                        length = info.Length;
                    }

                    cachedLength = length;
                    lengthOfFile[path] = cachedLength;
                }

                return cachedLength;
            }

            // Enforced only when the key is verified, has recorded lengths, its table and
            // referenced table did not change, every recorded file is a table file in effect with
            // an unchanged length and table, and, for folder keys, the folder is unchanged.
            // Example: a verified key with {"orders.ndjson": 1200} and that file still 1200 bytes
            // is Enforced; at 1300 bytes it is Declared.
            KeyGuarantee DetermineGuarantee(KeyRecord record)
            {
                if (!record.Verified || record.Lengths.Count == 0 || tablesChanged.Contains(record.Table) || (record.ReferencedTable != null && tablesChanged.Contains(record.ReferencedTable)))
                {
                    return KeyGuarantee.Declared;
                }

                foreach (KeyValuePair<string, long> recordLength in record.Lengths)
                {
                    string fullPath = Path.GetFullPath(Path.Combine(record.Folder, recordLength.Key));
                    // A recorded file that is not a table file in effect stays dirty.
                    bool isDirty = true;
                    if (pathsInEffect.Contains(fullPath))
                    {
                        string pathTable;
                        // Dirty when the length differs from the recorded one, including a missing
                        // file, or when the file's table changed.
                        isDirty = GetFileLength(fullPath) != recordLength.Value | (tableOfPath.TryGetValue(fullPath, out pathTable) && tablesChanged.Contains(pathTable));
                    }

                    if (isDirty)
                    {
                        return KeyGuarantee.Declared;
                    }
                }

                // The folder check comes last and applies only to keys marked "folder".
                if (record.FolderLengths != null && !IsFolderUnchanged(record))
                {
                    return KeyGuarantee.Declared;
                }

                return KeyGuarantee.Enforced;
            }
        }
        /// <summary>
        /// Lowers to Declared the primary key, unique keys and foreign keys of tableName, and in
        /// every other definition the foreign keys that reference it; all other keys keep their
        /// grade. Lists are replaced by new ones, not edited. Tables are matched with
        /// ColumnNameComparer against the dictionary key and against ReferencedTableName.
        /// </summary>
        internal static void WeakenReplicaKeys(GlobalState state, ExecutionOptions options, string tableName, IEnumerable<KeyValuePair<string, ObjectDefinition>> definitions)
        {
            foreach (KeyValuePair<string, ObjectDefinition> pair in definitions)
            {
                ObjectDefinition definition = pair.Value;
                bool isTable = ColumnNameComparer.Equals(pair.Key, tableName);
                if (isTable)
                {
                    // Set whether or not the definition has a primary key.
                    definition.PrimaryKeyGuarantee = KeyGuarantee.Declared;
                    if (definition.UniqueKeys != null)
                    {
                        definition.UniqueKeys = definition.UniqueKeys.Select<UniqueKeyDefinition, UniqueKeyDefinition>((UniqueKeyDefinition uniqueKey) => new UniqueKeyDefinition(uniqueKey.Name, uniqueKey.ColumnNames, uniqueKey.IsPrimaryKey, KeyGuarantee.Declared)).ToList<UniqueKeyDefinition>();
                    }
                }

                if (definition.ForeignKeys != null)
                {
                    // Definitions with no foreign key into the table stay as they are.
                    if (!isTable && !definition.ForeignKeys.Any<ForeignKeyDefinition>((ForeignKeyDefinition foreignKey) => ColumnNameComparer.Equals(foreignKey.ReferencedTableName, tableName)))
                    {
                        continue;
                    }

                    // On the table itself every foreign key is lowered; elsewhere only those
                    // pointing at it.
                    definition.ForeignKeys = definition.ForeignKeys.Select<ForeignKeyDefinition, ForeignKeyDefinition>((ForeignKeyDefinition foreignKey) => isTable || ColumnNameComparer.Equals(foreignKey.ReferencedTableName, tableName) ? new ForeignKeyDefinition(foreignKey.Name, foreignKey.ColumnNames, foreignKey.ReferencedSchemaName, foreignKey.ReferencedTableName, foreignKey.ReferencedColumnNames, KeyGuarantee.Declared) : foreignKey).ToList<ForeignKeyDefinition>();
                }
            }

            // Logged once per call, even when no definition matched.
            DraritixTrace.WriteLine(state, options, "The keys of replica table '" + tableName + "' and the foreign keys into it are declared only from now on: a statement changed its rows.", "itgendmy086", LoggingLevel.Debug);
        }
    }
}
