/*
 * Turns the change sets of a product specification (JSON objects) into prepared change sets and
 * decides, for a synchronisation, what happens to each of them. Prepare sorts the change sets by
 * code and computes each checksum. It compiles any 'when' conditions into one PostgreSQL query and
 * turns each step into PostgreSQL statement texts. Choose takes such prepared change sets together
 * with the register of earlier runs and gives one choice per code. It also reports whether any
 * change set was postponed because its code lies outside the requested range. The nested context
 * class does the text work for both: it replaces parameters and picks the text for the product's
 * platform, either inline or from a file.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// Preparation and choice of the change sets of a data model (M-16).
/// </summary>
public static class DataModelChangeSets
{
    /// <summary>
    /// Prepares the applicable change sets of a product specification, completely, ordered by code (M-14).
    /// </summary>
    public static List<DataModelChangeSet> Prepare(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        DataModelProductSpecification   product,
        IDataModelFiles                 files,
        string?                   schema)
    {
        List<DataModelChangeSet>? changeSets = [];

        // Codes are compared as ordinal strings, not as numbers, so "10" sorts before "9"; codes
        // padded to a fixed width keep numeric order.
        foreach (JsonObject? c in product.ChangeSets.OrderBy(c => DataModelWriter.Text(c["code"]), StringComparer.Ordinal))
        {
            // A change set without a code gets the empty code; its null key already sorted it
            // before every other code above.
            string code = DataModelWriter.Text(c["code"]) ?? "";

            // The phase defaults to 'after_sync'. RunOnInstall is true only for the JSON literal
            // true, so the string "true" leaves it false.
            DataModelChangeSet changeSet = new (code, DataModelWriter.Text(c["phase"]) ?? "after_sync")
                                           {
                                               Description   = DataModelWriter.Text(c["description"]),
                                               RunOnInstall  =
                                                   ((c["runOnInstall"] as JsonValue)?.GetValueKind() == System.Text.Json.JsonValueKind.True)
                                           };

            // The checksum is computed from the change set object and the files it refers to. It
            // is compared later in Choose against the register, and the second result of the call
            // is not used here.
            changeSet.Checksum       = DataModelReader.ComputeChangeSetChecksum(c, files, out _);
            // The checksum written in the specification is kept only as a switch: Choose reports a
            // changed checksum only when this is present.
            changeSet.ChecksumStated = DataModelWriter.Text(c["checksum"]);

            if (c["checksumsAccepted"] is JsonArray accepted)
            {
                // Elements that yield null are dropped, so only usable texts end up in the
                // accepted list.
                changeSet.ChecksumsAccepted.AddRange(
                    accepted.Select(DataModelWriter.S).Where(x => x != null).Select(x => x!));
            }

            // The description names the change set in the error messages that the context raises
            // for its texts.
            DataModelContext context = new (owner, executionOptions, product, files, $"the change set '{code}'");

            if (c["when"] is JsonObject when)
            {
                changeSet.WhenQuery = ToWhenQuery(when, context, schema);
            }

            // Non-object elements are ignored and a missing steps array gives no statements.
            // Positions sort as ordinal text, so "20" comes before "3".
            foreach (JsonObject? step in (c["steps"] as JsonArray)?.OfType<JsonObject>()
                                         .OrderBy(s => DataModelWriter.Text(s["position"]), StringComparer.Ordinal) ??
                                        Enumerable.Empty<JsonObject>())
            {
                string position = DataModelWriter.Text(step["position"]) ?? "";

                // One step can give several statements, and all of them carry the position of that
                // step.
                foreach (DataModelStatement statement in ToStatements(owner, executionOptions, step, context, code))
                {
                    statement.Position = position;
                    changeSet.Statements.Add(statement);
                }
            }

            changeSets.Add(changeSet);
        }

        return changeSets;
    } // Prepare.

    /// <summary>
    /// Chooses the actions of a synchronisation per code, given the change set register (M-17).
    /// </summary>
    public static List<DataModelChangeSetChoice> Choose(
        IReadOnlyList<DataModelChangeSet>   changeSets,
        IReadOnlyDictionary<string, DataModelChangeSetRecord> register,
        bool                                install,
        string?                             codeFrom,
        string?                             codeTo,
        out bool                            synchronisationPostponed)
    {
        // The flag is cleared first so that it is set on every return path; it becomes true as
        // soon as any change set falls outside the range.
        synchronisationPostponed = false;

        List<DataModelChangeSetChoice>? choices = [];

        // The highest code of the change sets that are done; a change set to run with a lower code is
        // marked as inserted.

        string? highestCode =
            register.Where(c => c.Value.IsDone)
                    .Select(c => c.Key)
                    .OrderBy(c => c, StringComparer.Ordinal)
                    .LastOrDefault();

        // The output follows code order whatever the order of the input list, so the Inserted
        // check below sees codes in the same order as Prepare.
        foreach (DataModelChangeSet changeSet in changeSets.OrderBy(c => c.Code, StringComparer.Ordinal))
        {
            // On-demand and every-run change sets are decided before the register, install mode or
            // range are consulted. Every-run change sets therefore run even when they are recorded
            // as done.
            if (changeSet.Phase == "on_demand")
            {
                choices.Add(new DataModelChangeSetChoice(changeSet, "on_demand"));

                continue;
            }

            if (changeSet.Phase == "every_run")
            {
                choices.Add(new DataModelChangeSetChoice(changeSet, "run"));

                continue;
            }

            // Only a register record that is done counts as applied; a record that is not done
            // falls through to the install and range rules.
            if (register.TryGetValue(changeSet.Code, out DataModelChangeSetRecord? record) && record.IsDone)
            {
                // A change is reported only when a checksum is stated, a checksum is recorded, and
                // the computed checksum differs from the recorded one, ignoring case. It is also
                // not reported when either checksum is in the accepted list. Example: recorded
                // "X", computed "Y", accepted ["X"] gives 'applied'; recorded "AB12", computed
                // "ab12" gives 'applied' as well.
                bool changedSinceCheckSum =
                    changeSet.ChecksumStated != null && record.Checksum != null &&
                    !string.Equals(record.Checksum, changeSet.Checksum, StringComparison.OrdinalIgnoreCase) &&
                    !changeSet.ChecksumsAccepted.Any(
                        c => string.Equals(c, record.Checksum, StringComparison.OrdinalIgnoreCase) ||
                             string.Equals(c, changeSet.Checksum, StringComparison.OrdinalIgnoreCase));

                choices.Add(new DataModelChangeSetChoice(changeSet, changedSinceCheckSum ? "checksum_changed" : "applied"));

                continue;
            }

            // In install mode every change set that is not done either runs (when RunOnInstall is
            // set) or is skipped; the code range is not applied.
            if (install)
            {
                choices.Add(new DataModelChangeSetChoice(changeSet, changeSet.RunOnInstall ? "run" : "skipped_on_install"));

                continue;
            }

            // The range is half-open and ordinal: with from "0100" and to "0200", the code "0150"
            // is inside and "0200" is outside. A null bound leaves that side open.
            bool insideRange =
                (codeFrom == null || string.CompareOrdinal(changeSet.Code, codeFrom) >= 0) &&
                (codeTo   == null || string.CompareOrdinal(changeSet.Code, codeTo)   <  0);

            if (!insideRange)
            {
                synchronisationPostponed = true;

                choices.Add(new DataModelChangeSetChoice(changeSet, "outside_range"));

                continue;
            }

            // Inserted marks a change set that runs below the highest done code. Example: with
            // codes up to "0300" done, "0250" runs as inserted. The highest code is taken from the
            // whole register, not only from the prepared change sets.
            choices.Add(new DataModelChangeSetChoice(changeSet, "run")
                        {
                            Inserted = highestCode != null && string.CompareOrdinal(changeSet.Code, highestCode) < 0
                        });
        }

        return choices;
    } // Choose.

    /// <summary>
    /// Compiles the conditions of a change set into the text of a query which returns 'true' as text when
    /// all conditions hold.
    /// </summary>
    private static string ToWhenQuery(JsonObject when, DataModelContext context, string? schema)
    {
        // Without an explicit schema, the checks use the session's current schema; otherwise the
        // schema name is quoted as a literal.
        string schemaExpression = schema == null ? "current_schema()" : PostgreSqlLiteral(schema);

        List<string> conditions = [];

        // Each existence check becomes an 'exists' subquery on the catalog. Names pass through
        // parameter replacement and are then quoted as string literals.
        if (when["tableExists"] is JsonObject tableExists)
        {
            conditions.Add(
                $"exists (select 1 from information_schema.tables where table_schema = {schemaExpression} and table_name = " +
                $"{PostgreSqlLiteral(context.ParameterText(tableExists["table"]))})");
        }

        if (when["columnExists"] is JsonObject columnExists)
        {
            conditions.Add(
                $"exists (select 1 from information_schema.columns where table_schema = {schemaExpression} and table_name = " +
                $"{PostgreSqlLiteral(context.ParameterText(columnExists["table"]))} and column_name = {PostgreSqlLiteral(context.ParameterText(columnExists["column"]))})");
        }

        // The index name falls back to the 'name' property; the constraint check below does the
        // same.
        if (when["indexExists"] is JsonObject indexExists)
        {
            conditions.Add(
                $"exists (select 1 from pg_indexes where schemaname = {schemaExpression} and indexname = " +
                $"{PostgreSqlLiteral(context.ParameterText(indexExists["index"] ?? indexExists["name"]))})");
        }

        if (when["constraintExists"] is JsonObject constraintExists)
        {
            // The table filter is added only when a table is given, so without one any constraint
            // of that name in the schema satisfies the check.
            string table = constraintExists["table"] == null ? "" : " and table_name = " + PostgreSqlLiteral(context.ParameterText(constraintExists["table"]));

            conditions.Add(
                $"exists (select 1 from information_schema.table_constraints where constraint_schema = {schemaExpression} and constraint_name = " +
                $"{PostgreSqlLiteral(context.ParameterText(constraintExists["constraint"] ?? constraintExists["name"]))}{table})");
        }

        if (when["rowsExist"] is JsonObject rowsExist)
        {
            // Unlike the catalog checks, the table name and the platform-specific where clause are
            // placed into the SQL text as they are, with the schema prefixed when one is given.
            string table = context.ParameterText(rowsExist["table"]);
            string? where = context.PlatformText(rowsExist["where"]);

            conditions.Add("exists (select 1 from " + (schema == null ? table : schema + "." + table) + (where == null ? "" : " where " + where) + ")");
        }

        // A free query is trimmed and loses trailing semicolons before it is parenthesised, so
        // "select 1;  " becomes "(select 1)" inside the conjunction.
        string? allOf = context.PlatformText(when["query"]);

        if (allOf != null)
        {
            conditions.Add("(" + allOf.Trim().TrimEnd(';') + ")");
        }

        // With no conditions the query yields the text 'true'. Otherwise all conditions are joined
        // with 'and' and the boolean is cast to text, which gives 'true' or 'false'.
        return conditions.Count == 0 ? "select 'true'" : "select (" + string.Join(" and ", conditions) + ")::text";
    } // ToWhenQuery.

    /// <summary>
    /// Translates one step of a change set to the statements of the platform of the product specification
    /// (M-13, M-18).
    /// </summary>
    private static List<DataModelStatement> ToStatements(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        JsonObject          step,
        DataModelContext    context,
        string              changeSetCode)
    {
        // A missing action becomes the empty string, which reaches the default case and raises the
        // validation error.
        string action = DataModelWriter.Text(step["action"]) ?? "";

        // The table is resolved for every action, even those that do not use it; a missing table
        // gives the empty string after replacement.
        string table     = context.ParameterText(step["table"]);
        // Cascade is added only for the JSON literal true, and only the drop actions that append
        // it use it.
        string cascade   = (step["cascade"] as JsonValue)?.GetValueKind() == System.Text.Json.JsonValueKind.True ? " cascade" : "";

        List<string>? statements = [];

        switch (action)
        {
            case "rename_table":
                // The 'from' name falls back to the table, so a step with only 'table' and 'to'
                // renames that table. The other rename actions fall back in the same way to
                // column, index or constraint.
                statements.Add("alter table " + context.ParameterText(step["from"] ?? step["table"]) + " rename to " + context.ParameterText(step["to"]));

                break;
            case "rename_column":
                statements.Add($"alter table {table} rename column {context.ParameterText(step["from"] ?? step["column"])} to {context.ParameterText(step["to"])}");

                break;
            case "rename_index":
                statements.Add("alter index " + context.ParameterText(step["from"] ?? step["index"]) + " rename to " + context.ParameterText(step["to"]));

                break;
            case "rename_constraint":
                statements.Add($"alter table {table} rename constraint {context.ParameterText(step["from"] ?? step["constraint"])} to {context.ParameterText(step["to"])}");

                break;
            case "drop_table":
                // The 'if exists' form lets the statement succeed when the table is already gone;
                // the other drops do the same.
                statements.Add("drop table if exists " + table + cascade);

                break;
            case "drop_column":
                statements.Add($"alter table {table} drop column if exists {context.ParameterText(step["column"])}{cascade}");

                break;
            case "drop_view":
                statements.Add("drop view if exists " + context.ParameterText(step["view"]) + cascade);

                break;
            case "drop_index":
                statements.Add("drop index if exists " + context.ParameterText(step["index"]));

                break;
            case "drop_constraint":
                statements.Add($"alter table {table} drop constraint if exists {context.ParameterText(step["constraint"])}{cascade}");

                break;
            case "drop_sequence":
                statements.Add("drop sequence if exists " + context.ParameterText(step["sequence"]) + cascade);

                break;
            case "convert_column":
                string column = context.ParameterText(step["column"]);
                // Decimal values are cut toward zero when converted, so a maxLength of 10.7
                // becomes 10. Values beyond the int or short range make the conversion throw an
                // OverflowException.
                string type   = DataModelPostgreSqlStatements.GetTypeText(
                                    DataModelWriter.Text(step["dataType"]) ?? "",
                                    Number(step["maxLength"]) is decimal maxLength ? (int?)decimal.ToInt32(maxLength) : null,
                                    Number(step["precision"]) is decimal precision ? (short?)decimal.ToInt16(precision) : null,
                                    Number(step["scale"])     is decimal scale     ? (short?)decimal.ToInt16(scale) : null);
                string? expression = context.PlatformText(step["expression"]);

                statements.Add($"alter table {table} alter column {column} type {type}{(expression == null ? "" : " using " + expression)}");

                // An absent 'nullable' leaves the null constraint alone. The literal false adds
                // 'set not null', and any other JSON value gives 'drop not null'.
                if ((step["nullable"] as JsonValue) is {} nullable)
                {
                    statements.Add($"alter table {table} alter column {column} {(nullable.GetValueKind() == System.Text.Json.JsonValueKind.False ? "set" : "drop")} not null");
                }

                break;
            case "fill_column":
                string? where = context.PlatformText(step["where"]);

                // A missing expression assigns SQL null to the column; a missing where clause
                // updates every row.
                statements.Add($"update {table} set {context.ParameterText(step["column"])} = {context.PlatformText(step["expression"]) ?? "null"}{(where == null ? "" : " where " + where)}");

                break;
            case "insert_rows":
                // Each object in 'values' becomes its own insert statement. The columns follow the
                // property order of that object, and each value is turned into a native value and
                // then into a literal.
                foreach (JsonObject values in (step["values"] as JsonArray)?.OfType<JsonObject>() ?? [])
                {
                    statements.Add($"insert into {table} ({string.Join(", ", values.Select(m => m.Key))}) values ({string.Join(", ", values.Select(n => DataModelPostgreSqlStatements.Literal(DataModelProjection.GetNativeValue(n.Value))))})");
                }

                break;
            case "update_rows":
                string? updateWhere = context.PlatformText(step["where"]);

                // The set clause is built from the pairs of the 'set' object, with each value
                // turned into a PostgreSQL literal in the same way as for inserts.
                IEnumerable<string>? set = (step["set"] as JsonObject)?
                                           .Select(q => q.Key + " = " + DataModelPostgreSqlStatements.Literal(DataModelProjection.GetNativeValue(q.Value)));

                statements.Add($"update {table} set {string.Join(", ", set ?? Enumerable.Empty<string>())}{(updateWhere == null ? "" : " where " + updateWhere)}");

                break;
            case "delete_rows":
                string? deleteWhere = context.PlatformText(step["where"]);

                statements.Add("delete from " + table + (deleteWhere == null ? "" : " where " + deleteWhere));

                break;
            case "psql":
                // A psql step returns a single statement marked IsPsql, with its text kept
                // untrimmed. It skips the plain-statement mapping at the end.
                return
                [
                    new DataModelStatement("postgresql", context.RequiredPlatformText(step["definition"], "the psql step"), 0, 0)
                    {
                        IsPsql = true
                    }
                ];
            case "sql":
                // Trailing whitespace and semicolons are removed from a plain SQL text.
                statements.Add(context.RequiredPlatformText(step["definition"], "the sql step").Trim().TrimEnd(';'));

                break;
            default:
                // The message lists every known action from DataModelFormat.Actions together with
                // the change set code and the rejected action.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendmj022",
                    StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner,
                            executionOptions,
                            "fenladex_dmj022_msg_par3",
                            "The change set '{0}' has a step with the action '{1}', which is not one of {2} (M-14)."),
                        changeSetCode,
                        action,
                        string.Join(", ", DataModelFormat.Actions)));
        }

        // Every plain statement is marked for the 'postgresql' platform.
        return statements.Select(s => new DataModelStatement("postgresql", s, 0, 0)).ToList();
    } // ToStatements.

    private static decimal? Number(JsonNode? node)
    {
        // Only JSON numbers count; strings and other kinds give null. The raw JSON text is parsed
        // with exponents allowed, so 1e3 gives 1000. A number beyond the decimal range makes Parse
        // throw an OverflowException.
        return node is JsonValue value && value.GetValueKind() == System.Text.Json.JsonValueKind.Number ? decimal.Parse(value.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture) : null;
    } // Number.

    private static string PostgreSqlLiteral(string text)
    {
        // Embedded quotes are doubled, so it's becomes 'it''s'.
        return "'" + text.Replace("'", "''") + "'";
    } // PostgreSqlLiteral.

    /// <summary>
    /// The context in which the texts of a change set are translated: the parameters of the product
    /// specification are replaced and the text for the platform is chosen.
    /// </summary>
    private sealed class DataModelContext
    {
        private readonly GlobalState                   owner;
        private readonly ExecutionOptions              executionOptions;
        private readonly DataModelProductSpecification product;
        /// <summary>
        /// Files may be null. In that case any platform element that refers to a file raises the
        /// read error in PlatformText.
        /// </summary>
        private readonly IDataModelFiles?              files;
        /// <summary>
        /// This names the change set in the validation messages, for example "the change set
        /// '0010'".
        /// </summary>
        private readonly string                        description;

        public DataModelContext(
            GlobalState                   owner,
            ExecutionOptions              executionOptions,
            DataModelProductSpecification product,
            IDataModelFiles?              files,
            string                        description)
        {
            this.owner            = owner;
            this.executionOptions = executionOptions;
            this.product          = product;
            this.files            = files;
            this.description      = description;
        }

        /// <summary>
        /// Replaces the parameters in a text by their values.
        /// </summary>
        public string Replace(string text)
        {
            // Group 1 of each placeholder match holds the parameter name that ReplaceParameter
            // looks up.
            return DataModelFormat.PlaceholderPattern.Replace(text, ReplaceParameter);
        } // Replace.

        /// <summary>
        /// The text of a node, with the parameters replaced.
        /// </summary>
        public string ParameterText(JsonNode? node)
        {
            // A missing node yields the empty string rather than null, so callers always get text
            // to place into SQL.
            return Replace(DataModelWriter.Text(node) ?? "");
        } // ParameterText.

        /// <summary>
        /// The text for the platform of the product specification from an array of elements per platform,
        /// falling back to 'all'; null when there is none.
        /// </summary>
        public string? PlatformText(JsonNode? node)
        {
            // An element for the exact platform wins at once. Otherwise the last 'all' element is
            // used. Example: [all A, postgresql B] gives B on postgresql; [all A, all B] gives B
            // on any other platform. A node that is not an array yields null.
            JsonObject? chosen = null;

            foreach (JsonObject element in (node as JsonArray)?.OfType<JsonObject>() ?? [])
            {
                string? platform = DataModelWriter.Text(element["platform"]);

                if (platform == product.Platform)
                {
                    chosen = element;

                    break;
                }

                if (platform == "all")
                {
                    chosen = element;
                }
            }

            if (chosen == null)
            {
                return null;
            }

            // When an element has both a file and a text, the file is used.
            string? file = DataModelWriter.Text(chosen["file"]);

            if (file != null)
            {
                if (files == null || !files.TryRead(file, out string? fileText, out _))
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgendmj023",
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(
                                owner,
                                executionOptions,
                                "fenladex_dmj023_msg_par2",
                                "The text of {0} cannot be read from '{1}'."),
                            description,
                            file));
                }

                // File contents go through parameter replacement just as inline texts do.
                return Replace(fileText!);
            }

            string? text = DataModelWriter.Text(chosen["text"]);

            return text == null ? null : Replace(text);
        } // PlatformText.

        /// <summary>
        /// The text for the platform of the product specification, which must be present.
        /// </summary>
        public string RequiredPlatformText(JsonNode? node, string what)
        {
            // Null covers both the absence of a matching element and a chosen element that has
            // neither file nor text; both raise this error.
            string? text = PlatformText(node);

            if (text == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendmj023",
                    StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner,
                            executionOptions,
                            "fenladex_dmj023b_msg_par3",
                            "The text of {0} of {1} has no element for '{2}' or 'all' (M-40)."),
                        what,
                        description,
                        product.Platform));
            }

            return text;
        } // RequiredPlatformText.

        private string ReplaceParameter(Match match)
        {
            // An unknown parameter leaves the placeholder text unchanged instead of failing.
            return product.Parameters.TryGetValue(match.Groups[1].Value, out string? value) ? value! : match.Value;
        } // ReplaceParameter.
    } // DataModelContext.
} // DataModelChangeSets.
