/*
 * Defines lowercase database type names as string constants and answers two kinds of question
 * about them. The Is… predicates take a type name and match it against a fixed list to place it in
 * a family: numeric, integer, floating point, date, boolean, binary, text or identifier.
 * GetDatabaseDataType goes the other way: it looks up a .NET Type in a private read-only table to
 * suggest a type name, and turns a failed lookup into a translated ValidationException. Families
 * overlap, so a caller testing several predicates in turn gets whichever family it checks first:
 * bit is numeric and boolean, and bit varying is integer and boolean.
 */
using System;
// ReSharper disable CheckNamespace
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Data types in database systems.
/// </summary>
public static class DatabaseDataType
{
    /// <summary>
    /// The constants are compile-time values that the predicates below use as switch labels, so
    /// each value must stay unique within any one switch. Because C# inlines const values into the
    /// assemblies that use them, changing a value needs those assemblies rebuilt. A leading
    /// underscore lets keyword names such as char, decimal and int be identifiers. Some values
    /// contain spaces, for example "double precision", and matching never trims or collapses them.
    /// </summary>
    public const string sql_variant = "sql_variant";
    public const string varchar2 = "varchar2";
    public const string varchar = "varchar";
    public const string number = "number";
    public const string numeric = "numeric";
    public const string datetime = "datetime";
    public const string datetime2 = "datetime2";
    public const string datetimeoffset = "datetimeoffset";
    public const string date = "date";
    public const string time = "time";
    public const string _char = "char";
    public const string bfile = "bfile";
    public const string binary = "binary";
    public const string clob = "clob";
    public const string blob = "blob";
    public const string raw = "raw";
    public const string xmltype = "xmltype";
    public const string _decimal = "decimal";
    public const string int16 = "int16";
    public const string int32 = "int32";
    public const string int64 = "int64";
    public const string uint16 = "uint16";
    public const string uint32 = "uint32";
    public const string uint64 = "uint64";
    public const string undefined = "undefined";
    public const string guid = "guid";
    public const string _double = "double";
    public const string _float = "float";
    public const string _byte = "byte";
    public const string bit = "bit";
    public const string _bool = "bool";
    public const string _int = "int";
    public const string _long = "long";
    public const string bigint = "bigint";
    public const string bigserial = "bigserial";
    public const string binary_double = "binary_double";
    public const string binary_float = "binary_float";
    public const string bit_varying = "bit varying";
    public const string bytea = "bytea";
    public const string boolean = "boolean";
    public const string char_varying = "char varying";
    public const string character = "character";
    public const string character_varying = "character varying";
    public const string dec = "dec";
    public const string _enum = "enum";
    public const string _set = "set";
    public const string double_precision = "double precision";
    public const string float4 = "float4";
    public const string float8 = "float8";
    public const string image = "image";
    public const string int2 = "int2";
    public const string int4 = "int4";
    public const string int8 = "int8";
    public const string integer = "integer";
    public const string interval = "interval";
    public const string longblob = "longblob";
    public const string longtext = "longtext";
    public const string long_raw = "long raw";
    public const string name = "name";
    public const string mediumblob = "mediumblob";
    public const string mediumint = "mediumint";
    public const string mediumtext = "mediumtext";
    public const string money = "money";
    public const string national_character = "national character";
    public const string national_character_varying = "national character varying";
    public const string nchar = "nchar";
    public const string nclob = "nclob";
    public const string nvarchar = "nvarchar";
    public const string nvarchar2 = "nvarchar2";
    public const string oid = "oid";
    public const string pls_integer = "pls_integer";
    public const string real = "real";
    public const string rowid = "rowid";
    public const string rowversion = "rowversion";
    public const string serial = "serial";
    public const string smalldatetime = "smalldatetime";
    public const string smallint = "smallint";
    public const string smallmoney = "smallmoney";
    public const string smallserial = "smallserial";
    public const string text = "text";
    public const string time_with_time_zone = "time with time zone";
    public const string urowid = "urowid";
    public const string _null = "null";
    public const string bpchar = "bpchar";
    public const string geography = "geography";
    public const string geometry = "geometry";
    public const string hierarchyid = "hierarchyid";
    public const string uniqueidentifier = "uniqueidentifier";
    public const string uuid = "uuid";
    public const string varbinary = "varbinary";
    public const string timestamp = "timestamp";
    public const string timestamp_with_time_zone = "timestamp with time zone";
    public const string timestamp_without_time_zone = "timestamp without time zone";
    public const string timestamptz = "timestamptz";
    public const string timetz = "timetz";
    public const string tinyblob = "tinyblob";
    public const string tinyint = "tinyint";
    public const string tinytext = "tinytext";
    public const string xml = "xml";
    public const string year = "year";
    
