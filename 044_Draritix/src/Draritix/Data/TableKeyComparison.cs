using System;
using System.Globalization;
using System.Text;

namespace Draritix.Data;

/// <summary>
/// Compares the keys of tables of a relation analysis by a canonical text, so that a key read as a number in one
/// table and as a text in another, such as 12 and '12', is the same key.
/// </summary>
internal static class TableKeyComparison
{
    /// <summary>
    /// Separates the parts of a key of several columns; it does not occur in the values.
    /// </summary>
    private const char PartSeparator = '\u001F';

    /// <summary>
    /// The canonical text of a key of one or more columns; null when a part has no value, since such a key
    /// can not reference a row.
    /// </summary>
    public static string Canonicalise(object[] key, bool caseSensitive)
    {
        if (key == null || key.Length == 0)
        {
            return null;
        }

        if (key.Length == 1)
        {
            return Canonicalise(key[0], caseSensitive);
        }

        var builder = new StringBuilder();

        for (int i = 0; i < key.Length; i++)
        {
            string part = Canonicalise(key[i], caseSensitive);

            if (part == null)
            {
                return null;
            }

            if (i > 0)
            {
                builder.Append(PartSeparator);
            }

            builder.Append(part);
        }

        return builder.ToString();
    }

    /// <summary>
    /// The canonical text of a value of a key; null for no value. Numbers are written without trailing zeros, so 12,
    /// 12.0 and '12' are the same; texts are compared ignoring case unless the key is case sensitive.
    /// </summary>
    public static string Canonicalise(object value, bool caseSensitive)
    {
        switch (value)
        {
            case null:
            case DBNull:
                return null;
            case string text:
                if (text.Length == 0)
                {
                    return null;
                }

                // A text holding a number is the same key as that number.
                if (decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal number))
                {
                    return Number(number);
                }

                return caseSensitive ? text : text.ToUpperInvariant();
            case Guid guid:
                return guid.ToString("D");
            case DateTime dateTime:
                return dateTime.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFF", CultureInfo.InvariantCulture);
            case bool boolean:
                return boolean ? "1" : "0";
            case byte[] bytes:
                return Convert.ToBase64String(bytes);
            case sbyte or byte or short or ushort or int or uint or long or ulong or decimal:
                return Number(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            case float or double:
                {
                    double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);

                    return Math.Abs(d) < 7.9e28 ? Number((decimal)d) : d.ToString("R", CultureInfo.InvariantCulture);
                }
            default:
                string other = Convert.ToString(value, CultureInfo.InvariantCulture);

                return caseSensitive ? other : other?.ToUpperInvariant();
        }
    }

    /// <summary>
    /// A hash of the canonical text of a value: FNV-1a of 64 bits over its UTF-8 bytes; 0 for no value.
    /// </summary>
    public static ulong ToHashCode(object value, bool caseSensitive)
    {
        string canonical = Canonicalise(value, caseSensitive);

        if (canonical == null)
        {
            return 0UL;
        }

        ulong hash = 14695981039346656037UL;

        foreach (byte b in Encoding.UTF8.GetBytes(canonical))
        {
            hash = (hash ^ b) * 1099511628211UL;
        }

        return hash;
    }

    private static string Number(decimal value)
    {
        return value.ToString("0.############################", CultureInfo.InvariantCulture);
    }
}
