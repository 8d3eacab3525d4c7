using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Draritix.Data.DataModel;

/// <summary>
/// Derives one schema of a MySQL database as a data model from the MySQL catalogue itself.
/// </summary>
/// <remarks>
/// The export of a MySQL database is a run of SQL text against the database's own catalogue, each row of
/// which is one catalogue object as JSON. A view's definition is carried without its qualification by
/// database, so the model can be carried out in another database.
/// </remarks>
public static class DataModelMySqlExport
{
    /// <summary>
    /// The name carried as <c>platform</c> in the model, and the driver it answers to.
    /// </summary>
    public const string Platform = "mysql";

    /// <summary>
    /// Derives the model of <paramref name="schema"/>, where an object is included where its name matches
    /// <paramref name="namePattern"/>, in the style of a <c>like</c> predicate.
    /// </summary>
    /// <param name="owner">The owner, used in parsing the rows of the catalogue queries.</param>
    /// <param name="executionOptions">The execution options in effect.</param>
    /// <param name="query">Administers one of the statements this class generates, returning its result one row at a time.</param>
    /// <param name="schema">The database the export is of.</param>
    /// <param name="namePattern">The name pattern objects are included by, as a <c>like</c> pattern, or <c>""</c> for all objects.</param>
    /// <param name="productName">The product's name, carried in the model.</param>
    /// <param name="statistics">Whether the statistics of tables are included: their row counts and sizes.</param>
    /// <param name="measuredAtUtc">When <paramref name="statistics"/> is <c>true</c>, the moment the data was measured.</param>
    public static DataModelExportResult Export(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Func<string, IEnumerable<string>> query,
        string schema,
        string namePattern,
        string productName,
        bool statistics,
        DateTime measuredAtUtc
        )
    {
        // Every kind in the query kinds list gets an entry, even an empty one, so the lookup of
        // "routines" further down always finds it.
        var rows = new Dictionary<string, List<JsonObject>>(StringComparer.Ordinal);

        foreach (var kind in DataModelPostgreSqlExport.QueryKinds)
        {
            var result = new List<JsonObject>();

            foreach (var text in query(GetQuery(kind, schema, namePattern)))
            {
                result.Add(DataModelReader.Parse(owner, executionOptions, text, "a row of the catalogue query of " + kind));
            }

            rows[kind] = result;
        }

        // Assembly is shared with the PostgreSQL export; the MySQL behaviour comes in only through
        // Dialect.
        var export = DataModelPostgreSqlExport.Export(rows, schema, productName, statistics, measuredAtUtc, Dialect);

        if (rows["routines"].Count > 0)
        {
            // MySQL's catalogue gives the body of a procedure or function without its parameters, so
            // the body is carried as given.
            var notes = new List<string>(export.Notes)
            {
                "MySQL gives the body of a procedure or function without its parameters; the model holds the body as it is.",
            };

            return new DataModelExportResult(export.Model, notes);
        }

        return export;
    }

