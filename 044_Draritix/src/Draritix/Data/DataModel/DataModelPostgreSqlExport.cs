using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// Builds the catalogue queries that the export runs against a PostgreSQL database, and turns their rows
/// into a data model.
/// </summary>
public static class DataModelPostgreSqlExport {
   private const string platform= "postgresql";

   /// <summary>
   /// Which catalogue a JSON object is built from, in the order the rows are read: tables, their columns,
   /// constraints and indexes, the sequences, the views, and the code objects.
   /// </summary>
   public static readonly IReadOnlyList<string> QueryKinds= new[]
                                                               { "tables",    "columns", "constraints", "indexes",   "sequences"
                                                               , "views", "routines", "triggers"
                                                               };

   /// <summary>
   /// The query that reads one catalogue, as one JSON object per row.
   /// </summary>
   /// <param name="kind">One of <see cref="QueryKinds"/>.</param>
   /// <param name="schema">The schema the export runs over.</param>
   /// <param name="namePattern">An SQL pattern (`%` over any series) from the command; an empty one means any name.</param>
   /// <returns>The query text, or an empty one for a kind the module does not hold.</returns>
   public static string GetQuery(string kind,
                                 string schema,
                                 string namePattern)
   {
      // Both values are placed in the query text as literals, not as parameters.
      string schema_literal= Literal(schema);
      // An empty or null pattern becomes '%', which matches every name.
      string pattern_literal= Literal(string.IsNullOrEmpty(namePattern) ? "%" : namePattern);

      switch (kind)
      {
         case "tables":
            return
               $"select json_build_object\r\n" +
               $"       ( 'name', c.relname\r\n" +
               $"       , 'documentation', obj_description(c.oid, 'pg_class')\r\n" +
               $"       , 'partitioning', case when pt.partrelid is not null then json_build_object\r\n" +
               $"                           ( 'method', case pt.partstrat when 'r' then 'range' when 'l' then 'list' when 'h' then 'hash' end\r\n" +
               $"                           , 'columns', (select json_agg(a.attname order by k.ord) from unnest(pt.partattrs::int2[]) with ordinality k(attnum, ord) left join pg_attribute a on a.attrelid = c.oid and a.attnum = k.attnum)\r\n" +
               $"                           , 'expressions', pt.partexprs is not null\r\n" +
               $"                           ) end\r\n" +
               $"       , 'partitions', (select count(*) from pg_inherits i where i.inhparent = c.oid)\r\n" +
               // The estimates of the server: a partitioned parent holds no rows of its own, so the total
               // of its complete hierarchy is counted; empty when the server has not analysed a table yet.
               $"       , 'rows', case when c.relkind = 'p' then (select sum(greatest(t.reltuples, 0))::bigint from pg_partition_tree(c.oid) x join pg_class t on t.oid = x.relid where t.relkind = 'r' having bool_or(t.reltuples >= 0)) when c.reltuples >= 0 then c.reltuples::bigint end\r\n" +
               $"       , 'sizeBytes', case when c.relkind = 'p' then (select sum(pg_total_relation_size(x.relid))::bigint from pg_partition_tree(c.oid) x) else pg_total_relation_size(c.oid) end\r\n" +
               $"       )::text\r\n" +
               $"from   pg_class c\r\n" +
               $"join   pg_namespace n on n.oid = c.relnamespace\r\n" +
               $"left\r\njoin   pg_partitioned_table pt on pt.partrelid = c.oid\r\n" +
               $"where  n.nspname = {schema_literal} and c.relkind in ('r', 'p') and not c.relispartition and c.relname like {pattern_literal}\r\n" +
               $"order  by c.relname";

         case "columns":
            return
               $"select json_build_object\r\n" +
               $"       ( 'table', c.relname\r\n" +
               $"       , 'relkind', c.relkind\r\n" +
               $"       , 'name', a.attname\r\n" +
               $"       , 'number', a.attnum\r\n" +
               $"       , 'type', format_type(a.atttypid, a.atttypmod)\r\n" +
               $"       , 'notNull', a.attnotnull\r\n" +
               $"       , 'identity', a.attidentity\r\n" +
               $"       , 'generated', a.attgenerated\r\n" +
               $"       , 'default', replace(pg_get_expr(d.adbin, d.adrelid, true), quote_ident(n.nspname) || '.', '')\r\n" +
               $"       , 'documentation', col_description(c.oid, a.attnum)\r\n" +
               $"       )::text\r\n" +
               $"from   pg_attribute a\r\n" +
               $"join   pg_class c on c.oid = a.attrelid\r\n" +
               $"join   pg_namespace n on n.oid = c.relnamespace\r\n" +
               $"left\r\njoin   pg_attrdef d on d.adrelid = a.attrelid and d.adnum = a.attnum\r\n" +
               $"where  n.nspname = {schema_literal} and c.relkind in ('r', 'p', 'v') and not c.relispartition and c.relname like {pattern_literal} and a.attnum > 0 and not a.attisdropped\r\n" +
               $"order  by c.relname, a.attnum";

         case "constraints":
            return
               $"select json_build_object\r\n" +
               $"       ( 'table', c.relname\r\n" +
               $"       , 'name', o.conname\r\n" +
               $"       , 'type', o.contype\r\n" +
               $"       , 'columns', (select json_agg(a.attname order by k.ord) from unnest(o.conkey) with ordinality k(attnum, ord) join pg_attribute a on a.attrelid = o.conrelid and a.attnum = k.attnum)\r\n" +
               $"       , 'referencedTable', r.relname\r\n" +
               $"       , 'referencedSchema', rn.nspname\r\n" +
               $"       , 'referencedColumns', (select json_agg(a.attname order by k.ord) from unnest(o.confkey) with ordinality k(attnum, ord) join pg_attribute a on a.attrelid = o.confrelid and a.attnum = k.attnum)\r\n" +
               $"       , 'onDelete', o.confdeltype\r\n" +
               $"       , 'onUpdate', o.confupdtype\r\n" +
               $"       , 'definition', replace(pg_get_constraintdef(o.oid, true), quote_ident(n.nspname) || '.', '')\r\n" +
               $"       )::text\r\n" +
               $"from   pg_constraint o\r\n" +
               $"join   pg_class c on c.oid = o.conrelid\r\n" +
               $"join   pg_namespace n on n.oid = c.relnamespace\r\n" +
               $"left\r\njoin   pg_class r on r.oid = o.confrelid\r\n" +
               $"left\r\njoin   pg_namespace rn on rn.oid = r.relnamespace\r\n" +
               // A constraint a partitioned parent keeps in place for its partitions is read from the parent alone.
               $"where  n.nspname = {schema_literal} and c.relkind in ('r', 'p') and not c.relispartition and c.relname like {pattern_literal} and o.contype in ('p', 'u', 'f', 'c', 'x') and o.conparentid = 0\r\n" +
               $"order  by c.relname, o.conname";

         case "indexes":
            return
               $"select json_build_object\r\n" +
               $"       ( 'table', c.relname\r\n" +
               $"       , 'name', ic.relname\r\n" +
               $"       , 'unique', i.indisunique\r\n" +
               $"       , 'method', am.amname\r\n" +
               $"       , 'expressions', i.indexprs is not null\r\n" +
               $"       , 'defaultOperatorClasses', (select bool_and(coalesce(oc.opcdefault, true)) from unnest(i.indclass::oid[]) k(opc) left join pg_opclass oc on oc.oid = k.opc)\r\n" +
               $"       , 'keyColumns', i.indnkeyatts\r\n" +
               $"       , 'columns', (select json_agg(json_build_object('name', a.attname, 'descending', (i.indoption[k.ord - 1] & 1) = 1) order by k.ord) from unnest(i.indkey::int2[]) with ordinality k(attnum, ord) left join pg_attribute a on a.attrelid = i.indrelid and a.attnum = k.attnum)\r\n" +
               $"       , 'predicate', replace(pg_get_expr(i.indpred, i.indrelid, true), quote_ident(n.nspname) || '.', '')\r\n" +
               $"       , 'definition', replace(pg_get_indexdef(i.indexrelid), quote_ident(n.nspname) || '.', '')\r\n" +
               $"       )::text\r\n" +
               $"from   pg_index i\r\n" +
               $"join   pg_class c on c.oid = i.indrelid\r\n" +
               $"join   pg_class ic on ic.oid = i.indexrelid\r\n" +
               $"join   pg_am am on am.oid = ic.relam\r\n" +
               $"join   pg_namespace n on n.oid = c.relnamespace\r\n" +
               $"where  n.nspname = {schema_literal} and c.relkind in ('r', 'p') and not c.relispartition and c.relname like {pattern_literal}\r\n" +
               // An index a constraint holds, and the generated index of a partition.
               $"and    not exists (select 1 from pg_constraint o where o.conindid = i.indexrelid and o.conrelid = i.indrelid and o.contype in ('p', 'u', 'x'))\r\n" +
               $"and    not exists (select 1 from pg_inherits h where h.inhrelid = i.indexrelid)\r\n" +
               $"order  by c.relname, ic.relname";

         case "sequences":
            return
               $"select json_build_object\r\n" +
               $"       ( 'name', s.sequencename\r\n" +
               $"       , 'start', s.start_value\r\n" +
               $"       , 'increment', s.increment_by\r\n" +
               $"       , 'cache', s.cache_size\r\n" +
               $"       , 'minimum', s.min_value\r\n" +
               $"       , 'maximum', s.max_value\r\n" +
               $"       , 'cycle', s.cycle\r\n" +
               $"       , 'dataType', s.data_type::text\r\n" +
               $"       , 'documentation', obj_description(c.oid, 'pg_class')\r\n" +
               $"       )::text\r\n" +
               $"from   pg_sequences s\r\n" +
               $"join   pg_namespace n on n.nspname = s.schemaname\r\n" +
               $"join   pg_class c on c.relnamespace = n.oid and c.relname = s.sequencename\r\n" +
               $"where  s.schemaname = {schema_literal} and s.sequencename like {pattern_literal}\r\n" +
               // A sequence made for an identity column is a facet of that column.
               $"and    not exists (select 1 from pg_depend d where d.classid = 'pg_class'::regclass and d.objid = c.oid and d.deptype = 'i')\r\n" +
               $"order  by s.sequencename";

         case "views":
            return
               $"select json_build_object\r\n" +
               $"       ( 'name', c.relname\r\n" +
               $"       , 'kind', c.relkind\r\n" +
               $"       , 'documentation', obj_description(c.oid, 'pg_class')\r\n" +
               $"       , 'definition', replace(pg_get_viewdef(c.oid, true), quote_ident(n.nspname) || '.', '')\r\n" +
               // What the view uses: tables, views and functions of the same schema, by name.
               $"       , 'dependsOn', (select json_agg(distinct coalesce(dc.relname, dp.proname)) from pg_rewrite rw join pg_depend d on d.classid = 'pg_rewrite'::regclass and d.objid = rw.oid left join pg_class dc on d.refclassid = 'pg_class'::regclass and dc.oid = d.refobjid and dc.oid <> c.oid and dc.relnamespace = n.oid left join pg_proc dp on d.refclassid = 'pg_proc'::regclass and dp.oid = d.refobjid and dp.pronamespace = n.oid where rw.ev_class = c.oid and coalesce(dc.relname, dp.proname) is not null)\r\n" +
               $"       )::text\r\n" +
               $"from   pg_class c\r\n" +
               $"join   pg_namespace n on n.oid = c.relnamespace\r\n" +
               $"where  n.nspname = {schema_literal} and c.relkind in ('v', 'm') and c.relname like {pattern_literal}\r\n" +
               $"order  by c.relname";

         case "routines":
            return
               $"select json_build_object\r\n" +
               $"       ( 'name', p.proname\r\n" +
               $"       , 'kind', case p.prokind when 'p' then 'procedure' else 'function' end\r\n" +
               $"       , 'documentation', obj_description(p.oid, 'pg_proc')\r\n" +
               $"       , 'definition', replace(pg_get_functiondef(p.oid), quote_ident(n.nspname) || '.', '')\r\n" +
               $"       )::text\r\n" +
               $"from   pg_proc p\r\n" +
               $"join   pg_namespace n on n.oid = p.pronamespace\r\n" +
               $"where  n.nspname = {schema_literal} and p.prokind in ('f', 'p') and p.proname like {pattern_literal}\r\n" +
               // An extension's own code.
               $"and    not exists (select 1 from pg_depend d where d.classid = 'pg_proc'::regclass and d.objid = p.oid and d.deptype = 'e')\r\n" +
               // A function can be overloaded, so the order is by name and then by object id.
               $"order  by p.proname, p.oid";

         case "triggers":
            return
               $"select json_build_object\r\n" +
               $"       ( 'name', t.tgname\r\n" +
               $"       , 'table', c.relname\r\n" +
               $"       , 'function', p.proname\r\n" +
               $"       , 'functionSchema', pn.nspname\r\n" +
               $"       , 'documentation', obj_description(t.oid, 'pg_trigger')\r\n" +
               $"       , 'definition', replace(pg_get_triggerdef(t.oid, true), quote_ident(n.nspname) || '.', '')\r\n" +
               $"       )::text\r\n" +
               $"from   pg_trigger t\r\n" +
               $"join   pg_class c on c.oid = t.tgrelid\r\n" +
               $"join   pg_namespace n on n.oid = c.relnamespace\r\n" +
               $"join   pg_proc p on p.oid = t.tgfoid\r\n" +
               $"join   pg_namespace pn on pn.oid = p.pronamespace\r\n" +
               // Internal triggers and triggers inherited from a partitioned parent are left out.
               $"where  n.nspname = {schema_literal} and not t.tgisinternal and t.tgparentid = 0 and t.tgname like {pattern_literal}\r\n" +
               $"order  by c.relname, t.tgname";

         // An unknown kind gives an empty query text, and the caller runs that text as it is.
         default:
            return "";
      } // switch (kind)
   }