    /// <summary>
    /// Unlike the other predicates, this one does not lowercase its argument, so "varchar" returns
    /// true but "VARCHAR" returns false. A null argument falls to the default branch and returns
    /// false, which NotNullWhen(true) passes on to nullable analysis. The list matches
    /// IsTextDataType.
    /// </summary>
    public static bool IsCharacterDataType([NotNullWhen(true)] string databaseDataType)
    {
        switch (databaseDataType)
        {
            case DatabaseDataType._char:
            case DatabaseDataType.clob:
            case DatabaseDataType.name:
            case DatabaseDataType.text:
            case DatabaseDataType.bpchar:
            case DatabaseDataType.char_varying:
            case DatabaseDataType.character:
            case DatabaseDataType.nvarchar2:
            case DatabaseDataType.character_varying:
            case DatabaseDataType.longtext:
            case DatabaseDataType.nvarchar:
            case DatabaseDataType.tinytext:
            case DatabaseDataType.varchar2:
            case DatabaseDataType.mediumtext:
            case DatabaseDataType.national_character:
            case DatabaseDataType.national_character_varying:
            case DatabaseDataType.nchar:
            case DatabaseDataType.nclob:
            case DatabaseDataType.sql_variant:
            case DatabaseDataType.varchar:
            case DatabaseDataType.xmltype:
            case DatabaseDataType.xml:
                return true;
            default:
                return false;
        }
    }
    
