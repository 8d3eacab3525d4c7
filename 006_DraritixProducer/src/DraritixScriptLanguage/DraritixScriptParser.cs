using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Antlr4.Runtime;

namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
///   The 'front door' of the parser of Draritix Script: it decides whether a statement belongs to the grammar and, when
///   it does, gives back its <see cref="LocalStatement"/>.
/// </summary>
public static class DraritixScriptParser
{
  /// <summary>
  /// Checks whether a statement belongs to the statements of the local engine.
  /// </summary>
  /// <remarks>
  /// Unlike <see cref="TryParse"/>, this only looks at the first keyword of the statement.
  /// </remarks>
  public static bool IsLocalStatement(string text)
  {
    // A null or empty text has no keyword, so it is never a local statement.
    if (string.IsNullOrEmpty(text))
    {
      return false;
    }

    DraritixScriptTokens tokens = CreateTokens(text);

    IToken token = tokens.NextToken();

    // Tokens on other channels, such as whitespace and comments, are skipped; only the first
    // visible token counts.
    while (token.Type != Lexer.Eof)
    {
      if (token.Channel == Lexer.DefaultTokenChannel)
      {
        return token.Type == DraritixScript.LOCAL;
      }

      token = tokens.NextToken();
    }

    return false;
  }

  /// <summary>
  /// Parses a statement and gives back its <see cref="LocalStatement"/>, when the grammar can be met.
  /// </summary>
  /// <returns>
  /// <see langword="true"/> when <paramref name="statementText"/> is a known statement of Draritix Script and has the
  /// right parameters; otherwise a <see cref="DraritixScriptSyntaxError"/> saying what is wrong with it.
  /// </returns>
  public static bool TryParse(string                        statementText,
                              [NotNullWhen(true)]  out LocalStatement    statement,
                              [NotNullWhen(false)] out DraritixScriptSyntaxError error)
  {
    statement = null;
    error     = null;

    if (string.IsNullOrEmpty(statementText))
    {
      error = new DraritixScriptSyntaxError(
        DraritixScriptProblemKind.UnknownStatement,
        1,
        0,
        string.Empty,
        new List<string>() { "local" },
        "******",
        "An empty statement is not a statement of Draritix Script.");

      return false;
    }

    // The token stream is kept, since IsFirstTokenAfterLocal reads it again after the parse.
    CommonTokenStream tokens = new CommonTokenStream(CreateTokens(statementText));

    DraritixScript                   parser   = new DraritixScript(tokens);
    DraritixScriptErrorListener          listener = new DraritixScriptErrorListener();

    // The default listener writes to the console; removing it leaves the own listener as the only
    // receiver of errors.
    parser.RemoveErrorListeners();
    parser.AddErrorListener(listener);

    // Errors found while parsing are collected by the listener instead of being reported on the console.
    DraritixScript.LocalStatementContext context = parser.localStatement();

    if (listener.Error != null)
    {
      // An error at the second visible token means the word after 'local' names no statement,
      // which is reported as an unknown statement instead of a plain syntax error.
      error = IsFirstTokenAfterLocal(tokens, listener.Error)
        ? WithProblemKind(listener.Error, DraritixScriptProblemKind.UnknownStatement)
        : listener.Error;

      return false;
    }

    try
    {
      // The builder is only reached with a tree without syntax errors; it may still reject
      // repeated or conflicting options.
      statement = new DraritixScriptStatementBuilder().Build(context);
    }
    catch (DraritixScriptStatementException exception)
    {
      error = exception.Error;

      return false;
    }

    return true;
  }

  /// <summary>
  /// The names which belong to the statements of Draritix Script.
  /// </summary>
  /// <remarks>
  /// This is the part of the list of keywords of the grammar which belongs to the statements of the local engine.
  /// </remarks>
  public static IReadOnlyList<string> GetKeywords()
  {
    List<string> result = new List<string>();

    IVocabulary vocabulary = DraritixScriptTokens.DefaultVocabulary;

    // Token type 0 is not used by ANTLR, so the loop starts at 1 and includes MaxTokenType.
    for (int tokenType = 1;
         tokenType <= vocabulary.MaxTokenType;
         tokenType++)
    {
      string symbolicName = vocabulary.GetSymbolicName(tokenType);

      if (string.IsNullOrEmpty(symbolicName)
       || NonKeywordTokens.Contains(symbolicName))
      {
        continue;
      }

      // Symbolic names are in capitals, while a statement is written in lower case.
      result.Add(symbolicName.ToLowerInvariant());
    }

    return result;
  }

  /// <summary>
  /// Checks whether the parse stopped at the first visible token after the keyword 'local'; meaning the text at hand
  /// is no known statement of Draritix Script at all.
  /// </summary>
  private static bool IsFirstTokenAfterLocal(CommonTokenStream          tokens,
                                             DraritixScriptSyntaxError error)
  {
    // Fill reads the rest of the input, so that all tokens are present even when the parse stopped
    // early.
    tokens.Fill();

    int visible = 0;

    foreach (IToken token in tokens.GetTokens())
    {
      if (token.Channel != Lexer.DefaultTokenChannel)
      {
        continue;
      }

      visible++;

      // The first visible token is 'local', so the second is the word which names the statement.
      if (visible == 2)
      {
        return (token.Line   == error.Line)
            && (token.Column == error.Column);
      }
    }

    return false;
  }

  /// <summary>
  /// Gives back the same problem, but of another kind.
  /// </summary>
  private static DraritixScriptSyntaxError WithProblemKind(DraritixScriptSyntaxError original,
                                                            DraritixScriptProblemKind kind)
  {
    // The error type is copied field by field, since only its kind changes.
    return new DraritixScriptSyntaxError(kind,
                                   original.Line,
                                   original.Column,
                                   original.OffendingText,
                                   original.ExpectedTokens,
                                   original.Fragment,
                                   original.Message);
  }

  private static DraritixScriptTokens CreateTokens(string text)
  {
    DraritixScriptTokens tokens = new DraritixScriptTokens(new AntlrInputStream(text));

    // A character the lexer does not recognise stays part of the parse, which then fails with a clear error, instead of
    // being reported on the console.
    tokens.RemoveErrorListeners();

    return tokens;
  }

  /// <summary>
  /// The tokens of the grammar which are no keyword, but a token of a name or of a text.
  /// </summary>
  /// <remarks>
  /// These are removed from the list of keywords, since the engine offers no statement with such a name.
  /// </remarks>
  private static readonly HashSet<string> NonKeywordTokens = new HashSet<string>(
    new[]
    {
      nameof(DraritixScript.SINGLE_LINE_COMMENT),
      nameof(DraritixScript.MULTI_LINE_COMMENT),
      nameof(DraritixScript.WS),
      nameof(DraritixScript.QUOTED),
      nameof(DraritixScript.VARIABLE),
      nameof(DraritixScript.NUMBER),
      nameof(DraritixScript.BAREWORD),
      nameof(DraritixScript.UNRECOGNIZED),
      nameof(DraritixScript.REMARK_LEADING_WS),
      nameof(DraritixScript.REMARK_TEXT),
      nameof(DraritixScript.NAME_LIST_LEADING_WS),
      nameof(DraritixScript.NAME_LIST),
      nameof(DraritixScript.NAME_LIST_QUOTED),
      nameof(DraritixScript.NAME_LIST_UNRECOGNIZED),
    },
    System.StringComparer.Ordinal);
}
