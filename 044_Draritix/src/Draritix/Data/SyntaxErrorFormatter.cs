/*
 * Turns one syntax error report into a DraritixSqlException whose message, hint, excerpt and
 * attached data all come from the same report. CreateException drives the path: it picks a grammar
 * context, classifies the expected token types with SyntaxErrorExpectedItems.Classify, builds the
 * excerpt first because BuildMessage embeds it, then builds the hint from the classified items.
 * The message and hint text comes from translation keys filled in through
 * StringifyFormat.FormatSafe, and quoted source text goes through FormatToken so it stays on one
 * line and within MAXIMUM_CARETS characters. The excerpt code converts character columns into
 * display columns after tab expansion, so the carets line up under the reported token. The class
 * is static and keeps no state beyond its constants.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Sql;

namespace Draritix.Data;

#nullable enable

/// <summary>
/// Builds Draritix exceptions with appropriate message, hint, excerpt and coded data for syntax errors.
/// </summary>
public static class SyntaxErrorFormatter
{
    /// <summary>
    /// The lines before and including the reported line in the statement excerpt of SQL messages.
    /// </summary>
    public const int EXCERPT_LINES = 3;

    /// <summary>
    /// The maximum number of characters per line in the statement excerpt of SQL messages, with a mark for a line elided at the front.
    /// </summary>
    public const int EXCERPT_WIDTH = 120;

    /// <summary>
    /// The maximum number of carets under an error in the excerpt of SQL messages and the maximum length of a quoted token.
    /// </summary>
    public const int MAXIMUM_CARETS = 40;

    /// <summary>
    /// The number of columns a tab takes in statement excerpts.
    /// </summary>
    private const int EXCERPT_TAB_SIZE = 4;

    /// <summary>
    /// The minimum width of the line numbers in statement excerpts.
    /// </summary>
    private const int MINIMUM_LINE_NUMBER_WIDTH = 4;

    /// <summary>
    /// The number of characters shown before a text that does not fit within the excerpt width.
    /// </summary>
    private const int EXCERPT_CONTEXT = 60;

    /// <summary>
    /// The mark for text that has been left out.
    /// </summary>
    private const string HIDDEN_MARK = "…";

    /// <summary>
    /// Creates a validate or execute exception with the lookup key, hidden data and documentation link of a syntax error.
    /// </summary>
    public static DraritixSqlException CreateException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SyntaxErrorReport report)
    {
        //The position of a stray byte order mark or an invalid character is more informative than the context it happens to be in.
        SyntaxErrorContext? context =
            report.Kind is SyntaxErrorKind.InvalidCharacter
                ? null
                : SyntaxErrorContexts.FindNearest(report.RuleIndexes);

        // The message code depends on both the kind and the context, so an invalid character,
        // whose context was set to null above, gets a code of its own kind only.
        var messageCode =
            SyntaxErrorContexts.GetMessageCode(report.Kind, context);

        // The classified items feed both the hint and the hidden expected-codes entry, so they are
        // computed once and shared.
        var expected =
            SyntaxErrorExpectedItems.Classify(report.ExpectedTokenTypes);

        // The excerpt is built before the message because BuildMessage appends it verbatim, and it
        // is also stored separately under its own data key.
        var excerpt = BuildExcerpt(
            report.Statement,
            report.Line,
            report.Column,
            report.Length);

        var message =
            BuildMessage(owner, executionOptions, report, context, excerpt);

        // May be null: missing tokens with no previous token, and expected lists that are empty or
        // too long, give no hint.
        var hint =
            BuildHint(owner, executionOptions, report, expected);

        var documentationUrl =
            SyntaxErrorContexts.GetDocumentationUrl(messageCode);

        var exception =
            new DraritixSqlException(
                owner,
                executionOptions,
                messageCode,
                message,
                hint);

        // Every entry uses AddOrKeepUntyped with the same trailing flag; the documentation URL
        // comes from the message code, so it changes with the context as well as the kind.
        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exception-documentation-url",
            documentationUrl,
            false);

        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exception-sql-fragment",
            excerpt,
            false);

        // Line and column are the 1-based values computed by SyntaxErrorReport from Offset, so
        // they match the position sentence of the message.
        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-sql-error-line",
            report.Line,
            false);

        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-sql-error-column",
            report.Column,
            false);

        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-sql-error-offset",
            report.Offset,
            false);

        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-sql-error-length",
            report.Length,
            false);

        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-sql-syntax-kind",
            GetKindCode(report.Kind),
            false);

        // The item codes are joined with a bare line feed, not Environment.NewLine, so the stored
        // value is the same on every platform.
        exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-sql-syntax-expected",
            String.Join("\n", System.Linq.Enumerable.Select(expected, c => c.Code)),
            false);

        // The context entry is added only when a context was found, which never happens for
        // invalid characters.
        if (context is not null)
        {
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-sql-syntax-context",
                context.Name,
                false);
        }

        return exception;
    }

    /// <summary>
    /// The textual code of a syntax error kind for hidden data and documentation anchors.
    /// </summary>
    public static string GetKindCode(SyntaxErrorKind kind)
    {
        switch (kind)
        {
            case SyntaxErrorKind.Unexpected:
            {
                return "unexpected";
            }
            case SyntaxErrorKind.NoViable:
            {
                return "no-viable";
            }
            case SyntaxErrorKind.Missing:
            {
                return "missing";
            }
            case SyntaxErrorKind.Superfluous:
            {
                return "superfluous";
            }
            case SyntaxErrorKind.InvalidCharacter:
            {
                return "invalid-character";
            }
            // Covers PrematureEnd and any kind not listed above.
            default:
            {
                return "premature-end";
            }
        }
    }

    /// <summary>
    /// Concatenates the diagnosis, the self explanatory situation statement and the SQL excerpt of a syntax message.
    /// </summary>
    public static string BuildMessage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SyntaxErrorReport report,
        SyntaxErrorContext? context,
        string excerpt)
    {
        // The diagnosis always comes first; the context, unit and position sentences follow in
        // that order and are joined with single spaces.
        List<string> sentences =
        [
            GetDiagnosis(owner, executionOptions, report)
        ];

        if (context is not null)
        {
            sentences.Add(
                Translate(owner, executionOptions, context.ResourceKey));
        }

        // The unit sentence is skipped for both a null and an empty unit name; the flag only
        // chooses between the function and procedure wording.
        if (!string.IsNullOrEmpty(report.UnitName))
        {
            sentences.Add(
                StringifyFormat.FormatSafe(
                    Translate(
                        owner,
                        executionOptions,
                        report.UnitIsFunction
                            ? "fenladex_sql_syn_unit_func_par1"
                            : "fenladex_sql_syn_unit_proc_par1"),
                    FormatToken(report.UnitName)));
        }

        sentences.Add(
            StringifyFormat.FormatSafe(
                Translate(owner, executionOptions, "fenladex_sql_syn_position_par2"),
                report.Line,
                report.Column));

        // One blank line separates the sentences from the excerpt, and the message ends with a
        // newline after the excerpt's caret line.
        return
            String.Join(" ", sentences) + Environment.NewLine +
            Environment.NewLine +
            excerpt + Environment.NewLine;
    }

    private static string GetDiagnosis(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SyntaxErrorReport report)
    {
        // Formatted once here for the kinds that quote the offending token; the invalid character
        // case below uses the raw text instead.
        var offending = FormatToken(report.OffendingText);

        switch (report.Kind)
        {
            // When StartText is null the offending text is used for both placeholders.
            case SyntaxErrorKind.NoViable:
            {
                //No token is consumed for a failed prediction, quoting the token that was tried instead would mislead.
                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_no_viable_par2"),
                        FormatToken(report.StartText ?? report.OffendingText),
                        offending);
            }
            case SyntaxErrorKind.Missing:
            {
                // The two wordings depend on whether a token precedes the gap; without one the
                // error sits at the start of the statement.
                if (report.PreviousText is not null)
                {
                    return
                        StringifyFormat.FormatSafe(
                            Translate(owner, executionOptions, "fenladex_sql_syn_missing_par2"),
                            offending,
                            FormatToken(report.PreviousText));
                }

                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_missing_first_par1"),
                        offending);
            }
            case SyntaxErrorKind.Superfluous:
            {
                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_superfluous_par1"),
                        offending);
            }
            case SyntaxErrorKind.InvalidCharacter:
            {
                // The raw character is passed unformatted, because FormatToken would drop a tab or
                // line break; the code point makes invisible characters identifiable.
                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_invalid_char_par2"),
                        report.OffendingText,
                        GetCodePoint(report.OffendingText));
            }
            case SyntaxErrorKind.PrematureEnd:
            {
                // Without a previous token nothing was parsed at all, so the statement is reported
                // as empty rather than as ending too early.
                if (report.PreviousText is not null)
                {
                    return
                        StringifyFormat.FormatSafe(
                            Translate(owner, executionOptions, "fenladex_sql_syn_premature_end_par1"),
                            FormatToken(report.PreviousText));
                }

                return
                    Translate(owner, executionOptions, "fenladex_sql_syn_empty");
            }
            default:
            {
                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_unexpected_par1"),
                        offending);
            }
        }
    }

    /// <summary>
    /// Builds the hint with a conditional omission for missing, superfluous, invalid character and incomplete expected sets.
    /// </summary>
    public static string? BuildHint(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SyntaxErrorReport report,
        IReadOnlyList<SyntaxErrorExpectedItem> items)
    {
        // A suggested replacement outranks every kind-specific hint, including those of missing
        // and invalid-character errors.
        if (report.ReplacementText is not null)
        {
            return
                StringifyFormat.FormatSafe(
                    Translate(owner, executionOptions, "fenladex_sql_syn_replace_hint_par2"),
                    FormatToken(report.OffendingText),
                    FormatToken(report.ReplacementText));
        }

        switch (report.Kind)
        {
            case SyntaxErrorKind.Missing:
            {
                if (report.PreviousText is not null)
                {
                    return
                        StringifyFormat.FormatSafe(
                            Translate(owner, executionOptions, "fenladex_sql_syn_missing_hint_par2"),
                            FormatToken(report.OffendingText),
                            FormatToken(report.PreviousText));
                }

                // Without a preceding token there is nothing to anchor the "insert after" advice,
                // so no hint is given.
                return null;
            }
            case SyntaxErrorKind.Superfluous:
            {
                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_superfluous_hint_par1"),
                        FormatToken(report.OffendingText));
            }
            case SyntaxErrorKind.InvalidCharacter:
            {
                return Translate(owner, executionOptions, "fenladex_sql_syn_invalid_char_hint");
            }
            // Reached for Unexpected, NoViable and PrematureEnd errors, which are explained by
            // listing what would have been accepted.
            default:
            {
                // With the limit of 5, six classified items give no hint at all; zero items also
                // give none, since an empty list says nothing.
                if (items.Count == 0 || items.Count > SyntaxErrorExpectedItems.MAXIMUM_ITEMS_IN_HINT)
                {
                    //A long list of alternatives is worse than no list.

                    return null;
                }

                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_syn_expected_hint_par1"),
                        String.Join(", ", System.Linq.Enumerable.Select(items, delegate(SyntaxErrorExpectedItem c)
                        {
                            return DescribeItem(owner, executionOptions, c);
                        })));
            }
        }
    }

    /// <summary>
    /// Describes the human readable alternative of one expected group in the hint.
    /// </summary>
    public static string DescribeItem(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SyntaxErrorExpectedItem item)
    {
        switch (item.Group)
        {
            // Keywords are shown bare, while punctuation is passed through FormatToken, which
            // collapses tabs and line breaks and shortens it but adds no quotes.
            case SyntaxErrorExpectedGroup.Keyword:
            {
                return item.Literal ?? String.Empty;
            }
            case SyntaxErrorExpectedGroup.Punctuation:
            {
                return FormatToken(item.Literal ?? String.Empty);
            }
            case SyntaxErrorExpectedGroup.End:
            {
                return Translate(owner, executionOptions, "fenladex_sql_syn_group_end");
            }
            // Covers Expression, Name, Text, Number and DataType; each key takes one argument, the
            // examples joined by the list overload of Translate.
            default:
            {
                var key =
                    item.Group switch
                    {
                        SyntaxErrorExpectedGroup.Expression => "fenladex_sql_syn_group_expr_par1",
                        SyntaxErrorExpectedGroup.Name => "fenladex_sql_syn_group_name_par1",
                        SyntaxErrorExpectedGroup.Text => "fenladex_sql_syn_group_text_par1",
                        SyntaxErrorExpectedGroup.Number => "fenladex_sql_syn_group_number_par1",
                        _ => "fenladex_sql_syn_group_data_type_par1"
                    };

                return
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, key),
                        Translate(owner, executionOptions, item.Examples));
            }
        }
    }

    private static string Translate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IReadOnlyList<string> examples)
    {
        if (examples.Count > 1)
        {
            // The last example is attached with a translated "or", e.g. NUMBER, VARCHAR2 and DATE
            // become "NUMBER, VARCHAR2 or DATE" in English wording.
            return
                String.Join(", ", examples.Take(examples.Count - 1)) + " " + Translate(owner, executionOptions, "fenladex_sql_syn_list_or") + " " + examples[examples.Count - 1];
        }

        // A single example is returned as is; no examples give an empty argument rather than an
        // error.
        return examples.Count == 0 ? String.Empty : examples[0];
    }

    /// <summary>
    /// The excerpt of the statement around a position, full statements are often too long for an exception message.
    /// </summary>
    public static string BuildExcerpt(
        string statement,
        int line,
        int column,
        int length)
    {
        var lines = statement.Split('\n');

        // The line is clamped into the statement, so a report past the last line shows the last
        // line instead of failing.
        var problemLine = Math.Min(Math.Max(line, 1), lines.Length);

        var firstLine = Math.Max(1, problemLine - EXCERPT_LINES + 1);

        // The problem line carries the largest number printed, so its width suffices for every
        // line of the excerpt.
        var lineNumberWidth =
            Math.Max(MINIMUM_LINE_NUMBER_WIDTH, problemLine.ToString(CultureInfo.InvariantCulture).Length);

        StringBuilder excerpt = new();

        var reportedLine = lines[problemLine - 1].TrimEnd('\r');

        var columnStart =
            Math.Min(Math.Max(column - 1, 0), reportedLine.Length);

        // The caret position is measured in display columns: for "\tx = 1" and column 2,
        // columnStart is 1 and the expanded prefix gives tokenStart 4.
        var tokenStart =
            ExpandTabs(reportedLine.Substring(0, columnStart)).Length;

        // At least one caret is drawn even for zero-length or end-of-line errors, and never more
        // than MAXIMUM_CARETS or the characters left on the line.
        var carets =
            Math.Max(1, Math.Min(Math.Min(length, MAXIMUM_CARETS), reportedLine.Length - columnStart));

        // The window shifts only when the carets would end past EXCERPT_WIDTH; for tokenStart 150
        // and 5 carets, 155 exceeds 120, so windowStart becomes 90.
        var windowStart =
            tokenStart + carets > EXCERPT_WIDTH
                ? Math.Max(0, tokenStart - EXCERPT_CONTEXT)
                : 0;

        // The same window start is applied to every excerpt line so the preceding lines stay
        // aligned with the problem line.
        for (var lineNumber = firstLine; lineNumber <= problemLine; lineNumber++)
        {
            var expanded = ExpandTabs(lines[lineNumber - 1].TrimEnd('\r'));

            excerpt
                .Append(lineNumber.ToString(CultureInfo.InvariantCulture).PadLeft(lineNumberWidth))
                .Append(" | ")
                .Append(TrimWindow(expanded, windowStart).TrimEnd())
                .Append('\n');
        }

        // The leading hidden mark takes one column, so with windowStart 90 and tokenStart 150 the
        // carets start 61 columns after the separator.
        var caretOffset =
            tokenStart - windowStart + (windowStart>0 ? HIDDEN_MARK.Length : 0);

        excerpt
            .Append(new string(' ', lineNumberWidth))
            .Append(" | ")
            .Append(new string(' ', caretOffset))
            .Append(new string('^', carets));

        // Lines are assembled with line feeds and converted once at the end, so the excerpt uses
        // the platform's line separator throughout.
        return excerpt.ToString().Replace("\n", Environment.NewLine);
    }

    private static string TrimWindow(string expandedLine, int windowStart)
    {
        var hidden = String.Empty;

        // A line shorter than the window start becomes empty but still gets the leading mark,
        // keeping its gutter consistent with the other lines.
        if (windowStart > 0)
        {
            expandedLine = windowStart < expandedLine.Length
                ? expandedLine.Substring(windowStart)
                : String.Empty;

            hidden = HIDDEN_MARK;
        }

        // After shifting, anything past EXCERPT_WIDTH display columns is cut and marked, so one
        // line is at most the width plus two marks.
        if (expandedLine.Length > EXCERPT_WIDTH)
        {
            return hidden + expandedLine.Substring(0, EXCERPT_WIDTH) + HIDDEN_MARK;
        }

        return hidden + expandedLine;
    }

    private static string ExpandTabs(string line)
    {
        // Each tab becomes a fixed four spaces, not padding to the next tab stop; BuildExcerpt
        // relies on this same expansion for both text and caret position.
        return line.Replace("\t", new String(' ', EXCERPT_TAB_SIZE));
    }

    /// <summary>
    /// Collapses line breaks and tabs into single spaces and shortens long texts for messages and hints.
    /// </summary>
    private static string FormatToken(string text)
    {
        // Splitting on CR, LF and tab and removing empty entries turns "a\r\n\tb" into "a b"; runs
        // of ordinary spaces are kept.
        var result = String.Join(" ", text.Split(['\r', '\n', '\t'], StringSplitOptions.RemoveEmptyEntries));

        // The text keeps its first MAXIMUM_CARETS characters and gains a trailing mark, so the
        // result has at most 41 characters.
        if (result.Length > MAXIMUM_CARETS)
            result = result.Substring(0, MAXIMUM_CARETS) + HIDDEN_MARK;

        return result;
    }

    /// <summary>
    /// The Unicode code point of the first character of a text, with a surrogate pair combined.
    /// </summary>
    public static string GetCodePoint(string text)
    {
        if (String.IsNullOrEmpty(text))
            return String.Empty;

        // A high surrogate followed by another character is combined into one supplementary code
        // point; any other first character is taken as its own value.
        var codePoint =
            Char.IsHighSurrogate(text[0]) && text.Length > 1
                ? Char.ConvertToUtf32(text[0], text[1])
                : text[0];

        // X4 pads to at least four hex digits: "é" gives U+00E9, and a supplementary character
        // such as U+1F600 shows five digits.
        return "U+" + codePoint.ToString("X4", CultureInfo.InvariantCulture);
    }

    private static string Translate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string key)
    {
        // Every user-facing sentence in this class is resolved through this lookup with the
        // caller's owner and execution options.
        return Basics.Helpers.
            Translations.
            GetTranslationOfKey(owner, executionOptions, key);
    }
}
