/*
 * Holds three fixed lists of lowercase PostgreSQL words: keywords, function names and data type
 * names. Each list is built once, when the class is first used, and every read of a property
 * returns that same sequence.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// Words of the SQL dialect of PostgreSQL beyond those of ANSI SQL: keywords, functions and data types.
/// </summary>
internal static class SqlDialectCatalog
{
  /// <summary>
  /// Exposed as IEnumerable, so callers can enumerate the words but cannot add or remove any
  /// through this property.
  /// </summary>
  public static IEnumerable<string> Keywords { get; } =
  [
    "analyze", "ilike", "limit", "offset", "returning", "lateral", "vacuum", "notify", "listen", "unlisten", "copy",
    "concurrently", "freeze", "isnull", "notnull", "similar", "verbose", "tablesample", "materialized", "do", "language",
  ];

  /// <summary>
  /// Holds bare names only, without parentheses or argument lists.
  /// </summary>
  public static IEnumerable<string> Functions { get; } =
  [
    "string_agg", "array_agg", "array_length", "unnest", "generate_series", "to_char", "to_date", "to_timestamp",
    "to_number", "date_trunc", "date_part", "age", "now", "clock_timestamp", "regexp_replace", "regexp_matches",
    "split_part", "initcap", "jsonb_build_object", "json_build_object", "jsonb_agg", "json_agg", "coalesce", "nullif",
    "greatest", "least", "current_database", "current_schema", "pg_size_pretty", "md5", "gen_random_uuid",
  ];

  /// <summary>
  /// Holds short alias names such as int4 and float8 beside the serial types.
  /// </summary>
  public static IEnumerable<string> DataTypes { get; } =
  [
    "bigserial", "serial", "smallserial", "bytea", "text", "citext", "json", "jsonb", "uuid", "inet", "cidr", "macaddr",
    "money", "interval", "timestamptz", "timetz", "tsvector", "tsquery", "xml", "point", "box", "int2", "int4", "int8",
    "float4", "float8", "bool", "varbit", "oid", "regclass",
  ];
}
