/*
 * Turns a list of model differences into PostgreSQL statements, and builds the catalogue and
 * content queries used to read a PostgreSQL database. AddStatements passes every difference to a
 * private StatementBuilder: column type changes in a first pass, the rest in a second. It then
 * writes out the buffered row changes as chunked seed statements. Each statement is attached to
 * the difference that caused it and carries a rank and an order: most drops use ranks 1 to 6,
 * creations 10 to 90, row data and sequence settings 100, comments 120 and sequence drops 130.
 * Dependency depths computed once in the constructor set the order of views, routines and table
 * rows within a rank, with negated depths for drops. Changes that existing rows could break record
 * a count query on the difference and flag the statement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Data.DataModel;

/// <summary>
/// Produces PostgreSQL statements from a differences result.
/// </summary>
public static class DataModelPostgreSqlStatements
{
    /// <summary>Statement addressee.</summary>
    public const string Platform = "postgresql";

    /// <summary>Maximum rows emitted per table.</summary>
    public const int MaximumSeedRows = 100000;

    /// <summary>
    /// Name given to the temporary view or routine that GetCanonicalQuery creates in pg_temp; the
    /// routine query rewrites it back to the real name in the text it fetches.
    /// </summary>
    private const string CanonicalName = "dmj_canonical";

    // Order of sequence synchronisation statements, always applied last within their rank.
    private const int SequenceSynchronisationOrder = 1000000;

    /// <summary>
    /// Splits a routine header into three groups: head (create, optional or replace, then function
    /// or procedure), name (optionally quoted, may contain a dot or $) and tail (the opening
    /// parenthesis). For example, "create or replace function app.f(x int)" gives the name "app.f".
    /// The pattern is anchored at the start, so any leading text other than whitespace makes the
    /// match fail.
    /// </summary>
    private static readonly Regex RoutineHeaderRegex = new Regex(
        "^(?<head>\\s*create\\s+(or\\s+replace\\s+)?(?<kind>function|procedure)\\s+)(?<name>\"?[\\w$.]+\"?)(?<tail>\\s*\\()",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// Appends the PostgreSQL statements for <paramref name="differences"/>.
    /// </summary>
    public static void AddStatements(
        DataModelProductSpecification source,
        DataModelProductSpecification target,
        IList<DataModelDifference> differences,
        string schema)
    {
        // One builder per call holds the shared state: created views, synchronised identities,
        // seed groups and dependency ranks. Each difference is therefore translated with knowledge
        // of the ones handled before it.
        var translator = new StatementBuilder(source, target, schema);

        // Column type changes first, so other statements can rely on them.
        foreach (var difference in differences.Where(c => c.ObjectKind == "column" && (c.Difference == "wider" || c.Difference == "narrower" || c.Difference == "type_different")))
        {
            // Type changes may drop and recreate dependent views, which records them as created. A
            // later missing or definition_different difference for the same view then emits
            // nothing.
            translator.Add(difference);
        }

        // This is the same predicate negated, so each difference is handled exactly once, and
        // input order is kept within each pass.
        foreach (var difference in differences.Where(c => !(c.ObjectKind == "column" && (c.Difference == "wider" || c.Difference == "narrower" || c.Difference == "type_different"))))
        {
            translator.Add(difference);
        }

        // Add only buffers seed rows. Nothing exists for them until this call turns the groups
        // into chunked statements, so it has to follow both passes.
        translator.EmitSeeds();
    }

    /// <summary>
    /// Gets the PostgreSQL data type rendering of <paramref name="column"/>.
    /// </summary>
    public static string GetTypeText(ColumnSpecification column)
    {
        // The database type wins when present; otherwise the .NET type name is mapped. For
        // example, a column with no database type and DotnetDataType "int64" renders as bigint.
        return GetTypeText(column.DatabaseDataType ?? column.DotnetDataType, column.MaximumLengthCharacters, column.Precision, column.Scale);
    }

    /// <summary>
    /// Gets the PostgreSQL data type rendering of the provided type and properties.
    /// </summary>
    public static string GetTypeText(string type, int? maxLength, short? precision, short? scale)
    {
        // Unknown names pass through unchanged. Worked examples: ("number", null, 10, null) gives
        // "numeric(10, 0)" because a missing scale defaults to 0; ("varchar2", null, …) gives
        // text; ("char", null, …) gives char(1).
        return type switch
        {
            "varchar2" => maxLength.HasValue ? $"varchar({FormatNumber(maxLength.Value)})" : "text",
            "char" => maxLength.HasValue ? $"char({FormatNumber(maxLength.Value)})" : "char(1)",
            "number" => precision.HasValue ? $"numeric({FormatNumber(precision.Value)}, {FormatNumber(scale.GetValueOrDefault())})" : "numeric",
            "int16" => "smallint",
            "int32" => "integer",
            "int64" => "bigint",
            "double" => "double precision",
            "boolean" => "boolean",
            "guid" => "uuid",
            "date" => "date",
            "datetime" => "timestamp",
            "datetimeoffset" => "timestamptz",
            "blob" => "bytea",
            "clob" => "text",
            _ => type
        };
    }

    /// <summary>
    /// Gets a PostgreSQL literal of <paramref name="value"/>; used for row data and settings.
    /// </summary>
    public static string Literal(object value)
    {
        // The result is SQL text, not a parameter. Null becomes the keyword null, so "comment … is
        // null" clears a comment, and booleans become true or false. Strings are single-quoted
        // with embedded quotes doubled, so O'Brien becomes 'O''Brien'.
        switch (value)
        {
            case null:
                return "null";
            case bool b:
                return b ? "true" : "false";
            // Decimals are matched before IFormattable and rendered with the invariant culture, so
            // the scale is kept: 1.50m gives 1.50.
            case decimal d:
                return d.ToString(CultureInfo.InvariantCulture);
            case string s:
                return "'" + s.Replace("'", "''") + "'";
            case IFormattable f:
                // Other formattable values are written unquoted in the invariant culture, for
                // example an integer 42 as 42.
                return f.ToString(null, CultureInfo.InvariantCulture);
            default:
                // Any other value is quoted as text through ToString.
                return "'" + value.ToString().Replace("'", "''") + "'";
        }
    }

    /// <summary>
    /// Builds a statement returning the canonical definition of a view, function or procedure
    /// body in the PostgreSQL compatibility dialect.
    /// </summary>
    public static string GetCanonicalQuery(string kind, string text, string schema)
    {
        // With a schema, that schema comes first on the search path, so unqualified names in the
        // definition resolve there, and reset restores the path afterwards. With null, both parts
        // are empty and the session's current path is used.
        string search = schema == null ? "" : $"set search_path to {schema}, public; ";
        string reset = schema == null ? "" : "; reset search_path";
        string definition = text.Trim();

        if (kind == "view")
        {
            // The definition is wrapped in a create view statement followed by its own terminator
            // and a select, so a trailing semicolon is removed first. For example, "select 1;"
            // becomes "select 1".
            if (definition.EndsWith(";", StringComparison.Ordinal))
            {
                definition = definition[..^1].TrimEnd();
            }

            // The view is created in the session's temporary schema, read back with pg_get_viewdef
            // in pretty mode, then dropped. Two definitions are thus compared in PostgreSQL's own
            // rendering rather than as stored text.
            return $"{search}create temporary view {CanonicalName} as\n{definition};\nselect pg_get_viewdef('pg_temp.{CanonicalName}'::regclass, true);\ndrop view pg_temp.{CanonicalName}{reset}";
        }

        // Any other kind yields null, as does a routine whose header the regex cannot match;
        // callers get no query in either case.
        if (kind != "function" && kind != "procedure") return null;

        // Rename the routine so it does not conflict; restore the original name afterwards.
        var match = RoutineHeaderRegex.Match(definition);
        if (!match.Success) return null;

        // Only the name is swapped. For example, "create function app.f(x int) returns int …"
        // becomes "create function pg_temp." plus CanonicalName plus "(x int) returns int …", so
        // creating it cannot collide with or replace the real routine.
        string renamed = match.Groups["head"].Value + $"pg_temp.{CanonicalName}" + match.Groups["tail"].Value + definition[match.Length..];
        // Trailing whitespace and every trailing semicolon are removed, so the text can be
        // followed by the generated terminator and select.
        renamed = renamed.TrimEnd().TrimEnd(';');
        // The original name is placed inside a SQL string literal, so any single quotes in it are
        // doubled.
        string name = match.Groups["name"].Value.Replace("'", "''");

        // pg_get_functiondef writes the routine under the session's actual temporary schema, which
        // pg_my_temp_schema() supplies. The first replace swaps that qualified name for the
        // original, and the second covers the literal pg_temp spelling. The drop uses the kind
        // captured by the regex, lower-cased.
        return $"{search}{renamed};\nselect replace(replace(pg_get_functiondef('pg_temp.{CanonicalName}'::regproc), pg_my_temp_schema()::regnamespace::text || '.{CanonicalName}', '{name}'), 'pg_temp.{CanonicalName}', '{name}');\ndrop {match.Groups["kind"].Value.ToLowerInvariant()} pg_temp.{CanonicalName}{reset}";
    }

    /// <summary>
    /// Builds a limited statement returning the table content; binary columns are serialised as base64.
    /// </summary>
    public static string GetRowsQuery(string table, IEnumerable<string> columns, ISet<string> binaryColumns = null)
    {
        // A limited JSON array; one round trip per table instead of one per row.
        return $"select coalesce(json_agg(t), '[]')::text from (select {string.Join(", ", columns.Select(c => GetRowValueExpression(c, binaryColumns?.Contains(c) == true)))} from {table} limit {FormatNumber(MaximumSeedRows)}) t";
    }

    /// <summary>
    /// Gets the data retrieval expression for a single column.
    /// Binary values are serialised as base64 without line breaks.
    /// </summary>
    public static string GetRowValueExpression(string column, bool binary)
    {
        // Non-binary columns are selected as they are and rely on json_agg's own JSON rendering.
        if (!binary) return column;

        // PostgreSQL's base64 encoding breaks lines every 76 characters; translate removes those
        // newlines so each JSON value is one unbroken string. The alias keeps the original column
        // name as the JSON key.
        return $"translate(encode({column}, 'base64'), E'\\n', '') as {column}";
    }

    /// <summary>
    /// Builds a statement returning the current value of all sequences in <paramref name="schema"/>.
    /// </summary>
    public static string GetSequenceValuesQuery(string schema)
    {
        // last_value is null for a sequence that has never been called, so start minus increment
        // is reported instead, one step before the first value. For example, start 1 with
        // increment 1 gives 0, which SynchroniseSequence then treats as out of bounds.
        // json_object_agg returns null over no rows, so an empty schema yields '{}'; the doubled
        // braces in the C# string produce one pair.
        return $"select coalesce(json_object_agg(sequencename, coalesce(last_value, start_value - increment_by)), '{{}}')::text from pg_catalog.pg_sequences where schemaname = {(schema == null ? "current_schema()" : Literal(schema))}";
    }

    /// <summary>
    /// Builds a statement returning the disabled triggers in <paramref name="schema"/>.
    /// </summary>
    public static string GetDisabledTriggersQuery(string schema)
    {
        // tgenabled 'D' marks a disabled trigger, and tgisinternal excludes triggers that
        // PostgreSQL creates for constraints. Names come back sorted in a JSON array, or '[]' when
        // none match.
        return $"select coalesce(json_agg(t.tgname order by t.tgname), '[]')::text from pg_catalog.pg_trigger t join pg_catalog.pg_class c on c.oid = t.tgrelid join pg_catalog.pg_namespace n on n.oid = c.relnamespace where not t.tgisinternal and t.tgenabled = 'D' and n.nspname = {(schema == null ? "current_schema()" : Literal(schema))}";
    }

    /// <summary>
    /// Determines whether two retrieved values are the same, regardless of the exact numeric
    /// representation returned by the JSON serialisation.
    /// </summary>
    public static bool SameValue(object a, object b)
    {
        // Two nulls are equal; a null and a non-null value never are.
        if (a is null || b is null)
        {
            return a == null && b == null;
        }

        // Two decimals compare numerically, so 1.50m equals 1.5m.
        if (a is decimal x && b is decimal y)
        {
            return x == y;
        }

        // Mixed types compare by their canonical text. A decimal 2.0m and a long 2 both give "2"
        // and count as the same value.
        return ValueText(a) == ValueText(b);
    }

    /// <summary>
    /// Gets the canonical textual rendering of a retrieved value.
    /// </summary>
    public static string ValueText(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case bool b:
                return b ? "true" : "false";
            case decimal d:
                // G29 drops trailing zeros (1.50m gives "1.5"), so scale differences introduced by
                // JSON parsing do not show.
                return d.ToString("G29", CultureInfo.InvariantCulture);
            case IFormattable f:
                return f.ToString(null, CultureInfo.InvariantCulture);
            default:
                // Values that are not formattable use ToString, and a null result becomes an empty
                // string.
                return value.ToString() ?? "";
        }
    }

    /// <summary>
    /// The invariant culture keeps the decimal separator a dot whatever the process culture is.
    /// </summary>
    private static string FormatNumber(decimal value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Used for lengths, precisions and sequence settings; int and short arguments widen to this
    /// overload.
    /// </summary>
    private static string FormatNumber(long value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Names are joined as given, without quoting, so each has to be a valid SQL identifier
    /// already.
    /// </summary>
    private static string JoinColumns(IEnumerable<string> columns)
    {
        return string.Join(", ", columns);
    }

    /// <summary>
    /// Translates one difference at a time into statements attached to that difference, keeping
    /// state across calls: views already recreated, identity sequences already reset, buffered seed
    /// rows and dependency ranks. Add sets the current difference that Emit attaches to, and
    /// EmitSeeds writes out the buffered rows last.
    /// </summary>
    private sealed class StatementBuilder
    {
        // Seed statements are collected per table and operation, and emitted at the end.
        private readonly DataModelProductSpecification sourceModel;
        /// <summary>
        /// Read to learn what already exists: the target table's primary key name, and which views
        /// exist and so have to be dropped before recreation.
        /// </summary>
        private readonly DataModelProductSpecification targetModel;
        private readonly string schema;
        /// <summary>
        /// Names of views created in this run. A view is created at most once, and DropViews never
        /// drops one after it was created here.
        /// </summary>
        private readonly HashSet<string> createdViews = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Table and column pairs whose identity sequence reset has already been emitted, so many
        /// explicitly keyed rows produce one setval per column.
        /// </summary>
        private readonly HashSet<string> synchronisedIdentities = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Kept in the order of each group's first row, which is the order EmitSeeds writes them
        /// out.
        /// </summary>
        private readonly List<SeedGroup> seedGroups = new List<SeedGroup>();
        /// <summary>
        /// Dependency depths of views and routines in the source model, used as the order for
        /// creations.
        /// </summary>
        private readonly Dictionary<string, int> sourceRanks;
        /// <summary>
        /// Dependency depths in the target model, negated as the order for drops so that dependents
        /// are dropped before what they use.
        /// </summary>
        private readonly Dictionary<string, int> targetRanks;
        /// <summary>
        /// Foreign key depths of source tables: a referenced table gets a lower depth than the
        /// tables referring to it. Self-references are excluded, so a table referring to itself is
        /// not raised one level by its own key.
        /// </summary>
        private readonly Dictionary<string, int> tableRanks;
        /// <summary>
        /// Starts as an empty difference so Emit has a target before the first Add; Add and
        /// EmitSeeds reassign it.
        /// </summary>
        private DataModelDifference current = new DataModelDifference();

        // Statement kinds used for table content synchronisation.
        private const string InsertKind = "insert";
        private const string UpdateKind = "update";
        private const string DeleteKind = "delete";

        // Maximum number of rows per multi-row statement.
        private const int ChunkSize = 1000;

        /// <summary>
        /// Creates the translator.
        /// </summary>
        public StatementBuilder(DataModelProductSpecification source, DataModelProductSpecification target, string schema)
        {
            sourceModel = source;
            targetModel = target;
            this.schema = schema;

            // Views and code are created in dependency order.
            sourceRanks = ComputeRanks(source.Views.Select(c => (c.Name, c.DependsOn.AsEnumerable())).Concat(source.Code.Select(c => (c.Name, c.DependsOn.AsEnumerable()))));
            // Views and routines share one rank space, so a view depending on a function ranks
            // above that function.
            targetRanks = ComputeRanks(target.Views.Select(c => (c.Name, c.DependsOn.AsEnumerable())).Concat(target.Code.Select(c => (c.Name, c.DependsOn.AsEnumerable()))));

            // Table contents are inserted in foreign key dependency order.
            tableRanks = ComputeRanks(source.Tables.Select(t => (t.Name, t.ForeignKeys.Select(c => c.ReferencedTableName).Where(i => i != t.Name).AsEnumerable())));
        }

        /// <summary>
        /// Appends the statements for one difference.
        /// </summary>
        public void Add(DataModelDifference difference)
        {
            // Every statement emitted until the next Add is recorded on this difference.
            current = difference;

            // Object kinds not listed here produce no statements.
            switch (difference.ObjectKind)
            {
                case "table":
                    this.AddTable(difference);
                    break;

                case "column":
                    this.AddColumn(difference);
                    break;

                case "primary_key":
                    this.AddPrimaryKey(difference);
                    break;

                case "unique_key":
                    AddUniqueKey(difference);
                    break;

                case "foreign_key":
                    AddForeignKey(difference);
                    break;

                case "check":
                    AddCheckConstraint(difference);
                    break;

                case "index":
                    AddIndex(difference);
                    break;

                case "sequence":
                    AddSequence(difference);
                    break;

                case "view":
                    AddView(difference);
                    break;

                case "code":
                    AddCode(difference);
                    break;

                case "row":
                    AddRow(difference);
                    break;
            }
        }

        /// <summary>
        /// The statement is added to the current difference and returned, so callers can set flags
        /// such as UnlessRowsViolate, OutsideTransaction or Seed on it afterwards.
        /// </summary>
        private DataModelStatement Emit(int rank, string text, int order = 0)
        {
            var statement = new DataModelStatement(Platform, text, rank, order);
            current.Statements.Add(statement);

            return statement;
        }

        /// <summary>
        /// Looked up by the current difference's table name; null when the source model has no such
        /// table.
        /// </summary>
        private TableSpecification SourceTable => sourceModel.Tables.FirstOrDefault(this.IsCurrentTable);

        private TableSpecification TargetTable => targetModel.Tables.FirstOrDefault(this.IsCurrentTargetTable);

        private string Qualify(string name)
        {
            // Qualified names go into count queries and concurrent index statements; the rest of
            // the DDL uses names as given.
            return schema == null ? name : schema + "." + name;
        }

        private bool IsCurrentTable(TableSpecification table)
        {
            return table.Name == current.TableName;
        }

        private bool IsCurrentTargetTable(TableSpecification table)
        {
            return table.Name == current.TableName;
        }

        /// <summary>
        /// Used as a filter so DropViews skips views already created in this run.
        /// </summary>
        private bool IsNotCreated(ViewSpecification view)
        {
            return !createdViews.Contains(view.Name);
        }

        #region tables

        private void AddTable(DataModelDifference difference)
        {
            // Uses the table carried by the difference when present, else looks it up by name.
            var table = difference.SourceObject as TableSpecification ?? this.SourceTable;

            switch (difference.Difference)
            {
                case "missing":
                    if (table != null) this.CreateTable(table);
                    break;

                case "comment_different":
                    // With no source table or no documentation, Literal(null) renders null, which
                    // removes the comment.
                    this.Emit(120, "comment on table " + difference.TableName + " is " + Literal(table?.Documentation));
                    break;
            }
        }

        /// <summary>
        /// Emits the table with its primary key inline, followed by separate statements for unique
        /// keys (30), checks (40), indexes (50), foreign keys (60), rows (100) and comments (120),
        /// all on the current difference.
        /// </summary>
        private void CreateTable(TableSpecification table)
        {
            var columns = new List<string>();
            foreach (var c in table.Columns)
            {
                columns.Add(ColumnDefinition(c, true));
            }

            if (table.PrimaryKeyColumns.Count > 0)
            {
                // Without a name, the constraint clause is left out and PostgreSQL chooses the
                // name.
                columns.Add((table.PrimaryKeyName == null ? "" : "constraint " + table.PrimaryKeyName + " ") + "primary key (" + JoinColumns(table.PrimaryKeyColumns) + ")");
            }

            // For example, a method of range on column created_at appends " partition by range
            // (created_at)".
            string partitioning = table.Partitioning == null ? "" : $" partition by {table.Partitioning.Method} ({JoinColumns(table.Partitioning.Columns)})";

            this.Emit(20, $"create table {table.Name}\n( {string.Join("\n, ", columns)}\n){partitioning}");

            foreach (var uk in table.UniqueKeys)
            {
                this.Emit(30, UniqueKeyDefinition(table.Name, uk));
            }

            foreach (var ch in table.CheckConstraints)
            {
                this.Emit(40, $"alter table {table.Name} add constraint {ch.Name} check ({ch.Expression})");
            }

            foreach (var i in table.Indexes)
            {
                // online is false here, so even an online index on a new table is built without
                // concurrently and inside the transaction.
                this.Emit(50, this.IndexDefinition(table.Name, i, false));
            }

            foreach (var fk in table.ForeignKeys)
            {
                // Foreign keys on a new table are added validated at once, unlike AddForeignKey's
                // pair of not valid and validate.
                this.Emit(60, ForeignKeyDefinition(table.Name, fk, false));
            }

            if (table.Rows != null)
            {
                foreach (var row in table.Rows.Values)
                {
                    // A row carrying a non-null identity value does not go through a seed group.
                    // It is inserted on its own, ordered by the table's dependency depth.
                    if (HasIdentityValue(table, row))
                    {
                        // Rows with explicit identity values are inserted directly; their
                        // sequences are synchronised afterwards.
                        this.Emit(100, InsertStatement(table, row), this.TableRank(table.Name));
                        this.SynchroniseIdentities(table, table.Name, row);
                    }
                    else
                    {
                        // Other rows join the insert group for this table and class, keyed by the
                        // table's row key columns.
                        this.AddSeedRow(table.Name, InsertKind, current, table, table.Rows.KeyColumns, this.TableRank(table.Name), row);
                    }
                }
            }

            if (table.Documentation != null)
            {
                this.Emit(120, "comment on table " + table.Name + " is " + Literal(table.Documentation));
            }

            foreach (var c in table.Columns.Where(c => c.Documentation != null))
            {
                this.Emit(120, $"comment on column {table.Name}.{c.Name} is {Literal(c.Documentation)}");
            }
        }

        private static string ColumnDefinition(ColumnSpecification column, bool includeNull)
        {
            var text = new StringBuilder(column.Name + " " + GetTypeText(column));

            if (column.Identity != null)
            {
                // Identity takes precedence: a column with both an identity and a default rule
                // gets only the identity clause. Any identity value other than "always" becomes by
                // default.
                text.Append(column.Identity == "always" ? " generated always as identity" : " generated by default as identity");
            }
            else if (column.DefaultRule != null)
            {
                text.Append($" default {column.DefaultRule}");
            }

            // With includeNull false, not null is left out so it can be added after values are
            // filled.
            if (includeNull && !column.Nullable)
            {
                text.Append(" not null");
            }

            return text.ToString();
        }

        private void AddColumn(DataModelDifference difference)
        {
            var column = difference.SourceObject as ColumnSpecification;
            var other = difference.TargetObject as ColumnSpecification;
            // A null table name becomes empty so the statements can still be built.
            string table = difference.TableName ?? "";

            switch (difference.Difference)
            {
                case "missing":
                    if (column != null) this.AddMissingColumn(table, column);
                    break;

                case "wider":
                case "narrower":
                case "type_different":
                    if (column != null) this.ChangeColumnType(difference, table, column, other);
                    break;

                case "nullable_different":
                    // A nullable source column means the target has not null, so the constraint is
                    // dropped; otherwise the column gains not null through SetNotNull.
                    if (column != null && column.Nullable)
                    {
                        this.Emit(20, $"alter table {table} alter column {column.Name} drop not null");
                    }
                    else if (column != null)
                    {
                        this.SetNotNull(difference, table, column, 20);
                    }
                    break;

                case "identity_different":
                    if (column != null)
                    {
                        this.ChangeIdentity(table, column, other);
                    }
                    break;

                case "default_different":
                    // A null source default, or a missing source column, drops the target default
                    // instead.
                    this.Emit(20, column?.DefaultRule != null ? $"alter table {table} alter column {column.Name} set default {column.DefaultRule}" : $"alter table {table} alter column {column?.Name} drop default");
                    break;

                case "comment_different":
                    // Falls back to the target column's name when the source column is absent;
                    // Literal of null documentation clears the comment.
                    this.Emit(120, $"comment on column {table}.{(column?.Name ?? other?.Name)} is {Literal(column?.Documentation)}");
                    break;
            }
        }

        private void SynchroniseSequence(SequenceSpecification source)
        {
            if (source.CurrentValue.HasValue)
            {
                // Synchronise only after every statement which may consume values has been emitted.
                // A value outside the sequence bounds is one step before its start (never used), so
                // the next value is set to the start instead.
                string value = FormatNumber(source.CurrentValue.Value);
                // Worked: an unused sequence with start 1 and increment 1 reports 0, which is
                // below seqmin 1, so setval(name, 0 + 1, false) makes the next value 1. A used
                // sequence reporting 57 is in bounds, so setval(name, 57) makes the next value 58.
                // The order constant puts this after the other rank 100 statements.
                this.Emit(100, $"select case when {value} between seqmin and seqmax then setval({Literal(source.Name)}, {value}) else setval({Literal(source.Name)}, {value} + seqincrement, false) end from pg_catalog.pg_sequence where seqrelid = {Literal(source.Name)}::regclass", SequenceSynchronisationOrder);
            }
        }

        private void AddMissingColumn(string table, ColumnSpecification column)
        {
            var sourceTable = this.SourceTable;
            // fill is true for a required column that has no default, identity or migration rule,
            // and whose values appear in the source table's seed rows.
            bool fill = !column.Nullable && column.DefaultRule == null && column.Identity == null && column.MigrationRule == null && sourceTable?.Rows != null && sourceTable.Rows.Values.Any(i => i.ContainsKey(column.Name));

            // A single add column covers nullable, identity and filled columns, columns without a
            // migration rule, and columns whose migration rule equals their default. Only a
            // distinct migration rule takes the three-step path below.
            if (column.Nullable || column.Identity != null || fill || column.MigrationRule == null || column.MigrationRule == column.DefaultRule)
            {
                // For a filled column includeNull is false, so the column starts nullable and the
                // rank 100 seed inserts can supply values first.
                this.Emit(20, "alter table " + table + " add column " + ColumnDefinition(column, !fill));

                // At rank 110, after the seeds, not null is set only if no row still holds null;
                // otherwise the column is left nullable and no error is raised.
                if (fill)
                {
                    // Existing rows not covered by imported seed records.
                    this.Emit(110, $"do $$ begin if not exists (select 1 from {table} where {column.Name} is null) then alter table {table} alter column {column.Name} set not null; end if; end $$");
                }
            }
            else
            {
                // The column is added nullable, existing rows receive the migration rule's value,
                // and then not null is set, all at rank 20 in this order.
                this.Emit(20, "alter table " + table + " add column " + ColumnDefinition(column, false));
                this.Emit(20, $"update {table} set {column.Name} = {column.MigrationRule} where {column.Name} is null");
                this.Emit(20, $"alter table {table} alter column {column.Name} set not null");
            }

            if (column.Documentation != null)
            {
                this.Emit(120, $"comment on column {table}.{column.Name} is {Literal(column.Documentation)}");
            }
        }

        private void SetNotNull(DataModelDifference difference, string table, ColumnSpecification column, int rank)
        {
            // With a migration rule, existing rows with NULL are filled first.
            if (column.MigrationRule != null)
            {
                // Existing nulls take the migration rule's value before the constraint is added,
                // so the alter cannot meet a null.
                this.Emit(rank, $"update {table} set {column.Name} = {column.MigrationRule} where {column.Name} is null");
                this.Emit(rank, $"alter table {table} alter column {column.Name} set not null");
                return;
            }

            // Without a rule, the number of null rows is recorded on the difference as its count
            // query, and the alter is flagged to depend on it.
            difference.RowsViolatingQuery = $"select count(*) from {Qualify(table)} where {column.Name} is null";
            this.Emit(rank, $"alter table {table} alter column {column.Name} set not null").UnlessRowsViolate = true;
        }

        private void ChangeColumnType(DataModelDifference difference, string table, ColumnSpecification column, ColumnSpecification other)
        {
            // The new type comes from the source column.
            string target = GetTypeText(column);

            // USING only when source and target differ in database data type.
            bool sameType = other != null && other.DatabaseDataType == column.DatabaseDataType;

            // Narrowing type difference; verified with a count statement.
            if (difference.Difference == "narrower" && other != null)
            {
                // Narrowing checks apply the new column's limits to the qualified table.
                difference.RowsViolatingQuery = NarrowingViolationQuery(this.Qualify(table), column);
            }

            // Views using the table are dropped and recreated around the type change.
            var dependents = this.DependentViews(table);
            // PostgreSQL rejects changing the type of a column that a view uses, so dependent
            // views present in both models are dropped here and recreated afterwards.
            this.DropViews(dependents);

            // USING is added only when the database types differ and the change is not a widening.
            // For example, a change from varchar2 to number emits "type numeric(10, 2) using
            // amount::numeric(10, 2)". The statement is flagged only when a narrowing query
            // exists.
            this.Emit(20, $"alter table {table} alter column {column.Name} type {target}" + (sameType || difference.Difference == "wider" ? "" : " using " + column.Name + "::" + target)).UnlessRowsViolate = difference.RowsViolatingQuery != null;

            // Recreation marks these views as created, so later view differences for them emit
            // nothing.
            this.CreateViews(dependents);
        }

        private static string NarrowingViolationQuery(string table, ColumnSpecification column)
        {
            // Types without a known limit, or without a length or precision, return null, which
            // leaves the type change unflagged.
            switch (column.DatabaseDataType)
            {
                case "varchar2":
                case "char":
                    if (column.MaximumLengthCharacters.HasValue)
                    {
                        return $"select count(*) from {table} where length({column.Name}) > {FormatNumber(column.MaximumLengthCharacters.Value)}";
                    }
                    break;

                case "number":
                    if (column.Precision.HasValue)
                    {
                        // Integer digits are precision minus scale. numeric(5, 2) holds at most
                        // 999.99, so any absolute value of at least 1e3 violates it; a null scale
                        // counts as 0.
                        return $"select count(*) from {table} where abs({column.Name}) >= 1e{FormatNumber(column.Precision.Value - column.Scale.GetValueOrDefault())}";
                    }
                    break;

                case "int16":
                    // These bounds are the smallint and integer ranges.
                    return $"select count(*) from {table} where {column.Name} not between -32768 and 32767";

                case "int32":
                    return $"select count(*) from {table} where {column.Name} not between -2147483648 and 2147483647";
            }

            return null;
        }

        /// <summary>
        /// Handles three cases: the identity is removed (drop it, then restore the source default);
        /// an identity is added to a plain column (drop any default, add the identity, then move
        /// the sequence past existing values); or only the always or by default kind changes.
        /// </summary>
        private void ChangeIdentity(string table, ColumnSpecification source, ColumnSpecification other)
        {
            if (source.Identity == null)
            {
                // if exists keeps the statement from failing when the column has no identity.
                this.Emit(20, $"alter table {table} alter column {source.Name} drop identity if exists");

                if (source.DefaultRule != null)
                {
                    this.Emit(20, $"alter table {table} alter column {source.Name} set default {source.DefaultRule}");
                }
            }
            else if (other?.Identity == null)
            {
                if (other?.DefaultRule != null)
                {
                    this.Emit(20, $"alter table {table} alter column {source.Name} drop default");
                }

                this.Emit(20, $"alter table {table} alter column {source.Name} add generated {(source.Identity == "always" ? "always" : "by default")} as identity");
                // Because is_called is false, the next value is max + 1; an empty table gives 1.
                this.Emit(20, $"select setval(pg_get_serial_sequence('{Qualify(table)}', '{source.Name}'), coalesce(max({source.Name}), 0) + 1, false) from {table}");
            }
            else
            {
                // set generated changes only the kind; the sequence itself is left as it is.
                this.Emit(20, $"alter table {table} alter column {source.Name} set generated {(source.Identity == "always" ? "always" : "by default")}");
            }
        }

        #endregion

        #region keys

        private void AddPrimaryKey(DataModelDifference difference)
        {
            // When the target has no known key name, table_pkey (PostgreSQL's default primary key
            // name) is used for dropping or renaming.
            var source = this.SourceTable;
            var target = this.TargetTable;
            string table = difference.TableName ?? "";

            // Without a known name, the existing constraint name is derived from the table name.
            string name = target?.PrimaryKeyName ?? table + "_pkey";

            switch (difference.Difference)
            {
                case "missing":
                case "columns_different":
                    // Changing a primary key drops the existing constraint first.
                    if (difference.Difference == "columns_different")
                    {
                        // The drop runs at rank 5, ahead of the add at rank 30, so the new key
                        // does not meet the old one.
                        this.Emit(5, "alter table " + table + " drop constraint " + name);
                    }
                    if (source != null)
                    {
                        // The query counts duplicate key groups plus rows with a null key column,
                        // and the add is flagged to depend on it.
                        difference.RowsViolatingQuery = DuplicateRowsQuery(this.Qualify(table), source.PrimaryKeyColumns, true);
                        this.Emit(30, $"alter table {table} add " + (source.PrimaryKeyName == null ? "" : "constraint " + source.PrimaryKeyName + " ") + "primary key (" + JoinColumns(source.PrimaryKeyColumns) + ")").UnlessRowsViolate = true;
                    }
                    break;

                case "not_in_source":
                    this.Emit(5, "alter table " + table + " drop constraint " + name);
                    break;

                case "name_different":
                    // Renames from the target's name (or the default table_pkey) to the source
                    // name.
                    this.Emit(30, $"alter table {table} rename constraint {name} to {source?.PrimaryKeyName}");
                    break;
            }
        }

        private void AddUniqueKey(DataModelDifference difference)
        {
            string table = difference.TableName ?? "";

            if (difference.Difference != "missing")
            {
                // Every difference other than missing drops the target key by name; not_in_source
                // stops there because it has no source object.
                this.Emit(5, "alter table " + table + " drop constraint " + (difference.TargetObject as UniqueKeySpecification)?.Name);
            }

            if (difference.SourceObject is UniqueKeySpecification source)
            {
                difference.RowsViolatingQuery = DuplicateRowsQuery(this.Qualify(table), source.Columns, false);
                this.Emit(30, UniqueKeyDefinition(table, source)).UnlessRowsViolate = true;
            }
        }

        private static string UniqueKeyDefinition(string table, UniqueKeySpecification source)
        {
            return $"alter table {table} add constraint {source.Name} unique ({JoinColumns(source.Columns)})";
        }

        /// <summary>
        /// Counts groups, not rows: key values 1, 1, 1, 2 give 1. Rows with a null key column are
        /// excluded because unique constraints allow repeats there. For a primary key, the rows
        /// with any null key column are added to the count.
        /// </summary>
        private static string DuplicateRowsQuery(string table, IReadOnlyCollection<string> columns, bool nullViolates)
        {
            string groups = $"select count(*) from (select {JoinColumns(columns)}, count(*) as occurrences from {table} where {string.Join(" and ", columns.Select(c => c + " is not null"))} group by {JoinColumns(columns)} having count(*) > 1) d";

            // A primary key also requires non-null columns.
            return nullViolates ? $"select ({groups}) + (select count(*) from {table} where {string.Join(" or ", columns.Select(c => $"{c} is null"))})" : groups;
        }

        private void AddForeignKey(DataModelDifference difference)
        {
            string table = difference.TableName ?? "";

            if (difference.Difference != "missing")
            {
                // Foreign keys are dropped at rank 1, ahead of the primary and unique key drops at
                // rank 5 that a foreign key may rest on.
                this.Emit(1, "alter table " + table + " drop constraint " + (difference.TargetObject as ForeignKeySpecification)?.Name);
            }

            if (difference.SourceObject is ForeignKeySpecification source)
            {
                // Counts child rows whose key columns are all non-null and that have no matching
                // parent. Columns are paired with referenced columns by position, so (a, b)
                // referring to (x, y) gives p.x = c.a and p.y = c.b.
                difference.RowsViolatingQuery = $"select count(*) from {this.Qualify(table)} c where {string.Join(" and ", source.Columns.Select(c => $"c.{c} is not null"))} and not exists (select 1 from {this.Qualify(source.ReferencedTableName)} p where {string.Join(" and ", source.Columns.Zip(source.ReferencedColumns, (c, r) => $"p.{r} = c.{c}"))})";
                // The key is added not valid, so existing rows are not checked; the separate
                // validate statement checks them and is the one flagged.
                this.Emit(60, ForeignKeyDefinition(table, source, true));
                this.Emit(60, "alter table " + table + " validate constraint " + source.Name).UnlessRowsViolate = true;
            }
        }

        private static string ForeignKeyDefinition(string table, ForeignKeySpecification source, bool notValid)
        {
            var text = new StringBuilder($"alter table {table} add constraint {source.Name} foreign key ({JoinColumns(source.Columns)}) references {source.ReferencedTableName} ({JoinColumns(source.ReferencedColumns)})");
            text.Append(ActionClause(" on delete ", source.OnDelete));
            text.Append(ActionClause(" on update ", source.OnUpdate));

            if (notValid) text.Append(" not valid");

            return text.ToString();
        }

        private static string ActionClause(string action, ForeignKeyDeleteAction delete)
        {
            // Any other value adds nothing, leaving PostgreSQL's default of no action. The same
            // mapping serves both on delete and on update.
            return delete switch
            {
                ForeignKeyDeleteAction.Cascade => action + "cascade",
                ForeignKeyDeleteAction.SetNull => action + "set null",
                ForeignKeyDeleteAction.Restrict => action + "restrict",
                _ => ""
            };
        }

        private void AddCheckConstraint(DataModelDifference difference)
        {
            string table = difference.TableName ?? "";

            if (difference.Difference != "missing")
            {
                this.Emit(5, "alter table " + table + " drop constraint " + (difference.TargetObject as CheckConstraintSpecification)?.Name);
            }

            if (difference.SourceObject is CheckConstraintSpecification source)
            {
                // Rows where the expression is null are not counted, matching a check constraint,
                // which rejects only false.
                difference.RowsViolatingQuery = $"select count(*) from {this.Qualify(table)} where not ({source.Expression})";
                this.Emit(40, $"alter table {table} add constraint {source.Name} check ({source.Expression}) not valid");
                this.Emit(40, "alter table " + table + " validate constraint " + source.Name).UnlessRowsViolate = true;
            }
        }

        #endregion

        #region indexes and sequences

        private void AddIndex(DataModelDifference difference)
        {
            string table = difference.TableName ?? "";

            // A drop is emitted only when the target object is an index.
            if (difference.Difference != "missing" && difference.TargetObject is IndexSpecification target)
            {
                this.Emit(6, "drop index " + target.Name);
            }

            if (difference.SourceObject is IndexSpecification source)
            {
                // Online indexes are created concurrently, outside a transaction.
                var statement = this.Emit(50, this.IndexDefinition(table, source, true));

                // A unique index has to be validated against existing rows.
                if (source.Unique && string.IsNullOrEmpty(source.Predicate))
                {
                    // Only a full unique index gets a duplicate check; a partial one with a
                    // predicate is created unflagged.
                    difference.RowsViolatingQuery = DuplicateRowsQuery(this.Qualify(table), source.Columns, false);
                    statement.UnlessRowsViolate = true;
                }

                // Set for every online index; IndexDefinition creates these concurrently because
                // online is true in this call.
                statement.OutsideTransaction = source.Online;
            }
        }

        private string IndexDefinition(string table, IndexSpecification source, bool online)
        {
            // Concurrent creation needs both an online index and a caller that allows it, and only
            // then is the table name qualified.
            bool concurrently = source.Online && online;

            // Columns listed in DescendingColumns get " desc", giving for example (a, b desc).
            var text = new StringBuilder($"create {(source.Unique ? "unique " : "")}index {(concurrently ? "concurrently " : "")}{source.Name} on {(concurrently ? Qualify(table) : table)} ({JoinColumns(source.Columns.Select(c => source.DescendingColumns.Contains(c) ? c + " desc" : c))})");

            if (source.IncludedColumns.Count > 0)
            {
                text.Append($" include ({JoinColumns(source.IncludedColumns)})");
            }

            if (!string.IsNullOrEmpty(source.Predicate))
            {
                text.Append($" where {source.Predicate}");
            }

            return text.ToString();
        }

        private void AddSequence(DataModelDifference difference)
        {
            var source = difference.SourceObject as SequenceSpecification;

            switch (difference.Difference)
            {
                case "missing":
                    if (source != null)
                    {
                        var text = new StringBuilder("create sequence " + source.Name);
                        if (source.Start.HasValue)
                        {
                            text.Append($" start with {FormatNumber(source.Start.Value)}");
                        }
                        if (source.Increment.HasValue)
                        {
                            text.Append($" increment by {FormatNumber(source.Increment.Value)}");
                        }
                        if (source.Cache.HasValue)
                        {
                            text.Append($" cache {FormatNumber(source.Cache.Value)}");
                        }
                        // Clauses absent from the specification are left out, so PostgreSQL's
                        // defaults apply; the value synchronisation follows as its own statement.
                        this.Emit(10, text.ToString());
                        this.SynchroniseSequence(source);
                        if (source.Documentation != null)
                        {
                            this.Emit(120, "comment on sequence " + source.Name + " is " + Literal(source.Documentation));
                        }
                    }
                    break;

                case "definition_different":
                    if (source != null)
                    {
                        // A missing increment or cache becomes 1; the start value is not altered
                        // here.
                        this.Emit(10, $"alter sequence {source.Name} increment by {FormatNumber(source.Increment ?? 1)} cache {FormatNumber(source.Cache ?? 1)}");
                        this.SynchroniseSequence(source);
                    }
                    break;

                case "value_behind":
                    if (source != null) this.SynchroniseSequence(source);
                    break;

                case "not_in_source":
                    // Sequences are dropped at rank 130, after the comments at 120.
                    this.Emit(130, "drop sequence " + (difference.TargetObject as SequenceSpecification)?.Name);
                    break;

                case "comment_different":
                    // When the difference has no source object, the documentation is looked up in
                    // the source model by the difference's object name.
                    this.Emit(120, "comment on sequence " + difference.Object + " is " + Literal(source?.Documentation ?? sourceModel.Sequences.FirstOrDefault(h => h.Name == difference.Object)?.Documentation));
                    break;
            }
        }

        #endregion

        #region views, code and seed data

        private void AddView(DataModelDifference difference)
        {
            switch (difference.Difference)
            {
                case "missing":
                    // Add returns false when the view was already created in this run, for example
                    // as a dependent during a type change, so it is not created twice.
                    if (difference.SourceObject is ViewSpecification source && this.createdViews.Add(source.Name))
                    {
                        this.CreateView(source);
                    }
                    break;

                case "definition_different":
                    // Skipped when the view was already recreated. Otherwise the view and every
                    // view depending on it are dropped and recreated in rank order.
                    if (difference.SourceObject is ViewSpecification source1 && !this.createdViews.Contains(source1.Name))
                    {
                        // The view and its dependent views are recreated.
                        var dependents = new List<ViewSpecification> { source1 };
                        dependents.AddRange(this.DependentViews(source1.Name));

                        this.DropViews(dependents);
                        this.CreateViews(dependents);
                    }
                    break;

                case "not_in_source":
                    // The negated target depth is used as the order. A view of depth 2 gets -2 and
                    // sorts before a depth 0 view it uses, so dependents are dropped first.
                    this.Emit(3, "drop view " + difference.Object, -this.RankOf(targetRanks, difference.Object));
                    break;

                case "comment_different":
                    this.Emit(120, "comment on view " + difference.Object + " is " + Literal(sourceModel.Views.FirstOrDefault(h => h.Name == difference.Object)?.Documentation));
                    break;
            }
        }

        private List<ViewSpecification> DependentViews(string name)
        {
            // All views present in both models which transitively depend on the provided object,
            // ordered by dependency rank.
            var found = new HashSet<string>(StringComparer.Ordinal);
            var queue = new Queue<string>();
            queue.Enqueue(name);

            while (queue.Count > 0)
            {
                string item = queue.Dequeue();
                // Only views that also exist in the target are followed; a view missing there has
                // nothing to drop and is created by its own missing difference.
                foreach (var dependent in sourceModel.Views.Where(c => c.DependsOn.Contains(item) && targetModel.Views.Any(h => h.Name == c.Name)))
                {
                    if (found.Add(dependent.Name))
                    {
                        queue.Enqueue(dependent.Name);
                    }
                }
            }

            // Ordered by source depth, then by name, so prerequisites come first when the views
            // are created.
            return sourceModel.Views.Where(c => found.Contains(c.Name)).OrderBy(c => this.RankOf(sourceRanks, c.Name)).ThenBy(c => c.Name, StringComparer.Ordinal).ToList();
        }

        private void DropViews(IEnumerable<ViewSpecification> views)
        {
            foreach (var view in views.Where(this.IsNotCreated))
            {
                // Uses if exists, unlike the not_in_source drop, and is ordered by negated target
                // depth so that dependents are dropped first.
                this.Emit(3, "drop view if exists " + view.Name, -this.RankOf(targetRanks, view.Name));
            }
        }

        private void CreateViews(IEnumerable<ViewSpecification> views)
        {
            foreach (var view in views)
            {
                if (this.createdViews.Add(view.Name))
                {
                    this.CreateView(view);
                }
            }
        }

        private void CreateView(ViewSpecification source)
        {
            string definition = source.Definition.Trim();
            if (definition.EndsWith(";", StringComparison.Ordinal))
            {
                definition = definition[..^1].TrimEnd();
            }

            // Ordering by depth within rank 80 creates each view after the views and routines it
            // uses.
            this.Emit(80, "create view " + source.Name + " as\n" + definition, this.RankOf(sourceRanks, source.Name));

            if (source.Documentation != null)
            {
                this.Emit(120, "comment on view " + source.Name + " is " + Literal(source.Documentation));
            }

            // Only column comments with a non-null value are written.
            foreach (var column in source.ColumnDocumentation.Where(c => c.Value != null))
            {
                this.Emit(120, $"comment on column {source.Name}.{column.Key} is {Literal(column.Value)}");
            }
        }

        private void AddCode(DataModelDifference difference)
        {
            var source = difference.SourceObject as CodeSpecification;
            var other = difference.TargetObject as CodeSpecification;

            switch (difference.Difference)
            {
                case "missing":
                case "definition_different":
                    if (source != null)
                    {
                        if (source.Kind == "trigger")
                        {
                            if (difference.Difference != "missing")
                            {
                                // No CREATE OR REPLACE; the trigger is re-created from scratch.
                                this.Emit(2, "drop trigger if exists " + source.Name + " on " + (other?.TableName ?? source.TableName));
                            }
                            // Triggers are created at rank 90, after routines at rank 70, without
                            // a depth order.
                            this.Emit(90 , StripTerminator(source.Definition));
                        }
                        else
                        {
                            // Routines use their source depth as their order.
                            this.Emit(70, StripTerminator(source.Definition), this.RankOf(sourceRanks, source.Name));
                        }

                        // Triggers get no comment here.
                        if (source.Documentation != null && source.Kind != "trigger")
                        {
                            this.Emit(120, $"comment on {source.Kind} {source.Name} is {Literal(source.Documentation)}");
                        }
                    }
                    break;

                case "disabled":
                    if (source != null)
                    {
                        // Re-enables a trigger that is disabled in the target, taking the table
                        // name from the target when it is known.
                        this.Emit(90, "alter table " + (other?.TableName ?? source.TableName) + " enable trigger " + source.Name);
                    }
                    break;

                case "not_in_source":
                    if (other?.Kind == "trigger")
                    {
                        this.Emit(2, "drop trigger " + other.Name + " on " + other.TableName);
                    }
                    else if (other != null)
                    {
                        // Underscores in the kind become spaces in the drop statement; the order
                        // is the negated target depth so that dependents are dropped first.
                        this.Emit(4, "drop " + other.Kind.Replace('_', ' ') + " " + other.Name, -this.RankOf(targetRanks, other.Name));
                    }
                    break;
            }
        }

        private static string StripTerminator(string definition)
        {
            string text = definition.Trim();
            // Removes one trailing semicolon unless the text ends in "$;". For example, "…
            // language plpgsql;" loses it, while "… end $$;" keeps it.
            return text.EndsWith(";", StringComparison.Ordinal) && !text.EndsWith("$;", StringComparison.Ordinal) ? text[..^1].TrimEnd() : text;
        }

        private void AddRow(DataModelDifference difference)
        {
            string table = difference.TableName ?? "";
            var source = this.SourceTable;
            // Without a source table or row keys, the key list is empty.
            var keys = source?.Rows?.KeyColumns ?? new List<string>();

            // Rows are ordered by the foreign key dependency rank of their table.
            int rank = this.TableRank(table);

            switch (difference.Difference)
            {
                case "missing":
                    if (difference.SourceObject is Dictionary<string, object> insert)
                    {
                        if (HasIdentityValue(source, insert))
                        {
                            // Rows with explicit identity values are inserted directly; their
                            // sequences are synchronised afterwards.
                            this.Emit(100, InsertStatement(source, insert, table), rank);
                            this.SynchroniseIdentities(source, table, insert);
                        }
                        else
                        {
                            this.AddSeedRow(table, InsertKind, difference, source, keys, rank, insert);
                        }
                    }
                    break;

                case "values_different":
                    // Only create_or_alter differences carrying both rows are updated. Inside this
                    // block the pattern variable current hides the field.
                    if (difference.Class == "create_or_alter" && difference.SourceObject is Dictionary<string, object> full && difference.TargetObject is Dictionary<string, object> current)
                    {
                        if (keys.Count == 0)
                        {
                            // Without key columns, all differing values are set in one statement.
                            var assignments = full.Where(g => !current.TryGetValue(g.Key, out var x) || !SameValue(g.Value, x)).Select(g => JoinColumns(new[] { g.Key }) + " = " + ValueExpression(source, g.Key, g.Value)).ToList();
                            // With no key columns there is no where clause, so the update applies
                            // to every row of the table. Each assignment sets a column that is
                            // absent from the target row or has a different value: source {a: 1,
                            // b: 2} against target {a: 1, b: 3} gives "set b = 2".
                            this.Emit(100, "update " + table + " set " + string.Join(", ", assignments), rank);
                        }
                        else
                        {
                            // With keys, the full source row goes to an update seed group.
                            this.AddSeedRow(table, UpdateKind, difference, source, keys, rank, full);
                        }
                    }
                    break;

                case "not_in_source":
                    if (difference.TargetObject is Dictionary<string, object> delete)
                    {
                        // Deletes use the negated table depth, so rows of referring tables go
                        // before the rows of the tables they reference.
                        this.AddSeedRow(table, DeleteKind, difference, source, keys, -rank, delete);
                    }
                    break;
            }
        }

        /// <summary>
        /// A group's first difference sets its rank, keys and source table; later rows only add to
        /// Rows. Rows of one table with different classes therefore form separate groups.
        /// </summary>
        private void AddSeedRow(string table, string kind, DataModelDifference difference, TableSpecification source, List<string> keys, int rank, Dictionary<string, object> row)
        {
            // Rows of the same table, operation and seed class are combined into one
            // multi-row statement when generated.
            var group = this.seedGroups.FirstOrDefault(g => g.Table == table && g.Kind == kind && g.Difference.Class == difference.Class);

            if (group == null)
            {
                group = new SeedGroup(table, kind, difference, source, keys, rank);
                this.seedGroups.Add(group);
            }

            group.Rows.Add(row);
        }

        /// <summary>
        /// Emits the seed statements, combined per table and operation and shortened to
        /// multi-row statements.
        /// </summary>
        public void EmitSeeds()
        {
            foreach (var group in this.seedGroups)
            {
                // Seed statements are attached to the group's first difference.
                this.current = group.Difference;

                // Binary columns are passed along so their base64 values can be decoded.
                var binary = group.SourceTable?.Columns.Where(c => c.DatabaseDataType == "blob").Select(c => c.Name).ToList() ?? new List<string>();

                switch (group.Kind)
                {
                    case InsertKind:
                        // Insert rows are grouped by their column names in key order, so each
                        // statement has a single column list; rows {id, name} and {id} become two
                        // statements.
                        foreach (var key in group.Rows.GroupBy(g => string.Join(",", g.Keys)))
                        {
                            var columns = key.First().Keys.ToList();
                            foreach (var chunk in InChunks(key))
                            {
                                // Each chunk of up to 1000 rows becomes one seed statement.
                                this.EmitSeed(new DataModelSeed(InsertKind, schema, group.Table, columns, group.KeyColumns, chunk, binary), group.Rank);
                            }
                        }
                        break;

                    case UpdateKind:
                        // All columns present in any of the rows.
                        var wide = group.Rows.SelectMany(g => g.Keys).Distinct(StringComparer.Ordinal).ToList();

                        foreach (var chunk in InChunks(group.Rows))
                        {
                            // Updates use the union of the columns across all rows of the group.
                            this.EmitSeed(new DataModelSeed(UpdateKind, schema, group.Table, wide, group.KeyColumns, chunk, binary), group.Rank);
                        }
                        break;

                    case DeleteKind:
                        foreach (var chunk in InChunks(group.Rows))
                        {
                            // Deletes list only the key columns.
                            this.EmitSeed(new DataModelSeed(DeleteKind, schema, group.Table, group.KeyColumns, group.KeyColumns, chunk, binary), group.Rank);
                        }
                        break;
                }
            }
        }

        private void EmitSeed(DataModelSeed seed, int rank)
        {
            // The seed object travels with the statement, and its Describe result becomes the
            // statement text.
            this.Emit(100, seed.Describe(), rank).Seed = seed;
        }

        private static IEnumerable<List<Dictionary<string, object>>> InChunks(IEnumerable<Dictionary<string, object>> rows)
        {
            // Worked: 2500 rows yield chunks of 1000, 1000 and 500, and no rows yield nothing. A
            // new list is started after each yield, so a chunk already handed out is not changed
            // later.
            var chunk = new List<Dictionary<string, object>>(ChunkSize);

            foreach (var row in rows)
            {
                chunk.Add(row);
                if (chunk.Count == ChunkSize)
                {
                    yield return chunk;
                    chunk = new List<Dictionary<string, object>>(ChunkSize);
                }
            }

            if (chunk.Count > 0)
            {
                yield return chunk;
            }
        }

        private static bool HasIdentityValue(TableSpecification table, Dictionary<string, object> row)
        {
            // True when any non-null value falls in one of the table's identity columns; a null
            // table, or a null value in an identity column, gives false.
            return row.Any(v => v.Value != null && table?.Columns.FirstOrDefault(g => g.Name == v.Key)?.Identity != null);
        }

        private void SynchroniseIdentities(TableSpecification table, string tableName, Dictionary<string, object> row)
        {
            // Synchronise the sequences of explicitly supplied identity columns, once per column.
            foreach (var column in table?.Columns.Where(c => c.Identity != null && row.ContainsKey(c.Name)) ?? Enumerable.Empty<ColumnSpecification>())
            {
                if (this.synchronisedIdentities.Add(tableName + "." + column.Name))
                {
                    // setval to the maximum makes the next value max + 1. On an empty table the
                    // having clause returns no row, so nothing changes.
                    this.Emit(100, $"select setval(pg_get_serial_sequence({Literal(tableName)}, {Literal(column.Name)}), max({column.Name})) from {tableName} having max({column.Name}) is not null", SequenceSynchronisationOrder);
                }
            }
        }

        private static string InsertStatement(TableSpecification table, Dictionary<string, object> row, string tableName = null)
        {
            // overriding system value is added when any column is an identity; generated always
            // columns require it for explicit values.
            string modifier = row.Keys.Any(c => table?.Columns.FirstOrDefault(g => g.Name == c)?.Identity != null) ? " overriding system value" : "";

            // When tableName is given, it replaces the table's own name; each value goes through
            // ValueExpression.
            return $"insert into {tableName ?? table?.Name} ({JoinColumns(row.Keys)}){modifier} values ({string.Join(", ", row.Select(k => ValueExpression(table, k.Key, k.Value)))})";
        }

        /// <summary>
        /// A string in a blob column is treated as base64 and decoded; every other value goes
        /// through Literal.
        /// </summary>
        private static string ValueExpression(TableSpecification table, string column, object value)
        {
            // Binary columns arrive as base64 strings and are converted to bytea on insert.
            return value is string text && table?.Columns.FirstOrDefault(k => k.Name == column)?.DatabaseDataType == "blob" ? "decode(" + Literal(text) + ", 'base64')" : Literal(value);
        }

        #endregion

        #region ordering

        private int RankOf(Dictionary<string, int> ranks, string name)
        {
            // Names without a computed depth, such as objects absent from the model, get 0.
            return ranks.TryGetValue(name, out int rank) ? rank : 0;
        }

        private int TableRank(string table)
        {
            return this.RankOf(tableRanks, table);
        }

        /// <summary>
        /// Worked: if A uses B and B uses C, then C gets 0, B gets 1 and A gets 2. Prerequisites
        /// outside the given set are ignored.
        /// </summary>
        private static Dictionary<string, int> ComputeRanks(IEnumerable<(string Name, IEnumerable<string> DependsOn)> items)
        {
            // Depth above the deepest prerequisite; an object reached again within a cycle
            // contributes nothing.
            var graph = new Dictionary<string, List<string>>(StringComparer.Ordinal);
            foreach (var item in items)
            {
                // A repeated name keeps its last dependency list.
                graph[item.Name] = item.DependsOn.ToList();
            }

            var depths = new Dictionary<string, int>(StringComparer.Ordinal);
            var visiting = new HashSet<string>(StringComparer.Ordinal);

            foreach (string name in graph.Keys.ToList())
            {
                Depth(name, graph, depths, visiting);
            }

            return depths;
        }

        internal static int Depth(string name, Dictionary<string, List<string>> graph, Dictionary<string, int> depths, HashSet<string> visiting)
        {
            // Memoised: once a depth is computed for a name, it is returned from the store.
            if (depths.TryGetValue(name, out int depth))
            {
                return depth;
            }

            // Names outside the graph, or already on the current path (a cycle), count as 0. For
            // A→B→A, Depth(A) visits B, B sees A on the path and gets 1, and A then gets 2.
            if (!graph.TryGetValue(name, out var dependencies) || !visiting.Add(name)) return 0;

            int rank = 0;
            foreach (string item in dependencies.Where(graph.ContainsKey))
            {
                rank = Math.Max(rank, Depth(item, graph, depths, visiting) + 1);
            }

            // Removing the name after its dependencies lets other paths reach it again, and the
            // stored depth answers them.
            visiting.Remove(name);
            depths[name] = rank;

            return rank;
        }

        #endregion

        /// <summary>
        /// Holds the buffered rows of one table, operation and class, together with the settings
        /// taken from the group's first row.
        /// </summary>
        private sealed class SeedGroup
        {
            public SeedGroup(string table, string kind, DataModelDifference difference, TableSpecification source, List<string> keys, int rank)
            {
                Table = table;
                Kind = kind;
                Difference = difference;
                SourceTable = source;
                KeyColumns = keys;
                Rank = rank;
            }

            public string Table { get; }
            public string Kind { get; }
            public DataModelDifference Difference { get; }
            public TableSpecification SourceTable { get; }
            public List<string> KeyColumns { get; }
            public int Rank { get; }
            public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();
        }
    }
}
