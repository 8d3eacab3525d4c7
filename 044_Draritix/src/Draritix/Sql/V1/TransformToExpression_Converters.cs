/*
 * Spells out an int as words in one of nine languages: Dutch, UK English, German, French, Italian,
 * Spanish, Arabic, Czech or Danish. Every method except the Spanish one works the same way. It
 * returns the zero word early, widens the number to long and takes its absolute value, then splits
 * it into three-digit groups on a stack, each tagged with its power of thousand. It pops the
 * groups from the highest down, skips zero groups, renders each group through local helper
 * functions and adds the scale word. The helpers read the class's static word tables by index.
 * Each call builds its own local result, and any group index outside the supported scales throws a
 * DraritixSystemException.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Text;

using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;

namespace Draritix.Sql.V1;

#nullable enable

/// <summary>
/// Is used to convert a literal string to a .NET Expression.
/// </summary>
internal partial class TransformToExpression
{
  #region Private static methods
  /// <summary>
  /// Builds Dutch words as one string with no spaces, except after the negative prefix "min ". For
  /// example, 2021 pushes (21,0) and then (2,1). Popping (2,1) gives "twee" + "duizend", and
  /// popping (21,0) gives "een" + "en" + "twintig", so the result is "tweeduizendeenentwintig".
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToDutchSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    // Zero must be handled here because its only group is 0, and the loop below skips zero groups,
    // so it would return an empty string.
    if (number == 0)
    {
      return "nul";
    }

    var result       = new StringBuilder(128);
    // The number is widened to long before negating, so int.MinValue becomes 2,147,483,648 instead
    // of overflowing the int range.
    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    // Each entry is (group value 0..999, power of thousand). Pushing the least significant group
    // first makes the pops come out most significant first. For example, 1,234,567 pushes (567,0),
    // (234,1), (1,2).
    var workingClasses = new Stack<(int, int)>();
    int temporary = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    if (numberIsNegative)
    {
      result.Append("min ");
    }

    while (workingClasses.Count > 0)
    {
      var workingClass        = workingClasses.Pop();
      var workingValue        = workingClass.Item1;
      int powerOfThousand = workingClass.Item2;

      // A zero group adds neither digits nor its scale word, so 1,000,005 has no "duizend" part.
      if (workingValue == 0)
      {
        continue;
      }

      if (workingValue > 99)
      {
        // For hundreds digit 1 nothing is appended, so 100..199 start with the bare "honderd". A
        // group above 99 always has a hundreds digit from 1 to 9, so the default branch is not
        // reached from this path.
        switch (workingValue / 100)
        {
          case 1:
            break;
          case 2:
            result.Append("twee");
            break;
          case 3:
            result.Append("drie");
            break;
          case 4:
            result.Append("vier");
            break;
          case 5:
            result.Append("vijf");
            break;
          case 6:
            result.Append("zes");
            break;
          case 7:
            result.Append("zeven");
            break;
          case 8:
            result.Append("acht");
            break;
          case 9:
            result.Append("negen");
            break;
          default:
            throw new DraritixSystemException(owner, executionOptions, "itgenttn200",
              "Invalid path.");
        }

        result.Append("honderd");
        // Only the remainder below 100 is left for the tens and units logic below.
        // workingClass.Item1 still holds the full group, so it can show whether hundreds were
        // written.
        workingValue %= 100;
      }

      if (workingValue < 10)
      {
        // The unit word is written for the lowest group, for units 2..9, or when the group had
        // hundreds. So a bare 1 before a scale word is dropped, giving 1000 as "duizend", while
        // 101,000 gives "honderdeneenduizend". When the remainder is 0, nothing is appended.
        if (powerOfThousand == 0 || workingValue % 10 > 1 || workingClass.Item1 > 99)
        {
          // "en" links the hundreds to a units-only remainder, as in 105 giving "honderdenvijf".
          // For 200 the remainder is 0, so no "en" is added.
          if (workingValue > 0 && workingClass.Item1 > 99)
          {
            result.Append("en");
          }

          ToDutchSpeech0To9(owner, executionOptions, sqlExecutionStep, result, workingValue % 10);
        }
      }
      else
      {
        if (workingValue >= 10 && workingValue <= 19)
        {
          // Ten to nineteen have irregular Dutch words, so they are chosen directly rather than
          // built from a unit and a tens word.
          switch (workingValue % 10)
          {
            case 0:
              result.Append("tien");
              break;
            case 1:
              result.Append("elf");
              break;
            case 2:
              result.Append("twaalf");
              break;
            case 3:
              result.Append("dertien");
              break;
            case 4:
              result.Append("veertien");
              break;
            case 5:
              result.Append("vijftien");
              break;
            case 6:
              result.Append("zestien");
              break;
            case 7:
              result.Append("zeventien");
              break;
            case 8:
              result.Append("achttien");
              break;
            case 9:
              result.Append("negentien");
              break;
          }
        }
        else
        {
          // Dutch puts the unit before the tens with "en" between, as in 21 giving "eenentwintig".
          // For a round ten neither the unit nor "en" is appended, so 20 gives "twintig".
          ToDutchSpeech0To9(owner, executionOptions, sqlExecutionStep, result, workingValue % 10);
          if (workingValue % 10 > 0)
          {
            result.Append("en");
          }

          switch (workingValue / 10)
          {
            case 2:
              result.Append("twintig");
              break;
            case 3:
              result.Append("dertig");
              break;
            case 4:
              result.Append("veertig");
              break;
            case 5:
              result.Append("vijftig");
              break;
            case 6:
              result.Append("zestig");
              break;
            case 7:
              result.Append("zeventig");
              break;
            case 8:
              result.Append("tachtig");
              break;
            case 9:
              result.Append("negentig");
              break;
            default:
              throw new DraritixSystemException(owner, executionOptions, "itgenttn201",
                "Invalid path in ToSpeech.");
          }
        }
      }

      // The scale word follows the group with no space. Within the int range the power reaches at
      // most 3, because 2,147,483,648 has four groups.
      switch (powerOfThousand)
      {
        case 0:
          break;

        case 1:
          result.Append("duizend");
          break;

        case 2:
          result.Append("miljoen");
          break;

        case 3:
          result.Append("miljard");
          break;

        case 4:
          result.Append("biljoen");
          break;

        case 5:
          result.Append("biljard");
          break;

        case 6:
          result.Append("triljoen");
          break;

        case 7:
          result.Append("triljard");
          break;

        case 8:
          result.Append("quadriljoen");
          break;

        case 9:
          result.Append("quadriljard");
          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn202",
            "Invalid path.");
      }
    }

    return result.ToString();
  }

  /// <summary>
  /// Appends the Dutch word for a single digit. Zero appends nothing, so callers can pass a
  /// remainder without checking it first. Any value outside 0..9 throws. The position of case 0
  /// after default does not change how the switch is matched.
  /// </summary>
  private static void ToDutchSpeech0To9(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    StringBuilder result, int number)
  {
    switch (number)
    {
      case 1:
        result.Append("een");
        break;

      case 2:
        result.Append("twee");
        break;

      case 3:
        result.Append("drie");
        break;

      case 4:
        result.Append("vier");
        break;

      case 5:
        result.Append("vijf");
        break;

      case 6:
        result.Append("zes");
        break;

      case 7:
        result.Append("zeven");
        break;

      case 8:
        result.Append("acht");
        break;

      case 9:
        result.Append("negen");
        break;

      default:
        throw new DraritixSystemException(owner, executionOptions, "itgenttn203",
          "Invalid path in ToSpeech.");

      case 0:
        break;
    }
  }

  /// <summary>
  /// Builds UK English words as a list joined with single spaces. "and" is placed both inside
  /// groups, after "hundred", and before a final group below 100.
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToUkEnglishSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    // Zero is returned directly because its single 0 group would be skipped and leave an empty
    // result.
    if (number == 0)
    {
      return "zero";
    }

    // The number is widened to long so that negating int.MinValue cannot overflow.
    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    // Groups of three digits are pushed with their power of thousand, low to high, so they pop
    // high to low.
    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var result = new List<string>();

    if (numberIsNegative)
    {
      result.Add("minus");
    }

    // This stays true until a nonzero group has produced words. "minus" does not clear it, so -5
    // gives "minus" followed by the unit word, with no "and".
    bool beginning = true;

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      // "and" is added only before the last group (power 0), only when it is below 100 and an
      // earlier group wrote words. So 2,007 reads "... thousand and ...". A final group of 100 or
      // more, such as 2,107, instead gets its "and" inside GroupToEnglishSpeech.
      if (!beginning && workingClass.Item2 == 0 && group < 100)
      {
        result.Add("and");
      }

      result.Add(GroupToEnglishSpeech(group));

      if (workingClass.Item2 > 0)
      {
        // The scale table is indexed directly by the power of thousand, which is 1..3 for int
        // input.
        result.Add(ukEnglishSpeechScales[workingClass.Item2]);
      }

      beginning = false;
    }

    return string.Join(separator: " ", values: result);

    // Renders one group of 1..999. It writes the hundreds word plus " hundred" and adds " and " if
    // a remainder follows. Teens come from the teens table at index group-10. Otherwise it writes
    // the tens word, a hyphen if a nonzero unit follows, then the units entry for the last digit.
    // For 342 this gives units[3] " hundred and " tens[4] "-" units[2].
    string GroupToEnglishSpeech(int group)
    {
      var result1 = new StringBuilder(64);

      if (group > 99)
      {
        result1.Append(ukEnglishSpeechUnits[group / 100]);
        result1.Append(" hundred");
        group %= 100;

        if (group > 0)
        {
          result1.Append(" and ");
        }
      }

      if (group >= 10 && group <= 19)
      {
        result1.Append(ukEnglishSpeechTeens[group - 10]);
      }
      else
      {
        if (group >= 20)
        {
          result1.Append(ukEnglishSpeechTens[group / 10]);

          if (group % 10 > 0)
          {
            result1.Append('-');
          }
        }

        result1.Append(ukEnglishSpeechUnits[group % 10]);
      }

      return result1.ToString();
    }
  }

  /// <summary>
  /// Builds German words. The unit and thousand groups are written as one word with no spaces,
  /// while millions and billions become separate words. For 1,001,021 the result list gets "eine
  /// Million", then the combined word units[1]+"tausend"+units[1]+"und"+tens[2].
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToGermanSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "null";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var result = new List<string>();

    if (numberIsNegative)
    {
      result.Add("minus");
    }

    // Collects the thousands group and the units group as one run-on word. It is added to the
    // result only after the loop, which keeps the order because the higher scales are popped and
    // added first.
    var thousands = new StringBuilder(128);

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      // Only powers 0 to 3 are supported, which covers the whole int range. Any other index
      // throws.
      switch (workingClass.Item2)
      {
        case 0:
          // Unit - appended to number result.
          thousands.Append(GroupToGermanSpeech(group, true));
          break;

        case 1:
          // Thousands.
          thousands.Append(GroupToGermanSpeech(group, false));
          thousands.Append("tausend");
          break;

        // A count of exactly 1 uses the fixed phrase. Other counts are rendered with endsNumber
        // false and followed by the plural scale word.
        case 2:
          // Millions
          result.Add(group == 1
            ? "eine Million"
            : GroupToGermanSpeech(group, false) + " Millionen");
          break;

        case 3:
          // Billions
          result.Add(group == 1
            ? "eine Milliarde"
            : GroupToGermanSpeech(group, false) + " Milliarden");
          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn400",
            "Invalid path.");
      }
    }

    // The check is needed because numbers such as 3,000,000 have no thousands or units, and adding
    // an empty entry would leave a trailing space after the join.
    if (thousands.Length > 0)
    {
      result.Add(thousands.ToString());
    }

    return string.Join(separator: " ", values: result);

    // Renders one group of 1..999 with no spaces. endsNumber is true only for the lowest group,
    // and only then does a remainder of exactly 1 get a trailing 's'. For example, 101 gives
    // units[1]+"hundert"+units[1]+"s", while 1,000 and 21 get no 's'.
    string GroupToGermanSpeech(int group, bool endsNumber)
    {
      var result1 = new StringBuilder(64);

      if (group > 99)
      {
        result1.Append(germanSpeechUnits[group / 100]);
        result1.Append("hundert");
        group %= 100;
      }

      if (group != 0)
      {
        if (group < 10)
        {
          result1.Append(germanSpeechUnits[group]);

          if (endsNumber && group == 1)
          {
            result1.Append('s');
          }
        }
        else if (group <= 19)
        {
          result1.Append(germanSpeechTeens[group - 10]);
        }
        else
        {
          // Example: zweiundzwanzig.
          if (group % 10 > 0)
          {
            // The unit and "und" are written before the tens word. A round ten such as 30 writes
            // only tens[3].
            result1.Append(germanSpeechUnits[group % 10]);
            result1.Append("und");
          }

          result1.Append(germanSpeechTens[group / 10]);
        }
      }

      return result1.ToString();
    }
  }

  /// <summary>
  /// Builds French words with each nonzero group as a separate, space-joined entry. The plural flag
  /// controls the trailing 's' on 80 and on whole hundreds. It is true for the last group and for
  /// millions and billions, and false for thousands, because "mille" follows. So 80,080 gives
  /// "quatre-vingt mille quatre-vingts".
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToFrenchSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "zéro";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var result = new List<string>();

    if (numberIsNegative)
    {
      result.Add("moins");
    }

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      switch (workingClass.Item2)
      {
        case 0:
          // Unit or tens.
          result.Add(GroupToFrenchSpeech(group, true));
          break;

        case 1:
          // Thousands.
          result.Add(group == 1
            ? "mille"
            : GroupToFrenchSpeech(group, false) + " mille");

          break;

        case 2:
          // Millions.
          result.Add(group == 1
            ? "un million"
            : GroupToFrenchSpeech(group, true) + " millions");

          break;

        case 3:
          // Billions.
          result.Add(group == 1
            ? "un milliard"
            : GroupToFrenchSpeech(group, true) + " milliards");

          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn401",
            "Invalid path.");
      }
    }

    return string.Join(separator: " ", values: result);

    // Renders 0..99. Ten to nineteen come from the teens table. For 20..69 the unit 1 is joined
    // with " et un", and other units with a hyphen. For 70..79 the teens table is reused, so 75
    // gives "soixante-" + teens[5], and 71 is written as a whole phrase. For 81..89 a units word
    // follows "quatre-vingt-" with no "et", and for 90..99 a teens word follows, so 91 gives
    // "quatre-vingt-" + teens[1].
    string TensToFrenchSpeech(int number, bool plural)
    {
      if (number < 10)
      {
        return frenchSpeechUnits[number];
      }

      if (number <= 19)
      {
        return frenchSpeechTeens[number - 10];
      }

      if (number < 70)
      {
        var tens = frenchSpeechTens[number / 10];

        switch (number % 10)
        {
          case 0:
            return tens;

          case 1:
            return tens + " et un";
        }

        return tens + "-" + frenchSpeechUnits[number % 10];
      }

      if (number < 80)
      {
        return number == 71
          ? "soixante et onze"
          : "soixante-" + frenchSpeechTeens[number - 70];
      }

      if (number == 80)
      {
        return plural
          ? "quatre-vingts"
          : "quatre-vingt";
      }

      if (number < 90)
      {
        return "quatre-vingt-" + frenchSpeechUnits[number - 80];
      }

      return "quatre-vingt-" + frenchSpeechTeens[number - 90];
    }

    // Renders 1..999. A hundreds digit of 1 gives "cent" with no units word before it, while 2..9
    // give the units word plus " cent". The 's' is added only for a whole hundred above 100 with
    // plural true, so 300 as the last group ends in " cents", while in 300,000 it stays " cent
    // mille". The non-short-circuit & gives the same result as && here.
    string GroupToFrenchSpeech(int group, bool plural)
    {
      int hundreds  = group / 100;
      var tensAndUnits = group % 100;

      if (hundreds == 0)
      {
        return TensToFrenchSpeech(tensAndUnits, plural);
      }

      var result1 = new StringBuilder(64);

      if (hundreds > 1)
      {
        result1.Append(frenchSpeechUnits[hundreds]);
        result1.Append(' ');
      }

      result1.Append("cent");

      if (tensAndUnits > 0)
      {
        result1.Append(' ');
        result1.Append(TensToFrenchSpeech(tensAndUnits, plural));
      }
      else if (hundreds > 1 & plural)
      {
        result1.Append('s');
      }

      return result1.ToString();
    }
  }

  /// <summary>
  /// Builds Italian words. The units and thousands are written as one word with no spaces, while
  /// millions and billions are separate words. "meno" is placed first for negative numbers. For
  /// example, 2,021 becomes GroupToItalianSpeech(2)+"mila"+GroupToItalianSpeech(21).
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToItalianSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "zero";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var result = new List<string>();

    if (numberIsNegative)
    {
      result.Add("meno");
    }

    var thousands = new StringBuilder(128);

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      switch (workingClass.Item2)
      {
        case 0:
          // Units.
          thousands.Append(GroupToItalianSpeech(group));
          break;

        case 1:
          // Thousands.
          if (group == 1)
          {
            thousands.Append("mille");
          }
          else
          {
            thousands.Append(GroupToItalianSpeech(group));
            thousands.Append("mila");
          }

          break;

        case 2:
          // Millions
          result.Add(group == 1
            ? "un milione"
            : GroupToItalianSpeech(group) + " milioni");

          break;

        case 3:
          // Billions
          result.Add(group == 1
            ? "un miliardo"
            : GroupToItalianSpeech(group) + " miliardi");

          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn402",
            "Invalid path.");
      }
    }

    if (thousands.Length > 0)
    {
      result.Add(thousands.ToString());
    }

    return string.Join(separator: " ", values: result);

    // Renders 0..99. For units 1 and 8 the last character of the tens word is dropped before the
    // unit word is added, so 28 gives tens[2] without its final letter plus units[8]. Unit 3
    // bypasses the units table and adds "tré".
    string TensToItalianSpeech(int number)
    {
      if (number < 10)
      {
        return italianSpeechUnits[number];
      }

      if (number <= 19)
      {
        return italianSpeechTeens[number - 10];
      }

      var tens = italianSpeechTens[number / 10];

      int unit = number % 10;
      if (unit == 0)
      {
        return tens;
      }

      if (unit == 1 || unit == 8)
      {
        // Remove trailing vowel of the tens, as in 'ventuno'.
        tens = tens.Substring(0, tens.Length - 1);
      }

      if (unit == 3)
      {
        return tens + "tré";
      }

      return tens + italianSpeechUnits[unit];
    }

    // Writes "cento" alone for 1xx and units[hundreds]+"cento" otherwise, with no spaces. When the
    // tens part begins with a lowercase "o" (ordinal check), the final 'o' of the hundreds word is
    // removed so that the vowel is not doubled.
    string GroupToItalianSpeech(int group)
    {
      int hundreds  = group / 100;
      var tensAndUnits = group % 100;

      if (hundreds == 0)
      {
        return TensToItalianSpeech(tensAndUnits);
      }

      var result1 = (hundreds == 1
                     ? ""
                     : italianSpeechUnits[hundreds]) + "cento";
      if (tensAndUnits == 0)
      {
        return result1;
      }

      var tensSpeech = TensToItalianSpeech(tensAndUnits);

      if (tensSpeech.StartsWith("o", StringComparison.Ordinal))
      {
        // Remove trailing 'o' from 'cento'.
        result1 = result1.Substring(0, result1.Length - 1);
      }

      return result1 + tensSpeech;
    }
  }

  /// <summary>
  /// Builds Spanish words without the group stack. The number is split at one million and each part
  /// goes through ThousandsToSpanishSpeech. The millions count uses beforeScale true. For example,
  /// 21,000,001 gives "veintiún millones" and then "uno".
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToSpanishSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "cero";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (workingOn < 0)
    {
      workingOn = -workingOn;
    }

    var result = new List<string>();

    if (numberIsNegative)
    {
      result.Add("menos");
    }

    // For int input, millions is at most 2147, and remainingUnits is always below 1,000,000.
    var millions       = workingOn / 1000000;
    var remainingUnits = workingOn % 1000000;

    if (millions == 1)
    {
      result.Add("un millón");
    }
    else if (millions > 1)
    {
      result.Add(ThousandsToSpanishSpeech(millions, true) + " millones");
    }

    if (remainingUnits > 0)
    {
      result.Add(ThousandsToSpanishSpeech(remainingUnits, false));
    }

    return string.Join(separator: " ", values: result);

    // Renders 1..99. beforeScale selects the short forms used before "mil" or "millones": 1
    // becomes "un" rather than "uno", 21 becomes "veintiún", and 31..91 ending in 1 end in " y
    // un". Twenty to twenty-nine come from their own table at index n-20. From 30 up, the tens
    // word is joined to the unit with " y ".
    string TensToSpanishSpeech(int n, bool beforeScale)
    {
      if (n == 1)
      {
        return beforeScale
          ? "un"
          : "uno";
      }

      if (n < 10)
      {
        return spanishSpeechUnits[n];
      }

      if (n <= 19)
      {
        return spanishSpeechTeens[n - 10];
      }

      if (n <= 29)
      {
        if (n == 21 & beforeScale)
        {
          return "veintiún";
        }

        return spanishSpeechTwenties[n - 20];
      }

      var tens  = spanishSpeechTens[n / 10];
      int units = n % 10;
      if (units == 0)
      {
        return tens;
      }

      if (units == 1 & beforeScale)
      {
        return tens + " y un";
      }

      return tens + " y " + spanishSpeechUnits[units];
    }

    // Renders 1..999. Exactly 100 is "cien", and other whole hundreds come straight from the
    // hundreds table. Otherwise the hundreds word is followed by a space and the tens part. So 101
    // uses hundreds[1], not "cien".
    string GroupToSpanishSpeech(int n, bool beforeScale)
    {
      int hundreds  = n / 100;
      var tensAndUnits = n % 100;

      if (hundreds == 0)
      {
        // Simple number.
        return TensToSpanishSpeech(tensAndUnits, beforeScale);
      }

      if (hundreds == 1 && tensAndUnits == 0)
      {
        // Even 'cien' is not 'uno ciento'.
        return "cien";
      }

      if (tensAndUnits == 0)
      {
        return spanishSpeechHundreds[hundreds];
      }

      return spanishSpeechHundreds[hundreds] + " " + TensToSpanishSpeech(tensAndUnits, beforeScale);
    }

    // Renders values below 1,000,000. The thousands count always uses beforeScale true because
    // "mil" follows it, and a count of 1 is the bare "mil". The remainder below 1000 uses the
    // caller's flag. For example, 21,000 gives "veintiún mil".
    string ThousandsToSpanishSpeech(long n, bool beforeScale)
    {
      var pluralOrSingular = new List<string>();

      var thousands    = n / 1000;
      int frontPart   = (int)thousands;
      int restingPart = (int)(n % 1000);

      if (frontPart == 1)
      {
        pluralOrSingular.Add("mil");
      }
      else if (frontPart > 1)
      {
        pluralOrSingular.Add(GroupToSpanishSpeech(frontPart, true) + " mil");
      }

      if (restingPart > 0)
      {
        pluralOrSingular.Add(GroupToSpanishSpeech(restingPart, beforeScale));
      }

      return string.Join(separator: " ", values: pluralOrSingular);
    }
  }

  /// <summary>
  /// Builds Arabic words with the groups joined by " و", a space followed by the connector letter.
  /// Each scale is given three forms, which ScaleToArabicSpeech chooses between by the group count.
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToArabicSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "صفر";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var result = new List<string>();

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      switch (workingClass.Item2)
      {
        case 0:
          // Units.
          result.Add(GroupToArabicSpeech(group));
          break;

        case 1:
          result.Add(ScaleToArabicSpeech(group, "ألف", "ألفان", "آلاف"));
          break;

        case 2:
          result.Add(ScaleToArabicSpeech(group, "مليون", "مليونان", "ملايين"));
          break;

        case 3:
          result.Add(ScaleToArabicSpeech(group, "مليار", "ملياران", "مليارات"));
          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn403",
            "Invalid path.");
      }
    }

    // The join runs before the negative word is added, so the connector never comes between the
    // negative word and the first group.
    var forward = string.Join(" و", result);

    if (!numberIsNegative)
    {
      return forward;
    }

    return "سالب " + forward;

    // Renders 0..99. Ten to nineteen come from the teens table. Otherwise the unit word comes
    // before the tens word, joined with " و".
    string TensToArabicSpeech(int number)
    {
      if (number < 10)
      {
        return arabicSpeechUnits[number];
      }

      if (number <= 19)
      {
        return arabicSpeechTeens[number - 10];
      }

      var tens = arabicSpeechTens[number / 10];
      var units = number % 10;
      if (units != 0)
      {
        return arabicSpeechUnits[units] + " و" + tens;
      }

      return tens;
    }

    // Renders 1..999 as the hundreds entry, joined with " و" to the tens part when there is a
    // remainder.
    string GroupToArabicSpeech(int group)
    {
      int hundreds  = group / 100;
      var tensAndUnits = group % 100;

      if (hundreds == 0)
      {
        return TensToArabicSpeech(tensAndUnits);
      }

      if (tensAndUnits == 0)
      {
        return arabicSpeechHundreds[hundreds];
      }

      return arabicSpeechHundreds[hundreds] + " و" + TensToArabicSpeech(tensAndUnits);
    }

    // A count of 1 gives the singular alone, and 2 gives the dual alone. Counts 3..10 are rendered
    // and followed by the plural, and counts from 11 up are followed by the singular. So 5,000
    // gives GroupToArabicSpeech(5) + " " + plural, and 15,000 gives GroupToArabicSpeech(15) + " "
    // + singular.
    string ScaleToArabicSpeech(int n, string singular, string dual, string plural)
    {
      if (n == 1)
      {
        return singular;
      }

      if (n == 2)
      {
        return dual;
      }

      if (n <= 10)
      {
        return GroupToArabicSpeech(n) + " " + plural;
      }

      return GroupToArabicSpeech(n) + " " + singular;
    }
  }

  /// <summary>
  /// Builds Czech words with each nonzero group as a separate, space-joined entry. The scale form
  /// is chosen from the value of the whole group.
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToCzechSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "nula";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var result = new List<string>();

    if (numberIsNegative)
    {
      result.Add("minus");
    }

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      switch (workingClass.Item2)
      {
        case 0:
          // Units.
          result.Add(GroupToCzechSpeech(group));
          break;

        case 1:
          result.Add(ScaleToCzechSpeech(group, "tisíc", "tisíce", "tisíc", false));
          break;

        case 2:
          result.Add(ScaleToCzechSpeech(group, "milion", "miliony", "milionů", false));
          break;

        case 3:
          // Only the billions scale passes feminine true, so a count of 2 there is written as
          // "dvě" rather than rendered from the units table.
          result.Add(ScaleToCzechSpeech(group, "miliarda", "miliardy", "miliard", true));
          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn404",
            "Invalid path.");
      }
    }

    return string.Join(separator: " ", values: result);

    // Renders 0..99. Ten to nineteen come from the teens table. Otherwise the tens word comes
    // first, then a space and the unit word.
    string TensToCzechSpeech(int number)
    {
      if (number < 10)
      {
        return czechSpeechUnits[number];
      }

      if (number <= 19)
      {
        return czechSpeechTeens[number - 10];
      }

      var tens = czechSpeechTens[number / 10];
      var units = number % 10;
      if (units != 0)
      {
        return tens + " " + czechSpeechUnits[units];
      }

      return tens;
    }

    // Renders 1..999. It writes the hundreds entry, followed by a space and the tens part when
    // there is a remainder.
    string GroupToCzechSpeech(int group)
    {
      int hundreds  = group / 100;
      var tensAndUnits = group % 100;

      if (hundreds == 0)
      {
        return TensToCzechSpeech(tensAndUnits);
      }

      if (tensAndUnits == 0)
      {
        return czechSpeechHundreds[hundreds];
      }

      return czechSpeechHundreds[hundreds] + " " + TensToCzechSpeech(tensAndUnits);
    }

    // A count of 1 gives the singular scale word alone, with no number. Counts 2..4 take the
    // paucal form and all others the genitive, tested on the whole group value. So 3,000,000 gives
    // GroupToCzechSpeech(3)+" miliony", while 5 and 22 million take "milionů".
    string ScaleToCzechSpeech(int n, string singular, string paucal, string genitive, bool feminine)
    {
      if (n == 1)
      {
        return singular;
      }

      var groupSpeech = n == 2 & feminine
        ? "dvě"
        : GroupToCzechSpeech(n);

      var withScale = n >= 2 && n <= 4
          ? paucal
          : genitive;
      return groupSpeech + " " + withScale;
    }
  }

  /// <summary>
  /// Builds Danish words joined with single spaces. A count of 1 for thousands, millions and
  /// billions uses fixed phrases, and "og" is placed much as "and" is in the English method.
  /// </summary>
  [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
  private static string NumberToDanishSpeech(GlobalState? owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
    int number, string language)
  {
    if (number == 0)
    {
      return "nul";
    }

    var workingOn    = (long)number;
    var numberIsNegative = workingOn < 0;
    if (numberIsNegative)
    {
      workingOn = -workingOn;
    }

    var workingClasses = new Stack<(int, int)>();
    int temporary    = 0;
    do
    {
      workingClasses.Push(new ((int)(workingOn % 1000), temporary));
      workingOn /= 1000;
      temporary++;
    }
    while (workingOn > 0);

    var parts = new List<string>();

    if (numberIsNegative)
    {
      parts.Add("minus");
    }

    bool beginning = true;

    while (workingClasses.Count > 0)
    {
      var workingClass = workingClasses.Pop();
      var group        = workingClass.Item1;

      if (group == 0)
      {
        continue;
      }

      // "og" is added only before the last group, only when it is below 100 and an earlier group
      // wrote words. So 3,005 becomes GroupToDanishSpeech(3)+" tusind", then "og" and units[5]. A
      // final group of 100 or more gets " og " inside GroupToDanishSpeech instead.
      if (!beginning && workingClass.Item2 == 0 && group < 100)
      {
        parts.Add("og");
      }

      switch (workingClass.Item2)
      {
        case 0:
          parts.Add(GroupToDanishSpeech(group));
          break;

        case 1:
          parts.Add(group == 1
            ? "et tusind"
            : GroupToDanishSpeech(group) + " tusind");

          break;

        case 2:
          parts.Add(group == 1
            ? "en million"
            : GroupToDanishSpeech(group) + " millioner");

          break;

        case 3:
          parts.Add(group == 1
            ? "en milliard"
            : GroupToDanishSpeech(group) + " milliarder");

          break;

        default:
          throw new DraritixSystemException(owner, executionOptions, "itgenttn405",
            "Invalid path.");
      }

      beginning = false;
    }

    return string.Join(separator: " ", values: parts);

    // Renders 0..99. Ten to nineteen come from the teens table. Otherwise the unit comes first,
    // joined to the tens word by "og" with no spaces, so 21 gives units[1]+"og"+tens[2].
    string TensToDanishSpeech(int number)
    {
      if (number < 10)
      {
        return danishSpeechUnits[number];
      }

      if (number <= 19)
      {
        return danishSpeechTeens[number - 10];
      }

      var tens = danishSpeechTens[number / 10];
      var units = number % 10;
      if (units != 0)
      {
        return danishSpeechUnits[units] + "og" + tens;
      }

      return tens;
    }

    // Renders 1..999. A hundreds digit of 1 gives "et hundrede", and other digits give the units
    // word plus " hundrede". A nonzero remainder follows after " og ".
    string GroupToDanishSpeech(int group)
    {
      int hundreds  = group / 100;
      var tensAndUnits = group % 100;

      if (hundreds == 0)
      {
        return TensToDanishSpeech(tensAndUnits);
      }

      var parts = (hundreds == 1
                   ? "et"
                   : danishSpeechUnits[hundreds]) + " hundrede";
      if (tensAndUnits == 0)
      {
        return parts;
      }

      return parts + " og " + TensToDanishSpeech(tensAndUnits);
    }
  }
  #endregion Private static methods
}
