/*
 * Runtime implementations of SQL scalar functions for the expression visitor: date and numeric
 * truncation, string padding, repetition and splitting, phonetic encoding, TO_CHAR formatting, bit
 * and byte lengths, error raising, identifier and literal quoting, and rounding dates up or down
 * to calendar units. Every method is static and takes the same owner, executionOptions and
 * optional sqlExecutionStep; these feed translated error messages and the cancellation token
 * rather than any stored state. Most functions return null for null or empty input instead of
 * failing. Invalid arguments raise ValidationException with a key and translated texts, right
 * padding and repetition share BuildRepeatedPattern, and the nullable quoting path delegates to
 * QuoteLiteral.
 */
using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Draritix.Data;
using System.Security.Principal;
using System.Threading;
using DecimalMath;
using Draritix.Data.Providers;
using System.Text;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Truncates decimal places without applying rounding semantics, with optional base date time representation.
        /// </summary>
        /// <param name="val">T value of any type to truncate where decimal is required.</param>
        /// <param name="decimals">Number of decimals as a double which is possible in some SQL dialects. Cannot contain floating point value.</param>
        public static object? SqlTrunc(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            Draritix.Data.IProviderManager manager,
            object? val,
            decimal? decimals = 0)
        {
            // Upper bound for the date unit code; 3 keeps seconds, and any larger code means a
            // finer unit that is rejected below.
            const int DateTruncationMax = 3;  // Seconds.
            // Lower bound for the date unit code; negative codes walk up past day to month (-1)
            // and year (-2).
            const int DateTruncationMin = -2; // Year.
            // The decimals argument must be a multiple of this, which here means it must be a
            // whole number.
            const int DecimalPlacesMultipleOf = 1;

            // Ensure we can use it safely as an integer later and it makes sense to truncate to remove everything right of the dot.
            if (val is DateTime dt2)
            {
                DateTime dt = (DateTime)val;

                // A null decimals compares false against both limits, skips every switch case, and
                // ends up at the dt.Date return further down.
                if (decimals > DateTruncationMax)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        // itgenttn220: Date TRUNC: small units are not supported in the local implementation.
                        "itgenttn220"
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn220_user_message")
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn220_hint"));
                }

                // For example, -3 would mean a unit above year and is rejected here.
                if (decimals < DateTruncationMin)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        // itgenttn221: Date TRUNC: big units are not supported in the local implementation.
                        "itgenttn221"
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn221_user_message")
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn221_hint"));
                }

                // Each case rebuilds the value from its larger parts and keeps dt.Kind; for
                // example 13:45:30 with code 1 becomes 13:00:00 on the same day. A fractional code
                // such as 1.5 matches no case and falls through to the whole-number check, which
                // throws.
                switch (decimals)
                {
                    case -2:
                        return new DateTime(dt.Year, 1, 1, 0, 0, 0, dt.Kind); // Truncate to year
                    case -1:
                        return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, dt.Kind); // Truncate to month
                    case 0:
                        return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, dt.Kind); // Truncate to day
                    case 1:
                        return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0, dt.Kind); // Truncate to hour
                    case 2:
                        return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0, dt.Kind); // Truncate to minute
                    case 3:
                        return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Kind); // Truncate to second
                }
            }

            // Reached for non-dates, and for dates whose decimals matched no switch case.
            if (val == null)
            {
                return null;
            }

            // A missing decimals argument means truncating to zero decimal places.
            decimals = decimals ?? 0;

            // Rejects fractional place counts such as 1.5 for any value type, including dates that
            // fell out of the switch above.
            if (decimals % DecimalPlacesMultipleOf != 0)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn150",                        // key
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn150_user_message"),      // user message
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn150_hint"));              // hint
            }


            // Only a date with a null decimals gets here, because every other date either returned
            // from the switch or threw; it is truncated to midnight of its day.
            if (val is DateTime dt3)
            {
                DateTime dt = (DateTime)val;
                return dt.Date;
            }

            // Any value that is neither null, a date nor numeric ends in the unsupported-type
            // exception below.
            if (IsNumericValue(val))
            {
                // A numeric value that converts to null yields a null result rather than an error.
                decimal? nulVal = DataUtility.ConvertToDecimal(owner, executionOptions, val);

                if (!nulVal.HasValue)
                {
                    return null;
                }

                decimal value = nulVal.Value;

                // ClampDecimalPlaces turns the requested place count into an int before the scale
                // comparison below.
                int decimalPlaces = ClampDecimalPlaces(decimals.GetValueOrDefault());
                // Bits 16 to 23 of the fourth decimal.GetBits word hold the scale, which is byte 2
                // of that word in little-endian order; 12.70m has scale 2 and 12m has scale 0.
                int currentDecimalPlaces = BitConverter.GetBytes(decimal.GetBits(value)[3])[2];
                // Asking for more places than the value stores cannot remove anything, so the
                // count is capped at the value's own scale.
                if (decimalPlaces > currentDecimalPlaces) decimalPlaces = currentDecimalPlaces;
                try
                {
                    // With zero places the factor is 1, so 12.7 becomes 12 and -12.7 becomes -12,
                    // because Math.Truncate always cuts toward zero.
                    decimal unitsPerTick = DecimalEx.Pow(TicksPerMicrosecond, decimalPlaces);
                    // Scales up by the factor, cuts off the fractional part, and scales back down;
                    // the last division by a decimal one keeps the numeric value and only changes
                    // the scale of the result.
                    return Math.Truncate(value * unitsPerTick) / unitsPerTick / 1.0000000000000000000000000000m; // SQL Server standard.
                }
                catch (OverflowException ofe)
                {
                    // Scaling a large value can exceed the decimal range, and that overflow is
                    // reported as a result-too-large error for trunc.
                    throw CreateResultTooLargeException(owner, executionOptions, "itgenttn519", "trunc", ofe);
                }
            }
            else
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    // itgensql061: Unsupported data type for truncation.
                    "itgensql061",
                    $"Unsupported data type '{val.GetType().FullName}' for trunc function.");
        }

        /// <summary>
        /// Adds characters to the right of an input string to achieve a specified length.
        /// </summary>
        /// <param name="input">T input string to pad.</param>
        /// <param name="padLength">Desired length of the padded string.</param>
        /// <param name="padString">String used for padding. If longer than required, it will be truncated.</param>
        /// <returns>T padded string or the original string if it's already longer than the required padded length.</returns>
        public static string? PadRight(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? input,
            int? padLength,
            string padString)
        {
            // A null or empty input, or an empty padding string, gives null instead of the
            // unchanged input.
            if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(padString))
            {
                return null;
            }

            // A missing length counts as 0, and any non-positive length gives null.
            int localPadLength = padLength ?? 0;
            if (localPadLength <= 0)
            {
                return null;
            }

            // Hands the pad length to CheckArgumentRange as argument 2 of rpad under key
            // itgenttn502, with bounds 0 and 67108864.
            CheckArgumentRange(owner,
                executionOptions,
                "itgenttn502",
                "rpad",
                2,
                localPadLength,
                0,
                67108864);

            // When the input already has exactly the target length, a pattern of length 0 is
            // appended; for "ab" with length 5 the pattern is asked for 3 characters.
            if (input.Length <= localPadLength)
            {
                return input + BuildRepeatedPattern(executionOptions, padString, localPadLength - input.Length);
            }

            // Longer input is cut to the target length instead of padded, so "abcdef" with length
            // 4 gives "abcd".
            return input.Substring(0, localPadLength);
        }

        /// <summary>
        /// Calculates the Soundex code for a word which identifies the way it sounds/spells to
        /// support searches in spelled names.
        /// </summary>
        /// <remarks>
        /// https://en.wikipedia.org/wiki/Soundex.
        /// </remarks>
        /// <param name="input">T input string which has to be evaluated.</param>
        /// <returns>Soundex value of a given string.</returns>
        public static string? Soundex(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? input)
        {
            // Whitespace-only text gives null as well as empty text.
            if (string.IsNullOrEmpty(input) || string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            // Stops early if the query has been cancelled before the encoding work starts.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // The default char acts as a "no letter found" marker, so input made only of digits or
            // punctuation returns null.
            char firstCharacter = default;
            foreach (char symbol in input)
            {
                if (char.IsLetter(symbol))
                {
                    firstCharacter = symbol;
                    break;
                }
            }

            if (firstCharacter == default)
            {
                return null;
            }

            // Encodes only the lowercased text after the first occurrence of that letter; the
            // first letter itself is kept as-is and put in front later.
            string encodedString = input.ToLower().Substring(input.IndexOf(firstCharacter) + 1);
            StringBuilder soundexBuilder = new StringBuilder(encodedString.Length);

            // Characters missing from consonantsToDigits, such as vowels and punctuation, are
            // dropped here without leaving a gap.
            for (int i = 0; i < encodedString.Length; i++)
            {
                if (consonantsToDigits.TryGetValue(encodedString[i], out int digit))
                {
                    soundexBuilder.Append(digit);
                }
            }

            string soundexDigits = soundexBuilder.ToString();
            // Collapses runs of equal adjacent digits; because unmapped characters were already
            // removed, two equal digits separated only by such characters also merge into one.
            StringBuilder dedupedDigits = new StringBuilder(soundexDigits.Length);
            for (int i = 0; i < soundexDigits.Length; i++)
            {
                if (i == 0 || soundexDigits[i] != soundexDigits[i - 1])
                {
                    dedupedDigits.Append(soundexDigits[i]);
                }
            }

            encodedString = dedupedDigits.ToString();

            // The first letter is put in front when the digit string starts with a digit; a word
            // with no mapped consonants keeps only its first letter.
            if (encodedString.Length > 0)
            {
                if (char.IsDigit(encodedString[0]))
                {
                    encodedString = firstCharacter + encodedString;
                }
            }
            else
            {
                // A word with no mapped consonants keeps only its first letter here, padded with
                // zeros below.
                encodedString = firstCharacter.ToString();
            }

            // PadRight only lengthens, so a code shorter than four characters gets trailing zeros,
            // while one with more than three digits keeps them all.
            encodedString = encodedString.PadRight(4, '0');

            // Uppercasing the whole code also turns a lowercase first letter into uppercase.
            return encodedString.ToUpper();
        }

        /// <summary>
        /// Splits a given text string based on the specified delimiter and returns the part at the specified position.
        /// </summary>
        /// <param name="text">T input text.</param>
        /// <param name="delimeter">Delimiter to split the text.</param>
        /// <param name="partNumber">Part number to be retrieved from the split result.</param>
        /// <returns>Part of the split result at the specified position or null if the delimiter is empty, part number is missing or below 1, or the part number is out of the array bounds.</returns>
        /// <remarks>https://docs.aws.amazon.com/redshift/latest/dg/SPLIT_PART.html.</remarks>
        public static string? SplitPart(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? text,
            string delimeter,
            int? partNumber)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            if (string.IsNullOrEmpty(delimeter))
            {
                return null;
            }

            // Part numbers are 1-based; 0, negative values and null all give null.
            if (partNumber == null || partNumber < 1)
            {
                return null;
            }

            // StringSplitOptions.None keeps empty parts, so "a,,b" split on "," yields "a", "" and
            // "b".
            string[] splitStrings = text.Split(new[] { delimeter }, StringSplitOptions.None);
            // For "a,,b", part 2 returns the empty string, part 3 returns "b", and part 4 is past
            // the end and gives null.
            if (splitStrings.Length < partNumber)
            {
                return null;
            }

            // Converts the 1-based part number into a 0-based array index.
            return splitStrings[partNumber.Value - 1];
        }

        /// <summary>
        /// Convert a value to a character representation.
        /// </summary>
        /// <param name="value">T value of any type.</param>
        /// <param name="oracleFormat">Optional format specification, depending on the type of the value.</param>
        /// <returns>SV the character representation of the value.</returns>
        public static string? ToChar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            Draritix.Data.IProviderManager manager,
            object? value,
            string? oracleFormat)
        {
            // Null and byte arrays are handled first; other types continue to the date and number
            // checks below.
            switch (value)
            {
                case null:
                    {
                        return null;
                    }

                // Local TO_CHAR for BLOB.
                case byte[] bytes:

                    // Binary values accept no format at all, so any non-empty format raises an
                    // error.
                    if (!string.IsNullOrEmpty(oracleFormat))
                    {
                        throw new DraritixSqlException(
                            owner,
                            executionOptions,
                            // itgenttn283: Local TO_CHAR does not support a format for BLOBs.
                            "itgenttn283",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_ttn283_user_message"));
                    }

                    // Byte arrays are decoded as UTF-8 text rather than rendered as hex.
                    return EncodingUtility.Utf8NoBom.GetString(bytes);
            }

            // Dates either get one of the fixed formats below or fall back to format conversion or
            // mask formatting.
            if (value is DateTime dt)
            {
                if (string.IsNullOrEmpty(oracleFormat))
                {
                    // Without a format, the culture's general short date and short time pattern is
                    // used.
                    return dt.ToString("g");
                }

                // The format is matched case-insensitively against a fixed list; separators are
                // quoted in the .NET patterns so that "/" and ":" stay literal and are not
                // replaced by the culture's separators.
                switch (oracleFormat.ToLower())
                {
                    // DATY functies 
                    case "yyyy-mm-dd": // ISO-8601
                        // The mi token maps to .NET mm (minutes) and hh24 maps to HH, as the time
                        // formats below show.
                        return dt.ToString("yyyy'-'MM'-'dd"); // Storage only

                    case "yyyy/mm/dd":
                        return dt.ToString("yyyy'/'MM'/'dd"); // Power BI default, nl-NL.

                    case "dd-mm-yyyy":
                        return dt.ToString("dd'-'MM'-'yyyy");

                    case "dd/mm/yyyy":
                        return dt.ToString("dd'/'MM'/'yyyy"); // nl-NL

                    case "mm-dd-yyyy":
                        return dt.ToString("MM'-'dd'-'yyyy");

                    case "mm/dd/yyyy":
                        return dt.ToString("MM'/'dd'/'yyyy"); // en-US

                    case "ddmmyyyy":
                        return dt.ToString("ddMMyyyy"); // Turkey

                    case "mmddyyyy":
                        return dt.ToString("MMddyyyy"); // Phillippines

                    case "dd-mm-yy":
                        return dt.ToString("dd'-'MM'-'yy"); // Russia, nl-NL

                    case "mm-dd-yy":
                        return dt.ToString("MM'-'dd'-'yy");

                    case "dd/mm/yy":
                        return dt.ToString("dd'/'MM'/'yy");

                    case "mm/dd/yy":
                        return dt.ToString("MM'/'dd'/'yy"); // United States, en-US

                    case "dd-mm-yyyy hh24:mi:ss":
                        return dt.ToString("dd'-'MM'-'yyyy HH':'mm':'ss");

                    case "dd/mm/yyyy hh24:mi:ss":
                        return dt.ToString("dd'/'MM'/'yyyy HH':'mm':'ss");

                    case "mm-dd-yyyy hh24:mi:ss":
                        return dt.ToString("MM'-'dd'-'yyyy HH':'mm':'ss");

                    case "mm/dd/yyyy hh24:mi:ss":
                        return dt.ToString("MM'/'dd'/'yyyy HH':'mm':'ss");

                    // Opvragen maanden

                    case "dd-mmm-yy":
                        // The mmm token maps to .NET MMM, the culture's abbreviated month name.
                        return dt.ToString("dd'-'MMM'-'yy");

                    case "dd/mmm/yy":
                        return dt.ToString("dd'/'MMM'/'yy");

                    case "dd-mmm-yyyy":
                        return dt.ToString("dd'-'MMM'-'yyyy");

                    case "dd/mmm/yyyy":
                        return dt.ToString("dd'/'MMM'/'yyyy");

                    case "mm-yyyy":
                        return dt.ToString("MM'-'yyyy");

                    // Week

                    case "yyyy-iw":
                        // The year part is dt's calendar year, and the ISO week number is padded
                        // to two digits, as in "-05".
                        return dt.ToString("yyyy") + "-" + DataUtility.GetIso8601WeekOfYear(owner, executionOptions, dt).ToString("00");

                    case "mm":
                        return dt.ToString("MM");

                    case "iw":
                        return DataUtility.GetIso8601WeekOfYear(owner, executionOptions, dt).ToString("00");

                    case "dd/mmm/yyyy hh24:mi:ss":
                        return dt.ToString("dd'/'MMM'/'yyyy HH':'mm':'ss");

                    case "yyyyiw":
                        return dt.ToString("yyyy") + DataUtility.GetIso8601WeekOfYear(owner, executionOptions, dt).ToString("00");

                    // The d token gives the day-of-week number from the ISO helper, not the day of
                    // the month.
                    case "d":
                        return DataUtility.GetIso8601DayOfWeek(owner, executionOptions, dt).ToString();

                    // Formats outside the fixed list go first to ConvertOracleDateFormatToDotnet,
                    // which receives the format in its original case.
                    default:

                        // Use .NET formatting as far as possible.
                        string? dotnetFormat = ConvertOracleDateFormatToDotnet(owner, executionOptions, sqlExecutionStep, manager, oracleFormat);
                        // A null conversion result means no .NET equivalent, and the custom mask
                        // formatter is used instead.
                        if (dotnetFormat != null)
                        {
                            return dt.ToString(dotnetFormat);
                        }

                        return FormatDateByMask(owner, executionOptions, dt, oracleFormat);
                }
            }

            // OracleFormat op basis van mask.
            if (!string.IsNullOrEmpty(oracleFormat) && NumberFormatMask.SupportsMask(value))
            {
                // Non-date values use the number mask only when a format is given and the value
                // type supports masks; otherwise the format is ignored.
                return NumberFormatMask.Create(owner, executionOptions, oracleFormat).FormatValue(owner, executionOptions, value);
            }

            if (value is decimal valueAsDecimal)
            {
                // Dividing by a decimal one keeps the value and only changes its scale before it
                // is converted to text.
                return DataBasicUtility.ConvertToString(owner, executionOptions, valueAsDecimal / 1.0000000000000000000000000000m); // SQL Server standard.
            }

            // Every other value, and numbers without a format, use the shared string conversion.
            return DataBasicUtility.ConvertToString(owner, executionOptions, value);
        }

        /// <summary>
        ///     Calculates the length in bits of the padded specified string.
        ///     NULL if the specified string is NULL.
        /// </summary>
        public static int? BitLength(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            object? value)
        {
            if (value == null)
            {
                return null;
            }

            // For binary values, this counts the characters of the decoded UTF-8 text, so a
            // multi-byte character counts as one character, i.e. 8 bits.
            if (value is byte[] bytes)
            {
                return EncodingUtility.Utf8NoBom.GetString(bytes).Length * 8;
            }

            // Non-string values are measured through their ToString text.
            string? str = value.ToString();

            if (!string.IsNullOrEmpty(str))
            {
                // Strings are measured in UTF-8 bytes, so a two-byte character contributes 16
                // bits.
                return EncodingUtility.Utf8NoBom.GetByteCount(str) * 8;
            }

            // Reached when ToString yields null or empty text.
            return 0;
        }

        /// <summary>
        ///     Calculates the length in bytes of the padded specified string.
        ///     NULL if the specified string is NULL.
        /// </summary>
        public static int? OctetLength(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            object? value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is byte[] bytes)
            {
                // As in BitLength, binary values are counted by decoded characters, not by their
                // raw byte count.
                return EncodingUtility.Utf8NoBom.GetString(bytes).Length;
            }

            string? str = value.ToString();

            // Counts UTF-8 bytes of the text; an empty or null text counts as 0.
            return string.IsNullOrEmpty(str)
                ? 0
                : EncodingUtility.Utf8NoBom.GetByteCount(str);
        }

        /// <summary>
        /// Returns T string of repeated text.
        /// </summary>
        /// <param name="textToRepeat">Textstring to be repeated.</param>
        /// <param name="timesToRepeat">Times to repeat the text to create T new string.</param>
        /// <returns>SV T string of repeated values.</returns>
        /// <remarks>https://cratedb.com/docs/crate/reference/en/latest/general/builtins/scalar.html#repeat.</remarks>
        public static string? Repeat(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string textToRepeat,
            int? timesToRepeat)
        {
            // A zero or null count, or empty text, gives null rather than an empty string.
            if(string.IsNullOrEmpty(textToRepeat) || timesToRepeat == null ||  timesToRepeat == 0)
            {
                return null;
            }

            // The product is formed in long so that a large count times a long text cannot wrap
            // around in int arithmetic before the limit check.
            long resultSizeInBytes = (long)(textToRepeat.Length) * (long)(timesToRepeat.Value);
            // For example, "abc" repeated 30000000 times is 90000000 characters, which exceeds the
            // 67108864 limit and throws.
            if (resultSizeInBytes > 67108864L)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    // itgenttn428: Cannot repeat times which result in too many bytes in result.
                    "itgenttn428",
                    StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_ttn428_msg_par2"),
                        timesToRepeat.Value,
                        resultSizeInBytes),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn428_hint"));      // hint
            }

            // Passes the total target length, not the repeat count; a negative count gives a
            // negative product that passes the limit check and is raised to 0 here.
            return BuildRepeatedPattern(executionOptions, textToRepeat, (int)Math.Max(resultSizeInBytes, 0));
        }

        /// <summary>
        ///     Raises T business error to rollback the transaction and create feedback to the end user.
        /// </summary>
        public static object? RaiseError(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? errorCode,
            string? errorMessage,
            string? kindRequest,
            string? naturalKey)
        {
            // Missing codes and messages are replaced with a default code and a translated default
            // message.
            if (string.IsNullOrEmpty(errorCode))
            {
                errorCode = "itgenrer001";
            }

            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_rer001_msg");
            }

            // This function never returns normally; the object? return type only lets it appear
            // where a value is expected, and the exception carries the request kind and natural
            // key.
            throw new ValidationException(owner, executionOptions, errorCode, errorMessage, kindRequest, null, naturalKey);
        }

        /// <summary>
        ///     https://cratedb.com/docs/crate/reference/en/latest/general/builtins/scalar.html#quote-ident.
        /// </summary>
        public static string? QuoteIdent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? identifierName)
        {
            // https://github.com/MaterializeInc/materialize/blob/8d58e52ac602835dd57b7db3bf7eab583b383259/src/sql/src/func.rs#L4281.
            if (string.IsNullOrEmpty(identifierName))
            {
                return null;
            }

            // The name is only wrapped in double quotes; its characters, including any embedded
            // quotes, are left unchanged.
            string uniqueName = identifierName;

            bool shouldEscape = false;
            // shouldEscape is still false here, so any uppercase character is enough to trigger
            // quoting.
            if (uniqueName.Any(c => char.IsUpper(c)) && !shouldEscape)
            {
                uniqueName = uniqueName.Insert(0, "\"");
                // After the opening quote is inserted, identifierName.Length + 1 is the end of the
                // string, so the closing quote is appended there.
                uniqueName = uniqueName.Insert(identifierName.Length + 1, "\"");
                shouldEscape = true;
            }

            // The flag stops a name that is already quoted from being wrapped twice; otherwise an
            // underscore, space or any other non-letter-or-digit triggers quoting, so "my_col" is
            // quoted while "abc1" is not.
            if (!uniqueName.All(char.IsLetterOrDigit) && !shouldEscape)
            {
                uniqueName = uniqueName.Insert(0, "\"");
                uniqueName = uniqueName.Insert(identifierName.Length + 1, "\"");
                shouldEscape = true;
            }

            return uniqueName;
        }

        /// <summary>
        ///     https://dba.stackexchange.com/questions/339736/recreating-quote-literal-in-c-sharp.
        /// </summary>
        public static string QuoteLiteral(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? literalName)
        {
            // A new C# CodeDom provider and writer are created and disposed on every call.
            using (var stringWriter = new StringWriter())
            using (var codeDomProvider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider("CSharp"))
            {
                // Renders the value as a C# string literal, so escaping follows C# rules rather
                // than SQL rules; an embedded double quote, for example, becomes a
                // backslash-escaped quote.
                codeDomProvider.GenerateCodeFromExpression(new System.CodeDom.CodePrimitiveExpression(literalName), stringWriter, null);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        ///     https://www.postgresql.org/docs/current/sql-createtable.html.
        /// </summary>
        public static string? QuoteNullable (
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? identifierName)
        {
            // Empty input yields null instead of a quoted empty literal.
            if (string.IsNullOrEmpty(identifierName))
            {
                // https://www.postgresql.org/docs/current/sql-createtable.html: NULL indicates that the column is not known to be null. Default.
                return null;
            }

            // Any non-empty value is rendered exactly as QuoteLiteral renders it.
            return QuoteLiteral(owner, executionOptions, sqlExecutionStep, identifierName);
        }

        /// <summary>
        ///     Rounds a date up to the next boundary of the specified precision.
        /// </summary>
        [return: NotNullIfNotNull("dateToCeil")]
        public static DateTime? Date_Ceil(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string precision,
            DateTime? dateToCeil)
        {
            // A missing date propagates as null, which matches the NotNullIfNotNull contract.
            if (!dateToCeil.HasValue)
            {
                return null;
            }

            DateTime value = dateToCeil.Value;

            // Matching ignores case; a null or unknown precision returns the date unchanged, and
            // "millenium" must be spelled exactly as in the case label.
            switch (precision?.ToLower())
            {
                case ("millenium"):
                    // Each unit is floored first and then one unit is added, so a value already on
                    // a boundary still moves up; near year 9999 the addition goes out of range and
                    // DateTime throws.
                    value = new DateTime(value.Year - (value.Year % 1000), 1, 1, 0, 0, 0, value.Kind).AddYears(1000);
                    break;
                case ("century"):
                    value = new DateTime(value.Year - (value.Year % 100), 1, 1, 0, 0, 0, value.Kind).AddYears(100);
                    break;
                case ("decade"):
                    value = new DateTime(value.Year - (value.Year % 10), 1, 1, 0, 0, 0, value.Kind).AddYears(10);
                    break;
                case ("year"):
                    value = new DateTime(value.Year, 1, 1, 0, 0, 0, value.Kind).AddYears(1);
                    break;
                case ("quarter"):
                    // Finds the first month of the quarter; month 5 gives (4 / 3) * 3 + 1 = 4, and
                    // adding three months lands on the first of July.
                    int qtr = (value.Month - 1) / 3 * 3 + 1;
                    value = new DateTime(value.Year, qtr, 1, 0, 0, 0, value.Kind).AddMonths(3);
                    break;
                case ("month"):
                    value = new DateTime(value.Year, value.Month, 1, 0, 0, 0, value.Kind).AddMonths(1);
                    break;
                case ("week"):
                    // DayOfWeek counts Sunday as 0, so this moves to the next Sunday at midnight;
                    // a Sunday itself moves a full seven days ahead.
                    value = value.AddDays(7 - (int)value.DayOfWeek).Date;
                    break;
                case ("day"):
                    // A value already at midnight still moves up to the next day.
                    value = value.Date.AddDays(1);
                    break;
                case ("hour"):
                    value = new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind).AddHours(1);
                    break;
                case ("minute"):
                    value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, value.Kind).AddMinutes(1);
                    break;
                case ("second"):
                    value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Kind).AddSeconds(1);
                    break;
                case ("milliseconds"):
                    // Only ticks below a millisecond are dropped and nothing is added, so this
                    // ceiling truncates instead of rounding up; the microseconds case does the
                    // same.
                    value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
                    break;
                case ("microseconds"):
                    value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind);
                    break;
                // Unrecognised precisions leave the value as it is, with no error.
                default:
                    break;
            }
            return value;
        }

        /// <summary>
        ///    Rounds a date down to the start of the specified precision.
        /// </summary>
        [return: NotNullIfNotNull("dateToFloor")]
        public static DateTime? Date_Floor(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string precision,
            DateTime? dateToFloor)
        { 
            if (!dateToFloor.HasValue)
            {
                return null;
            }

            DateTime value = dateToFloor.Value;

            // Matching ignores case, and null or unknown precisions return the date unchanged, as
            // in Date_Ceil.
            switch (precision?.ToLower())
            {
                case ("millenium"):
                    {
                        // Rounds the year down to a multiple of 1000; for example year 1987 gives
                        // 1000 here, 1900 for century and 1980 for decade.
                        int year = value.Year - (value.Year % 1000);
                        value = new DateTime(year, 1, 1, 0, 0, 0, value.Kind);
                        break;
                    }
                case ("century"):
                    {
                        int year = value.Year - (value.Year % 100);
                        value = new DateTime(year, 1, 1, 0, 0, 0, value.Kind);
                        break;
                    }
                case ("decade"):
                    {
                        int year = value.Year - (value.Year % 10);
                        value = new DateTime(year, 1, 1, 0, 0, 0, value.Kind);
                        break;
                    }
                case ("year"): value = new DateTime(value.Year, 1, 1, 0, 0, 0, value.Kind); break;

                case ("quarter"):
                    // Maps months 1-3, 4-6, 7-9 and 10-12 to the first day of months 1, 4, 7 and
                    // 10.
                    if (value.Month >= 4 && value.Month <= 6)
                        value = new DateTime(value.Year, 4, 1, 0, 0, 0, value.Kind);
                    else if (value.Month >= 7 && value.Month <= 9)
                        value = new DateTime(value.Year, 7, 1, 0, 0, 0, value.Kind);
                    else if (value.Month >= 10 && value.Month <= 12)
                        value = new DateTime(value.Year, 10, 1, 0, 0, 0, value.Kind);
                    else
                        value = new DateTime(value.Year, 1, 1, 0, 0, 0, value.Kind);
                    break;
                case ("month"): value = new DateTime(value.Year, value.Month, 1, 0, 0, 0, value.Kind); break;
                // Goes back to the Sunday on or before the date, at midnight, because Sunday is
                // DayOfWeek 0.
                case ("week"): value = value.AddDays(-(int)value.DayOfWeek).Date; break;
                case ("day"): value = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0, value.Kind); break;
                case ("hour"): value = new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind); break;
                case ("minute"): value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, value.Kind); break;
                case ("second"): value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Kind); break;
                // Both sub-second units keep milliseconds and drop only the finer ticks, so
                // microsecond precision behaves the same as milliseconds.
                case ("milliseconds"): value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind); break;
                case ("microseconds"): value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, value.Kind); break;
                default:
                    break;
            }

            return value;
        }
    }
}
