using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Draritix.Data;

/// <summary>
/// Shows and parses fractional values as text in the user's number format.
/// </summary>
public static class FractionTextUtility
{
    /// <summary>
    /// Whether the type, or its underlying type when nullable, is a decimal, double or float.
    /// </summary>
    public static bool IsFractional([NotNullWhen(true)] Type type)
    {
        // Null is false, and the NotNullWhen(true) attribute tells callers that a true result
        // means the type is not null.
        if (type == null)
        {
            return false;
        }

        var underlyingType = Nullable.GetUnderlyingType(type) ?? type;

        return underlyingType == typeof(decimal) || underlyingType == typeof(double) || underlyingType == typeof(float);
    }

    /// <summary>
    /// The value as text in the current culture. Text that is not an invariant number is
    /// returned unchanged.
    /// </summary>
    public static string Format(object value)
    {
        if (value == null)
        {
            return null;
        }

        if (value is string text)
        {
            // Stored text is read as invariant, e.g. "1.5", and shown as "1,5" in a culture that
            // uses a comma.
            if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsedText))
            {
                return text;
            }

            return parsedText.ToString(CultureInfo.CurrentCulture);
        }

        try
        {
            // A value beyond the range of decimal, such as a double of 1e30, throws
            // OverflowException and falls back to plain culture text.
            var number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);

            return number.ToString(CultureInfo.CurrentCulture);
        }
        catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Parses the text in the current culture, and otherwise in the invariant culture.
    /// </summary>
    public static bool TryParse(string text, out decimal parsed)
    {
        // The current culture is tried first, so under a comma culture "1.234" reads as 1234 and
        // not 1.234.
        return decimal.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed) ||
               decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed);
    }
}
