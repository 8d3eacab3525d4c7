using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace BusinessData;

/// <summary>
/// Enriches the results of the replicated repository tables with derived columns.
///
/// <para>Each supported table gets an enricher that fills in natural keys, labels,
/// translations, data type descriptions and flags. Columns of parent rows are copied
/// into rows that reference them by id.</para>
///
/// <para>Enriched results are cached per table together with a fingerprint of the
/// source results and translations they were computed from.</para>
/// </summary>
internal static class ReplicaResultCache
{
    /// <summary>
    /// Results with more rows than this are enriched but not cached.
    /// </summary>
    private const int MaxCacheableResultRows = 250000;

    private const string CACHE_COLUMNS_ONLY_SUFFIX = "|columns-only";
    private const string COLUMN_MAN_CHANGES_ALLOWED = "man_apn_changes_allowed_flag";
    private const string COLUMN_MAB_CHANGES_ALLOWED = "mab_apn_changes_allowed_flag";
    private const string COLUMN_POSTFIX_I18N = "_I18N";
    private const string COLUMN_POSTFIX_I18N_REF = "_I18N_REF";
    private const string COLUMN_POSTFIX_REF = "_REF";
    private const string COLUMN_VALUE_TRUE = "Y";
    private const string STORED_BOOLEAN_TRUE = "Y";
    private const string STORED_BOOLEAN_FALSE = "N";
    private const int NAME_POSTFIX_LENGTH = 3;
    private const char TLN_TEXT_TRANSLATION_PLACEHOLDER = '{';
    private const int TLN_TEXT_TRANSLATION_SIMPLIFICATION_STEPS = 3;

    private static readonly CultureInfo NumberCultureInfo = CultureInfo.InvariantCulture;

    /// <summary>
    /// Table names match ignoring case. A table with an empty shaper, like fenladex_languages_v, still
    /// gets parent columns, defaults and translations.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, RowEnricher> CACHE_FORMATS = new Dictionary<string, RowEnricher>(StringComparer.OrdinalIgnoreCase)
    {
        ["fenladex_apn_languages_v"] = FormatApplicationLanguage,
        ["fenladex_attribute_rules_v"] = FormatAttributeRule,
        ["fenladex_code_values_v"] = FormatCodeValue,
        ["fenladex_functions_v"] = FormatFunction,
        ["fenladex_application_users_v"] = FormatApplicationUser,
        ["fenladex_glossaries_v"] = FormatGlossary,
        ["fenladex_glossary_terms_v"] = FormatTerm,
        ["fenladex_interactions_v"] = FormatInteraction,
        ["fenladex_licenses_v"] = (lookup, row) =>
        {
            // Seq 1234 gives the key "1,234".
            row.SetValue("lce_nk", FormatInteger(row.GetDecimal("lce_seq")));
        },
        ["fenladex_settings_v"] = (lookup, row) =>
        {
            row.SetValue("stg_nk", row.GetString("stg_dummy"));
            row.SetValue("stg_label", "STG");
        },
        ["fenladex_transactions_v"] = FormatTransaction,
        ["fenladex_ws_cache_v"] = (lookup, row) =>
        {
            row.SetValue("wce_nk", FormatInteger(row.GetDecimal("wce_seq")));
            row.SetValue("wce_label", Concatenate(
                FormatInteger(row.GetDecimal("wce_seq")),
                " - ",
                row.GetString("wce_request_url")));
        },
        ["fenladex_index_columns_v"] = FormatIndexColumn,
        ["fenladex_indexes_v"] = FormatIndex,
        ["fenladex_languages_v"] = (lookup, row) => { },
        ["fenladex_module_view_usages_v"] = FormatModuleView,
        ["fenladex_modules_v"] = FormatModule,
        ["fenladex_ref_constraints_v"] = FormatReferenceConstraint,
        ["fenladex_role_functions_v"] = FormatRoleFunction,
        ["fenladex_table_columns_v"] = FormatTableColumn,
        ["fenladex_tables_v"] = FormatTable,
        ["fenladex_translations_v"] = FormatTranslation,
        ["fenladex_user_roles_v"] = FormatUserRole,
        ["fenladex_view_columns_v"] = FormatViewColumn,
        ["fenladex_view_elements_v"] = FormatViewElement,
        ["fenladex_views_v"] = FormatView,
    };

    /// <summary>
    /// Shared by all contexts, with one entry per key. Each entry keeps its source and enriched
    /// result alive until the key is overwritten; nothing here removes entries.
    /// </summary>
    private static readonly ConcurrentDictionary<string, CachedResult> CACHE_VIEW_RESULT_CACHE = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Columns of a parent table copied into rows that reference it by id.
    /// </summary>
    private static readonly JoinSpec[] RELATED_ROW_RELATIONS =
    {
        new("APN_VIW_", "APN_VIW_ID", "fenladex_applications_v", "APN_"),
        new("APN_TBE_", "APN_TBE_ID", "fenladex_applications_v", "APN_"),
        new("APN_IDX_", "APN_IDX_ID", "fenladex_applications_v", "APN_"),
        new("APN_MDE_", "APN_MDE_ID", "fenladex_applications_v", "APN_"),
        new("APN_FROM_", "APN_FROM_ID", "fenladex_applications_v", "APN_"),
        new("APN_TO_", "APN_TO_ID", "fenladex_applications_v", "APN_"),
        new("APN_PE_", "APN_PE_ID", "fenladex_applications_v", "APN_"),
        new("APN_VET_", "APN_VET_ID", "fenladex_applications_v", "APN_"),
        new("APN_LGE_", "APN_LGE_ID", "fenladex_languages_v", "LGE_"),
        new("TBE_FROM_", "TBE_FROM_ID", "fenladex_tables_v", "TBE_"),
        new("TBE_TO_", "TBE_TO_ID", "fenladex_tables_v", "TBE_"),
        new("TBE_IDX_", "TBE_IDX_ID", "fenladex_tables_v", "TBE_"),
        new("TBE_TCN_", "TBE_TCN_ID", "fenladex_tables_v", "TBE_"),
        new("TCN_FROM_", "TCN_FROM_ID", "fenladex_table_columns_v", "TCN_"),
        new("TCN_TO_", "TCN_TO_ID", "fenladex_table_columns_v", "TCN_"),
        new("VIW_VET_", "VIW_VET_ID", "fenladex_view_elements_v", "VET_"),
        new("MDE_PE_", "MDE_PE_ID", "fenladex_modules_v", "MDE_"),
        new("MLE_PE_", "MLE_PE_ID", "fenladex_module_languages_v", "MLE_"),
        new("APN_", "APN_ID", "fenladex_applications_v", "APN_"),
        new("TBE_", "TBE_ID", "fenladex_tables_v", "TBE_"),
        new("TCN_", "TCN_ID", "fenladex_table_columns_v", "TCN_"),
        new("VIW_", "VIW_ID", "fenladex_views_v", "VIW_"),
        new("VET_", "VET_ID", "fenladex_view_elements_v", "VET_"),
        new("IDX_", "IDX_ID", "fenladex_indexes_v", "IDX_"),
        new("LGE_", "LGE_ID", "fenladex_languages_v", "LGE_"),
        new("ALE_", "ALE_ID", "fenladex_apn_languages_v", "ALE_"),
        new("MDE_", "MDE_ID", "fenladex_modules_v", "MDE_"),
        new("MLE_", "MLE_ID", "fenladex_module_languages_v", "MLE_"),
        new("CDE_", "CDE_ID", "fenladex_codes_v", "CDE_"),
        new("RLE_", "RLE_ID", "fenladex_roles_v", "RLE_"),
        new("USR_", "USR_ID", "fenladex_users_v", "USR_"),
        new("FTN_", "FTN_ID", "fenladex_functions_v", "FTN_"),
        new("GSY_", "GSY_ID", "fenladex_glossaries_v", "GSY_"),
    };

