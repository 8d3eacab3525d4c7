using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Draritix.Basics;

/// <summary>
///   Scores how similar two texts are, between 0 and 1.
/// </summary>
/// <remarks>
///   <para>
///     Texts are reduced to letters and digits by <see cref="Normalise"/>. So hyphens, underscores, quotes, slashes
///     and the like are all treated in the same way.
///   </para>
///   <para>
///     A reference within curly braces is replaced by a single mark, so it counts as a single word of the text.
///   </para>
/// </remarks>
[SuppressMessage ("Maintainability", "MA0048:File name must match type name", Justification = "Extension for string.")]
[SuppressMessage ("Maintainability", "CA1515:Consider making public types internal", Justification = "Extension for string.")]
public static class TextSimilarity
{
  /// <summary>
  ///   The mark left in a normalised text in place of a reference between curly braces.
  /// </summary>
  public const string PlaceholderMark = "¤";

  /// <summary>
  ///   The length of the runs of characters compared to count similar parts of texts.
  /// </summary>
  /// <remarks>
  ///   A larger run demands more order, whereas a shorter run regards a larger similarity, but also
  ///   more distant similarities.
  /// </remarks>
  public const int TrigramSize = 3;

  /// <summary>
  ///   The maximum number of characters of a text to be regarded as short in <see cref="IsShort"/>.
  /// </summary>
  public const int ShortTextMaximumCharacters = 12;

  /// <summary>
  ///   The maximum number of words of a text to be regarded as short in <see cref="IsShort"/>,
  ///   in spite of a length exceeding <see cref="ShortTextMaximumCharacters"/>.
  /// </summary>
  public const int ShortTextMaximumWords = 2;

  /// <summary>
  ///   The similarity regarded as <q>nearly the same text</q>.
  /// </summary>
  public const double NearlyTheSameThreshold = 0.85;

  /// <summary>
  ///   The similarity regarded as <q>similar text</q>.
  /// </summary>
  public const double SimilarThreshold = 0.4;

  /// <summary>
  ///   Reduces the passed text to the letters and digits within it.
  /// </summary>
  /// <param name="owner">The global state of the run.</param>
  /// <param name="executionOptions">The set of options to use.</param>
  /// <param name="text">The text to normalise.</param>
  /// <remarks>
  ///   The complete reference between curly braces is replaced with the mark <see cref="PlaceholderMark"/>.
  /// </remarks>
  [SuppressMessage ("Design", "CA1062:Validate arguments of public methods", Justification = "Owner is implicitly included in all calls.")]
  public static string Normalise(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? text
  )
  {
    if (string.IsNullOrEmpty (text))
    {
      return string.Empty;
    }

    var result = new StringBuilder (text.Length);

    var isWithinReference = false;
    var referenceDepth    = 0;

    // Whether the result is empty or ends with a space.
    var isLastMark = true;

    // A nested '{' is handled here before the reference check, so each one adds another mark and
    // raises the depth. An unclosed '{' drops the rest of the text.
    for (var i = 0; i < text.Length; i++)
    {
      var character = text[i];

      if (character == '{')
      {
        referenceDepth++;
        isWithinReference = true;

        // Leave a mark, so the normalised result shows where a value stood.
        if (!isLastMark)
        {
          result.Append (' ');
        }

        // Starting a mark clears isLastMark, so a word after the reference is joined to the mark
        // without a space, as in "¤s" for "{x}s".
        result.Append (PlaceholderMark);
        isLastMark = false;

        continue;
      }

      if (isWithinReference)
      {
        // Only a '}' inside a reference lowers the depth. A stray '}' outside any reference falls
        // through as a separator and becomes a space.
        if (character == '}')
        {
          referenceDepth--;
          isWithinReference = referenceDepth > 0;
        }

        // Skip the entire reference.
        continue;
      }

      if (char.IsLetterOrDigit (character))
      {
        result.Append (char.ToLowerInvariant (character));
        isLastMark = false;
      }
      else if (!isLastMark)
      {
        // A text is a sequence of words: a run of characters not being a letter or digit, such as a comma, a backslash or a space, becomes a single space.
        result.Append (' ');
        isLastMark = true;
      }
    }

    // Remove leading and trailing spaces.
    return result.ToString().Trim();
  }

  /// <summary>
  ///   The Levenshtein ratio, being a similarity between zero and one hundred percent, of the two passed texts.
  /// </summary>
  /// <param name="owner">The global state of the run.</param>
  /// <param name="executionOptions">The set of options to use.</param>
  /// <param name="left">The first text to compare.</param>
  /// <param name="right">The second text to compare.</param>
  /// <remarks>
  ///   The number of edits to change the one text into the other divided by the sum of their
  ///   lengths, subtracted from unity.
  /// </remarks>
  public static double? LevenshteinRatio(GlobalState? owner, ExecutionOptions? executionOptions, string? left, string? right)
  {
    if (left is null || right is null)
    {
      return null;
    }

    // Both empty counts as identical. This also keeps the division below from dividing by zero.
    if (left.Length == 0 && right.Length == 0)
    {
      return 1.0;
    }

    if (left.Length == 0 || right.Length == 0)
    {
      return 0.0;
    }

    var edits = left.Difference (owner, executionOptions, right, true).LevenshteinDistance;

    // The distance is divided by the sum of both lengths rather than the longer one. For example,
    // a distance of 3 between texts of 6 and 7 characters gives 1 - 3/13, about 0.77.
    return 1.0 - ((double) edits / (left.Length + right.Length));
  }

