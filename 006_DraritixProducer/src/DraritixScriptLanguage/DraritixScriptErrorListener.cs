using System;
using System.Collections.Generic;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;

namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
///   Turns the syntax errors of the recognition of a <see cref="DraritixScript"/> into a single
///   <see cref="DraritixScriptSyntaxError"/>.
/// </summary>
/// <remarks>
///   Only the first error is kept on purpose: once the rule for the statement does not fit, the rest of the errors is
///   mainly a consequence of this.
/// </remarks>
public sealed class DraritixScriptErrorListener
  : BaseErrorListener
{
  /// <summary>
  /// Up to 48 characters of the statement before the offending text are kept, with an ellipsis
  /// where they are cut.
  /// </summary>
  private const int FragmentBeforeLength = 48;
  /// <summary>
  /// Up to 36 characters after the offending text are kept; with the three-character ellipsis, 33
  /// of them come from the statement.
  /// </summary>
  private const int FragmentAfterLength = 36;
  private const string OffendingMarker = "***";

  /// <summary>
  /// Gets the first syntax error, when there is one.
  /// </summary>
  public DraritixScriptSyntaxError Error { get; private set; }

  /// <inheritdoc />
  public override void SyntaxError(IRecognizer recognizer,
                                   IToken offendingSymbol,
                                   int line,
                                   int charPositionInLine,
                                   string msg,
                                   RecognitionException triggeringException)
  {
    // Only the first call sets Error, so one listener must be used for one statement only; a
    // second parse would keep the error of the first.
    if (Error != null)
    {
      // Keep the first error of the statement, since the rest is mainly a consequence of it.
      return;
    }

    // A missing token or token text gives an empty offending text, so the fragment then shows the
    // marker twice with nothing between.
    string offendingText = offendingSymbol?.Text ?? string.Empty;

    Error = new DraritixScriptSyntaxError(
      DraritixScriptProblemKind.Syntax,
      line,
      charPositionInLine,
      offendingText,
      GetExpectedTokenTexts(recognizer, triggeringException),
      BuildFragment(offendingSymbol, offendingText),
      msg ?? string.Empty);
  }

  /// <summary>
  /// Builds a fragment of the statement text around the offending text.
  /// </summary>
  /// <remarks>
  /// Both the part before and the part after the offending text are cut short.
  /// </remarks>
  internal static string BuildFragment(IToken offendingSymbol,
                                       string offendingText)
  {
    // Without the input stream there is no text around the token, so only the marked offending
    // text is given back.
    if (offendingSymbol?.InputStream == null)
    {
      return OffendingMarker + offendingText + OffendingMarker;
    }

    ICharStream input = offendingSymbol.InputStream;

    // StartIndex - 1 may be -1 for a token at the very start; TextBetween then yields an empty
    // part before it.
    string before = TextBetween(input, 0, offendingSymbol.StartIndex - 1);
    // The stop is input.Size, one past the last index; an interval past the end may throw, which
    // TextBetween catches.
    string after  = TextBetween(input, offendingSymbol.StopIndex + 1, input.Size);

    // Keep only a short part before and after the offending text.
    before = SingleLine(before.CutOutWithEllipsis(FragmentBeforeLength));
    // Shorten keeps the start of the text after the offending token, since that is the text
    // nearest to it.
    after  = SingleLine(Shorten(after, FragmentAfterLength));

    return before
         + OffendingMarker
         + offendingText
         + OffendingMarker
         + after;
  }

  private static string TextBetween(ICharStream input,
                                    int         start,
                                    int         stop)
  {
    // An empty or negative interval, such as for a token at position 0, yields an empty text
    // instead of a call to GetText.
    if ((start > stop)
     || (start  < 0))
    {
      return string.Empty;
    }

    try
    {
      return input.GetText(new Interval(start, stop)) ?? string.Empty;
    }
    catch (ArgumentException)
    {
      // The interval does not match the text of the statement; it then yields no fragment around the offending text.
      return string.Empty;
    }
  }

  private static string Shorten(string text,
                                int    maximumLength)
  {
    const string ELLIPSIS = "...";

    if (string.IsNullOrEmpty(text)
     || (text.Length <= maximumLength))
    {
      return text;
    }

    // A maximum of three or less leaves no room for text, so only that many dots are given back;
    // for 2 this is "..".
    if (maximumLength <= ELLIPSIS.Length)
    {
      return ELLIPSIS[..maximumLength];
    }

    // For example, a text of 50 characters and a maximum of 36 gives its first 33 characters plus
    // "...", 36 in all.
    return text[..(maximumLength - ELLIPSIS.Length)] + ELLIPSIS;
  }

  private static string SingleLine(string text)
  {
    if (string.IsNullOrEmpty(text))
    {
      return string.Empty;
    }

    // One line per problem, so that the list of problems of a batch of statements stays readable.
    return text.Replace("\r\n", "<CRLF>")
               .Replace("\r",   "<CR>")
               .Replace("\n",   "<LF>")
               .Replace("\t",   "<TAB>")
               .RemoveDuplicateWhiteSpaces();
  }

  /// <summary>
  /// Gets the tokens that the parser expected: the ones that would have been acceptable at the offending token.
  /// </summary>
  private static IReadOnlyList<string> GetExpectedTokenTexts(IRecognizer       recognizer,
                                                             RecognitionException triggeringException)
  {
    List<string> result = new List<string>();

    // Expected tokens can only be asked of a parser, so errors of a lexer get an empty list.
    if (recognizer is not Parser parser)
    {
      return result;
    }

    IntervalSet expected;

    try
    {
      // The exception knows the state in which it was raised; without one, the current state of
      // the parser is used.
      expected = triggeringException?.GetExpectedTokens() ?? parser.GetExpectedTokens();
    }
    catch (Exception)
    {
      // Asking for the expected tokens may throw in some states of the parser; the error is then
      // reported without them.
      return result;
    }

    if (expected == null)
    {
      return result;
    }

    IVocabulary vocabulary = parser.Vocabulary;

    foreach (int tokenType in expected.ToList())
    {
      // EOF has neither a literal nor a useful symbolic name, so it is shown as plain words.
      if (tokenType == Lexer.Eof)
      {
        result.Add("end of statement");

        continue;
      }

      string literalName = vocabulary.GetLiteralName(tokenType);

      if (!string.IsNullOrEmpty(literalName))
      {
        // Literal names are single-quoted strings, such as 'LINES'.
        result.Add(literalName.Trim('\''));

        continue;
      }

      string symbolicName = vocabulary.GetSymbolicName(tokenType);

      if (!string.IsNullOrEmpty(symbolicName))
      {
        // Other tokens are named after their lexer rule, in capitals, and are therefore rendered in lower case.
        result.Add(symbolicName.ToLowerInvariant());
      }
    }

    return result;
  }
}
