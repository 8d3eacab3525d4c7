/*
 * Converts SQL function arguments into .NET values and implements the scalar helpers that compiled
 * SQL expressions call at run time: TO_DATE and TO_NUMBER conversion, text similarity and
 * searching, ranking helpers for analytic functions, hashing and modulus. Date text is parsed
 * either with the invariant culture or through a format string; a recognised Oracle-style format
 * is first translated to a .NET pattern, and other formats fall back to a DateFormatMask lookup.
 * Parse failures are wrapped in ValidationException with the input text and formats stored in its
 * Data, so callers see one exception type. The hash functions share GetBytesForType to turn a
 * value into bytes before hashing. Decimal results are divided by a one with 28 decimals so
 * trailing zeros are dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Basics.Helpers;
using DateTime = System.DateTime;

namespace Draritix.Sql.V1;

/// <summary>
/// Logic implementing SQL expressions as lambda's.
/// </summary>
internal
partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    #region TO_DATE

    /// <summary>
    /// Converts the value to a date with openly defined date format.
    /// </summary>
    /// <exception cref="ValidationException"></exception>
    public static
        DateTime? SqlToDateDefaultFormat(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object                value)
    {
        DateTime? retval;

        // A null value or an empty string yields a null date, so SQL NULL and '' act the same.
        if (value == null)
        {
            retval = null;
        }
        else if (value is DateTime dateTime)
        {
            // A value that is already a DateTime is returned as is; only parsed text goes through
            // the UTC kind conversion below.
            retval = dateTime;
        }
        else if (value is string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                retval = null;
            }
            else
            {
                try
                {
                    // Without a format the text must be readable by DateTime.Parse under the
                    // invariant culture, for example "2021-03-04" or "03/04/2021" read as month
                    // first.
                    retval = DateTime.Parse(text, CultureInfo.InvariantCulture);

                    // The parsed value's Kind is then settled by
                    // DataUtility.ConvertDateTimeKindToUtc, as is done for every parsed text
                    // result in this file.
                    retval = 
                        DataUtility.ConvertDateTimeKindToUtc(
                            owner,
                            executionOptions,
                            retval);
                }
                catch (FormatException fex)
                {
                    // The FormatException handler must come before the general handler, or every
                    // failure would take the general message; a bad format gets its own id and
                    // message.
                    ValidationException vex =
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenttn215",
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn215_user_message_par1"), text),
                          innerException: fex);

                    // The Data entries let callers read the failing text and the formats in use;
                    // "none" marks that no format was given.
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-string", text);
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-dotnet", "none");
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-oracle", "none");

                    throw vex;
                }
                catch (Exception ex)
                {
                    // Any other parse failure, such as an ArgumentException, is reported under a
                    // separate id with the same Data entries.
                    ValidationException vex =
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenttn176",
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn176_user_message_par1"), text),
                          innerException: ex);

                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-string", text);
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-dotnet", "none");
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-oracle", "none");

                    throw vex;
                }
            }
        }
        else
        {
            // Types other than null, DateTime and string are rejected, and the message names the
            // full .NET type of the value.
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn177",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn177_user_message_par1"), value.GetType().FullName));
        }

        return retval;
    }

    /// <summary>
    /// Converts the value to a date.
    /// </summary>
    /// <exception cref="ValidationException"></exception>
    public static
        DateTime? SqlToDate(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object                value,
            string                oracleFormat)
    {
        DateTime? retval;

        if (value == null)
        {
            retval = null;
        }
        else if (value is DateTime dateTime)
        {
            // A DateTime passes through unchanged, whatever its Kind.
            retval = dateTime;
        }
        else if (value is DateTimeOffset dateTimeOffset)
        {
            // A DateTimeOffset is reduced to its UTC instant, so "2021-01-01 02:00 +02:00" becomes
            // 2021-01-01 00:00.
            retval = dateTimeOffset.UtcDateTime;
        }
        else if (value is string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                retval = null;
            }
            else if (!String.IsNullOrEmpty(oracleFormat))
            {
                // A known Oracle format gives a .NET pattern; an unknown one gives null, and only
                // then is a DateFormatMask looked up for ParseDateByMask to use.
                string? netFormat = ConvertOracleDateFormatToDotnet( owner, executionOptions, sqlExecutionStep, manager, oracleFormat);

                // This runs outside the try block, so a failure here is not wrapped with the text
                // and formats.
                DateFormatMask maskInformation = netFormat == null ? DateFormatMask.Find(owner, executionOptions, oracleFormat) : null;

                try
                {
                    retval =
                        ParseDateByMask(
                            owner,
                            executionOptions,
                            text,
                            oracleFormat,
                            netFormat,
                            maskInformation);

                    // Parsed text follows the same UTC kind conversion as the unformatted path
                    // below.
                    retval = DataUtility.ConvertDateTimeKindToUtc(owner, executionOptions, retval);
                }
                catch (Exception ex)
                {
                    ValidationException vex =
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenttn174",
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn174_user_message_par2"), text, oracleFormat),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn174_hint"),
                            innerException: ex);

                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-string", text);
                    // netFormat is null when the mask route was taken, so "none" is recorded
                    // instead.
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-dotnet", netFormat ?? "none");
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-oracle", oracleFormat);

                    throw vex;
                }
            }
            else
            {
                try
                {
                    // An empty or null format falls back to invariant-culture parsing, matching
                    // SqlToDateDefaultFormat.
                    retval = DateTime.Parse(text, CultureInfo.InvariantCulture);
                    retval = DataUtility.ConvertDateTimeKindToUtc(owner, executionOptions, retval);
                }
                catch (Exception ex)
                {
                    ValidationException vex =
                        new ValidationException(
                            owner,
                            executionOptions,
                            "itgenttn264",
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn264_user_message_par1"), text),
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn264_hint"),
                            innerException: ex);

                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-string", text);
                    // Only the text and the format are recorded here, with no .NET format entry.
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-oracle", oracleFormat);

                    throw vex;
                }
            }
        }
        else
        {
            // Values that are not null, DateTime, DateTimeOffset or string are rejected, naming
            // their type.
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn175",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn175_user_message_par1"), value.GetType().FullName));
        }

        return retval;
    }

    private static string? ConvertOracleDateFormatToDotnet(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        string?          oracleDateFormat)
    {
        // Lower-casing first makes the match case-insensitive, so "YYYY-MM-DD" and "yyyy-mm-dd"
        // both map to "yyyy-MM-dd"; a null format matches no case and falls through to null.
        switch (oracleDateFormat?.ToLower())
        {
            case "yyyy" :
                {
                    return "yyyy";
                }
            case "yyyymm" :
                {
                    return "yyyyMM";
                }
            case "yyyy-mm" :
                {
                    return "yyyy-MM";
                }
            // Oracle "mm" is the month and becomes .NET "MM"; Oracle "mi" is minutes and becomes
            // .NET "mm", and "hh24" becomes "HH" for a 24-hour clock.
            case "mm" :
                {
                    return "MM";
                }
            case "yyyymmdd" :
                {
                    return "yyyyMMdd";
                }
            case "mmddyy" :
                {
                    return "MMddyy";
                }
            case "mmddyyyy" :
                {
                    return "MMddyyyy";
                }
            case "yyyy-mm-dd" :
                {
                    return "yyyy-MM-dd";
                }
            case "yyyy/mm/dd" :
                {
                    return "yyyy/MM/dd";
                }
            case "ddmmyyyy" :
                {
                    return "ddMMyyyy";
                }
            case "dd-mm-yy" :
                {
                    return "dd-MM-yy";
                }
            case "dd/mm/yy" :
                {
                    return "dd/MM/yy";
                }
            case "dd-mm-yyyy" :
                {
                    return "dd-MM-yyyy";
                }
            case "dd-mm-yyyy hh24:mi:ss" :
                {
                    return "dd-MM-yyyy HH:mm:ss";
                }
            case "dd/mm/yyyy" :
                {
                    return "dd/MM/yyyy";
                }
            case "dd/mm/yyyy hh24:mi:ss" :
                {
                    return "dd/MM/yyyy HH:mm:ss";
                }
            // "mmm" maps to .NET "MMM", the abbreviated month name as the culture used in parsing
            // names it.
            case "dd-mmm-yy" :
                {
                    return "dd-MMM-yy";
                }
            case "dd/mmm/yy" :
                {
                    return "dd/MMM/yy";
                }
            case "dd-mmm-yyyy" :
                {
                    return "dd-MMM-yyyy";
                }
            case "mm-yyyy" :
                {
                    return "MM-yyyy";
                }
            case "dd/mmm/yyyy" :
                {
                    return "dd/MMM/yyyy";
                }
            case "dd/mmm/yyyy hh24:mi:ss" :
                {
                    return "dd/MMM/yyyy HH:mm:ss";
                }
            case "yyyymmddhh24miss" :
                {
                    return "yyyyMMddHHmmss";
                }
            case "yyyymmddhh24mi" :
                {
                    return "yyyyMMddHHmm";
                }
            case "yyyy-mm-dd hh24:mi:ss" :
                {
                    return "yyyy-MM-dd HH:mm:ss";
                }
            case "yyyy/mm/dd hh24:mi:ss" :
                {
                    return "yyyy/MM/dd HH:mm:ss";
                }
            case "month dd, yyyy hh:mi am" :
                {
                    // The Oracle "hh" is mapped to .NET "hh" next to "tt", so the hour is read on
                    // a 12-hour clock.
                    return "MMMM d, yyyy hh:mm tt";
                }
            // The quoted Oracle literals are rewritten for .NET: "t" becomes the literal 'T',
            // "ff3" becomes three fraction digits "fff", and the quoted "z" becomes "K", which
            // reads a zone designator such as Z.
            case "yyyy-mm-dd\"t\"hh24:mi:ss.ff3\"z\"" :
                {
                    return "yyyy-MM-dd'T'HH:mm:ss.fffK";
                }
            case "yyyy-mm-dd\"t\"hh24:mi:ss\"z\"" :
                {
                    return "yyyy-MM-dd'T'HH:mm:ssK";
                }
            case "hh24mi" :
                {
                    return "HHmm";
                }
            case "hh24:mi" :
                {
                    return "HH:mm";
                }
            case "hh24miss" :
                {
                    return "HHmmss";
                }
            case "hh24:mi:ss" :
                {
                    return "HH:mm:ss";
                }
        }

        // Null signals an unlisted format, which makes SqlToDate look up a DateFormatMask instead.
        return null;
    }

    /// <summary>
    /// Converts a value to a decimal: numeric types and booleans are cast, text is parsed with or
    /// without a format, and null or empty text gives null.
    /// </summary>
    public static
        decimal? SqlToNumber(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object?               value,
            string?               oracleFormat)
    {
        decimal? retval;

        if (value == null)
        {
            retval = null;
        }
        else if (value is decimal decimalValue)
        {
            retval = decimalValue;
        }
        else if (value is short shortValue)
        {
            retval = shortValue;
        }
        else if (value is int intValue)
        {
            retval = intValue;
        }
        else if (value is long longValue)
        {
            retval = longValue;
        }
        else if (value is ushort ushortValue)
        {
            retval = ushortValue;
        }
        else if (value is uint uintValue)
        {
            retval = uintValue;
        }
        else if (value is ulong ulongValue)
        {
            retval = ulongValue;
        }
        else if (value is float floatValue)
        {
            // Casting float or double to decimal throws OverflowException for NaN, infinity or
            // magnitudes beyond decimal, outside any try block, so such errors are not wrapped.
            retval = (decimal)floatValue;
        }
        else if (value is double doubleValue)
        {
            retval = (decimal)doubleValue;
        }
        else if (value is bool boolValue)
        {
            // Booleans become 1 for true and 0 for false.
            retval = boolValue ? 1 : 0;
        }
        else if (value is string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                retval = null;
            }
            else if (!String.IsNullOrEmpty(oracleFormat))
            {
                try
                {
                    retval =
                        ParseNumberByMask(
                            owner,
                            executionOptions,
                            text,
                            oracleFormat);
                }
                catch (Exception ex)
                {
                    // A FormatException is reported under ttn216 and any other failure, such as an
                    // overflow, under ttn218; both use the same message keys.
                    string idPart = ex is FormatException ? "ttn216" : "ttn218";

                    ValidationException vex =
                        new ValidationException(
                            owner,
                            executionOptions,
                            "fenladex" + idPart,
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn216_user_message_par1"), text),
                            StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn216_hint_par1"), oracleFormat),
                            innerException: ex);

                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-string", text);
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-dotnet", "none");
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-oracle", "none");

                    throw vex;
                }
            }
            else
            {
                try
                {
                    // With no format, invariant Decimal.Parse accepts a dot as decimal separator,
                    // commas as group separators and a leading sign, so "-1,234.50" gives
                    // -1234.50.
                    retval = 
                        Decimal.Parse(
                            text,
                            CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    string idPart = ex is FormatException ? "ttn217" : "ttn219";

                    ValidationException vex =
                        new ValidationException(
                            owner,
                            executionOptions,
                            "fenladex" + idPart,
                            $@"Could not parse '{text}' as number.",
                            $@"Please provide a text solely containing a number with a dot as optional decimal separator and comma as optional group separator.",
                            innerException: ex);

                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-string", text);
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-dotnet", "none");
                    vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-expression-to-date-oracle", "none");

                    throw vex;
                }
            }
        }
        else
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn116",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn116_user_message_par1"), value.GetType().FullName));
        }

        // Dividing by one with 28 decimals drops trailing zeros from the scale, so 1234.50 becomes
        // 1234.5 and 2.000 becomes 2.
        return
            retval /
            1.0000000000000000000000000000m;
    }

    #endregion TO_DATE

    #region Other text functions.

    /// <summary>
    /// Provide the Levenshtein distance.
    /// </summary>
    public static
        int? Levenshtein(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            string?               left,
            string?               right)
    {
        // Null or empty on either side gives null rather than the other string's length.
        if (string.IsNullOrEmpty(left) || string.IsNullOrEmpty(right))
        {
            return null;
        }

        // The distance is taken from the Difference result computed between the two strings.
        return left.Difference(owner, executionOptions, right, true).LevenshteinDistance;
    }

    /// <summary>
    /// Provide the Levenshtein ratio.
    /// </summary>
    public static
        double? LevenshteinRatio(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            string?               left,
            string?               right)
    {
        // Null and empty inputs are handled entirely by TextSimilarity.LevenshteinRatio.
        return
            TextSimilarity.LevenshteinRatio(
                owner,
                executionOptions,
                left,
                right);
    }

    /// <summary>
    /// Provide the dice distance.
    /// </summary>
    public static
        double? TrigramDice(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            string?               left,
            string?               right)
    {
        return
            TextSimilarity.TrigramDice(
                owner,
                executionOptions,
                left,
                right);
    }

    /// <summary>
    /// Provide the dice distance of ngrams.
    /// </summary>
    public static
        double? NgramDice(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            string?               left,
            string?               right,
            int?                  size)
    {
        // Only an explicit size is checked; a null size skips the check and uses 3.
        if (size.HasValue)
        {
            CheckArgumentGreaterThanZero(owner, executionOptions, "itgenttn512", "ngram_dice", 3, size.Value);
        }

        // With size 3 this is the same n-gram length as TrigramDice.
        return
            TextSimilarity.NgramDice(
                owner,
                executionOptions,
                left,
                right,
                size ?? 3);
    }

    /// <summary>
    /// Provide the capitalized text.
    /// </summary>
    public static
        string? Initcap(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            string?               input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return null;
        }

        // Lower-casing first matters because ToTitleCase leaves all-uppercase words alone, so
        // "HELLO WORLD" becomes "Hello World" instead of staying unchanged.
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(input.ToLowerInvariant());
    }

    /// <summary>
    /// Provide the first position of the search text in the given expression.
    /// </summary>
    public static
        int? Instr(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            string?               expression,
            string?               searchText,
            int?                  startPosition = 1,
            int?                  occurrence    = 1
           )
    {
        // A null start position or occurrence takes the SQL default of 1.
        int startPositionTreated = startPosition ?? 1;
        int occurrenceTreated    = occurrence    ?? 1;

        // Start position 0 is invalid because SQL positions begin at 1 and negative values count
        // from the end.
        if (startPositionTreated == 0)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn117",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn117_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn117_hint")
                );
        }

        // The argument checks come before the null test, so invalid positions or occurrences throw
        // even when the strings are null.
        if (occurrenceTreated <= 0)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn118",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn118_user_message"),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn118_hint")
                );
        }

        // Null or empty text or search text gives null rather than 0.
        if (String.IsNullOrEmpty(expression) ||
            String.IsNullOrEmpty(searchText))
        {
            return null;
        }

        // A start beyond either end of the text cannot match and gives 0; for example, start 7 or
        // -7 on "abcabc".
        if (startPositionTreated > expression.Length)
        {
            return 0;
        }

        if (startPositionTreated < -expression.Length)
        {
            return 0;
        }

        int retval;

        if (startPositionTreated > 0)
        {
            // One is subtracted to reach a .NET index and one more because the loop adds 1 before
            // each search; for "abcabc", "bc", start 1, occurrence 2, the searches start at 0 and
            // find 1, then start at 2 and find 4, giving 5.
            retval = startPositionTreated - 1 - 1;    // From SQL- to .NET index.

            for (int loop = 0; loop < occurrenceTreated; loop++)
            {
                // Cancellation is checked on each occurrence so a large occurrence count can be
                // stopped.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                retval = expression.IndexOf(searchText, retval + 1, StringComparison.Ordinal);

                if (retval == -1)
                {
                    break;
                }
            }
        }
        else
        {
            // A negative start counts from the end: on "abcabc", start -1 gives 6, so the first
            // backward search starts at index 5.
            retval = expression.Length + startPositionTreated + 1;    // From SQL- to .NET index.

            for (int loop = 0; loop < occurrenceTreated; loop++)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // A previous match at index 0 leaves nothing before it to search, so the search
                // ends as not found.
                if (retval == 0)
                {
                    retval = -1;
                    break;
                }

                // Each backward search starts just before the previous match; for "bc" in "abcabc"
                // from -1 the matches are 4 and then 1, giving 5 and then 2.
                retval = expression.LastIndexOf(searchText, retval - 1, StringComparison.Ordinal);

                if (retval == -1)
                {
                    break;
                }
            }
        }

        // Not found, including a break on a missing occurrence, is 0 as in SQL.
        if (retval == -1)
        {
            return 0;
        }

        return
            retval + 1;    // From .NET to SQL index.
    }
    #endregion Other text functions.

    #region Analytical functions.
    /// <summary>
    /// Provide sequential numbers starting at one for each row.
    /// </summary>
    public static
        long RowNumber(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IQueryStatePerExecution? queryStatePerExecution,
            string?               partitionKey)
    {
        // A null partition key becomes the empty string, so null and empty partitions share one
        // row counter in the per-execution query state.
        return
            queryStatePerExecution.GetRowNumber(owner, executionOptions, partitionKey ?? string.Empty);
    }

    /// <summary>
    /// Provide sequential numbers starting at one for different value in the sort order column(s).
    /// </summary>
    public static
        int Rank(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IQueryStatePerExecution? queryStatePerExecution,
            object?               currentValue,
            string?               partitionKey)
    {
        // The rank comes from the per-execution state, which receives the current sort value and
        // the partition key; a null key is treated as empty.
        return
            queryStatePerExecution.GetRank(
                owner,
                executionOptions,
                currentValue,
                partitionKey ?? string.Empty);
    }

    /// <summary>
    /// Provide sequential numbers starting at one for each row without leaving gaps.
    /// </summary>
    public static
        int DenseRank(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IQueryStatePerExecution? queryStatePerExecution,
            object?               currentValue,
            string?               partitionKey)
    {
        // Same as Rank but uses the state's dense ranking, with a null partition key treated as
        // empty.
        return
            queryStatePerExecution.GetDenseRank(
                owner,
                executionOptions,
                currentValue,
                partitionKey ?? string.Empty);
    }

    /// <summary>
    /// Reports whether an expression tree contains a call that PrecedingRowsCallFinder looks for; a
    /// null expression gives false.
    /// </summary>
    internal static bool DependsOnPrecedingRows(Expression? expression)
    {
        if (expression == null)
        {
            return false;
        }

        // The finder visits the whole tree and records the result in its Found flag.
        PrecedingRowsCallFinder finder = new PrecedingRowsCallFinder();
        finder.Visit(expression);
        return finder.Found;
    }

    #endregion Analytical functions.

    #region Crypting

    /// <summary>
    /// Turns a hash input into bytes: byte arrays as given, strings through
    /// EncodingUtility.Utf8NoBom, decimals and integer types through their binary form; other
    /// types, such as double or DateTime, throw.
    /// </summary>
    private static
        byte[]? GetBytesForType(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            object?               input)
    {
        if (input is byte[] byta)
        {
            return byta;
        }

        if (input is string strta)
        {
            return EncodingUtility.Utf8NoBom.GetBytes(strta);
        }

        if (input is decimal decimalValue)
        {
            // decimal.GetBits gives four ints: the low, middle and high parts of the value and a
            // flags word holding the sign and scale.
            IEnumerable<int> ints = decimal.GetBits(decimalValue);
                
            // On little-endian machines the order of the four ints is reversed, while each int is
            // still written in machine byte order by BitConverter.
            if (BitConverter.IsLittleEndian)
            {
                ints = ints.Reverse();
            }
                
            // The result is always 16 bytes, and because the scale is included, 1.0m and 1.00m
            // hash differently.
            return
                ints.SelectMany(b =>
                                    BitConverter.GetBytes(b))
                    .ToArray();
        }

        if (input is long longValue)
        {
            // Integer types are written in machine byte order by BitConverter, so equal values of
            // different widths, such as int 1 and long 1, give different bytes and hashes.
            return BitConverter.GetBytes(longValue);
        }

        if (input is ulong ulongValue)
        {
            return BitConverter.GetBytes(ulongValue);
        }

        if (input is short shortValue)
        {
            return BitConverter.GetBytes(shortValue);
        }

        if (input is ushort ushortValue)
        {
            return BitConverter.GetBytes(ushortValue);
        }

        if (input is int intValue)
        {
            return BitConverter.GetBytes(intValue);
        }

        if (input is uint uintValue)
        {
            return BitConverter.GetBytes(uintValue);
        }

        if (input is byte byteValue)
        {
            return new byte[] { byteValue };
        }

        if (input is sbyte sbyteValue)
        {
            // The sbyte is reinterpreted bit for bit, so -1 becomes the byte 255.
            return new byte[] { unchecked((byte)sbyteValue) };
        }

        // Any other type is rejected with a validation error.
        throw
            new ValidationException(
                owner,
                executionOptions,
                "itgenttn207",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn207_user_message"));
    }

    public static
        string? Md5(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object?               input)
    {
        // A SQL NULL input gives a NULL hash instead of hashing nothing.
        if (input == null)
        {
            return null;
        }

        byte[]? ba = GetBytesForType(owner, executionOptions, sqlExecutionStep, input);

        // The checksum from Encryption.DetermineChecksum is lower-cased when present, as are the
        // results of the other hash functions below.
        return
            Encryption.DetermineChecksum(
                owner,
                executionOptions,
                ba)?.ToLower();
    }

    public static
        string? Sha1(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object?               input)
    {
        // As with Md5, null gives null and any other value goes through GetBytesForType.
        if (input == null)
        {
            return null;
        }

        byte[]? ba = GetBytesForType(owner, executionOptions, sqlExecutionStep, input);

        return
            Encryption.DetermineSha1Hash(
                owner,
                executionOptions,
                ba)?.ToLower();
    }

    public static
        string? Sha256(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object?               input)
    {
        // Null gives null; other values are hashed from the bytes produced by GetBytesForType.
        if (input == null)
        {
            return null;
        }

        byte[]? ba = GetBytesForType(owner, executionOptions, sqlExecutionStep, input);

        return
            Encryption.DetermineSha256Hash(
                owner,
                executionOptions,
                ba)?.ToLower();
    }

    public static
        string? Sha384(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object?               input)
    {
        // Null gives null; other values are hashed from the bytes produced by GetBytesForType.
        if (input == null)
        {
            return null;
        }

        byte[]? ba = GetBytesForType(owner, executionOptions, sqlExecutionStep, input);

        return
            Encryption.DetermineSha384Hash(
                owner,
                executionOptions,
                ba)?.ToLower();
    }

    public static
        string? Sha512(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            IProviderManager      manager,
            object?               input)
    {
        // Null gives null; other values are hashed from the bytes produced by GetBytesForType.
        if (input == null)
        {
            return null;
        }

        byte[]? ba = GetBytesForType(owner, executionOptions, sqlExecutionStep, input);

        return
            Encryption.DetermineSha512Hash(
                owner,
                executionOptions,
                ba)?.ToLower();
    }

    #endregion Crypting

    #region Mathematical

    public static
        decimal? Modulus(
            GlobalState           owner,
            ExecutionOptions      executionOptions,
            SqlExecutionStep      sqlExecutionStep,
            decimal?              value, 
            decimal?              mod)
    {
        // A null operand gives null, before any check on the divisor.
        if (!value.HasValue ||
            !mod.HasValue)
        {
            return null;
        }

        // A zero divisor is reported as a validation error instead of letting the % operator throw
        // DivideByZeroException.
        if (mod.Value == decimal.Zero)
        {
            throw
                new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn498",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn082_user_message_par1"), value.Value));
        }

        // The remainder keeps the dividend's sign, and the division drops trailing zeros: 7.50 % 2
        // gives 1.50, returned as 1.5.
        return
            value.Value % mod.Value / 1.0000000000000000000000000000m;
    }

    #endregion Mathematical
}
