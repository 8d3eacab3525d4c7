/*
 * Clones the rows of a replica view that belong to one parent and gives each copy a new key, and
 * holds the small types that support replica tables. CopyReplicaRows reads the view's table under
 * the view entry's lock and picks rows by their parent column. Each copy gets the next free key,
 * and the old-to-new pair goes into viewKeyMap. Columns ending in _ID are passed to
 * RemapForeignKey, which finds the right map in keyMaps from the words of the column name. The
 * changed row list then replaces the table's rows before the lock is released. The rest are
 * accessors for connection settings, holders for cached tables, and a lookup index whose keys
 * match numbers by value.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider
    : GenericConnectionDataProvider,
        IFileManagementProvider,
        IDmlProvider,
        IDocumentManagement,
        IDummyReplicaDataProvider
{
    private void CopyReplicaRows(
        GlobalState gs,
        ExecutionOptions eo,
        string viewName,
        string keyColumn,
        string parentKeyColumn,
        decimal rootParentKey,
        string codeColumn,
        string newCodeValue,
        Dictionary<string, Dictionary<decimal, decimal>> keyMaps,
        Dictionary<decimal, decimal> viewKeyMap,
        bool includeDescendantsOf,
        Dictionary<decimal, decimal> parentMap = null)

    {
        // The view's file is loaded first, then its entry is read from replicaTables and its rows
        // are read under that entry's lock.
        EnsureFileLoaded(gs, eo, viewName);

        var viewEntry = replicaTables[viewName];
        LoadMessage
            retry;

        // retry starts as default, with a null Text, so the Write in the finally block logs
        // nothing unless LoadReplicaTable filled the message in.
        retry = default;
        try
        {
            // The lock is held from reading the rows through AssignResultSet. Any other code that
            // locks the same syncRoot cannot change the rows between finding the highest key and
            // storing the copies. Without it, two copies could get the same new key.
            lock (viewEntry.syncRoot)
            {
                var
                    baseTable = LoadReplicaTable(
                        gs,
                        eo,
                        viewEntry,
                        ref retry);

                var
                    viewFields = baseTable.ResultSet.Fields;

                // A table without a primary key gets index -1. A negative result from
                // FindColumnIndex is treated as a missing column.
                var idColumnIndex = baseTable.PrimaryKey == null ? -1 : FindColumnIndex(viewFields, baseTable.PrimaryKey);
                var scColumnIndex = FindColumnIndex(viewFields, keyColumn);

                // If either the key column or the parent column is missing, nothing is copied and
                // viewKeyMap stays as the caller passed it.
                if (idColumnIndex < 0 || scColumnIndex < 0)
                {
                    return;
                }

                decimal
                    maxId;

                // The search for the highest key starts at 0 and skips null keys. For keys 3, 7
                // and 12, the copies get 13, 14 and so on. If the table is empty, or all its keys
                // are zero or below, numbering starts at 1.
                maxId = 0;

                foreach (var row in baseTable.ResultSet.Data)
                {
                    if (row[idColumnIndex] != null)
                    {
                        maxId = Math.Max(maxId, Convert.ToDecimal(
                                row[idColumnIndex],
                                CultureInfo.InvariantCulture));
                    }
                }

                // newRows starts as a copy of the existing rows, so the originals stay and the
                // copies are added at the end. The loop below walks the original Data and not
                // newRows, so a new copy is never matched and copied again in the same pass.
                var
                    newRows = new List<ISparseArray>(baseTable.ResultSet.Data);

                foreach (var row in baseTable.ResultSet.Data
                    )
                {
                    // Without parentMap, a row is copied when its parent column equals
                    // rootParentKey. For example, with rootParentKey 5, a row whose APN_ID is 5 is
                    // copied. With parentMap, the row's parent value must be one of the map's old
                    // keys. For example, with {10→20, 11→21}, a row whose TBE_ID is 11 is copied.
                    // Rows with a null key or a null parent value are never copied.
                    if (row[idColumnIndex] != null
                        && row[scColumnIndex] != null
                        && (parentMap == null
                            ? Convert.ToDecimal(row[scColumnIndex], CultureInfo.InvariantCulture) == rootParentKey
                            : parentMap.ContainsKey(Convert.ToDecimal(row[scColumnIndex], CultureInfo.InvariantCulture)))
                        )
                    {
                        var
                            newRow = SparseArray.CreateWithPooling(
                                gs,
                                eo,
                                viewFields.Count, null, []
                                );

                        // The pre-increment hands out maxId + 1 and leaves maxId at the last key
                        // given, so each copy gets its own next key.
                        var
                            newSnId = ++maxId;

                        // The old key is recorded against its new key in viewKeyMap. If two rows
                        // share an old key, the later copy overwrites the earlier entry.
                        viewKeyMap[Convert.ToDecimal(row[idColumnIndex], CultureInfo.InvariantCulture)] = newSnId;

                        for (var i2 = 0; i2 < viewFields.Count; i2++)
                        {
                            var
                                value = row[i2];

                            var cn = viewFields[i2].Name;

                            // The branches are checked in order. The key column always gets the
                            // new key. Any other non-null column whose name ends in _ID is
                            // remapped, including the parent column, so it cannot also qualify for
                            // the code replacement.
                            if (i2 == idColumnIndex)
                            {
                                value = newSnId;
                            }
                            else if (value != null
                                     && cn.EndsWith("_ID", StringComparison.OrdinalIgnoreCase)
                                     )
                            {
                                // When keyMaps holds the map of the parent view, the copy's parent
                                // column now points at the copied parent and not at the original.
                                value = RemapForeignKey(cn, value, keyMaps);
                            }
                            else if (value is string v2
                                     && cn.Contains("APN", StringComparison.OrdinalIgnoreCase)
                                     && cn.EndsWith("_CODE", StringComparison.OrdinalIgnoreCase)
                                     && string.Equals(v2, codeColumn, StringComparison.OrdinalIgnoreCase)
                                    )
                            {
                                // A string in a column whose name contains APN and ends in _CODE
                                // is replaced when it equals the codeColumn argument, ignoring
                                // case. Other strings are copied unchanged.
                                value = newCodeValue;
                            }

                            // Each non-null value is written as text in the invariant culture and
                            // converted back to the field's .NET type. For example, a new key of
                            // decimal 13 becomes "13" and then the column's own type. Null values
                            // stay null.
                            newRow[i2] = value == null
                                ? null
                                : DataUtility.ConvertTo(
                                    gs,
                                    eo,
                                    viewFields[i2].DotnetDataTypeChecked,
                                    Convert.ToString(value, CultureInfo.InvariantCulture)
                                    );
                        }

                        // SealSharedRecord is called on each finished copy before it is added to
                        // the list.
                        DummyNdjsonTables.SealSharedRecord(gs, eo, newRow);

                        newRows.Add(newRow);
                    }

                }

                // The combined list of original rows and copies replaces the table's rows while
                // the lock is still held.
                AssignResultSet(
                    gs,
                    eo,
                    viewEntry,
                    baseTable,
                    newRows
                    );

                return;
            }
        }
        finally
        {
            // The finally block sits outside the lock, so the load message is written after the
            // lock is released. It is also written when copying throws.
            retry.Write(gs, eo);
        }

    }

    private static object RemapForeignKey(
        string columnName,
        object value,
        Dictionary<string, Dictionary<decimal, decimal>> keyMaps)
    {
        // The words of the column name before its last part are looked up, from the
        // last to the first, in the key maps of the copied tables; the first match
        // maps the old key to the new one.
        var
            words = columnName.ToLowerInvariant().Split('_');

        // Convert.ToDecimal throws on text that is not a number, so every column passed here must
        // hold a numeric key.
        var
            key = Convert.ToDecimal(value, CultureInfo.InvariantCulture);

        // The search starts at the next-to-last word, skipping the last part of the name. For
        // TBE_FROM_ID the words are tbe, from and id. "from" is looked up first, and if keyMaps
        // has no entry for it, "tbe" is tried next. The words are lower-cased, so keyMaps needs
        // lower-case keys unless its comparer ignores case. The prefixes in replicaViewRules, such
        // as tbe for TBE_ID, have exactly this form.
        for (var j2 = words.Length - 2; j2 >= 0; j2--)
        {
            if (keyMaps.TryGetValue(words[j2], out var copyMap))
            {
                // The first word with a map ends the search. If that map lacks the key, the
                // original value is kept and no earlier word is tried.
                return copyMap.TryGetValue(key, out var newKey) ? newKey : value;
            }
        }

        // When no word names a map, the original object is returned as it was, not the converted
        // decimal.
        return value;
    }

    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 12, 2);

    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 4);

    private static readonly MD5 md5Hasher
        = MD5.Create();

    // Descriptions of the sample data, key phrases the provider answers with.
    private static readonly ProviderGlossary DummyProviderGlossary = new(
        new ProviderGlossaryTerm[]
        {
            new("Sample Database",
                "The Dummy driver: a database held in memory with a fixed set of demo data, needing no account, network or platform.",
                "The Dummy driver, shown as Sample, answers from the memory of the process. It is meant for trying statements, learning the product, reproducing a question of the forum, demonstrations and documentation, and every automated test of the engine runs on it. Because it costs no calls and needs no credentials, it is the safe place to try a statement before running it on a real platform. Its data is the same on every machine and every day."),
            new("Demo Data",
                "The tables of the schema Demo: a fictitious project organisation with projects, persons, organisations, time sheets and invoices.",
                "The schema Demo holds 26 tables of a made-up company that runs projects, such as Projects (eleven rows), Persons, Organisations, TimeSheets, Tasks, Invoices, InvoiceLines, PriceLists and Units, with keys between them, plus the Dutch activity sectors in activitysectors and three PDF documents in documents. They suit examples of joins, aggregates and filters, as in select * from Projects@dummy."),
            new("Partition",
                "A part of the sample data container; there are four, named 1, 1A, ZZ143 C&A and International, of which one is selected at a time.",
                "The partitions let a user try the statement use and partition-specific features as on a platform with administrations. The default partition is 1. Only one partition can be selected, unless the attribute dummy-partition-count sets a number of partitions; then more are made, named P0005 and up, several can be selected at once, and reads run per partition in parallel."),
            new("Ignored Change",
                "An insert, update or delete on a sample table, which is accepted and has no effect, so the sample data never changes.",
                "Statements that change data can be tried without consequences: on the tables of the sample, such as activitysectors_dml, they run as on a real platform, need the same licence modules, and leave the rows as they were. Tables of a replica can be made writable in memory instead, see Replica."),
            new("Test Objects",
                "The tables of the schema System, made to test unusual cases: a name with spaces and symbols, binary data, row-level security and a table function.",
                "The schema System holds objects that are awkward on purpose: identifiertest, the empty table empty with\"space$#, binarytesttable with a blob, rls_test with a column acl$ for row-level security, and the table function func that returns its parameter. The package fenladex_dummy offers the function hello_world and the table function hello_world_tab to try PSQL."),
            new("Replica",
                "A copy of the tables of another database as NDJSON files, served by the Dummy driver, such as the Estate and Studio demo databases.",
                "With the attribute dummy-data-folders, the driver serves every NDJSON file in the folders as a table, so that Draritix Estate and Draritix Studio can log on without their Oracle database, as the user SAMPLE. The databases Estate demo (Dummy) and Studio demo (Dummy) are offered when such folders are present. A replica is read-only, unless its files or the attribute dummy-data-writable allow changes; changes then live in memory and are gone when the connection opens again. Logic of the original database, such as computed columns and reporting views, is reproduced in the driver."),
            new("NDJSON Table File",
                "The file format of a replica: a first line describing the table and its columns, then one JSON object per row.",
                "The first line holds @table with the name, schema, primary key, whether it is writable and the columns with their types. Booleans are Y and N, dates ISO in UTC and binary data Base64. A file whose name starts with an underscore holds settings, such as keys or view definitions, not a table. Rows are read on first use and read again when the file changes; a change of the first line needs a restart."),
            new("Rebase",
                "Moving the dates of a replica so that they fall around today, as if the demo data were recent.",
                "Demo data made at one moment would age; rebase shifts its dates relative to the clock when they are read. The attribute dummy-rebase sets which tables are rebased: 1 or empty for all rules, 0 for none, or a list of table names."),
            new("Reference Catalog",
                "The catalog Reference with public SQL test sets, such as Chinook, Sakila, Northwind, Spider and sqllogictest, as read-only tables.",
                "With the attribute dummy-reference-folders pointing at the NDJSON files of the repository reference-data, every file becomes a table Reference.<schema>.<table>, one schema per set: SqlLogicTest, PgRegress, Spider, WikiSql, Chinook, Sakila and Northwind. They serve to test and measure the engine on well-known data and queries. Sets marked for development only are not offered in a release build."),
            new("File Store",
                "Folders and files kept in memory by the Dummy driver, which Draritix Drive and the file browser show as the files of a platform.",
                "The driver offers folders with documents, such as Documents, Pictures and Samples with about 2,000 generated documents and large files of up to 5 GB whose contents are made only for the part read. Files can be added, changed, moved and deleted, in memory; the store starts afresh when the process starts. Connections that name the same store with the attribute dummy-file-store share it. Draritix Drive uses it for its demo database without an account."),
            new("Refusal Simulation",
                "Refusing every Nth call on purpose, set by the attribute dummy-refuse-every-nth-call, to show how a product handles a refusing platform.",
                "With dummy-refuse-every-nth-call set, the driver refuses every Nth call, waits a quarter of a second and tries again, so the statement still succeeds but the progress panel shows the refusals and waits as with a real platform. The general attributes for slot-based rate limits, such as slot-based-rate-limit-slots, make the driver spread its calls as under the limits of a platform."),
        });

    /// <summary>
    /// The steps to copy an application: each view, its prefix, the flag that includes it,
    /// and the column and prefix of its parent.
    /// </summary>
    private static readonly DummyProvider.ReplicaViewRule[] replicaViewRules
        = new[]
        {
            new DummyProvider.ReplicaViewRule("fenladex_tables_v", "tbe", "p_incl_tbe", "APN_ID", "apn"),
            new DummyProvider.ReplicaViewRule("fenladex_table_columns_v", "tcn", "p_incl_tcn", "TBE_ID", "tbe"),
            new DummyProvider.ReplicaViewRule("fenladex_indexes_v", "idx", "p_incl_idx", "TBE_ID", "tbe"),
            new DummyProvider.ReplicaViewRule("fenladex_index_columns_v", "icn", "p_incl_icn", "IDX_ID", "idx"),
            new DummyProvider.ReplicaViewRule("fenladex_ref_constraints_v", "rct", "p_incl_rct", "TBE_FROM_ID", "tbe"),
            new DummyProvider.ReplicaViewRule("fenladex_attribute_rules_v", "are", "p_incl_are", "TBE_ID", "tbe"),
            new DummyProvider.ReplicaViewRule("fenladex_views_v", "viw", "p_incl_viw_sc|p_incl_viw_hc", "APN_ID", "apn"),
            new DummyProvider.ReplicaViewRule("fenladex_view_columns_v", "vcn", "p_incl_vcn", "VIW_ID", "viw"),
            new DummyProvider.ReplicaViewRule("fenladex_codes_v", "cde", "p_incl_cde", "APN_ID", "apn"),
            new DummyProvider.ReplicaViewRule("fenladex_code_values_v", "cve", "p_incl_cve", "CDE_ID", "cde"),
            new DummyProvider.ReplicaViewRule("fenladex_glossaries_v", "gsy", "p_incl_gsy", "APN_ID", "apn"),
            new DummyProvider.ReplicaViewRule("fenladex_glossary_terms_v", "gtm", "p_incl_gtm", "GSY_ID", "gsy"),
        };

    /// <summary>
    /// The slot count is stored as RequestedPartitionCount.
    /// </summary>
    private int? GetSlotCount(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return RequestedPartitionCount;
    }

    /// <summary>
    /// ClearPartitionInfo runs after the new count is stored, so partition information based on the
    /// previous count is not kept.
    /// </summary>
    private void SetSlotCount(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, int? value)
    {
        RequestedPartitionCount = value;
        ClearPartitionInfo(gs, eo);
    }

    /// <summary>
    /// The slot limit is stored as refuseEveryNthCall.
    /// </summary>
    private int? GetSlotLimit(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return refuseEveryNthCall;
    }

    private void SetSlotLimit(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, int? value)
    {
        refuseEveryNthCall = value;
    }

    /// <summary>
    /// The schema name is stored as fileStoreName.
    /// </summary>
    private string GetSchemaName(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return fileStoreName;
    }

    private void SetSchemaName(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, string value)
    {
        fileStoreName = value;
    }

    private string GetFolderPath(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return folderPath;
    }

    /// <summary>
    /// Empty or whitespace-only text is stored as null, so readers of folderPath cannot tell a
    /// blank value from an unset one.
    /// </summary>
    private void SetFolderPath(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, string value)
    {
        folderPath = string.IsNullOrWhiteSpace(value) ? null : value;
    }

    private string GetReferenceFolder(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return dataFolderSetting;
    }

    /// <summary>
    /// A blank value becomes null here as well, the same as for the folder path.
    /// </summary>
    private void SetReferenceFolder(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, string value)
    {
        dataFolderSetting = string.IsNullOrWhiteSpace(value) ? null : value;
    }

    private bool? GetWritable(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return allTablesWritableSetting;
    }

    /// <summary>
    /// A null value is kept as null, so this setting has three states: unset, true and false.
    /// </summary>
    private void SetWritable(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, bool? value)
    {
        allTablesWritableSetting = value;
    }

    private string GetFileStore(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep)
    {
        return fileStore;
    }

    /// <summary>
    /// The value is stored as given. Unlike the folder setters, blank text is not turned into null.
    /// </summary>
    private void SetFileStore(GlobalState gs, ExecutionOptions eo, SqlExecutionStep _sqlExecutionStep, string value)
    {
        fileStore = value;
    }

    /// <summary>
    /// Holds three replica tables and a sequence number. All members are set in the constructor and
    /// are read-only afterwards.
    /// </summary>
    private sealed class CachedTable
    {
        internal CachedTable(DummyNdjsonTables.ReplicaTable firstTable, DummyNdjsonTables.ReplicaTable secondTable, long sequence, DummyNdjsonTables.ReplicaTable thirdTable)
        {
            FirstTable = firstTable;
            SecondTable = secondTable;
            Sequence = sequence;
            ThirdTable = thirdTable;
        }

        internal DummyNdjsonTables.ReplicaTable FirstTable { get; }

        internal DummyNdjsonTables.ReplicaTable SecondTable { get; }

        internal long Sequence { get; }

        internal DummyNdjsonTables.ReplicaTable ThirdTable { get; }
    }

    /// <summary>
    /// Holds two replica tables and a list of tables, all set once in the constructor.
    /// </summary>
    private sealed class CachedView
    {
        internal CachedView(DummyNdjsonTables.ReplicaTable firstTable, DummyNdjsonTables.ReplicaTable secondTable, IReadOnlyList<DummyNdjsonTables.ReplicaTable> tables)
        {
            FirstTable = firstTable;
            SecondTable = secondTable;
            Tables = tables;
        }

        internal DummyNdjsonTables.ReplicaTable FirstTable { get; }

        internal DummyNdjsonTables.ReplicaTable SecondTable { get; }

        internal IReadOnlyList<DummyNdjsonTables.ReplicaTable> Tables { get; }
    }

    /// <summary>
    /// A replica table with a lazily built index of its rows by the value of one column.
    /// </summary>
    private sealed class ReplicaLookup
    {
        internal ReplicaLookup(int index, string prefix, string flag, DummyNdjsonTables.ReplicaTable table, int keyColumnIndex)
        {
            Index = index;
            Prefix = prefix;
            Flag = flag;
            Table = table;
            KeyColumnIndex = keyColumnIndex;
        }

        internal int Index { get; }

        internal string Prefix { get; }

        internal string Flag { get; }

        internal DummyNdjsonTables.ReplicaTable Table { get; }

        internal int KeyColumnIndex { get; }

        /// <summary>
        /// The index is null until the first FindRow call.
        /// </summary>
        private Dictionary<LookupKey, ISparseArray> sparseArraysByValue;

        /// <summary>
        /// The index is built on the first call and kept, so rows added to Table afterwards are not
        /// found. A null rawValue is not a string, so Convert.ToDecimal turns it into 0 and it
        /// matches a row whose key is 0.
        /// </summary>
        internal ISparseArray FindRow(object rawValue)
        {
            sparseArraysByValue ??= BuildIndex(Table, KeyColumnIndex);
            return sparseArraysByValue.TryGetValue(LookupKey.FromValue(rawValue), out var sparseArray) ? sparseArray : null;
        }

        private static Dictionary<LookupKey, ISparseArray> BuildIndex(DummyNdjsonTables.ReplicaTable replicaTable, int valueIndex)
        {
            var index = new Dictionary<LookupKey, ISparseArray>();

            foreach (var row in replicaTable.ResultSet.Data)
            {
                var rawValue = row[valueIndex];

                // Rows with a null key are never added to the index.
                if (rawValue == null)
                {
                    continue;
                }

                var key = LookupKey.FromValue(rawValue);

                // When keys repeat, the first row in table order is kept and later rows with the
                // same key are ignored.
                if (!index.ContainsKey(key))
                {
                    index[key] = row;
                }
            }

            return index;
        }
    }

    /// <summary>
    /// Pairs a lookup with a depth. Both are set once in the constructor.
    /// </summary>
    private sealed class LookupBinding
    {
        internal LookupBinding(ReplicaLookup lookup, int depth)
        {
            Lookup = lookup;
            Depth = depth;
        }

        internal ReplicaLookup Lookup { get; }

        internal int Depth { get; }
    }

    /// <summary>
    /// Pairs a name-to-name dictionary with a position. Both are set once.
    /// </summary>
    private sealed class ColumnMapping
    {
        internal ColumnMapping(Dictionary<string, string> mapping, int position)
        {
            Mapping = mapping;
            Position = position;
        }

        internal Dictionary<string, string> Mapping { get; }

        internal int Position { get; }
    }

    /// <summary>
    /// A key for a lookup value: numbers, and text that reads back exactly as a number,
    /// compare by value; other text compares ordinally.
    /// </summary>
    private readonly struct LookupKey : IEquatable<LookupKey>
    {
        /// <summary>
        /// The format has no group separators, up to 29 optional decimals and no trailing zeros.
        /// For example, 1.50m formats as "1.5".
        /// </summary>
        private const string NumberFormat = "0.#############################";

        private readonly decimal number;

        private readonly string textValue;

        private LookupKey(decimal number, string textValue)
        {
            this.number = number;
            this.textValue = textValue;
        }

        /// <summary>
        /// Values that are not strings are converted with Convert.ToDecimal, so whole numbers,
        /// doubles and decimals of equal value give the same key. Other types throw. For example, 7
        /// and "7" match, but "7.0" stays text because it formats back as "7".
        /// </summary>
        internal static LookupKey FromValue(object rawValue)
        {
            if (rawValue is string text)
            {
                return TryParseExact(text, out var number)
                    ? new LookupKey(Normalize(number), null)
                    : new LookupKey(0m, text);
            }

            return new LookupKey(Normalize(Convert.ToDecimal(rawValue, CultureInfo.InvariantCulture)), null);
        }

        /// <summary>
        /// Parses text as a number only when the number formats back to exactly the same text.
        /// </summary>
        private static bool TryParseExact(string text, out decimal number)
        {
            // Text is rejected when it is empty, longer than 64 characters, or not a plain number.
            // Only a leading sign and a decimal point are allowed, with no exponent, spaces or
            // thousands separators.
            if (text.Length == 0 || text.Length > 64
                || !decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
            {
                number = 0m;
                return false;
            }

            // The 64-character buffer is on the stack. Any decimal formatted this way, at most 29
            // digits plus a sign and a point, fits in it.
            Span<char> roundTrip = stackalloc char[64];

            // The text counts as a number only if formatting it gives back the same characters.
            // For example, "+5" and "007" both parse but format as "5" and "7", so they stay text
            // keys.
            return number.TryFormat(roundTrip, out var roundTripLength, NumberFormat, CultureInfo.InvariantCulture)
                && roundTrip[..roundTripLength].SequenceEqual(text.AsSpan());
        }

        /// <summary>
        /// Normalizes the scale of the number.
        /// </summary>
        private static decimal Normalize(decimal number)
        {
            // Dividing by 1 written with 28 decimal zeros drops trailing zeros from the scale. For
            // example, 2.50m becomes 2.5m, so equal values also have the same representation.
            return number / 1.0000000000000000000000000000m;
        }

        /// <summary>
        /// A text key equals only a text key with exactly the same characters. A number key equals
        /// only a number key with the same value, so the text "abc" never matches a number.
        /// </summary>
        public bool Equals(LookupKey other)
        {
            return textValue is not null
                ? string.Equals(textValue, other.textValue, StringComparison.Ordinal)
                : other.textValue is null && number == other.number;
        }

        public override bool Equals(object obj)
        {
            return obj is LookupKey other && Equals(other);
        }

        /// <summary>
        /// The hash follows the same split as Equals, so keys that are equal always land in the
        /// same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return textValue is not null ? StringComparer.Ordinal.GetHashCode(textValue) : number.GetHashCode();
        }
    }

    private sealed class CachedPartition
    {
        /// <summary>
        /// volatile makes reads without the lock see the most recently stored table reference.
        /// syncRoot is there for code that replaces it.
        /// </summary>
        internal volatile DummyNdjsonTables.ReplicaTable table;

        internal string sourcePath;

        internal DateTime loadedAt;

        internal readonly object syncRoot = new object();

        internal CachedPartition(DummyNdjsonTables.ReplicaTable table)
        {
            this.table = table;
        }
    }

    /// <summary>
    /// A default LoadMessage has a null Text, so its Write logs nothing.
    /// </summary>
    private struct LoadMessage
    {
        internal string Text;

        internal string Category;

        internal LoggingLevel Level;

        internal void Write(GlobalState gs, ExecutionOptions eo)
        {
            if (Text != null)
            {
                DraritixTrace.WriteLine(gs, eo, Text, Category, Level);
            }
        }
    }

    /// <summary>
    /// Flag can hold more than one name separated by "|", as in the rule for fenladex_views_v.
    /// </summary>
    private readonly record struct ReplicaViewRule(string TableName, string Prefix, string Flag, string ParentColumn, string ParentPrefix)
    {
        /// <summary>
        /// The output uses the label StudioCopyStep and not the type name. For the first rule it
        /// gives StudioCopyStep { Table = fenladex_tables_v, Prefix = tbe, Flag = p_incl_tbe,
        /// ParentColumn = APN_ID, ParentPrefix = apn }.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("StudioCopyStep");
            builder.Append(" { ");

            if (AppendFields(builder))
            {
                builder.Append(' ');
            }

            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// This method always appends all five fields and returns true, so a space is always
        /// written before the closing brace.
        /// </summary>
        private bool AppendFields(StringBuilder builder)
        {
            builder.Append("Table = ");
            builder.Append(TableName);
            builder.Append(", Prefix = ");
            builder.Append(Prefix);
            builder.Append(", Flag = ");
            builder.Append(Flag);
            builder.Append(", ParentColumn = ");
            builder.Append(ParentColumn);
            builder.Append(", ParentPrefix = ");
            builder.Append(ParentPrefix);
            return true;
        }
    }
}
