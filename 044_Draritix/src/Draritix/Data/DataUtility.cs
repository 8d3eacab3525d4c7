using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Conversions of loosely typed values, as found in result sets, parameters and texts of platforms, into
/// typed values with one rule for every culture, and other helpers on values of the data layer.
/// </summary>
/// <remarks>
/// Null, <see cref="DBNull"/> and the empty text mean "no value" and give null. Texts are parsed in the
/// invariant culture, so the same text gives the same value on every machine.
/// </remarks>
public static partial class DataUtility
{
    private const string MSG_INVARIANT_CULTURE_NOTATION_PAR2 = "The value '{0}' is not a valid {1}.";
    private const string HINT_REAL_NOTATION = "Use decimal dot '.' as a decimal separator and comma ',' as a thousands separator.";

    private const NumberStyles IntegerStyles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands;
    private const NumberStyles RealStyles = IntegerStyles | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;

    /// <summary>
    /// Start of the Unix epoch, 1 January 1970, in UTC.
    /// </summary>
    public static readonly DateTime StartOfUnixEpochUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Start of the day numbers of Excel: day 1 is 1 January 1900, and Excel counts 29 February 1900 as a day.
    /// </summary>
    private static readonly DateTime ExcelDayZero = new DateTime(1899, 12, 30);

    /// <summary>
    /// Returns the last error of the database of the current data context; set by the data context.
    /// </summary>
    public static GetLastErrorEventHandler GetLastErrorCallBack { get; set; }

    /// <summary>
    /// Name of the user of the operating system with the domain, as 'DOMAIN\user'.
    /// </summary>
    public static string UserNameWithDomain => Environment.UserDomainName + "\\" + Environment.UserName;

    #region Conversions

    /// <summary>
    /// Whether the value means "no value": null, <see cref="DBNull"/> or the empty text.
    /// </summary>
    private static bool IsMissing(object value)
    {
        return value == null || value == DBNull.Value || value is string { Length: 0 };
    }

