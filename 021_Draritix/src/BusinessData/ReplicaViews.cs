/*
 * Builds in-memory result sets for named replica views in the Producer schema, each from one
 * source table or view loaded through ReplicaResultCache. Each view method gives Query a source
 * name, an optional row filter, ordering fields and column definitions. Query asks the context for
 * an empty result set with matching column names and type codes, then fills it unless
 * SkipTranslation is set. Rows are read through DataRow2, which looks up columns by
 * case-insensitive name and converts values to string, decimal or flag. A column definition either
 * copies a source column by its kind or computes a value from the context and row; translated
 * labels and composite keys are made that way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace BusinessData
{
    /// <summary>
    /// Holds the view methods registered through DummyReplicaView attributes, plus the private
    /// helpers they share. No state is kept between calls: every view reloads its rows through
    /// Rows.
    /// </summary>
    internal static class ReplicaViews
    {
        /// <summary>
        /// Every view attribute in this class passes this value as its Schema, so all the views are
        /// registered under one schema name.
        /// </summary>
        private const string Schema = "Producer";

        // ---------------------------------------------------------------
        // Records
        // ---------------------------------------------------------------

        private readonly struct DataRow2
        {
            /// <summary>
            /// Raw values of one loaded row, indexed by field position.
            /// </summary>
            private readonly ISparseArray _values;
            /// <summary>
            /// Field name to position map. It is built once per Rows call and shared by every
            /// DataRow2 that call yields.
            /// </summary>
            private readonly Dictionary<string, int> _positions;

            internal DataRow2(ISparseArray values, Dictionary<string, int> positions)
            {
                _values = values;
                _positions = positions;
            }

            /// <summary>
            /// An unknown column name gives null instead of throwing. The typed getters then treat
            /// it like a null value, so a misspelled source column silently yields null, or false
            /// for a flag.
            /// </summary>
            internal object this[string name] =>
                _positions.TryGetValue(name, out int position) ? _values[position] : null;

            /// <summary>
            /// Both a null value and an empty string come back as null, because Convert.ToString
            /// turns null into an empty string. Callers can therefore compare with == or use ??
            /// without first checking for empty text.
            /// </summary>
            internal string GetString(string name)
            {
                string value = Convert.ToString(this[name], System.Globalization.CultureInfo.InvariantCulture);

                return string.IsNullOrEmpty(value) ? null : value;
            }

            /// <summary>
            /// Null stays null. Any other value goes through Convert.ToDecimal with the invariant
            /// culture, so a string such as "12.5" parses to 12.5 whatever the local culture is,
            /// and a value that cannot be converted throws.
            /// </summary>
            internal decimal? GetDecimal(string name)
            {
                return this[name] == null
                    ? (decimal?)null
                    : Convert.ToDecimal(this[name], System.Globalization.CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// A real bool is returned as is. Anything else is true only if its invariant text is
            /// "Y", ignoring case: "y" gives true, while "N", "yes", "1" and null all give false.
            /// </summary>
            internal bool GetFlag(string name)
            {
                object value = this[name];

                return value is bool text
                    ? text
                    : string.Equals(Convert.ToString(this[name], System.Globalization.CultureInfo.InvariantCulture), "Y", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Kind is 's', 'd' or 'b' and picks both the type code and the DataRow2 getter. Source is
        /// read only when Compute is null, which is why Computed passes an empty Source.
        /// </summary>
        private readonly record struct ColumnDefinition(string Name, char Kind, string Source, Func<DummyReplicaContext, DataRow2, object> Compute = null);

        private static ColumnDefinition Text(string name, string source) => new(name, 's', source);

        private static ColumnDefinition Number(string name, string source) => new(name, 'd', source);

        private static ColumnDefinition Flag(string name, string source) => new(name, 'b', source);

        /// <summary>
        /// The type char is passed straight through, so it should be one of the kinds Value and
        /// TypeCode know. Any other char is declared and treated as a string column.
        /// </summary>
        private static ColumnDefinition Computed(string name, char type, Func<DummyReplicaContext, DataRow2, object> compute) =>
            new(name, type, string.Empty, compute);

        // ---------------------------------------------------------------
        // Query helpers
        // ---------------------------------------------------------------

        private static IEnumerable<DataRow2> Rows(DummyReplicaContext context, string schemaTableViewName)
        {
            // A null load is treated as an empty table, so the view still returns its column
            // layout with no rows.
            ResultSet rows = ReplicaResultCache.LoadTable(context, schemaTableViewName);
            if (rows == null)
            {
                return Array.Empty<DataRow2>();
            }

            // The map ignores case, so "CVE_CODE" and "cve_code" reach the same field. If two
            // fields share a name regardless of case, the later position wins.
            var positions = new Dictionary<string, int>(rows.Fields.Count, StringComparer.OrdinalIgnoreCase);
            for (int index = 0; index < rows.Fields.Count; index++)
            {
                positions[rows.Fields[index].Name] = index;
            }

            // The projection is lazy. Rows are wrapped only as Query enumerates them, and they all
            // reuse the positions map built above.
            return rows.Data.Select(values => new DataRow2(values, positions));
        }

        /// <summary>
        /// Any kind other than 'd' or 'b' is declared as "string". This matches the default branch
        /// in Value.
        /// </summary>
        private static string TypeCode(char type) =>
            type switch
            {
                'd' => "decimal",
                'b' => "boolean",
                _ => "string",
            };

        /// <summary>
        /// A Compute function takes precedence over Kind and Source. Otherwise the kind picks the
        /// getter: 'd' gives a nullable decimal, 'b' a bool that is never null, and anything else a
        /// string that is null when empty.
        /// </summary>
        private static object Value(DummyReplicaContext context, DataRow2 row, ColumnDefinition column) =>
            column.Compute != null
                ? column.Compute(context, row)
                : column.Kind switch
                {
                    'd' => row.GetDecimal(column.Source),
                    'b' => row.GetFlag(column.Source),
                    _ => row.GetString(column.Source),
                };

        /// <summary>
        /// With no order fields, rows keep the order the source returned them in. Otherwise the
        /// first field sorts and each later field breaks ties. LINQ OrderBy and ThenBy are stable,
        /// so rows that tie on every field also keep their source order.
        /// </summary>
        private static IEnumerable<DataRow2> Ordered(IEnumerable<DataRow2> rows, string[] orderFields)
        {
            if (orderFields.Length == 0)
            {
                return rows;
            }

            IOrderedEnumerable<DataRow2> ordered = null;
            var comparer = Comparer<IComparable>.Create(CompareValues);

            foreach (string name in orderFields)
            {
                // Each lambda reads its own field name, so every ThenBy sorts on its own column.
                string field = name;

                ordered = ordered == null
                    ? rows.OrderBy(row => Key(row, field), comparer)
                    : ordered.ThenBy(row => Key(row, field), comparer);
            }

            return ordered ?? rows;
        }

        /// <summary>
        /// Only decimal, int and long values sort as numbers. Every other type, null included,
        /// sorts as invariant text, with null and empty text becoming "". The cast binds to
        /// GetDecimal, so a null decimal also falls to "".
        /// </summary>
        private static IComparable Key(DataRow2 row, string field)
        {
            object value = row[field];

            return value is decimal || value is int || value is long ? (IComparable)row.GetDecimal(field) ?? string.Empty : row.GetString(field) ?? string.Empty;
        }

        /// <summary>
        /// Two decimals compare numerically, so 9 sorts before 10. Two strings compare ordinally.
        /// Mixed pairs compare as invariant text, so a decimal 10 against an empty key compares
        /// "10" with "" and comes after it. A double column goes through the string path, where
        /// "10" sorts before "9".
        /// </summary>
        private static int CompareValues(IComparable left, IComparable right)
        {
            if (left is string leftString && right is string rightString)
            {
                return string.CompareOrdinal(leftString, rightString);
            }

            if (left is decimal leftDecimal && right is decimal rightDecimal)
            {
                return leftDecimal.CompareTo(rightDecimal);
            }

            return string.CompareOrdinal(Convert.ToString(left, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(right, System.Globalization.CultureInfo.InvariantCulture));
        }

        private static ResultSet Query(
            DummyReplicaContext context,
            string schemaTableViewName,
            Func<DataRow2, bool> where,
            string[] orderFields,
            params ColumnDefinition[] columns)
        {
            // The result set's columns are declared in the same order as the columns array. The
            // values added below come from that same array, so each row lines up with the declared
            // names and type codes.
            ResultSet result = context.NewResultSet(columns.Select(column => (column.Name, TypeCode(column.Kind))).ToArray());
            // With SkipTranslation set, the caller gets only the column layout. The source table
            // is never loaded and no column function runs.
            if (context.SkipTranslation)
            {
                return result;
            }

            // A null filter keeps every row. Filtering runs before sorting, so only the kept rows
            // are ordered.
            foreach (DataRow2 row in Ordered(Rows(context, schemaTableViewName).Where(candidate => where == null || where(candidate)), orderFields))
            {
                // Computed columns run once per row here, so a Translate call is made for each
                // output row.
                context.Add(result, columns.Select(column => Value(context, row, column)).ToArray());
            }

            return result;
        }

        /// <summary>
        /// Lists the values of one code, taken from fenladex_code_values_v. Only values whose
        /// application prefix is "fenladex" and whose application is deployed are kept. Rows are
        /// ordered by sorting order, then by code.
        /// </summary>
        private static ResultSet CodeList(DummyReplicaContext context, string codeTable)
        {
            // The code string is captured by the filter lambda, which runs once for each source
            // row as Query enumerates them.
            string code = codeTable;

            return Query(
                context,
                "fenladex_code_values_v",
                row => row.GetString("cde_code") == code && row.GetString("apn_prefix") == "fenladex" && row.GetFlag("apn_deployed_flag"),
                new[] { "cve_sorting_order", "cve_code" },
                Text("CODE", "cve_code"),
                Number("CVE_SORTING_ORDER", "cve_sorting_order"),
                Text("ICON_URL", "cve_icon_url"),
                Number("ID", "cve_id"),
                Computed("LABEL", 's', (ctx, row) => ctx.Translate(row.GetString("cve_description") ?? string.Empty) is { Length: > 0 } description ? description : null));
        }

        // ---------------------------------------------------------------
        // Views
        // ---------------------------------------------------------------

        [DummyReplicaView("fenladex_lov_are_action_moment_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovActionMoment(DummyReplicaContext context) => CodeList(context, "fenladex_lov_atn_moment_r");

        /// <summary>
        /// This view reads the same code, fenladex_lov_evt_category_r, as LovEventCategory below,
        /// so the two return the same rows.
        /// </summary>
        [DummyReplicaView("fenladex_lov_are_event_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovAreEvent(DummyReplicaContext context) => CodeList(context, "fenladex_lov_evt_category_r");

        [DummyReplicaView("fenladex_lov_evt_category_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovEventCategory(DummyReplicaContext context) => CodeList(context, "fenladex_lov_evt_category_r");

        [DummyReplicaView("fenladex_lov_data_length_type_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovDataLengthType(DummyReplicaContext context) => CodeList(context, "fenladex_lov_data_length_type_r");

        [DummyReplicaView("fenladex_lov_data_type_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovDataType(DummyReplicaContext context) => CodeList(context, "fenladex_lov_data_type_r");

        [DummyReplicaView("fenladex_lov_delete_rule_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovDeleteRule(DummyReplicaContext context) => CodeList(context, "fenladex_lov_delete_rule_r");

        [DummyReplicaView("fenladex_lov_logging_level_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovLoggingLevel(DummyReplicaContext context) => CodeList(context, "fenladex_lov_logging_level_r");

        /// <summary>
        /// The view name and the code read differ here: the rows come from code
        /// fenladex_lov_data_ind_r.
        /// </summary>
        [DummyReplicaView("fenladex_lov_tbe_data_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovTableData(DummyReplicaContext context) => CodeList(context, "fenladex_lov_data_ind_r");

        /// <summary>
        /// Uses the same filter and ordering as CodeList, but for the fixed code
        /// fenladex_lov_atn_category_r and with extra key columns.
        /// </summary>
        [DummyReplicaView("fenladex_lov_are_action_r", Schema = Schema, PrimaryKey = "CODE")]
        internal static ResultSet LovAreAction(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_code_values_v",
                row => row.GetString("cde_code") == "fenladex_lov_atn_category_r" && row.GetString("apn_prefix") == "fenladex" && row.GetFlag("apn_deployed_flag"),
                new[] { "cve_sorting_order", "cve_code" },
                Text("CODE", "cve_code"),
                Computed("CVE_NK", 's', (ctx, row) => row.GetString("apn_code") + "-" + row.GetString("cde_code") + "-" + row.GetString("cve_code")),
                Text("APN_CODE", "apn_code"),
                Number("APN_ID", "apn_id"),
                Text("CDE_CODE", "cde_code"),
                Number("CDE_ID", "cde_id"),
                Number("CVE_SORTING_ORDER", "cve_sorting_order"),
                Text("ICON_URL", "cve_icon_url"),
                Number("ID", "cve_id"),
                Computed("LABEL", 's', (ctx, row) => ctx.Translate(row.GetString("cve_description") ?? string.Empty) is { Length: > 0 } description ? description : null));

        /// <summary>
        /// No filter is applied. Rows sort by application code and then language code, and ID and
        /// ALE_ID carry the same ale_id value.
        /// </summary>
        [DummyReplicaView("fenladex_ale_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet AlePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_apn_languages_v",
                null,
                new[] { "apn_code", "lge_code" },
                Number("ALE_ID", "ale_id"),
                Text("ALE_LABEL", "ale_label"),
                Flag("ALE_USABLE_IN_UI_FLAG", "ale_usable_in_ui_flag"),
                Text("APN_CODE", "apn_code"),
                Text("APN_PREFIX", "apn_prefix"),
                Text("CODE", "ale_nk"),
                Number("ID", "ale_id"),
                Text("LGE_CODE", "lge_code"));

        /// <summary>
        /// CODE and APN_CODE both carry apn_code, and ID and APN_ID both carry apn_id. Every
        /// application is listed, deployed or not.
        /// </summary>
        [DummyReplicaView("fenladex_apn_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet ApnPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_applications_v",
                null,
                new[] { "apn_code" },
                Text("APN_CODE", "apn_code"),
                Flag("APN_DEPLOYED_FLAG", "apn_deployed_flag"),
                Number("APN_ID", "apn_id"),
                Text("APN_LABEL", "apn_label"),
                Text("APN_PREFIX", "apn_prefix"),
                Text("CODE", "apn_code"),
                Number("ID", "apn_id"));

        /// <summary>
        /// Rows are sorted by apn_code and usr_code, which are read from the source but not output.
        /// </summary>
        [DummyReplicaView("fenladex_aur_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet AurPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_application_users_v",
                null,
                new[] { "apn_code", "usr_code" },
                Number("AUR_ID", "aur_id"),
                Text("AUR_LABEL", "aur_label"),
                Text("CODE", "aur_nk"),
                Number("ID", "aur_id"));

        [DummyReplicaView("fenladex_cde_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet CdePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_codes_v",
                null,
                new[] { "cde_code" },
                Text("CDE_CODE", "cde_code"),
                Number("CDE_ID", "cde_id"),
                Text("CDE_LABEL", "cde_label"),
                Text("CODE", "cde_code"),
                Number("ID", "cde_id"));

        /// <summary>
        /// Unlike CodeList, this view neither filters by code nor orders by cve_code. Values of
        /// every code are mixed, sorted only by sorting order, and ties keep source order.
        /// </summary>
        [DummyReplicaView("fenladex_cve_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet CvePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_code_values_v",
                null,
                new[] { "cve_sorting_order" },
                Text("CODE", "cve_code"),
                Text("CVE_CODE", "cve_code"),
                Text("CVE_DESCRIPTION", "cve_description"),
                Text("CVE_ICON_URL", "cve_icon_url"),
                Number("CVE_ID", "cve_id"),
                Text("CVE_LABEL", "cve_label"),
                Number("CVE_SORTING_ORDER", "cve_sorting_order"),
                Number("ID", "cve_id"));

        [DummyReplicaView("fenladex_ftn_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet FtnPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_functions_v",
                null,
                new[] { "ftn_code" },
                Text("CODE", "ftn_code"),
                Text("FTN_CODE", "ftn_code"),
                Text("FTN_DESCRIPTION_I18N", "ftn_description_i18n"),
                Number("FTN_ID", "ftn_id"),
                Text("FTN_LABEL", "ftn_label"),
                Number("ID", "ftn_id"));

        /// <summary>
        /// GSY_VOLLEDIGE_CODE is read as a decimal, so its source column must hold numeric values
        /// or null for Convert.ToDecimal to succeed.
        /// </summary>
        [DummyReplicaView("fenladex_gsy_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet GsyPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_glossaries_v",
                null,
                new[] { "apn_code", "gsy_code" },
                Text("CODE", "gsy_nk"),
                Text("GSY_CODE", "gsy_code"),
                Number("GSY_ID", "gsy_id"),
                Text("GSY_LABEL", "gsy_label"),
                Number("GSY_VOLLEDIGE_CODE", "gsy_volledige_code"),
                Number("ID", "gsy_id"));

        /// <summary>
        /// The label is translated, but unlike LABEL in CodeList an empty translation is passed
        /// through as returned, not turned into null.
        /// </summary>
        [DummyReplicaView("fenladex_lge_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet LgePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_languages_v",
                null,
                new[] { "lge_code" },
                Text("CODE", "lge_code"),
                Number("ID", "lge_id"),
                Text("LGE_CODE", "lge_code"),
                Number("LGE_ID", "lge_id"),
                Computed("LGE_LABEL", 's', (ctx, row) => ctx.Translate(row.GetString("lge_label") ?? string.Empty)));

        [DummyReplicaView("fenladex_mde_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet MdePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_modules_v",
                null,
                new[] { "apn_code", "mde_code" },
                Text("CODE", "mde_nk"),
                Number("ID", "mde_id"),
                Text("MDE_CODE", "mde_code"),
                Number("MDE_ID", "mde_id"),
                Text("MDE_LABEL", "mde_label"));

        /// <summary>
        /// Sorted on mle_code alone, so languages of different modules with the same code keep
        /// their source order.
        /// </summary>
        [DummyReplicaView("fenladex_mle_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet MlePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_module_languages_v",
                null,
                new[] { "mle_code" },
                Text("CODE", "mle_code"),
                Number("ID", "mle_id"),
                Text("MLE_CODE", "mle_code"),
                Number("MLE_ID", "mle_id"),
                Text("MLE_LABEL", "mle_label"));

        /// <summary>
        /// Keeps only languages of deployed "fenladex" applications that are usable in the UI. LGE_ID
        /// carries ale_id, not a language id.
        /// </summary>
        [DummyReplicaView("fenladex_my_lge_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet MyLanguagesPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_apn_languages_v",
                row => row.GetFlag("apn_deployed_flag") && row.GetString("apn_prefix") == "fenladex" && row.GetFlag("ale_usable_in_ui_flag"),
                new[] { "lge_code" },
                Text("CODE", "ale_nk"),
                Number("ID", "ale_id"),
                Text("LGE_CODE", "lge_code"),
                Number("LGE_ID", "ale_id"),
                Computed("LGE_LABEL", 's', (ctx, row) => row.GetString("lge_code") + " - " + ctx.Translate(row.GetString("lge_description") ?? string.Empty)),
                Text("LGE_OMSCHRIJVING", "lge_description"));

        /// <summary>
        /// CODE is numeric here, taken from rfn_id, while the sort is on the text rfn_label.
        /// </summary>
        [DummyReplicaView("fenladex_rfn_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet RfnPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_role_functions_v",
                null,
                new[] { "rfn_label" },
                Number("CODE", "rfn_id"),
                Number("ID", "rfn_id"),
                Number("RFN_ID", "rfn_id"),
                Text("RFN_LABEL", "rfn_label"));

        [DummyReplicaView("fenladex_rle_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet RlePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_roles_v",
                null,
                new[] { "rle_code" },
                Text("CODE", "rle_code"),
                Number("ID", "rle_id"),
                Text("RLE_CODE", "rle_code"),
                Text("RLE_DESCRIPTION", "rle_description"),
                Number("RLE_ID", "rle_id"),
                Text("RLE_LABEL", "rle_label"));

        /// <summary>
        /// As in RfnPicklist, CODE and ID both carry the numeric stg_id and rows sort by label
        /// text.
        /// </summary>
        [DummyReplicaView("fenladex_stg_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet StgPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_settings_v",
                null,
                new[] { "stg_label" },
                Number("CODE", "stg_id"),
                Number("ID", "stg_id"),
                Text("LABEL", "stg_label"),
                Text("STG_AUTHENTICATION_ORDER", "stg_authentication_order"),
                Number("STG_ID", "stg_id"));

        [DummyReplicaView("fenladex_tbe_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet TbePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_tables_v",
                null,
                new[] { "apn_code", "tbe_code" },
                Text("CODE", "tbe_code"),
                Number("ID", "tbe_id"),
                Text("TBE_CODE", "tbe_code"),
                Number("TBE_ID", "tbe_id"),
                Text("TBE_LABEL", "tbe_label"));

        /// <summary>
        /// Sorted on tcn_name only, so columns with the same name in different tables stay in
        /// source order.
        /// </summary>
        [DummyReplicaView("fenladex_tcn_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet TcnPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_table_columns_v",
                null,
                new[] { "tcn_name" },
                Text("CODE", "tcn_name"),
                Number("ID", "tcn_id"),
                Number("TCN_ID", "tcn_id"),
                Text("TCN_LABEL", "tcn_label"));

        /// <summary>
        /// CODE, ID and TLN_ID all carry tln_id, and rows sort by tln_label.
        /// </summary>
        [DummyReplicaView("fenladex_tln_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet TlnPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_translations_v",
                null,
                new[] { "tln_label" },
                Number("CODE", "tln_id"),
                Number("ID", "tln_id"),
                Number("TLN_ID", "tln_id"),
                Text("TLN_LABEL", "tln_label"));

        /// <summary>
        /// CODE, ID and URE_ID all carry ure_id, and rows sort by ure_label.
        /// </summary>
        [DummyReplicaView("fenladex_ure_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet UrePicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_user_roles_v",
                null,
                new[] { "ure_label" },
                Number("CODE", "ure_id"),
                Number("ID", "ure_id"),
                Number("URE_ID", "ure_id"),
                Text("URE_LABEL", "ure_label"));

        /// <summary>
        /// CODE and USR_CODE carry usr_code, and ID and USR_ID carry usr_id. Every user is listed
        /// in usr_code order.
        /// </summary>
        [DummyReplicaView("fenladex_usr_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet UsrPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_users_v",
                null,
                new[] { "usr_code" },
                Text("CODE", "usr_code"),
                Number("ID", "usr_id"),
                Text("USR_CODE", "usr_code"),
                Number("USR_ID", "usr_id"),
                Text("USR_LABEL", "usr_label"));

        /// <summary>
        /// The deployed flag is output, not used as a filter, so views of undeployed applications
        /// are listed too.
        /// </summary>
        [DummyReplicaView("fenladex_viw_picklist_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet ViwPicklist(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_views_v",
                null,
                new[] { "apn_code", "viw_code" },
                Flag("APN_DEPLOYED_FLAG", "apn_deployed_flag"),
                Text("CODE", "viw_nk"),
                Number("ID", "viw_id"),
                Text("VIW_CODE", "viw_code"),
                Number("VIW_ID", "viw_id"),
                Text("VIW_LABEL", "viw_label"));

        /// <summary>
        /// No ordering fields are passed, so rows stay in source order. Every application row gets
        /// the fixed reason text and a changes-allowed flag of true, whatever the current user is.
        /// </summary>
        private static ResultSet AllApplications(DummyReplicaContext context) =>
            Query(
                context,
                "fenladex_applications_v",
                null,
                Array.Empty<string>(),
                Computed("ACCESS_REASONS", 's', (ctx, row) => "can see all applications"),
                Computed("APN_CHANGES_ALLOWED_FLAG", 'b', (ctx, row) => true),
                Text("APN_CODE", "apn_code"),
                Flag("APN_DEPLOYED_FLAG", "apn_deployed_flag"),
                Number("APN_ID", "apn_id"),
                Text("APN_PREFIX", "apn_prefix"),
                Text("CODE", "apn_code"),
                Number("ID", "apn_id"));

        /// <summary>
        /// This view and MyApplicationsPub both return AllApplications unchanged, so they hold the
        /// same rows.
        /// </summary>
        [DummyReplicaView("fenladex_my_applications_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet MyApplications(DummyReplicaContext context) => AllApplications(context);

        [DummyReplicaView("fenladex_my_applications_pub_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet MyApplicationsPub(DummyReplicaContext context) => AllApplications(context);

        [DummyReplicaView("fenladex_my_roles_r", Schema = Schema, PrimaryKey = "ID")]
        internal static ResultSet MyRoles(DummyReplicaContext context)
        {
            // The current user is the first row of fenladex_users_v in source order. If that table is
            // empty or its usr_id is null, the id is null and the filter below rejects every role.
            // This read happens even when SkipTranslation makes Query return no rows.
            decimal? currentUserId = Rows(context, "fenladex_users_v")
                .Select(row => row.GetDecimal("usr_id"))
                .FirstOrDefault();

            // A role row with a null usr_id never matches, because comparing null with a decimal
            // is false. Roles that pass the filter are sorted by rle_code.
            return Query(
                context,
                "fenladex_user_roles_v",
                row => currentUserId is { } id && row.GetDecimal("usr_id") == id,
                new[] { "rle_code" },
                Text("CODE", "rle_code"),
                Number("ID", "rle_id"),
                Text("RLE_CODE", "rle_code"),
                Text("RLE_DESCRIPTION", "rle_description"),
                Number("RLE_ID", "rle_id"));
        }
    }
}