    /// <summary>
    /// The statement giving the rows of <paramref name="kind"/> from MySQL's catalogue.
    /// </summary>
    /// <remarks>
    /// Each row produced is one catalogue object as a JSON object. MySQL has no Boolean type, so a
    /// Boolean is written as <c>cast('true' as json)</c> or <c>cast('false' as json)</c>.
    /// </remarks>
    public static string GetQuery(string kind, string schema, string namePattern)
    {
        // Both the schema name and the pattern are escaped and written into the SQL as literals,
        // not passed as parameters.
        var schemaKey = Literal(schema);
        // A null or empty pattern matches every object.
        var match = namePattern == null || namePattern.Length == 0 ? "%" : namePattern;
        var pattern = Literal(match);

        switch (kind)
        {
            case "tables":
                // The size is that of the data and the indexes together.
                return $@"select cast(json_object
       ( 'name', t.table_name
       , 'documentation', nullif(t.table_comment, '')
       , 'rows', t.table_rows
       , 'sizeBytes', t.data_length + t.index_length
       ) as char)
from   information_schema.tables t
where  t.table_schema = {schemaKey} and t.table_type = 'BASE TABLE' and t.table_name like {pattern}
order  by t.table_name";

            // The columns of views are included as well, and are told apart by a relkind of 'v'.
            case "columns":
                // An auto_increment column is an identity; a column with a generation expression is
                // generated. A default of a character or temporal column is quoted, unless the
                // database generated it from an expression.
                return $@"select cast(json_object
       ( 'table', c.table_name
       , 'relkind', case t.table_type when 'VIEW' then 'v' else 'r' end
       , 'name', c.column_name
       , 'number', c.ordinal_position
       , 'type', c.column_type
       , 'notNull', case when c.is_nullable = 'NO' then {"cast('true' as json)"} else {"cast('false' as json)"} end
       , 'identity', case when c.extra like '%auto_increment%' then 'a' else '' end
       , 'generated', case when coalesce(c.generation_expression, '') <> '' then 's' else '' end
       , 'default', case when c.column_default is null then null
                         when c.extra like '%DEFAULT_GENERATED%' then c.column_default
                         when c.data_type in ('char', 'varchar', 'tinytext', 'text', 'mediumtext', 'longtext', 'enum', 'set', 'date', 'datetime', 'timestamp', 'time') then quote(c.column_default)
                         else c.column_default
                    end
       , 'documentation', nullif(c.column_comment, '')
       ) as char)
from   information_schema.columns c
join   information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name
where  c.table_schema = {schemaKey} and c.table_name like {pattern}
order  by c.table_name, c.ordinal_position";

