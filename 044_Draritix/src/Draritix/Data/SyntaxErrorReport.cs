using System;
using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;

namespace Draritix.Data;

#nullable enable

/// <summary>
/// Captures one syntax error of the statement parser in a form that is independent of the streams, parser and grammar.
/// </summary>
public sealed class SyntaxErrorReport
{
    /// <summary>
    /// Creates a syntax error report.
    /// </summary>
    public SyntaxErrorReport(
        SyntaxErrorKind kind,
        string statement,
        int offset,
        int length,
        string offendingText,
        string? startText,
        string? previousText,
        IReadOnlyList<int> expectedTokenTypes,
        IReadOnlyList<int> ruleIndexes,
        bool unitIsFunction,
        string? unitName,
        string? replacementText = null)
    {
        Kind = kind;
        // Null values in the arguments are replaced by empty ones so the formatter never has to
        // check for them.
        Statement = statement ?? string.Empty;
        // The offset is clamped into 0 through the statement length, so the line and column below
        // always describe a real spot, the end at most.
        Offset = Math.Max(0, Math.Min(offset, Statement.Length));
        Length = Math.Max(0, length);

        OffendingText = offendingText ?? string.Empty;
        StartText = startText;
        PreviousText = previousText;

        ExpectedTokenTypes = expectedTokenTypes ?? Array.Empty<int>();
        RuleIndexes = ruleIndexes ?? Array.Empty<int>();

        UnitIsFunction = unitIsFunction;
        UnitName = unitName;
        ReplacementText = replacementText;

        ComputeLineAndColumn(Statement, Offset, out var line, out var column);

        Line = line;
        Column = column;
    }

    /// <summary>
    /// The class of the syntax error.
    /// </summary>
    public SyntaxErrorKind Kind { get; }

    /// <summary>
    /// The statement, used to build the excerpt.
    /// </summary>
    public string Statement { get; }

    /// <summary>
    /// The character position of the offending part within the statement.
    /// </summary>
    public int Offset { get; }

    /// <summary>
    /// The length of the offending part within the statement.
    /// </summary>
    public int Length { get; }

    /// <summary>
    /// The 1-based line number of the offending part within the statement.
    /// </summary>
    public int Line { get; }

    /// <summary>
    /// The 1-based column in characters of the offending part within the statement.
    /// </summary>
    public int Column { get; }

    /// <summary>
    /// The text of the offending token.
    /// </summary>
    public string OffendingText { get; }

    /// <summary>
    /// The text where the parser started deciding for the failed alternatives.
    /// </summary>
    public string? StartText { get; }

    /// <summary>
    /// The text of the token before the offending one; null when the offending token is the first one.
    /// </summary>
    public string? PreviousText { get; }

    /// <summary>
    /// The token types that would have been accepted instead.
    /// </summary>
    public IReadOnlyList<int> ExpectedTokenTypes { get; }

    /// <summary>
    /// The rule stack of the parser at the position of the error.
    /// </summary>
    public IReadOnlyList<int> RuleIndexes { get; }

    /// <summary>
    /// True when the unit being parsed is a function instead of a procedure.
    /// </summary>
    public bool UnitIsFunction { get; }

    /// <summary>
    /// The name of the unit being parsed, null when unknown.
    /// </summary>
    public string? UnitName { get; }

    /// <summary>
    /// A suggested replacement for the offending text, null when none.
    /// </summary>
    public string? ReplacementText { get; }

    /// <summary>
    /// Computes the 1-based line and 1-based column of a character position.
    /// </summary>
    internal static void ComputeLineAndColumn(string text, int position, out int line, out int column)
    {
        line = 1;
        var lineStart = 0;

        // Only line feeds count, so a carriage return before a line feed stays at the end of its
        // line and is not counted as a column of the next one.
        for (var index = 0; index < position && index < text.Length; index++)
        {
            if (text[index] == '\n')
            {
                line = line + 1;
                lineStart = index + 1;
            }
        }

        // The column counts UTF-16 characters, not display width, so a tab is one column here even
        // though the excerpt expands it to four.
        column = (position - lineStart) + 1;
    }
}
