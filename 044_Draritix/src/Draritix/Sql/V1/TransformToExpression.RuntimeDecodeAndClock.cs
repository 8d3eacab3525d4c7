/*
 * Static helpers that compiled SQL expressions call at run time, one per SQL function. They cover
 * phone number formatting with libphonenumber, type tests for number, boolean and GUID, string
 * replace, trim and search, DECODE lookups, turning numeric hours into time text, clock offsets,
 * last-error and row-count accessors, fixed per-execution timestamps, binary concatenation and
 * Base64. DECODE and the two trim functions work in two steps: a seeder first builds a dictionary
 * or set from the flat argument list, and the lookup or trim helper then consumes it. Each public
 * helper takes owner and executionOptions and passes them on to tracing, translation and
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using PhoneNumbers;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
   /// <summary>
   /// Parses the number with countryCode as the default region, which applies when the number has
   /// no leading international prefix, and formats it in national style. A number that cannot be
   /// parsed is logged as a warning and yields null, so the query keeps running.
   /// </summary>
   public static string? PhoneNumberToNational(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string? phoneNumber,
      string? countryCode)
   {
      // Null and empty input are treated alike and return null without writing a trace entry.
      if (string.IsNullOrEmpty(phoneNumber))
      {
         return null;
      }

      try
      {
         PhoneNumber phone = phoneNumberUtil.Parse(phoneNumber, countryCode);

         return phoneNumberUtil.Format(phone, PhoneNumberFormat.NATIONAL);
      }
      catch (NumberParseException)
      {
         // The raw input is logged as the natural key and the country code as a parameter, so each
         // failing value can be found in the trace.
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Can not parse phone number {countryCode}-{phoneNumber}.",
            "itgensql750",
            LoggingLevel.Warning,
            naturalKey: phoneNumber,
            parameter1: countryCode);

         return null;
      }
   }

   /// <summary>
   /// Works like PhoneNumberToNational but returns international format, and logs parse failures
   /// under its own trace code.
   /// </summary>
   public static string? PhoneNumberToInternational(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string? phoneNumber,
      string? countryCode)
   {
      if (string.IsNullOrEmpty(phoneNumber))
      {
         return null;
      }

      try
      {
         PhoneNumber phone = phoneNumberUtil.Parse(phoneNumber, countryCode);

         return phoneNumberUtil.Format(phone, PhoneNumberFormat.INTERNATIONAL);
      }
      catch (NumberParseException)
      {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Can not parse phone number {countryCode}-{phoneNumber}.",
            "itgensql751",
            LoggingLevel.Warning,
            naturalKey: phoneNumber,
            parameter1: countryCode);

         return null;
      }
   }

   /// <summary>
   /// Returns the name of libphonenumber's PhoneNumberType enum value as text. Empty input and
   /// unparseable numbers both return the PHONE_NUMBER_TYPE_UNKNOWN constant instead of null.
   /// </summary>
   public static string? PhoneNumberType(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string? phoneNumber,
      string? countryCode)
   {
      if (string.IsNullOrEmpty(phoneNumber))
      {
         return PHONE_NUMBER_TYPE_UNKNOWN;
      }

      try
      {
         PhoneNumber phone = phoneNumberUtil.Parse(phoneNumber, countryCode);
         PhoneNumberType number_type = phoneNumberUtil.GetNumberType(phone);

         // The enum name becomes the SQL result, so renaming or mapping the enum values would
         // change what queries see.
         return number_type.ToString();
      }
      catch (NumberParseException)
      {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Can not parse phone number {countryCode}-{phoneNumber}.",
            "itgensql752",
            LoggingLevel.Warning,
            naturalKey: phoneNumber,
            parameter1: countryCode);

         return PHONE_NUMBER_TYPE_UNKNOWN;
      }
   }

   /// <summary>
   /// A better version of .NET isNumeric because .NET implementation wants all numbers. That would allow 9999EEE.
   /// </summary>
   public static bool? IsNumber(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      object? value,
      string? format)
   {
      // Any non-empty format is rejected with a user-facing validation error before the value is
      // inspected, so only the format-free test is supported.
      if (!string.IsNullOrEmpty(format))
      {
         throw new ValidationException(
            owner,
            executionOptions,
            "itgenttn250",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn250_user_message"));
      }

      // SQL null counts as a number here, so the test never rejects a null value.
      if (value is null)
      {
         return true;
      }

      // Each of these numeric CLR types is accepted without conversion. byte and sbyte are not in
      // the list, so they fall through to false at the end.
      if (value is short)
      {
         return true;
      }

      if (value is int)
      {
         return true;
      }

      if (value is long)
      {
         return true;
      }

      if (value is ushort)
      {
         return true;
      }

      if (value is uint)
      {
         return true;
      }

      if (value is ulong)
      {
         return true;
      }

      if (value is decimal)
      {
         return true;
      }

      if (value is float)
      {
         return true;
      }

      if (value is double)
      {
         return true;
      }

      // Booleans also count as numbers in this test.
      if (value is bool)
      {
         return true;
      }

      // A string counts as a number when DataUtility.ConvertToDecimal accepts it. The converted
      // value is discarded, and any exception is logged and turned into false.
      if (value is string numberValue)
      {
         try
         {
            DataUtility.ConvertToDecimal(owner, executionOptions, numberValue);
         }
         catch (Exception ex)
         {
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               $"Interpretation of the value as a number failed with: {ex}. Report the value as not a number.",
               "itgenttn414",
               LoggingLevel.Warning,
               LoggingTags.ExceptionHandlingTags);

            return false;
         }

         return true;
      }

      // Any other type, such as DateTime, Guid or byte[], is reported as not a number.
      return false;
   }

   /// <summary>
   /// Tests if the provided value consists of a boolean value.
   /// </summary>
   public static bool? IsBoolean(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object? value)
   {
      // As in IsNumber, null is reported as a boolean.
      if (value is null)
      {
         return true;
      }

      if (value is bool)
      {
         return true;
      }

      // Any non-bool value passes when SqlToBoolean converts it without throwing. The converted
      // value is discarded, and any exception is logged and gives false.
      try
      {
         SqlToBoolean(owner, executionOptions, sqlExecutionStep, value);
      }
      catch (Exception ex)
      {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Interpretation of the value as a boolean failed with: {ex}. Report the value as not a boolean.",
            "itgenttn415",
            LoggingLevel.Warning,
            LoggingTags.ExceptionHandlingTags);

         return false;
      }

      return true;
   }

   /// <summary>
   /// Tests if the provided value consists of a globally unique identifier.
   /// </summary>
   public static bool? IsGuid(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object? value)
   {
      // Null is reported as a GUID, matching the other type tests.
      if (value is null)
      {
         return true;
      }

      if (value is Guid)
      {
         return true;
      }

      // Only strings are tried through DataUtility.ConvertToGuid; a conversion exception is logged
      // and gives false.
      if (value is string argument)
      {
         try
         {
            DataUtility.ConvertToGuid(owner, executionOptions, argument);
         }
         catch (Exception ex)
         {
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               $"Interpretation of the value as a globally unique identifier failed with: {ex}. Report the value as not a globally unique identifier.",
               "itgenttn416",
               LoggingLevel.Warning,
               LoggingTags.ExceptionHandlingTags);

            return false;
         }

         return true;
      }

      // Other types, byte[] included, are reported as not a GUID.
      return false;
   }

   public static string? ReplaceStringSingle(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string? text,
      string? oldText,
      string? replacement)
   {
      // An empty text returns null, not an empty string.
      if (string.IsNullOrEmpty(text))
      {
         return null;
      }

      // An empty search text also returns null instead of the unchanged text; string.Replace would
      // throw on an empty search value.
      if (string.IsNullOrEmpty(oldText))
      {
         return null;
      }

      // Replaces every ordinal occurrence. A null replacement removes the matches.
      return text.Replace(oldText, replacement);
   }

   public static string? ReplaceStringMulti(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string? text,
      string?[] oldTexts,
      string?[] replacements)
   {
      // An empty text returns null, the same as in ReplaceStringSingle.
      if (string.IsNullOrEmpty(text))
      {
         return null;
      }

      // Null arrays raise a system exception with an untranslated message, while a length mismatch
      // below raises a translated SQL error.
      if (oldTexts is null)
      {
         throw new
            DraritixSystemException(
               owner,
               executionOptions,
               "itgenttn256",
               "No old texts.");
      }

      if (replacements is null)
      {
         throw new
            DraritixSystemException(
               owner,
               executionOptions,
               "itgenttn257",
               "No replacement texts.");
      }

      // Search and replacement texts are paired by index, so both arrays must have the same
      // length.
      if (oldTexts.Length != replacements.Length)
      {
         throw new
            DraritixSqlException(
               owner,
               executionOptions,
               "itgenttn258",
               Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn258_user_message_par2")
                  .FormatSafe(oldTexts.Length, replacements.Length)
            );
      }

      // Pairs are applied in order to the same builder, so later pairs see the output of earlier
      // ones. For example, "ab" with a→b then b→c gives "bb" and then "cc".
      StringBuilder result = new StringBuilder(text);
      for (int i = 0; i < oldTexts.Length; i++)
      {
         // Cancellation is checked once per pair, so a long list can be stopped between
         // replacements.
         executionOptions.CancellationToken.ThrowIfCancellationRequested();
         string? oldText = oldTexts[i];

         // Empty search texts are skipped because StringBuilder.Replace throws on an empty old
         // value.
         if (string.IsNullOrEmpty(oldText))
         {
            continue;
         }

         result.Replace(oldText, replacements[i]);
      }

      return result.ToString();
   }

   public static decimal UtcOffset(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep)
   {
      // Uses the local zone's offset at the current instant, so daylight saving time is included.
      // The offset is returned in seconds; for example, UTC+02:00 gives 7200.
      TimeSpan tsZone = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);

      return (decimal)tsZone.TotalSeconds;
   }

   public static int? CharIndex(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string? toFind,
      string? toSearch,
      int? startPosition)
   {
      // A missing search text, target text or start position gives null.
      if (string.IsNullOrEmpty(toFind) || string.IsNullOrEmpty(toSearch) || !startPosition.HasValue)
      {
         return null;
      }

      // A negative start is clamped to 0. Otherwise the start is used directly as a zero-based
      // index into toSearch.
      int zeroBased = startPosition < 0
         ? 0
         : startPosition ?? int.MinValue;

      // A start beyond the end of the text gives null instead of an out-of-range error.
      if (startPosition > toSearch.Length)
      {
         return null;
      }

      // A start exactly at the length is moved to the last character, so IndexOf stays within
      // range.
      if (startPosition == toSearch.Length)
      {
         zeroBased = toSearch.Length - 1;
      }

      // Adds one to make the result one-based, so "not found" (-1) becomes 0. For example, "b" in
      // "abc" from start 0 gives 2, and from start 2 gives 0.
      return toSearch.IndexOf(toFind, zeroBased, StringComparison.Ordinal) + 1;
   }

   public static NullAcceptingDictionary<object?, object?> DecodeDictionarySeeder(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object?[] searchResultPairs)
   {
      // The argument array alternates search values and their results: search, result, search,
      // result.
      NullAcceptingDictionary<object?, object?> result = new NullAcceptingDictionary<object?, object?>();

      // The loop stops before an unpaired trailing element. For example, [1,"a",2,"b",9] yields
      // {1:"a", 2:"b"} and 9 is ignored.
      for (int i = 0; i + 1 < searchResultPairs.Length; i += 2)
      {
         object? k = searchResultPairs[i];

         // The first pair for a key wins; later duplicate search values are skipped.
         if (result.ContainsKey(k))
         {
            continue;
         }

         object? v = searchResultPairs[i + 1];

         result.Add(k, v);
      }

      return result;
   }

   public static object? Decode(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object? expression,
      NullAcceptingDictionary<object?, object?> searchResult,
      object? defaultValue)
   {
      // A match on the expression returns its mapped result, even when that result is null.
      if (searchResult.TryGetValue(expression, out object? replacement))
      {
         return replacement;
      }

      // Without a match the default is returned. A null default and no default give the same null
      // result.
      if (defaultValue is not null)
      {
         return defaultValue;
      }

      return null;
   }

   public static string? LTrimText(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string? value,
       HashSet<string?> trimStrings)
   {
      // Trim strings are applied one after another in the set's order.
      foreach(string? trim in trimStrings)
      {
         if (trim is null)
         {
            continue;
         }

         // While the value starts with the whole trim string, each of its characters is stripped
         // from the start in turn, so removal goes by character runs, not by substring. For
         // example, "abba x" with "ab" becomes "bba x", then "a x", and the loop stops.
         while (value.StartsWith(trim, StringComparison.Ordinal))
         {
            // Checked once per round, so a long run of repeated prefixes can be cancelled.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            foreach (char c in trim)
            {
               value = value.TrimStart(c);
            }
         }
      }

      return value;
   }

   public static HashSet<string?> LTrimTextSeedHashset(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object?[] args)
   {
      HashSet<string?> result = new HashSet<string?>();

      foreach (object? toTrim in args)
      {
         // Each argument is converted to text. Null and empty results are dropped, and the set
         // removes duplicates.
         string? oneTrimString = DataBasicUtility.ConvertToString(owner, executionOptions, toTrim);

         if (!string.IsNullOrEmpty(oneTrimString))
         {
            result.Add(oneTrimString);
         }
      }

      return result;
   }

   public static string? RTrimText(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string? value,
      HashSet<string?> trimStrings)
   {
      foreach (string? trim in trimStrings)
      {
         // Null and empty trim strings are skipped, including those the right-trim seeder keeps.
         if (string.IsNullOrEmpty(trim))
         {
            continue;
         }

         // While the value ends with the trim string, its characters are stripped from the end,
         // last character first. For example, "x abab" with "ab" becomes "x ab" and then "x ".
         while (value.EndsWith(trim, StringComparison.Ordinal))
         {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            for (int i = trim.Length - 1; i >= 0; i--)
            {
               value = value.TrimEnd(trim[i]);
            }
         }
      }

      return value;
   }

   public static HashSet<string?> RTrimTextSeedHashset(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object?[] args)
   {
      HashSet<string?> result = new HashSet<string?>();

      // Unlike the left-trim seeder, values are cast rather than converted, so a non-string
      // argument throws InvalidCastException. Null and empty entries are kept in the set and are
      // later skipped by RTrimText.
      foreach (object? toTrim in args)
      {
         result.Add((string?)toTrim);
      }

      return result;
   }

   public static string? ConvertNumericToTime(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      decimal? value,
      bool? showSeconds,
      bool? zeroChange,
      string? zeroText,
      bool? showDays)
   {
      // The input is a number of hours; null input gives null.
      if (!value.HasValue)
      {
         return null;
      }

      // Converted to double because TimeSpan.FromHours takes a double.
      double? doubleValue = DataUtility.ConvertToDouble(owner, executionOptions, value);

      if (!doubleValue.HasValue)
      {
         return null;
      }

      TimeSpan timeSpan;

      try
      {
         // A value too large for TimeSpan is reported as a result-too-large error for
         // convertnumerictotime.
         timeSpan = TimeSpan.FromHours(doubleValue.Value);
      }
      catch (OverflowException ex)
      {
         throw CreateResultTooLargeException(owner, executionOptions, "itgenttn500", "convertnumerictotime", ex);
      }

      // Whole days, truncated toward zero.
      int days = (int)timeSpan.TotalDays;

      // The zero text replaces the result only when the value is exactly 0, zeroChange is true and
      // zeroText is non-empty.
      if (value == 0
          && zeroChange.HasValue
          && zeroChange.Value
          && !string.IsNullOrEmpty(zeroText))
      {
         return zeroText;
      }

      StringBuilder totalText = new StringBuilder(NanosecondsPerTick);

      // With neither flag given, the default layout applies: values beyond ±24 hours show a day
      // count, a translated day label and h:mm; others show hh:mm. For example, 50.5 gives "2",
      // the plural label, then "2:30".
      if (!showSeconds.HasValue && !showDays.HasValue)
      {
         if (timeSpan.TotalHours > 24 || timeSpan.TotalHours < -24)
         {
            totalText.Append(days.ToString("N0"));
            totalText.Append(" ");

            // The singular label is used only for exactly one day in either direction.
            if (days == 1 || days == -1)
            {
               totalText.Append(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_day"));
            }
            else
            {
               totalText.Append(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_days"));
            }

            totalText.Append(' ');

            // Hours are not padded; minutes are padded to two digits.
            totalText.Append(timeSpan.Hours);
            totalText.Append(':');

            totalText.Append(timeSpan.Minutes.ToString("00"));
         }
         else
         {
            totalText.Append(timeSpan.ToString(@"hh\:mm"));
         }

         return totalText.ToString();
      }

      // The day prefix appears only when showDays is true and the value is non-zero. This path
      // always uses the plural label, even for one day.
      if (showDays.HasValue
          && showDays.Value
          && timeSpan.TotalHours != 0)
      {
         totalText.Append(days);
         totalText.Append(' ');
         totalText.Append(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_days"));
         totalText.Append(' ');
      }

      // When showDays is false, the full total hours replace the day and hour split. Example: 36.5
      // gives "36:30" because the hours are truncated. In the negative branch the sign is kept on the
      // hours only.
      if (showDays.HasValue && !showDays.Value)
      {
         if (timeSpan < TimeSpan.Zero)
         {
            totalText.Append(Math.Truncate(timeSpan.TotalHours).ToString("0"));

            totalText.Append(':');
            totalText.Append(Math.Abs(timeSpan.Minutes).ToString("00"));
         }
         else
         {
            totalText.Append(Math.Truncate(Math.Abs(timeSpan.TotalHours)).ToString("0"));

            totalText.Append(':');
            totalText.Append(Math.Abs(timeSpan.Minutes).ToString("00"));
         }
      }
      else
      {
         // When showDays is true or not given, the hour-of-day part is shown without its sign. For
         // example, 50.5 with showDays true gives the day prefix, then "2:30".
         totalText.Append(Math.Abs(timeSpan.Hours));

         totalText.Append(':');
         totalText.Append(Math.Abs(timeSpan.Minutes).ToString("00"));
      }

      // Seconds are appended, padded to two digits, only when showSeconds is true; a null flag
      // counts as false.
      if (showSeconds.HasValue && showSeconds.Value)
      {
         totalText.Append(':');
         totalText.Append(Math.Abs(timeSpan.Seconds).ToString("00"));
      }

      return totalText.ToString();
   }

   /// <summary>
   /// Tests if the table exists by verifying the object definition.
   /// </summary>
   public static bool? ObjectExists(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string tableName)
   {
      // Looks up metadata for the name through the provider manager.
      DataContainerColumnMetadata metadata = manager.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, tableName, "itgensql743");

      // Returns true only when metadata exists and has at least one entry, otherwise false; it
      // never returns null.
      return metadata is not null && metadata.Values.Any() ? true : false;
   }

   public static double GetClockOffsetLast(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution state)
   {
      // Returns in milliseconds how far the computer clock was ahead of internet time at the last
      // measurement; the state argument is not used.
      return CustomerServiceClientUtility.GetComputerClockAheadOfInternetMsLast(owner, executionOptions);
   }

   public static double GetClockOffsetAvg(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution state)
   {
      // Same as GetClockOffsetLast, but returns the average of the measurements.
      return CustomerServiceClientUtility.GetComputerClockAheadOfInternetMsAverage(owner, executionOptions);
   }

   public static string? GetLastErrorCode(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution state)
   {
      // Reads the error recorded by SetLastError on the same per-execution state, so both calls
      // must receive the same state object to see each other's values.
      return state.GetLastErrorCode(owner, executionOptions);
   }

   public static string? GetLastErrorMessage(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution state)
   {
      // Returns the message that belongs to the same recorded error as GetLastErrorCode.
      return state.GetLastErrorMessage(owner, executionOptions);
   }

   public static void SetLastError(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution state,
      Exception ex)
   {
      // Stores the exception on the per-execution state, where the last-error getters read it
      // back.
      state.SetLastError(owner, executionOptions, ex);
   }

   public static long? GetLastRowCount(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution state)
   {
      // Returns the rows-affected count kept on the per-execution state.
      return state.GetLastRowsAffected(owner, executionOptions);
   }

   /// <summary>
   /// Tells the compiler the result is non-null whenever the input is non-null.
   /// </summary>
   [return : NotNullIfNotNull(nameof(value))]
   public static string? CastBinaryToString(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      byte[]? value)
   {
      if (value is null)
      {
         return null;
      }

      // Decodes the bytes as UTF-8 without a byte order mark.
      return EncodingUtility.Utf8NoBom.GetString(value);
   }

   /// <summary>
   /// The UTC date/time of first usage during the statement execution.
   /// Always the same per execution.
   /// </summary>
   /// <param name="owner">The state of the request.</param>
   /// <param name="executionOptions">The execution options.</param>
   /// <param name="sqlExecutionStep">The step being executed.</param>
   /// <param name="queryStatePerExecution">The shared state for all executions of the same query within this statement execution.</param>
   /// <returns>The execution start in UTC.</returns>
   public static DateTime GetUtcDateSinglePerExecution(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution)
   {
      return queryStatePerExecution
         .GetFixedUtcNowDateTime(owner, executionOptions);
   }

   /// <summary>
   /// The local date/time of first usage during the statement execution.
   /// Always the same per execution.
   /// </summary>
   /// <param name="owner">The state of the request.</param>
   /// <param name="executionOptions">The execution options.</param>
   /// <param name="sqlExecutionStep">The step being executed.</param>
   /// <param name="queryStatePerExecution">The shared state for all executions of the same query within this statement execution.</param>
   /// <returns>The execution start local time.</returns>
   public static DateTime GetLocalDateSinglePerExecution(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution)
   {
      return queryStatePerExecution
         .GetFixedLocalNowDateTime(owner, executionOptions);
   }

   /// <summary>
   /// The UTC Unix epoch of first usage during the statement execution.
   /// Always the same per execution.
   /// </summary>
   /// <param name="owner">The state of the request.</param>
   /// <param name="executionOptions">The execution options.</param>
   /// <param name="sqlExecutionStep">The step being executed.</param>
   /// <param name="queryStatePerExecution">The shared state for all executions of the same query within this statement execution.</param>
   /// <returns>The execution start in UTC Unix epoch.</returns>
   public static long? GetUnixEpochSinglePerExecution(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IQueryStatePerExecution queryStatePerExecution)
   {
      // Built from the same fixed UTC value as GetUtcDateSinglePerExecution, so both agree within
      // one execution.
      return DataUtility.ConvertToUnixEpoch(owner,
         executionOptions,
         queryStatePerExecution
            .GetFixedUtcNowDateTime(owner, executionOptions));
   }

   public static byte[]? BinaryConcat(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object?[]? input)
   {
      // A null input list gives null.
      if (input is null)
      {
         return null;
      }

      // Each element is converted to a byte array. Conversions that yield null are skipped below.
      byte[][] parts = input
         .Select(c => DataUtility.ConvertToByteArr(owner, executionOptions, c))
         .ToArray();

      // An empty argument list gives null, not an empty array.
      if (parts.Length == 0)
      {
         return null;
      }

      executionOptions.CancellationToken
         .ThrowIfCancellationRequested();

      byte[] result;

      // The capacity is the sum of the non-null part lengths, so the stream never has to grow. For
      // example, [01 02], null and [03] give capacity 3 and the result 01 02 03.
      using (MemoryStream stream = new MemoryStream(parts.Sum(c => c != null ? c.Length : 0)))
      {
         foreach (byte[]? part in parts)
         {
            if (part is null)
            {
               continue;
            }

            stream.Write(part, 0, part.Length);
         }

         result = stream.ToArray();
      }

      return result;
   }

   public static byte[] DecodeBase64(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string? text)
   {
      // Null or empty text returns null.
      if (string.IsNullOrEmpty(text))
      {
         return null;
      }

      try
      {
         // Invalid Base64 becomes a translated validation error. The message carries a shortened
         // copy of the input, and the format error is kept as the inner exception.
         return Convert.FromBase64String(text);
      }
      catch (FormatException ex)
      {
         throw new ValidationException(
            owner,
            executionOptions,
            "itgenttn503",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_base64_msg_par1")
               .FormatSafe("base64_decode"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_base64_hint"),
            parameter1: text.CutOutWithEllipsis(NanosecondsPerTick),
            innerException: ex);
      }
   }

   public static string? EncodeBase64(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      byte[]? payload)
   {
      // Null payload gives null; an empty array gives an empty string.
      if (payload is null)
      {
         return null;
      }

      return Convert.ToBase64String(payload);
   }


   /// <summary>
   /// Wraps the fixed expression used when either operand is null in a lambda that ignores its
   /// parameters, then calls the lambda-based overload. The known-null hints for each side are
   /// passed through unchanged.
   /// </summary>
   private Expression AnyOperandNullCondition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Expression left,
      Expression right,
      Expression ifEitherIsNull,
      Func<ParameterExpression, ParameterExpression, Expression>? ifNoneIsNull,
      bool? isLeftNull = null,
      bool? isRightNull = null)
   {
      return AnyOperandNullCondition(owner,
         executionOptions,
         sqlExecutionStep,
         left,
         right,
         (l, r) => ifEitherIsNull,
         ifNoneIsNull,
         isLeftNull,
         isRightNull);
   }
}