            // The subqueries sort inside a derived table with a limit so that json_arrayagg
            // receives the columns in key order; the limit of 1000 caps a key at 1000 columns.
            // Enforced checks that are off are marked NOT VALID, and a rule that is not listed
            // maps to 'a'.
            case "constraints":
                // The columns of a key, and the columns it references, are read in the order of their
                // position in the key.
                return $@"select x.j
from   ( select tc.table_name as t
         , tc.constraint_name as n
         , cast(json_object
           ( 'table', tc.table_name
           , 'name', tc.constraint_name
           , 'type', case tc.constraint_type when 'PRIMARY KEY' then 'p' when 'UNIQUE' then 'u' when 'FOREIGN KEY' then 'f' else 'c' end
           , 'columns', (select json_arrayagg(k.column_name) from (select k0.column_name from information_schema.key_column_usage k0 where k0.constraint_schema = tc.constraint_schema and k0.table_name = tc.table_name and k0.constraint_name = tc.constraint_name order by k0.ordinal_position limit 1000) k)
           , 'referencedTable', rc.referenced_table_name
           , 'referencedSchema', rc.unique_constraint_schema
           , 'referencedColumns', case when tc.constraint_type = 'FOREIGN KEY' then (select json_arrayagg(k.referenced_column_name) from (select k0.referenced_column_name from information_schema.key_column_usage k0 where k0.constraint_schema = tc.constraint_schema and k0.table_name = tc.table_name and k0.constraint_name = tc.constraint_name order by k0.ordinal_position limit 1000) k) end
           , 'onDelete', case rc.delete_rule when 'CASCADE' then 'c' when 'SET NULL' then 'n' when 'RESTRICT' then 'r' when 'SET DEFAULT' then 'd' else 'a' end
           , 'onUpdate', case rc.update_rule when 'CASCADE' then 'c' when 'SET NULL' then 'n' when 'RESTRICT' then 'r' when 'SET DEFAULT' then 'd' else 'a' end
           , 'definition', case when tc.constraint_type = 'CHECK' then concat('CHECK (', replace(cc.check_clause, '\\''', ''''), ')', case when tc.enforced = 'NO' then ' NOT VALID' else '' end) end
           ) as char) as j
         from   information_schema.table_constraints tc
         left
         join   information_schema.referential_constraints rc on rc.constraint_schema = tc.constraint_schema and rc.table_name = tc.table_name and rc.constraint_name = tc.constraint_name
         left
         join   information_schema.check_constraints cc on cc.constraint_schema = tc.constraint_schema and cc.constraint_name = tc.constraint_name
         where  tc.table_schema = {schemaKey} and tc.table_name like {pattern} and tc.constraint_type in ('PRIMARY KEY', 'UNIQUE', 'FOREIGN KEY', 'CHECK')
       ) x
order  by x.t, x.n";

            // parts counts the columns with a prefix length or without a column name, which is how
            // an expression part appears, so any such part marks the whole index.
            case "indexes":
                // The primary key's index, named PRIMARY, and the indexes of unique constraints and
                // foreign keys are left out, as the constraints carry them. The columns are read in
                // index order. An index on a column prefix or an expression is marked as such in its
                // method.
                return $@"select cast(json_object
       ( 'table', i.table_name
       , 'name', i.index_name
       , 'unique', case when i.non_unique = 0 then {"cast('true' as json)"} else {"cast('false' as json)"} end
       , 'method', case when i.index_type = 'BTREE' and i.parts = 0 then 'btree' when i.index_type = 'BTREE' then 'btree with prefix or expression' else lower(i.index_type) end
       , 'expressions', {"cast('false' as json)"}
       , 'defaultOperatorClasses', {"cast('true' as json)"}
       , 'keyColumns', i.columns
       , 'columns', (select json_arrayagg(json_object('name', x.column_name, 'descending', case when x.collation = 'D' then {"cast('true' as json)"} else {"cast('false' as json)"} end)) from (select s0.column_name, s0.collation from information_schema.statistics s0 where s0.table_schema = i.table_schema and s0.table_name = i.table_name and s0.index_name = i.index_name order by s0.seq_in_index limit 1000) x)
       ) as char)
from   ( select s.table_schema, s.table_name, s.index_name, min(s.non_unique) as non_unique, min(s.index_type) as index_type, count(*) as columns, sum(case when s.sub_part is not null or s.column_name is null then 1 else 0 end) as parts
         from   information_schema.statistics s
         where  s.table_schema = {schemaKey} and s.table_name like {pattern}
         group  by s.table_schema, s.table_name, s.index_name
       ) i
where  i.index_name <> 'PRIMARY'
and    not exists (select 1 from information_schema.table_constraints tc where tc.table_schema = i.table_schema and tc.table_name = i.table_name and tc.constraint_name = i.index_name and tc.constraint_type in ('UNIQUE', 'FOREIGN KEY'))
order  by i.table_name, i.index_name";

            case "sequences":
                // MySQL has no sequence object, so there are none.
                return "select cast(null as char) from dual where 1 = 0";

            // The definition has the schema's own back-quoted qualification removed, and the
            // dependencies are limited to objects in the same schema.
            case "views":
                // <c>information_schema.view_table_usage</c> is the objects the view depends on, deduped.
                return $@"select cast(json_object
       ( 'name', v.table_name
       , 'kind', 'v'
       , 'documentation', null
       , 'definition', replace(v.view_definition, concat('`', v.table_schema, '`.'), '')
       , 'dependsOn', (select json_arrayagg(u.table_name) from (select distinct u0.table_name from information_schema.view_table_usage u0 where u0.view_schema = v.table_schema and u0.view_name = v.table_name and u0.table_schema = v.table_schema order by u0.table_name limit 1000) u)
       ) as char)
from   information_schema.views v
where  v.table_schema = {schemaKey} and v.table_name like {pattern}
order  by v.table_name";

            // The definition is the body only; the note added in Export reports this.
            case "routines":
                return $@"select cast(json_object
       ( 'name', r.routine_name
       , 'kind', lower(r.routine_type)
       , 'documentation', nullif(r.routine_comment, '')
       , 'definition', r.routine_definition
       ) as char)
from   information_schema.routines r
where  r.routine_schema = {schemaKey} and r.routine_type in ('PROCEDURE', 'FUNCTION') and r.routine_name like {pattern}
order  by r.routine_name";

            case "triggers":
                return $@"select cast(json_object
       ( 'name', g.trigger_name
       , 'table', g.event_object_table
       , 'definition', concat('create trigger ', g.trigger_name, ' ', lower(g.action_timing), ' ', lower(g.event_manipulation), ' on ', g.event_object_table, ' for each row ', g.action_statement)
       ) as char)
from   information_schema.triggers g
where  g.trigger_schema = {schemaKey} and g.trigger_name like {pattern}
order  by g.event_object_table, g.trigger_name";

            // An unknown kind gives empty SQL text.
            default:
                return "";
        }
    }

    /// <summary>
    /// Maps one MySQL column type to a data type of this product, with the length, precision and scale it
    /// carries, where any.
    /// </summary>
    /// <remarks>
    /// A <c>tinyint(1)</c> is taken as a Boolean, and an unsigned integer type as a larger signed one
    /// where it would not fit otherwise.
    /// </remarks>
    public static (string Type, int? Length, int? Precision, int? Scale) MapDataType(string nativeType)
    {
        // Anything the pattern does not split, such as enum(...) or a type with extra words, is
        // returned unchanged with no length, precision or scale.
        var match = DataTypePartition.Match(nativeType);

        if (!match.Success)
        {
            return (nativeType, null, null, null);
        }

        var name = match.Groups["name"].Value.ToLowerInvariant();
        // The digit groups are unbounded, so a number too large for int makes int.Parse throw.
        var first = match.Groups["a"].Success ? (int?)int.Parse(match.Groups["a"].Value, CultureInfo.InvariantCulture) : null;
        var second = match.Groups["b"].Success ? (int?)int.Parse(match.Groups["b"].Value, CultureInfo.InvariantCulture) : null;
        var unsigned = match.Groups["unsigned"].Success;

        switch (name)
        {
            case "varchar":
                return ("varchar2", first, null, null);

            case "tinytext":
            case "longtext":
            case "text":
            case "mediumtext":
                // A text type carries no length.
                return ("varchar2", null, null, null);

            case "char":
                return ("char", first ?? 1, null, null);

            case "decimal":
            case "numeric":
                // A decimal with no precision carries none, and a precision without a scale takes
                // a scale of 0: decimal(10) maps to number(10,0).
                return ("number", null, first, first == null ? null : second ?? 0);

            case "tinyint":
                // A tinyint(1) is the Boolean convention.
                return first == 1 && !unsigned ? ("boolean", null, null, null) : ("int16", null, null, null);

            case "smallint":
                // An unsigned one takes the next larger type.
                return (unsigned ? "int32" : "int16", null, null, null);

            // int32 holds both signed and unsigned mediumint values, up to 16777215.
            case "mediumint":
                return ("int32", null, null, null);

            case "integer":
            case "int":
                return (unsigned ? "int64" : "int32", null, null, null);

            case "bigint":
                // An unsigned bigint does not fit a signed 64 bit integer.
                return unsigned ? ("number", null, 20, 0) : ("int64", null, null, null);

            case "real":
            case "double":
            case "float":
                return ("double", null, null, null);

            case "date":
                return ("date", null, null, null);

            case "datetime":
            case "timestamp":
                return ("datetime", null, null, null);

            case "tinyblob":
            case "longblob":
            case "blob":
            case "mediumblob":
            case "varbinary":
            case "binary":
                return ("blob", null, null, null);

            default:
                return (nativeType, null, null, null);
        }
    }

    /// <summary>
    /// Classifies a column's default expression into the model's default function, or prepares it for the
    /// conversion otherwise.
    /// </summary>
    public static void ClassifyDefault(JsonObject column, string expression, string schema)
    {
        if (string.IsNullOrWhiteSpace(expression))
        {
            return;
        }

        var text = expression.Trim();

        // Catalogue forms such as now(6) are matched before the general classifier is used, and
        // take precedence over it.
        if (MySqlCatalogueMap.TryGetValue(DataModelSqlText.Normalise(text), out var function))
        {
            column["defaultFunction"] = function;
            return;
        }

        DataModelPostgreSqlExport.classifyExpressionDefault(column, Prepare(text), text, Platform);
    }

    /// <summary>
    /// The expression in the form the conversion expects: without a character set introducer such as
    /// <c>_utf8mb4</c> before a string literal, and with a back-quoted identifier written plain where it
    /// can be and double-quoted otherwise.
    /// </summary>
    /// <remarks>
    /// String literals are carried as they are.
    /// </remarks>
    public static string Prepare(string text)
    {
        var result = new StringBuilder(text.Length);
        // The introducer pattern is applied to the whole text before the literals are scanned, so
        // a match inside a literal is removed as well.
        var stripped = SchemaPrefix.Replace(text, string.Empty);
        var index = 0;

        while (index < stripped.Length)
        {
            var character = stripped[index];

            if (character == '\'')
            {
                // The literal is carried as it is. A doubled quote or a backslash escapes the
                // character after it, so it does not end the literal.
                var end = index + 1;

                // A quote followed by another quote is stepped over in pairs and does not close
                // the literal. A backslash is stepped over together with the character after it.
                while (end < stripped.Length && (stripped[end] != '\'' || end + 1 < stripped.Length && stripped[end + 1] == '\''))
                {
                    end += stripped[end] == '\'' || stripped[end] == '\\' ? 2 : 1;
                }

                // An unclosed literal is clipped to the end of the text, so the rest of the text
                // is copied as it is.
                end = Math.Min(end, stripped.Length - 1);
                result.Append(stripped, index, end - index + 1);
                index = end + 1;
                continue;
            }

            if (character == '`')
            {
                var close = stripped.IndexOf('`', index + 1);

                if (close < 0)
                {
                    // An unmatched back quote is copied from there to the end without change.
                    result.Append(stripped, index, stripped.Length - index);
                    break;
                }

                var name = stripped.Substring(index + 1, close - index - 1);
                // A name that is not a plain identifier is double-quoted, with any double quote in
                // it doubled: `my col` becomes "my col".
                result.Append(Plain.IsMatch(name) ? name : "\"" + name.Replace("\"", "\"\"") + "\"");
                index = close + 1;
                continue;
            }

            result.Append(character);
            index++;
        }

        return result.ToString();
    }

    /// <summary>
    /// <paramref name="value"/> as a MySQL string literal.
    /// </summary>
    static string Literal(string value)
    {
        // Backslashes are doubled first, so the backslashes added by the quote step are not
        // doubled again.
        return "'" + value.Replace("\\", "\\\\").Replace("'", "''") + "'";
    }

    /// <summary>
    /// The catalogue's own default expressions, normalised, against the function each stands for.
    /// </summary>
    /// <remarks>
    /// Besides the text this platform writes for each default function, the forms MySQL and MariaDB
    /// give back for the current timestamp, the current UTC timestamp, the current user and a new GUID.
    /// </remarks>
    static Dictionary<string, string> BuildCatalogueMap()
    {
        var result = new Dictionary<string, string>(StringComparer.Ordinal);

        foreach (var function in DataModelProjection.DefaultFunctionNames)
        {
            var text = DataModelProjection.GetDefaultFunctionText(function, Platform);

            if (text != null)
            {
                result[DataModelSqlText.Normalise(text)] = function;
            }
        }

        // These entries are written after the platform's own texts and replace any that normalise
        // to the same key.
        foreach (var text in new[] { "CURRENT_TIMESTAMP", "now()", "now(6)", "CURRENT_TIMESTAMP(3)" })
        {
            result[DataModelSqlText.Normalise(text)] = "current_timestamp";
        }

        result[DataModelSqlText.Normalise("utc_timestamp()")] = "current_timestamp_utc";
        result[DataModelSqlText.Normalise("current_user()")] = "current_user";
        result[DataModelSqlText.Normalise("uuid()")] = "new_guid";
        return result;
    }

    static readonly Regex DataTypePartition = new Regex(@"^(?<name>[a-z]+)(?:\((?<a>[0-9]+)(?:,(?<b>[0-9]+))?\))?(?<unsigned> unsigned)?(?: zerofill)?$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    static readonly Regex SchemaPrefix = new Regex(@"(?<![A-Za-z0-9_$'])_[a-z0-9]+(?=')", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    static readonly Regex Plain = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$", RegexOptions.CultureInvariant);
    static readonly Dictionary<string, string> MySqlCatalogueMap = BuildCatalogueMap();
    static readonly DataModelExportDialect Dialect = new DataModelExportDialect(
        Platform,
        MapDataType,
        ClassifyDefault,
        Prepare)
    {
        IsDefaultPrimaryKeyName = (table, name) => name == "PRIMARY",
        IndexStepText = index => null,
    };
}