   /// <summary>
   /// Makes the data model of a PostgreSQL database from the rows that the catalogue queries produced.
   /// </summary>
   /// <param name="owner">The owner of the connection.</param>
   /// <param name="executionOptions">The execution options used to parse the rows.</param>
   /// <param name="query">Runs a catalogue query made by <see cref="GetQuery"/> and returns one JSON text per row.</param>
   /// <param name="schema">The schema the export runs over.</param>
   /// <param name="namePattern">An SQL pattern the object names must match; an empty one means any name.</param>
   /// <param name="productName">The name the model gives the database.</param>
   /// <param name="statistics">Whether to export the estimated numbers of rows and the sizes of the tables.</param>
   /// <param name="measuredAtUtc">When the catalogues were read (UTC).</param>
   /// <returns>The model, and notes on what was left out.</returns>
   public static DataModelExportResult Export(GlobalState owner,
                                              ExecutionOptions executionOptions,
                                              Func<string, IEnumerable<string>> query,
                                              string schema,
                                              string namePattern,
                                              string productName,
                                              bool statistics,
                                              DateTime measuredAtUtc)
   {
      // Kinds are looked up with ordinal comparison, matching the fixed names in QueryKinds.
      Dictionary<string, List<JsonObject>> rows= new Dictionary<string, List<JsonObject>>(StringComparer.Ordinal);

      foreach (string kind in QueryKinds)
      {
         List<JsonObject> list= new List<JsonObject>();

         // Every kind in QueryKinds has to be present in rows, because the second Export indexes
         // each one directly.
         foreach (string row in query(GetQuery(kind, schema, namePattern)))
         {
            list.Add(DataModelReader.Parse(owner, executionOptions, row, $"a row of the catalogue query of {kind}"));
         }

         rows[kind]= list;
      }

      // The PostgreSQL dialect is used for mapping types, for defaults, and for turning indexes
      // into steps.
      return Export(rows, schema, productName, statistics, measuredAtUtc, DataModelPostgreSqlExport.postgreSqlDialect);
   }

