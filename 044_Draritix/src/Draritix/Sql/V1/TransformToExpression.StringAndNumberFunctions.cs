/*
 * Implements SQL scalar functions that round numbers and date-times (Ceil, SqlFloor), convert
 * between characters and integer codes (Ascii, Chr), shape strings (Trim, TrimWithCharacters,
 * CutOut, Substring, Reverse), report properties of a value (SqlVariant, SqlVariantReturnType),
 * and apply arithmetic minus and plus across numbers, strings and DateTime values. Each public
 * function takes the shared GlobalState and ExecutionOptions, which are passed on to conversion
 * helpers and to the translated ValidationException or DraritixSqlException messages raised for
 * bad arguments. Most functions return null when the input is null or empty instead of throwing.
 * SqlVariantReturnType declares, per property name, the type that SqlVariant returns for that
 * name, so the two switches must list the same names.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text;
using DecimalMath;
using Draritix.Basics;
using Draritix.Data;
using PhoneNumbers;
using static Draritix.Basics.Helpers;
using DataUtility=Draritix.Data.DataUtility;

namespace Draritix.Sql.V1;

internal
    partial class TransformToExpression
{
    /// <summary>
    /// Rounds a number up to the given number of decimal places, or a DateTime up to a calendar
    /// unit picked by decimals from -2 (year) to 2 (minute); a null decimals counts as 0.
    /// </summary>
    public static object Ceil(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        object input,
        decimal? decimals = 0
    )
    {
        // Precision 2 rounds a DateTime to the minute and -2 rounds it to the year; the switch
        // below maps each whole value in between to one unit.
        const int CeilFloorDateTimeSupportedPrecision = 2;
        const int CeilFloorDateTimeLeastPrecise = -2;

        if (input is null)
        {
            return null;
        }

        if (decimals is null)
        {
            decimals = 0;
        }

        // Both range checks run before the switch, so a DateTime with decimals 3 or -3 fails with
        // its own error code instead of falling through to the numeric path.
        if (input is DateTime &&
            decimals > CeilFloorDateTimeSupportedPrecision)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn210",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn210_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn210_hint")
            );
        }
            
        if (input is DateTime &&
            decimals < CeilFloorDateTimeLeastPrecise)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn211",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn211_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn211_hint")
            );
        }

        // A fractional decimals such as 1.5 passes the range checks but matches no case, so it
        // falls through to the whole-number check below and throws there.
        if (input is DateTime inputDateTime &&
            decimals != null)
        {
            switch (decimals)
            {
                // Moves on to the next year unless the value is already exactly at midnight on the
                // first day of January, then drops everything below the year; Kind is carried
                // over.
                case CeilFloorDateTimeLeastPrecise:
                    if (inputDateTime.Month != 1 ||
                        inputDateTime.Day != 1 ||
                        inputDateTime.Hour != 0 ||
                        inputDateTime.Minute != 0 ||
                        inputDateTime.Second != 0)
                    {
                        inputDateTime = inputDateTime.AddYears(1);
                    }

                    return new DateTime(
                        inputDateTime.Year,
                        1,
                        1,
                        00,
                        00,
                        00,
                        inputDateTime.Kind
                    );

                // Example: the 15th of a month at any time becomes the 1st of the next month at
                // 00:00, while the 1st at 00:00:00 stays as it is.
                case -1:
                    if (inputDateTime.Day != 1 ||
                        inputDateTime.Hour != 0 ||
                        inputDateTime.Minute != 0 ||
                        inputDateTime.Second != 0)
                    {
                        inputDateTime = inputDateTime.AddMonths(1);
                    }

                    return new DateTime(
                        inputDateTime.Year,
                        inputDateTime.Month,
                        1,
                        00,
                        00,
                        00,
                        inputDateTime.Kind
                    );

                // Example: 10:30 becomes 00:00 of the next day, while a value already at 00:00:00
                // keeps its day.
                case 0:
                    if (inputDateTime.Hour != 0 ||
                        inputDateTime.Minute != 0 ||
                        inputDateTime.Second != 0)
                    {
                        inputDateTime = inputDateTime.AddDays(1);
                    }

                    return new DateTime(
                        inputDateTime.Year,
                        inputDateTime.Month,
                        inputDateTime.Day,
                        00,
                        00,
                        00,
                        inputDateTime.Kind
                    );

                // Example: 10:30:00 becomes 11:00:00, and 10:00:00 stays 10:00:00.
                case 1:
                    if (inputDateTime.Minute != 0 ||
                        inputDateTime.Second != 0)
                    {
                        inputDateTime = inputDateTime.AddHours(1);
                    }

                    return new DateTime(
                        inputDateTime.Year,
                        inputDateTime.Month,
                        inputDateTime.Day,
                        inputDateTime.Hour,
                        00,
                        00,
                        inputDateTime.Kind
                    );

                // Only the seconds field is checked, so 10:30:15 becomes 10:31:00.
                case CeilFloorDateTimeSupportedPrecision:
                    if (inputDateTime.Second != 0)
                    {
                        inputDateTime = inputDateTime.AddMinutes(1);
                    }

                    return new DateTime(
                        inputDateTime.Year,
                        inputDateTime.Month,
                        inputDateTime.Day,
                        inputDateTime.Hour,
                        inputDateTime.Minute,
                        00,
                        inputDateTime.Kind
                    );
            }
        }

        // Rejects fractional place counts for numeric input, because the place count is later used
        // as an integer exponent of ten.
        if (decimals % 1 != 0)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn148",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn148_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn148_hint")
            );
        }

        // A value that cannot be turned into a decimal yields null rather than an error.
        decimal? result = DataUtility.ConvertToDecimal(
            owner,
            executionOptions,
            input
        );

        if (result is null)
        {
            return null;
        }

        var resultValue = result.Value;

        var parameterDecimals = ClampDecimalPlaces(decimals.Value);

        decimal ceiling;

        try
        {
            // When parameterDecimals is at least what GetDecimalScale returns for the value, the
            // value is returned unchanged with no scaling.
            if (parameterDecimals >= GetDecimalScale(resultValue))
            {
                ceiling = resultValue;
            }
            else if (parameterDecimals >= 0)
            {
                // Scales so the wanted digits sit left of the point, rounds up to a whole number,
                // then scales back; example 1.234 with 2 places gives 123.4, then 124, then 1.24.
                decimal factor = DecimalEx.Pow(10, parameterDecimals); 

                ceiling = DecimalEx.Ceiling(resultValue * factor, 0) / factor;
            }
            else
            {
                // Negative places round to tens, hundreds and so on; a request wider than the
                // integer part's printed length is narrowed to one power below it. Example: 123.4
                // with -5 has printed length 3, so -5 becomes -2 and the result is 200, not
                // 100000.
                if (parameterDecimals < -(Math.Truncate(resultValue).ToString().Length))
                {
                    parameterDecimals = -Math.Truncate(resultValue).ToString().Length + 1;
                }

                // The factor is 10 raised to the count of integer digits to round away, so -2
                // gives 100.
                decimal factorDecimal = (decimal)Math.Pow(
                    10,
                    parameterDecimals * -1
                );

                ceiling = Math.Ceiling(resultValue / factorDecimal) * factorDecimal;
            }
        }
        catch (System.OverflowException ofe)
        {
            // Scaling very large values can overflow decimal; that is reported as a too-large
            // result naming the function.
            throw CreateResultTooLargeException(
                owner,
                executionOptions,
                "itgenttn516",
                "ceil",
                ofe
            );
        }

        return ceiling / new decimal(
            268435456,
            1042612833,
            542101086,
            false,
            28
        );
    }

    /// <summary>
    /// Rounds down the same way Ceil rounds up, with the same decimals range and null handling but
    /// separate error codes.
    /// </summary>
    public static object SqlFloor(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        object input,
        decimal? decimals = 0
    )
    {
        const int CeilFloorDateTimeSupportedPrecision = 2;
        const int CeilFloorDateTimeLeastPrecise = -2;

        if (input is null)
        {
            return null;
        }

        if (decimals is null)
        {
            decimals = 0;
        }

        if (input is DateTime &&
            decimals > CeilFloorDateTimeSupportedPrecision)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn212",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn212_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn212_hint")
            );
        }
            
        if (input is DateTime &&
            decimals < CeilFloorDateTimeLeastPrecise)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn213",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn213_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn213_hint")
            );
        }

        // Flooring a DateTime needs no carry: each case rebuilds the value from the fields it
        // keeps and zeroes the rest, keeping Kind, so 10:45:30 at precision 1 becomes 10:00:00.
        if (input is DateTime ldt &&
            decimals != null)
        {
            switch (decimals)
            {
                case CeilFloorDateTimeLeastPrecise:
                    return new DateTime(
                        ldt.Year,
                        1,
                        1,
                        00,
                        00,
                        00,
                        ldt.Kind
                    );

                case -1:
                    return new DateTime(
                        ldt.Year,
                        ldt.Month,
                        1,
                        00,
                        00,
                        00,
                        ldt.Kind
                    );

                case 0:
                    return new DateTime(
                        ldt.Year,
                        ldt.Month,
                        ldt.Day,
                        00,
                        00,
                        00,
                        ldt.Kind
                    );

                case 1:
                    return new DateTime(
                        ldt.Year,
                        ldt.Month,
                        ldt.Day,
                        ldt.Hour,
                        00,
                        00,
                        ldt.Kind
                    );

                case CeilFloorDateTimeSupportedPrecision:
                    return new DateTime(
                        ldt.Year,
                        ldt.Month,
                        ldt.Day,
                        ldt.Hour,
                        ldt.Minute,
                        00,
                        ldt.Kind
                    );
            }
        }

        // Same whole-number rule as in Ceil, reached also by DateTime input with a fractional
        // decimals.
        if (decimals % 1 != 0)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn149",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn149_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn149_hint")
            );
        }

        decimal? result = DataUtility.ConvertToDecimal(
            owner,
            executionOptions,
            input
        );

        if (result is null)
        {
            return null;
        }

        decimal resultValue = result.Value;

        int parameterDecimals = ClampDecimalPlaces(decimals.Value);

        decimal honderdljesplus;

        try
        {
            // isInt is true when parameterDecimals is at least what GetDecimalScale returns for
            // the value; then the value is returned as it is.
            bool isInt = parameterDecimals >= GetDecimalScale(resultValue);

            if (isInt)
            {
                honderdljesplus = resultValue;
            }
            else if (parameterDecimals >= 0)
            {
                // Caps the place count at the printed length of the fractional part; for a
                // fractional part of 0.25 the string "0.25" has four characters, so larger
                // requests become 4.
                if (parameterDecimals > (resultValue - Math.Truncate(resultValue)).ToString().Length)
                {
                    parameterDecimals = (resultValue - Math.Truncate(resultValue)).ToString().Length;
                }

                decimal factor = DecimalEx.Pow(10, parameterDecimals);

                // Example: 1.239 with 2 places gives 123.9, floored to 123, then 1.23.
                honderdljesplus = DecimalEx.Floor(resultValue * factor, 0) / factor;
            }
            else
            {
                // Same narrowing as in Ceil: 987.6 with -5 becomes -2, so the value floors to 900.
                if (parameterDecimals < -(Math.Truncate(resultValue).ToString().Length))
                {
                    parameterDecimals = -Math.Truncate(resultValue).ToString().Length + 1;
                }

                decimal factorDecimal = (decimal)Math.Pow(
                    10,
                    parameterDecimals * -1
                );

                honderdljesplus = Math.Floor(resultValue / factorDecimal) * factorDecimal;
            }
        }
        catch (System.OverflowException ofe)
        {
            throw CreateResultTooLargeException(
                owner,
                executionOptions,
                "itgenttn517",
                "floor",
                ofe
            );
        }

        return honderdljesplus / new decimal(
            268435456,
            1042612833,
            542101086,
            false,
            28
        );
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/ms177545.aspx
    /// </summary>
    public static int? Ascii(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string input
    )
    {
        // Only the first UTF-16 code unit is encoded; a null or empty string has no character and
        // yields null.
        if (string.IsNullOrEmpty(input))
        {
            return null;
        }

        var chars = input.ToCharArray();
        // The first code unit is turned into UTF-16 bytes and then re-encoded as UTF-8, so the
        // result is built from one to three UTF-8 bytes.
        var bytes = Encoding.Unicode.GetBytes(chars, 0, 1);
        var utf8bytes = Encoding.Convert(Encoding.Unicode, EncodingUtility.Utf8NoBom, bytes);
            
        if (utf8bytes != null && utf8bytes.Length != 0)
        {
            var fourBytes = new byte[4];
                
            // On a little-endian machine the reversed UTF-8 bytes, read as an Int32, give the byte
            // sequence as one big-endian number: 'A' gives 65 and 'é' (bytes C3 A9) gives 0xC3A9,
            // which is 50089.
            if (BitConverter.IsLittleEndian)
            {
                // Convert to network order.
                Array.Reverse(utf8bytes);
            }
         
            Array.Copy(utf8bytes, fourBytes, utf8bytes.Length);
            return BitConverter.ToInt32(fourBytes, 0);
        }

        return null;
    }

    /// <summary>
    /// Turns an integer back into one character by treating its non-zero bytes as UTF-8, matching
    /// what Ascii produces; null and negative input give null.
    /// </summary>
    public static string? Chr(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        int? input
    )
    {
        if (input == null)
        {
            return null;
        }

        if (input < 0)
        {
            return null;
        }
                    
        var unicodeBytes = BitConverter.GetBytes(input.Value);
            
        Array.Reverse(unicodeBytes); // Convert to BigEndian.

        // Leading zero bytes are dropped so only the encoded bytes stay: 50089 becomes bytes 00 00
        // C3 A9 after reversal and then C3 A9, which decodes to 'é'. Input 0 leaves no bytes, so
        // decoding yields no characters and the method returns null.
        var input1 = unicodeBytes.SkipWhile(
            x => x == 0
        ).ToArray();

        char[] chars = EncodingUtility.Utf8NoBom.GetChars(input1);
        
        if (chars.Length != 0)
        {
            foreach (var c in chars)
            {
                // If any decoded character is the replacement character U+FFFD, that replacement
                // character is the result instead of the first character.
                if (c == '\uFFFD')
                {
                    return '�'.ToString();
                }
            }
                
            // When the bytes decode to several characters, only the first one is returned.
            return chars[0].ToString();
        }

        return null;
    }

    public static string? Trim(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? text
    )
    {
        // An empty string maps to null, not to an empty string; a string of only spaces trims to
        // an empty string.
        if (String.IsNullOrEmpty(text))
        {
            return null;
        }

        return text.Trim();
    }
        
    public static string? TrimWithCharacters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string text,
        char[] characters
    )
    {
        if (String.IsNullOrEmpty(text))
        {
            return null;
        }

        // A null set trims whitespace; string.Trim with an empty array also trims whitespace.
        if (characters is null)
        {
            return text.Trim();
        }
 
        return text.Trim(characters);
    }

    public static string? CutOut(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string input,
        int? maxLength,
        string replacement
    )
    {
        if (String.IsNullOrEmpty(input))
        {
            return null;
        }

        // Without a maximum length the input is returned whole; otherwise shortening is left to
        // CutOutWithEllipsis with the given replacement.
        if (maxLength is null)
        {
            return input;
        }

        return input.CutOutWithEllipsis(
                (int)maxLength,
                replacement
            );
    }

    /// <summary>
    /// Returns part of a string using a 1-based start where negative starts count from the end; a
    /// null start means 1 and a null length means the rest of the string.
    /// </summary>
    public static string? Substring(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string input,
        int? start,
        int? length
    )
    {
        if (String.IsNullOrEmpty(input))
        {
            return null;
        }

        int lengt = length ?? input.Length;
               
        int startt = start ?? 1;

        // 2024-03-04: Often Support's fault that '1' is used to start or a second
        //             parameter is given for a start as the third parameter for a substring.
        if (startt >= 1)
        {
            // Only positive starts are shifted to zero-based; a start of 0 stays 0, so 0 and 1
            // both begin at the first character.
            startt--;
        }
        
        // Checks bounds after the shift: for "hello" a start of 7 becomes 6 and gives null, while
        // 6 becomes 5 and reaches the length check below.
        if (startt > input.Length ||
            startt < -input.Length)
        {
            return null;
        }

        if (lengt < 0)
        {
            return null;
        }

        // Example: start -2 on "hello" becomes index 3, so the result begins at the fourth
        // character.
        if (startt < 0)
        {
            startt = input.Length + startt; // + as startt is negative
        }

        // Clips the length to what is left after the start, so start 4 and length 10 on "hello"
        // yields "lo".
        lengt = Math.Min(
            lengt,
            input.Length - startt
        );

        // A zero length, given or left after clipping, yields null rather than an empty string.
        if (lengt == 0)
        {
            return null;
        }

        return input.Substring(
            startt,
            lengt
        );
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/ms173829.aspx
    /// </summary>
    public static object? SqlVariant(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        object? value,
        Type? valueType,
        string propertyName
    )
    {
        // Property names are matched exactly and case-sensitively; an empty name and an unknown
        // name each raise a separate translated error.
        if (string.IsNullOrEmpty(propertyName))
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn241",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn241_user_message")
            );
        }

        switch (propertyName)
        {
            case "DotnetDataType":
                // The runtime type of a non-null value wins over the declared valueType; with
                // neither, this property returns the text "null", while BaseType returns null.
                var type = value?.GetType() ?? valueType;

                if (type is null)
                {
                    return "null";
                }

                return DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, type);

            case "BaseType":
                var type1 = value?.GetType() ?? valueType;

                if (type1 is null)
                {
                    return null;
                }

                return DatabaseDataType.GetDatabaseDataType(owner, executionOptions, type1);

            // Precision comes from a fixed table keyed on the value's runtime type: for example
            // int gives 10, long gives 19, DateTime gives 23 and float gives 53.
            case "Precision":
                if (value is null)
                {
                    return null;
                }

                int? precision;

                if (value is int)
                {
                    precision = 10;
                }
                else if (value is uint)
                {
                    precision = 10;
                }
                else if (value is DateTime)
                {
                    precision = 23;
                }
                else if (value is float)
                {
                    precision = 53;
                }
                else if (value is long)
                {
                    precision = 19;
                }
                else if (value is ulong)
                {
                    precision = 19;
                }
                else if (value is short)
                {
                    precision = 5;
                }
                else if (value is ushort)
                {
                    precision = 5;
                }
                else if (value is byte)
                {
                    precision = 3;
                }
                else if (value is bool)
                {
                    precision = 1;
                }
                else
                {
                    // Any type not listed, including decimal, double and string, gets precision 0.
                    precision = 0;
                }

                if (precision is null)
                {
                    return null;
                }

                return System.Convert.ToInt32(precision);

            // Only DateTime has a non-zero scale, 3; every other non-null value reports 0.
            case "Scale":
                if (value is null)
                {
                    return null;
                }

                int? scale;

                if (value is DateTime)
                {
                    scale = 3;
                }
                else
                {
                    scale = 0;
                }

                if (scale is null)
                {
                    return null;
                }

                return System.Convert.ToInt32(scale);

            // The byte count comes from SizeUtility's estimate for the value.
            case "TotalBytes":
                if (value is null)
                {
                    return null;
                }

                return SizeUtility.GetEstimateSizeBytes(
                    owner,
                    executionOptions,
                    value
                );

            case "MaxLength":
                if (value is null)
                {
                    return null;
                }

                switch (value)
                {
                    case String str:
                        // Counts two bytes per UTF-16 code unit, so "abc" gives 6.
                        int? maxLength = str?.Length * 2;
                
                        if (maxLength is null)
                        {
                            return null;
                        }

                        return System.Convert.ToInt32(maxLength);

                    // Only string and int report a length; int gives 4 and every other type gives
                    // null.
                    case int byteEquivalent:
                        int? maxLength4 = 4;

                        if (maxLength4 is null)
                        {
                            return null;
                        }

                        return System.Convert.ToInt32(maxLength4);

                    default:
                        return null;

                }

            default:
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn242",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn242_user_message_par1").FormatSafe(propertyName),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn242_hint")
                );
        }
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/ms173829.aspx
    /// </summary>
    public static Type SqlVariantReturnType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        string? property
    )
    {
        if (string.IsNullOrEmpty(property))
        {
            throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn239",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn239_user_message")
                );
        }

        // Declares the result type for each property SqlVariant handles, so a name added to one
        // switch has to be added to the other.
        switch (property)
        {
            case "DotnetDataType":
                return typeof(string);

            case "BaseType":
                return typeof(string);

            case "Precision":
                return typeof(int?);

            case "Scale":
                return typeof(int?);

            case "TotalBytes":
                return typeof(long?);

            case "MaxLength":
                return typeof(int?);

            default:
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn240",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn240_user_message_par1").FormatSafe(property),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn240_hint")
                );
        }
    }

    /// <summary>
    /// Keeps the date and Kind and drops the time of day, so 18:45 on a day becomes 00:00 on that
    /// day.
    /// </summary>
    public static DateTime? TruncDateTime(
        DateTime dateTime
    )
        => dateTime.Date;

    /// <summary>
    /// Subtracts right from left, choosing the rule by operand types: whole numbers, two DateTimes,
    /// a DateTime and a number, two numbers, then anything involving a string.
    /// </summary>
    public static object? Minus(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        object left,
        object right
    )
    {
        // The whole-number fast path runs before the null check, so its handling of null operands
        // decides first.
        if (TryMinusWholeNumbers(left, right, out var result))
        {
            return result;
        }

        if (left is null || right is null)
        {
            return null;
        }

        // Two DateTimes give their difference in days as a decimal, so a 36-hour gap gives 1.5.
        if (left is DateTime &&
            right is DateTime)
        {
            var leftDt = DataUtility.ConvertToDateTime(
                owner,
                executionOptions,
                left
            );

            var rightDt = DataUtility.ConvertToDateTime(
                owner,
                executionOptions,
                right
            );

            if (leftDt is null)
            {
                return null;
            }

            if (rightDt is null)
            {
                return null;
            }

            return DataUtility.ConvertToDecimal(
                owner,
                executionOptions,
                (leftDt.Value - rightDt.Value).TotalDays
            );
        }

        // With one DateTime operand, the side that IsNumericValue accepts is taken as the day
        // count; if left is not numeric, right is taken as the number and left as the date.
        if (left is DateTime ||
            right is DateTime)
        {
            decimal? leftTransformed;
            DateTime? rightTransformed;

            if (IsNumericValue(left))
            {
                leftTransformed = DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    left
                );

                rightTransformed = ConvertToDateTimeKeepingLocal(
                    owner,
                    executionOptions,
                    right
                );
            }
            else
            {
                leftTransformed = DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    right
                );

                rightTransformed = ConvertToDateTimeKeepingLocal(
                    owner,
                    executionOptions,
                    left
                );
            }

            if (rightTransformed is null)
            {
                return null;
            }

            // Negating the day count lets AddDays move the date back; a null count gives zero, so
            // the date is returned unchanged.
            decimal leftTransformedt = decimal.MinusOne * leftTransformed ?? decimal.Zero;

            return rightTransformed.Value.AddDays(
                DataUtility.ConvertToDouble(
                        owner,
                        executionOptions,
                        leftTransformedt
                    )
                    ?? 0.0D
            );
        }
                
        // Two numbers are subtracted as decimals, so 0.3 minus 0.1 gives exactly 0.2, and the
        // difference goes through DecimalTrailingZeroes.Strip.
        if (IsNumericValue(left) &&
            IsNumericValue(right))
        {
            decimal? leftTransformed =
                DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    left
                );
                
            decimal? rightTransformed =
                DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    right
                );

            if (leftTransformed is null)
            {
                return null;
            }

            if (rightTransformed is null)
            {
                return null;
            }

            return (decimal)DecimalTrailingZeroes.Strip(
                leftTransformed.Value - rightTransformed.Value
            );
        }

        // If either side is a string, both sides are parsed as decimals; any side that does not
        // convert makes the result null instead of an error.
        if (left.GetType() == typeof(string) ||
            right.GetType() == typeof(string))
        {
            decimal? leftTransformed =
                DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    left
                );

            decimal? rightTransformed =
                DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    right
                );

            if (leftTransformed is null)
            {
                return null;
            }

            if (rightTransformed is null)
            {
                return null;
            }

            return (decimal)DecimalTrailingZeroes.Strip(
                leftTransformed.Value - rightTransformed.Value
            );
        }

        // Type pairs not handled above raise an error naming both runtime types.
        throw new DraritixSqlException(
            owner,
            executionOptions,
            "itgensql059",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql059_user_message_par2")
                .FormatSafe(
                    left.GetType().FullName,
                    right.GetType().FullName
                )
        );
    }

    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/ms174456.aspx
    /// </summary>
    public static string? Reverse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string? input
    )
    {
        if (string.IsNullOrEmpty(input))
        {
            return null;
        }

        // Reverses UTF-16 code units, so a character stored as a surrogate pair has its two halves
        // swapped.
        var charArray = input.ToCharArray();

        Array.Reverse(charArray);

        return new string(charArray);
    }

    /// <summary>
    /// Adds two operands by type, like Minus: whole numbers, string concatenation, a DateTime plus
    /// a day count, then two numbers.
    /// </summary>
    private static object? Plus(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        object left,
        object right
    )
    {
        if (TryPlusWholeNumbers(left, right, out object? result))
        {
            return result;
        }

        // Only both nulls give null at this point; a single null with a string on the other side
        // still reaches concatenation below.
        if (left is null &&
            right is null)
        {
            return null;
        }

        // When either side is a string, both sides are converted to text and joined, so 1 + "a"
        // gives "1a" rather than a numeric error.
        if (left is string ||
            right is string)
        {
            return
                DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    left
                ) +
                DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    right
                );
        }

        // After the string rule, any single null operand makes the result null.
        if (left is null ||
            right is null)
        {
            return null;
        }

        if (left is DateTime ||
            right is DateTime)
        {
            decimal? add;
            DateTime? datetime;

            // As in Minus, the numeric side is the day count and the other side is the date;
            // either order adds the days.
            if (IsNumericValue(left))
            {
                datetime = System.Convert.ToDateTime(right);
                add = System.Convert.ToDecimal(left);
            }
            else
            {
                datetime = System.Convert.ToDateTime(left);
                add = System.Convert.ToDecimal(right);
            }

            if (datetime is null)
            {
                return null;
            }

            if (add is null)
            {
                return datetime.Value;
            }

            decimal adds = add.Value;

            // Adding zero days returns the date directly without a double conversion.
            if (adds == decimal.Zero)
            {
                return datetime.Value;
            }

            double? doubl = DataUtility.ConvertToDouble(
                        owner,
                        executionOptions,
                        adds
                    );

            if (doubl is null)
            {
                return null;
            }

            // Fractional day counts carry time, so 0.5 adds 12 hours.
            return datetime.Value.AddDays(doubl.Value);
        }

        // Two numbers are added as decimals, and the sum goes through DecimalTrailingZeroes.Strip.
        if (IsNumericValue(left) &&
            IsNumericValue(right))
        {
            decimal? leftTransformed = System.Convert.ToDecimal(left);
            decimal? rightTransformed = System.Convert.ToDecimal(right);

            if (leftTransformed is null)
            {
                return null;
            }

            if (rightTransformed is null)
            {
                return null;
            }

            return (decimal)DecimalTrailingZeroes.Strip(leftTransformed.Value + rightTransformed.Value);
        }

        // Any other type pair raises an error naming both runtime types.
        throw new DraritixSqlException(
            owner,
            executionOptions,
            "itgensql060",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql060_user_message_par2")
                .FormatSafe(
                    left.GetType().FullName,
                    right.GetType().FullName
                )
        );
    }
}