    /// <summary>
    /// Determines the database data type which would be a logical match for the given .NET type.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Type to match.</param>
    /// <returns>Identifier as a string.</returns>
    /// <exception cref="DraritixSystemException">When the type is missing.</exception>
    /// <exception cref="ValidationException">When the type is unknown.</exception>
    /// <exception cref="Exception">Other exceptions.</exception>
    public static string GetDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, Type type)
    {
        // Only a KeyNotFoundException is caught here and turned into a ValidationException; other
        // exception types leave the method unchanged. The null check comes before the inner try,
        // so its exception carries no extra type data.
        try
        {
            if (type == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgendid415",
                    "Missing type to determine the database data type for.");
            }
            
            try
            {
                // The lookup matches the exact Type only, with no fallback to base types or
                // interfaces. typeof(object) maps to raw, but typeof(List<int>) or typeof(int[])
                // is not found and ends in the outer catch.
                return TypeMapping[type];
            }
            catch(Exception e)
            {
                // Whatever the lookup throws gets the requested Type and its full name stored in
                // the exception's Data under these two keys, so that information stays with the
                // exception after it leaves this method.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-databasetype-source", type);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-databasetype-source-full-name", type.FullName);
                
                // A bare rethrow keeps the original exception object and its stack trace, so the
                // outer catch still sees a KeyNotFoundException and can translate it.
                throw;
            }
        }
        catch (KeyNotFoundException e)
        {
            // The readable name is used twice: as the argument of the translated message and as
            // the natural key set below.
            var strippedType = type?.GetReadableName();

            ValidationException result;

            // Arrays get their own error code and translation keys. typeof(int[]) ends up here
            // even though int itself is mapped, because the array type has no entry. byte[] never
            // reaches this branch, since it maps to blob.
            if (type?.IsArray == true)
            {
                result = new ValidationException(
                    owner, executionOptions,
                    "itgendid227",
                    TranslationsManual.GetTranslationOfKey(
                            owner, executionOptions,
                            "fenladex_sql_did227_user_message_par1")
                        .FormatSafe(
                            strippedType),
                    TranslationsManual.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_did227_hint"),
                    null,
                    type?.ToString(),
                    e);
            }
            else
            {
                // Every other unmapped type, for example typeof(Uri), gets code itgendid001. In
                // both branches the original KeyNotFoundException goes in as the inner exception,
                // so the Data added above stays reachable.
                result = new ValidationException(
                    owner, executionOptions,
                    "itgendid001",
                    TranslationsManual.GetTranslationOfKey(
                            owner, executionOptions,
                            "fenladex_sql_did001_user_message_par1")
                        .FormatSafe(
                            strippedType),
                    TranslationsManual.GetTranslationOfKey(
                        owner, executionOptions,
                        "fenladex_sql_did001_hint"),
                    null,
                    type?.ToString(),
                    e);
            }
            
            // The readable type name is attached as the exception's natural key before it is
            // thrown.
            ValidationException.SetNaturalKey(
                owner, executionOptions,
                result,
                strippedType);
            
            throw result;
        }
    }

    /// <summary>
    /// Nullable value types need their own entries because typeof(int?) is a different Type from
    /// typeof(int). All integer and floating types map to number, decimal to decimal, bool to bit
    /// and string to varchar2. The collection initializer calls Add, so a duplicate key would throw
    /// during type initialization. The ReadOnlyDictionary wrapper stops the table from being
    /// changed after it is built.
    /// </summary>
    private static readonly IReadOnlyDictionary<Type, string> TypeMapping =
        new ReadOnlyDictionary<Type, string>(
        new Dictionary<Type, string>
        {
            // Binaries
            { typeof(byte[]),            DatabaseDataType.blob},      

            // Integers
            { typeof(byte),              DatabaseDataType.number},

            // When reading, NULL can also be encountered and DBNull.Value could be read.
            { typeof(byte?),             DatabaseDataType.number},

            // Booleans
            { typeof(bool),              DatabaseDataType.bit},
                   
            // Integers
            { typeof(short),             DatabaseDataType.number},
            { typeof(int),               DatabaseDataType.number},
            { typeof(long),              DatabaseDataType.number},
            { typeof(ushort),            DatabaseDataType.number},
            { typeof(uint),              DatabaseDataType.number},
            { typeof(ulong),             DatabaseDataType.number},

            // Floats
            { typeof(float),             DatabaseDataType.number},
            { typeof(double),            DatabaseDataType.number},
            { typeof(decimal),           DatabaseDataType._decimal},

            // When reading, NULL can also be encountered and DBNull.Value could be read.
            { typeof(bool?),             DatabaseDataType.bit},

            // When reading, NULL can also be encountered and DBNull.Value could be read.
            { typeof(short?),            DatabaseDataType.number},
            { typeof(int?),              DatabaseDataType.number},
            { typeof(long?),             DatabaseDataType.number},
            { typeof(ushort?),           DatabaseDataType.number},
            { typeof(uint?),             DatabaseDataType.number},
            { typeof(ulong?),            DatabaseDataType.number},

            // When reading, NULL can also be encountered and DBNull.Value could be read.
            { typeof(float?),            DatabaseDataType.number},
            { typeof(double?),           DatabaseDataType.number},
            { typeof(decimal?),          DatabaseDataType._decimal},

            // Date related
            { typeof(DateTime),          DatabaseDataType.datetime},
            { typeof(DateTime?),         DatabaseDataType.datetime},
            { typeof(DateTimeOffset),    DatabaseDataType.datetimeoffset},
            { typeof(DateTimeOffset?),   DatabaseDataType.datetimeoffset},
            { typeof(TimeSpan),          DatabaseDataType.time},
            { typeof(TimeSpan?),         DatabaseDataType.time},

            // Text
            { typeof(string),            DatabaseDataType.varchar2},
            { typeof(char),              DatabaseDataType._char},
            { typeof(char?),             DatabaseDataType._char},

            { typeof(Guid),              DatabaseDataType.guid},
            { typeof(Guid?),             DatabaseDataType.guid},

            { typeof (System.Object),    DatabaseDataType.raw},

            { typeof (NullDataType),     DatabaseDataType._null}
        });

    /// <summary>
    /// Trace for "BIGINT": it is lowercased to "bigint", misses every label in this list and falls
    /// to the default. There IsIntegerType receives the original "BIGINT", lowercases it itself,
    /// matches bigint and returns true. A null argument returns false before any lowercasing.
    /// </summary>
    public static bool IsNumericType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        // ToLower without arguments uses the current culture. The lowercased copy serves only this
        // switch; the helper calls below get the argument unchanged and lowercase it themselves.
        switch (dataType.ToLower())
        {
            case DatabaseDataType.bit:
            case DatabaseDataType.dec:
            case DatabaseDataType.oid:
            case DatabaseDataType._decimal:
            case DatabaseDataType.numeric:
            case DatabaseDataType.money:
            case DatabaseDataType.number:
            case DatabaseDataType.smallmoney:
                return true;
            
            default:
                // Integer names are checked before floating names. Both paths return true, so the
                // order matters only for cost, not for the result.
                if (DatabaseDataType.IsIntegerType(dataType))
                {
                    return true;
                }

                if (DatabaseDataType.IsFloatType(dataType))
                {
                    return true;
                }

                return false;
        }
    }

    /// <summary>
    /// The match is on the whole name, so a name carrying precision, such as "float(53)", or extra
    /// spacing, such as "double  precision", returns false.
    /// </summary>
    public static bool IsFloatType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType._double:
            case DatabaseDataType.float4:
            case DatabaseDataType.float8:
            case DatabaseDataType._float:
            case DatabaseDataType.binary_double:
            case DatabaseDataType.binary_float:
            case DatabaseDataType.double_precision:
            case DatabaseDataType.real:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Besides database names, this list holds .NET-style names int16, int32 and int64, plus
    /// rowversion and bit varying. uint16, uint32 and uint64 exist as constants but are not listed
    /// here, so they return false.
    /// </summary>
    public static bool IsIntegerType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType._int:
            case DatabaseDataType._long:
            case DatabaseDataType.int2:
            case DatabaseDataType.int4:
            case DatabaseDataType.int8:
            case DatabaseDataType.bigint:
            case DatabaseDataType.serial:
            case DatabaseDataType.bigserial:
            case DatabaseDataType.mediumint:
            case DatabaseDataType.bit_varying:
            case DatabaseDataType.pls_integer:
            case DatabaseDataType.smallserial:
            case DatabaseDataType.int16:
            case DatabaseDataType.int32:
            case DatabaseDataType.int64:
            case DatabaseDataType.integer:
            case DatabaseDataType.tinyint:
            case DatabaseDataType.rowversion:
            case DatabaseDataType.smallint:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Intervals and year are counted as date types, together with names with and without time zone
    /// such as timestamptz and timestamp with time zone.
    /// </summary>
    public static bool IsDateDataType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType.date:
            case DatabaseDataType.time:
            case DatabaseDataType.year:
            case DatabaseDataType.datetime:
            case DatabaseDataType.interval:
            case DatabaseDataType.datetime2:
            case DatabaseDataType.datetimeoffset:
            case DatabaseDataType.timestamp:
            case DatabaseDataType.smalldatetime:
            case DatabaseDataType.time_with_time_zone:
            case DatabaseDataType.timestamp_with_time_zone:
            case DatabaseDataType.timestamp_without_time_zone:
            case DatabaseDataType.timestamptz:
            case DatabaseDataType.timetz:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// bit and bit varying also pass IsNumericType, so a column of either type is both numeric and
    /// boolean by these predicates.
    /// </summary>
    public static bool IsBooleanDataType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType._bool:
            case DatabaseDataType.bit:
            case DatabaseDataType.bit_varying:
            case DatabaseDataType.boolean:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Only the seven listed names count. bytea, raw, long raw and bfile exist as constants but are
    /// not in this list, so they return false here.
    /// </summary>
    public static bool IsBlobDataType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType.blob:
            case DatabaseDataType.image:
            case DatabaseDataType.longblob:
            case DatabaseDataType.tinyblob:
            case DatabaseDataType.mediumblob:
            case DatabaseDataType.varbinary:
            case DatabaseDataType.binary:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Same list as IsCharacterDataType, but the argument is lowercased first, so "NVARCHAR"
    /// returns true here while IsCharacterDataType returns false for it.
    /// </summary>
    public static bool IsTextDataType([NotNullWhen(true)] string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType._char:
            case DatabaseDataType.clob:
            case DatabaseDataType.name:
            case DatabaseDataType.text:
            case DatabaseDataType.bpchar:
            case DatabaseDataType.char_varying:
            case DatabaseDataType.character:
            case DatabaseDataType.nvarchar2:
            case DatabaseDataType.character_varying:
            case DatabaseDataType.longtext:
            case DatabaseDataType.nvarchar:
            case DatabaseDataType.tinytext:
            case DatabaseDataType.varchar2:
            case DatabaseDataType.mediumtext:
            case DatabaseDataType.national_character:
            case DatabaseDataType.national_character_varying:
            case DatabaseDataType.nchar:
            case DatabaseDataType.nclob:
            case DatabaseDataType.sql_variant:
            case DatabaseDataType.varchar:
            case DatabaseDataType.xmltype:
            case DatabaseDataType.xml:
                return true;

            default:
                return false;
        }
    }
    
    /// <summary>
    /// Three spellings of an identifier type are accepted. This parameter lacks the NotNullWhen
    /// attribute the other predicates carry, so a true result tells nullable analysis nothing about
    /// the argument.
    /// </summary>
    public static bool IsGuidDataType(string dataType)
    {
        if (dataType == null)
        {
            return false;
        }

        switch (dataType.ToLower())
        {
            case DatabaseDataType.guid:
            case DatabaseDataType.uniqueidentifier:
            case DatabaseDataType.uuid:
                return true;

            default:
                return false;
        }
    }
    
    /// <summary>
    /// Obtains all constants.
    /// </summary>
    public static string[] All =>
    [
        DatabaseDataType._bool,
        DatabaseDataType._byte,
        DatabaseDataType._char,
        DatabaseDataType._decimal,
        DatabaseDataType._double,
        DatabaseDataType._float,
        DatabaseDataType._int,
        DatabaseDataType._long,
        DatabaseDataType._null,
        DatabaseDataType.binary,
        DatabaseDataType.bfile,
        DatabaseDataType.bigint,
        DatabaseDataType.bigserial,
        DatabaseDataType.binary_double,
        DatabaseDataType.binary_float,
        DatabaseDataType.bit,
        DatabaseDataType.bit_varying,
        DatabaseDataType.blob,
        DatabaseDataType.boolean,
        DatabaseDataType.bpchar,
        DatabaseDataType.bytea,
        DatabaseDataType.char_varying,
        DatabaseDataType.character,
        DatabaseDataType.character_varying,
        DatabaseDataType.clob,
        DatabaseDataType.date,
        DatabaseDataType.datetime,
        DatabaseDataType.datetime2,
        DatabaseDataType.datetimeoffset,
        DatabaseDataType.dec,
        DatabaseDataType.double_precision,
        DatabaseDataType.float4,
        DatabaseDataType.float8,
        DatabaseDataType.guid,
        DatabaseDataType.image,
        DatabaseDataType.int16,
        DatabaseDataType.int2,
        DatabaseDataType.int32,
        DatabaseDataType.int4,
        DatabaseDataType.int64,
        DatabaseDataType.int8,
        DatabaseDataType.integer,
        DatabaseDataType.interval,
        DatabaseDataType.longblob,
        DatabaseDataType.long_raw,
        DatabaseDataType.longtext,
        DatabaseDataType.mediumblob,
        DatabaseDataType.mediumint,
        DatabaseDataType.mediumtext,
        DatabaseDataType.money,
        DatabaseDataType.name,
        DatabaseDataType.national_character,
        DatabaseDataType.national_character_varying,
        DatabaseDataType.nchar,
        DatabaseDataType.number,
        DatabaseDataType.numeric,
        DatabaseDataType.nclob,
        DatabaseDataType.nvarchar,
        DatabaseDataType.nvarchar2,
        DatabaseDataType.oid,
        DatabaseDataType.pls_integer,
        DatabaseDataType.raw,
        DatabaseDataType.real,
        DatabaseDataType.rowid,
        DatabaseDataType.rowversion,
        DatabaseDataType.serial,
        DatabaseDataType.smalldatetime,
        DatabaseDataType.smallint,
        DatabaseDataType.smallmoney,
        DatabaseDataType.smallserial,
        DatabaseDataType.sql_variant,
        DatabaseDataType.text,
        DatabaseDataType.time,
        DatabaseDataType.time_with_time_zone,
        DatabaseDataType.timestamp,
        DatabaseDataType.timestamp_with_time_zone,
        DatabaseDataType.timestamp_without_time_zone,
        DatabaseDataType.timestamptz,
        DatabaseDataType.timetz,
        DatabaseDataType.tinyblob,
        DatabaseDataType.tinyint,
        DatabaseDataType.tinytext,
        DatabaseDataType.uint16,
        DatabaseDataType.uint32,
        DatabaseDataType.uint64,
        DatabaseDataType.undefined,
        DatabaseDataType.uniqueidentifier,
        DatabaseDataType.urowid,
        DatabaseDataType.uuid,
        DatabaseDataType.varbinary,
        DatabaseDataType.varchar,
        DatabaseDataType.varchar2,
        DatabaseDataType.xml,
        DatabaseDataType.xmltype,
        DatabaseDataType.year
    ];
}