   /// <summary>
   /// The data type of the model a native data type maps to, and the length, precision and scale of
   /// the parameterised ones. A data type without a portable equivalent keeps its native name.
   /// </summary>
   public static (string type, int? maximumLength, int? precision, int? scale) MapDataType(string nativeType)
   {
      Match match= DataModelPostgreSqlExport.nativeTypePattern.Match(nativeType);

      if (!match.Success)
      {
         // A type the pattern cannot read is kept with no length, precision or scale.
         return (nativeType, null, null, null);
      }

      string name= match.Groups["name"].Value.Trim();
      int? first= match.Groups["a"].Success ? int.Parse(match.Groups["a"].Value, CultureInfo.InvariantCulture) : (int?) null;
      int? second= match.Groups["b"].Success ? int.Parse(match.Groups["b"].Value, CultureInfo.InvariantCulture) : (int?) null;
      string rest= match.Groups["rest"].Value;

      // The name is joined with the time zone words but not with the modifiers. So "character
      // varying(20)" switches as "character varying", with 20 in first.
      switch (name + rest)
      {
         case "character varying":
         case "varchar":
            return ("varchar2", first, null, null);
         case "text":
            return ("varchar2", null, null, null);
         case "character":
         case "bpchar":
            return ("char", first, null, null);
         case "numeric":
            // The scale is only given when a precision is. numeric(10) gives precision 10 and
            // scale 0, numeric(10,2) gives 10 and 2, and a bare numeric gives neither.
            return ("number", null, first, first.HasValue ? second ?? 0 : (int?) null);
         case "smallint":
            return ("int16", null, null, null);
         case "integer":
            return ("int32", null, null, null);
         case "bigint":
            return ("int64", null, null, null);
         case "double precision":
            return ("double", null, null, null);
         case "boolean":
            return ("boolean", null, null, null);
         case "uuid":
            return ("guid", null, null, null);
         case "date":
            return ("date", null, null, null);
         case "timestamp":
         case "timestamp without time zone":
            return ("datetime", null, null, null);
         case "timestamp with time zone":
            return ("datetimeoffset", null, null, null);
         case "bytea":
            return ("blob", null, null, null);
         default:
            return (nativeType, null, null, null);
      } // switch (name + rest)
   }

   /// <summary>
   /// Classifies the default text a column holds: a sequence, held by name, a known function, or a value
   /// or expression.
   /// </summary>
   public static void ClassifyDefault(JsonObject column,
                                      string expression,
                                      string schema)
   {
      if (string.IsNullOrWhiteSpace(expression))
      {
         return;
      }

      string text= expression.Trim();

      // A default against a sequence is that sequence, held by its name without the schema of the connection.
      Match sequence= DataModelPostgreSqlExport.sequenceDefaultPattern.Match(text);

      if (sequence.Success)
      {
         // The name is an SQL literal inside nextval, so doubled apostrophes are turned back into
         // one.
         string name= sequence.Groups["name"].Value.Replace("''", "'");

         // Only a prefix that matches the schema exactly is removed. For example, with schema
         // "app", "app.seq_order" becomes "seq_order", while a quoted or other schema stays and
         // only the outer quotes are trimmed.
         if (name.StartsWith(schema + ".", StringComparison.Ordinal))
         {
            name= name.Substring(schema.Length + 1);
         }

         // Trim removes quotes only at the two ends, so a name that keeps a schema prefix keeps
         // any quotes inside it.
         column["defaultSequence"]= name.Trim('"');
         return;
      }

      // A well-known default such as the current time or the current user is kept as a name, not as its text.
      if (DataModelPostgreSqlExport.knownDefaultFunctions.TryGetValue(DataModelSqlText.Normalise(text), out string function))
      {
         column["defaultFunction"]= function;
         return;
      }

      DataModelPostgreSqlExport.classifyExpressionDefault(column, text, text, DataModelPostgreSqlExport.platform);
   }

