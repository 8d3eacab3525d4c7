/*
 * Emulates a set of database stored functions, table functions and system dictionary views over a
 * replica-backed DummyEstateContext, so queries that name them can be answered without a live
 * database. Callers look names up with IsKnownFunction and ParameterIndex, then call
 * TryInvokeScalar for single values or TryInvokeTable for row sets. Both dispatch through
 * case-insensitive dictionaries of lambdas. Table rows are column-name-to-value dictionaries,
 * built either from the replica's tables (views, sequences, columns, sessions, news) or from fixed
 * values. The only shared static state is a lazily parsed news query and a concurrent cache that
 * maps key prefixes to table names.
 */
using System.Text.RegularExpressions;

namespace Discretion2 {
    internal static class EmulatedCatalog {

        /// <summary>
        /// Any function name starting with this prefix counts as known, and TryInvokeScalar answers
        /// "N" for it whatever the arguments.
        /// </summary>
        private const string CheckPrefix = "bubs#controles_r.chk_";

        /// <summary>
        /// Any function name starting with this prefix counts as known, and TryInvokeScalar answers
        /// null for it.
        /// </summary>
        private const string TextPrefix = "bubs#controles_r.txt_";

        /// <summary>
        /// Run by GetNews through ExpressionEvaluator. There are five union branches, one per news
        /// table. Each branch joins its news table to an involvement table using a role code read
        /// from a profile option and the session user id taken from sys_context. It keeps rows
        /// whose validity window covers now, treating null bounds as open, and whose event date
        /// falls within the last 14 days. The combined result is sorted by the first column,
        /// descending.
        /// </summary>
        private const string NewsQuery = "select tnt.id id, tnt.datum_gebeurtenis, tnt.ikoon_url, tnt.lees_meer_url, tnt.melding_tekst, tnt.ref_tabel, tnt.ref_sleutel, tnt.publiceren_vlag, tnt.automatisch_gemaakt_vlag, tnt.titel, tnt.seq, tnt.gbr_id_auteur\r\nfrom bubs_tak_nieuwsberichten tnt join bubs_tgr_par_r tgr on tgr.drl_id = (select drl.id from bubs_drl_par_r drl where drl.code = bubs#profiel_opties.get_value_vc('bubs-news-tak-involvement-role')) and tnt.tak_id = tgr.tak_id and tgr.gbr_id = to_number(sys_context(sys_context('USERENV', 'CLIENT_INFO') || '_BUBS', 'session user id'))\r\nwhere coalesce(tnt.datum_geldig_tot, sysdate) >= sysdate and coalesce(tnt.datum_geldig_vanaf, sysdate) <= sysdate and tnt.datum_gebeurtenis >= sysdate - 14\r\nunion all\r\nselect pnt.id, pnt.datum_gebeurtenis, pnt.ikoon_url, pnt.lees_meer_url, pnt.melding_tekst, pnt.ref_tabel, pnt.ref_sleutel, pnt.publiceren_vlag, pnt.automatisch_gemaakt_vlag, pnt.titel, pnt.seq, pnt.gbr_id_auteur\r\nfrom bubs_pjt_nieuwsberichten pnt join bubs_pgr_par_r pgr on pgr.drl_id = (select drl.id from bubs_drl_par_r drl where drl.code = bubs#profiel_opties.get_value_vc('bubs-news-pjt-involvement-role')) and pnt.pjt_id = pgr.pjt_id and pgr.gbr_id = to_number(sys_context(sys_context('USERENV', 'CLIENT_INFO') || '_BUBS', 'session user id'))\r\nwhere coalesce(pnt.datum_geldig_tot, sysdate) >= sysdate and coalesce(pnt.datum_geldig_vanaf, sysdate) <= sysdate and pnt.datum_gebeurtenis >= sysdate - 14\r\nunion all\r\nselect dnt.id, dnt.datum_gebeurtenis, dnt.ikoon_url, dnt.lees_meer_url, dnt.melding_tekst, dnt.ref_tabel, dnt.ref_sleutel, dnt.publiceren_vlag, dnt.automatisch_gemaakt_vlag, dnt.titel, dnt.seq, dnt.gbr_id_auteur\r\nfrom bubs_dct_nieuwsberichten dnt join bubs_dgr_par_r dgr on dgr.drl_id = (select drl.id from bubs_drl_par_r drl where drl.code = bubs#profiel_opties.get_value_vc('bubs-news-dct-involvement-role')) and dnt.dct_id = dgr.dct_id and dgr.gbr_id = to_number(sys_context(sys_context('USERENV', 'CLIENT_INFO') || '_BUBS', 'session user id'))\r\nwhere coalesce(dnt.datum_geldig_tot, sysdate) >= sysdate and coalesce(dnt.datum_geldig_vanaf, sysdate) <= sysdate and dnt.datum_gebeurtenis >= sysdate - 14\r\nunion all\r\nselect lnt.id, lnt.datum_gebeurtenis, lnt.ikoon_url, lnt.lees_meer_url, lnt.melding_tekst, lnt.ref_tabel, lnt.ref_sleutel, lnt.publiceren_vlag, lnt.automatisch_gemaakt_vlag, lnt.titel, lnt.seq, lnt.gbr_id_auteur\r\nfrom bubs_lvr_nieuwsberichten lnt join bubs_lgr_par_r lgr on lgr.drl_id = (select drl.id from bubs_drl_par_r drl where drl.code = bubs#profiel_opties.get_value_vc('bubs-news-lvr-involvement-role')) and lnt.lvr_id = lgr.lvr_id and lgr.gbr_id = to_number(sys_context(sys_context('USERENV', 'CLIENT_INFO') || '_BUBS', 'session user id'))\r\nwhere coalesce(lnt.datum_geldig_tot, sysdate) >= sysdate and coalesce(lnt.datum_geldig_vanaf, sysdate) <= sysdate and lnt.datum_gebeurtenis >= sysdate - 14\r\nunion all\r\nselect gnt.id, gnt.datum_gebeurtenis, gnt.ikoon_url, gnt.lees_meer_url, gnt.melding_tekst, gnt.ref_tabel, gnt.ref_sleutel, gnt.publiceren_vlag, gnt.automatisch_gemaakt_vlag, gnt.titel, gnt.seq, gnt.gbr_id_auteur\r\nfrom bubs_gbr_nieuwsberichten gnt join bubs_ggr_par_r ggr on ggr.drl_id = (select drl.id from bubs_drl_par_r drl where drl.code = bubs#profiel_opties.get_value_vc('bubs-news-gbr-involvement-role')) and gnt.gbr_id = ggr.gbr_id_van and ggr.gbr_id_naar = to_number(sys_context(sys_context('USERENV', 'CLIENT_INFO') || '_BUBS', 'session user id'))\r\nwhere coalesce(gnt.datum_geldig_tot, sysdate) >= sysdate and coalesce(gnt.datum_geldig_vanaf, sysdate) <= sysdate and gnt.datum_gebeurtenis >= sysdate - 14\r\norder by 1 desc";

