using System.Collections.Generic;

namespace Draritix.Data.Providers.IbmDb2
{
    /// <summary>
    /// The words of the IBM DB2 SQL dialect beyond ANSI SQL, which the provider adds to its SQL vocabulary.
    /// </summary>
    public static class ConverterAnsi2IbmDb2
    {
        /// <summary>
        /// Keywords of DB2 SQL.
        /// </summary>
        public static IEnumerable<string> Keywords { get; } =
        [
            "fetch", "first", "rows", "only", "optimize", "with", "ur", "cs", "rs", "rr", "isolation", "fenced", "sequence",
            "nextval", "prevval", "next", "value", "for", "generated", "always", "identity", "organize", "partitioning",
            "tablespace", "index", "in", "merge", "using", "matched", "label", "comment", "runstats", "reorg", "call",
            "declare", "global", "temporary", "session", "alias", "nickname", "mqt", "refresh", "deferred", "immediate",
        ];

        /// <summary>
        /// Built-in functions of DB2 SQL.
        /// </summary>
        public static IEnumerable<string> Functions { get; } =
        [
            "coalesce", "value", "nullif", "decode", "nvl", "nvl2", "digits", "char", "varchar", "varchar_format", "to_char",
            "to_date", "to_number", "timestamp_format", "days", "julian_day", "dayname", "monthname", "dayofweek", "dayofyear",
            "week", "week_iso", "midnight_seconds", "posstr", "locate", "locate_in_string", "substr", "substring", "strip",
            "trim", "ltrim", "rtrim", "lcase", "ucase", "lower", "upper", "repeat", "replace", "translate", "insert",
            "left", "right", "length", "hex", "rand", "round", "trunc", "truncate", "ceiling", "floor", "mod", "power",
            "sqrt", "listagg", "generate_unique", "identity_val_local", "raise_error", "rid", "rid_bit",
        ];

        /// <summary>
        /// Data types of DB2 SQL.
        /// </summary>
        public static IEnumerable<string> DataTypes { get; } =
        [
            "smallint", "integer", "int", "bigint", "decimal", "dec", "numeric", "decfloat", "real", "double", "float",
            "char", "character", "varchar", "long varchar", "clob", "dbclob", "blob", "graphic", "vargraphic",
            "long vargraphic", "binary", "varbinary", "date", "time", "timestamp", "xml", "boolean", "rowid",
        ];

        /// <summary>
        /// Special registers and constants of DB2 SQL.
        /// </summary>
        public static IEnumerable<string> Constants { get; } =
        [
            "current date", "current time", "current timestamp", "current server", "current schema", "current user",
            "current path", "current timezone", "current degree", "current isolation", "session_user", "system_user",
            "user",
        ];
    }
}
