/*
 * Implements runtime SQL functions that round or truncate dates to a named precision, compress and
 * decompress byte arrays with gzip, zlib and zstd, turn text into bytes and back, normalize file
 * names and spell numbers out in words. Each function is static and takes the same context (owner,
 * executionOptions, sqlExecutionStep), which is passed on to helpers, exceptions and translation
 * lookups. A null value argument gives a null result in every function except Normalize, which
 * hands back null or empty names unchanged. Decoding failures in the zlib, zstd and hex functions
 * are rethrown as ValidationException with a translated message and hint, keeping the library
 * exception as the cause. Normalize fixes the replacement choices and delegates all work to
 * NormalizeExtended, and the public NumberToSpeech unwraps its nullable argument before a private
 * overload picks a language routine.
 */
#nullable enable
using System;
using System.IO;
using System.Text.Encodings.Web;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Executes the various function calls. Some parameter lists must be fixed, others allow variations.
/// Extensions to built-in methods are possible.
/// </summary>
internal partial class TransformToExpression
{
    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="dateToRound"></param>
    /// <param name="precision"></param>
    /// <returns>The rounded past or future date.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("dateToRound")]
    public static Nullable<DateTime> Date_Round
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string           precision,
        Nullable<DateTime>  dateToRound
    )
    {
        // Null is handled first so the NotNullIfNotNull contract holds: a null date returns null
        // whatever the precision is.
        if (!dateToRound.HasValue)
        {
            return null;
        }
        else
        {
            // Every case below replaces this copy with a newly built DateTime that reuses the
            // original Kind, so Utc, Local and Unspecified values keep their Kind after rounding.
            DateTime dateToRoundValue = dateToRound.Value;

            // The precision is lower-cased before matching, so "Month" and "MONTH" behave like
            // "month". A null or unrecognized precision matches no case, and the date comes back
            // unchanged, time of day included.
            switch (precision?.ToLower())
            {
                case "millenium":
                    // The rounding threshold is built as text from the year's first digit followed
                    // by "500". Example: 1499 gives a threshold of 1500 and rounds down to 1000,
                    // while 1500 rounds up to 2000. Only the year is compared, so month, day and
                    // time have no effect.
                    if (dateToRoundValue.Year < int.Parse(dateToRoundValue.Year.ToString()[0] + "500"))
                    {
                        dateToRoundValue = new DateTime(int.Parse(dateToRoundValue.Year.ToString()[0] + "000"), 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    else
                    {
                        // Rounding up adds 1000 to the year formed from the first digit and "000".
                        dateToRoundValue = new DateTime(int.Parse(dateToRoundValue.Year.ToString()[0] + "000") + 1000, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "century":
                    // The threshold is the year's first two digits followed by "50". Example: 2049
                    // is below 2050 and becomes 2000, while 2050 becomes 2100. Month, day and time
                    // are not considered.
                    if (dateToRoundValue.Year < int.Parse(dateToRoundValue.Year.ToString()[0].ToString() + dateToRoundValue.Year.ToString()[1] + "50"))
                    {
                        dateToRoundValue = new DateTime(int.Parse(dateToRoundValue.Year.ToString()[0].ToString() + dateToRoundValue.Year.ToString()[1] + "00"), 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    else
                    {
                        // Rounding up adds 100 to the year formed from the first two digits and
                        // "00".
                        dateToRoundValue = new DateTime(int.Parse(dateToRoundValue.Year.ToString()[0].ToString() + dateToRoundValue.Year.ToString()[1] + "00") + 100, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "decade":
                    // The threshold is the year's first three digits followed by "5". Example:
                    // 2024 is below 2025 and becomes 2020, while 2025 becomes 2030.
                    if (dateToRoundValue.Year < int.Parse(dateToRoundValue.Year.ToString()[0].ToString() + dateToRoundValue.Year.ToString()[1] + dateToRoundValue.Year.ToString()[2] + "5"))
                    {
                        dateToRoundValue = new DateTime(int.Parse(dateToRoundValue.Year.ToString()[0].ToString() + dateToRoundValue.Year.ToString()[1] + dateToRoundValue.Year.ToString()[2] + "0"), 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    else
                    {
                        // Rounding up adds 10 to the year formed from the first three digits and
                        // "0".
                        dateToRoundValue = new DateTime(int.Parse(dateToRoundValue.Year.ToString()[0].ToString() + dateToRoundValue.Year.ToString()[1] + dateToRoundValue.Year.ToString()[2] + "0") + 10, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "year":
                    // Only the month is compared, so every day of July already rounds up. Example:
                    // 2023-07-01 becomes 2024-01-01, while 2023-06-30 becomes 2023-01-01.
                    if (dateToRoundValue.Month < 7)
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    else
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year + 1, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "quarter":
                    // Integer division halves the length of the date's own month: 31 days give 15,
                    // 30 give 15, and February gives 14 in both leap and common years. The value
                    // matters only when the date is in the middle month of its quarter. Example:
                    // May 15 still rounds to April 1, while May 16 goes to July 1.
                    int daysInMonth = DateTime.DaysInMonth(dateToRoundValue.Year, dateToRoundValue.Month) / 2;

                    // In each quarter the first month, and the second month up to its half, round
                    // to the first month of that quarter, and everything later goes to the start
                    // of the next quarter. Example: April 20 and May 10 become April 1, while May 20
                    // and June 1 become July 1.
                    if (dateToRoundValue.Month >= 4 && dateToRoundValue.Month <= 6)
                    {
                        // && binds tighter than ||, so the condition reads "first month of the
                        // quarter, or middle month up to its half".
                        if (dateToRoundValue.Month < 5 || dateToRoundValue.Month == 5 && dateToRoundValue.Day <= daysInMonth)
                        {
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 4, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                        else
                        {
                            // The third month of a quarter never meets the condition, so every
                            // June date goes to July 1.
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 7, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                    }
                    else if (dateToRoundValue.Month >= 7 && dateToRoundValue.Month <= 9)
                    {
                        if (dateToRoundValue.Month < 8 || dateToRoundValue.Month == 8 && dateToRoundValue.Day <= daysInMonth)
                        {
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 7, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                        else
                        {
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 10, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                    }
                    else if (dateToRoundValue.Month >= 10 && dateToRoundValue.Month <= 12)
                    {
                        if (dateToRoundValue.Month < 11 || dateToRoundValue.Month == 11 && dateToRoundValue.Day <= daysInMonth)
                        {
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 10, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                        else
                        {
                            // In the fourth quarter, rounding up crosses into January 1 of the
                            // following year.
                            dateToRoundValue = new DateTime(dateToRoundValue.Year + 1, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                    }
                    else
                    {
                        // Months 1 to 3 are handled here. Example: January 20 and February 10
                        // become January 1, February 20 becomes April 1.
                        if (dateToRoundValue.Month < 2 || dateToRoundValue.Month == 2 && dateToRoundValue.Day <= daysInMonth)
                        {
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 1, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                        else
                        {
                            // March never meets the condition. February 14 still goes to January 1
                            // and February 15 goes to April 1, because February always halves to
                            // 14.
                            dateToRoundValue = new DateTime(dateToRoundValue.Year, 4, 1, 0, 0, 0, dateToRoundValue.Kind);
                        }
                    }
                    break;
                case "month":
                    // The half is the month length divided by two. Days up to it round down and
                    // later days round up. Example: in a 30-day month, day 15 becomes the 1st of
                    // the same month, and day 16 becomes the 1st of the next month. The time of
                    // day is ignored, so the 15th at 23:59 still rounds down.
                    int days = DateTime.DaysInMonth(dateToRoundValue.Year, dateToRoundValue.Month) / 2;
                    if (dateToRoundValue.Day <= days)
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, 1, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    else
                    {
                        // AddMonths(1) is applied to the first of the month, so a December date
                        // rolls over to January 1 of the next year.
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, 1, 0, 0, 0, dateToRoundValue.Kind).AddMonths(1);
                    }
                    break;
                case "week":
                    int weekday;
                    // DayOfWeek numbers Sunday as 0 and Saturday as 6. Sunday, Monday and Tuesday
                    // get offsets 0, -1 and -2 and move back to the Sunday on or before them.
                    // Wednesday through Saturday get offsets +4 down to +1 and move forward to the
                    // next Sunday, so Wednesday rounds up.
                    if (dateToRoundValue.DayOfWeek < DayOfWeek.Wednesday)
                    {
                        weekday = 0 - (int)dateToRoundValue.DayOfWeek;
                    }
                    else
                    {
                        weekday = 7 - (int)dateToRoundValue.DayOfWeek;
                    }
                    // .Date drops the time of day after the shift and keeps the Kind, so the
                    // result is midnight of the chosen Sunday.
                    dateToRoundValue = dateToRoundValue.AddDays(weekday).Date;
                    break;
                case "day":
                    // Exactly noon rounds down and anything after it rounds up. Example:
                    // 12:00:00.000 stays on the same day, while 12:00:00.001 moves to the next
                    // day. Ticks below a millisecond are not checked.
                    if (dateToRoundValue.Hour > 12 || dateToRoundValue.Hour == 12 && (dateToRoundValue.Minute > 0 || dateToRoundValue.Second > 0 || dateToRoundValue.Millisecond > 0))
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, 0, 0, 0, dateToRoundValue.Kind).AddDays(1);
                    }
                    else
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, 0, 0, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "hour":
                    // Exactly half past rounds down. Example: 10:30:00.000 becomes 10:00, while
                    // 10:30:00.001 or 10:30:01 becomes 11:00. AddHours(1) carries over midnight,
                    // and month or year ends as well, when the hour is 23.
                    if (dateToRoundValue.Minute > 30 || dateToRoundValue.Minute == 30 && (dateToRoundValue.Second > 0 || dateToRoundValue.Millisecond > 0))
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, 0, 0, dateToRoundValue.Kind).AddHours(1);
                    }
                    else
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, 0, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "minute":
                    // Exactly 30 seconds rounds down. Example: 10:15:30.000 becomes 10:15, while
                    // 10:15:30.001 becomes 10:16.
                    if (dateToRoundValue.Second > 30 || dateToRoundValue.Second == 30 && dateToRoundValue.Millisecond > 0)
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, dateToRoundValue.Minute, 0, dateToRoundValue.Kind).AddMinutes(1);
                    }
                    else
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, dateToRoundValue.Minute, 0, dateToRoundValue.Kind);
                    }
                    break;
                case "second":
                    // Unlike the day, hour and minute cases, the exact midpoint rounds up here:
                    // 499 milliseconds rounds down and 500 rounds up to the next second.
                    if (dateToRoundValue.Millisecond < 500)
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, dateToRoundValue.Minute, dateToRoundValue.Second, dateToRoundValue.Kind);
                    }
                    else
                    {
                        dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, dateToRoundValue.Minute, dateToRoundValue.Second, dateToRoundValue.Kind).AddSeconds(1);
                    }
                    break;
                case "milliseconds":
                    // Rebuilding the value from its parts down to the millisecond drops any ticks
                    // below a millisecond. Nothing is rounded.
                    dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, dateToRoundValue.Minute, dateToRoundValue.Second, dateToRoundValue.Millisecond, dateToRoundValue.Kind);
                    break;
                case "microseconds":
                    // The constructor call is the same as in the "milliseconds" case, so both
                    // precisions give the same result.
                    dateToRoundValue = new DateTime(dateToRoundValue.Year, dateToRoundValue.Month, dateToRoundValue.Day, dateToRoundValue.Hour, dateToRoundValue.Minute, dateToRoundValue.Second, dateToRoundValue.Millisecond, dateToRoundValue.Kind);
                    break;
            }

            return dateToRoundValue;
        }
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="dateToTruncate"></param>
    /// <param name="precision"></param>
    /// <returns>The truncated date.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("dateToTruncate")]
    public static Nullable<DateTime> Date_Trunc
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string           precision,
        Nullable<DateTime>  dateToTruncate
    )
    {
        // A null date returns null, which matches the NotNullIfNotNull contract.
        if (!dateToTruncate.HasValue)
        {
            return null;
        }
        else
        {
            var dateToTruncateValue = dateToTruncate.Value;

            // Matching works as in Date_Round: the name is lower-cased, and a null or unknown
            // precision returns the date unchanged.
            switch (precision?.ToLower())
            {
                case "millenium":
                    int millenium = dateToTruncateValue.Year;
                    // Unlike the text-based thresholds in Date_Round, truncation uses the
                    // remainder. Example: 2023 % 1000 is 23, so the year becomes 2000.
                    millenium -= millenium % 1000;
                    dateToTruncateValue = new DateTime(millenium, 1, 1, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "century":
                    int century = dateToTruncateValue.Year;
                    // Example: 1999 % 100 is 99, so 1999 becomes 1900.
                    century -= century % 100;
                    dateToTruncateValue = new DateTime(century, 1, 1, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "decade":
                    int decade = dateToTruncateValue.Year;
                    // Example: 2029 % 10 is 9, so 2029 becomes 2020.
                    decade -= decade % 10;
                    dateToTruncateValue = new DateTime(decade, 1, 1, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "year":
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, 1, 1, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "quarter":
                    int month;
                    // The checks run from the highest start month down, so the first match is the
                    // quarter's start month. Example: August (8) fails the check for 10 and passes
                    // the check for 7.
                    if (dateToTruncateValue.Month >= 10)
                    {
                        month = 10;
                    }
                    else if (dateToTruncateValue.Month >= 7)
                    {
                        month = 7;
                    }
                    else if (dateToTruncateValue.Month >= 4)
                    {
                        month = 4;
                    }
                    else
                    {
                        month = 1;
                    }
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, month, 1, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "month":
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, 1, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "week":
                    // Because Sunday is 0, subtracting the DayOfWeek value goes back to the Sunday
                    // on or before the date, and a Sunday stays where it is. Example: a Saturday
                    // moves back six days. .Date then drops the time.
                    dateToTruncateValue = dateToTruncateValue.AddDays(-(int)dateToTruncateValue.DayOfWeek).Date;
                    break;
                case "day":
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, dateToTruncateValue.Day, 0, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "hour":
                    // The hour, minute and second cases keep the parts down to that unit and set
                    // all smaller parts to zero, milliseconds included.
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, dateToTruncateValue.Day, dateToTruncateValue.Hour, 0, 0, dateToTruncateValue.Kind);
                    break;
                case "minute":
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, dateToTruncateValue.Day, dateToTruncateValue.Hour, dateToTruncateValue.Minute, 0, dateToTruncateValue.Kind);
                    break;
                case "second":
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, dateToTruncateValue.Day, dateToTruncateValue.Hour, dateToTruncateValue.Minute, dateToTruncateValue.Second, dateToTruncateValue.Kind);
                    break;
                case "milliseconds":
                    // Rebuilding down to the millisecond drops only the ticks below a millisecond.
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, dateToTruncateValue.Day, dateToTruncateValue.Hour, dateToTruncateValue.Minute, dateToTruncateValue.Second, dateToTruncateValue.Millisecond, dateToTruncateValue.Kind);
                    break;
                case "microseconds":
                    // The constructor call is the same as in the "milliseconds" case, so both
                    // precisions truncate the same way.
                    dateToTruncateValue = new DateTime(dateToTruncateValue.Year, dateToTruncateValue.Month, dateToTruncateValue.Day, dateToTruncateValue.Hour, dateToTruncateValue.Minute, dateToTruncateValue.Second, dateToTruncateValue.Millisecond, dateToTruncateValue.Kind);
                    break;
            }

            return dateToTruncateValue;
        }
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="src"></param>
    /// <returns>The decompressed BLOB.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("src")]
    public static byte[]? Ungzip
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        byte[]           src
    )
    {
        // A null blob gives null. Otherwise decompression is left to
        // CompressionUtility.DecompressBytes, and unlike the zlib and zstd functions any exception
        // it raises passes through unchanged.
        return src == null ? null : CompressionUtility.DecompressBytes(owner, executionOptions, src);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="src"></param>
    /// <returns>The GZIP'ed BLOB.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("src")]
    public static byte[]? Gzip
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        byte[]           src
    )
    {
        // Counterpart of Ungzip. The fixed argument 5 is passed to
        // CompressionUtility.CompressBytes for every call.
        return src == null ? null : CompressionUtility.CompressBytes(owner, executionOptions, src, 5);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="src"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("src")]
    public static byte[]? ZlibDecompress
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        byte[]           src
    )
    {
        // A null blob returns null before any decompression is tried.
        if (src == null)
        {
            return null;
        }
        else
        {
            try
            {
                // Decompression is delegated. Only the exception types named in the filter below
                // are translated, and any other exception passes through unchanged.
                return CompressionUtility.ZlibDecompressBytes(owner, executionOptions, src);
            }
            catch (Exception ex) when (ex is System.IO.InvalidDataException or ICSharpCode.SharpZipLib.SharpZipBaseException)
            {
                // The ValidationException carries its code, a translated message formatted with
                // the function name "zlib_decompress", a translated hint, and the original
                // exception as its last argument, so the library's cause is kept.
                throw new ValidationException
                (
                    owner,
                    executionOptions,
                    "itgenttn507",
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_zlib_msg_par1"
                    ).FormatSafe
                    (
                        "zlib_decompress"
                    ),
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_zlib_hint"
                    ),
                    null,
                    null,
                    ex
                );
            }
        }
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="src"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("src")]
    public static byte[]? ZlibCompress
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        byte[]           src
    )
    {
        // Counterpart of ZlibDecompress. A null blob gives null, and all other work is delegated
        // to CompressionUtility.ZlibCompressBytes.
        return src == null ? null : CompressionUtility.ZlibCompressBytes(owner, executionOptions, src);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="src"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("src")]
    public static byte[]? ZstdDecompress
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        byte[]           src
    )
    {
        // A null blob returns null before any decompression is tried.
        if (src == null)
        {
            return null;
        }
        else
        {
            try
            {
                // Only ZstdException is translated below. Any other failure passes through
                // unchanged.
                return CompressionUtility.ZstdDecompressBytes(owner, executionOptions, src);
            }
            catch (ZstdSharp.ZstdException ex)
            {
                // Built like the zlib case: a code, a translated message formatted with
                // "zstd_decompress", a translated hint, and the ZstdException kept as the cause.
                throw new ValidationException
                (
                    owner,
                    executionOptions,
                    "itgenttn508",
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_zstd_msg_par1"
                    ).FormatSafe
                    (
                        "zstd_decompress"
                    ),
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_zstd_hint"
                    ),
                    null,
                    null,
                    ex
                );
            }
        }
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="src"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("src")]
    public static byte[]? ZstdCompress
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        byte[]           src
    )
    {
        // Counterpart of ZstdDecompress. The fixed arguments 12 and false go to
        // CompressionUtility.ZstdCompressBytes for every call.
        return src == null ? null : CompressionUtility.ZstdCompressBytes(owner, executionOptions, src, 12, false);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="manager"></param>
    /// <param name="numberToConvert"></param>
    /// <param name="language"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("numberToConvert")]
    public static string? NumberToSpeech
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager    manager,
        Nullable<int>       numberToConvert,
        string           language
    )
    {
        // A null number gives null. Otherwise the value is cast to int and handed to the private
        // overload, which picks the routine for the language.
        return
            numberToConvert == null
                ? null
                : NumberToSpeech(owner, executionOptions, sqlExecutionStep, manager, (int) numberToConvert, language);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="valueToConvert"></param>
    /// <returns></returns>
    public static byte[] HexToBlob
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string           valueToConvert
    )
    {
        // A null string returns null, even though this method has no NotNullIfNotNull attribute.
        if (valueToConvert == null)
        {
            return null;
        }
        else
        {
            try
            {
                // Hex parsing is delegated. A FormatException raised by it is turned into a
                // ValidationException below, and other exceptions pass through.
                return Encryption.HexToByteArray(owner, executionOptions, valueToConvert);
            }
            catch (FormatException ex)
            {
                // Besides the translated message formatted with "hex_to_blob" and the hint, the
                // input is passed through CutOutWithEllipsis(100) rather than in full, and the
                // FormatException is kept as the cause.
                throw new ValidationException
                (
                    owner,
                    executionOptions,
                    "itgenttn506",
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_hex_msg_par1"
                    ).FormatSafe
                    (
                        "hex_to_blob"
                    ),
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_hex_hint"
                    ),
                    null,
                    valueToConvert.CutOutWithEllipsis(100),
                    ex
                );            
            }
        }
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="valueToConvert"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("valueToConvert")]
    public static byte[] AsciiToBlob
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string           valueToConvert
    )
    {
        // Encoding.ASCII writes one byte per character and replaces characters above U+007F with
        // '?' (0x3F). Example: "é" becomes the single byte 0x3F, so the conversion cannot be
        // reversed for such text.
        return valueToConvert == null ? null : System.Text.Encoding.ASCII.GetBytes(valueToConvert);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="valueToConvert"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("valueToConvert")]
    public static byte[] UnicodeToBlob
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string           valueToConvert
    )
    {
        // Encoding.Unicode is UTF-16 little-endian with two bytes per UTF-16 code unit, and
        // GetBytes writes no byte order mark. Example: "AB" becomes 41 00 42 00.
        return valueToConvert == null ? null : System.Text.Encoding.Unicode.GetBytes(valueToConvert);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// URL: https://learn.microsoft.com/en-us/dotnet/api/system.text.encoding.getencoding
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="valueToConvert"></param>
    /// <param name="encodingName"></param>
    /// <returns></returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("valueToConvert")]
    public static string? BlobToText
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        byte[]           valueToConvert,
        string           encodingName
    )
    {
        // A null blob returns null before any encoding is resolved, so the encoding name is not
        // checked in that case.
        if (valueToConvert == null)
        {
            return null;
        }

        // Both a null and an empty name fall back to DEFAULT_HTTP_GET_TEXT_ENCODING.
        if (string.IsNullOrEmpty(encodingName))
        {
            encodingName = DEFAULT_HTTP_GET_TEXT_ENCODING;
        }

        System.Text.Encoding encoding;

        // encodingMap is checked first. Only names it does not contain are resolved through
        // StringifyFormat.GetEncoding, which receives the context for any error it raises.
        if (encodingMap.ContainsKey(encodingName))
        {
            encoding = encodingMap[encodingName];
        }
        else
        {
            encoding = StringifyFormat.GetEncoding(owner, executionOptions, encodingName);
        }

        // The whole blob is decoded in one call. How invalid byte sequences are handled depends on
        // the resolved encoding's fallback.
        return encoding.GetString(valueToConvert);
    }

    /// <summary>
    /// Corresponding code generation as performed per execution step.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="manager"></param>
    /// <param name="originalFileName"></param>
    /// <param name="maxFilenameLength"></param>
    /// <param name="allowPathSeparator"></param>
    /// <returns></returns>
    public static string Normalize
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager    manager,
        string           originalFileName,
        Nullable<int>       maxFilenameLength  = 0xFA,
        Nullable<bool>      allowPathSeparator = false
    )
    {
        // Normalize fixes the choices: every invalid character becomes "_", dots are kept (so the
        // empty dot replacement is never applied), and the default limit 0xFA (250) matches the
        // value NormalizeExtended uses when null is passed explicitly.
        return
            NormalizeExtended
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                originalFileName,
                maxFilenameLength,
                allowPathSeparator,
                "_",
                true,
                ""
            );
    }

    /// <summary>
    /// Produces a portable file name in fixed stages: replace invalid characters, optionally
    /// replace dots, strip non-ASCII, apply GetFashionableFileName, trim to the length limit while
    /// keeping the extension where possible, then make path segments portable. Every failure is
    /// tagged with the original name before it is rethrown.
    /// </summary>
    private static string NormalizeExtended
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        string           originalFileName,
        Nullable<int>       maxFilenameLength,
        Nullable<bool>      allowPathSeparator,
        string           replacementForPathSeparator,
        bool             allowDots,
        string           replacementForDots
    )
    {
        try
        {
            // Null or empty input is returned as it is, before the limit is checked, so a negative
            // limit is not rejected for empty input.
            if (string.IsNullOrEmpty(originalFileName))
            {
                return originalFileName;
            }

            // An explicit null limit becomes 250, matching Normalize's default.
            maxFilenameLength ??= 250;

            // Zero is accepted and negative values are rejected. The exception thrown here also
            // passes through the catch below, which attaches the original name.
            if (maxFilenameLength < 0)
            {
                throw new ValidationException
                (
                    owner,
                    executionOptions,
                    "itgendid449",
                    $"Maximum file name length {maxFilenameLength:N0} must not be negative."
                );
            }

            // A null flag counts as false, so by default path separators are treated like any
            // other invalid character.
            bool pathSeparatorAllowed = allowPathSeparator ?? false;

            string result = originalFileName;

            // Each invalid character, not only path separators, is replaced with
            // replacementForPathSeparator. When separators are allowed, '\\' and '/' are skipped
            // so they survive this stage.
            foreach (char invalidFileNameChar in FileBasicUtility.GetPortableInvalidFileNameChars())
            {
                if (pathSeparatorAllowed && (invalidFileNameChar == '\\' || invalidFileNameChar == '/'))
                {
                    continue;
                }

                // The Contains check skips the Replace call when the character is absent.
                if (result.Contains(invalidFileNameChar))
                {
                    string str = new(invalidFileNameChar, 1);
                    result = result.Replace(str, replacementForPathSeparator);
                }
            }

            if (!allowDots)
            {
                // With dots disallowed, every dot is replaced, including the one before the
                // extension. Normalize always passes true.
                result = result.Replace(".", replacementForDots);
            }

            // Additional restrictive norm.
            result = System.Text.RegularExpressions.Regex.Replace(result, @"[^\u0020-\u007F]", "_");

            // Ensure a proper filename, othwerwise return a suitable and handleable default.            
            result = FileBasicUtility.GetFashionableFileName(owner, executionOptions, result);

            // Trimming happens only when the name is longer than the limit. A name exactly at the
            // limit is left as it is.
            if (result.Length > maxFilenameLength)
            {
                // Path.GetExtension includes the leading dot and returns an empty string when
                // there is no extension.
                string extension = Path.GetExtension(result);

                string filenameWithoutExtension = result.Substring(0, result.Length - extension.Length);

                int extensionLength = extension.Length;

                // The extension is cut to at most twenty characters fewer than the limit, and
                // never below zero. Example: with the limit 250 an extension may keep 230
                // characters, but with the limit 10 the bound is -10, so any extension is cut to
                // empty and dropped.
                if (extensionLength > maxFilenameLength - 20)
                {
                    extension = extension.Substring(0, Math.Max(0, (maxFilenameLength ?? 0) - 20));
                }

                // Example: with the limit 30 and a name of 36 'x' characters plus ".txt" (40
                // characters), the extension stays, 26 characters remain for the name, and the
                // result is 26 'x' characters plus ".txt".
                int maxWithoutExtension = (maxFilenameLength ?? 0) - extension.Length;

                if (pathSeparatorAllowed)
                {
                    // The tail is the part of the full name, extension included, that lies beyond
                    // the cut point. If it contains a separator, trimming would cut into a path
                    // segment, so a ValidationException is raised with the limit in its hint
                    // instead.
                    var tail = result.Substring(maxWithoutExtension);

                    if (tail.Contains('\\') || tail.Contains('/'))
                    {
                        throw new ValidationException
                        (
                            owner,
                            executionOptions,
                            "itgendid017",
                            Helpers.Translations.GetTranslationOfKey
                            (
                                owner,
                                executionOptions,
                                "fenladex_sql_did017_user_message"
                            ),
                            Helpers.Translations.GetTranslationOfKey
                            (
                                owner,
                                executionOptions,
                                "fenladex_sql_did017_hint_par1"
                            ).FormatSafe
                            (
                                maxFilenameLength
                            )
                        );
                    }
                }

                // Only the base name is shortened. The possibly cut extension is added back
                // unchanged.
                if (maxWithoutExtension < filenameWithoutExtension.Length)
                {
                    filenameWithoutExtension = filenameWithoutExtension.Substring(0, maxWithoutExtension);
                }

                string resultCombined = filenameWithoutExtension + extension;

                // If the combined name reaches the limit, it is cut to exactly maxFilenameLength
                // characters.
                result = resultCombined.Length < maxFilenameLength
                    ? resultCombined
                    : resultCombined.Substring(0, maxFilenameLength ?? 0);
            }

            // The segment pass runs after trimming and uses the same replacement string as the
            // invalid-character stage.
            result = FileBasicUtility.EnsurePortableFileNameSegments(result, pathSeparatorAllowed, replacementForPathSeparator);

            // When the normalized text equals the input, the original string instance is returned
            // instead of the new one.
            return originalFileName == result ? originalFileName : result;
        }
        catch (Exception ex)
        {
            // Every exception, including the ValidationExceptions raised above, gets the original
            // name added to its Data under this key. The bare throw then rethrows it with its
            // stack trace intact.
            ex.Data.AddOrKeepUntyped
            (
                owner,
                executionOptions,
                "draritix-datautility-normalize-filename-original",
                originalFileName,
                false
            );

            throw;
        }
    }

    private static string NumberToSpeech
    (
        GlobalState     owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        int          number,
        string       language
    )
    {
        // Codes are matched exactly and case-sensitively against lower-case two-letter codes, so
        // "EN" or "en-GB" fall to the default. A null language also reaches the default and
        // throws. "en" is handled by the UK English routine.
        switch (language) 
        {
            case "nl":
                return NumberToDutchSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "en":
                return NumberToUkEnglishSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "de":
                return NumberToGermanSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "fr":
                return NumberToFrenchSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "it":
                return NumberToItalianSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "es":
                return NumberToSpanishSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "ar":
                return NumberToArabicSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "cs":
                return NumberToCzechSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "da":
                return NumberToDanishSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "fi":
                return NumberToFinnishSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "ja":
                return NumberToJapaneseSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "ko":
                return NumberToKoreanSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "nb":
                return NumberToBokmalSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "pl":
                return NumberToPolishSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "pt":
                return NumberToPortugueseSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            case "sv":
                return NumberToSwedishSpeech(owner, executionOptions, sqlExecutionStep, number, language);
            default:
                // An unsupported language raises DraritixSqlException, whose translated message is
                // formatted with the language code that was given.
                throw new DraritixSqlException
                (
                    owner,
                    executionOptions,
                    "itgenttn199",
                    Helpers.Translations.GetTranslationOfKey
                    (
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn199_user_message_par1"
                    ).FormatSafe
                    (
                        language
                    )
                );
        }
    }
}
