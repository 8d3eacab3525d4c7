/*
 * Translates a service data type name into either a .NET type name or a database column type name.
 * Both static methods lower-case the input and compare it with the same set of lowercase
 * constants, and many of those constants are also returned as results, so matching ignores case.
 * The two methods differ on an unknown name: the .NET mapping gives null, while the database
 * mapping falls back to varchar2.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

/// <summary>
/// Data type mapping.
/// </summary>
public class SoapDataType
{
    /// <summary>
    /// Each constant is lowercase because inputs are lower-cased before the switch; an uppercase
    /// value here would never match a case label.
    /// </summary>
    public const string Byte           = "byte";
    public const string Time           = "time";
    public const string Date           = "date";
    public const string DateTimeOffset = "datetimeoffset";
    public const string Decimal        = "decimal";
    public const string SByte          = "sbyte";
    public const string Single         = "single";
    public const string Boolean        = "boolean";
    public const string Binary         = "binary";
    public const string Guid           = "guid";
    public const string String         = "string";
    public const string Double         = "double";
    public const string DateTime       = "datetime";
    public const string Int16          = "int16";
    public const string Int32          = "int32";
    public const string Int64          = "int64";

    /// <summary>
    /// Converts a service data type to a .NET type.
    /// </summary>
    /// <param name="serviceDataType">       Service data type name.</param>
    /// <returns>A null when not determined.</returns>
    public static string ToDotnetDataType(string serviceDataType)
    {
        // Null and empty both end the lookup before ToLower is reached, which would otherwise
        // throw on null.
        if (string.IsNullOrEmpty(serviceDataType))
        {
            return null;
        }

        // Several service types collapse onto one result: date, datetime and time all give
        // datetime, so a date-only or time-only value is not told apart. For example "Single"
        // becomes "single" and returns "float", while "Binary" returns "byte[]".
        switch (serviceDataType.ToLower())
        {
            case Binary:
                return "byte[]";
            case Boolean:
                return Boolean;
            case Byte:
                return Byte;
            case Date:
                return DateTime;
            case DateTime:
                return DateTime;
            case Decimal:
                return Decimal;
            case Double:
                return Double;
            case Single:
                return "float";
            case Guid:
                return Guid;
            case Int16:
                return Int16;
            case Int32:
                return Int32;
            case Int64:
                return Int64;
            case SByte:
                return SByte;
            case String:
                return String;
            case Time:
                return DateTime;
            case DateTimeOffset:
                return DateTimeOffset;
            // Unrecognised names give null, so the caller can tell an unknown type apart from a
            // mapped one.
            default:
                return null;
        }
    }

    /// <summary>
    /// Converts a service data type to a database type.
    /// </summary>
    /// <param name="serviceDataType">       Service data type name.</param>
    /// <returns>A varchar2 when not determined.</returns>
    [return: NotNullIfNotNull("serviceDataType")]
    public static string ToDatabaseDataType(string serviceDataType)
    {
        if (string.IsNullOrEmpty(serviceDataType))
        {
            return null;
        }

        // Narrow numeric types are widened: byte and sbyte both give int16, single gives double,
        // and boolean is stored as char. Unlike the .NET mapping, time keeps its own time type
        // here.
        switch (serviceDataType.ToLower())
        {
            case Binary:
                return "blob";
            case Boolean:
                return "char";
            case Byte:
                return Int16;
            case Date:
                return DateTime;
            case DateTime:
                return DateTime;
            case Decimal:
                return Decimal;
            case Double:
                return Double;
            case Single:
                return Double;
            case Guid:
                return Guid;
            case Int16:
                return Int16;
            case Int32:
                return Int32;
            case Int64:
                return Int64;
            case SByte:
                return Int16;
            case String:
                return "varchar2";
            case Time:
                return Time;
            case DateTimeOffset:
                return DateTimeOffset;
            // Any unknown name, such as "xml", falls back to varchar2, so a non-empty input always
            // gets a non-null result.
            default:
                return "varchar2";
        }
    }
}