   /// <summary>
   /// Lets the model hold a column default as a portable value where possible, and otherwise as an expression.
   /// </summary>
   internal static void classifyExpressionDefault(JsonObject column,
                                                  string sexp,
                                                  string text,
                                                  string platform)
   {
      string type= DataModelWriter.ReadString(column["dataType"]);

      if (DataModelSqlText.TryGetLiteral(sexp, out object constant))
      {
         if (constant is bool boolean && type == "boolean")
         {
            column["default"]= boolean;
            return;
         }

         if (constant is decimal number)
         {
            // A 0 or 1 default is read as a boolean only for other platforms, which spell booleans
            // as numbers. On PostgreSQL it stays a number, or an expression.
            if (type == "boolean" && platform != DataModelPostgreSqlExport.platform && (number == decimal.Zero || number == decimal.One))
            {
               // Not a PostgreSQL literal: the numeric spellings of a boolean.
               column["default"]= number == decimal.One;
               return;
            }

            if (DataModelPostgreSqlExport.isArithmeticType(type))
            {
               column["default"]= DataModelPostgreSqlExport.normalise(number);
               return;
            }
         }

         // A literal held as a quoted string, such as '12.5', still becomes a number when the
         // column is numeric. Float style accepts an exponent, and the invariant culture fixes the
         // decimal point.
         if (constant is string numeric && DataModelPostgreSqlExport.isArithmeticType(type)
             && decimal.TryParse(numeric, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal parsed))
         {
            column["default"]= DataModelPostgreSqlExport.normalise(parsed);
            return;
         }

         // A non-empty text default is kept as a value only for columns that are neither numeric
         // nor boolean. Other cases fall through to an expression.
         if (constant is string text_value && text_value.Length > 0
             && !DataModelPostgreSqlExport.isArithmeticType(type) && type != "boolean")
         {
            column["default"]= text_value;
            return;
         }

         // An empty string literal is held as an expression for this platform, not as an empty
         // default value.
         if (constant.Equals(string.Empty))
         {
            column["defaultExpression"]= DataModelPostgreSqlExport.expression(platform, text);
            return;
         }
      }

      // An expression with a portable form is held for all platforms; otherwise the engine's own text is
      // held for this platform alone.
      string portable= DataModelSqlText.ToPortable(sexp, null);

      // "all" marks a text that every platform can use. If no portable form exists, the native
      // text is held for this platform alone.
      column["defaultExpression"]= DataModelPostgreSqlExport.expression(portable != null ? "all" : platform, portable ?? text);
   }

   /// <summary>
   /// The value without trailing zeros in its scale.
   /// </summary>
   private static decimal normalise(decimal value)
   {
      // Dividing by one written with 28 decimal places drops the trailing zeros of the scale
      // without changing the value. For example, 1.50m becomes 1.5m and 10.000m becomes 10m, so
      // the same default always reads the same in the model.
      return value / 1.0000000000000000000000000000m;
   }

