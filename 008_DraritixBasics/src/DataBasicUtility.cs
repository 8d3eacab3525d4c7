using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// Conversions of values and names of types.
/// </summary>
public static class DataBasicUtility
{
    /// <summary>
    /// Culture in which values are read and written: the invariant culture.
    /// </summary>
    public static readonly CultureInfo DefaultCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Converts a text to a boolean: true, yes, y, on or 1 give true and false, no, n, off or 0 give
    /// false, ignoring case and surrounding white space. Any other text raises an error.
    /// </summary>
    public static bool ConvertToBoolean(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        switch (value?.Trim().ToLowerInvariant())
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
                throw new ValidationException(owner, executionOptions, "itgendbu001", $"The value '{value}' can not be converted to a boolean.", "Please use 'true' or 'false'.");
        }
    }

    /// <summary>
    /// The value, with a database null (<see cref="DBNull"/>) as null.
    /// </summary>
    public static object? ConvertDBNullToNull(object? value)
    {
        return value is DBNull ? null : value;
    }

    /// <summary>
    /// A value as an integer of 32 bits; null for null, a database null or an empty text. A text is
    /// read in the invariant culture. A value that is no such number raises an error.
    /// </summary>
    public static int? ConvertToInt32(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
        return ConvertToNumber(owner, executionOptions, value, "an integer", text => int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture), number => Convert.ToInt32(number, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// A value as an unsigned integer of 32 bits; null for null, a database null or an empty text.
    /// A text is read in the invariant culture. A value that is no such number, such as a negative
    /// one, raises an error.
    /// </summary>
    public static uint? ConvertToUInt32(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
        return ConvertToNumber(owner, executionOptions, value, "an unsigned integer", text => uint.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture), number => Convert.ToUInt32(number, CultureInfo.InvariantCulture));
    }

    private static T? ConvertToNumber<T>(GlobalState owner, ExecutionOptions executionOptions, object? value, string typeDescription, Func<string, T> parse, Func<object, T> convert)
        where T : struct
    {
        if (value == null || value is DBNull || value is string { Length: 0 })
        {
            return null;
        }

        if (value is T typed)
        {
            return typed;
        }

        try
        {
            return value is string text ? parse(text) : convert(value);
        }
        catch (Exception exception) when (exception is FormatException or InvalidCastException or OverflowException)
        {
            throw new ValidationException(owner, executionOptions, "itgendbu002", $"The value '{value}' can not be converted to {typeDescription}.", "Please use a whole number in range, written without separators.", innerException: exception);
        }
    }

    /// <summary>
    /// A value as text in the invariant culture; null for null.
    /// </summary>
    public static string? ConvertToString(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
        return value switch
        {
            null => null,
            string text => text,
            DateTime dateTime => dateTime.ToString("O", CultureInfo.InvariantCulture),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
    }

    /// <summary>
    /// A value as text in the culture given; null for null.
    /// </summary>
    public static string? ConvertToString(GlobalState owner, ExecutionOptions executionOptions, object? value, IFormatProvider formatProvider)
    {
        return value switch
        {
            null => null,
            string text => text,
            DateTime dateTime => dateTime.ToString("O", formatProvider),
            IFormattable formattable => formattable.ToString(null, formatProvider),
            _ => value.ToString()
        };
    }

    /// <summary>
    /// Name of a type without namespace, with its declaring types and the names of its type
    /// arguments, such as "Outer.Inner" or "List&lt;String&gt;".
    /// </summary>
    public static string GetSimplifiedTypeName(GlobalState owner, ExecutionOptions executionOptions, Type type)
    {
        string name = type.Name;
        int arity = name.IndexOf('`');

        if (arity >= 0)
        {
            name = name.Substring(0, arity);
        }

        if (type.IsGenericType)
        {
            name += "<" + string.Join(", ", type.GetGenericArguments().Select(argument => GetSimplifiedTypeName(owner, executionOptions, argument))) + ">";
        }

        return type.DeclaringType != null && !type.IsGenericParameter
            ? GetSimplifiedTypeName(owner, executionOptions, type.DeclaringType) + "." + name
            : name;
    }

    /// <summary>
    /// The message that a single byte can not be converted to the type.
    /// </summary>
    public static string GetSingleByteMsg(GlobalState owner, ExecutionOptions executionOptions, string typeName)
    {
        return $"A single byte can not be converted to {typeName}.";
    }

    /// <summary>
    /// The message that a number of bytes can not be converted to the type.
    /// </summary>
    public static string GetMultiByteMsg(GlobalState owner, ExecutionOptions executionOptions, int byteCount, string typeName)
    {
        return $"{byteCount:N0} bytes can not be converted to {typeName}.";
    }
}
