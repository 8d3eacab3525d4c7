/*
 * Translates data type names between three vocabularies: lower-case .NET type names held in the
 * constants below, SQL column type names, and CLR Type or ADO.NET DbType values. Static lookup
 * tables drive the name-to-name conversions, and switch statements cover the Type and DbType
 * cases. The CLR type lookups fill three caches lazily and guard every read and write with a lock
 * on the cache. Unknown input is handled differently per direction: some paths fall back to
 * "varchar2", "string" or "object" and may log a warning, while others throw a
 * DraritixSystemException.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The string constants below are the canonical lower-case .NET data type names, and the lookup
/// tables and switch statements in this class compare against them.
/// </summary>
public static class DotnetDataType
{
	public const string Boolean = "boolean";

	public const string Byte = "byte";

	public const string ByteArray = "byte[]";

	public const string Char = "char";

	public const string DateTime = "datetime";

	public const string DateTimeOffset = "datetimeoffset";

	public const string Decimal = "decimal";

	public const string Double = "double";

	public const string Float = "float";

	public const string Guid = "guid";

	public const string Int16 = "int16";

	public const string Int32 = "int32";

	public const string Int64 = "int64";

	public const string UInt16 = "uint16";

	public const string UInt32 = "uint32";

	public const string UInt64 = "uint64";

	public const string Object = "object";

	public const string SByte = "sbyte";

	public const string String = "string";

	public const string TimeSpan = "timespan";

	public const string Null = "null";

	/// <summary>
	/// Represents a type that could not be determined, as a null string rather than a name, so
	/// callers test it with a null check.
	/// </summary>
	public const string Unknown = null;

	/// <summary>
	/// Names that are accepted only by the PSQL back-end. IsPSqlOnlyDataType consults this set
	/// before it falls back to the absence test against the .NET-to-database table.
	/// </summary>
	private static readonly HashSet<string> PSqlOnlyDataTypes = new HashSet<string>(SqlUtility.ColumnNameComparer)
	{
		"pls_integer"
	};

	/// <summary>
	/// Maps each .NET type name to a tuple of database type name, maximum length, precision and
	/// scale. For example, "boolean" is stored as char with length 1, and "int64" gets precision
	/// 19. Int64Precision is expression-bodied, so it returns 19 even though it is declared after
	/// this initializer. An auto-property with an initializer there would still read 0 at this
	/// point, because static initializers run in textual order. The keys also define what Exists
	/// and IsPredefinedDataType accept.
	/// </summary>
	private static readonly Dictionary<string, Tuple<string, int?, short?, short?>> DotNetDataTypeToDatabaseDataTypeAndDataMapping = new Dictionary<string, Tuple<string, int?, short?, short?>>(SqlUtility.ColumnNameComparer)
	{
		["boolean"] = new Tuple<string, int?, short?, short?>("char", 1, null, null),
		["byte"] = new Tuple<string, int?, short?, short?>("blob", null, null, null),
		["byte[]"] = new Tuple<string, int?, short?, short?>("blob", null, null, null),
		["char"] = new Tuple<string, int?, short?, short?>("char", null, null, null),
		["datetime"] = new Tuple<string, int?, short?, short?>("datetime", null, null, null),
		["datetimeoffset"] = new Tuple<string, int?, short?, short?>("datetimeoffset", null, null, null),
		["decimal"] = new Tuple<string, int?, short?, short?>("number", null, null, null),
		["double"] = new Tuple<string, int?, short?, short?>("double", null, null, null),
		["float"] = new Tuple<string, int?, short?, short?>("float", null, null, null),
		["guid"] = new Tuple<string, int?, short?, short?>("guid", null, null, null),
		["int16"] = new Tuple<string, int?, short?, short?>("int16", null, null, null),
		["int32"] = new Tuple<string, int?, short?, short?>("int32", null, null, null),
		["int64"] = new Tuple<string, int?, short?, short?>("int64", null, Int64Precision, null),
		["uint16"] = new Tuple<string, int?, short?, short?>("uint16", null, null, null),
		["uint32"] = new Tuple<string, int?, short?, short?>("uint32", null, null, null),
		["uint64"] = new Tuple<string, int?, short?, short?>("uint64", null, Int64Precision, null),
		["object"] = new Tuple<string, int?, short?, short?>("blob", null, null, null),
		["sbyte"] = new Tuple<string, int?, short?, short?>("int16", null, null, null),
		["string"] = new Tuple<string, int?, short?, short?>("varchar2", null, null, null),
		["timespan"] = new Tuple<string, int?, short?, short?>("datetimeoffset", null, null, null),
		["null"] = new Tuple<string, int?, short?, short?>("null", null, null, null)
	};

	/// <summary>
	/// Maps SQL column type names from several database dialects to .NET type names. Several
	/// database names can share one target, and "char" maps to "string" here, so a char(1) is only
	/// narrowed to "char" later in DatabaseDataTypeToDotnetDataType. A name missing from this table
	/// either throws or becomes "string", depending on the caller's flag.
	/// </summary>
	private static readonly Dictionary<string, string> DatabaseToDotNetDataTypeMapping = new Dictionary<string, string>(SqlUtility.ColumnNameComparer)
	{
		["bool"] = "boolean",
		["binary"] = "byte[]",
		["binary_float"] = "float",
		["binary_double"] = "double",
		["byte"] = "byte",
		["char"] = "string",
		["decimal"] = "decimal",
		["double"] = "double",
		["float"] = "float",
		["int"] = "int32",
		["long"] = "int64",
		["null"] = "null",
		["bfile"] = "byte[]",
		["bigint"] = "int64",
		["bigserial"] = "int64",
		["bit"] = "boolean",
		["bit varying"] = "byte[]",
		["blob"] = "byte[]",
		["boolean"] = "boolean",
		["bpchar"] = "string",
		["bytea"] = "byte[]",
		["char varying"] = "string",
		["character"] = "string",
		["character varying"] = "string",
		["clob"] = "string",
		["date"] = "datetime",
		["datetime"] = "datetime",
		["datetime2"] = "datetime",
		["datetimeoffset"] = "datetimeoffset",
		["dec"] = "decimal",
		["double precision"] = "double",
		["float4"] = "float",
		["float8"] = "double",
		["guid"] = "guid",
		["image"] = "byte[]",
		["int16"] = "int16",
		["int2"] = "int16",
		["int32"] = "int32",
		["int4"] = "int32",
		["int64"] = "int64",
		["int8"] = "int64",
		["integer"] = "int32",
		["interval"] = "datetimeoffset",
		["longblob"] = "byte[]",
		["long raw"] = "byte[]",
		["longtext"] = "string",
		["mediumblob"] = "byte[]",
		["mediumint"] = "int32",
		["mediumtext"] = "string",
		["money"] = "decimal",
		["name"] = "string",
		["national character"] = "string",
		["national character varying"] = "string",
		["nchar"] = "string",
		["number"] = "decimal",
		["numeric"] = "decimal",
		["nclob"] = "string",
		["nvarchar"] = "string",
		["nvarchar2"] = "string",
		["oid"] = "int32",
		["pls_integer"] = "int64",
		["raw"] = "byte[]",
		["real"] = "float",
		["rowid"] = "string",
		["rowversion"] = "uint64",
		["serial"] = "int32",
		["smalldatetime"] = "datetime",
		["smallint"] = "int16",
		["smallmoney"] = "decimal",
		["smallserial"] = "int16",
		["sql_variant"] = "string",
		["text"] = "string",
		["enum"] = "string",
		["set"] = "string",
		["time"] = "timespan",
		["time with time zone"] = "datetime",
		["timestamp"] = "datetime",
		["timestamp with time zone"] = "datetime",
		["timestamp without time zone"] = "datetime",
		["timestamptz"] = "datetime",
		["timetz"] = "datetime",
		["tinyblob"] = "byte[]",
		["tinyint"] = "int16",
		["tinytext"] = "string",
		["uint16"] = "uint16",
		["uint32"] = "uint32",
		["uint64"] = "uint64",
		["undefined"] = "string",
		["uniqueidentifier"] = "guid",
		["urowid"] = "string",
		["uuid"] = "guid",
		["varbinary"] = "byte[]",
		["varchar"] = "string",
		["varchar2"] = "string",
		["xml"] = "string",
		["xmltype"] = "string",
		["year"] = "int16"
	};

	/// <summary>
	/// Covers the PSQL-specific names. Handle types such as the workbook and client entries map to
	/// "object", because they have no scalar column form.
	/// </summary>
	private static readonly Dictionary<string, string> PSqlToDotNetDataTypeMapping = new Dictionary<string, string>(SqlUtility.ColumnNameComparer)
	{
		["pls_integer"] = "int64",
		["excel_workbook"] = "object",
		["excel_worksheet"] = "object",
		["aws_s3_client"] = "object",
		["aws_ses_client"] = "object"
	};

	/// <summary>
	/// Each entry is a .NET type name from the metadata joined directly to the CLR Type.Name of the
	/// actual value, with no separator, for example "decimal" + "Double" gives "decimalDouble". The
	/// set uses the default ordinal comparer, so the case must match exactly. The last group uses
	/// "Single" as the metadata name.
	/// </summary>
	public static readonly HashSet<string> TemporarilyRepairAllowedCombinations = new HashSet<string>(new List<string>
	{
		"boolean" + typeof(string).Name,
		"guid" + typeof(byte[]).Name,
		"char" + typeof(string).Name,
		"string" + typeof(char).Name,
		"decimal" + typeof(double).Name,
		"decimal" + typeof(short).Name,
		"decimal" + typeof(int).Name,
		"decimal" + typeof(long).Name,
		"decimal" + typeof(float).Name,
		"double" + typeof(decimal).Name,
		"double" + typeof(short).Name,
		"double" + typeof(int).Name,
		"double" + typeof(long).Name,
		"double" + typeof(float).Name,
		"int16" + typeof(decimal).Name,
		"int16" + typeof(double).Name,
		"int16" + typeof(int).Name,
		"int16" + typeof(long).Name,
		"int16" + typeof(float).Name,
		"int32" + typeof(decimal).Name,
		"int32" + typeof(double).Name,
		"int32" + typeof(short).Name,
		"int32" + typeof(long).Name,
		"int32" + typeof(float).Name,
		"int64" + typeof(decimal).Name,
		"int64" + typeof(double).Name,
		"int64" + typeof(short).Name,
		"int64" + typeof(int).Name,
		"int64" + typeof(float).Name,
		"Single" + typeof(decimal).Name,
		"Single" + typeof(double).Name,
		"Single" + typeof(short).Name,
		"Single" + typeof(int).Name,
		"Single" + typeof(long).Name
	});

	/// <summary>
	/// Resolves a type name to its non-nullable CLR type without case sensitivity. Both "float" and
	/// the CLR name "Single" lead to System.Single.
	/// </summary>
	private static readonly IReadOnlyDictionary<string, Type> DotNetDataTypeNameToType = new ReadOnlyDictionary<string, Type>(new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
	{
		["boolean"] = typeof(bool),
		["byte"] = typeof(byte),
		["byte[]"] = typeof(byte[]),
		["char"] = typeof(char),
		["datetime"] = typeof(System.DateTime),
		["datetimeoffset"] = typeof(System.DateTimeOffset),
		["decimal"] = typeof(decimal),
		["double"] = typeof(double),
		["float"] = typeof(float),
		["guid"] = typeof(System.Guid),
		["int16"] = typeof(short),
		["int32"] = typeof(int),
		["int64"] = typeof(long),
		["uint16"] = typeof(ushort),
		["uint32"] = typeof(uint),
		["uint64"] = typeof(ulong),
		["object"] = typeof(object),
		["sbyte"] = typeof(sbyte),
		["string"] = typeof(string),
		["timespan"] = typeof(System.TimeSpan),
		["Single"] = typeof(float)
	});

	/// <summary>
	/// Lazily filled cache for GetType when nullable is true. It is read and written only under a
	/// lock on the dictionary itself.
	/// </summary>
	private static readonly Dictionary<string, Type> DotNetDataTypeToNullableType = new Dictionary<string, Type>(16);

	/// <summary>
	/// The non-nullable counterpart of the cache above, with the same locking rule.
	/// </summary>
	private static readonly Dictionary<string, Type> DotNetDataTypeToType = new Dictionary<string, Type>(16);

	/// <summary>
	/// Cache of CLR type to .NET type name results for GetDotnetDataTypeFromType. Types that fall
	/// back to "object" are cached too, so each one logs its warning once.
	/// </summary>
	private static readonly Dictionary<Type, string> TypeToDotNetDataType = new Dictionary<Type, string>(16);

	/// <summary>
	/// Builds a new set on every access, so a caller may change its copy without affecting anyone
	/// else. "null" is not included.
	/// </summary>
	public static HashSet<string> All => new HashSet<string>
	{
		"boolean", "byte", "byte[]", "char", "datetime", "datetimeoffset", "decimal", "double", "float", "guid",
		"int16", "int32", "int64", "object", "sbyte", "string", "timespan", "uint16", "uint32", "uint64"
	};

	/// <summary>
	/// Decides whether a value of one CLR type may stand in for a column of another declared type
	/// by building the concatenated key described on the set above. Example: metadata "int32" and
	/// value Type.Name "Int64" form "int32Int64", which is in the set, so the result is true. If
	/// either part is null or empty, the result is false.
	/// </summary>
	public static bool IsAllowedCombination(GlobalState owner, ExecutionOptions executionOptions, string metaDotnetDataTypeName, string valueDotnetDataTypeName)
	{
		if (metaDotnetDataTypeName is null or "")
		{
			return false;
		}

		if (valueDotnetDataTypeName is null or "")
		{
			return false;
		}

		// The value name must be the CLR Type.Name, such as "Double", and not the lower-case .NET
		// name, or no key will match.
		string combination = metaDotnetDataTypeName + valueDotnetDataTypeName;

		return TemporarilyRepairAllowedCombinations
			.Contains(combination);
	}

	/// <summary>
	/// Performs a case-insensitive check against the numeric names. "byte" is not in the list, so
	/// it returns false, while "sbyte" returns true.
	/// </summary>
	public static bool IsNumericDataType([NotNullWhen(true)] string dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		// PostgreSQL returns the data type for decimals as 'float'.
		//
		switch (dataType.ToLower())
		{
			case DotnetDataType.Decimal:
			case DotnetDataType.Double:
			case DotnetDataType.UInt16:
			case DotnetDataType.UInt32:
			case DotnetDataType.UInt64:
			case DotnetDataType.Float:
			case DotnetDataType.Int16:
			case DotnetDataType.Int32:
			case DotnetDataType.Int64:
			case DotnetDataType.SByte:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Only "double" and "float" count, in any letter case. "decimal" returns false here even
	/// though IsNumericDataType accepts it.
	/// </summary>
	public static bool IsFloatingPointDataType(string dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		string dataTypeName = dataType.ToLower();

		// PostgreSQL returns the data type for decimals as 'float'.
		//
		if (dataTypeName == DotnetDataType.Double ||
		    dataTypeName == DotnetDataType.Float)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Accepts "char" and "string" in any letter case. A null input returns false, which is what
	/// the NotNullWhen attribute promises the caller.
	/// </summary>
	public static bool IsTextDataType([NotNullWhen(true)] string dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		string dataTypeName = dataType.ToLower();

		if (dataTypeName == DotnetDataType.Char ||
		    dataTypeName == DotnetDataType.String)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Performs a case-insensitive match against "boolean" only.
	/// </summary>
	public static bool IsBooleanDataType([NotNullWhen(true)] string dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		string dataTypeName = dataType.ToLower();

		if (dataTypeName == DotnetDataType.Boolean)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The boolean and byte-array checks are exact, case-sensitive comparisons, while the text
	/// check lowercases its input. So "Boolean" returns false but "String" returns true. Boolean is
	/// included because the mapping table stores it as char with length 1.
	/// </summary>
	public static bool AllowsMaximumLength([NotNullWhen(true)] string dataType)
	{
		return
			dataType == DotnetDataType.Boolean ||
			dataType == DotnetDataType.ByteArray ||
			IsTextDataType(dataType);
	}

	/// <summary>
	/// Accepts "datetime" and "datetimeoffset" in any letter case. "timespan" returns false.
	/// </summary>
	public static bool IsDateDataType([NotNullWhen(true)] string dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		string dataTypeName = dataType.ToLower();

		if (dataTypeName == DotnetDataType.DateTime ||
		    dataTypeName == DotnetDataType.DateTimeOffset)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Lowercases the name before the lookup, so "Int32" and "int32" give the same answer. Null and
	/// empty input return false without touching the dictionary. "null" counts as existing because
	/// the mapping table has a key for it.
	/// </summary>
	public static bool Exists(string dotNetDataType)
	{
		string normalized =
			dotNetDataType?
				.ToLower();

		if (string.IsNullOrEmpty(normalized))
		{
			return false;
		}

		return DotNetDataTypeToDatabaseDataTypeAndDataMapping
			.ContainsKey(normalized);
	}

	/// <summary>
	/// Checks both each numeric type and its Nullable form. byte and sbyte are not listed, so
	/// typeof(byte) returns false.
	/// </summary>
	public static bool IsNumericDataType(
		[NotNullWhen(true)]
		Type dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		if (dataType == typeof(double) || dataType == typeof(double?) ||
		    dataType == typeof(float) || dataType == typeof(float?) ||
		    dataType == typeof(short) || dataType == typeof(short?) ||
		    dataType == typeof(int) || dataType == typeof(int?) ||
		    dataType == typeof(long) || dataType == typeof(long?) ||
		    dataType == typeof(ushort) || dataType == typeof(ushort?) ||
		    dataType == typeof(uint) || dataType == typeof(uint?) ||
		    dataType == typeof(ulong) || dataType == typeof(ulong?) ||
		    dataType == typeof(decimal) || dataType == typeof(decimal?))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Nullable char is accepted along with char and string.
	/// </summary>
	public static bool IsTextDataType(Type dataType)
	{
		if (dataType is null)
		{
			return false;
		}

		if (dataType == typeof(char) || dataType == typeof(char?) ||
		    dataType == typeof(string))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns only the database type name from the mapping tuple. Example: "timespan" gives
	/// "datetimeoffset", and "sbyte" gives "int16".
	/// </summary>
	public static string DotnetDataTypeToDatabaseDataType(string dotnetDataType)
	{
		// The emptiness check comes first because Dictionary.TryGetValue throws on a null key.
		if (!string.IsNullOrEmpty(dotnetDataType) &&
		    DotNetDataTypeToDatabaseDataTypeAndDataMapping.TryGetValue(dotnetDataType, out var databaseDataType))
		{
			return databaseDataType.Item1;
		}

		// A treatment as Character Varying is the easiest across database systems.

		return "varchar2";
	}

	/// <summary>
	/// Looks up the SQL type name and may narrow string to char when the column's declared length
	/// is 1. Example: "varchar" with length 1 goes to "string" and then to "char", and "nchar" with
	/// length null stays "string". A null databaseDataType makes TryGetValue throw an
	/// ArgumentNullException.
	/// </summary>
	public static string DatabaseDataTypeToDotnetDataType(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string databaseDataType,
		int? characterMaximumLength,
		bool mapUnknownToString)
	{
		try
		{
			if (!DatabaseToDotNetDataTypeMapping.TryGetValue(databaseDataType, out var dataTypeName))
			{
				// When mapUnknownToString is set, the name is logged as a warning and "string" is
				// returned instead of throwing.
				if (mapUnknownToString)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $@"Unsupported data type '{databaseDataType}' mapped to string.", "itgendde006", LoggingLevel.Warning);

					return DotnetDataType.String;
				}

				// This exception is also caught by the handler below, so it carries the offending
				// type name in its Data as well.
				throw new DraritixSystemException(owner, executionOptions, "itgendde004", $@"The SQL data type '{databaseDataType}' is not supported.", null, null, databaseDataType);
			}

			// Map single characters 'char(1)' to the .net data type 'char' if required.

			if (characterMaximumLength == 1)
			{
				if (dataTypeName == DotnetDataType.String)
				{
					dataTypeName = DotnetDataType.Char;
				}
			}

			return dataTypeName;
		}
		catch (Exception ex)
		{
			ex.Data
				.AddOrKeepUntyped(owner, executionOptions, "draritix-get-datatype-type", databaseDataType);

			throw;
		}
	}

	/// <summary>
	/// Performs the same lookup as DatabaseDataTypeToDotnetDataType but against the PSQL table
	/// only. It always throws on an unknown name, has no string fallback, and attaches no extra
	/// exception data.
	/// </summary>
	public static string PSqlDataTypeToDotnetDataType(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string pSqlDataType,
		int? characterMaximumLength)
	{
		if (!PSqlToDotNetDataTypeMapping.TryGetValue(pSqlDataType, out var dataTypeName))
		{
			throw new DraritixSystemException(owner, executionOptions, "itgendde005", $@"The PSQL data type '{pSqlDataType}' is not supported.", null, null, pSqlDataType);
		}

		// Map single characters 'char(1)' to the .net data type 'char' if required.

		if (characterMaximumLength == 1)
		{
			if (dataTypeName == DotnetDataType.String)
			{
				dataTypeName = DotnetDataType.Char;
			}
		}

		return dataTypeName;
	}

	/// <summary>
	/// Returns all four parts of the mapping tuple. Example: "int64" gives ("int64", null, 19,
	/// null), and "boolean" gives ("char", 1, null, null). Unlike the single-result overload, this
	/// one has no null guard, so a null name throws from TryGetValue.
	/// </summary>
	public static void DotnetDataTypeToDatabaseDataType(string dotnetDataType, out string databaseDataType, out int? maxLength, out short? precision, out short? scale)
	{
		if (DotNetDataTypeToDatabaseDataTypeAndDataMapping.TryGetValue(dotnetDataType, out var data))
		{
			databaseDataType = data.Item1;
			maxLength = data.Item2;
			precision = data.Item3;
			scale = data.Item4;
			return;
		}

		// A treatment as Character Varying is the easiest across database systems.

		databaseDataType = "varchar2";
		maxLength = 4000;
		precision = null;
		scale = null;
	}

	/// <summary>
	/// Turns a .NET type name into a name usable as an identifier. Known constants return the C#
	/// member name, so "byte[]" becomes "ByteArray". The switch is case-sensitive, so "Int32" goes
	/// to the default branch.
	/// </summary>
	public static string DotnetDataTypeToIdentifier(string dotnetDataType)
	{
		switch (dotnetDataType)
		{
			case Boolean:
				return nameof(Boolean);
			case Byte:
				return nameof(Byte);
			case ByteArray:
				return nameof(ByteArray);
			case Char:
				return nameof(Char);
			case DateTime:
				return nameof(DateTime);
			case DateTimeOffset:
				return nameof(DateTimeOffset);
			case Decimal:
				return nameof(Decimal);
			case Double:
				return nameof(Double);
			case Float:
				return nameof(Float);
			case Guid:
				return nameof(Guid);
			case Int16:
				return nameof(Int16);
			case Int32:
				return nameof(Int32);
			case Int64:
				return nameof(Int64);
			case UInt16:
				return nameof(UInt16);
			case UInt32:
				return nameof(UInt32);
			case UInt64:
				return nameof(UInt64);
			case Object:
				return nameof(Object);
			case SByte:
				return nameof(SByte);
			case String:
				return nameof(String);
			case TimeSpan:
				return nameof(TimeSpan);
			default:
				// Null and empty values are returned unchanged. "null" itself is not a case, so it
				// goes to the regex below and comes back as "null".
				if (string.IsNullOrEmpty(dotnetDataType))
				{
					return dotnetDataType;
				}

				// Lowercases the name, then replaces every character outside a to z, digits
				// included, with an underscore. Example: "double precision" becomes
				// "double_precision", and "varchar2" becomes "varchar_".
				return Regex.Replace(dotnetDataType.ToLower(), @"[^a-z]", "_", RegexOptions.Compiled);
		}
	}

	/// <summary>
	/// 5 is the digit count of 32767, the largest Int16 value. Int32Precision and Int64Precision
	/// follow the same rule with 2147483647 and 9223372036854775807.
	/// </summary>
	public static short Int16Precision { get; } = 5;

	public static short Int16Scale { get; } = 0;

	public static short FloatPrecisionNOT { get; } = 137;

	public static short DoublePrecisionNOT { get; } = 325;

	public static short FloatScaleNOT2 { get; } = 9; // 8; https://stackoverflow.com/questions/66432513/could-some-please-explain-how-floating-point-type-precision-is-being-measured

	public static short DoubleScaleNOT2 { get; } = 17; // 16; https://stackoverflow.com/questions/25264206/afraid-of-precision-loss-float-vs-double

	public static short Int32Precision { get; } = 10;

	public static short Int32Scale { get; } = 0;

	/// <summary>
	/// This is expression-bodied rather than initialized, so the static mapping table above can
	/// read it before the later initializers run.
	/// </summary>
	public static short Int64Precision => 19;

	public static short Int64Scale { get; } = 0;

	public static short FloatPrecisionNOT2 { get; } = 6; // 7; https://stackoverflow.com/questions/66432513/could-some-please-explain-how-floating-point-type-precision-is-being-measured

	public static short DoublePrecisionNOT2 { get; } = 15; // 16; https://stackoverflow.com/questions/25264206/afraid-of-precision-loss-float-vs-double

	/// <summary>
	/// Resolves a .NET type name to a CLR type, choosing the Nullable form when asked. Example:
	/// ("int32", true) gives int? and ("int32", false) gives int. byte[], string, object and null
	/// map to the same type either way. The switch is case-sensitive, so "Int32" falls to the
	/// default and becomes object.
	/// </summary>
	public static Type GetType(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType, bool nullable)
	{
		if (string.IsNullOrEmpty(dotnetDataType))
		{
			throw new DraritixSystemException(owner, executionOptions, "itgendde001", "Missing .net data type.");
		}

		// Nullable and non-nullable results are kept in separate caches because the same name maps
		// to a different type in each.
		var dictionary = nullable ? DotNetDataTypeToNullableType : DotNetDataTypeToType;

		Type t;
		bool found;

		// Even the read takes the lock, because a Dictionary must not be read while another thread
		// is writing to it.
		lock (dictionary)
		{
			found = dictionary.TryGetValue(dotnetDataType, out t);
		}

		if (!found)
		{
			// The second lookup inside the new lock catches a value that another thread added
			// between the two lock sections, so each entry is computed at most once.
			lock (dictionary)
			{
				if (!dictionary.TryGetValue(dotnetDataType, out t))
				{
					switch (dotnetDataType)
					{
						case Boolean:
							t = nullable ? typeof (bool?) : typeof (bool);
							break;
						case Byte:
							t = nullable ? typeof (byte?) : typeof (byte);
							break;
						case ByteArray:
							t = typeof (byte[]);
							break;
						case Char:
							t = nullable ? typeof (char?) : typeof (char);
							break;
						case DateTime:
							t = nullable ? typeof (System.DateTime?) : typeof (System.DateTime);
							break;
						case DateTimeOffset:
							t = nullable ? typeof (System.DateTimeOffset?) : typeof (System.DateTimeOffset);
							break;
						case Decimal:
							t = nullable ? typeof (decimal?) : typeof (decimal);
							break;
						case Double:
							t = nullable ? typeof (double?) : typeof (double);
							break;
						case Float:
							t = nullable ? typeof (float?) : typeof (float);
							break;
						case Guid:
							t = nullable ? typeof (System.Guid?) : typeof (System.Guid);
							break;
						case Int16:
							t = nullable ? typeof (short?) : typeof (short);
							break;
						case Int32:
							t = nullable ? typeof (int?) : typeof (int);
							break;
						case Int64:
							t = nullable ? typeof (long?) : typeof (long);
							break;
						case Null:
							t = typeof (NullDataType);
							break;
						case Object:
							t = typeof (object);
							break;
						case SByte:
							t = nullable ? typeof (sbyte?) : typeof (sbyte);
							break;
						case String:
							t = typeof (string);
							break;
						case TimeSpan:
							t = nullable ? typeof (System.TimeSpan?) : typeof (System.TimeSpan);
							break;
						case UInt16:
							t = nullable ? typeof (ushort?) : typeof (ushort);
							break;
						case UInt32:
							t = nullable ? typeof (uint?) : typeof (uint);
							break;
						case UInt64:
							t = nullable ? typeof (ulong?) : typeof (ulong);
							break;
						default:
							// Fall-back for dynamic wrappings.

							t = typeof (object);
							break;
					}

					// Unknown names are cached as object too, so the cache holds one entry for
					// each distinct name ever requested.
					dictionary[dotnetDataType] = t;
				}
			}
		}

		return t;
	}

	/// <summary>
	/// Implements guessing the <see cref="DotnetDataType"/> from a value.
	/// </summary>
	/// <param name="owner"></param>
	/// <param name="executionOptions"></param>
	/// <param name="obj">Potentially <c>NULL</c>.</param>
	/// <returns>The guess.</returns>
	public static string GetGuessedDotnetDataTypeFromValue(
		GlobalState owner,
		ExecutionOptions executionOptions,
		object? obj)
	{
		if (obj is null)
		{
			return DotnetDataType.Null;
		}

		// GetType on a boxed value never returns a Nullable type, so a boxed int? value reports
		// System.Int32 and is guessed as "int32".
		return GetDotnetDataTypeFromType(owner, executionOptions, obj.GetType());
	}

	/// <summary>
	/// Return <see cref="DotnetDataType"/> based on <see cref="Type"/>.
	/// </summary>
	/// <param name="owner"></param>
	/// <param name="executionOptions"></param>
	/// <param name="type">Recognized <see cref="Type"/> or <c>null</c>.</param>
	/// <returns>Corresponding <see cref="DotnetDataType"/>. Unrecognized types are mapped to <see cref="DotnetDataType.Object"/>.</returns>
	public static string GetDotnetDataTypeFromType(
		GlobalState owner,
		ExecutionOptions executionOptions,
		Type type)
	{
		try
		{
			// Uses the same two-step locked lookup as GetType. The if-chain only runs on a cache
			// miss, and its result is stored before the lock is released.
			string dotnetDataType;
			bool found;

			lock (TypeToDotNetDataType)
			{
				found = TypeToDotNetDataType.TryGetValue(type, out dotnetDataType);
			}

			if (!found)
			{
				lock (TypeToDotNetDataType)
				{
					if (!TypeToDotNetDataType.TryGetValue(type, out dotnetDataType))
					{
						// Common types first for performance.

						if (type == typeof (string))
						{
							dotnetDataType = DotnetDataType.String;
						}
						else if (type == typeof (System.Guid) ||
						         type == typeof (System.Guid?))
						{
							dotnetDataType = DotnetDataType.Guid;
						}
						else if (type == typeof (System.Decimal?) ||
						         type == typeof (System.Decimal))
						{
							dotnetDataType = DotnetDataType.Decimal;
						}
						else if (type == typeof (System.DateTime?) ||
						         type == typeof (System.DateTime) ||
						         type == typeof (System.DateTimeOffset) ||
						         type == typeof (System.DateTimeOffset?))
						{
							dotnetDataType = DotnetDataType.DateTime;
						}
						else if (type == typeof (System.DateOnly) ||
						         type == typeof (System.DateOnly?))
						{
							dotnetDataType = DotnetDataType.DateTime;
						}
						else if (type == typeof (System.TimeSpan?) ||
						         type == typeof (System.TimeSpan))
						{
							dotnetDataType = DotnetDataType.TimeSpan;
						}
						else if (type == typeof (byte[]))
						{
							dotnetDataType = DotnetDataType.ByteArray;
						}
						else if (type == typeof (long?) ||
						         type == typeof (long))
						{
							dotnetDataType = DotnetDataType.Int64;
						}
						else if (type == typeof (int?) ||
						         type == typeof (int))
						{
							dotnetDataType = DotnetDataType.Int32;
						}
						else if (type == typeof (short?) ||
						         type == typeof (short))
						{
							dotnetDataType = DotnetDataType.Int16;
						}
						else if (type == typeof (ulong?) ||
						         type == typeof (ulong))
						{
							dotnetDataType = DotnetDataType.UInt64;
						}
						else if (type == typeof (uint?) ||
						         type == typeof (uint))
						{
							dotnetDataType = DotnetDataType.UInt32;
						}
						else if (type == typeof (ushort?) ||
						         type == typeof (ushort))
						{
							dotnetDataType = DotnetDataType.UInt16;
						}
						else if (type == typeof (float?) ||
						         type == typeof (float))
						{
							dotnetDataType = DotnetDataType.Float;
						}
						else if (type == typeof (double?) ||
						         type == typeof (double))
						{
							dotnetDataType = DotnetDataType.Double;
						}
						else if (type == typeof (bool?) ||
						         type == typeof (bool))
						{
							dotnetDataType = DotnetDataType.Boolean;
						}
						else if (type == typeof (sbyte?) ||
						         type == typeof (sbyte))
						{
							dotnetDataType = DotnetDataType.SByte;
						}
						else if (type == typeof (byte?) ||
						         type == typeof (byte))
						{
							dotnetDataType = DotnetDataType.Byte;
						}
						else if (type == typeof (char?) ||
						         type == typeof (char))
						{
							dotnetDataType = DotnetDataType.Char;
						}
						else if (type == typeof (NullDataType))
						{
							dotnetDataType = DotnetDataType.Null;
						}
						else
						{
							if (type == typeof (object))
							{
								// The SELECT NULL query ends up with a type of Object. Treat overlapping with .Net NULL.

								dotnetDataType = DotnetDataType.Object;
							}
							else
							{
								// The warning is written once per type, since the result is cached
								// just below.
								DraritixTrace.WriteLine(owner, executionOptions, $@"Defaulting .NET data typed type '{type}' to .NET data type 'object'.", "itgendde002", LoggingLevel.Warning);

								dotnetDataType = DotnetDataType.Object;
							}
						}

						TypeToDotNetDataType[type] = dotnetDataType;
					}
				}
			}

			return dotnetDataType;
		}
		catch (Exception ex)
		{
			// A null type makes the cache lookup throw before anything else happens. The guard
			// keeps that path from failing again on type.FullName, so the original exception is
			// the one that propagates.
			if (type is not null)
			{
				ex.Data
					.AddOrKeepUntyped(owner, executionOptions, "draritix-dotnet-type-full-name", type.FullName);
			}

			throw;
		}
	}

	/// <summary>
	/// Returns the <see cref="DotnetDataType"/> for the given ADO.Net data type.
	/// </summary>
	/// <param name="owner"></param>
	/// <param name="executionOptions"></param>
	/// <param name="dbType">Non-<c>null</c> ADO.Net data type.</param>
	/// <returns>.Net data type. AnsiString, String, AnsiStringFixedLength, StringFixedLength and Xml are mapped to '<see cref="DotnetDataType.String"/>'. Unknown types are mapped to '<see cref="DotnetDataType.Object"/>'.</returns>
	public static string GetDotnetDataTypeFromAdoNetType(
		GlobalState owner,
		ExecutionOptions executionOptions,
		DbType dbType)
	{
		// Maps many DbType values onto fewer names, so the round trip is lossy. Currency becomes
		// "double", while Date, Time, DateTime2 and DateTimeOffset all become "datetime".
		switch (dbType)
		{
			// https://msdn.microsoft.com/en-us/library/system.data.dbtype(v=vs.110).aspx

			case DbType.Binary:
				return DotnetDataType.ByteArray;
			case DbType.Boolean:
				return DotnetDataType.Boolean;
			case DbType.Byte:
				return DotnetDataType.Byte;
			case DbType.Currency:
			case DbType.Double:
				return DotnetDataType.Double;
			case DbType.Date:
			case DbType.DateTime:
			case DbType.Time:
			case DbType.DateTime2:
			case DbType.DateTimeOffset:
				return DotnetDataType.DateTime;
			case DbType.Decimal:
			case DbType.VarNumeric:
				return DotnetDataType.Decimal;
			case DbType.Guid:
				return DotnetDataType.Guid;
			case DbType.Int16:
				return DotnetDataType.Int16;
			case DbType.Int32:
				return DotnetDataType.Int32;
			case DbType.Int64:
				return DotnetDataType.Int64;
			case DbType.Object:
				return DotnetDataType.Object;
			case DbType.SByte:
				return DotnetDataType.SByte;
			case DbType.Single:
				return DotnetDataType.Float;
			case DbType.UInt16:
				return DotnetDataType.UInt16;
			case DbType.UInt32:
				return DotnetDataType.UInt32;
			case DbType.UInt64:
				return DotnetDataType.UInt64;
			case DbType.AnsiString:
			case DbType.String:
			case DbType.AnsiStringFixedLength:
			case DbType.StringFixedLength:
			case DbType.Xml:
				return DotnetDataType.String;
			default:
				return DotnetDataType.Object;
		}
	}

	/// <summary>
	/// Returns the best fitting ADO.Net data type for the given <see cref="DotnetDataType"/>.
	/// </summary>
	/// <param name="owner"></param>
	/// <param name="executionOptions"></param>
	/// <param name="dotnetDataType">.Net data type of interest.</param>
	/// <returns>Corresponding ADO.Net data type. <see cref="DbType.Xml"/>,  <see cref="DbType.AnsiStringFixedLength"/> and <see cref="DbType.StringFixedLength"/> are not mapped.</returns>
	public static DbType GetAdoNetTypeFromDotnetDataType(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string dotnetDataType)
	{
		// The match is case-sensitive on the lower-case constants. "null" and any unlisted or
		// miscased name return DbType.Object. Round-trip example: "timespan" goes to DbType.Time,
		// which GetDotnetDataTypeFromAdoNetType turns into "datetime". Likewise "char" comes back
		// as "string".
		switch (dotnetDataType)
		{
			// https://msdn.microsoft.com/en-us/library/system.data.dbtype(v=vs.110).aspx

			case DotnetDataType.Boolean:
				return DbType.Boolean;
			case DotnetDataType.Byte:
				return DbType.Byte;
			case DotnetDataType.ByteArray:
				return DbType.Binary;
			case DotnetDataType.Char:
				return DbType.String;
			case DotnetDataType.Double:
				return DbType.Double;
			case DotnetDataType.DateTime:
			case DotnetDataType.DateTimeOffset:
				return DbType.DateTime;
			case DotnetDataType.Decimal:
				return DbType.Decimal;
			case DotnetDataType.Float:
				return DbType.Single;
			case DotnetDataType.Guid:
				return DbType.Guid;
			case DotnetDataType.Int16:
				return DbType.Int16;
			case DotnetDataType.Int32:
				return DbType.Int32;
			case DotnetDataType.Int64:
				return DbType.Int64;
			case DotnetDataType.Object:
				return DbType.Object;
			case DotnetDataType.SByte:
				return DbType.SByte;
			case DotnetDataType.TimeSpan:
				return DbType.Time;
			case DotnetDataType.UInt16:
				return DbType.UInt16;
			case DotnetDataType.UInt32:
				return DbType.UInt32;
			case DotnetDataType.UInt64:
				return DbType.UInt64;
			case DotnetDataType.String:
				return DbType.String;
			default:
				return DbType.Object;
		}
	}

	/// <summary>
	/// Check if the provided type is mentioned by name.
	/// </summary>
	/// <param name="typeName">May be <c>null</c> or <see cref="string.Empty"/>.</param>
	/// <returns>If the provided type exists.</returns>
	public static bool IsPredefinedDataType(string typeName)
	{
		// Example: "int32" and "null" return true, "object" returns false, and a database name
		// such as "varchar2" returns false because the table is keyed by .NET names.
		if (string.IsNullOrEmpty(typeName))
		{
			return false;
		}

		// This exact comparison runs before the table lookup, so only the lower-case "object" is
		// rejected by it.
		if (typeName == DotnetDataType.Object)
		{
			// It is legal, but we won't take as Object is too generic.

			return false;
		}

		return DotNetDataTypeToDatabaseDataTypeAndDataMapping.ContainsKey(typeName);
	}

	/// <summary>
	/// Check if the provided type is known on a PSQL back-end only.
	/// </summary>
	/// <param name="dataTypeName">May be <c>null</c> or <see cref="string.Empty"/>.</param>
	/// <returns>If the provided type exists.</returns>
	public static bool IsPSqlOnlyDataType(string dataTypeName)
	{
		// Returns true for "object", for the PSQL-only names, and for any name that is not a .NET
		// key in the mapping table. So "excel_workbook" and "varchar2" both return true, while
		// "int32" returns false.
		if (string.IsNullOrEmpty(dataTypeName))
		{
			return false;
		}

		if (dataTypeName == DotnetDataType.Object)
		{
			// We store object robust without typing.

			return true;
		}

		if (PSqlOnlyDataTypes.Contains(dataTypeName))
		{
			return true;
		}

		return !DotNetDataTypeToDatabaseDataTypeAndDataMapping.ContainsKey(dataTypeName);
	}

	/// <summary>
	/// Retrieve the data type based on its name.
	/// </summary>
	/// <param name="owner"></param>
	/// <param name="executionOptions"></param>
	/// <param name="typeName">Not-<c>null</c> type name.</param>
	/// <returns>Corresponding .Net data type.</returns>
	public static string GetDataType(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string typeName)
	{
		switch (typeName)
		{
			case "String":
				return String;
			case "Decimal":
				return Decimal;
			case "DateTime":
				return DateTime;
			case "TimeSpan":
				return TimeSpan;
			case "Boolean":
				return Boolean;
			case "Byte[]":
				return ByteArray;
			case "Long":
			case "Int64":
				return Int64;
			case "Int32":
			case "Int":
				return Int32;
			case "Short":
			case "Int16":
				return Int16;
			case "ULong":
				return UInt64;
			case "UInt":
				return UInt32;
			case "UShort":
				return UInt16;
			case "Float":
				return Float;
			case "Double":
				return Double;
			case "Guid":
				return Guid;
			case "Byte":
				return Byte;
			case "Object":
				return Object;
			default:
				DraritixTrace.WriteLine(owner, executionOptions, $@"Defaulting type name '{typeName}' to .NET data type 'object'.", "itgendde003", LoggingLevel.Warning);

				return Object;
		}
	}
}