   private static readonly Regex sequenceDefaultPattern=
      new Regex(@"^nextval\('(?<name>(?:[^']|'')+)'(?:::regclass)?\)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

   /// <summary>
   /// The modifiers sit between the name and the time zone words. For example, "timestamp(3) with
   /// time zone" gives the name "timestamp", a = 3 and rest " with time zone", which switch on as
   /// "timestamp with time zone". An array type such as "integer[]" does not match and keeps its
   /// native name.
   /// </summary>
   private static readonly Regex nativeTypePattern=
      new Regex(@"^(?<name>[a-z ]+?)(?:\((?<a>[0-9]+)(?:,(?<b>[0-9]+))?\))?(?<rest>(?: without time zone| with time zone)?)$", RegexOptions.CultureInvariant);

   private static readonly Regex indexCreatePattern=
      new Regex(@"^CREATE (?<unique>UNIQUE )?INDEX (?<rest>.*)$", RegexOptions.Singleline | RegexOptions.CultureInvariant);

   private static readonly Dictionary<string, string> knownDefaultFunctions= DataModelPostgreSqlExport.buildKnownDefaults();

   private static readonly DataModelExportDialect postgreSqlDialect=
      new DataModelExportDialect(DataModelPostgreSqlExport.platform, MapDataType, ClassifyDefault, text => text)
      { IndexStepText= definition =>
        {
           // The index statement the engine reports, made safe to run again.
           Match match= DataModelPostgreSqlExport.indexCreatePattern.Match(definition);

           if (!match.Success)
           {
              return definition;
           }

           // Only the leading keywords are rewritten. For example, "CREATE UNIQUE INDEX ix ON t
           // USING gin (c)" becomes "create unique index if not exists ix ON t USING gin (c)". A
           // text that does not match is returned unchanged.
           return "create " + (match.Groups["unique"].Success ? "unique " : "") + "index if not exists " + match.Groups["rest"].Value;
        }
      };

   /// <summary>
   /// Turns the rows of the catalogue queries into the model.
   /// </summary>
   internal static DataModelExportResult Export(Dictionary<string, List<JsonObject>> rows,
                                                string schema,
                                                string productName,
                                                bool statistics,
                                                DateTime measuredAtUtc,
                                                DataModelExportDialect dialect)
   {
      List<string> notes= new List<string>();

      JsonObject database=
         new JsonObject
         { ["name"]     = productName
         , ["platforms"]= new JsonArray(dialect.Platform)
         };

      Dictionary<string, JsonObject> tables= new Dictionary<string, JsonObject>(StringComparer.Ordinal);
      // The column names of each table: checks and index predicates are resolved against them.
      Dictionary<string, HashSet<string>> columnNames= new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);
      Dictionary<string, List<JsonObject>> columnRows= new Dictionary<string, List<JsonObject>>(StringComparer.Ordinal);
      JsonArray tableArray= new JsonArray();

      // Tables are read first. Columns, constraints and indexes look up their table here and skip
      // any row whose table is not known.
      foreach (JsonObject row in rows["tables"])
      {
         string tableName= DataModelWriter.ReadString(row["name"]);

         JsonObject table= new JsonObject {["name"]= tableName};
         DataModelPostgreSqlExport.copyIfPresent(row, table, "documentation");

         // A table partitioned on plain columns keeps its partitioning; partitions themselves are not exported.
         JsonObject partitioning= row["partitioning"] as JsonObject;

         if (partitioning != null)
         {
            bool overExpression= partitioning["expressions"]?.GetValue<bool>() ?? false;
            int named= DataModelPostgreSqlExport.names(partitioning["columns"]).Count();

            // An expression in the partition key has attribute number 0, so the left join gives it
            // a null name, and names drops nulls. A key of (a, lower(b)) gives two entries but one
            // name, so a count that differs means an expression even when the expressions flag is
            // false.
            if (overExpression || named != (partitioning["columns"] as JsonArray)?.Count)
            {
               notes.Add($"The table '{tableName}' is partitioned on an expression, which the format does not hold; its partitioning is left out.");
            }
            else
            {
               table["partitioning"]=
                  new JsonObject
                  { ["method"] = DataModelWriter.ReadString(partitioning["method"])
                  , ["columns"]= DataModelPostgreSqlExport.namesArray(DataModelPostgreSqlExport.names(partitioning["columns"]))
                  };
            }

            long partitions= row["partitions"]?.GetValue<long>() ?? 0;

            if (partitions > 0)
            {
               notes.Add($"The {partitions} partitions of the table '{tableName}' are made by code (M-10) and are not exported as tables.");
            }
         }

         if (statistics)
         {
            JsonObject measurement= new JsonObject();

            // A table the server has not analysed has null rows. That reads as a JSON null, not a
            // JsonValue, so rows is left out while sizeBytes is kept.
            if (row["rows"] is JsonValue rowCount)
            {
               measurement["rows"]= rowCount.GetValue<long>();
            }

            if (row["sizeBytes"] is JsonValue size)
            {
               measurement["sizeBytes"]= size.GetValue<long>();
            }

            // The measurement time is written as UTC with a Z, with no fraction of a second.
            measurement["measuredAt"]= measuredAtUtc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
            table["statistics"]= measurement;
         }

         tables[tableName]= table;
         // Every exported table gets a name set here, even one without columns. So the lookups for
         // checks and index predicates always find a set.
         columnNames[tableName]= new HashSet<string>(StringComparer.Ordinal);
         tableArray.Add(table);
      }

      foreach (IGrouping<string, JsonObject> group in rows["columns"].GroupBy(y => DataModelWriter.ReadString(y["table"])))
      {
         // Columns are sorted by attribute number, so positions follow the table order even if the
         // rows come in another order. Dropped columns are already left out, so the positions run
         // without gaps.
         List<JsonObject> columns= group.OrderBy(y => y["number"].GetValue<int>()).ToList();

         // Columns of a relation that is not an exported table are kept for the views.
         if (!tables.TryGetValue(group.Key, out JsonObject table))
         {
            // The query also returns the columns of views. They are kept by relation name for the
            // view loop below.
            columnRows[group.Key]= columns;
            continue;
         }

         JsonArray array= new JsonArray();

         for (int i= 0; i < columns.Count; i++)
         {
            JsonObject row= columns[i];
            string name= DataModelWriter.ReadString(row["name"]);
            string native= DataModelWriter.ReadString(row["type"]);

            (string type, int? maximumLength, int? precision, int? scale)= dialect.MapDataType(native);

            JsonObject column=
               new JsonObject
               { ["name"]    = name
               , ["position"]= DataModelPostgreSqlExport.position(i)
               , ["dataType"]= type
               };

            // A type that is not one of the format's data types is still written, and the note
            // records it.
            if (!DataModelFormat.DataTypes.Contains(type))
            {
               notes.Add($"The column '{group.Key}.{name}' has the type '{native}', which has no data type of UniversalSQL; the model names it as it is and the import refuses it.");
            }

            if (maximumLength.HasValue)
            {
               column["maxLength"]= maximumLength;
            }

            if (precision.HasValue)
            {
               column["precision"]= precision;
               column["scale"]= scale;
            }

            // A column is only marked when it is NOT NULL. Nullable is the format's default and is
            // left out.
            if (row["notNull"]?.GetValue<bool>() ?? false)
            {
               column["nullable"]= false;
            }

            string identity= DataModelWriter.ReadString(row["identity"]);
            string generated= DataModelWriter.ReadString(row["generated"]);

            // "a" is GENERATED ALWAYS and "d" is BY DEFAULT. An identity column gets no default,
            // because its sequence is part of the identity.
            if (identity == "a" || identity == "d")
            {
               column["identity"]= identity == "a" ? "always" : "by_default";
            }
            else if (!string.IsNullOrEmpty(generated))
            {
               notes.Add($"The column '{group.Key}.{name}' is generated from '{DataModelWriter.ReadString(row["default"])}', which the format does not hold; it is exported as a plain column.");
            }
            else
            {
               dialect.ClassifyDefault(column, DataModelWriter.ReadString(row["default"]), schema);
            }

            DataModelPostgreSqlExport.copyIfPresent(row, column, "documentation");

            array.Add(column);
            columnNames[group.Key].Add(name);
         }

         table["columns"]= array;
      }

      // Primary and unique keys, foreign keys and checks.
      foreach (JsonObject row in rows["constraints"])
      {
         string tableName= DataModelWriter.ReadString(row["table"]);

         if (!tables.TryGetValue(tableName, out JsonObject table))
         {
            continue; // the table is not within the export's selection
         }

         string name= DataModelWriter.ReadString(row["name"]);
         List<string> columns= DataModelPostgreSqlExport.names(row["columns"]).ToList();
         string kind= DataModelWriter.ReadString(row["type"]);

         switch (kind)
         {
            case "p":
               // The name of a primary key is only kept when it differs from the default name.
               JsonObject key= new JsonObject();

               if (!dialect.IsDefaultPrimaryKeyName(tableName, name))
               {
                  key["name"]= name;
               }

               key["columns"]= DataModelPostgreSqlExport.namesArray(columns);

               table["primaryKey"]= key;
               break;

            case "u":
               DataModelPostgreSqlExport.ensureArray(table, "uniqueKeys")
                                        .Add(new JsonObject {["name"]= name, ["columns"]= DataModelPostgreSqlExport.namesArray(columns)});

               break;

            case "f":
               List<string> referencedColumns= DataModelPostgreSqlExport.names(row["referencedColumns"]).ToList();
               JsonArray referenceColumns= DataModelPostgreSqlExport.namesArray(columns);

               // Referencing and referenced columns pair by position. If one list is shorter, the
               // extra columns of the other get no referenced column.
               for (int i= 0; i < referenceColumns.Count && i < referencedColumns.Count; i++)
               {
                  referenceColumns[i]["referencedColumn"]= referencedColumns[i];
               }

               JsonObject foreignKey=
                  new JsonObject
                  { ["name"]           = name
                  , ["columns"]        = referenceColumns
                  , ["referencedTable"]= DataModelWriter.ReadString(row["referencedTable"])
                  };

               // A referenced table in another schema is still written under its bare name. The
               // note records the schema that is lost.
               if (DataModelWriter.ReadString(row["referencedSchema"]) != schema)
               {
                  notes.Add($"The foreign key '{name}' refers to the schema '{DataModelWriter.ReadString(row["referencedSchema"])}', which the model does not name.");
               }

               // No action is the default and is left out; set default has no name in the format.
               foreach ((string attribute, string value) in new[] {("onDelete", DataModelWriter.ReadString(row["onDelete"]) ?? ""), ("onUpdate", DataModelWriter.ReadString(row["onUpdate"]) ?? "")})
               {
                  string action= DataModelPostgreSqlExport.referentialAction(value);

                  // An empty action means "d" (set default) or an unknown code. It is reported and
                  // left out, so the format's default of no action applies.
                  if (action == "")
                  {
                     notes.Add($"The foreign key '{name}' has {attribute} 'set default', which the format does not hold; it is exported as no_action.");
                  }
                  else if (action != "no_action")
                  {
                     foreignKey[attribute]= action;
                  }
               }

               DataModelPostgreSqlExport.ensureArray(table, "foreignKeys").Add(foreignKey);
               break;

            case "c":
               string definition= DataModelPostgreSqlExport.removeExtraPredicates(DataModelWriter.ReadString(row["definition"]) ?? "", out bool invalid);

               if (invalid)
               {
                  notes.Add($"The check '{name}' is not validated; the model holds it as a check that is.");
               }

               DataModelPostgreSqlExport.ensureArray(table, "checks")
                  .Add(new JsonObject
                       {["name"]= name, ["condition"]= DataModelPostgreSqlExport.condition(definition, columnNames[tableName], dialect)});

               break;

            case "x":
               notes.Add($"The exclusion constraint '{name}' of the table '{tableName}' is not in the format; make it by a change set.");
               break;
         } // switch (kind)
      }

      // The indexes that do not belong to a constraint; those the format cannot express become change steps.
      JsonArray changeSteps= new JsonArray();

      foreach (JsonObject row in rows["indexes"])
      {
         string tableName= DataModelWriter.ReadString(row["table"]);

         if (!tables.TryGetValue(tableName, out JsonObject table))
         {
            continue;
         }

         string name= DataModelWriter.ReadString(row["name"]);
         // Only a btree index on plain columns with default operator classes maps onto the format.
         // Any other index becomes a change step.
         bool simple= DataModelWriter.ReadString(row["method"]) == "btree"
                      && !(row["expressions"]?.GetValue<bool>() ?? false)
                      && (row["defaultOperatorClasses"]?.GetValue<bool>() ?? true);

         if (!simple)
         {
            // An expression, a method or an operator class the format holds no form for: the index is
            // made by a step with the engine's own statement.
            string step= dialect.IndexStepText(DataModelWriter.ReadString(row["definition"]) ?? "");

            // An index text that gives no step is reported and left out of the model.
            if (string.IsNullOrEmpty(step))
            {
               notes.Add($"The index '{name}' of the table '{tableName}' is of the kind '{DataModelWriter.ReadString(row["method"])}', which the format does not hold; make it by a change set.");
               continue;
            }

            // Step positions count only the steps made so far: 0010, 0020 and so on.
            changeSteps.Add
               (new JsonObject
                { ["position"]= DataModelPostgreSqlExport.position(changeSteps.Count)
                , ["action"]  = "sql"
                , ["definition"]= DataModelPostgreSqlExport.expression(dialect.Platform, step)
                , ["creates"]=
                     new JsonArray
                     (new JsonObject
                      {["objectKind"]= "index", ["name"]= name, ["table"]= tableName})
                });

            continue;
         }

         JsonArray indexColumns= row["columns"] as JsonArray ?? new JsonArray();
         // Index columns at or beyond the key column count are INCLUDE columns. For example, with
         // 3 columns and 2 key columns, the third goes to include. Without a count, every column
         // is a key.
         int keyColumns= row["keyColumns"]?.GetValue<int>() ?? indexColumns.Count;

         JsonArray keys= new JsonArray();
         List<string> included= new List<string>();

         for (int i= 0; i < indexColumns.Count; i++)
         {
            string column= DataModelWriter.ReadString(indexColumns[i]["name"]);

            if (i < keyColumns)
            {
               JsonObject keyColumn=
                  new JsonObject
                  { ["name"]    = column
                  , ["position"]= DataModelPostgreSqlExport.position(i)
                  };

               if (indexColumns[i]["descending"]?.GetValue<bool>() ?? false)
               {
                  keyColumn["descending"]= true;
               }

               keys.Add(keyColumn);
            }
            else
            {
               included.Add(column);
            }
         }

         JsonObject index=
            new JsonObject
            { ["name"]   = name
            , ["unique"] = row["unique"]?.GetValue<bool>() ?? false
            , ["columns"]= keys
            };

         if (included.Count > 0)
         {
            index["include"]= DataModelPostgreSqlExport.namesArray(included);
         }

         // A partial index keeps its predicate, resolved against the table's columns as a check
         // is.
         string predicate= DataModelWriter.ReadString(row["predicate"]);

         if (!string.IsNullOrEmpty(predicate))
         {
            index["where"]= DataModelPostgreSqlExport.condition(predicate, columnNames[tableName], dialect);
         }

         DataModelPostgreSqlExport.ensureArray(table, "indexes").Add(index);
      }

      // The sequences alone.
      JsonArray sequences= new JsonArray();

      foreach (JsonObject row in rows["sequences"])
      {
         string name= DataModelWriter.ReadString(row["name"]);

         JsonObject sequence= new JsonObject {["name"]= name};

         // Values missing from the row are taken as 1, the format's default, and 1 is never
         // written out.
         long start= row["start"]?.GetValue<long>() ?? 1;
         long increment= row["increment"]?.GetValue<long>() ?? 1;
         long cache= row["cache"]?.GetValue<long>() ?? 1;

         if (start != 1)
         {
            sequence["start"]= start;
         }

         if (increment != 1)
         {
            sequence["increment"]= increment;
         }

         if (cache != 1)
         {
            sequence["cache"]= cache;
         }

         // The minimum counts as the default when it is 1 for an ascending sequence and the lowest
         // long for a descending one. Any other minimum is reported in the note below. A missing
         // minimum reads as 1.
         bool minimum= (row["minimum"]?.GetValue<long>() ?? 1L) == (increment > 0 ? 1L : long.MinValue);

         if ((row["cycle"]?.GetValue<bool>() ?? false)
             || !minimum
             || DataModelWriter.ReadString(row["dataType"]) != dialect.DefaultSequenceDataType)
         {
            notes.Add($"The sequence '{name}' has a minimum, maximum, cycle or data type of its own, which the format does not hold.");
         }

         DataModelPostgreSqlExport.copyIfPresent(row, sequence, "documentation");

         sequences.Add(sequence);
      }

      // The views alone.
      JsonArray views= new JsonArray();

      foreach (JsonObject row in rows["views"])
      {
         string name= DataModelWriter.ReadString(row["name"]);

         // A materialized view is reported and skipped, so its columns are dropped as well.
         if (DataModelWriter.ReadString(row["kind"]) == "m")
         {
            notes.Add($"The materialized view '{name}' is not in the format; make it by a change set.");
            continue;
         }

         JsonObject view= new JsonObject {["name"]= name};
         DataModelPostgreSqlExport.copyIfPresent(row, view, "documentation");

         // Every output column of the view, in its position.
         if (columnRows.TryGetValue(name, out List<JsonObject> viewColumns))
         {
            JsonArray viewColumnArray= new JsonArray();

            for (int i= 0; i < viewColumns.Count; i++)
            {
               JsonObject viewColumn=
                  new JsonObject
                  { ["name"]    = DataModelWriter.ReadString(viewColumns[i]["name"])
                  , ["position"]= DataModelPostgreSqlExport.position(i)
                  };

               DataModelPostgreSqlExport.copyIfPresent(viewColumns[i], viewColumn, "documentation");
               viewColumnArray.Add(viewColumn);
            }

            view["columns"]= viewColumnArray;
         }

         // Dependencies are sorted in ordinal order, so the output does not depend on the order
         // the server aggregates them in.
         List<string> dependsOn= DataModelPostgreSqlExport.names(row["dependsOn"]).OrderBy(x => x, StringComparer.Ordinal).ToList();

         if (dependsOn.Count > 0)
         {
            view["dependsOn"]= new JsonArray(dependsOn.Select<string, JsonNode>(x => JsonValue.Create(x)).ToArray());
         }

         // The engine's own text, held for this platform alone.
         view["definition"]= DataModelPostgreSqlExport.expression(dialect.Platform, DataModelPostgreSqlExport.stripped(dialect.ViewText(DataModelWriter.ReadString(row["definition"]) ?? "")));

         views.Add(view);
      }

      // The code objects: functions and procedures, and triggers.
      JsonArray code= new JsonArray();

      // The model holds one code object per name.
      HashSet<string> codeNames= new HashSet<string>(StringComparer.Ordinal);

      foreach (JsonObject row in rows["routines"])
      {
         string name= DataModelWriter.ReadString(row["name"]);

         // Routines and triggers share one set of names, and routines are read first. So a trigger
         // with a routine's name is dropped, and so is every later overload of a function, which
         // the query orders by object id.
         if (!codeNames.Add(name))
         {
            notes.Add($"The function '{name}' is overloaded; the model holds one object per name, so only the first is exported.");
            continue;
         }

         JsonObject routine=
            new JsonObject
            { ["name"]      = name
            , ["kind"]      = DataModelWriter.ReadString(row["kind"])
            };

         DataModelPostgreSqlExport.copyIfPresent(row, routine, "documentation");

         routine["definition"]= DataModelPostgreSqlExport.expression(dialect.Platform, DataModelPostgreSqlExport.stripped(DataModelWriter.ReadString(row["definition"])));

         code.Add(routine);
      }

      foreach (JsonObject row in rows["triggers"])
      {
         string name= DataModelWriter.ReadString(row["name"]);

         if (!codeNames.Add(name))
         {
            notes.Add($"The trigger '{name}' has the name of another code object; only the first is exported.");
            continue;
         }

         JsonObject trigger=
            new JsonObject
            { ["name"]      = name
            , ["kind"]      = "trigger"
            , ["table"]     = DataModelWriter.ReadString(row["table"])
            };

         // Only a trigger function in the exported schema is given as a dependency. Functions in
         // other schemas are named only in the definition.
         if (DataModelWriter.ReadString(row["functionSchema"]) == schema)
         {
            // The trigger function within the export's own schema.
            trigger["dependsOn"]= new JsonArray(DataModelWriter.ReadString(row["function"]));
         }

         DataModelPostgreSqlExport.copyIfPresent(row, trigger, "documentation");
         trigger["definition"]= DataModelPostgreSqlExport.expression(dialect.Platform, DataModelPostgreSqlExport.stripped(DataModelWriter.ReadString(row["definition"])));

         code.Add(trigger);
      }

      // Keys are added to the database object in this order: sequences, tables, views, code,
      // change sets. Empty lists other than tables are left out.
      if (sequences.Count > 0)
      {
         database["sequences"]= sequences;
      }

      database["tables"]= tableArray;

      if (views.Count > 0)
      {
         database["views"]= views;
      }

      if (code.Count > 0)
      {
         database["code"]= code;
      }

      if (changeSteps.Count > 0)
      {
         database["changeSets"]=
            new JsonArray
            (new JsonObject
             { ["code"]        = measuredAtUtc.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "-EXPORT-01"
             , ["author"]      = "dbms_data_model.export_model"
             , ["date"]        = measuredAtUtc.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
             , ["description"] = "The indexes the format does not express, with an expression, a method or an operator class (F-3), as the export found them."
             , ["phase"]       = "every_run"
             , ["steps"]       = changeSteps
             });
      }

      JsonObject file=
         new JsonObject
         { ["comment"]      = "Draritix data model in JSON format."
         , ["format"]       = "draritix-data-model"
         , ["formatVersion"]= "1"
         , ["products"]     = new JsonArray(database)
         };

      return new DataModelExportResult(file, notes);
   }