  /// <summary>
  ///   The Sørensen–Dice score, being a similarity between zero and one, of the trigrams of the two passed texts.
  /// </summary>
  /// <param name="owner">The global state of the run.</param>
  /// <param name="executionOptions">The set of options to use.</param>
  /// <param name="left">The first text to compare.</param>
  /// <param name="right">The second text to compare.</param>
  /// <remarks>
  ///   Trigrams are runs of three characters. It is two times the number of trigrams occurring in
  ///   both of the texts divided by the number of trigrams in them both.
  /// </remarks>
  public static double? TrigramDice(GlobalState? owner, ExecutionOptions? executionOptions, string? left, string? right)
  {
    return NgramDice (owner, executionOptions, left, right, TrigramSize);
  }

  /// <summary>
  ///   The Sørensen–Dice score, being a similarity between zero and one, of the runs of the
  ///   passed size of the two passed texts.
  /// </summary>
  /// <param name="owner">The global state of the run.</param>
  /// <param name="executionOptions">The set of options to use.</param>
  /// <param name="left">The first text to compare.</param>
  /// <param name="right">The second text to compare.</param>
  /// <param name="size">The length of the runs of characters to compare.</param>
  /// <remarks>
  ///   A larger run demands more order, whereas a shorter run regards a larger similarity, but also
  ///   more distant similarities.
  /// </remarks>
  public static double? NgramDice(GlobalState? owner, ExecutionOptions? executionOptions, string? left, string? right, int size)
  {
    if (left is null || right is null)
    {
      return null;
    }

    if (size < 1)
    {
      throw new ArgumentOutOfRangeException (nameof (size), size, "The length of a run is at least one character.");
    }

    var leftNgrams   = GetNgrams (owner, executionOptions, left, size);
    var rightNgrams  = GetNgrams (owner, executionOptions, right, size);

    // GetNgrams returns a whole text shorter than the run as its single run, so both sets are
    // empty only when both texts are empty.
    if (leftNgrams.Count == 0 && rightNgrams.Count == 0)
    {
      // Two empty texts and two equal texts shorter than the run of characters are alike.
      return left.Length == 0 && right.Length == 0 || string.Equals (left, right, StringComparison.Ordinal)
        ? 1.0
        : 0.0;
    }

    if (leftNgrams.Count == 0 || rightNgrams.Count == 0)
    {
      return 0.0;
    }

    var common = 0;

    // The runs are sets, so a repeated run counts once. For "abcd" and "abce" the runs are {abc,
    // bcd} and {abc, bce}, giving 2 * 1 / 4 = 0.5.
    foreach (var ngram in leftNgrams)
    {
      if (rightNgrams.Contains (ngram))
      {
        common++;
      }
    }

    // The result never exceeds 1, because common is at most the smaller of the two counts.
    return 2.0 * common / (leftNgrams.Count + rightNgrams.Count);
  }

  /// <summary>
  ///   The runs of characters, of the passed size, in the passed text, each occurring at most once.
  /// </summary>
  [SuppressMessage ("Design", "CA1062:Validate arguments of public methods", Justification = "Owner is implicitly included in all calls.")]
  public static HashSet<string> GetNgrams(GlobalState? owner, ExecutionOptions? executionOptions, string? text, int size)
  {
    var result = new HashSet<string> (StringComparer.Ordinal);

    // A null or empty text is checked before size, so it yields an empty set even for an invalid
    // size.
    if (string.IsNullOrEmpty (text))
    {
      return result;
    }

    if (size < 1)
    {
      throw new ArgumentOutOfRangeException (nameof (size), size, "The length of a run is at least one character.");
    }

    // A short text forms one run of its own length. So "ab" matches "ab" fully but shares nothing
    // with "abc", whose only run is "abc".
    if (text.Length < size)
    {
      // A text shorter than a run of characters is a run of characters itself, so short texts may be compared.
      result.Add (text);

      return result;
    }

    // A text of length n yields at most n - size + 1 runs. For example, 5 characters with size 3
    // give 3 runs.
    for (var i = 0; i + size <= text.Length; i++)
    {
      result.Add (text.Substring (i, size));
    }

    return result;
  }

  /// <summary>
  ///   Indicates whether the passed normalised text is so short that the similarity of its
  ///   trigrams overstates how alike texts are.
  /// </summary>
  /// <param name="owner">The global state of the run.</param>
  /// <param name="executionOptions">The set of options to use.</param>
  /// <param name="normalisedText">The normalised text to examine.</param>
  /// <remarks>
  ///   A short name or code has so few trigrams that a single changed character alters a large part of them.
  /// </remarks>
  [SuppressMessage ("Design", "CA1062:Validate arguments of public methods", Justification = "Owner is implicitly included in all calls.")]
  public static bool IsShort(GlobalState? owner, ExecutionOptions? executionOptions, [NotNullWhen (false)] string? normalisedText)
  {
    if (string.IsNullOrEmpty (normalisedText))
    {
      return true;
    }

    // Any text of up to 12 characters is short, whatever its word count.
    if (normalisedText.Length <= ShortTextMaximumCharacters)
    {
      return true;
    }

    // This counts spaces plus one, which equals the word count only for a normalised text with
    // single spaces and no leading or trailing space. For example, "alpha beta gamma" has 16
    // characters and 3 words, so it is not short, while "alphabet soupmix" has 2 words and is
    // short.
    var words = 1;

    // A placeholder mark counts as a word, or as part of one if a word follows it directly.
    for (var i = 0; i < normalisedText.Length; i++)
    {
      if (normalisedText[i] == ' ')
      {
        words++;
      }
    }

    return words <= ShortTextMaximumWords;
  }
}
