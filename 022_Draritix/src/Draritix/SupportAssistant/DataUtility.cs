/*
 * Converts an arbitrary object to a nullable decimal. Null, DBNull and the empty string give null,
 * and a decimal is returned as it is. A single byte or a byte array is refused with a system
 * exception. Strings are parsed in invariant notation, and any other value goes through
 * Convert.ToDecimal. Any exception from parsing or conversion is wrapped in a ValidationException
 * that carries the value and a hint about the expected notation.
 */
using System;
using System.Globalization;
using Draritix.Basics;


namespace Draritix.SupportAssistant;

static class DataUtility
{
    /// <summary>
    /// Message pattern with one placeholder, filled with the value that could not be converted.
    /// Both catch blocks below use it.
    /// </summary>
    private const string MSG_INVARIANT_CULTURE_NOTATION_DECIMAL_PAR1 = "The value '{0}' is not a valid decimal.";
    private const string HINT_REAL_NOTATION = "Use decimal dot '.' as a decimal separator and comma ',' as a thousands separator.";

    /// <summary>
    /// Converteert een object naar een decimal.
    /// </summary>
    /// <param name="owner">Eigenaar.</param>
    /// <param name="executionOptions">Uitvoeringsopties.</param>
    /// <param name="val">Te converteren waarde.</param>
    /// <returns>Decimaal object.</returns>
    public static decimal? ConvertToDecimal(
        GlobalState owner,
        ExecutionOptions executionOptions,
        object val
    )

    {
        if (val == null || val == DBNull.Value)
        {
            return null;
        }

        // Only the empty string counts as no value. A string of only spaces is not empty, so it
        // goes on to the parser and fails there.
        if (val is string str && string.IsNullOrEmpty(str))
        {
            return null;
        }

        if (val is decimal @decimal)
        {
            return @decimal;
        }

        // Bytes are refused here, before the generic conversion, which would accept a single byte
        // as a number. The array message also gets the array length.
        if (val is byte)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensat012",
                DataBasicUtility.GetSingleByteMsg(
                    owner,
                    executionOptions,
                    "decimal")
            );
        }

        if (val is byte[] bytes)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensat013",
                DataBasicUtility.GetMultiByteMsg(
                    owner,
                    executionOptions,
                    bytes.Length,
                    "decimal")
            );
        }

        try
        {
            // Strings use the invariant culture, so '.' is the decimal point and ',' is a group
            // separator: " -1,234.5 " gives -1234.5 and "2.5e3" gives 2500. Currency symbols and
            // parentheses are not allowed. Any other type, such as int, double or bool, goes to
            // Convert.ToDecimal.
            return val switch
            {
                string s => decimal.Parse(
                                  s,
                                  NumberStyles.AllowLeadingWhite |
                                  NumberStyles.AllowTrailingWhite |
                                  NumberStyles.AllowLeadingSign |
                                  NumberStyles.AllowDecimalPoint |
                                  NumberStyles.AllowThousands |
                                  NumberStyles.AllowExponent,
                                  CultureInfo.InvariantCulture),
                _ => Convert.ToDecimal(val)
            };
        }
        catch (FormatException f)
        {
            // A malformed string ends here and gets code itgensat014. The value is stored in the
            // caught exception's Data, and that exception becomes the inner exception.
            f.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-convert-val", val);

            throw new ValidationException(
                owner,
                executionOptions,
                "itgensat014",
                MSG_INVARIANT_CULTURE_NOTATION_DECIMAL_PAR1.FormatSafe(val),
                HINT_REAL_NOTATION,
                innerException: f);
        }
        catch (Exception e)
        {
            // Every other exception ends here with code itgensat015 and the same message and hint.
            // Examples are an InvalidCastException for a type Convert.ToDecimal cannot handle, or
            // an OverflowException for a number outside the decimal range.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-convert-val", val);

            throw new ValidationException(
                owner,
                executionOptions,
                "itgensat015",
                MSG_INVARIANT_CULTURE_NOTATION_DECIMAL_PAR1.FormatSafe(val),
                HINT_REAL_NOTATION,
                innerException: e);
        }
    }
}