   /// <summary>
   /// The array a key holds within an object, made when it does not exist yet.
   /// </summary>
   private static JsonArray ensureArray(JsonObject owner,
                                        string name)
   {
      // An existing array is returned as it is, so constraints and indexes of the same table add
      // to one list.
      if (!(owner[name] is JsonArray array))
      {
         array= new JsonArray();
         owner[name]= array;
      }

      return array;
   }

   /// <summary>
   /// Copies a text property from the source into the destination, where the source holds a non-empty one.
   /// </summary>
   private static void copyIfPresent(JsonObject source,
                                     JsonObject destination,
                                     string name)
   {
      string value= DataModelWriter.ReadString(source[name]);

      // Null and empty texts are not copied, so the destination never holds an empty
      // documentation.
      if (!string.IsNullOrEmpty(value))
      {
         destination[name]= value;
      }
   }

   /// <summary>
   /// The text an SQL definition holds, without the closing semicolon the engine gives it.
   /// </summary>
   private static string stripped(string text)
   {
      string result= (text ?? "").Trim();

      // Only one closing semicolon is removed, together with the spaces before it.
      if (result.EndsWith(";", StringComparison.Ordinal))
      {
         result= result.Substring(0, result.Length - 1).TrimEnd();
      }

      return result;
   }