    /// <summary>
    /// Refuses a byte array as a number: binary data has no numeric meaning.
    /// </summary>
    private static void RefuseBytes(GlobalState owner, ExecutionOptions executionOptions, object value, string typeName)
    {
        if (value is byte[] bytes)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendut001", $"A value of {bytes.Length:N0} bytes can not be converted to a {typeName}.");
        }
    }

    /// <summary>
    /// Converts a value to a number with a parser for texts and a conversion for other values, reporting a
    /// value that is no number of the type as a validation error.
    /// </summary>
    private static T? ConvertToNumber<T>(GlobalState owner, ExecutionOptions executionOptions, object value, string typeName, Func<string, T> parse, Func<object, T> convert)
        where T : struct
    {
        if (IsMissing(value))
        {
            return null;
        }

        if (value is T typed)
        {
            return typed;
        }

        RefuseBytes(owner, executionOptions, value, typeName);

        try
        {
            switch (value)
            {
                case string text:
                    return parse(text);
                case bool boolean:
                    return convert(boolean ? 1 : 0);
                case char character:
                    return parse(character.ToString());
                case BigInteger bigInteger:
                    return convert((decimal)bigInteger);
                default:
                    return convert(value);
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-convert-val", value);

            throw new ValidationException(owner, executionOptions, "itgendut002", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, value, typeName), HINT_REAL_NOTATION, innerException: ex);
        }
    }

    /// <summary>
    /// Converts a value to a decimal; null for no value.
    /// </summary>
    public static decimal? ConvertToDecimal(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "decimal", s => decimal.Parse(s, RealStyles, CultureInfo.InvariantCulture), v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to a decimal, parsing a text in the notation of the format provider; null for no value.
    /// </summary>
    public static decimal? ConvertToDecimal(GlobalState owner, ExecutionOptions executionOptions, object value, IFormatProvider formatProvider)
    {
        return ConvertToNumber(owner, executionOptions, value, "decimal", s => decimal.Parse(s, RealStyles, formatProvider), v => Convert.ToDecimal(v, formatProvider));
    }

    /// <summary>
    /// Converts a value to a decimal; null for no value.
    /// </summary>
    public static decimal? ConvertToDecimal(object value)
    {
        return ConvertToDecimal(GlobalState.ForMethod(nameof(ConvertToDecimal)), new ExecutionOptions(nameof(ConvertToDecimal)), value);
    }

    /// <summary>
    /// Converts a value to a double; null for no value.
    /// </summary>
    public static double? ConvertToDouble(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "double", s => double.Parse(s, RealStyles, CultureInfo.InvariantCulture), v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to a double, parsing a text in the notation of the format provider; null for no value.
    /// </summary>
    public static double? ConvertToDouble(GlobalState owner, ExecutionOptions executionOptions, object value, IFormatProvider formatProvider)
    {
        return ConvertToNumber(owner, executionOptions, value, "double", s => double.Parse(s, RealStyles, formatProvider), v => Convert.ToDouble(v, formatProvider));
    }

    /// <summary>
    /// Converts a value to a float; null for no value.
    /// </summary>
    public static float? ConvertToFloat(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "float", s => float.Parse(s, RealStyles, CultureInfo.InvariantCulture), v => Convert.ToSingle(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to a float, parsing a text in the notation of the format provider; null for no value.
    /// </summary>
    public static float? ConvertToFloat(GlobalState owner, ExecutionOptions executionOptions, object value, IFormatProvider formatProvider)
    {
        return ConvertToNumber(owner, executionOptions, value, "float", s => float.Parse(s, RealStyles, formatProvider), v => Convert.ToSingle(v, formatProvider));
    }

    /// <summary>
    /// Converts a value to an integer of 32 bits; null for no value. A text may hold a whole number with decimals, such as '12.0'.
    /// </summary>
    public static int? ConvertToInt32(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "integer", s => int.TryParse(s, IntegerStyles, CultureInfo.InvariantCulture, out int i) ? i : checked((int)WholeNumber(s)), v => Convert.ToInt32(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to an integer of 64 bits; null for no value.
    /// </summary>
    public static long? ConvertToLong(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "long", s => long.TryParse(s, IntegerStyles, CultureInfo.InvariantCulture, out long l) ? l : checked((long)WholeNumber(s)), v => Convert.ToInt64(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to an integer of 16 bits; null for no value.
    /// </summary>
    public static short? ConvertToShort(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "short", s => short.TryParse(s, IntegerStyles, CultureInfo.InvariantCulture, out short i) ? i : checked((short)WholeNumber(s)), v => Convert.ToInt16(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to a byte; null for no value.
    /// </summary>
    public static byte? ConvertToByte(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "byte", s => byte.Parse(s, IntegerStyles, CultureInfo.InvariantCulture), v => Convert.ToByte(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to a signed byte; null for no value.
    /// </summary>
    public static sbyte? ConvertToSByte(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "sbyte", s => sbyte.Parse(s, IntegerStyles, CultureInfo.InvariantCulture), v => Convert.ToSByte(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to an unsigned integer of 16 bits; null for no value.
    /// </summary>
    public static ushort? ConvertToUShort(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "ushort", s => ushort.Parse(s, IntegerStyles, CultureInfo.InvariantCulture), v => Convert.ToUInt16(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to an unsigned integer of 32 bits; null for no value.
    /// </summary>
    public static uint? ConvertToUInt32(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "uint", s => uint.Parse(s, IntegerStyles, CultureInfo.InvariantCulture), v => Convert.ToUInt32(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Converts a value to an unsigned integer of 64 bits; null for no value.
    /// </summary>
    public static ulong? ConvertToULong(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToNumber(owner, executionOptions, value, "ulong", s => ulong.Parse(s, IntegerStyles, CultureInfo.InvariantCulture), v => Convert.ToUInt64(v, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The whole number a text with decimals holds, such as 12 for '12.0'; an error for '12.5'.
    /// </summary>
    private static decimal WholeNumber(string text)
    {
        decimal value = decimal.Parse(text, RealStyles, CultureInfo.InvariantCulture);

        if (value != decimal.Truncate(value))
        {
            throw new FormatException($"The value '{text}' is not a whole number.");
        }

        return value;
    }

    /// <summary>
    /// Converts a value to a boolean; null for no value. Texts such as true, yes, y, on and 1 give true and false, no,
    /// n, off and 0 give false; a number gives true unless it is zero.
    /// </summary>
    public static bool? ConvertToBoolean(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (IsMissing(value))
        {
            return null;
        }

        switch (value)
        {
            case bool boolean:
                return boolean;
            case string text:
                return DataBasicUtility.ConvertToBoolean(owner, executionOptions, text);
            case char character:
                return DataBasicUtility.ConvertToBoolean(owner, executionOptions, character.ToString());
            case byte[]:
                RefuseBytes(owner, executionOptions, value, "boolean");
                return null;
            default:
                return ConvertToDecimal(owner, executionOptions, value) != 0m;
        }
    }

    /// <summary>
    /// Converts a value to a boolean; null for no value.
    /// </summary>
    public static bool? ConvertToBoolean(object value)
    {
        return ConvertToBoolean(GlobalState.ForMethod(nameof(ConvertToBoolean)), new ExecutionOptions(nameof(ConvertToBoolean)), value);
    }

    /// <summary>
    /// Whether a flag text holds a boolean as one character: Y or N.
    /// </summary>
    public static bool IsBooleanChar(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        return value == "Y" || value == "N";
    }

    /// <summary>
    /// Whether a text means true: true, yes, y, on or 1; a text that is no boolean gives the default.
    /// </summary>
    public static bool IsTrue(GlobalState owner, ExecutionOptions executionOptions, string value, bool flag1binaryValueUndefined)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return flag1binaryValueUndefined;
        }

        switch (value.Trim().ToLowerInvariant())
        {
            case "true":
            case "yes":
            case "y":
            case "on":
            case "1":
                return true;
            case "false":
            case "no":
            case "n":
            case "off":
            case "0":
                return false;
            default:
                return flag1binaryValueUndefined;
        }
    }

    /// <summary>
    /// Converts a value to a text in the invariant culture; null for null and <see cref="DBNull"/>.
    /// </summary>
    public static string ConvertToString(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (value == null || value == DBNull.Value)
        {
            return null;
        }

        return value switch
        {
            string text => text,
            char[] characters => new string(characters),
            byte[] bytes => Convert.ToBase64String(bytes),
            bool boolean => boolean ? "True" : "False",
            _ => DataBasicUtility.ConvertToString(owner, executionOptions, value)
        };
    }

    /// <summary>
    /// Converts a value to a text in the invariant culture; null for null and <see cref="DBNull"/>.
    /// </summary>
    public static string ConvertToString(object value)
    {
        return ConvertToString(GlobalState.ForMethod(nameof(ConvertToString)), new ExecutionOptions(nameof(ConvertToString)), value);
    }

    /// <summary>
    /// Converts a value to a character: the only character of a text; null for no value.
    /// </summary>
    public static char? ConvertToChar(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (IsMissing(value))
        {
            return null;
        }

        switch (value)
        {
            case char character:
                return character;
            case string { Length: 1 } text:
                return text[0];
            case string text:
                throw new ValidationException(owner, executionOptions, "itgendut003", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, text, "character"));
            default:
                return Convert.ToChar(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Converts a value to an array of characters; null for null.
    /// </summary>
    public static char[] ConvertToCharArray(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (value == null || value == DBNull.Value)
        {
            return null;
        }

        return value as char[] ?? ConvertToString(owner, executionOptions, value)?.ToCharArray();
    }

    /// <summary>
    /// Converts a value to bytes: a text is read as Base64 when it is, else as UTF-8; null for null.
    /// </summary>
    public static byte[] ConvertToByteArr(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        switch (value)
        {
            case null:
                return null;
            case DBNull:
                return null;
            case byte[] bytes:
                return bytes;
            case Guid guid:
                return guid.ToByteArray();
            case string text:
                {
                    var buffer = new byte[text.Length];

                    return Convert.TryFromBase64String(text, buffer, out int written) ? buffer.Take(written).ToArray() : Encoding.UTF8.GetBytes(text);
                }
            default:
                return Encoding.UTF8.GetBytes(ConvertToString(owner, executionOptions, value));
        }
    }

    /// <summary>
    /// Converts a value to bytes; null for null.
    /// </summary>
    public static byte[] ConvertToByteArr(object value)
    {
        return ConvertToByteArr(GlobalState.ForMethod(nameof(ConvertToByteArr)), new ExecutionOptions(nameof(ConvertToByteArr)), value);
    }

    /// <summary>
    /// Converts a value to a unique identifier; null for no value.
    /// </summary>
    public static Guid? ConvertToGuid(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (IsMissing(value))
        {
            return null;
        }

        switch (value)
        {
            case Guid guid:
                return guid;
            case byte[] { Length: 16 } bytes:
                return new Guid(bytes);
            case string text when Guid.TryParse(text.Trim(), out Guid parsed):
                return parsed;
            default:
                throw new ValidationException(owner, executionOptions, "itgendut004", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, value, "unique identifier"));
        }
    }

    /// <summary>
    /// Converts a value to a moment; null for no value. Texts are read in the invariant culture, also in ISO 8601.
    /// </summary>
    public static DateTime? ConvertToDateTime(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (IsMissing(value))
        {
            return null;
        }

        switch (value)
        {
            case DateTime dateTime:
                return dateTime;
            case DateTimeOffset dateTimeOffset:
                return dateTimeOffset.UtcDateTime;
            case DateOnly date:
                return date.ToDateTime(TimeOnly.MinValue);
            case string text:
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.RoundtripKind, out DateTime parsed))
                {
                    return parsed;
                }

                throw new ValidationException(owner, executionOptions, "itgendut005", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, text, "date and time"), "Use the notation yyyy-MM-dd HH:mm:ss.");
            default:
                RefuseBytes(owner, executionOptions, value, "date and time");
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Converts a value to a moment, reading a text in the format given, such as 'dd/MM/yyyy'; null for no value.
    /// </summary>
    public static DateTime? ConvertToDateTime(GlobalState owner, ExecutionOptions executionOptions, object value, string format)
    {
        if (value is string text && !string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(format))
        {
            if (DateTime.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed))
            {
                return parsed;
            }

            throw new ValidationException(owner, executionOptions, "itgendut006", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, text, "date and time"), $"Use the notation {format}.");
        }

        return ConvertToDateTime(owner, executionOptions, value);
    }

    /// <summary>
    /// Converts a value to a moment, reading a text in the notation of the format provider (in the format given, when
    /// given); null for no value.
    /// </summary>
    public static DateTime? ConvertToDateTime(GlobalState owner, ExecutionOptions executionOptions, object value, string format, IFormatProvider formatProvider)
    {
        if (value is string text && !string.IsNullOrWhiteSpace(text))
        {
            return string.IsNullOrEmpty(format)
                ? DateTime.Parse(text.Trim(), formatProvider)
                : DateTime.ParseExact(text.Trim(), format, formatProvider);
        }

        return ConvertToDateTime(owner, executionOptions, value);
    }

    /// <summary>
    /// Converts a value to a moment; null for no value.
    /// </summary>
    public static DateTime? ConvertToDateTime(object value)
    {
        return ConvertToDateTime(GlobalState.ForMethod(nameof(ConvertToDateTime)), new ExecutionOptions(nameof(ConvertToDateTime)), value);
    }

    /// <summary>
    /// Converts a value to a moment with its offset from UTC; null for no value. A moment without kind is taken as UTC.
    /// </summary>
    public static DateTimeOffset? ConvertToDateTimeOffset(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        if (IsMissing(value))
        {
            return null;
        }

        switch (value)
        {
            case DateTimeOffset dateTimeOffset:
                return dateTimeOffset;
            case string text when DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeUniversal, out DateTimeOffset parsed):
                return parsed;
            default:
                DateTime dateTime = ConvertToDateTime(owner, executionOptions, value).Value;

                return new DateTimeOffset(dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime);
        }
    }

    /// <summary>
    /// Converts a value to a duration; null for no value. A number is a number of days, as in SQL date arithmetic.
    /// </summary>
    public static TimeSpan? ConvertToTimeSpan(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertToTimeSpan(owner, executionOptions, value, null);
    }

    /// <summary>
    /// Converts a value to a duration, reading a text in the format given when there is one; null for no value.
    /// </summary>
    public static TimeSpan? ConvertToTimeSpan(GlobalState owner, ExecutionOptions executionOptions, object value, string format)
    {
        if (IsMissing(value))
        {
            return null;
        }

        switch (value)
        {
            case TimeSpan timeSpan:
                return timeSpan;
            case TimeOnly time:
                return time.ToTimeSpan();
            case string text:
                {
                    bool parsed = string.IsNullOrEmpty(format)
                        ? TimeSpan.TryParse(text.Trim(), CultureInfo.InvariantCulture, out TimeSpan result)
                        : TimeSpan.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, out result);

                    if (parsed)
                    {
                        return result;
                    }

                    throw new ValidationException(owner, executionOptions, "itgendut007", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, text, "duration"), "Use the notation d.hh:mm:ss.");
                }
            default:
                return TimeSpan.FromDays((double)ConvertToDecimal(owner, executionOptions, value).Value);
        }
    }

    /// <summary>
    /// Returns the value as an object, a missing value as null.
    /// </summary>
    public static object ConvertToObject(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return value == DBNull.Value ? null : value;
    }

    /// <summary>
    /// Converts a value to the type; null for no value of a nullable or reference type.
    /// </summary>
    public static T ConvertTo<T>(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        return ConvertTo<T>(owner, executionOptions, value, null, false);
    }

    /// <summary>
    /// Converts a value to the type, reading a text in the format given when there is one.
    /// </summary>
    public static T ConvertTo<T>(GlobalState owner, ExecutionOptions executionOptions, object value, string format, bool isArray)
    {
        object result = ConvertTo(owner, executionOptions, typeof(T), value, format, isArray);

        return result == null ? default : (T)result;
    }

    /// <summary>
    /// Converts a value to the type; null for no value.
    /// </summary>
    public static object ConvertTo(GlobalState owner, ExecutionOptions executionOptions, Type type, object value)
    {
        return ConvertTo(owner, executionOptions, type, value, null, false);
    }

    /// <summary>
    /// Converts a value to the type, reading a text in the format given when there is one; null for no value.
    /// </summary>
    public static object ConvertTo(GlobalState owner, ExecutionOptions executionOptions, Type type, object value, string format)
    {
        return ConvertTo(owner, executionOptions, type, value, format, false);
    }

    /// <summary>
    /// Converts a value to the type of the .NET data type name, such as 'decimal' or 'datetime'.
    /// </summary>
    public static object ConvertTo(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType, object value, string format = null, bool isArray = false)
    {
        return ConvertTo(owner, executionOptions, DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false), value, format, isArray);
    }

    /// <summary>
    /// Converts a value to the type, reading a text in the format given when there is one; null for no value.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Type to convert to; null leaves the value as it is.</param>
    /// <param name="value">Value to convert.</param>
    /// <param name="format">Format of a text for a moment or duration; null for the invariant notation.</param>
    /// <param name="isArray">Whether the value is a list of values of the type, each converted.</param>
    public static object ConvertTo(GlobalState owner, ExecutionOptions executionOptions, Type type, object value, string format, bool isArray)
    {
        if (type == null)
        {
            return ConvertToObject(owner, executionOptions, value);
        }

        if (isArray && value is IEnumerable values && value is not string && value is not byte[])
        {
            Type elementType = type.IsArray ? type.GetElementType() : type;

            return values.Cast<object>().Select(element => ConvertTo(owner, executionOptions, elementType, element, format, false)).ToArray();
        }

        Type target = Nullable.GetUnderlyingType(type) ?? type;

        if (value != null && target.IsInstanceOfType(value))
        {
            return value;
        }

        if (target == typeof(string)) return ConvertToString(owner, executionOptions, value);
        if (target == typeof(decimal)) return ConvertToDecimal(owner, executionOptions, value);
        if (target == typeof(int)) return ConvertToInt32(owner, executionOptions, value);
        if (target == typeof(long)) return ConvertToLong(owner, executionOptions, value);
        if (target == typeof(short)) return ConvertToShort(owner, executionOptions, value);
        if (target == typeof(byte)) return ConvertToByte(owner, executionOptions, value);
        if (target == typeof(sbyte)) return ConvertToSByte(owner, executionOptions, value);
        if (target == typeof(ushort)) return ConvertToUShort(owner, executionOptions, value);
        if (target == typeof(uint)) return ConvertToUInt32(owner, executionOptions, value);
        if (target == typeof(ulong)) return ConvertToULong(owner, executionOptions, value);
        if (target == typeof(double)) return ConvertToDouble(owner, executionOptions, value);
        if (target == typeof(float)) return ConvertToFloat(owner, executionOptions, value);
        if (target == typeof(bool)) return ConvertToBoolean(owner, executionOptions, value);
        if (target == typeof(char)) return ConvertToChar(owner, executionOptions, value);
        if (target == typeof(Guid)) return ConvertToGuid(owner, executionOptions, value);
        if (target == typeof(DateTime)) return ConvertToDateTime(owner, executionOptions, value, format);
        if (target == typeof(DateTimeOffset)) return ConvertToDateTimeOffset(owner, executionOptions, value);
        if (target == typeof(TimeSpan)) return ConvertToTimeSpan(owner, executionOptions, value, format);
        if (target == typeof(byte[])) return ConvertToByteArr(owner, executionOptions, value);
        if (target == typeof(char[])) return ConvertToCharArray(owner, executionOptions, value);
        if (target == typeof(object)) return ConvertToObject(owner, executionOptions, value);

        if (IsMissing(value))
        {
            return null;
        }

        if (target.IsEnum)
        {
            return value is string text ? Enum.Parse(target, text, true) : Enum.ToObject(target, ConvertToLong(owner, executionOptions, value).Value);
        }

        try
        {
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
        catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
        {
            throw new ValidationException(owner, executionOptions, "itgendut008", StringifyFormat.FormatSafe(MSG_INVARIANT_CULTURE_NOTATION_PAR2, value, target.Name), innerException: ex);
        }
    }

    /// <summary>
    /// The default value of the type: null for reference and nullable types.
    /// </summary>
    public static object GetDefault(GlobalState owner, ExecutionOptions executionOptions, Type type)
    {
        return type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
    }

    /// <summary>
    /// A value of the .NET data type, as an example in documentation; null for an unknown type.
    /// </summary>
    public static object GetTypeSampleValue(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType)
    {
        Type type = Nullable.GetUnderlyingType(DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false)) ?? DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false);

        if (type == typeof(string)) return "text";
        if (type == typeof(DateTime)) return new DateTime(2000, 1, 31, 12, 0, 0);
        if (type == typeof(DateTimeOffset)) return new DateTimeOffset(2000, 1, 31, 12, 0, 0, TimeSpan.Zero);
        if (type == typeof(TimeSpan)) return TimeSpan.FromHours(1);
        if (type == typeof(bool)) return true;
        if (type == typeof(Guid)) return Guid.Empty;
        if (type == typeof(byte[])) return new byte[] { 0 };
        if (type == typeof(char)) return 'a';

        return type != null && IsNumericType(owner, executionOptions, type) ? Convert.ChangeType(1, type, CultureInfo.InvariantCulture) : null;
    }

    /// <summary>
    /// Whether the type is a number, also when nullable.
    /// </summary>
    public static bool IsNumericType(GlobalState owner, ExecutionOptions executionOptions, Type type)
    {
        if (type == null)
        {
            return false;
        }

        switch (Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type))
        {
            case TypeCode.Byte:
            case TypeCode.SByte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The type of a .NET type name, such as 'System.Int32'; null when unknown and not required.
    /// </summary>
    public static Type GetType(string typeName, bool throwOnError)
    {
        return string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, throwOnError);
    }

    /// <summary>
    /// Name of a type without namespace, such as "List&lt;String&gt;".
    /// </summary>
    public static string GetSimplifiedTypeName(GlobalState owner, ExecutionOptions executionOptions, Type type)
    {
        return DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, type);
    }

    /// <summary>
    /// Whether two values are equal, texts compared ordinal.
    /// </summary>
    public static bool AreEqual(GlobalState owner, ExecutionOptions executionOptions, object a, object b)
    {
        if (IsMissing(a) || IsMissing(b))
        {
            return IsMissing(a) && IsMissing(b);
        }

        return a is string textA && b is string textB ? string.Equals(textA, textB, StringComparison.Ordinal) : a.Equals(b);
    }

    #endregion

    #region Moments

    /// <summary>
    /// The moment in UTC: a local moment is converted, one without kind is taken as UTC.
    /// </summary>
    public static DateTime? ConvertDateTimeKindToUtc(GlobalState owner, ExecutionOptions executionOptions, DateTime? value)
    {
        if (!value.HasValue)
        {
            return null;
        }

        return value.Value.Kind switch
        {
            DateTimeKind.Local => value.Value.ToUniversalTime(),
            DateTimeKind.Unspecified => DateTime.SpecifyKind(value.Value, DateTimeKind.Utc),
            _ => value.Value
        };
    }

    /// <summary>
    /// Number of seconds since the start of the Unix epoch; null for no moment.
    /// </summary>
    public static long? ConvertToUnixEpoch(GlobalState owner, ExecutionOptions executionOptions, DateTime? value)
    {
        if (!value.HasValue)
        {
            return null;
        }

        return (long)Math.Floor((ConvertDateTimeKindToUtc(owner, executionOptions, value).Value - StartOfUnixEpochUtc).TotalSeconds);
    }

    /// <summary>
    /// The moment in UTC a number of seconds after the start of the Unix epoch; null for no number.
    /// </summary>
    public static DateTime? ConvertUnixEpochToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? value)
    {
        return value.HasValue ? StartOfUnixEpochUtc.AddSeconds(value.Value) : null;
    }

    /// <summary>
    /// The moment in UTC a number of milliseconds after the start of the Unix epoch; null for no number.
    /// </summary>
    public static DateTime? ConvertUnixEpochMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? value)
    {
        return value.HasValue ? StartOfUnixEpochUtc.AddMilliseconds(value.Value) : null;
    }

    /// <summary>
    /// The moment in UTC of a number of seconds or, when it is too large for seconds of this era, milliseconds after the
    /// start of the Unix epoch; null for no number.
    /// </summary>
    public static DateTime? ConvertUnixEpochOrMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? value)
    {
        // Ten billion seconds is the year 2286, while ten billion milliseconds is in 1970.
        return value.HasValue && Math.Abs(value.Value) >= 10_000_000_000L
            ? ConvertUnixEpochMilliToDateTime(owner, executionOptions, value)
            : ConvertUnixEpochToDateTime(owner, executionOptions, value);
    }

    /// <summary>
    /// Whether a moment in UTC is at most the number of seconds ago.
    /// </summary>
    public static bool AcceptableAgeUtc(GlobalState owner, ExecutionOptions executionOptions, DateTime? creationDateUtc, int? maximumAgeSeconds)
    {
        return creationDateUtc.HasValue && maximumAgeSeconds.HasValue && (DateTime.UtcNow - creationDateUtc.Value).TotalSeconds <= maximumAgeSeconds.Value;
    }

    /// <summary>
    /// The moment a number of months later, such as 29 February for one month after 31 January of a leap year; null when either is missing.
    /// </summary>
    public static DateTime? AddMonths(GlobalState owner, ExecutionOptions executionOptions, DateTime? value, int? months)
    {
        return value.HasValue && months.HasValue ? value.Value.AddMonths(months.Value) : null;
    }

    /// <summary>
    /// Number of months from the second moment to the first, with the part of a month as a fraction of 31 days;
    /// null when either is missing.
    /// </summary>
    public static decimal? MonthsBetween(GlobalState owner, ExecutionOptions executionOptions, DateTime? first, DateTime? second)
    {
        if (!first.HasValue || !second.HasValue)
        {
            return null;
        }

        DateTime a = first.Value;
        DateTime b = second.Value;

        decimal months = (a.Year - b.Year) * 12 + (a.Month - b.Month);

        // The same day of the month, or both the last day of their month, give whole months.
        bool aIsLastDay = a.Day == DateTime.DaysInMonth(a.Year, a.Month);
        bool bIsLastDay = b.Day == DateTime.DaysInMonth(b.Year, b.Month);

        if (a.Day == b.Day || (aIsLastDay && bIsLastDay))
        {
            return months;
        }

        decimal days = (a.Day - b.Day) + (decimal)(a.TimeOfDay - b.TimeOfDay).TotalDays;

        return months + days / 31m;
    }

    /// <summary>
    /// The day number of Excel of a moment, with the time of day as a fraction; null for no moment.
    /// </summary>
    public static decimal? GetExcelDay(GlobalState owner, ExecutionOptions executionOptions, DateTime? value)
    {
        return value.HasValue ? (decimal)(value.Value - ExcelDayZero).TotalDays : null;
    }

    /// <summary>
    /// The week of the year of a moment in ISO 8601.
    /// </summary>
    public static int GetIso8601WeekOfYear(GlobalState owner, ExecutionOptions executionOptions, DateTime value)
    {
        return ISOWeek.GetWeekOfYear(value);
    }

    /// <summary>
    /// The day of the week of a moment in ISO 8601: 1 for Monday to 7 for Sunday.
    /// </summary>
    public static int GetIso8601DayOfWeek(GlobalState owner, ExecutionOptions executionOptions, DateTime value)
    {
        return value.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)value.DayOfWeek;
    }

    /// <summary>
    /// The date of a moment in RFC 3339, such as '2020-01-31'; null for no moment.
    /// </summary>
    public static string ToRfc3339DateString(GlobalState owner, ExecutionOptions executionOptions, DateTime? value)
    {
        return value?.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A moment in RFC 3339 with its offset, such as '2020-01-31T12:00:00+01:00' or with 'Z' for UTC; null for no moment.
    /// </summary>
    public static string ToRfc3339DateTimeString(GlobalState owner, ExecutionOptions executionOptions, DateTime? value)
    {
        if (!value.HasValue)
        {
            return null;
        }

        return value.Value.Kind == DateTimeKind.Utc
            ? value.Value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFF'Z'", CultureInfo.InvariantCulture)
            : value.Value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A moment converted to UTC in RFC 3339, such as '2020-01-31T11:00:00Z'; null for no moment.
    /// </summary>
    public static string ToRfc3339UtcDateTimeString(GlobalState owner, ExecutionOptions executionOptions, DateTime? value)
    {
        return ToRfc3339DateTimeString(owner, executionOptions, ConvertDateTimeKindToUtc(owner, executionOptions, value));
    }

    /// <summary>
    /// Reads a moment in RFC 3339, also a date alone; a moment with an offset is given in local time.
    /// </summary>
    /// <returns>Whether the text is a moment in RFC 3339.</returns>
    public static bool TryParseRfc3339Date(GlobalState owner, ExecutionOptions executionOptions, string rfc3339text, out DateTime? result)
    {
        result = null;

        if (string.IsNullOrWhiteSpace(rfc3339text))
        {
            return false;
        }

        if (DateTimeOffset.TryParseExact(rfc3339text.Trim(), Rfc3339Formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset parsed))
        {
            result = rfc3339text.Trim().Length == 10 ? parsed.Date : parsed.LocalDateTime;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads a moment in RFC 3339 and gives it in UTC.
    /// </summary>
    /// <returns>Whether the text is a moment in RFC 3339.</returns>
    public static bool TryParseRfc3339UtcDate(GlobalState owner, ExecutionOptions executionOptions, string rfc3339text, out DateTime? result)
    {
        result = null;

        if (string.IsNullOrWhiteSpace(rfc3339text)
            || !DateTimeOffset.TryParseExact(rfc3339text.Trim(), Rfc3339Formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset parsed))
        {
            return false;
        }

        result = parsed.UtcDateTime;

        return true;
    }

    /// <summary>
    /// The notations of RFC 3339: a date, and a moment with fractions of seconds and an offset or 'Z'.
    /// </summary>
    private static readonly string[] Rfc3339Formats =
    {
        "yyyy'-'MM'-'dd",
        "yyyy'-'MM'-'dd'T'HH':'mm':'ssK",
        "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK",
        "yyyy'-'MM'-'dd'T'HH':'mm':'ss",
        "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFF"
    };

    #endregion

    #region Texts

    /// <summary>
    /// Whether a text may be JSON: it starts, after white space, with '{' or '['.
    /// </summary>
    public static bool IsTextPossiblyJson(string text)
    {
        string trimmed = text?.TrimStart();

        return !string.IsNullOrEmpty(trimmed) && (trimmed[0] == '{' || trimmed[0] == '[');
    }

    /// <summary>
    /// Whether a text may be HTML: it starts, after white space, with a tag such as '&lt;html' or '&lt;!DOCTYPE html'.
    /// </summary>
    public static bool IsTextPossiblyHtml(string text)
    {
        string trimmed = text?.TrimStart();

        return !string.IsNullOrEmpty(trimmed)
               && (trimmed.StartsWith("<html", StringComparison.OrdinalIgnoreCase) || trimmed.StartsWith("<!DOCTYPE html", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Whether a text holds ASCII characters only.
    /// </summary>
    public static bool IsASCII(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        return value != null && value.All(c => c < 128);
    }

    /// <summary>
    /// Whether a text holds hexadecimal digits only.
    /// </summary>
    public static bool IsHexaDecimal(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        return !string.IsNullOrEmpty(value) && value.All(Uri.IsHexDigit);
    }

    /// <summary>
    /// A text retrieved from a platform without the control characters that do not belong in a text, and trimmed.
    /// </summary>
    public static string CleanRetrievedString(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        if (value == null)
        {
            return null;
        }

        return new string(value.Where(c => !char.IsControl(c) || c == '\r' || c == '\n' || c == '\t').ToArray()).Trim();
    }

    /// <summary>
    /// Joins the values with the separator, leaving out the nulls; null for no values.
    /// </summary>
    public static string StringJoinSafe(GlobalState owner, ExecutionOptions executionOptions, string separator, IEnumerable<string> values)
    {
        return values == null ? null : string.Join(separator, values.Where(c => c != null));
    }

    /// <summary>
    /// The member of the enumeration named or numbered by the text; null for a null or empty text,
    /// and, when <paramref name="convertArgumentExceptionToNull"/>, also for a text that names no
    /// member (instead of the <see cref="ArgumentException"/> of <see cref="Enum.Parse(Type, string, bool)"/>).
    /// </summary>
    public static object EnumParse(GlobalState owner, ExecutionOptions executionOptions, Type enumType, string value, bool ignoreCase, bool convertArgumentExceptionToNull)
    {
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        try
        {
            return Enum.Parse(enumType, value, ignoreCase);
        }
        catch (ArgumentException) when (convertArgumentExceptionToNull)
        {
            return null;
        }
    }

    /// <summary>
    /// The member of the enumeration named by the text, case sensitive; see the overload with ignoreCase.
    /// </summary>
    public static object EnumParse(GlobalState owner, ExecutionOptions executionOptions, Type enumType, string value, bool convertArgumentExceptionToNull)
    {
        return EnumParse(owner, executionOptions, enumType, value, false, convertArgumentExceptionToNull);
    }

    /// <summary>
    /// The translation of the key, or the default text when it has none.
    /// </summary>
    public static string GetTranslationWithDefault(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.ITranslator translator, string key, string defaultText)
    {
        if (translator == null)
        {
            return defaultText;
        }

        string translation = translator.GetTranslationOfKey(owner, executionOptions, key);

        return string.IsNullOrEmpty(translation) || translation == key ? defaultText : translation;
    }

    /// <summary>
    /// The translation of the key, or the default text when it has none.
    /// </summary>
    public static string GetTranslationWithDefault(GlobalState owner, ExecutionOptions executionOptions, ITranslationsHelper translations, string key, string defaultText)
    {
        if (translations == null)
        {
            return defaultText;
        }

        string translation = translations.GetTranslationOfKey(owner, executionOptions, key, out bool found);

        return !found || string.IsNullOrEmpty(translation) ? defaultText : translation;
    }

    /// <summary>
    /// Describes a change of a value for a transaction log: 'set to ...', 'cleared' or 'unchanged'.
    /// </summary>
    public static string GetNullNotNullTransactionText(GlobalState owner, ExecutionOptions executionOptions, object oldValue, object newValue)
    {
        if (AreEqual(owner, executionOptions, oldValue, newValue))
        {
            return "unchanged";
        }

        return IsMissing(newValue) ? "cleared" : "set to '" + ConvertToString(owner, executionOptions, newValue) + "'";
    }

    /// <summary>
    /// The bytes as octal escapes, as PostgreSQL reads bytes in text: each byte as a backslash and three digits.
    /// </summary>
    public static string ConvertBytesToOctalString(GlobalState owner, ExecutionOptions executionOptions, byte[] bytes)
    {
        if (bytes == null)
        {
            return null;
        }

        var builder = new StringBuilder(bytes.Length * 4);

        foreach (byte b in bytes)
        {
            builder.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
        }

        return builder.ToString();
    }

    /// <summary>
    /// A text with the escapes of Unicode replaced by their characters, such as '\00e9' by 'é' and '\+01F600' by an emoji.
    /// </summary>
    public static string Unistr(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        if (value == null)
        {
            return null;
        }

        var builder = new StringBuilder(value.Length);

        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];

            if (c == '\\' && i + 1 < value.Length && value[i + 1] == '\\')
            {
                builder.Append('\\');
                i++;
            }
            else if (c == '\\' && i + 7 < value.Length && value[i + 1] == '+' && int.TryParse(value.AsSpan(i + 2, 6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int longCode))
            {
                builder.Append(char.ConvertFromUtf32(longCode));
                i += 7;
            }
            else if (c == '\\' && i + 4 < value.Length && int.TryParse(value.AsSpan(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
            {
                builder.Append((char)code);
                i += 4;
            }
            else if (c == '\\')
            {
                throw new ValidationException(owner, executionOptions, "itgendut009", $"The text '{value}' has an escape at position {i + 1:N0} that is no Unicode character.", "Use \\XXXX or \\+XXXXXX with hexadecimal digits, or \\\\ for a backslash.");
            }
            else
            {
                builder.Append(c);
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Transforms an XML document with an XSL transformation.
    /// </summary>
    public static string XmlTransform(GlobalState owner, ExecutionOptions executionOptions, string xml, string xslt)
    {
        if (xml == null || xslt == null)
        {
            return null;
        }

        var transform = new XslCompiledTransform();

        using (var xsltReader = XmlReader.Create(new StringReader(xslt), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
        {
            transform.Load(xsltReader);
        }

        using var xmlReader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit });
        using var writer = new StringWriter(CultureInfo.InvariantCulture);

        transform.Transform(xmlReader, null, writer);

        return writer.ToString();
    }

    /// <summary>
    /// Reads an object from its XML serialization; null for no text.
    /// </summary>
    public static T FromXml<T>(string xml)
    {
        if (string.IsNullOrWhiteSpace(xml))
        {
            return default;
        }

        using var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit });

        return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
    }

    /// <summary>
    /// Whether a text is a valid IBAN: its country code, check digits and the remainder 1 of modulo 97.
    /// </summary>
    public static bool IsValidIban(GlobalState owner, ExecutionOptions executionOptions, string value, bool removeSpaces)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        string iban = (removeSpaces ? value.Replace(" ", string.Empty) : value).ToUpperInvariant();

        if (iban.Length < 15 || iban.Length > 34 || !iban.All(char.IsLetterOrDigit) || !char.IsLetter(iban[0]) || !char.IsLetter(iban[1]) || !char.IsDigit(iban[2]) || !char.IsDigit(iban[3]))
        {
            return false;
        }

        string rearranged = iban.Substring(4) + iban.Substring(0, 4);

        int remainder = 0;

        foreach (char c in rearranged)
        {
            int digitValue = char.IsDigit(c) ? c - '0' : c - 'A' + 10;

            remainder = (digitValue > 9 ? remainder * 100 + digitValue : remainder * 10 + digitValue) % 97;
        }

        return remainder == 1;
    }

    /// <summary>
    /// A name made safe as an identifier of an object and unique among the names used: characters other than letters,
    /// digits and underscores become underscores, a name starting with a digit gets the prefix, and a number is added
    /// when the name is used already. The name is added to the names used.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="name">Name suggested.</param>
    /// <param name="usedNames">Names used already, compared case insensitive; null when there are none to respect.</param>
    /// <param name="prefix">Prefix of a name that does not start with a letter or underscore.</param>
    public static string NormalizeObjectName(GlobalState owner, ExecutionOptions executionOptions, string name, ISet<string> usedNames, string prefix)
    {
        return NormalizeName(name, usedNames, null, prefix);
    }

    /// <summary>
    /// A name made safe as the name of a parameter, with the prefix "p" where it does not start with a letter.
    /// </summary>
    public static string NormalizeParameterName(GlobalState owner, ExecutionOptions executionOptions, string name, ISet<string> usedNames, char sqlPrefixParameter)
    {
        return NormalizeParameterName(owner, executionOptions, name, usedNames, sqlPrefixParameter, "p");
    }

    /// <summary>
    /// A name made safe as the name of a parameter, like <see cref="NormalizeObjectName"/>; the parameter prefix of the
    /// platform that the name starts with is kept, as the statement's text names the parameter with it.
    /// </summary>
    public static string NormalizeParameterName(GlobalState owner, ExecutionOptions executionOptions, string name, ISet<string> usedNames, char sqlPrefixParameter, string prefix)
    {
        string result = NormalizeName(name?.TrimStart(sqlPrefixParameter), usedNames, sqlPrefixParameter, prefix);
        return name?.Length > 0 && name[0] == sqlPrefixParameter ? sqlPrefixParameter + result : result;
    }

    private static string NormalizeName(string name, ISet<string> usedNames, char? sqlPrefixParameter, string prefix)
    {
        var builder = new StringBuilder(name?.Length ?? 0);

        foreach (char c in name ?? string.Empty)
        {
            builder.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
        }

        if (builder.Length == 0 || !(char.IsLetter(builder[0]) || builder[0] == '_'))
        {
            builder.Insert(0, prefix);
        }

        string result = builder.ToString();

        if (usedNames != null)
        {
            string candidate = result;

            for (int suffix = 2; usedNames.Contains(candidate, StringComparer.OrdinalIgnoreCase); suffix++)
            {
                candidate = result + "_" + suffix.ToString(CultureInfo.InvariantCulture);
            }

            result = candidate;

            usedNames.Add(result);
        }

        return result;
    }

    /// <summary>
    /// A unique name of a context in a SQL statement, such as the label of a loop: the kind with a short unique number.
    /// </summary>
    public static string GetSqlContext(GlobalState owner, ExecutionOptions executionOptions, string kind)
    {
        return GetSqlContext(owner, executionOptions, kind, null);
    }

    /// <summary>
    /// A unique name of a context in a SQL statement, such as the label of a loop, with what it is about.
    /// </summary>
    public static string GetSqlContext(GlobalState owner, ExecutionOptions executionOptions, string kind, object about)
    {
        long number = System.Threading.Interlocked.Increment(ref sqlContextCounter);

        return about == null
            ? $"{kind}#{number.ToString(CultureInfo.InvariantCulture)}"
            : $"{kind}#{number.ToString(CultureInfo.InvariantCulture)}:{ConvertToString(owner, executionOptions, about)}";
    }

    private static long sqlContextCounter;

    #endregion

    #region Bytes

    /// <summary>
    /// A number of random bytes from a cryptographic generator; null for no length.
    /// </summary>
    public static byte[] RandomBlob(GlobalState owner, ExecutionOptions executionOptions, int? length)
    {
        if (!length.HasValue)
        {
            return null;
        }

        return RandomNumberGenerator.GetBytes(CheckLength(owner, executionOptions, length.Value));
    }

    /// <summary>
    /// A number of bytes that are zero; null for no length.
    /// </summary>
    public static byte[] ZeroBlob(GlobalState owner, ExecutionOptions executionOptions, int? length)
    {
        return length.HasValue ? new byte[CheckLength(owner, executionOptions, length.Value)] : null;
    }

    /// <summary>
    /// A text of random characters taken from the characters given, by default letters and digits; null for no length.
    /// </summary>
    public static string RandomText(GlobalState owner, ExecutionOptions executionOptions, int? length, string characters)
    {
        if (!length.HasValue)
        {
            return null;
        }

        string alphabet = string.IsNullOrEmpty(characters) ? "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789" : characters;

        return RandomNumberGenerator.GetString(alphabet, CheckLength(owner, executionOptions, length.Value));
    }

    private static int CheckLength(GlobalState owner, ExecutionOptions executionOptions, int length)
    {
        if (length < 0)
        {
            throw new ValidationException(owner, executionOptions, "itgendut010", $"The length {length:N0} is negative.", "Use a length of zero or more.");
        }

        return length;
    }

    private const string Base32Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

    /// <summary>
    /// Whether the character is one of Base32 of RFC 4648 (the letters A to Z in either case and the digits 2 to 7).
    /// </summary>
    public static bool IsValidBase32Character(char c)
    {
        return Base32Alphabet.IndexOf(char.ToUpperInvariant(c)) >= 0;
    }

    /// <summary>
    /// The number of bits that a Base32 text holds (five a character), ignoring padding, spaces and dashes.
    /// </summary>
    public static int GetBitCountFromBase32String(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        return text == null ? 0 : text.Count(IsValidBase32Character) * 5;
    }

    /// <summary>
    /// The bytes in Base32 of RFC 4648, without padding.
    /// </summary>
    public static string ToBase32String(GlobalState owner, ExecutionOptions executionOptions, byte[] bytes)
    {
        if (bytes == null)
        {
            return null;
        }

        var builder = new StringBuilder((bytes.Length * 8 + 4) / 5);

        int buffer = 0;
        int bitsLeft = 0;

        foreach (byte b in bytes)
        {
            buffer = (buffer << 8) | b;
            bitsLeft += 8;

            while (bitsLeft >= 5)
            {
                builder.Append(Base32Alphabet[(buffer >> (bitsLeft - 5)) & 31]);
                bitsLeft -= 5;
            }
        }

        if (bitsLeft > 0)
        {
            builder.Append(Base32Alphabet[(buffer << (5 - bitsLeft)) & 31]);
        }

        return builder.ToString();
    }

    /// <summary>
    /// The bytes of a text in Base32 of RFC 4648, ignoring case, spaces and padding.
    /// </summary>
    public static byte[] FromBase32String(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        if (text == null)
        {
            return null;
        }

        var result = new List<byte>(text.Length * 5 / 8);

        int buffer = 0;
        int bitsLeft = 0;

        foreach (char c in text.ToUpperInvariant())
        {
            if (c == '=' || c == ' ' || c == '-')
            {
                continue;
            }

            int value = Base32Alphabet.IndexOf(c);

            if (value < 0)
            {
                throw new ValidationException(owner, executionOptions, "itgendut011", $"The character '{c}' is not one of Base32.", "Use the letters A to Z and the digits 2 to 7.");
            }

            buffer = (buffer << 5) | value;
            bitsLeft += 5;

            if (bitsLeft >= 8)
            {
                result.Add((byte)(buffer >> (bitsLeft - 8)));
                bitsLeft -= 8;
            }
        }

        return result.ToArray();
    }

    #endregion

    #region Process

    /// <summary>
    /// Collects the garbage of the process, also compacting the large object heap when asked.
    /// </summary>
    public static void RunGarbageCollection(GlobalState owner, ExecutionOptions executionOptions, bool compactLargeObjectHeap)
    {
        if (compactLargeObjectHeap)
        {
            System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        DraritixTrace.WriteLine(owner, executionOptions, $"Collected the garbage; {GC.GetTotalMemory(false):N0} bytes in use.", "itgendut012", LoggingLevel.Debug);
    }

    #endregion

    #region Headers

    /// <summary>
    /// The header of a column in an export: the caption the column properties set for it, else the header format
    /// with {name} replaced by the name of the column and {label} by its label (its name when it has none).
    /// </summary>
    public static string ExpandHeaderLabel(GlobalState owner, ExecutionOptions executionOptions, string headerFormat, ExportSettingColumns columnProperties, DatabaseColumn field)
    {
        if (columnProperties != null && columnProperties.TryGetValue(field.Name, out ExportSettingColumn column) && column.HeaderCaptionSet)
        {
            return column.HeaderCaptionLabel;
        }

        if (string.IsNullOrEmpty(headerFormat))
        {
            return field.Name;
        }

        return headerFormat
            .Replace("{name}", field.Name, StringComparison.OrdinalIgnoreCase)
            .Replace("{label}", string.IsNullOrEmpty(field.LabelSingular) ? field.Name : field.LabelSingular, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
}