        /// <summary>
        /// Receives the context and the raw positional argument array. Arguments arrive untyped, so
        /// each entry converts them itself, mostly through ToText.
        /// </summary>
        private delegate object ScalarFunction(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, object[] arguments);

        private delegate System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> TableFunction(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, object[] arguments);

        /// <summary>
        /// Keys match ignoring case. A hit makes TryInvokeTable return true even when the list is
        /// empty, and several entries always return empty lists, so their column names come from
        /// DefaultColumns. all_objects adds an owner column to freshly built rows. In sys.seq$,
        /// highwater is 1000 plus the object id, so the sequence with id 5000 reports 6000.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, TableFunction> tableFunctions = new(System.StringComparer.OrdinalIgnoreCase)
        {
            ["bubs_http_util.get_icons"] = (_, a) => new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>(),
            ["bubs_news.get_news"] = (ctx, _) => GetNews(ctx),
            ["v$session"] = (ctx, _) => GetSessions(ctx),
            ["v$parameter"] = (_, _) => GetParameters(),
            ["all_objects"] = (ctx, _) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(GetUserObjects(ctx), row => { row["owner"] = "BUBS"; return row; })),
            ["v$nls_parameters"] = (_, _) => GetNlsParameters(),
            ["nls_session_parameters"] = (_, _) => GetNlsParameters(),
            ["user_objects"] = (ctx, _) => GetUserObjects(ctx),
            ["user_views"] = (ctx, _) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(GetUserObjects(ctx), row => object.Equals(row["object_type"], "VIEW")), row => CreateRow(("view_name", row["object_name"]), ("text_length", 0m)))),
            ["user_tab_columns"] = (ctx, _) => GetTabColumns(ctx),
            ["user_indexes"] = (_, _) => new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>(),
            ["sys.obj$"] = (ctx, _) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(GetObjects(ctx), x => CreateRow(("obj#", x.id), ("owner#", 1m), ("name", x.name), ("type#", x.isView ? 4m : 6m)))),
            ["sys.user$"] = (_, _) => { System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> rows = new(); rows.Add(CreateRow(("user#", 1m), ("name", "BUBS"))); return rows; },
            ["sys.com$"] = (_, _) => new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>(),
            ["sys.view$"] = (ctx, _) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(GetObjects(ctx), x => x.isView), x => CreateRow(("obj#", x.id), ("text", Draritix.Data.Providers.Dummy.DummyEstateViewDefinitions.Select(x.name.ToLowerInvariant(), ctx.Replica.DataFolders) ?? string.Empty)))),
            ["sys.seq$"] = (ctx, _) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(GetObjects(ctx), x => !x.isView), x => CreateRow(("obj#", x.id), ("minvalue", 1m), ("maxvalue", 999999999999m), ("increment$", 1m), ("cycle#", 0m), ("order$", 0m), ("cache", 20m), ("highwater", 1000m + x.id)))),
            ["bubs_beheer_metingen.get_measurements"] = (_, _) => new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>()
        };

        /// <summary>
        /// Entries that read a[0] without a length check rely on the caller passing at least one
        /// argument. get_ref_nk needs three arguments: it uses a[1] as the key prefix and a[2] as
        /// the key, and ignores a[0]. convert_zero_to_null turns only a decimal zero into null and
        /// returns anything else unchanged. The gender mapping gives "olUnspecified" for any value
        /// other than the strings "M" and "V", including non-strings.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, ScalarFunction> scalarFunctions = new(System.StringComparer.OrdinalIgnoreCase)
        {
            ["bubs#documenten2.get_ref_nk"] = (ctx, a) => a.Length >= 3 && a[1] != null && a[2] != null ? GetReferenceLabel(ctx, ToText(a[1]), a[2]) : null,
            ["bubs#condities.flatten_to_clob"] = (ctx, a) => a[0] != null ? FlattenConditions(ctx, ToText(a[0])) : null,
            ["bubs_rpt_util.html_to_plain_text"] = (_, a) => a[0] != null ? StripHtmlToPlainText(ToText(a[0])) : null,
            ["bubs_rpt_util.html_to_styled_text"] = (_, a) => a[0] != null ? ConvertHtmlToStyledText(ToText(a[0])) : null,
            ["bubs_rpt_util.html_to_html_markup"] = (_, a) => a[0] != null ? WrapAsHtmlMarkup(ToText(a[0])) : null,
            ["fenladex_data_util.convert_numeric_to_time"] = (ctx, a) => ConvertNumericToTime(ctx, a),
            ["fenladex_data_util.convert_zero_to_null"] = (_, a) => a[0] is decimal d && d == decimal.Zero ? null : a[0],
            ["bubs#ame_regels.format_date_as_label"] = (ctx, a) => a[0] is System.DateTime date && a.Length > 1 && a[1] != null ? FormatDateAsLabel(ctx, date, ToText(a[1])) : null,
            ["bubs#projecten.get_full_regexp_lvr_odt"] = (ctx, _) => BuildPatternRegexp(ctx, "pjt_patroon_opdrachtnemers"),
            ["bubs#projecten.get_full_regexp_lvr_ftr"] = (ctx, _) => BuildPatternRegexp(ctx, "pjt_patroon_factuur_partijen"),
            ["bubs#gebruikers.get_outlook_geslacht"] = (_, a) => a[0] as string == "M" ? "olMale" : (a[0] as string == "V" ? "olFemale" : "olUnspecified")
        };

        /// <summary>
        /// Gives the positional order of named arguments, so a call that uses names can be laid out
        /// in the array the scalar lambdas index. Only these three functions take named arguments.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string[]> parameterNames = new(System.StringComparer.OrdinalIgnoreCase)
        {
            ["fenladex_data_util.convert_numeric_to_time"] = ["p_value", "p_show_seconds", "p_zero_change", "p_zero_text", "p_show_days"],
            ["bubs#ame_regels.format_date_as_label"] = ["p_date", "p_expression"],
            ["bubs#documenten2.get_ref_nk"] = ["p_login_name", "p_dct_ref_tabel", "p_dct_ref_sleutel"]
        };

        /// <summary>
        /// Lists only the dictionary keys. Names matched by CheckPrefix or TextPrefix are not
        /// included, although IsKnownFunction accepts them.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<string> FunctionNames => scalarFunctions.Keys;

        /// <summary>
        /// Returns -1 both when the function has no named parameters and when the name is not in
        /// its list. For example, format_date_as_label with "P_EXPRESSION" gives 1.
        /// </summary>
        internal static int ParameterIndex(string qualified_method, string argument_name) => parameterNames.TryGetValue(qualified_method, out var arguments) ? System.Array.FindIndex(arguments, name => string.Equals(name, argument_name, System.StringComparison.OrdinalIgnoreCase)) : -1;

        internal static bool IsKnownFunction(string qualified_method) =>
            scalarFunctions.ContainsKey(qualified_method) || qualified_method.StartsWith(CheckPrefix, System.StringComparison.OrdinalIgnoreCase) || qualified_method.StartsWith(TextPrefix, System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The prefix checks run before the dictionary lookup, so a prefixed name always gets its
        /// fixed answer. An unknown name returns false with a null result.
        /// </summary>
        internal static bool TryInvokeScalar(string qualified_method, Draritix.Data.Providers.Dummy.DummyEstateContext context, object[] arguments, out object result) {
            if (qualified_method.StartsWith(CheckPrefix, System.StringComparison.OrdinalIgnoreCase)) { result = "N"; return true; }
            if (qualified_method.StartsWith(TextPrefix, System.StringComparison.OrdinalIgnoreCase)) { result = null; return true; }
            if (scalarFunctions.TryGetValue(qualified_method, out var scalarMethod)) { result = scalarMethod(context, arguments); return true; }
            result = null;
            return false;
        }

        /// <summary>
        /// Column names come from the key order of the first row. When there are no rows they come
        /// from DefaultColumns instead, which may be empty for a known source that has no entry
        /// there; true is still returned in that case.
        /// </summary>
        internal static bool TryInvokeTable(string source_name, Draritix.Data.Providers.Dummy.DummyEstateContext context, object[] arguments, out string[] columns, out System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> rows) {
            if (tableFunctions.TryGetValue(source_name, out var tableMethod)) {
                rows = tableMethod(context, arguments);
                columns = rows.Count > 0 ? [.. rows[0].Keys] : DefaultColumns(source_name);
                return true;
            }

            columns = System.Array.Empty<string>();
            rows = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            return false;
        }

        /// <summary>
        /// The switch matches the lowercased name, which keeps it consistent with the
        /// case-insensitive tableFunctions lookup.
        /// </summary>
        private static string[] DefaultColumns(string source_name) => source_name.ToLowerInvariant() switch
        {
            "bubs_http_util.get_icons" => ["id", "code", "key", "value_blob"],
            "bubs_news.get_news" => ["id", "datum_gebeurtenis", "ikoon_url", "lees_meer_url", "melding_tekst", "ref_tabel", "ref_sleutel", "publiceren_vlag", "automatisch_gemaakt_vlag", "titel", "seq", "gbr_id_auteur"],
            "v$session" => ["sid", "serial#", "username", "status", "osuser", "process", "machine", "port", "terminal", "program", "action", "module", "client_identifier"],
            "user_indexes" => ["index_name", "table_name"],
            "user_tab_columns" => ["table_name", "column_name", "column_id", "data_type"],
            "user_objects" => ["object_id", "object_name", "object_type"],
            "user_views" => ["view_name", "text_length"],
            "sys.com$" => ["obj#", "col#", "comment$"],
            "sys.view$" => ["obj#", "text"],
            _ => System.Array.Empty<string>()
        };

        /// <summary>
        /// Converts values into comparable text. Null becomes "", decimals use invariant culture
        /// (1.50m gives "1.50"), and DateTime uses dd-MM-yyyy, which drops the time of day.
        /// </summary>
        private static string ToText(object value) => value switch
        {
            null => string.Empty,
            decimal d => d.ToString(System.Globalization.CultureInfo.InvariantCulture),
            System.DateTime dt => dt.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture),
            _ => System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty
        };

        /// <summary>
        /// Builds every emulated row through DummyEstateContext.Row, so all rows share one
        /// construction path.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, object> CreateRow(params (string key, object value)[] values) => Draritix.Data.Providers.Dummy.DummyEstateContext.Row(values);

        /// <summary>
        /// Resolves a key prefix to the table whose primary key starts with prefix + "_". For
        /// example, prefix "dct" would match a bubs_..._v table whose primary key is "dct_id".
        /// </summary>
        private static string? FindTableForPrefix(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, string prefix) {
            // The cache is static and shared by every context, so a cached name is reused only if
            // the current replica still has that table.
            if (TablesByPrefix.TryGetValue(prefix, out var set) && set != null && ctx.Replica.HasTable(set))
                return set;

            // Takes the first matching name in the replica's order. Only successful lookups are
            // cached, so a prefix that misses is scanned again on the next call.
            var found = System.Linq.Enumerable.FirstOrDefault(ctx.Replica.TableNames(), name => name.StartsWith("bubs_", System.StringComparison.OrdinalIgnoreCase) && name.EndsWith("_v", System.StringComparison.OrdinalIgnoreCase) && (ctx.Replica.PrimaryKey(name)?.StartsWith(prefix + "_", System.StringComparison.OrdinalIgnoreCase) ?? false));
            if (found != null)
                TablesByPrefix[prefix] = found;
            return found;
        }

        /// <summary>
        /// Returns the label of the row whose primary key equals the key, or "-" when there is no
        /// table, no primary key, no label column, no matching row, or the label is null.
        /// </summary>
        private static string GetReferenceLabel(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, string prefix, object key) {
            var set = FindTableForPrefix(ctx, prefix);
            if (set == null)
                return "-";

            var upper = prefix.ToUpperInvariant();
            var primaryKey = ctx.Replica.PrimaryKey(set);
            var columns = ctx.Replica.Columns(set);
            // Picks the first candidate column the table has, in the order CODE, AANMELD_CODE,
            // NAAM, NK, comparing names without regard to case.
            var labelColumn = System.Linq.Enumerable.FirstOrDefault(new[] { upper + "_CODE", upper + "_AANMELD_CODE", upper + "_NAAM", upper + "_NK" }, candidate => { System.Collections.Generic.IReadOnlyList<string> candidates = columns; string value = candidate; return System.Linq.Enumerable.Any(candidates, column => string.Equals(value, column, System.StringComparison.OrdinalIgnoreCase)); });
            if (primaryKey == null || labelColumn == null)
                return "-";

            // Keys are compared as ToText strings, so decimal 42m matches the string "42", but
            // 42.0m ("42.0") does not. The scan is linear and the first match wins.
            foreach (var row in ctx.Rows(set))
                if (string.Equals(ToText(row[primaryKey]), ToText(key), System.StringComparison.Ordinal))
                    return row.Text(labelColumn) ?? "-";

            return "-";
        }

        /// <summary>
        /// Joins the distinct non-null patterns of visible-project rows that have a cig_id into one
        /// alternation, each wrapped in parentheses. Patterns "a", "b", "a" give "(a)|(b)". With no
        /// qualifying rows the result is null.
        /// </summary>
        private static string? BuildPatternRegexp(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, string patternColumn) {
            var buffer = new System.Text.StringBuilder();
            var first = true;
            var seen = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
            foreach (var row in ctx.Rows("bubs_projecten_zichtbaar_r")) {
                var pattern = row.Text(patternColumn);
                if (row.Number("cig_id").HasValue && pattern != null && seen.Add(pattern)) {
                    if (!first) buffer.Append('|');
                    first = false;
                    // A pattern of "." returns "." at once and discards whatever was already
                    // collected.
                    if (pattern == ".")
                        return pattern;
                    buffer.Append('(').Append(pattern).Append(')');
                }
            }

            return buffer.Length == 0 ? null : buffer.ToString();
        }

        /// <summary>
        /// Numbers the condition rules of one master code as an outline, using each row's depth in
        /// the order the rows are read. Depths 1, 2, 2, 1 produce labels 1, 1.1, 1.2 and 2. Each
        /// output line is the label, a space and the rule text, ended by '\r'. No matching rows
        /// gives "".
        /// </summary>
        private static string FlattenConditions(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, string masterCode) {
            var buffer = new System.Text.StringBuilder();
            var depth = 0;
            var label = string.Empty;
            var sibling = 1;
            foreach (var row in ctx.Rows("bubs_conditie_regels_plat_r")) {
                if (!string.Equals(row.Text("cdi_code_meester"), masterCode, System.StringComparison.Ordinal))
                    continue;

                // A missing depth counts as 0.
                var next = (int)(row.Number("crl_diepte") ?? 0m);
                // Going deeper adds one ".1" per level, so a jump from depth 0 to 2 gives label
                // 1.1.
                if (next > depth) {
                    sibling = 1;
                    for (var index = 0; index < next - depth; index++)
                        label += "." + sibling.ToString(System.Globalization.CultureInfo.InvariantCulture);
                } else if (next == depth) {
                    // At the same depth, only the last number segment is replaced by the next
                    // sibling number.
                    sibling++;
                    label = label[..System.Math.Max(0, label.LastIndexOf(".", System.StringComparison.Ordinal))] + "." + sibling.ToString(System.Globalization.CultureInfo.InvariantCulture);
                } else {
                    // Going up strips one segment per level. The parent's last number plus one
                    // becomes the next sibling, so from 1.2 back to depth 1 gives 2. Text that
                    // cannot be parsed restarts the count at 1.
                    for (var index = 0; index < depth - next; index++) {
                        label = label[..System.Math.Max(0, label.LastIndexOf(".", System.StringComparison.Ordinal))];
                        sibling = int.TryParse(label[(label.LastIndexOf(".", System.StringComparison.Ordinal) + 1)..], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var parsed) ? parsed + 1 : 1;
                    }

                    label = label[..System.Math.Max(0, label.LastIndexOf(".", System.StringComparison.Ordinal))] + "." + sibling.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                depth = next;
                // The label is kept with a leading dot so LastIndexOf can always find a segment
                // boundary; the dot is dropped only when the label is written out.
                buffer.Append(label[".".Length..]).Append(' ').Append(row.Text("crl_tekst_cat")).Append('\r');
            }

            return buffer.ToString();
        }

        internal static string StripHtmlToPlainText(string html) {
            var result = html;
            // Tags are rewritten only when a '<' is present. Entities are always decoded, and
            // decoding comes after tag removal so that an encoded "&lt;" survives as text.
            if (result.IndexOf('<') >= 0) {
                // <ul> becomes "\r* ", </p> and <br/> become carriage returns, and every other tag
                // is then removed. For example, "<p>a</p><br/>b &amp; c" gives "a\r\rb & c".
                result = Regex.Replace(result, "<ul>", "\r* ");
                result = result.Replace("</p>", "\r").Replace("<br/>", "\r");
                result = Regex.Replace(result, @"<([^>]*)>", string.Empty);
            }

            return System.Net.WebUtility.HtmlDecode(result);
        }

        /// <summary>
        /// The steps run in this order: collapse whitespace; turn h1/h2 into style tags of size
        /// 16/14; drop &lt;p&gt;; rename em/strong to i/b; drop ul tags; turn &lt;/p&gt; into
        /// &lt;br/&gt;. Supported tags (b, i, u, sup, sub, li, font, style, br) are then shielded
        /// in {{{ }}}, any other tag becomes ?unk?name?unk?, and the shields are turned back into
        /// tags. Entities are decoded only after that, so encoded brackets come out as literal
        /// text. For example, "&lt;h1&gt;T&lt;/h1&gt;&lt;p&gt;a&lt;/p&gt;" gives "&lt;style
        /// size="16"&gt;T&lt;/style&gt;a&lt;br/&gt;".
        /// </summary>
        internal static string ConvertHtmlToStyledText(string html) => Regex.Replace(System.Net.WebUtility.HtmlDecode(
            Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(Regex.Replace(
                Regex.Replace(Regex.Replace(Regex.Replace(html, @"\s+", " "), "<h1[^>]*>", "<style size=\"16\">"), "<h2[^>]*>", "<style size=\"14\">"), "</h1>|</h2>", "</style>").Replace("<p>", string.Empty),
                "<(|/)(em)>", "<$1i>"), "<(|/)(strong)>", "<$1b>"), "</p>\\s*<ul>\\s*", string.Empty), "<(|/)ul>", string.Empty).Replace("</p>", "<br/>"),
                @"<(|/)((b|i|u|sup|sub|li|font|style|br)(| [^>]*))(|/)>", "{{{$1$2$5}}}"), "<([^>]*)>", "?unk?$1?unk?"), "{{{([^}]*)}}}", "<$1>")), "</li>\\s+<li>", "</li><li>");

        /// <summary>
        /// Appends &amp;nbsp;, renames em/strong to i/b when there is a tag, and adds &lt;html&gt;
        /// only if the text does not already start with one (case-insensitive). For example, "x"
        /// gives "&lt;html&gt;x&amp;nbsp;&lt;/html&gt;".
        /// </summary>
        internal static string WrapAsHtmlMarkup(string html) {
            var result = html + "&nbsp;";
            if (result.IndexOf('<') >= 0) {
                result = Regex.Replace(result, "<(|/)(em)>", "<$1i>");
                result = Regex.Replace(result, "<(|/)(strong)>", "<$1b>");
            }

            if (!Regex.IsMatch(result, "^<[Hh][Tt][Mm][Ll]>"))
                result = "<html>" + result;
            if (!Regex.IsMatch(result, "</[Hh][Tt][Mm][Ll]>$"))
                result += "</html>";

            return result;
        }

        /// <summary>
        /// Formats a number of hours as [days] h:mm[:ss], truncating rather than rounding.
        /// Arguments are positional, as listed in parameterNames. A first argument that is not a
        /// decimal is treated as null. The fifth argument defaults to showing days when it is
        /// missing or null.
        /// </summary>
        private static string? ConvertNumericToTime(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, object[] a) {
            var number = a.Length == 0 ? null : a[0] as decimal?;
            var showSeconds = a.Length > 1 && ToText(a[1]) == "Y";
            var zeroChange = a.Length > 2 && ToText(a[2]) == "Y";
            var zeroText = a.Length > 3 && a[3] != null ? ToText(a[3]) : null;
            var showDays = a.Length <= 4 || a[4] == null || ToText(a[4]) == "Y";
            // The zero replacement is checked before the null check, so it can return a null zero
            // text.
            if (zeroChange && number == 0m) return zeroText;
            if (number == null) return null;

            var value = number.Value;
            var buffer = new System.Text.StringBuilder();
            // The sign is written once, and the rest is computed on the absolute value. For
            // example, -1.25 gives "-1:15".
            if (value < 0) { buffer.Append('-'); value = -value; }
            // Only values above 24 get a day part, so exactly 24 prints "24:00". For 26.5 the
            // result is "1 " plus the translated singular day word, then " 2:30".
            if (value > 24 && showDays) {
                decimal days = decimal.Truncate(value / 24m);
                buffer.Append(days == 1 ? "1 " + ctx.Translate("{res:fenladex_day_lc}") : days.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + ctx.Translate("{res:fenladex_days_lc}")).Append(' ');
                value -= days * 24m;
            }
            // The hours use a thousands separator, so 1234 hours without days prints "1,234:00".
            buffer.Append(decimal.Truncate(value).ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture));
            value = (value - decimal.Truncate(value)) * 60m;
            buffer.Append(':').Append(decimal.Truncate(value).ToString("00", System.Globalization.CultureInfo.InvariantCulture));
            value = (value - decimal.Truncate(value)) * 60m;
            if (showSeconds) buffer.Append(':').Append(decimal.Truncate(value).ToString("00", System.Globalization.CultureInfo.InvariantCulture));
            return buffer.ToString();
        }

        private static string? FormatDateAsLabel(Draritix.Data.Providers.Dummy.DummyEstateContext ctx, System.DateTime date, string expression) {
            try {
                // Replaces :start_date with a date literal in yyyy-MM-dd HH:mm:ss form. The whole
                // expression runs as "select … label from dual", and the first column of the first
                // row is returned as ToText. No row, or one of the listed exceptions, gives null.
                var sql = "select " + expression.Replace(":start_date", "date '" + date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'") + " label from dual";
                var row = System.Linq.Enumerable.FirstOrDefault(ExpressionEvaluator.Parse(sql).ExecuteRows(ctx));
                return row == null ? null : ToText(System.Linq.Enumerable.FirstOrDefault(row.Values));
            } catch (System.Exception ex) when (ex is ExpressionEvaluator.EvaluationException or System.InvalidCastException or System.FormatException or System.ArgumentException or System.InvalidOperationException) {
                return null;
            }
        }

        /// <summary>
        /// The query is parsed once per process, on the first GetNews call, and the parsed form is
        /// shared by all callers. Lazy caches an exception thrown during parsing and rethrows it on
        /// each later access.
        /// </summary>
        private static System.Lazy<ExpressionEvaluator> NewsEvaluator { get; } = new(() => ExpressionEvaluator.Parse(NewsQuery), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Concurrent because it is static and filled from FindTableForPrefix by any caller.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<string, string> TablesByPrefix { get; } = new(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An evaluation failure of one of the listed types gives an empty list, so TryInvokeTable
        /// then reports the default news columns.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetNews(Draritix.Data.Providers.Dummy.DummyEstateContext ctx) {
            try { return System.Linq.Enumerable.ToList(NewsEvaluator.Value.ExecuteRows(ctx)); }
            catch (System.Exception ex) when (ex is ExpressionEvaluator.EvaluationException or System.InvalidCastException or System.FormatException or System.ArgumentException or System.InvalidOperationException) { return new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>(); }
        }

        private static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetSessions(Draritix.Data.Providers.Dummy.DummyEstateContext ctx) {
            var rows = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            var seen = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
            foreach (var row in ctx.Rows("bubs_interacties_v")) {
                var sid = row.Number("oracle_sessionid");
                var serial = row.Number("oracle_session_serial");
                // Emits one row per distinct session id and serial pair from the interaction rows.
                // Rows without a session id are skipped, and a null serial becomes an empty part
                // of the key. The remaining columns are fixed values, apart from machine, module
                // and client identifier.
                if (sid.HasValue && seen.Add(sid.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + serial)) {
                    rows.Add(CreateRow(("sid", sid), ("serial#", serial), ("username", "BUBS"), ("status", "INACTIVE"), ("osuser", "sample"), ("process", "4180"), ("machine", row.Text("machine") ?? "WORKSTATION"), ("port", 49512m), ("terminal", "unknown"), ("program", "JDBC Thin Client"), ("action", null), ("module", row.Text("module")), ("client_identifier", row.Text("aanmeld_code"))));
                }
            }

            return rows;
        }

        /// <summary>
        /// The num column is the 1-based position in the list, and description is the name with
        /// underscores replaced by spaces ("db_block_size" gives "db block size").
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetParameters() => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(new[] {
            ("db_block_size", "8192"),
            ("db_name", "ESTATE"),
            ("compatible", "19.0.0"),
            ("nls_language", "AMERICAN"),
            ("nls_territory", "AMERICA"),
            ("processes", "300"),
            ("sessions", "472")
        }, (x, index) => CreateRow(("num", (decimal)(index + 1)), ("name", x.Item1), ("type", 3m), ("value", x.Item2), ("display_value", x.Item2), ("isdefault", "TRUE"), ("description", x.Item1.Replace('_', ' ')))));

        /// <summary>
        /// Both v$nls_parameters and nls_session_parameters return these same rows.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetNlsParameters() => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(new[] {
            ("NLS_LANGUAGE", "AMERICAN"),
            ("NLS_TERRITORY", "AMERICA"),
            ("NLS_CURRENCY", "$"),
            ("NLS_NUMERIC_CHARACTERS", ".,"),
            ("NLS_DATE_FORMAT", "DD-MON-RR"),
            ("NLS_DATE_LANGUAGE", "AMERICAN"),
            ("NLS_SORT", "BINARY"),
            ("NLS_CALENDAR", "GREGORIAN")
        }, x => CreateRow(("parameter", x.Item1), ("value", x.Item2))));

        /// <summary>
        /// Keeps replica tables whose names start with "bubs" and end in "_v" or "_r", in the
        /// replica's order.
        /// </summary>
        private static System.Collections.Generic.List<string> GetReplicaViews(Draritix.Data.Providers.Dummy.DummyEstateContext ctx) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(ctx.Replica.TableNames(), name => name.StartsWith("bubs", System.StringComparison.OrdinalIgnoreCase) && (name.EndsWith("_v", System.StringComparison.OrdinalIgnoreCase) || name.EndsWith("_r", System.StringComparison.OrdinalIgnoreCase))));

        /// <summary>
        /// Views are numbered from 1000 and sequence codes from bubs_tellers_v from 5000.
        /// user_objects, sys.obj$, sys.view$ and sys.seq$ all derive from this list, and their ids
        /// agree only while the replica contents and order stay the same. The two id ranges stay
        /// apart as long as there are at most 4000 views.
        /// </summary>
        private static System.Collections.Generic.List<(decimal id, string name, bool isView)> GetObjects(Draritix.Data.Providers.Dummy.DummyEstateContext ctx) {
            var result = new System.Collections.Generic.List<(decimal id, string name, bool isView)>();
            decimal id = 1000;
            foreach (var view in GetReplicaViews(ctx))
                result.Add((id++, view.ToUpperInvariant(), true));
            id = 5000;
            foreach (var sequence in ctx.Rows("bubs_tellers_v")) {
                var name = sequence.Text("tlr_code");
                if (name != null)
                    result.Add((id++, name.ToUpperInvariant(), false));
            }

            return result;
        }

        /// <summary>
        /// The object_type value "VIEW" must stay identical to the string that the user_views entry
        /// filters on.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetUserObjects(Draritix.Data.Providers.Dummy.DummyEstateContext ctx) => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(GetObjects(ctx), x => CreateRow(("object_id", x.id), ("object_name", x.name), ("object_type", x.isView ? "VIEW" : "SEQUENCE"), ("status", "VALID"))));

        /// <summary>
        /// Emits one row per column of each replica view, with a 1-based column_id. The data type
        /// is inferred from the name: a name ending in _ID is NUMBER; a name starting with DATUM
        /// (any case) or containing "_DATUM" (exact case) is DATE; anything else is VARCHAR2. So
        /// PJT_ID gives NUMBER and DATUM_START gives DATE.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetTabColumns(Draritix.Data.Providers.Dummy.DummyEstateContext ctx) {
            var rows = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>();
            foreach (var set in GetReplicaViews(ctx)) {
                var columns = ctx.Replica.Columns(set);
                for (var index = 0; index < columns.Count; index++) {
                    rows.Add(CreateRow(("table_name", set.ToUpperInvariant()), ("column_name", columns[index].ToUpperInvariant()), ("column_id", (decimal)(index + 1)), ("data_type", columns[index].EndsWith("_ID", System.StringComparison.OrdinalIgnoreCase) ? "NUMBER" : columns[index].StartsWith("DATUM", System.StringComparison.OrdinalIgnoreCase) || columns[index].Contains("_DATUM") ? "DATE" : "VARCHAR2")));
                }
            }

            return rows;
        }
    }
}