   /// <summary>
   /// The condition of a check constraint, without NOT VALID, NO INHERIT and the surrounding CHECK ( ).
   /// </summary>
   private static string removeExtraPredicates(string definition,
                                               out bool notValid)
   {
      string text= definition.Trim();

      // The code removes NOT VALID first and NO INHERIT after it, so it expects NOT VALID to be
      // the last words of the text. For example, "CHECK ((a > 0)) NO INHERIT NOT VALID" becomes
      // "(a > 0)", with notValid set.
      notValid= text.EndsWith(" NOT VALID", StringComparison.Ordinal);

      if (notValid)
      {
         text= text.Substring(0, text.Length - " NOT VALID".Length).TrimEnd();
      }

      if (text.EndsWith(" NO INHERIT", StringComparison.Ordinal))
      {
         text= text.Substring(0, text.Length - " NO INHERIT".Length).TrimEnd();
      }

      if (text.StartsWith("CHECK (", StringComparison.Ordinal) && text.EndsWith(")", StringComparison.Ordinal))
      {
         // Only the outer "CHECK (" and its closing bracket are cut. "CHECK ((a > 0))" becomes "(a
         // > 0)", and the inner brackets the engine writes are kept.
         text= text.Substring("CHECK (".Length, text.Length - "CHECK (".Length - 1);
      }

      return text;
   }