    private static readonly Regex TLN_TEXT_CONTROL_CHARACTER_PATTERN = new(@"\\u([0-9a-fA-F]{4})", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Matches an optional leading ? or &amp;, then either a {res:...} key without braces, &amp; or
    /// ? inside, or a run of digits.
    /// </summary>
    private static readonly Regex TLN_TEXT_TRANSLATION_PLACEHOLDER_PATTERN = new(@"(\?|&|)(\{res:[^{}&?]*\}|([0-9]+))", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Shapes one row of an enriched table.
    /// </summary>
    private delegate void RowEnricher(ReplicaLookup lookup, RowValues row);

    /// <summary>
    /// Kind of a column, deciding how written values are stored.
    /// </summary>
    private enum ColumnKind
    {
        Unspecified,
        Boolean,
        String,
        Decimal
    }

    /// <summary>
    /// Determines whether <paramref name="normalizedTableName"/> is a table whose
    /// results are enriched here.
    /// </summary>
    /// <param name="normalizedTableName">
    /// the table name, lower-case and normalized.
    /// </param>
    ///
    /// <returns>
    /// <c>true</c> when the table has an enricher.
    /// </returns>
    internal static bool IsCached(string normalizedTableName)
    {
        // Null names are not enriched.
        return normalizedTableName != null && CACHE_FORMATS.ContainsKey(normalizedTableName);
    }

    /// <summary>
    /// Retrieves the result of a table from the context and enriches it.
    /// </summary>
    /// <param name="context">
    /// the context issuing the fetch.
    /// </param>
    /// <param name="normalizedTableName">
    /// the table name as requested, lower-case and normalized.
    /// </param>
    ///
    /// <returns>
    /// the enriched result, or <c>null</c> when the context has no result for the table.
    /// </returns>
    internal static ResultSet LoadTable(DummyReplicaContext context, string normalizedTableName)
    {
        ResultSet result = context.GetResultSet(normalizedTableName);
        if (result != null)
        {
            return ApplyTableEnrichment(context, normalizedTableName, result);
        }

        return null;
    }

    /// <summary>
    /// Enriches the result of a table with the derived columns, related rows,
    /// labels, translations and boolean normalization.
    /// </summary>
    /// <param name="context">
    /// the context issuing the fetch.
    /// </param>
    /// <param name="normalizedTableName">
    /// the table name, lower-case and normalized.
    /// </param>
    /// <param name="data">
    /// the raw fetch.
    /// </param>
    ///
    /// <returns>
    /// the enriched result, or <paramref name="data"/> when the table has no enricher.
    /// </returns>
    internal static ResultSet ApplyTableEnrichment(DummyReplicaContext context, string normalizedTableName, ResultSet data)
    {
        // A null or unknown table name returns the raw result, which is neither copied nor cached.
        if (normalizedTableName == null || !CACHE_FORMATS.TryGetValue(normalizedTableName, out RowEnricher format))
        {
            // Not an enriched table: return the base result unchanged.

            return data;
        }

        // Every call, cache hit or not, fetches all auxiliary tables from the context to build the
        // fingerprint.
        string sourceFingerprint = BuildSourceFingerprint(context, normalizedTableName, data);
        // Results computed with SkipTranslation set are kept under their own key. They never
        // serve, or replace, results computed with translations.
        string cacheKey = context.SkipTranslation ? normalizedTableName + CACHE_COLUMNS_ONLY_SUFFIX : normalizedTableName;
        // A hit needs a non-empty fingerprint, an ordinally equal signature and the very same
        // source instance. The reference check on data confirms what its hash code only suggests.
        if (sourceFingerprint.Length > 0 &&
            CACHE_VIEW_RESULT_CACHE.TryGetValue(cacheKey, out CachedResult cached) &&
            string.Equals(cached.Signature, sourceFingerprint, StringComparison.Ordinal) &&
            object.ReferenceEquals(cached.Source, data))
        {
            // The cached instance itself is returned, so every hit shares one result set.
            return cached.Result;
        }

        ResultSet result = ComputeUncached(context, normalizedTableName, data, format);
        if (sourceFingerprint.Length > 0 && data.Data.Count <= MaxCacheableResultRows)
        {
            // Two callers missing at the same time both compute, and the later store wins. Results
            // over the row limit are recomputed on every call.
            CACHE_VIEW_RESULT_CACHE[cacheKey] = new CachedResult(sourceFingerprint, data, result);
        }

        return result;
    }

    /// <summary>
    /// Builds a fingerprint of all inputs that influence an enriched result.
    /// </summary>
    /// <remarks>
    /// The fingerprint deliberately uses the identity hash codes of the source result sets,
    /// followed by two translations. Those result sets are memoized by the local replica
    /// context, so a cheap hash-based signature is sufficient and keeps steady-state
    /// execution fast without holding on to the result sets themselves.
    /// </remarks>
    private static string BuildSourceFingerprint(DummyReplicaContext context, string normalizedTableName, ResultSet data)
    {
        StringBuilder fingerprint = new();
        // The fingerprint follows object identity, not contents. A new result set instance changes
        // it, but a result set changed in place keeps its hash. A table the context does not
        // return contributes 0, since RuntimeHelpers.GetHashCode(null) is 0.
        fingerprint.Append(RuntimeHelpers.GetHashCode(data));

        // The auxiliary tables are the parent tables of the joins plus the three tables
        // ReplicaLookup reads. They are de-duplicated and put in ordinal order, so the fingerprint
        // does not depend on the order of the relation list.
        foreach (string auxiliaryTableName in RELATED_ROW_RELATIONS
            .Select(relation => relation.ParentTable)
            .Concat(new[] { "fenladex_applications_v", "fenladex_tables_v", "fenladex_table_columns_v" })
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(tableName => tableName, StringComparer.Ordinal))
        {
            // The table being enriched contributes through the hash of data at the start, not
            // through the context.
            if (!string.Equals(auxiliaryTableName, normalizedTableName, StringComparison.OrdinalIgnoreCase))
            {
                fingerprint
                    .Append('|')
                    .Append(RuntimeHelpers.GetHashCode(context.GetResultSet(auxiliaryTableName)));
            }
        }

        // Only these two keys are sampled. A change to any other translation leaves the
        // fingerprint, and therefore the cached result, unchanged. If either call throws, the
        // result is still computed, but it is neither looked up nor stored.
        try
        {
            fingerprint
                .Append('|')
                .Append(context.Translate("{res:fenladex_applications}"))
                .Append('|')
                .Append(context.Translate("{res:fenladex_roles}"));
        }
        catch (Exception)
        {
            // An empty fingerprint disables caching.

            return string.Empty;
        }

        return fingerprint.ToString();
    }

    /// <summary>
    /// Computes an enriched result over the raw result of a table.
    ///
    /// <para>The result preserves the base shape; the derived columns are rewritten by
    /// the format function when present. Rows are copied first so the cached base
    /// result is not mutated.</para>
    /// </summary>
    /// <param name="context">the context issuing the fetch.</param>
    /// <param name="normalizedTableName">the table name, lower-case and normalized.</param>
    /// <param name="data">the raw fetch.</param>
    /// <param name="format">the table-specific row shaper.</param>
    /// <returns>the enriched result.</returns>
    private static ResultSet ComputeUncached(
        DummyReplicaContext context,
        string normalizedTableName,
        ResultSet data, RowEnricher format)
    {
        // Build the column positions and kinds once for all rows.

        Dictionary<string, int> positions = new(data.Fields.Count, StringComparer.OrdinalIgnoreCase);
        ColumnKind[] types = new ColumnKind[data.Fields.Count];
        for (int p = 0; p < data.Fields.Count; p++)
        {
            // Names are matched ignoring case. If two fields share a name, the later position
            // wins.
            positions[data.Fields[p].Name] = p;

            // Resolve each column's type once;
            // the row shaper reads and writes through these
            // typed slots instead of re-resolving the data type string on
            // every access.

            types[p] = string.Equals(data.Fields[p].DotnetDataType, "boolean", StringComparison.OrdinalIgnoreCase)
                ? ColumnKind.Boolean
                : string.Equals(data.Fields[p].DotnetDataType, "string", StringComparison.OrdinalIgnoreCase)
                    ? ColumnKind.String
                    : string.Equals(data.Fields[p].DotnetDataType, "decimal", StringComparison.OrdinalIgnoreCase)
                        ? ColumnKind.Decimal
                        : ColumnKind.Unspecified;
        }

        // Changes-allowed flags default to true when empty.

        int[] booleanColumns = new[] { COLUMN_MAN_CHANGES_ALLOWED, COLUMN_MAB_CHANGES_ALLOWED }
            .Where(positions.ContainsKey)
            .Select(c => positions[c])
            .ToArray();

        // Translated columns, resolved once: a column <c>X_I18N</c> gets the translation
        // of column <c>X</c>, a column <c>X_I18N_REF</c> that of column <c>X_REF</c>.

        List<(int Target, int Source)> translationColumns = new();
        // For example, tbe_label_I18N is sourced from tbe_label, and x_I18N_REF from x_REF. A name
        // ending in _I18N_REF does not end in _I18N, so the two cases never overlap. Pairs whose
        // source column is absent are skipped.
        foreach (KeyValuePair<string, int> entry in positions)
        {
            string sourceName = entry.Key.EndsWith(COLUMN_POSTFIX_I18N, StringComparison.OrdinalIgnoreCase)
                ? entry.Key.Substring(0, entry.Key.Length - COLUMN_POSTFIX_I18N.Length)
                : entry.Key.EndsWith(COLUMN_POSTFIX_I18N_REF, StringComparison.OrdinalIgnoreCase)
                    ? entry.Key.Substring(0, entry.Key.Length - COLUMN_POSTFIX_I18N_REF.Length) + COLUMN_POSTFIX_REF
                    : null;

            if (sourceName != null && positions.TryGetValue(sourceName, out int sp))
            {
                translationColumns.Add((entry.Value, sp));
            }
        }

        // The lookup indices are built lazily, at most once per computation.

        ReplicaLookup lookup = new(context);
        List<JoinLookup> relations = BuildRelations(context, normalizedTableName, positions);

        // Same description and columns as the base result; its rows are computed below.

        ResultSet computed = new(
            context.Owner,
            context.ExecutionOptions,
            null,
            "itgendmy072",
            null,
            data.Fields,
            new List<ISparseArray>(data.Data.Count),
            null);

        // The order per row is: parent columns, then changes-allowed defaults, then translated
        // columns, then the table's shaper. Joins only fill empty slots, so running the defaults
        // first would block them. Translations must see copied source values. The shaper runs last
        // so it can read everything and overwrite any column.
        foreach (ISparseArray row in data.Data)
        {
            // The source values are copied into a new array, so shaping never writes into the base
            // row.
            RowValues r = new(row, positions, types);

            // Related rows come from the parent tables; the rows are copied,
            // so overwriting target columns leaves the base untouched.

            foreach (JoinLookup relation in relations)
            {
                relation.ApplyLookup(r);
            }

            foreach (int booleanColumn in booleanColumns)
            {
                // Only null is defaulted; a stored false stays false. The true is written straight
                // into Values, bypassing SetValueAt, so it stays a bool whatever the column's
                // kind.
                if (r.Values[booleanColumn] == null)
                {
                    r.Values[booleanColumn] = true;
                }
            }

            foreach ((int Target, int Source) translationColumn in translationColumns)
            {
                // The target is always overwritten, with null when the source is null or empty.
                // Like the defaults above, the value bypasses the kind conversion of SetValueAt.
                r.Values[translationColumn.Target] = lookup.Translate(r.Values[translationColumn.Source] as string);
            }

            // Shapers write through SetValue, which ignores columns the result does not have. One
            // shaper can therefore serve rows lacking some of its columns.
            format(lookup, r);

            // Sparse keep-set: only set slots are considered.

            ISparseArray sparse = SparseArray.CreateWithPooling(
                context.Owner,
                context.ExecutionOptions,
                data.Fields.Count, null, []);

            // Null values leave their slot unset, so columns emptied by enrichment stay empty in
            // the result.
            for (int i = 0; i < r.Values.Length; i++)
            {
                if (r.Values[i] != null)
                {
                    sparse[i] = r.Values[i];
                }
            }

            sparse.Borrow();

            computed.Data.Add(sparse);
        }

        return computed;
    }

    /// <summary>
    /// Builds the lookups that copy the columns of a parent row into a row referencing it by id.
    ///
    /// <para>Each join specification names an id column and the column prefix it covers; the
    /// other columns with that prefix are filled from the parent table, with the prefix
    /// replaced by the parent's own prefix. A column is filled by the first specification
    /// covering it.</para>
    ///
    /// <para>Each parent table has its rows indexed once by id.</para>
    /// </summary>
    /// <param name="context">the context issuing the fetch.</param>
    /// <param name="normalizedTableName">the table being enriched; it is never joined to itself.</param>
    /// <param name="cachePositions">the positions of the columns in the result.</param>
    /// <returns>the lookups over all applicable join specifications.</returns>
    private static List<JoinLookup> BuildRelations(
        DummyReplicaContext context,
        string normalizedTableName,
        Dictionary<string, int> cachePositions)
    {
        List<JoinLookup> result = new();
        HashSet<string> added = new(StringComparer.OrdinalIgnoreCase);

        // Order matters here: a column is claimed by the first applicable specification, so the
        // specific prefixes (APN_VIW_, TBE_FROM_, ...) are listed before the general ones (APN_,
        // TBE_). For example, APN_VIW_CODE is filled from the application referenced by APN_VIW_ID
        // and read from its APN_CODE column. Because APN_VIW_ was claimed first, it is never
        // filled through APN_ID. If the APN_VIW_ specification is skipped (its id column is
        // missing or its parent table is absent), a later APN_ specification may claim the column
        // instead.
        foreach (JoinSpec relation in RELATED_ROW_RELATIONS)
        {
            // A table is never joined to itself, and a specification applies only when the row has
            // its id column.
            if (!cachePositions.TryGetValue(relation.IdColumn, out int idCachePosition) ||
                string.Equals(relation.ParentTable, normalizedTableName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            ResultSet parentTable = context.GetResultSet(relation.ParentTable);
            if (parentTable is null)
            {
                continue;
            }

            Dictionary<string, int> parentPositions = new(parentTable.Fields.Count, StringComparer.OrdinalIgnoreCase);
            for (int p = 0; p < parentTable.Fields.Count; p++)
            {
                parentPositions[parentTable.Fields[p].Name] = p;
            }

            // Parents without their own id column cannot be indexed and are skipped.
            if (!parentPositions.TryGetValue(relation.ParentPrefix + "ID", out int parentIdPosition))
            {
                continue;
            }

            // The columns with the prefix of the id column, except the id column itself.

            List<(int CacheColumn, int Position)> prefixedColumns = new();

            foreach (KeyValuePair<string, int> entry in cachePositions)
            {
                // For example, with TBE_FROM_ mapped to TBE_, the column TBE_FROM_NAME is read
                // from the parent's TBE_NAME. A column is claimed only if the parent has the
                // mapped column. Unclaimed columns stay open for later specifications.
                if (entry.Key.StartsWith(relation.Prefix, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(entry.Key, relation.IdColumn, StringComparison.OrdinalIgnoreCase) &&
                    !added.Contains(entry.Key) &&
                    parentPositions.TryGetValue(relation.ParentPrefix + entry.Key.Substring(relation.Prefix.Length), out int parentColumn))
                {
                    prefixedColumns.Add((entry.Value, parentColumn));
                    added.Add(entry.Key);
                }
            }

            // The parent is indexed only if at least one column is copied from it.
            if (prefixedColumns.Count > 0)
            {
                // Index the parent rows by their id.

                Dictionary<decimal, ISparseArray> parentRows = new();
                foreach (ISparseArray parentRow in parentTable.Data)
                {
                    object parentId = parentRow[parentIdPosition];
                    if (parentId != null)
                    {
                        // Rows with a null id are skipped, and for duplicate ids the last row
                        // wins. Ids are converted with the invariant culture, as in the lookup, so
                        // numeric text and numbers index alike.
                        parentRows[Convert.ToDecimal(parentId, NumberCultureInfo)] = parentRow;
                    }
                }

                result.Add(new JoinLookup(idCachePosition, parentRows, prefixedColumns.ToArray()));
            }
        }

        return result;
    }

    /// <summary>
    /// Concatenates the parts; booleans are written as Y or N.
    /// </summary>
    /// <returns>the concatenation, or <c>null</c> when empty.</returns>
    private static string Concatenate(params object[] parts)
    {
        StringBuilder text = new();
        foreach (object part in parts)
        {
            // Convert.ToString turns a null part into "", so missing parts vanish but their
            // separators stay. Concatenate(null, "-", "en") gives "-en". The result is null only
            // when every part is null or empty. Labels with literal separators are therefore never
            // null.
            text.Append(part is bool flag ? (flag ? STORED_BOOLEAN_TRUE : STORED_BOOLEAN_FALSE) : Convert.ToString(part, NumberCultureInfo));
        }

        return text.Length != 0 ? text.ToString() : null;
    }

    /// <summary>
    /// Returns the first value that is neither <c>null</c> nor an empty string.
    /// </summary>
    private static object FirstNonEmpty(params object[] values)
    {
        foreach (object value in values)
        {
            if (value != null && !(value is string text && text.Length == 0))
            {
                return value;
            }
        }

        return null;
    }

    /// <summary>
    /// Formats a number with group separators and without decimals.
    /// </summary>
    private static string FormatInteger(decimal? value)
    {
        // Rounds to whole numbers with invariant group separators: 1234567.89 gives "1,234,568".
        // These strings also end up in natural keys, so seq 1234 gives key "1,234".
        return value.HasValue ? value.Value.ToString("#,##0", NumberCultureInfo) : null;
    }

    /// <summary>
    /// Formats a number without insignificant decimals.
    /// </summary>
    private static string FormatDecimal(decimal? value)
    {
        // Keeps at most ten decimals and drops trailing zeros: 15.00 gives "15" and 2.50 gives
        // "2.5".
        return value.HasValue ? value.Value.ToString("0.##########", NumberCultureInfo) : null;
    }

    /// <summary>
    /// Formats the application languages for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatApplicationLanguage(ReplicaLookup lookup, RowValues row)
    {
        string languageDescription = lookup.Translate(row.GetString("lge_description"));
        row.SetValue("ale_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("lge_code")));
        row.SetValue("ale_label", Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("lge_code"),
            " - ",
            row.GetString("apn_name"),
            " ",
            languageDescription));
        row.SetValue("lge_label", Concatenate(
            row.GetString("lge_code"),
            " - ",
            languageDescription));
    }

    /// <summary>
    /// Formats the attribute rules for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatAttributeRule(ReplicaLookup lookup, RowValues row) {}

    /// <summary>
    /// Formats the functions for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatFunction(ReplicaLookup lookup, RowValues row)
    {
        string translatedDefinition = lookup.Translate(row.GetString("ftn_description"));
        row.SetValue("ftn_label", Concatenate(
            row.GetString("ftn_code"),
            " - ",
            translatedDefinition));
    }

    /// <summary>
    /// Formats the users for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatApplicationUser(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("aur_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("usr_code")));
        row.SetValue("aur_label", Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("usr_name")));
    }

    /// <summary>
    /// Formats the glossaries for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatGlossary(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("gsy_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("gsy_code")
            ));
        row.SetValue("gsy_label", Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("gsy_code"),
            " - ",
            row.GetString("gsy_description")
            ));
        row.SetValue("gsy_volledige_code", row.GetDecimal("gsy_id"));
        // The row's own language is used first, then the application's, then "en".
        row.SetValue("lge_code_ult", FirstNonEmpty(
            row.GetString("lge_code"),
            row.GetString("apn_lge_code"),
            "en"));
    }

    /// <summary>
    /// Formats the terms for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatTerm(ReplicaLookup lookup, RowValues row)
    {
        string definition = row.GetString("gtm_definition");
        string trimmedDefinition = definition;
        if (definition != null && definition.Length > 40)
        {
            // The label is indicative so the cut off is placed near the start
            // of the next word, as a single ellipsis.

            int cutOff = definition.IndexOf(' ', Math.Min(49, definition.Length - 1)) + 1;
            // Text is cut at the first space found from position 49. Without such a space, or when
            // it lies beyond position 64, the cut is at 65 characters. A 60-character definition
            // with a space at index 52 keeps 52 characters.
            int length = cutOff > 65 || cutOff == 0 ? 65 : cutOff - 1;

            // Because of the Min, a 45-character definition with no space from index 44 onwards is
            // kept whole, and "..." is still appended.
            trimmedDefinition = definition.Substring(0, Math.Min(length, definition.Length)) + "...";
        }

        row.SetValue("gtm_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("gsy_code"),
            "-",
            row.GetString("gtm_term")
            ));
        row.SetValue("gtm_label", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("gsy_code"),
            "-",
            row.GetString("gtm_term"),
            " - ",
            trimmedDefinition
            ));
        row.SetValue("gsy_label", Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("gsy_code"),
            " - ",
            row.GetString("gsy_description")
            ));
        row.SetValue("gsy_volledige_code", row.GetDecimal("gsy_id"));
        row.SetValue("lge_code_ult", FirstNonEmpty(
            row.GetString("lge_code"),
            row.GetString("apn_lge_code"),
            "en"
        ));
    }

    /// <summary>
    /// Formats the interactions for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatInteraction(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("ian_nk", FormatInteger(
            row.GetDecimal("ian_interaction_number")
        ));
        row.SetValue("ian_label", Concatenate(
            FormatInteger(
                row.GetDecimal("ian_interaction_number")),
                " - ",
                row.GetString("ian_logon_code"),
                "@",
                row.GetString("ian_module")
            ));
    }

    /// <summary>
    /// Formats the transactions for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatTransaction(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("tan_nk", FormatInteger(
            row.GetDecimal("tan_transaction_number")
        ));
        row.SetValue("tan_label", Concatenate(
            FormatInteger(
                row.GetDecimal("tan_transaction_number")),
                " - ",
                row.GetString("tan_action"),
                " ",
                row.GetString("tan_table_name"),
                " (",
                row.GetString("tan_logon_code"),
                "@",
                row.GetString("tan_module"),
                ")"
            ));
    }

    /// <summary>
    /// Formats the code values for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatCodeValue(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("cve_label", Concatenate(
            row.GetString("cde_code"),
            ".",
            row.GetString("cve_code"),
            " - ",
            row.GetString("cve_description")
            ));
    }

    /// <summary>
    /// Formats the index columns for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatIndexColumn(ReplicaLookup lookup, RowValues row)
    {
        string iNk = Concatenate(
            row.GetString("apn_idx_code"),
            "-",
            row.GetString("tbe_idx_code"),
            "-",
            row.GetString("idx_name"),
            "-",
            FormatInteger(row.GetDecimal("icn_position"))
            );
        row.SetValue("icn_nk", iNk);
        row.SetValue("icn_label", Concatenate(
            row.GetString("apn_idx_code"),
            ".",
            row.GetString("tbe_idx_code"),
            ".",
            row.GetString("idx_name"),
            ".",
            FormatInteger(row.GetDecimal("icn_position")),
            " - ",
            row.GetString("tcn_name")
            ));
    }

    /// <summary>
    /// Formats the indexes for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatIndex(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("idx_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("tbe_code"),
            "-",
            row.GetString("idx_name")
            ));
    }

    /// <summary>
    /// Formats the module usages for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatModuleView(ReplicaLookup lookup, RowValues row)
    {
        // When the application is not found, the identity and nk columns become the view code
        // followed by "_".
        DummyReplicaRow? view = lookup.FindApplication(row.GetDecimal("apn_viw_id"));
        row.SetValue("mve_nk", Concatenate(
            row.GetString("apn_mde_code"),
            "-",
            row.GetString("mde_code"),
            "-",
            row.GetString("apn_viw_code"),
            "-",
            row.GetString("viw_code")
            )
        );
        row.SetValue("mve_label", Concatenate(
            row.GetString("apn_mde_code"),
            ".",
            row.GetString("mde_code"),
            ".",
            row.GetString("apn_viw_code"),
            ".",
            row.GetString("viw_code"),
            " - ",
            row.GetString("mde_description"),
            " - ",
            row.GetString("viw_name")
            )
        );
        row.SetValue("viw_c_identity", Concatenate(
            row.GetString("viw_code"),
            "_",
            Field(view, "apn_c_identity")
            )
        );
        row.SetValue("viw_c_nk", Concatenate(
            row.GetString("viw_code"),
            "_",
            Field(view, "apn_c_nk")
            )
        );
    }

    /// <summary>
    /// Formats the modules for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatModule(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("mde_label", Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("mde_code"),
            " - ",
            lookup.Translate(row.GetString("mde_description"))
            ));
    }

    /// <summary>
    /// Formats the reference constraints for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatReferenceConstraint(ReplicaLookup lookup, RowValues row)
    {
        const string ROLE_SUFFIX = "_fk";
        string name = row.GetString("rct_name");
        string role = row.GetString("rct_role_code");
        // The last three characters of the name are replaced by the role and "_fk": name "abc_fk"
        // with role "par" gives "abc_par_fk". Names shorter than three characters, and rows
        // without a role, keep the plain name.
        row.SetValue("rct_full_name", role != null && name != null && name.Length >= NAME_POSTFIX_LENGTH
                                        ? name.Substring(0, name.Length - NAME_POSTFIX_LENGTH) + "_" + role + ROLE_SUFFIX
                                        : name);
        row.SetValue("rct_nk", Concatenate(
            row.GetString("apn_from_code"),
            "-",
            row.GetString("tbe_from_code"),
            "-",
            row.GetString("tcn_from_name"),
            "-",
            row.GetString("apn_to_code"),
            "-",
            row.GetString("tbe_to_code"),
            "-",
            row.GetString("tcn_to_name")
            ));
    }

    /// <summary>
    /// Formats the role functions for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatRoleFunction(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("rfn_nk", Concatenate(row.GetString("rle_code"), "-", row.GetString("ftn_code")));
        row.SetValue("rfn_label", Concatenate(
            row.GetString("rle_code"),
            ".",
            row.GetString("ftn_code"),
            " - ",
            lookup.Translate(row.GetString("ftn_description"))
            ));
    }

    /// <summary>
    /// Formats the data type of one row.
    /// </summary>
    /// <param name="dataType">the raw body data type.</param>
    /// <param name="length">the length, measured according to length_type.</param>
    /// <param name="lengthType">C for characters, B for bytes.</param>
    /// <param name="precision">the number of digits of a number.</param>
    /// <param name="scale">the number of decimals of a number.</param>
    /// <returns>the complete data type, for instance varchar2(15 char).</returns>
    private static string ComposeDataType(string dataType, decimal? length, string lengthType, decimal? precision, decimal? scale)
    {
        // Matching is case-sensitive on lower-case names. For example, varchar2 with length 15 and
        // type "C" gives "varchar2(15 char)", and any other length type, null included, gives
        // byte. Date, time and datetime all give "date", and unknown types give null.
        return dataType switch
        {
            "char" or "varchar2" => $"{dataType}({FormatDecimal(length)} {(lengthType == "C" ? "char" : "byte")})",
            "date" or "time" or "datetime" => "date",
            "number" => $"{dataType}({FormatDecimal(precision)}, {FormatDecimal(scale)})",
            "clob" or "blob" or "bfile" or "xmltype" or "raw" => dataType,
            _ => null
        };
    }

    /// <summary>
    /// Returns <c>null</c> for an empty text.
    /// </summary>
    private static string NullIfEmpty(string text)
    {
        return !string.IsNullOrEmpty(text) ? text : null;
    }

    /// <summary>
    /// Reads a text column of an optional related row.
    /// </summary>
    private static string Field(DummyReplicaRow? row, string columnName)
    {
        return NullIfEmpty(row.HasValue ? row.Value.Text(columnName) : null);
    }

    /// <summary>
    /// Converts a value to a number.
    /// </summary>
    private static decimal? Number(object value)
    {
        return value != null ? Convert.ToDecimal(value, NumberCultureInfo) : null;
    }

    /// <summary>
    /// Translates a body data type to the name of the .NET type.
    /// </summary>
    /// <param name="dataType">the body data type.</param>
    /// <param name="columnName">the column name; a name ending in the flag postfix denotes a boolean.</param>
    /// <param name="flagColumnPostfix">the postfix of flag columns.</param>
    /// <param name="allowQualifiedPostfix">whether a flag postfix followed by one more name part also denotes a boolean.</param>
    /// <returns>the .NET type name.</returns>
    private static string TranslateDataTypeToDotnetDataType(string dataType, string columnName, string flagColumnPostfix, bool allowQualifiedPostfix)
    {
        string postfix = flagColumnPostfix ?? "XXX";
        string name = columnName?.ToLowerInvariant() ?? string.Empty;
        // The name is lower-cased and the comparison is ordinal, so only a lower-case postfix can
        // match. The upper-case fallback used for a missing postfix never matches, so then no
        // column counts as a flag.
        bool isFlag = name.EndsWith(postfix, StringComparison.Ordinal);
        if (!isFlag && allowQualifiedPostfix)
        {
            int position = name.LastIndexOf(postfix + "_", StringComparison.Ordinal);
            // The qualified form allows exactly one name part after the postfix. With postfix
            // "_flag", "display_flag_ult" is a flag, while "display_flag_a_b" and "display_flag_"
            // are not.
            isFlag = position >= 0 && name.Length > position + postfix.Length + 1 && name.IndexOf('_', position + postfix.Length + 1) < 0;
        }

        // Only text columns become Boolean. A number column with a flag name stays Decimal.
        if ((dataType == "varchar2" || dataType == "char") && isFlag)
        {
            return "Boolean";
        }

        return dataType switch
        {
            "varchar2" or "char" or "clob" or "xmltype" or "raw" => "String",
            "datetime" or "date" or "time" => "DateTime",
            "number" => "Decimal",
            "blob" or "bfile" => "Byte[]",
            _ => "Object"
        };
    }

    /// <summary>
    /// Formats the table columns for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatTableColumn(ReplicaLookup lookup, RowValues row)
    {
        DummyReplicaRow? application = lookup.FindApplication(row.GetDecimal("apn_id"));
        DummyReplicaRow? ownerTable = lookup.FindTable(row.GetDecimal("tbe_id"));
        string columnName = row.GetString("tcn_name");
        string dataType = row.GetString("tcn_data_type");
        string[] auditColumns =
        {
            Field(application, "apn_c_date_created"),
            Field(application, "apn_c_session_created"),
            Field(application, "apn_c_created_by"),
            Field(application, "apn_c_created_in"),
            Field(application, "apn_c_date_last_updated"),
            Field(application, "apn_c_updated_by"),
            Field(application, "apn_c_updated_in"),
            Field(application, "apn_c_session_updated"),
            Field(application, "apn_c_transaction_created"),
            Field(application, "apn_c_transaction_updated"),
            Field(application, "apn_c_date_intrf_created"),
            Field(application, "apn_c_date_intrf_last_updated")
        };

        row.SetValue("tcn_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("tbe_code"),
            "-",
            columnName
            ));

        bool columnIsAuditColumn = false;
        // In this case the flag stays false.
        if (columnName != null && columnName == Field(application, "apn_c_date_created") && Field(ownerTable, "tbe_name") == "fenladex_logging")
        {
            // Column tcn_date_created in old logging table had different meaning.
        }
        else
        {
            // The audit match is exact and case-sensitive against the application's configured
            // column names. Without an application, no column matches.
            if (columnName != null && auditColumns.Contains(columnName))
            {
                columnIsAuditColumn = true;
            }
        }

        row.SetValue("tcn_col_is_audit_flag", columnIsAuditColumn);

        row.SetValue("tcn_col_is_identity_flag", columnName != null && columnName == Field(application, "apn_c_identity"));
        row.SetValue("tcn_col_is_partition_flag", columnName != null && columnName == Field(application, "apn_c_partition"));
        // The owning table's icon column takes precedence over the application's.
        row.SetValue("tcn_col_is_row_icon_flag", columnName != null && columnName == (string)FirstNonEmpty(Field(ownerTable, "tbe_c_icon"), Field(application, "apn_c_icon")));

        string columnPrefix = Field(application, "apn_c_column_prefix");
        // A dynamic column is the application's column prefix followed only by digits. With prefix
        // "col_", "col_12" matches and "col_1a" does not. Because All is true for an empty rest, a
        // name equal to the prefix itself also matches.
        bool isDynamicColumn = columnName != null && columnPrefix != null &&
                               columnName.StartsWith(columnPrefix, StringComparison.Ordinal) && columnName.Substring(columnPrefix.Length).All(char.IsDigit);

        row.SetValue("tcn_col_is_data_extension_flag", columnName != null && (
                                                      columnName == Field(application, "apn_c_orig_system_reference") ||
                                                      columnName == Field(application, "apn_c_orig_system_group") ||
                                                      columnName == Field(application, "apn_c_column_type")) || isDynamicColumn);

        row.SetValue("tcn_data_type_complete",
            ComposeDataType(
                dataType,
                row.GetDecimal("tcn_data_length"),
                row.GetString("tcn_data_length_type"),
                row.GetDecimal("tcn_data_precision"),
                row.GetDecimal("tcn_data_scale")
                ));

        row.SetValue("tcn_data_type_dotnet",
            TranslateDataTypeToDotnetDataType(
                dataType,
                columnName,
                Field(application, "apn_flag_column_postfix"),
                false
                ));

        string subTableLabel = lookup.Translate(row.GetString("tcn_label_singular"));
        string callLabel = Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("tbe_code"),
            ".",
            columnName
            );
        row.SetValue("tcn_label",
            subTableLabel != null ?
                Concatenate(callLabel, " (", subTableLabel, ")") :
                callLabel);
    }

    /// <summary>
    /// Formats the tables for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatTable(ReplicaLookup lookup, RowValues row)
    {
        // The translated plural label is appended in parentheses only when there is one, for
        // example "APP-TBL-name (Orders)".
        string subTableLabel = lookup.Translate(row.GetString("tbe_label_plural"));
        string callLabel = Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("tbe_code"),
            "-",
            row.GetString("tbe_name")
            );
        // Set when any one of the insert, update or delete grants is set.
        row.SetValue("tbe_grant_mutate_flag", row.GetBoolean("tbe_grant_insert_flag") || row.GetBoolean("tbe_grant_update_flag") || row.GetBoolean("tbe_grant_delete_flag"));
        row.SetValue("tbe_label",
            subTableLabel != null ?
                Concatenate(callLabel, " (", subTableLabel, ")") :
                callLabel);
    }

    /// <summary>
    /// Formats the translation for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatTranslation(ReplicaLookup lookup, RowValues row)
    {
        string text = row.GetString("tln_text");
        row.SetValue("tln_nk", Concatenate(
            row.GetString("apn_code"),
            "-",
            row.GetString("lge_code"),
            "-",
            row.GetString("tln_resource_code")));
        // At most 30 characters of the text are shown, and "..." is added only when more were cut
        // off.
        row.SetValue("tln_label", Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("lge_code"),
            ".",
            row.GetString("tln_resource_code"),
            " - ",
            text == null ? null : text.Substring(0, Math.Min(30, text.Length)),
            text != null && text.Length > 30 ? "..." : null));

        row.SetValue("tln_text_unesc",
                text != null && text.Contains(@"\", StringComparison.Ordinal) ?
                TLN_TEXT_CONTROL_CHARACTER_PATTERN.Replace(text, match => ((char) Convert.ToInt32(match.Groups[1].Value, 16)).ToString()) :
                text
            );

        // Texts without '{' are always translatable. Otherwise placeholders are stripped, and the
        // flag is true only if something remains; whitespace counts. For example, "{res:a}12"
        // strips to "" and gives false, while "{res:a} x" keeps " x" and gives true. A null text
        // gives false.
        bool useProcessed = text != null && !text.Contains(TLN_TEXT_TRANSLATION_PLACEHOLDER);
        if (!useProcessed)
        {
            string value = text ?? string.Empty;
            // Each pass removes only innermost keys, because a key may not contain braces.
            // "{res:{res:a}}" loses "{res:a}" in the first pass and the remaining "{res:}" in the
            // second, so up to three levels of nesting are removed.
            for (int i = 0; i < TLN_TEXT_TRANSLATION_SIMPLIFICATION_STEPS; i++)
            {
                value = TLN_TEXT_TRANSLATION_PLACEHOLDER_PATTERN.Replace(value, string.Empty);
            }

            useProcessed = value.Length > 0;
        }

        row.SetValue("tln_translateable_parts_flag", useProcessed);

        // The flags are rewritten through the column kind. "Y" in any case gives true; null and
        // every other value give false, stored as "N" in a string column.
        row.SetValue("tln_resource_flag", row.GetBoolean("tln_resource_flag"));
        row.SetValue("tln_glossary_flag", row.GetBoolean("tln_glossary_flag"));
        row.SetValue("tln_language_independent_flag",
            row.GetBoolean("tln_language_independent_flag"));
    }

    /// <summary>
    /// Formats the user roles for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatUserRole(ReplicaLookup lookup, RowValues row)
    {
        row.SetValue("ure_nk", Concatenate(
            row.GetString("usr_code"),
            "-",
            row.GetString("rle_code")));
        row.SetValue("ure_label", Concatenate(
            row.GetString("rle_code"),
            ".",
            row.GetString("usr_name")));
    }

    /// <summary>
    /// Formats the view elements for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatViewElement(ReplicaLookup lookup, RowValues row)
    {
        string elementNk = Concatenate(
            row.GetString("apn_viw_code"),
            "-",
            row.GetString("viw_code"),
            "-",
            FormatInteger(row.GetDecimal("vet_seq")));
        row.SetValue("vet_nk", elementNk);
        row.SetValue("vet_label", Concatenate(
            elementNk,
            " - ",
            row.GetString("vet_tbe_joined_code") != null ? row.GetString("vet_tbe_joined_code") + " -> " : null,
            row.GetString("vet_alias"),
            row.GetBoolean("vet_left_outer_join_flag") ? " (+)" : null));
    }

    /// <summary>
    /// Formats the views for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatView(ReplicaLookup lookup, RowValues row)
    {
        DummyReplicaRow? application = lookup.FindApplication(row.GetDecimal("apn_id"));
        string subViewLabel = lookup.Translate(row.GetString("viw_label_plural"));
        string viewName = row.GetString("viw_name");
        string callLabel = Concatenate(
            row.GetString("apn_code"),
            ".",
            row.GetString("viw_code"),
            " - ",
            viewName);
        // The last two characters of the view name are replaced by "_t": "orders_v" gives
        // "orders_t". Names shorter than two characters give null.
        row.SetValue("tbe_temporary_name", viewName != null && viewName.Length >= 2 ? viewName.Substring(0, viewName.Length - 2) + "_t" : null);
        row.SetValue("viw_c_identity", Concatenate(
            row.GetString("viw_code"),
            "_",
            Field(application, "apn_c_identity")));
        row.SetValue("viw_c_nk", Concatenate(
            row.GetString("viw_code"),
            "_",
            Field(application, "apn_c_nk")));
        row.SetValue("viw_grant_mutate_flag", row.GetBoolean("viw_grant_insert_flag") || row.GetBoolean("viw_grant_update_flag") || row.GetBoolean("viw_grant_delete_flag"));
        row.SetValue("viw_label",
            subViewLabel != null ?
                Concatenate(callLabel, " (", subViewLabel, ")") :
                callLabel);
    }

    /// <summary>
    /// Formats the view columns for one row.
    /// </summary>
    /// <param name="lookup">the lookup resolving related rows and translations.</param>
    /// <param name="row">the row being shaped.</param>
    private static void FormatViewColumn(ReplicaLookup lookup, RowValues row)
    {
        // This row is used only for the flag column postfix.
        DummyReplicaRow? moduleView = lookup.FindApplication(row.GetDecimal("apn_viw_id"));
        DummyReplicaRow? tableColumn = lookup.FindTableColumn(row.GetDecimal("tbe_id"), row.GetString("tcn_name"));

        string[] overridableCacheColumns =
        {
            "conversion",
            "data_length",
            "data_length_type",
            "data_precision",
            "data_scale",
            "data_type",
            "definition",
            "display_control_name",
            "display_filter_flag",
            "display_length_avg",
            "display_length_sd",
            "display_lov_flag",
            "display_order",
            "display_record_flag",
            "display_results_flag",
            "example",
            "id",
            "name",
            "nullable_flag",
        };

        foreach (string overridableCacheColumn in overridableCacheColumns)
        {
            // The table column's values overwrite the row's tcn_ columns. When no table column
            // matches, null is written and these columns end up empty.
            row.SetFromRow($"tcn_{overridableCacheColumn}", tableColumn, $"tcn_{overridableCacheColumn}");
        }

        // A view column with its own data type is treated as a data extension column. Its length,
        // length type, precision, scale and display control name and options do not fall back to
        // the table column.
        bool viewColumnIsDataExt = row.GetString("vcn_data_type") != null;

        // The _ult columns take the view column's own value, then the table column's, then a fixed
        // default. A stored false or 0 counts as a value and stops the fallback; only null and ""
        // fall through.
        row.SetValue("vcn_confidential_flag_ult", FirstNonEmpty(Self("vcn_confidential_flag"), Ownr("confidential_flag"),
            "Y"));
        row.SetValue("vcn_conversion_ult", FirstNonEmpty(Self("vcn_conversion"), Ownr("conversion")));
        row.SetValue("vcn_data_length_type_ult", FirstNonEmpty(Self("vcn_data_length_type"),
            viewColumnIsDataExt ? null : Ownr("data_length_type")));
        row.SetValue("vcn_data_length_ult",
            FirstNonEmpty(Self("vcn_data_length"), viewColumnIsDataExt ? null : Ownr("data_length")));
        row.SetValue("vcn_data_precision_ult", FirstNonEmpty(Self("vcn_data_precision"),
            viewColumnIsDataExt ? null : Ownr("data_precision")));
        row.SetValue("vcn_data_scale_ult",
            FirstNonEmpty(Self("vcn_data_scale"), viewColumnIsDataExt ? null : Ownr("data_scale")));
        row.SetValue("vcn_data_type_ult", FirstNonEmpty(Self("vcn_data_type"), Ownr("data_type")));
        row.SetValue("vcn_definition_ult", FirstNonEmpty(Self("vcn_definition"), Ownr("definition")));
        row.SetValue("vcn_derived_flag_ult", FirstNonEmpty(Self("vcn_derived_flag"), Ownr("derived_flag"), "Y"));
        row.SetValue("vcn_display_control_name_ult", FirstNonEmpty(Self("vcn_display_control_name"),
            viewColumnIsDataExt ? null : Ownr("display_control_name")));
        row.SetValue("vcn_display_control_opt_ult", FirstNonEmpty(Self("vcn_display_control_options"),
            viewColumnIsDataExt ? null : Ownr("display_control_options")));
        row.SetValue("vcn_display_filter_flag_ult", FirstNonEmpty(Self("vcn_display_filter_flag"),
            Ownr("display_filter_flag"), "N"));
        row.SetValue("vcn_display_length_avg_ult",
            FirstNonEmpty(Self("vcn_display_length_avg"), Ownr("display_length_avg")));
        row.SetValue("vcn_display_length_sd_ult",
            FirstNonEmpty(Self("vcn_display_length_sd"), Ownr("display_length_sd")));
        row.SetValue("vcn_display_lov_flag_ult", FirstNonEmpty(Self("vcn_display_lov_flag"), Ownr("display_lov_flag"),
            "N"));
        row.SetValue("vcn_display_order_ult", FirstNonEmpty(Self("vcn_display_order"), Ownr("display_order"),
            99999m));
        row.SetValue("vcn_display_record_flag_ult", FirstNonEmpty(Self("vcn_display_record_flag"),
            Ownr("display_record_flag"), "N"));
        row.SetValue("vcn_display_results_flag_ult", FirstNonEmpty(Self("vcn_display_results_flag"),
            Ownr("display_results_flag"), "N"));
        row.SetValue("vcn_example_ult", FirstNonEmpty(Self("vcn_example"), Ownr("example")));
        row.SetValue("vcn_name_ult", FirstNonEmpty(Self("vcn_name"), Ownr("name")));
        row.SetValue("vcn_nullable_flag_ult", FirstNonEmpty(Self("vcn_nullable_flag"), Ownr("nullable_flag"), "N"));
        row.SetValue("vcn_spell_check_flag_ult", FirstNonEmpty(Self("vcn_spell_check_flag"),
            Ownr("spell_check_flag"), "N"));
        row.SetValue("vcn_user_changeable_flag_ult", FirstNonEmpty(Self("vcn_user_changeable_flag"),
            Ownr("user_changeable_flag"), "N"));

        string viewColumnHeader =
            (string)FirstNonEmpty(Self("vcn_label_heading"), Ownr("label_heading"));

        string viewColumnPluralLabel =
            (string)FirstNonEmpty(Self("vcn_label_plural"),
                Ownr("label_plural"));
        string viewColumnSingularLabel =
            (string)FirstNonEmpty(Self("vcn_label_singular"),
                Ownr("label_singular"));
        string pluralPrefix = row.GetString("vcn_label_plural_prefix");
        string singularPrefix = row.GetString("vcn_label_singular_prefix");
        // A prefix is joined with a space, so prefix "Main" and label "Address" give "Main
        // Address". A prefix without a label leaves a trailing space, and both missing gives null.
        string viewColumnFullPluralLabel = Concatenate(pluralPrefix != null ? pluralPrefix + " " : null, viewColumnPluralLabel);
        string viewColumnFullSingularLabel = Concatenate(singularPrefix != null ? singularPrefix + " " : null, viewColumnSingularLabel);
        string viewColumnType = row.GetString("vcn_display_control_name");

        row.SetValue("vcn_label_heading_ult", viewColumnHeader);
        row.SetValue("vcn_label_heading_i18n", lookup.Translate(viewColumnHeader));

        row.SetValue("vcn_label_plural_ult", viewColumnPluralLabel);
        row.SetValue("vcn_label_plural_i18n", lookup.Translate(viewColumnPluralLabel));

        row.SetValue("vcn_label_plural_full_ult", viewColumnFullPluralLabel);
        row.SetValue("vcn_label_plural_full_i18n", lookup.Translate(viewColumnFullPluralLabel));

        row.SetValue("vcn_label_singular_ult", viewColumnSingularLabel);
        row.SetValue("vcn_label_singular_i18n", lookup.Translate(viewColumnSingularLabel));

        row.SetValue("vcn_label_singular_full_ult", viewColumnFullSingularLabel);
        row.SetValue("vcn_label_singular_full_i18n", lookup.Translate(viewColumnFullSingularLabel));

        // The singular prefix goes into the translated label only for the picklist,
        // picklistwithtext and textwithbutton controls. The control is read from the view column's
        // own display control name, without fallback.
        string subViewColumnLabel = lookup.Translate(Concatenate(
            singularPrefix != null && (viewColumnType == "picklist" || viewColumnType == "picklistwithtext" || viewColumnType == "textwithbutton") ? singularPrefix + " " : null, viewColumnSingularLabel));
        string callLabel = Concatenate(
            row.GetString("apn_viw_code"),
            ".",
            row.GetString("viw_code"),
            ".",
            row.GetString("vcn_name"),
            " (",
            subViewColumnLabel,
            ")");
        row.SetValue("vcn_label", callLabel);
        row.SetValue("vcn_nk", Concatenate(
            row.GetString("apn_viw_code"),
            "-",
            row.GetString("viw_code"),
            "-",
            row.GetString("vcn_name")
        ));

        // Unlike the _ult columns above, the complete type always falls back to the table column
        // for every part, data extension or not. The casts require the chosen type and length type
        // values to be strings.
        string viewColumnDataType = (string)FirstNonEmpty(Self("vcn_data_type"), Ownr("data_type"));
        row.SetValue("vcn_data_type_complete",
            ComposeDataType(viewColumnDataType,
                Number(FirstNonEmpty(Self("vcn_data_length"), Ownr("data_length"))),
                (string)FirstNonEmpty(Self("vcn_data_length_type"), Ownr("data_length_type")),
                Number(FirstNonEmpty(Self("vcn_data_precision"), Ownr("data_precision"))),
                Number(FirstNonEmpty(Self("vcn_data_scale"), Ownr("data_scale")))
                ));
        row.SetValue("vcn_data_type_dotnet",
            TranslateDataTypeToDotnetDataType(viewColumnDataType, row.GetString("vcn_name"),
                Field(moduleView, "apn_flag_column_postfix"), true));

        // Local helpers: the view column's own value and the value of the
        // referenced table column.

        object Self(string column)
        {
            return row[column];
        }

        object Ownr(string column)
        {
            return tableColumn?["tcn_" + column];
        }
    }

    /// <summary>
    /// An enriched result together with the fingerprint and source it was computed from.
    /// </summary>
    private sealed record CachedResult(string Signature, ResultSet Source, ResultSet Result);

    /// <summary>
    /// Columns with <c>Prefix</c> are filled from the row of <c>ParentTable</c> whose id
    /// equals <c>IdColumn</c>, with the prefix replaced by <c>ParentPrefix</c>.
    /// </summary>
    private sealed record JoinSpec(string Prefix, string IdColumn, string ParentTable, string ParentPrefix);

    /// <summary>
    /// Holds the column values of one row being shaped, addressed by column name.
    /// <para>Values are stored in an array indexed by the column positions shared by
    /// all rows; written values are converted to the kind of their column.</para>
    /// </summary>
    private sealed class RowValues
    {
        /// <summary>
        /// Maps column names to the positions they can be read and written at;
        /// immutable after construction and shared by all rows.
        /// </summary>
        private readonly Dictionary<string, int> _positions;

        /// <summary>
        /// The kind of each column; immutable after construction and shared by all rows.
        /// </summary>
        private readonly ColumnKind[] _types;

        /// <summary>
        /// The column values of the row being shaped.
        /// </summary>
        private readonly object[] _values;

        /// <summary>
        /// Writes through this array bypass the kind conversion of SetValueAt.
        /// </summary>
        internal object[] Values => _values;

        internal RowValues(ISparseArray source, Dictionary<string, int> positions, ColumnKind[] types)
        {
            _positions = positions;
            _types = types;
            _values = new object[types.Length];

            foreach (int position in source.GetUsedPositions())
            {
                // Positions at or beyond the field count are dropped.
                if (position < Values.Length)
                {
                    Values[position] = source[position];
                }
            }
        }

        internal object this[string columnName] => _positions.TryGetValue(columnName, out int position) ? Values[position] : null;

        /// <summary>
        /// Null and "" give null. Numbers are formatted invariantly and keep their scale, so 2.50m
        /// gives "2.50".
        /// </summary>
        internal string GetString(string columnName) => NullIfEmpty(Convert.ToString(this[columnName], NumberCultureInfo));

        /// <summary>
        /// Text that is not a number makes Convert.ToDecimal throw.
        /// </summary>
        internal decimal? GetDecimal(string columnName) =>
            this[columnName] != null
                ? Convert.ToDecimal(this[columnName], NumberCultureInfo)
                : null;

        /// <summary>
        /// True for a stored true or for "Y" in any case. Null and every other value give false.
        /// </summary>
        internal bool GetBoolean(string columnName)
        {
            return this[columnName] is bool flag
                ? flag
                : string.Equals(Convert.ToString(this[columnName], NumberCultureInfo), COLUMN_VALUE_TRUE, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unknown columns are ignored without error.
        /// </summary>
        internal void SetValue(string columnName, object value)
        {
            if (_positions.TryGetValue(columnName, out int position))
            {
                SetValueAt(position, value);
            }
        }

        internal void SetValueAt(int position, object value)
        {
            // Store the value in its final backing type.

            if (value is string text && text.Length == 0)
            {
                value = null;
            }

            if (value != null)
            {
                // Boolean columns take "Y" in any case as true and anything else as false, so a
                // numeric 1 is false. String columns store booleans as "Y" or "N". Decimal columns
                // throw on non-numeric text. Unspecified columns keep the value as given.
                switch (_types[position])
                {
                    case ColumnKind.Boolean:
                        if (value is not bool)
                        {
                            value = string.Equals(Convert.ToString(value, NumberCultureInfo), COLUMN_VALUE_TRUE, StringComparison.OrdinalIgnoreCase);
                        }

                        break;

                    case ColumnKind.String:
                        if (value is not string)
                        {
                            value = value is bool asBool ? (asBool ? STORED_BOOLEAN_TRUE : STORED_BOOLEAN_FALSE) : Convert.ToString(value, NumberCultureInfo);
                        }

                        break;

                    case ColumnKind.Decimal:
                        if (value is not decimal)
                        {
                            value = Convert.ToDecimal(value, NumberCultureInfo);
                        }

                        break;
                }
            }

            Values[position] = value;
        }

        internal void SetFromRow(string targetColumnName, DummyReplicaRow? source, string sourceColumnName)
        {
            SetValue(targetColumnName, source.HasValue ? source.Value[sourceColumnName] : null);
        }
    }

    /// <summary>
    /// Fills the columns of a row from the related parent row, copying only into
    /// columns that are still empty.
    /// </summary>
    /// <remarks>
    /// The parent rows are indexed once by their id so each shaped row only copies
    /// the columns of a parent row.
    /// </remarks>
    private sealed class JoinLookup
    {
        private readonly int _idPosition;

        private readonly Dictionary<decimal, ISparseArray> _relatedRows;

        private readonly (int Target, int Source)[] _columns;

        internal JoinLookup(int idPosition, Dictionary<decimal, ISparseArray> relatedRows, (int Target, int Source)[] columns)
        {
            _idPosition = idPosition;
            _relatedRows = relatedRows;
            _columns = columns;
        }

        internal void ApplyLookup(RowValues target)
        {
            // Rows with a null id, or an id not among the parent rows, are left unchanged.
            if (target.Values[_idPosition] == null || !_relatedRows.TryGetValue(
                    Convert.ToDecimal(target.Values[_idPosition], NumberCultureInfo),
                    out ISparseArray relatedRow))
            {
                return;
            }

            foreach ((int Target, int Source) column in _columns)
            {
                // Only empty slots are filled, so a value already in the row wins over the
                // parent's. Copies go through SetValueAt, so they are converted to the target
                // column's kind, and empty strings become null.
                if (target.Values[column.Target] == null)
                {
                    target.SetValueAt(column.Target, relatedRow[column.Source]);
                }
            }
        }
    }

    /// <summary>
    /// Resolves translations and applications, tables and table columns by id during one computation.
    /// </summary>
    private sealed class ReplicaLookup
    {
        private readonly DummyReplicaContext _context;
        private readonly Dictionary<string, string> _translationCache;
        private readonly Lazy<Dictionary<decimal, DummyReplicaRow>> _applicationsById;
        private readonly Lazy<Dictionary<decimal, DummyReplicaRow>> _tablesById;
        private readonly Lazy<Dictionary<string, DummyReplicaRow>> _tableColumnsByTableAndName;

        internal ReplicaLookup(DummyReplicaContext context)
        {
            _context = context;
            // Lives for one computation, so translation changes are seen by the next computation.
            _translationCache = new Dictionary<string, string>(StringComparer.Ordinal);
            // Each index is built from the context's rows on first use, and only once per
            // computation.
            _applicationsById = new Lazy<Dictionary<decimal, DummyReplicaRow>>(() => BuildIndex(context, "fenladex_applications_v", "apn_id"));
            _tablesById = new Lazy<Dictionary<decimal, DummyReplicaRow>>(() => BuildIndex(context, "fenladex_tables_v", "tbe_id"));
            _tableColumnsByTableAndName = new Lazy<Dictionary<string, DummyReplicaRow>>(delegate
            {
                Dictionary<string, DummyReplicaRow> dictionary = new(StringComparer.OrdinalIgnoreCase);
                foreach (DummyReplicaRow item in context.Rows("fenladex_table_columns_v"))
                {
                    // The key is the text of tbe_id, a bar and the column name, compared ignoring
                    // case. A null tbe_id gives a key starting with the bar.
                    dictionary[Convert.ToString(item.Number("tbe_id"), NumberCultureInfo) + "|" + item.Text("tcn_name")] = item;
                }
                return dictionary;
            });
        }

        private static Dictionary<decimal, DummyReplicaRow> BuildIndex(DummyReplicaContext context, string tableName, string keyColumn)
        {
            // Rows with a null key are skipped, and for duplicate keys the last row wins.
            Dictionary<decimal, DummyReplicaRow> dictionary = new();
            foreach (DummyReplicaRow item in context.Rows(tableName))
            {
                decimal? num = item.Number(keyColumn);
                decimal result;
                if (num.HasValue)
                {
                    result = num.GetValueOrDefault();
                    dictionary[result] = item;
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Translates a text holding translation keys; texts without keys are returned as is.
        /// </summary>
        internal string Translate(string text)
        {
            // Null and "" give null. Texts without "{res:" are returned as they are and are not
            // cached.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            if (!text.Contains("{res:", StringComparison.Ordinal))
            {
                return text;
            }

            if (!_translationCache.TryGetValue(text, out string translated))
            {
                try
                {
                    translated = _context.Translate(text);
                }
                catch (Exception)
                {
                    // On failure the untranslated text is kept and cached, so it is not retried
                    // within this computation.
                    translated = text;
                }

                _translationCache[text] = translated;
            }

            return translated;
        }

        internal DummyReplicaRow? FindApplication(decimal? applicationId)
        {
            if (!applicationId.HasValue || !_applicationsById.Value.TryGetValue(applicationId.Value, out DummyReplicaRow row))
            {
                return null;
            }

            return row;
        }

        internal DummyReplicaRow? FindTable(decimal? tableId)
        {
            if (!tableId.HasValue || !_tablesById.Value.TryGetValue(tableId.Value, out DummyReplicaRow row))
            {
                return null;
            }

            return row;
        }

        internal DummyReplicaRow? FindTableColumn(decimal? tableId, string columnName)
        {
            // The id is turned into text the same way as the index keys. Decimals that differ only
            // in scale, like 5 and 5.0, give different keys.
            if (!tableId.HasValue || columnName == null || !_tableColumnsByTableAndName.Value.TryGetValue(Convert.ToString(tableId, NumberCultureInfo) + "|" + columnName, out DummyReplicaRow row))
            {
                return null;
            }

            return row;
        }
    }
}
