/*
 * Holds a static catalog of SQL Server data type descriptions, plus lookup tables that link
 * column-metadata type codes and type names to that catalog. The catalog array lists each base
 * type once. It then has a block of identity, sysname and timestamp entries that repeat a base
 * type with some attributes changed. Two dictionaries keyed by ColumnDataType pick catalog entries
 * by array position: one uses the type alone, the other the type together with an int. A third
 * dictionary maps type names to single-byte codes. Every member is static readonly and is filled
 * once, when the type is initialized, in declaration order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib
{
    /// <summary>
    /// readonly stops the fields from being reassigned, but the dictionaries behind them stay
    /// mutable, and every caller shares the same instances.
    /// </summary>
    public static class SqlServerDataTypes
    {
        /// <summary>
        /// Each constant holds the lowercase type name as SQL Server spells it. These strings name
        /// the catalog entries and key ColumnTypeByName. That dictionary uses the default
        /// case-sensitive string comparer, so "INT" or "Int" would not match there.
        /// </summary>
        public const string tinyint = "tinyint";
        public const string smallint = "smallint";
        /// <summary>
        /// int is a C# keyword, so this constant needs a different identifier while its value stays
        /// "int". _decimal, _float and _char use a leading underscore for the same reason.
        /// </summary>
        public const string IntName = "int";
        public const string bigint = "bigint";
        public const string bit = "bit";
        public const string _decimal = "decimal";
        public const string numeric = "numeric";
        public const string money = "money";
        public const string smallmoney = "smallmoney";
        public const string _float = "float";
        public const string real = "real";
        public const string date = "date";
        public const string time = "time";
        public const string datetime2 = "datetime2";
        public const string datetimeoffset = "datetimeoffset";
        public const string datetime = "datetime";
        public const string smalldatetime = "smalldatetime";
        public const string _char = "char";
        public const string varchar = "varchar";
        public const string text = "text";
        public const string nchar = "nchar";
        public const string nvarchar = "nvarchar";
        public const string ntext = "ntext";
        public const string binary = "binary";
        public const string varbinary = "varbinary";
        public const string image = "image";
        /// <summary>
        /// cursor, geography, geometry, hierarchyid, json, vector, rowversion and table have no
        /// entry in the catalog array or in ColumnTypeByName, so neither table resolves these
        /// names.
        /// </summary>
        public const string cursor = "cursor";
        public const string geography = "geography";
        public const string geometry = "geometry";
        public const string hierarchyid = "hierarchyid";
        public const string json = "json";
        public const string vector = "vector";
        public const string rowversion = "rowversion";
        public const string sql_variant = "sql_variant";
        public const string table = "table";
        public const string uniqueidentifier = "uniqueidentifier";
        public const string xml = "xml";

        // Sources: 
        //  https://learn.microsoft.com/en-us/sql/odbc/reference/appendixes/appendix-b-lob-support
        //  https://learn.microsoft.com/en-us/sql/odbc/reference/appendixes/table-lookup-odbc
        //
        private static readonly SqlServerDataType[] AllDataTypes = new SqlServerDataType[]
        {
            new(binary, -2, 8000, @"0x", null, @"length", true, false, 2, null, false, null, binary, null, null, -2, null, null, null, 3),
            new(bit, -7, 1, null, null, null, true, false, 2, null, false, null, bit, 0, 0, -7, null, null, null, 16),
            new(_char, 1, 8000, @"'", @"'", @"length", true, false, 3, null, false, null, _char, null, null, 1, null, null, null, 1),
            new(date, 91, 10, @"'", @"'", null, true, false, 3, null, false, null, date, null, 0, 9, 1, null, null, 0),
            new(smalldatetime, 93, 16, @"'", @"'", null, true, false, 3, null, false, null, smalldatetime, 0, 0, 9, 3, null, null, 22),
            new(datetime2, 93, 27, @"'", @"'", @"scale", true, false, 3, null, false, null, datetime2, 0, 7, 9, 3, null, null, 0),
            new(datetime, 93, 23, @"'", @"'", null, true, false, 3, null, false, null, datetime, 3, 3, 9, 3, null, null, 12),
            new(datetimeoffset, -155, 34, @"'", @"'", @"scale", true, false, 3, null, false, null, datetimeoffset, 0, 7, -155, 0, null, null, 0),
            new(_decimal, 3, 38, null, null, @"precision,scale", true, false, 2, false, false, false, _decimal, 0, 38, 3, null, 10, null, 24),
            new(real, 7, 24, null, null, null, true, false, 2, false, false, false, real, null, null, 7, null, 2, null, 23),
            new(_float, 6, 53, null, null, null, true, false, 2, false, false, false, _float, null, null, 6, null, 2, null, 8),
            new(image, -4, int.MaxValue, @"0x", null, null, true, false, 0, null, false, null, image, null, null, -4, null, null, null, 20),
            new(tinyint, -6, 3, null, null, null, true, false, 2, true, false, false, tinyint, 0, 0, -6, null, 10, null, 5),
            new(smallint, 5, 5, null, null, null, true, false, 2, false, false, false, smallint, 0, 0, 5, null, 10, null, 6),
            new(IntName, 4, 10, null, null, null, true, false, 2, false, false, false, IntName, 0, 0, 4, null, 10, null, 7),
            new(bigint, -5, 19, null, null, null, true, false, 2, false, false, false, bigint, 0, 0, -5, null, 10, null, 0),
            new(smallmoney, 3, 10, @"$", null, null, true, false, 2, false, true, false, smallmoney, 4, 4, 3, null, 10, null, 21),
            new(money, 3, 19, @"$", null, null, true, false, 2, false, true, false, money, 4, 4, 3, null, 10, null, 11),
            new(nchar, -8, 4000, @"N'", @"'", @"length", true, false, 3, null, false, null, nchar, null, null, -8, null, null, null, 0),
            new(ntext, -10, 1073741823, @"N'", @"'", null, true, false, 1, null, false, null, ntext, null, null, -10, null, null, null, 0),
            new(numeric, 2, 38, null, null, @"precision,scale", true, false, 2, false, false, false, numeric, 0, 38, 2, null, 10, null, 10),
            new(nvarchar, -9, 4000, @"N'", @"'", @"max length", true, false, 3, null, false, null, nvarchar, null, null, -9, null, null, null, 0),
            new(sql_variant, -150, 8000, null, null, null, true, false, 2, null, false, null, sql_variant, 0, 0, -150, null, 10, null, 0),
            new(text, -1, int.MaxValue, @"'", @"'", null, true, false, 1, null, false, null, text, null, null, -1, null, null, null, 19),
            new(time, -154, 16, @"'", @"'", @"scale", true, false, 3, null, false, null, time, 0, 7, -154, 0, null, null, 0),
            new(uniqueidentifier, -11, 36, @"'", @"'", null, true, false, 2, null, false, null, uniqueidentifier, null, null, -11, null, null, null, 0),
            new(varbinary, -3, 8000, @"0x", null, @"max length", true, false, 2, null, false, null, varbinary, null, null, -3, null, null, null, 4),
            new(varchar, 12, 8000, @"'", @"'", @"max length", true, false, 3, null, false, null, varchar, null, null, 12, null, null, null, 2),
            new(xml, -152, 0, @"N'", @"'", null, true, true, 0, null, false, null, xml, null, null, -152, null, null, null, 0),

            // Duplicates with differences in some attributes.

            new(@"bigint identity", -5, 19, null, null, null, false, false, 2, false, false, true, @"bigint identity", 0, 0, -5, null, 10, null, 0),
            new(@"decimal() identity", 3, 38, null, null, @"precision", false, false, 2, false, false, true, @"decimal() identity", 0, 0, 3, null, 10, null, 24),
            new(@"int identity", 4, 10, null, null, null, false, false, 2, false, false, true, @"int identity", 0, 0, 4, null, 10, null, 7),
            new(@"numeric() identity", 2, 38, null, null, @"precision", false, false, 2, false, false, true, @"numeric() identity", 0, 0, 2, null, 10, null, 10),
            new(@"smallint identity", 5, 5, null, null, null, false, false, 2, false, false, true, @"smallint identity", 0, 0, 5, null, 10, null, 6),
            new(@"sysname", -9, 128, @"N'", @"'", null, false, false, 3, null, false, null, @"sysname", null, null, -9, null, null, null, 18),
            new(@"timestamp", -2, 8, @"0x", null, null, false, false, 2, null, false, null, @"timestamp", null, null, -2, null, null, null, 80),
            new(@"tinyint identity", -6, 3, null, null, null, false, false, 2, true, false, true, @"tinyint identity", 0, 0, -6, null, 10, null, 5)
        };

        /// <summary>
        /// Values are picked by array position, so the order of AllDataTypes matters here.
        /// Inserting, removing or reordering any of its first 29 entries (indices 0 to 28) silently
        /// remaps these types; for example, index 15 is bigint and index 25 is uniqueidentifier. No
        /// key reaches the identity, sysname or timestamp entries from index 29 on. AllDataTypes
        /// must stay declared above this field, because static initializers run in textual order
        /// and a still-null array would make this one throw.
        /// </summary>
        private static readonly Dictionary<ColumnDataType, SqlServerDataType> DataTypeByColumnType = new Dictionary<ColumnDataType, SqlServerDataType>
        {
            [ColumnDataType.BigBinary] = AllDataTypes[0],
            [ColumnDataType.BigChar] = AllDataTypes[2],
            [ColumnDataType.BigVarBinary] = AllDataTypes[26],
            [ColumnDataType.BigVarChar] = AllDataTypes[27],
            [ColumnDataType.Binary] = AllDataTypes[0],
            [ColumnDataType.Bit] = AllDataTypes[1],
            [ColumnDataType.BitN] = AllDataTypes[1],
            [ColumnDataType.Char] = AllDataTypes[2],
            [ColumnDataType.DateN] = AllDataTypes[3],
            [ColumnDataType.DateTime4] = AllDataTypes[4],
            [ColumnDataType.DateTime] = AllDataTypes[6],
            [ColumnDataType.DateTime2N] = AllDataTypes[5],
            [ColumnDataType.DatetimeOffsetN] = AllDataTypes[7],
            [ColumnDataType.DateTimeN] = AllDataTypes[6],
            [ColumnDataType.Decimal] = AllDataTypes[8],
            [ColumnDataType.Flt4] = AllDataTypes[9],
            [ColumnDataType.Flt8] = AllDataTypes[10],
            [ColumnDataType.Guid] = AllDataTypes[25],
            [ColumnDataType.Image] = AllDataTypes[11],
            [ColumnDataType.Int1] = AllDataTypes[12],
            [ColumnDataType.Int2] = AllDataTypes[13],
            [ColumnDataType.Int4] = AllDataTypes[14],
            [ColumnDataType.Int8] = AllDataTypes[15],
            [ColumnDataType.Money] = AllDataTypes[17],
            [ColumnDataType.Money4] = AllDataTypes[16],
            [ColumnDataType.NChar] = AllDataTypes[18],
            [ColumnDataType.NText] = AllDataTypes[19],
            [ColumnDataType.Numeric] = AllDataTypes[20],
            [ColumnDataType.NVarChar] = AllDataTypes[21],
            [ColumnDataType.SqlVariant] = AllDataTypes[22],
            [ColumnDataType.Text] = AllDataTypes[23],
            [ColumnDataType.TimeN] = AllDataTypes[24],
            [ColumnDataType.VarBinary] = AllDataTypes[26],
            [ColumnDataType.VarChar] = AllDataTypes[27],
            [ColumnDataType.Xml] = AllDataTypes[28],
            [ColumnDataType.DecimalN] = AllDataTypes[8],
            [ColumnDataType.FltN] = AllDataTypes[10],
            [ColumnDataType.IntN] = AllDataTypes[15],
            [ColumnDataType.MoneyN] = AllDataTypes[17],
            [ColumnDataType.NumericN] = AllDataTypes[20]
        };

        /// <summary>
        /// Refines the defaults above for codes whose second key part decides the concrete type.
        /// DataTypeByColumnType alone resolves IntN to bigint, FltN to float, MoneyN to money and
        /// DateTimeN to datetime. Here, (IntN, 2) yields index 13, smallint, and (DateTimeN, 4)
        /// yields index 4, smalldatetime. Value-tuple keys compare element by element, so only the
        /// listed pairs hit; (IntN, 3) has no entry.
        /// </summary>
        private static readonly Dictionary<(ColumnDataType, int), SqlServerDataType> DataTypeByColumnTypeAndLength = new Dictionary<(ColumnDataType, int), SqlServerDataType>
        {
            // BitN
            [(ColumnDataType.BitN, 1)] = AllDataTypes[1],

            // DateTime or smallDatetime
            [(ColumnDataType.DateTimeN, 4)] = AllDataTypes[4],
            [(ColumnDataType.DateTimeN, 8)] = AllDataTypes[6],

            // FltN
            [(ColumnDataType.FltN, 4)] = AllDataTypes[9],
            [(ColumnDataType.FltN, 8)] = AllDataTypes[10],

            // IntN
            [(ColumnDataType.IntN, 1)] = AllDataTypes[12],
            [(ColumnDataType.IntN, 2)] = AllDataTypes[13],
            [(ColumnDataType.IntN, 4)] = AllDataTypes[14],
            [(ColumnDataType.IntN, 8)] = AllDataTypes[15],

            // MoneyN
            [(ColumnDataType.MoneyN, 4)] = AllDataTypes[16],
            [(ColumnDataType.MoneyN, 8)] = AllDataTypes[17]
        };

        /// <summary>
        /// Maps type names to single-byte codes, with several names sharing one code. char,
        /// varchar, nchar, nvarchar and sql_variant all give 0x27, and bigint and numeric both give
        /// 0x6C. date, time, datetime2, datetimeoffset, xml and the identity names have no key, so
        /// a lookup on them misses. The field has no access modifier, so it is private. Because the
        /// initializer uses indexer assignments, a repeated key would silently replace the earlier
        /// value instead of throwing; the same holds for the two dictionaries above.
        /// </summary>
        static readonly Dictionary<string, byte> ColumnTypeByName = new Dictionary<string, byte>()
        {
            [_char] = 0x27,
            [varchar] = 0x27,
            [nchar] = 0x27,
            [nvarchar] = 0x27,
            [sql_variant] = 0x27,
            [text] = 0x23,
            [ntext] = 0x23,
            [image] = 0x22,
            [binary] = 0x25,
            [varbinary] = 0x25,
            [uniqueidentifier] = 0x25,
            [bit] = 0x32,
            [tinyint] = 0x26,
            [smallint] = 0x26,
            [IntName] = 0x26,
            [bigint] = 0x6C,
            [numeric] = 0x6C,
            [_decimal] = 0x6A,
            [money] = 0x6E,
            [smallmoney] = 0x6E,
            [_float] = 0x6D,
            [real] = 0x6D,
            [datetime] = 0x6F,
            [smalldatetime] = 0x6F
        };
    }
}