   /// <summary>
   /// A condition as the model holds it, for the PostgreSQL dialect.
   /// </summary>
   public static JsonArray ToCondition(string text,
                                       ICollection<string> columns)
   {
      // The names given decide which identifiers the portable form can resolve as columns.
      return DataModelPostgreSqlExport.condition(text, columns, DataModelPostgreSqlExport.postgreSqlDialect);
   }

   /// <summary>
   /// The condition of a constraint or an index: portable for all platforms where possible, and otherwise
   /// the engine's own text for its platform alone.
   /// </summary>
   private static JsonArray condition(string text,
                                      ICollection<string> columns,
                                      DataModelExportDialect dialect)
   {
      string portable= DataModelSqlText.ToPortable(dialect.Prepare(text), columns);

      // The text of the condition is portable when all its columns resolve against the given
      // names. Otherwise the original text is held for the dialect's platform.
      return DataModelPostgreSqlExport.expression(portable != null ? "all" : dialect.Platform, portable ?? text);
   }

   /// <summary>
   /// A text held for one platform, in the form the model holds expressions in.
   /// </summary>
   internal static JsonArray expression(string platform,
                                        string text)
   {
      JsonNode faces= new JsonObject {["platform"]= platform, ["text"]= text};

      return new JsonArray(faces);
   }

   /// <summary>
   /// An SQL string literal, sealed in apostrophes with the apostrophes of the text doubled.
   /// </summary>
   private static string Literal(string s)
   {
      // For example, O'Brien becomes 'O''Brien'. The schema and pattern reach the query text only
      // through this.
      return "'" + s.Replace("'", "''") + "'";
   }

   /// <summary>
   /// The position of an object among its fellows, in steps of ten.
   /// </summary>
   internal static string position(int zeroBased)
   {
      // The position is one-based, times ten, and padded to four digits. For example, 0 gives
      // "0010" and 2 gives "0030". A value from 999 up gives five or more digits.
      return ((zeroBased + 1) * 10).ToString("0000", CultureInfo.InvariantCulture);
   }

   /// <summary>
   /// An array of objects holding the names with their positions, in their order.
   /// </summary>
   private static JsonArray namesArray(IEnumerable<string> names)
   {
      JsonArray array= new JsonArray();
      int n= 0;

      foreach (string name in names)
      {
         array.Add(new JsonObject {["name"]= name, ["position"]= DataModelPostgreSqlExport.position(n++)});
      }

      return array;
   }

   /// <summary>
   /// The names in a JSON array, in their order.
   /// </summary>
   private static IEnumerable<string> names(JsonNode node)
   {
      if (!(node is JsonArray array))
      {
         return Enumerable.Empty<string>();
      }

      // Null or non-text items are skipped, so the result can be shorter than the array.
      return from JsonNode item in array
             let value= DataModelWriter.ReadString(item)
             where value != null
             select value;
   }

   /// <summary>
   /// The names of the known default functions, by the normalised text PostgreSQL holds them as.
   /// </summary>
   private static Dictionary<string, string> buildKnownDefaults()
   {
      Dictionary<string, string> result= new Dictionary<string, string>(StringComparer.Ordinal);

      foreach (string name in DataModelProjection.DefaultFunctionNames)
      {
         string expression= DataModelProjection.GetDefaultFunctionText(name, DataModelPostgreSqlExport.platform);

         // A function that has no PostgreSQL text is not listed.
         if (expression != null)
         {
            // A later name with the same normalised text replaces an earlier one.
            result[DataModelSqlText.Normalise(expression)]= name;
         }
      }

      // Other PostgreSQL spellings of the current time and the current user.
      result[DataModelSqlText.Normalise("CURRENT_TIMESTAMP")]= "current_timestamp";
      // Each spelling is normalised in the same way as the looked-up text, so differences in
      // spacing and case do not matter. Entries added here replace any of the same text from the
      // projection.
      result[DataModelSqlText.Normalise("timezone('utc'::text, now())")]= "current_timestamp_utc";
      result[DataModelSqlText.Normalise("CURRENT_USER")]= "current_user";
      result[DataModelSqlText.Normalise("\"current_user\"()")]= "current_user";

      return result;
   }

   /// <summary>
   /// Whether a model data type is numeric.
   /// </summary>
   private static bool isArithmeticType(string type)
   {
      // Only these model types are numeric. A native type kept under its own name never counts as
      // numeric.
      return type == "number" || type == "int16" || type == "int32" || type == "int64" || type == "double";
   }

   /// <summary>
   /// The model's keyword of an engine's code for a referential action, or empty for the one the model
   /// does not hold.
   /// </summary>
   private static string referentialAction(string code)
   {
      // These are the referential action codes of pg_constraint. "d", set default, has no keyword
      // here.
      switch (code)
      {
         case "c": return "cascade";
         case "n": return "set_null";
         case "r": return "restrict";
         case "a": return "no_action";
         default:  return "";
      } // switch (code)
   }
}
