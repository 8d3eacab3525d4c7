/*
 * Evaluates a set of scalar SQL functions at runtime: remainder, right and left substrings, random
 * numbers, and four regular-expression functions (like, count, substring, instr). Every function
 * takes the owner state and execution options, which are used to build translated validation
 * errors. The regex functions share one pipeline. They validate the 1-based start position, the
 * appearance number and the match-parameter letters, and return null on empty input or pattern.
 * They then convert positions to 0-based, map the letters to RegexOptions and try a literal fast
 * path with ordinal search. Only if that fails do they run Regex under regexMatchTimeout on the
 * input sliced from the start position. Random shares static generator state, guarded by
 * randomLocker and the lastSeedSet flag.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Sql.V1.Debugging;

using DecimalMath;

using Npgsql.TypeMapping;
using System.Text.RegularExpressions;
#nullable enable annotations

namespace Draritix.Sql.V1;

internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    public static decimal? Remainder(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, decimal? number1, decimal? number2)
    {
      // A null in either operand gives SQL null rather than an error.
      if (!number1.HasValue || !number2.HasValue)
      {
        return null;
      }

      // A zero divisor raises a validation error whose message carries the dividend.
      if (number2.Value == 0)
      {
        throw new ValidationException(
          owner,
            executionOptions,
          "itgenttn499",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn082_user_message_par1").FormatSafe(number1.Value),
          null);
      }

      try
      {  
        // The result is n1 - n2 * round(n1 / n2), rounded to nearest, not truncated. Math.Round on
        // decimal uses banker's rounding, so 7 rem 2 is 7 - 2*4 = -1 and 5 rem 3 is 5 - 3*2 = -1.
        // The multiplication can overflow decimal for extreme operands, which is caught below.
        return (number1.Value - (number2.Value * Math.Round(number1.Value / number2.Value))) / 1.0000000000000000000000000000m;
      }
      catch (OverflowException exception)
      {
        throw CreateResultTooLargeException(owner, executionOptions, "itgenttn513", "remainder", exception);
      }
    }

    public static String Right(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, String input, int? length)
    {
      // A null or empty string, or a null length, yields null.
      if (string.IsNullOrEmpty(input) || !length.HasValue)
      {
        return null;
      }

      int lengthInternal;

      // A length at or beyond the string length returns the whole input unchanged, which also
      // keeps Substring below in range.
      if (length >= input.Length)
      {
        return input;
      }

      lengthInternal = Convert.ToInt32(length);

      // A negative length is clamped to zero, so the result is an empty string, not null. For
      // example "abcdef" with length 2 gives "ef", and with length -1 gives "".
      lengthInternal = lengthInternal < 0
      ? 0
      : lengthInternal;

      return input.Substring(input.Length - lengthInternal);
    }

    public static string Left(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object charachter_expression, object integer_expression)
    {
      if (charachter_expression == null || integer_expression == null)
      {
        return null;
      }

      // The length arrives as an object and is parsed from its text, so a value that does not
      // render as an Int32 yields null instead of an error.
      if (!Int32.TryParse(integer_expression.ToString(), out int upperLimit))
      {
        return null;
      }

      // Unlike Right, a zero or negative length yields null rather than an empty string.
      if (upperLimit <= 0)
      {
        return null;
      }

      // Take stops at the string end, so "abc" with length 5 returns "abc".
      return new string(charachter_expression.ToString()?.Take(upperLimit).ToArray());
    }

    // Use globally shared generator, as the standard method does, but we need to have the next code separate from
    // creating a new generator as the next step in generating random numbers to invoke a standard generator-based
    // generation; when not we overwrite the reseeded one.
    private static int NextUnseededRandomInt()
    {
        // maxValue is exclusive, so values fall in 0 to 999,999,999, matching the divisor used by
        // Random.
        return System.Random.Shared.Next(minValue: 0, maxValue: 1000000000);
    }

    public static decimal Random(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int? seed = null)
    {
      if (!seed.HasValue)
      {
        // When the debug runtime supplies a fixed value, an unseeded call returns it and bypasses
        // every generator, keeping results reproducible. Seeded calls never consult it.
        int? fixedRand = PSqlDebugRuntime.NextFixedRandom(executionOptions, 0, 1000000000);
        if (fixedRand.HasValue)
        {
          return (decimal)fixedRand.Value / 1000000000m;
        }
      }

      // While the last call was unseeded (flag 0), unseeded calls take the shared generator
      // without locking. After a seeded call the flag is 1, so the next unseeded call goes through
      // the lock and keeps drawing from the seeded generator. It then resets the flag, so later
      // unseeded calls return to the shared generator.
      if (!seed.HasValue && Volatile.Read(ref lastSeedSet) == 0)
      {
        return (decimal)NextUnseededRandomInt() / 1000000000m;
      }

      lock (randomLocker)
      {
        Volatile.Write(ref lastSeedSet, seed.HasValue ? 1 : 0);

        // A generator is rebuilt only when none exists or the seed differs from the previous one.
        // Repeating the same seed therefore continues one sequence rather than restarting it:
        // RANDOM(5) twice returns the first and second values of the seed-5 sequence. An unseeded
        // call never replaces an existing generator.
        if (random == null || (seed.HasValue && lastSeed != seed))
        {
          if (seed.HasValue)
          {
            random = new System.Random(seed.Value);
          }
          else
          {
            // This branch runs only when no generator exists yet. The tick count is truncated to
            // int for the seed.
            random = new System.Random((int)DateTime.UtcNow.Ticks);
          }

          lastSeed = seed;
        }

        // Dividing by one billion gives a value in [0, 1) with nine-decimal granularity, for
        // example 123456789 becomes 0.123456789.
        return (decimal)random.Next(minValue: 0, maxValue: 1000000000) / 1000000000m;
      }
    }

    private static System.Text.RegularExpressions.RegexOptions GetRegexOptions(string? matchParameterLower)
    {
      System.Text.RegularExpressions.RegexOptions regexOptions = System.Text.RegularExpressions.RegexOptions.None;

      if (string.IsNullOrEmpty(matchParameterLower))
      {
        return regexOptions;
      }

      // Letters apply left to right, so later letters win. "ic" ends case-sensitive because 'c'
      // clears the IgnoreCase set by 'i', and "ci" ends case-insensitive. 'n' maps to Singleline,
      // so '.' also matches newlines. Letters outside the switch are ignored here; the public
      // callers reject them before calling.
      foreach (char? matchParameter in matchParameterLower)
      {
        switch (matchParameter)
        {
          case 'c':
            regexOptions &= ~System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            break;
          case 'i':
            regexOptions |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
            break;
          case 'n':
            regexOptions |= System.Text.RegularExpressions.RegexOptions.Singleline;
            break;
          case 'm':
            regexOptions |= System.Text.RegularExpressions.RegexOptions.Multiline;
            break;
          case 'x':
            regexOptions |= System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace;
            break;
        }
      }

      return regexOptions;
    }

    /// <summary>
    /// Returns the plain text a pattern matches when it has no unescaped regex metacharacter, so
    /// callers can use ordinal IndexOf instead of Regex. Returns null when the pattern needs the
    /// regex engine.
    /// </summary>
    private static string GetLiteralOfRegexPattern(string pattern, RegexOptions regexOptions)
    {
      // Ordinal search cannot honour case-insensitivity or pattern-whitespace rules, so those
      // options always force the regex path.
      if ((regexOptions & (RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace)) != 0)
      {
        return null;
      }

      // A pattern with no metacharacter at all is already its own literal and needs no scan.
      if (pattern.IndexOfAny(regexMetaCharacters) < 0)
      {
        return pattern;
      }

      StringBuilder literalBuilder = new StringBuilder(pattern.Length);

      for (int i = 0; i < pattern.Length; i++)
      {
        char currentCharacter = pattern[i];

        if (currentCharacter != '\\')
        {
          if (Array.IndexOf(regexMetaCharacters, currentCharacter) >= 0)
          {
            return null;
          }

          literalBuilder.Append(currentCharacter);
          continue;
        }

        // A backslash escapes the next character, so the loop skips to it and decides what literal
        // it stands for.
        i++;

        // A trailing lone backslash is left for the regex engine to handle.
        if (i == pattern.Length)
        {
          return null;
        }

        char escapedCharacter = pattern[i];
        // \n, \r, \t, \f and \v become their control characters, found by position in the parallel
        // string below.
        int escapedCharacterIndex = "nrtfv".IndexOf(escapedCharacter);

        if (escapedCharacterIndex >= 0)
        {
          literalBuilder.Append("\n\r\t\f\v"[escapedCharacterIndex]);
          continue;
        }

        // Escaped printable ASCII punctuation stands for itself, so "a\.b" yields "a.b". Escaped
        // letters, digits and underscore are classes or back-references such as \d or \1, so the
        // scan gives up.
        if (escapedCharacter >= ' ' && escapedCharacter <= '~' && !char.IsLetterOrDigit(escapedCharacter) && escapedCharacter != '_')
        {
          literalBuilder.Append(escapedCharacter);
          continue;
        }

        return null;
      }

      return literalBuilder.ToString();
    }

    /// <summary>
    /// Finds the 0-based appearance of the literal at or after startIndex, returning -1 if there
    /// are too few. Each search resumes after the end of the previous hit, so hits never overlap:
    /// "aaaa" with "aa" and appearance 1 gives index 2, the same as the regex engine.
    /// </summary>
    private static int IndexOfLiteral(string input, string literal, int startIndex, int appearanceNumberCSharp)
    {
      int literalIndex = input.IndexOf(literal, startIndex, StringComparison.Ordinal);

      for (int appearance = 0; appearance < appearanceNumberCSharp && literalIndex >= 0; appearance++)
      {
        literalIndex = input.IndexOf(literal, literalIndex + literal.Length, StringComparison.Ordinal);
      }

      return literalIndex;
    }

    /// <summary>
    /// Counts non-overlapping occurrences from startIndex, so "aaaa" with "aa" counts 2, consistent
    /// with the regex path.
    /// </summary>
    private static int CountLiteral(string input, string literal, int startIndex)
    {
      int literalCount = 0;
      int literalIndex = input.IndexOf(literal, startIndex, StringComparison.Ordinal);

      while (literalIndex >= 0)
      {
        literalCount++;
        literalIndex = input.IndexOf(literal, literalIndex + literal.Length, StringComparison.Ordinal);
      }

      return literalCount;
    }

    /// <summary>
    /// Advances NextMatch appearance times and returns an unsuccessful Match if the input runs out.
    /// Each match step is bounded by regexMatchTimeout, and RegexMatchTimeoutException propagates
    /// to the caller.
    /// </summary>
    private static Match GetRegexMatchAtAppearance(string input, string pattern, RegexOptions regexOptions, int appearanceNumberCSharp)
    {
      Match match = Regex.Match(input, pattern, regexOptions, regexMatchTimeout);

      for (int appearance = 0; appearance < appearanceNumberCSharp && match.Success; appearance++)
      {
        match = match.NextMatch();
      }

      return match;
    }

    private static ValidationException GetRegexTimeoutException(GlobalState owner, ExecutionOptions executionOptions, string pattern, int searchedLength)
    {
      // Inputs at or over REGEX_LARGE_VALUE_CHARACTERS get a message that includes the searched
      // length, with hints naming that threshold. Shorter inputs get the general timeout message
      // and hints.
      if (searchedLength >= REGEX_LARGE_VALUE_CHARACTERS)
      {
        return new ValidationException(
          owner,
          executionOptions,
          "itgenttn421",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn421_msg_large_par3").FormatSafe(pattern, 1, searchedLength),
          string.Join(
            " ",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn421_hint_part_par1").FormatSafe(REGEX_LARGE_VALUE_CHARACTERS),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn421_hint_literal"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn421_hint")
          ));
      }

      return new ValidationException(
        owner,
        executionOptions,
        "itgenttn421",
        Helpers.Translations.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_ttn421_msg_par2").FormatSafe(pattern, 1),
        string.Join(
          " ",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn421_hint"),
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn421_hint_large_value")
        ));
    }

    public static bool? RegexpLike(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string input, string pattern, int? startPositionSql, string matchParameter)
    {
      // Arguments are validated before the null-input check, so a bad start position or match
      // parameter raises an error even when the input is null.
      if (startPositionSql is null or < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn422", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn422_msg_par1").FormatSafe(startPositionSql), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn422_hint"));
      }

      String matchParameterLower = matchParameter?.ToLower();

      // Removing every allowed letter must leave nothing, so "ix" passes and "ig" is rejected.
      // Lowercasing first means uppercase flags are accepted.
      if (!string.IsNullOrEmpty(matchParameterLower) && Regex.Replace(matchParameterLower, "[cinmx]", "").Length > 0)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn423", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn423_msg_par1").FormatSafe(matchParameter), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn423_hint"));
      }

      if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(pattern))
      {
        return null;
      }

      int startPositionCSharp = startPositionSql.Value - 1;

      // A start one past the end is still searched: for "abc", start 4 becomes index 3, which is
      // allowed, while start 5 returns false.
      if (startPositionCSharp > input.Length)
      {
        return false;
      }

      RegexOptions regexOptions = GetRegexOptions(matchParameterLower);

      string literal = GetLiteralOfRegexPattern(pattern, regexOptions);

      if (literal != null)
      {
        // The literal search runs on the full string from the start index, so no slice is
        // allocated.
        return input.IndexOf(literal, startPositionCSharp, StringComparison.Ordinal) >= 0;
      }

      try
      {
        // Matching runs on the slice, so anchors such as ^ bind at the start position rather than
        // at the string's beginning.
        return Regex.IsMatch(input[startPositionCSharp..], pattern, regexOptions, regexMatchTimeout);
      }
      catch (RegexMatchTimeoutException)
      {
        // The searched length reported is the slice length, not the full input length.
        throw GetRegexTimeoutException(owner, executionOptions, pattern, input.Length - startPositionCSharp);
      }
    }

    public static int? RegexpCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string input, string pattern, int? startPositionSql, string matchParameter)
    {
      if (startPositionSql is null or < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn424", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn424_msg_par1").FormatSafe(startPositionSql), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn424_hint"));
      }

      String matchParameterLower = matchParameter?.ToLower();

      if (!string.IsNullOrEmpty(matchParameterLower) && Regex.Replace(matchParameterLower, "[cinmx]", "").Length > 0)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn425", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn425_msg_par1").FormatSafe(matchParameter), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn425_hint"));
      }

      if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(pattern))
      {
        return null;
      }

      int startPositionCSharp = startPositionSql.Value - 1;

      if (startPositionCSharp > input.Length)
      {
        return 0;
      }

      RegexOptions regexOptions = GetRegexOptions(matchParameterLower);
      string literal = GetLiteralOfRegexPattern(pattern, regexOptions);

      if (literal != null)
      {
        // The literal path counts from the start index in the full string, which gives the same
        // count as searching the slice.
        return CountLiteral(input, literal, startPositionCSharp);
      }

      try
      {
        int matchCount = 0;

        // Successive NextMatch calls count non-overlapping matches; a timeout on any step aborts
        // the whole count.
        for (Match match = GetRegexMatchAtAppearance(input[startPositionCSharp..], pattern, regexOptions, 0); match.Success; match = match.NextMatch())
        {
          matchCount++;
        }

        return matchCount;
      }
      catch (RegexMatchTimeoutException)
      {
        throw GetRegexTimeoutException(owner, executionOptions, pattern, input.Length - startPositionCSharp);
      }
    }

    public static string? RegexpSubstr(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string input, string pattern, int? startPositionSql, int? appearanceNumberSql, string matchParameter)
    {
      if (startPositionSql is null or < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn119", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn119_user_message_par1").FormatSafe(startPositionSql), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn119_hint"));
      }

      if (appearanceNumberSql is null or < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn120", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn120_user_message_par1").FormatSafe(appearanceNumberSql), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn120_hint"));
      }

      String matchParameterLower = matchParameter?.ToLower();

      if (!string.IsNullOrEmpty(matchParameterLower) && Regex.Replace(matchParameterLower, "[cinmx]", "").Length > 0)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn171", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn171_user_message_par1").FormatSafe(matchParameter), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn171_hint"));
      }

      if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(pattern))
      {
        return null;
      }

      int startPositionCSharp = startPositionSql.Value - 1;
      // Appearance 1 becomes index 0, meaning the first match.
      int appearanceNumberCSharp = appearanceNumberSql.Value - 1;

      if (startPositionCSharp > input.Length)
      {
        return null;
      }

      RegexOptions regexOptions = GetRegexOptions(matchParameterLower);
      string literal = GetLiteralOfRegexPattern(pattern, regexOptions);

      if (literal != null)
      {
        // Any literal hit has exactly the literal's text, so the literal itself is the returned
        // substring.
        return IndexOfLiteral(input, literal, startPositionCSharp, appearanceNumberCSharp) >= 0
          ? literal
          : null;
      }

      try
      {
        Match match = GetRegexMatchAtAppearance(input[startPositionCSharp..], pattern, regexOptions, appearanceNumberCSharp);

        return match.Success ? match.Value : null;
      }
      catch (RegexMatchTimeoutException)
      {
        throw GetRegexTimeoutException(owner, executionOptions, pattern, input.Length - startPositionCSharp);
      }
    }


    public static int? RegexpInstr(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string input, string pattern, int? startPositionSql, int? appearanceNumberSql, int? returnOption, string matchParameter)
    {
      if (startPositionSql is null or < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn121", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn121_user_message_par1").FormatSafe(startPositionSql), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn121_hint"));
      }

      if (appearanceNumberSql is null or < 1)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn122", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn122_user_message_par1").FormatSafe(appearanceNumberSql), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn122_hint"));
      }

      if (returnOption is null)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn146", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn146_user_message_par1").FormatSafe(returnOption), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn146_hint"));
      }

      String matchParameterLower = matchParameter?.ToLower();

      if (!string.IsNullOrEmpty(matchParameterLower) && Regex.Replace(matchParameterLower, "[cinmx]", "").Length > 0)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn172", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn172_user_message_par1").FormatSafe(matchParameter), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn172_hint"));
      }

      if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(pattern))
      {
        return null;
      }

      int startPositionCSharp = startPositionSql.Value - 1;
      int appearanceNumberCSharp = appearanceNumberSql.Value - 1;

      if (startPositionCSharp > input.Length)
      {
        return 0;
      }

      RegexOptions regexOptions = GetRegexOptions(matchParameterLower);
      string literal = GetLiteralOfRegexPattern(pattern, regexOptions);

      if (literal != null)
      {
        // IndexOfLiteral works on the full string, so the index it returns is already absolute.
        int literalIndex = IndexOfLiteral(input, literal, startPositionCSharp, appearanceNumberCSharp);

        if (literalIndex < 0)
        {
          return 0;
        }

        // Return option 1 or higher gives the 1-based position just after the match; otherwise it
        // gives the match start. For "xxabc" with "abc", option 0 returns 3 and option 1 returns 2
        // + 3 + 1 = 6. A negative option behaves like 0.
        return returnOption >= 1
          ? literalIndex + literal.Length + 1
          : literalIndex + 1;
      }

      Match match;

      // Only the matching sits in the try; reading Index and Length afterwards cannot time out.
      try
      {
        match = GetRegexMatchAtAppearance(input[startPositionCSharp..], pattern, regexOptions, appearanceNumberCSharp);
      }
      catch (RegexMatchTimeoutException)
      {
        throw GetRegexTimeoutException(owner, executionOptions, pattern, input.Length - startPositionCSharp);
      }

      // No match, or fewer appearances than requested, is reported as 0, never null.
      if (!match.Success)
      {
        return 0;
      }

      // The match index is relative to the slice, so the start offset is added back. For "xxabc"
      // from start 3, the slice is "abc", Index is 0, and the result is 0 + 1 + 2 = 3.
      return returnOption >= 1
        ? match.Index + match.Length + 1 + startPositionCSharp
        : match.Index + 1 + startPositionCSharp;
    }
}
