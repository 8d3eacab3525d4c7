/*
 * Builds the SQL Server side of the data model export: one catalogue query per kind of object,
 * plus hooks that turn SQL Server's native types, default expressions and view definitions into
 * the model's own terms. Export runs GetQuery for each kind, parses every returned JSON row into a
 * JsonObject, and passes the collected sections to DataModelPostgreSqlExport.Export together with
 * the static dialect declared at the end of the class. That dialect carries MapDataType,
 * ClassifyDefault, Prepare and ViewText as delegates. Every query filters on the schema name and a
 * LIKE name pattern, both embedded as N literals built by String.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Draritix.Data.DataModel
{
  /// <summary>
  /// The data model exported from Microsoft SQL Server.
  /// Catalogue queries on the sys views return one JSON document per row, with the documentation from the MS_Description extended
  /// property and the dependencies of a view from sys.sql_expression_dependencies. Each constraint and each index is one row, already
  /// with its column list.
  /// </summary>
  public static class DataModelSqlServerExport
  {
    /// <summary>
    /// Platform key passed to DataModelProjection.GetDefaultFunctionText, to
    /// classifyExpressionDefault and to the dialect.
    /// </summary>
    public const string Platform = "sqlserver";

    /// <summary>
    /// Returns the SQL text for one kind. Each query yields one column per row, whose value is a
    /// single JSON object built with FOR JSON PATH, WITHOUT_ARRAY_WRAPPER, so a row reads as an
    /// object rather than an array. An unknown kind gives an empty string.
    /// </summary>
    public static string GetQuery(string kind, string schema, string namePattern)
    {
      // Both values are embedded as literals, not parameters; String doubles each single quote, so
      // O'Brien becomes N'O''Brien'.
      string schemaLiteral = String(schema);
      // A null or empty pattern matches every name. The backslash is the LIKE escape character, so
      // a pattern such as my\_table matches a literal underscore instead of any single character.
      string nameLiteral = String(string.IsNullOrEmpty(namePattern) ? "%" : namePattern) + " escape '\\'";

      switch (kind)
      {
        case "tables":
          // Row count sums the partitions of index 0 (heap) or 1 (clustered index) only, so rows
          // held again by nonclustered indexes are not counted twice. Size sums the total pages of
          // every partition at 8192 bytes each, e.g. 12 pages give 98304.
          return "select ( select t.name as [name]\r\n"
                 + "       , " + Description("t.object_id", "0") + " as [documentation]\r\n"
                 + "       , (select sum(pa.rows) from sys.partitions pa where pa.object_id = t.object_id and pa.index_id in (0, 1)) as [rows]\r\n"
                 + "       , (select sum(au.total_pages) * 8192 from sys.partitions pa join sys.allocation_units au on au.container_id = pa.partition_id where pa.object_id = t.object_id) as [sizeBytes]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.tables t\r\n"
                 + "join   sys.schemas sc on sc.schema_id = t.schema_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and t.is_ms_shipped = 0 and t.name like " + nameLiteral + "\r\n"
                 + "order  by t.name";

        case "columns":
          // Covers columns of both tables (U) and views (V). For nvarchar and nchar, max_length is
          // in bytes at two per character, so 100 becomes nvarchar(50), and -1 becomes max. The
          // default is the default constraint's definition or, failing that, the computed column's
          // expression.
          return "select ( select o.name as [table]\r\n"
                 + "       , case o.type when 'V' then 'v' else 'r' end as [relkind]\r\n"
                 + "       , c.name as [name]\r\n"
                 + "       , c.column_id as [number]\r\n"
                 + "       , case when ty.is_user_defined = 1 then ty.name\r\n"
                 + "              when ty.name in ('nvarchar', 'nchar') then ty.name + '(' + case when c.max_length = -1 then 'max' else cast(c.max_length / 2 as varchar(10)) end + ')'\r\n"
                 + "              when ty.name in ('varchar', 'char', 'varbinary', 'binary') then ty.name + '(' + case when c.max_length = -1 then 'max' else cast(c.max_length as varchar(10)) end + ')'\r\n"
                 + "              when ty.name in ('decimal', 'numeric') then ty.name + '(' + cast(c.precision as varchar(3)) + ',' + cast(c.scale as varchar(3)) + ')'\r\n"
                 + "              when ty.name in ('datetime2', 'datetimeoffset', 'time') then ty.name + '(' + cast(c.scale as varchar(3)) + ')'\r\n"
                 + "              else ty.name\r\n"
                 + "         end as [type]\r\n"
                 + "       , cast(case when c.is_nullable = 0 then 1 else 0 end as bit) as [notNull]\r\n"
                 + "       , case when c.is_identity = 1 then 'a' else '' end as [identity]\r\n"
                 + "       , case when c.is_computed = 1 then 's' else '' end as [generated]\r\n"
                 + "       , coalesce(dc.definition, cc.definition) as [default]\r\n"
                 + "       , " + Description("c.object_id", "c.column_id") + " as [documentation]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.columns c\r\n"
                 + "join   sys.objects o on o.object_id = c.object_id\r\n"
                 + "join   sys.schemas sc on sc.schema_id = o.schema_id\r\n"
                 + "join   sys.types ty on ty.user_type_id = c.user_type_id\r\n"
                 + "left\r\n"
                 + "join   sys.default_constraints dc on dc.object_id = c.default_object_id\r\n"
                 + "left\r\n"
                 + "join   sys.computed_columns cc on cc.object_id = c.object_id and cc.column_id = c.column_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and o.type in ('U', 'V') and o.is_ms_shipped = 0 and o.name like " + nameLiteral + "\r\n"
                 + "order  by o.name, c.column_id";

        // Key columns come in key_ordinal order, and key_ordinal > 0 leaves out included columns.
        // Foreign key columns and their referenced columns are both ordered by
        // constraint_column_id, so the two arrays pair up position by position. Referential
        // actions 1, 2 and 3 (cascade, set null, set default) become c, n and d; anything else,
        // such as 0 for no action, becomes a.
        case "constraints":
          // The three sets are united in a derived table that also exposes the table name t and
          // the constraint name n, so the outer query can sort all of them together by table and
          // name while returning only the JSON column j.
          return "select j\r\n"
                 + "from   ( select o.name as t\r\n"
                 + "         , k.name as n\r\n"
                 + "         , ( select o.name as [table]\r\n"
                 + "             , k.name as [name]\r\n"
                 + "             , case k.type when 'PK' then 'p' else 'u' end as [type]\r\n"
                 + "             , " + JsonArray("c.name", "from sys.index_columns ic join sys.columns c on c.object_id = ic.object_id and c.column_id = ic.column_id where ic.object_id = k.parent_object_id and ic.index_id = k.unique_index_id and ic.key_ordinal > 0", "ic.key_ordinal") + " as [columns]\r\n"
                 + "               for json path, without_array_wrapper\r\n"
                 + "           ) as j\r\n"
                 + "         from   sys.key_constraints k\r\n"
                 + "         join   sys.objects o on o.object_id = k.parent_object_id\r\n"
                 + "         join   sys.schemas sc on sc.schema_id = o.schema_id\r\n"
                 + "         where  sc.name = " + schemaLiteral + " and o.type = 'U' and o.is_ms_shipped = 0 and o.name like " + nameLiteral + "\r\n"
                 + "         union all\r\n"
                 + "         select o.name\r\n"
                 + "         , f.name\r\n"
                 + "         , ( select o.name as [table]\r\n"
                 + "             , f.name as [name]\r\n"
                 + "             , 'f' as [type]\r\n"
                 + "             , " + JsonArray("c.name", "from sys.foreign_key_columns fc join sys.columns c on c.object_id = fc.parent_object_id and c.column_id = fc.parent_column_id where fc.constraint_object_id = f.object_id", "fc.constraint_column_id") + " as [columns]\r\n"
                 + "             , r.name as [referencedTable]\r\n"
                 + "             , rs.name as [referencedSchema]\r\n"
                 + "             , " + JsonArray("c.name", "from sys.foreign_key_columns fc join sys.columns c on c.object_id = fc.referenced_object_id and c.column_id = fc.referenced_column_id where fc.constraint_object_id = f.object_id", "fc.constraint_column_id") + " as [referencedColumns]\r\n"
                 + "             , case f.delete_referential_action when 1 then 'c' when 2 then 'n' when 3 then 'd' else 'a' end as [onDelete]\r\n"
                 + "             , case f.update_referential_action when 1 then 'c' when 2 then 'n' when 3 then 'd' else 'a' end as [onUpdate]\r\n"
                 + "               for json path, without_array_wrapper\r\n"
                 + "           )\r\n"
                 + "         from   sys.foreign_keys f\r\n"
                 + "         join   sys.objects o on o.object_id = f.parent_object_id\r\n"
                 + "         join   sys.schemas sc on sc.schema_id = o.schema_id\r\n"
                 + "         join   sys.objects r on r.object_id = f.referenced_object_id\r\n"
                 + "         join   sys.schemas rs on rs.schema_id = r.schema_id\r\n"
                 + "         where  sc.name = " + schemaLiteral + " and o.is_ms_shipped = 0 and o.name like " + nameLiteral + "\r\n"
                 + "         union all\r\n"
                 + "         select o.name\r\n"
                 + "         , k.name\r\n"
                 + "         , ( select o.name as [table]\r\n"
                 + "             , k.name as [name]\r\n"
                 + "             , 'c' as [type]\r\n"
                 + "             , 'CHECK (' + k.definition + ')' + case when k.is_not_trusted = 1 then ' NOT VALID' else '' end as [definition]\r\n"
                 + "               for json path, without_array_wrapper\r\n"
                 + "           )\r\n"
                 + "         from   sys.check_constraints k\r\n"
                 + "         join   sys.objects o on o.object_id = k.parent_object_id\r\n"
                 + "         join   sys.schemas sc on sc.schema_id = o.schema_id\r\n"
                 + "         where  sc.name = " + schemaLiteral + " and o.type = 'U' and o.is_ms_shipped = 0 and o.name like " + nameLiteral + "\r\n"
                 + "       ) x\r\n"
                 + "order  by t, n";

        // Leaves out heaps (type 0), hypothetical indexes and indexes that back a primary key or
        // unique constraint, since the constraints query already reports those. Clustered and
        // nonclustered indexes (types 1 and 2) are reported as btree.
        case "indexes":
          // The columns array lists key columns first in key order, then included columns by
          // index_column_id. keyColumns counts only the keys, so keys (a, b) plus included c give
          // keyColumns 2 and three entries. json_query keeps the nested result as a JSON array
          // rather than an escaped string.
          return "select ( select o.name as [table]\r\n"
                 + "       , i.name as [name]\r\n"
                 + "       , i.is_unique as [unique]\r\n"
                 + "       , case when i.type in (1, 2) then 'btree' else lower(i.type_desc) end as [method]\r\n"
                 + "       , cast(0 as bit) as [expressions]\r\n"
                 + "       , cast(1 as bit) as [defaultOperatorClasses]\r\n"
                 + "       , (select count(*) from sys.index_columns ic where ic.object_id = i.object_id and ic.index_id = i.index_id and ic.key_ordinal > 0) as [keyColumns]\r\n"
                 + "       , json_query((select c.name as [name], ic.is_descending_key as [descending] from sys.index_columns ic join sys.columns c on c.object_id = ic.object_id and c.column_id = ic.column_id where ic.object_id = i.object_id and ic.index_id = i.index_id and (ic.key_ordinal > 0 or ic.is_included_column = 1) order by case when ic.key_ordinal > 0 then 0 else 1 end, ic.key_ordinal, ic.index_column_id for json path)) as [columns]\r\n"
                 + "       , i.filter_definition as [predicate]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.indexes i\r\n"
                 + "join   sys.objects o on o.object_id = i.object_id\r\n"
                 + "join   sys.schemas sc on sc.schema_id = o.schema_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and o.type = 'U' and o.is_ms_shipped = 0 and o.name like " + nameLiteral + "\r\n"
                 + "and    i.type > 0 and i.is_primary_key = 0 and i.is_unique_constraint = 0 and i.is_hypothetical = 0\r\n"
                 + "order  by o.name, i.name";

        case "sequences":
          // A sequence that counts upward and still has the lowest value of its type as its
          // minimum (the bigint, int or smallint minimum, or 0) reports minimum 1. For example, an
          // int sequence with increment 1 and minimum -2147483648 gives 1. A downward sequence at
          // the bigint minimum keeps that value, and any other minimum is reported as it stands.
          // Without caching, or with no cache size, cache is 1.
          return "select ( select q.name as [name]\r\n"
                 + "       , cast(q.start_value as bigint) as [start]\r\n"
                 + "       , cast(q.increment as bigint) as [increment]\r\n"
                 + "       , case when q.is_cached = 1 and q.cache_size is not null then q.cache_size else 1 end as [cache]\r\n"
                 + "       , case when cast(q.increment as bigint) > 0 and cast(q.minimum_value as decimal(38, 0)) in (-9223372036854775808, -2147483648, -32768, 0) then cast(1 as bigint)\r\n"
                 + "              when cast(q.increment as bigint) < 0 and cast(q.minimum_value as decimal(38, 0)) = -9223372036854775808 then cast(-9223372036854775808 as bigint)\r\n"
                 + "              else cast(q.minimum_value as bigint)\r\n"
                 + "         end as [minimum]\r\n"
                 + "       , q.is_cycling as [cycle]\r\n"
                 + "       , type_name(q.user_type_id) as [dataType]\r\n"
                 + "       , " + Description("q.object_id", "0") + " as [documentation]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.sequences q\r\n"
                 + "join   sys.schemas sc on sc.schema_id = q.schema_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and q.name like " + nameLiteral + "\r\n"
                 + "order  by q.name";

        case "views":
          // dependsOn lists, sorted by name, the distinct names of other objects in the same
          // schema that the view references; the view itself and objects in other schemas are left
          // out.
          return "select ( select v.name as [name]\r\n"
                 + "       , 'v' as [kind]\r\n"
                 + "       , " + Description("v.object_id", "0") + " as [documentation]\r\n"
                 + "       , m.definition as [definition]\r\n"
                 + "       , " + JsonArray("x.name", "from (select distinct ro.name from sys.sql_expression_dependencies d join sys.objects ro on ro.object_id = d.referenced_id where d.referencing_id = v.object_id and ro.schema_id = v.schema_id and ro.object_id <> v.object_id) x", "x.name") + " as [dependsOn]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.views v\r\n"
                 + "join   sys.schemas sc on sc.schema_id = v.schema_id\r\n"
                 + "join   sys.sql_modules m on m.object_id = v.object_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and v.is_ms_shipped = 0 and v.name like " + nameLiteral + "\r\n"
                 + "order  by v.name";

        case "routines":
          // Takes procedures (P) and scalar, inline and multi-statement table functions (FN, IF,
          // TF); every type other than P is reported as function.
          return "select ( select r.name as [name]\r\n"
                 + "       , case when r.type = 'P' then 'procedure' else 'function' end as [kind]\r\n"
                 + "       , " + Description("r.object_id", "0") + " as [documentation]\r\n"
                 + "       , m.definition as [definition]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.objects r\r\n"
                 + "join   sys.schemas sc on sc.schema_id = r.schema_id\r\n"
                 + "join   sys.sql_modules m on m.object_id = r.object_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and r.type in ('P', 'FN', 'IF', 'TF') and r.is_ms_shipped = 0 and r.name like " + nameLiteral + "\r\n"
                 + "order  by r.name";

        // Only triggers with parent_class 1, those attached to an object, are taken. Their parent
        // object supplies the table name and the first sort key.
        case "triggers":
          // A DDL trigger is out of scope.
          return "select ( select g.name as [name]\r\n"
                 + "       , o.name as [table]\r\n"
                 + "       , " + Description("g.object_id", "0") + " as [documentation]\r\n"
                 + "       , m.definition as [definition]\r\n"
                 + "         for json path, without_array_wrapper\r\n"
                 + "       )\r\n"
                 + "from   sys.triggers g\r\n"
                 + "join   sys.objects o on o.object_id = g.parent_id\r\n"
                 + "join   sys.schemas sc on sc.schema_id = o.schema_id\r\n"
                 + "join   sys.sql_modules m on m.object_id = g.object_id\r\n"
                 + "where  sc.name = " + schemaLiteral + " and g.parent_class = 1 and g.is_ms_shipped = 0 and g.name like " + nameLiteral + "\r\n"
                 + "order  by o.name, g.name";

        // Unknown kinds fall through to an empty query text instead of an exception.
        default:
          return "";
      }
    }

    /// <summary>
    /// Runs every query kind through the caller's delegate, which must return the JSON text of each
    /// result row; the rows are parsed here and the rest of the export is handed on.
    /// </summary>
    public static DataModelExportResult Export(
      GlobalState owner,
      ExecutionOptions executionOptions,
      System.Func<string, System.Collections.Generic.IEnumerable<string>> query,
      string schema,
      string namePattern,
      string productName,
      bool statistics,
      System.DateTime measuredAtUtc)
    {
      // Sections are keyed by kind with ordinal, case-sensitive comparison.
      System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Text.Json.Nodes.JsonObject>> sections = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Text.Json.Nodes.JsonObject>>(System.StringComparer.Ordinal);

      // The list of kinds is the one the PostgreSQL export defines, so both platforms fill the
      // same section names.
      foreach (string kind in DataModelPostgreSqlExport.QueryKinds)
      {
        System.Collections.Generic.List<System.Text.Json.Nodes.JsonObject> rows = new System.Collections.Generic.List<System.Text.Json.Nodes.JsonObject>();
        // GetQuery is called again for each kind with the same schema and pattern.
        foreach (string jsonText in query(GetQuery(kind, schema, namePattern)))
        {
          // Each text is parsed on its own; the last argument tells the parser which kind's query
          // the row came from.
          rows.Add(DataModelReader.Parse(owner, executionOptions, jsonText, "a row of the catalogue query of " + kind));
        }

        // Assignment by index means a repeated kind replaces its earlier rows instead of throwing.
        sections[kind] = rows;
      }

      // The shared export receives the SQL Server dialect, which carries this class's type
      // mapping, default classification, text preparation and view parsing.
      return DataModelPostgreSqlExport.Export(sections, schema, productName, statistics, measuredAtUtc, dialect);
    }

    /// <summary>
    /// The native SQL Server data type mapped to the data model's type, with its length, precision and scale.
    /// </summary>
    public static (string Type, int? Length, int? Precision, int? Scale) MapDataType(string nativeType)
    {
      // The text is matched as a name with an optional (length) or (precision,scale) suffix; e.g.
      // decimal(18,2) gives name decimal, a 18 and b 2.
      Match match = nativeTypePattern.Match(nativeType);
      if (!match.Success)
      {
        // Text that does not fit, such as one with a space after the comma, comes back unchanged
        // and without sizes.
        return (nativeType, null, null, null);
      }

      // Case and surrounding spaces are dropped, so NVARCHAR and nvarchar map alike.
      string name = match.Groups["name"].Value.Trim().ToLowerInvariant();
      // max gives no length, so nvarchar(max) maps to varchar2 with a null length.
      int? lengths = match.Groups["a"].Success && match.Groups["a"].Value != "max" ? int.Parse(match.Groups["a"].Value, System.Globalization.CultureInfo.InvariantCulture) : (int?)null;
      int? scales = match.Groups["b"].Success ? int.Parse(match.Groups["b"].Value, System.Globalization.CultureInfo.InvariantCulture) : (int?)null;

      switch (name)
      {
        case "nvarchar":
        case "varchar":
          // The length passes through as written; the columns query has already turned nvarchar
          // bytes into characters.
          return ("varchar2", lengths, null, null);

        case "ntext":
        case "text":
          return ("varchar2", null, null, null);

        case "nchar":
        case "char":
          return ("char", lengths, null, null);

        case "decimal":
        case "numeric":
          // The first number is the precision. Scale defaults to 0 only when a precision is
          // present, so numeric(10) gives precision 10 and scale 0, and a bare decimal gives both
          // null.
          return ("number", null, lengths, lengths != null ? scales ?? 0 : (int?)null);

        // money is 19 with 4, smallmoney 10 with 4.
        case "money":
          return ("number", null, 19, 4);

        case "smallmoney":
          return ("number", null, 10, 4);

        case "smallint":
        case "tinyint":
          return ("int16", null, null, null);

        case "int":
          return ("int32", null, null, null);

        case "bigint":
          return ("int64", null, null, null);

        case "float":
        case "real":
          return ("double", null, null, null);

        case "bit":
          return ("boolean", null, null, null);

        case "uniqueidentifier":
          return ("guid", null, null, null);

        case "date":
          return ("date", null, null, null);

        case "datetime":
        case "datetime2":
        case "smalldatetime":
          return ("datetime", null, null, null);

        case "datetimeoffset":
          return ("datetimeoffset", null, null, null);

        case "image":
        case "binary":
        case "varbinary":
          return ("blob", null, null, null);

        default:
          // Any other name, such as xml or a user-defined type name, keeps its original text
          // without sizes.
          return (nativeType, null, null, null);
      }
    }

    /// <summary>
    /// A column default classified: the sequence of NEXT VALUE FOR (without its own schema), a known function, or otherwise an expression.
    /// </summary>
    public static void ClassifyDefault(System.Text.Json.Nodes.JsonObject column, string expression, string schema)
    {
      // A missing or blank default leaves the column unchanged.
      if (string.IsNullOrWhiteSpace(expression))
      {
        return;
      }

      // SQL Server stores defaults wrapped in parentheses, e.g. ((0)) or (getdate()); these are
      // peeled off before matching.
      string text = StripOuterParentheses(expression.Trim());

      // Order matters: a sequence default is checked first, then a known function text, and only
      // then the generic expression path.
      Match sequence = nextValuePattern.Match(text);
      if (sequence.Success)
      {
        // NEXT VALUE FOR [dbo].[order_seq], for example, gives the parts dbo and order_seq.
        System.Collections.Generic.List<string> parts = SqlNameParts(sequence.Groups["name"].Value.Trim());
        // The schema is dropped only when it equals the exported schema, ignoring case. With
        // schema dbo the example becomes order_seq; with schema sales it stays dbo.order_seq.
        if (parts.Count == 2 && string.Equals(parts[0], schema, System.StringComparison.OrdinalIgnoreCase))
        {
          parts.RemoveAt(0);
        }

        // The parts carry no brackets at this point, since SqlNameParts removes them.
        column["defaultSequence"] = string.Join(".", parts);
        return;
      }

      string function;
      // The lookup normalises the text the same way Mappings normalises its keys, so spelling
      // differences that DataModelSqlText.Normalise removes do not matter.
      if (functionTextNames.TryGetValue(DataModelSqlText.Normalise(text), out function))
      {
        column["defaultFunction"] = function;
        return;
      }

      // Everything else goes to the shared classifier with both the prepared text and the original
      // text.
      DataModelPostgreSqlExport.classifyExpressionDefault(column, Prepare(text), text, Platform);
    }

    /// <summary>
    /// The SQL Server text prepared for comparison: string literals copied as they are, the N prefix removed, and bracketed identifiers
    /// written plain when simple and double-quoted otherwise.
    /// </summary>
    public static string Prepare(string text)
    {
      // Scans once from left to right, handling at each position a string literal, an N prefix, a
      // bracketed identifier or a plain character.
      System.Text.StringBuilder result = new System.Text.StringBuilder(text.Length);

      int position = 0;
      while (position < text.Length)
      {
        char current = text[position];

        if (current == '\'')
        {
          // A quote inside a string is doubled, so copying goes on past doubled quotes.
          int end = position + 1;
          // For 'it''s', the scan steps over the doubled quote and stops on the final quote, so
          // the whole literal is copied.
          while (end < text.Length && (text[end] != '\'' || end + 1 < text.Length && text[end + 1] == '\''))
          {
            end += text[end] == '\'' ? 2 : 1;
          }

          // An unterminated literal leaves end at the text length; clamping it copies the rest of
          // the text and ends the loop.
          end = System.Math.Min(end, text.Length - 1);
          result.Append(text, position, end - position + 1);
          position = end + 1;
        }
        else if ((current == 'N' || current == 'n') && position + 1 < text.Length && text[position + 1] == '\'' && (position == 0 || !IsIdentifierCharacter(text[position - 1])))
        {
          // The national prefix is dropped.
          position++;
        }
        else if (current == '[')
        {
          // The first closing bracket after the opening one ends the identifier.
          int end = text.IndexOf(']', position + 1);

          // An unclosed bracket: the rest is copied as it is.
          if (end < 0)
          {
            result.Append(text, position, text.Length - position);
            break;
          }

          string inner = text.Substring(position + 1, end - position - 1);
          // [Price] becomes Price, while [Order Date] becomes "Order Date", and any double quote
          // inside the name is doubled.
          result.Append(simpleIdentifierPattern.IsMatch(inner) ? inner : "\"" + inner.Replace("\"", "\"\"") + "\"");
          position = end + 1;
        }
        else
        {
          result.Append(current);
          position++;
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Keeps N acting as a prefix only at the start of a token: in abcN'x' the N follows a letter,
    /// so it stays part of the name.
    /// </summary>
    private static bool IsIdentifierCharacter(char character)
    {
      return char.IsLetterOrDigit(character) || character == '_' || character == '@' || character == '#' || character == '$';
    }

    /// <summary>
    /// The query of a view: the body of <c>sys.sql_modules.definition</c> after CREATE VIEW name [( columns )] [WITH option,...] AS.
    /// </summary>
    private static string ViewText(string definition)
    {
      // A definition that does not match is returned whole, so the caller always gets text.
      Match match = viewHeaderPattern.Match(definition);
      return match.Success ? match.Groups["body"].Value : definition;
    }

    private static string StripOuterParentheses(string text)
    {
      // Peels one layer per pass: ((0)) goes to (0) and then to 0. (a)+(b) is left alone because
      // its first parenthesis closes before the end.
      while (text.Length >= 2 && text[0] == '(' && text[text.Length - 1] == ')' && ParenthesisesEncloseAll(text))
      {
        text = text.Substring(1, text.Length - 2).Trim();
      }

      return text;
    }

    /// <summary>
    /// Tracks nesting depth outside string literals and answers whether the opening parenthesis at
    /// the start is the one that closes at the last character.
    /// </summary>
    private static bool ParenthesisesEncloseAll(string text)
    {
      int depth = 0;
      bool insideString = false;

      for (int position = 0; position < text.Length; position++)
      {
        char current = text[position];

        // Each quote flips the string state, so a doubled quote flips it twice and leaves it
        // unchanged.
        if (current == '\'')
        {
          insideString = !insideString;
        }
        else if (!insideString && current == '(')
        {
          depth++;
        }
        else if (!insideString && current == ')')
        {
          depth--;

          // Depth returning to zero before the last character means the outer pair closes early,
          // as in (a)+(b).
          if (depth == 0 && position < text.Length - 1)
          {
            return false;
          }
        }
      }

      // Unbalanced text such as ((a) gives false and is not stripped.
      return depth == 0;
    }

    /// <summary>A qualified SQL name split into its parts, the brackets removed.</summary>
    private static System.Collections.Generic.List<string> SqlNameParts(string name)
    {
      // Dots outside brackets split parts, while dots inside brackets stay, so [a.b].c gives a.b
      // and c.
      System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
      System.Text.StringBuilder current = new System.Text.StringBuilder();
      bool inside = false;

      foreach (char character in name)
      {
        if (character == '[' && !inside)
        {
          inside = true;
        }
        else if (character == ']' && inside)
        {
          inside = false;
        }
        else if (character == '.' && !inside)
        {
          result.Add(current.ToString());
          current.Clear();
        }
        else
        {
          current.Append(character);
        }
      }

      // The last part is added after the loop, so a name with no dot gives a one-element list.
      result.Add(current.ToString());
      return result;
    }

    /// <summary>
    /// Builds an N-prefixed Unicode literal for embedding in the catalogue queries.
    /// </summary>
    private static string String(string text)
    {
      return "N'" + text.Replace("'", "''") + "'";
    }

    /// <summary>
    /// The MS_Description extended property of an object or of one of its columns.
    /// </summary>
    private static string Description(string majorId, string minorId)
    {
      // Class 1 covers objects and their columns: minor id 0 selects the object itself, and a
      // column id selects that column. The cast turns the value into text for JSON.
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "cast((select ep.value from sys.extended_properties ep where ep.class = 1 and ep.major_id = {0} and ep.minor_id = {1} and ep.name = 'MS_Description') as nvarchar(max))", majorId, minorId);
    }

    /// <summary>
    /// <c>json_query('[' + (select string_agg('"' + string_escape(expression, 'json') + '"', ',') within group (order by ordering) from ...) + ']')</c>:
    /// the textual values in order.
    /// </summary>
    internal static string JsonArray(string expression, string from, string ordering)
    {
      // Each value is JSON-escaped and quoted, joined by commas in the given order and wrapped in
      // brackets, so names a and b give ["a","b"]. json_query marks the result as JSON, so FOR
      // JSON nests it as an array. With no rows, string_agg yields null and the whole
      // concatenation is null.
      return "json_query('[' + (select string_agg('\"' + string_escape(" + expression + ", 'json') + '\"', ',') within group (order by " + ordering + ") " + from + ") + ']')";
    }

    /// <summary>
    /// Builds the lookup from normalised default text to the model's function name that
    /// ClassifyDefault uses.
    /// </summary>
    private static Dictionary<string, string> Mappings()
    {
      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.Ordinal);

      // Each shared function name with a SQL Server spelling is keyed by that spelling's
      // normalised text; names without one are skipped.
      foreach (string name in DataModelProjection.DefaultFunctionNames)
      {
        string text = DataModelProjection.GetDefaultFunctionText(name, Platform);
        if (text != null)
        {
          // Assignment by index lets a later name with the same normalised text replace an earlier
          // one.
          result[DataModelSqlText.Normalise(text)] = name;
        }
      }

      // SQL Server's own spellings of the current time.
      result[DataModelSqlText.Normalise("getdate()")] = "current_timestamp";
      result[DataModelSqlText.Normalise("current_timestamp")] = "current_timestamp";
      // These are set after the loop, so they win over any entry the loop made for the same text.
      result[DataModelSqlText.Normalise("getutcdate()")] = "current_timestamp_utc";

      return result;
    }

    /// <summary>
    /// The lazy name stops before an optional parenthesised size. a is digits or max, b is digits,
    /// and no spaces are allowed inside.
    /// </summary>
    private static readonly Regex nativeTypePattern = new Regex(
      @"^(?<name>[a-z0-9_ ]+?)(?:\((?<a>[0-9]+|max)(?:,(?<b>[0-9]+))?\))?$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// Singleline lets the sequence name run across line breaks, and everything after FOR is taken
    /// as the name.
    /// </summary>
    private static readonly Regex nextValuePattern = new Regex(
      @"^next\s+value\s+for\s+(?<name>.+)$",
      RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>
    /// Skips leading whitespace and line or block comments, then accepts CREATE or CREATE OR ALTER
    /// VIEW, a one- or two-part name (plain or bracketed), an optional column list and WITH
    /// options, and captures everything after AS as the body.
    /// </summary>
    private static readonly Regex viewHeaderPattern = new Regex(
      @"^(?:\s|--[^\n]*\n|/\*.*?\*/)*create\s+(?:or\s+alter\s+)?view\s+(?:\[[^\]]+\]|[\w@#$]+)(?:\s*\.\s*(?:\[[^\]]+\]|[\w@#$]+))?\s*(?:\([^)]*\)\s*)?(?:with\s+[\w\s,]+?\s+)?as\s+(?<body>.*)$",
      RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

    /// <summary>
    /// Prepare writes names that match without quotes.
    /// </summary>
    private static readonly Regex simpleIdentifierPattern = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$", RegexOptions.CultureInvariant);

    /// <summary>
    /// Built once, when the class is first used; static fields initialise in textual order.
    /// </summary>
    private static readonly Dictionary<string, string> functionTextNames = Mappings();

    /// <summary>
    /// Primary key names that start with PK__, the prefix SQL Server uses for names it generates,
    /// count as default names. IndexStepText always returns null.
    /// </summary>
    private static readonly DataModelExportDialect dialect = new DataModelExportDialect(Platform,
      MapDataType,
      ClassifyDefault,
      Prepare)
    {
      IsDefaultPrimaryKeyName = (schema, name) => name.StartsWith("PK__", StringComparison.Ordinal),
      ViewText = ViewText,
      IndexStepText = text => null
    };
  }
}
