namespace Draritix.Sql;

using System;
using System.Collections.Generic;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;

#nullable enable

/// <summary>
/// Error listener of the lexers and parsers of the engine: turns the first syntax error into a
/// report and throws it as the syntax error message with its hint. When the error is found where
/// any statement may start, the parser can not tell an SQL statement from a PSQL statement, so the
/// failing statement is parsed again as each and the report of the attempt that got furthest is
/// used: its rules and expected tokens are those of the statement that was meant.
/// </summary>
public class DraritixParserErrorListener : IAntlrErrorListener<IToken>, IAntlrErrorListener<int>
{
    private readonly GlobalState? owner;
    private readonly ExecutionOptions? executionOptions;
    private readonly string? statement;

    /// <summary>
    /// When set, errors are collected instead of thrown.
    /// </summary>
    private readonly bool collectOnly;

    /// <summary>
    /// Constructs a listener which throws a syntax error message on the first error.
    /// </summary>
    public DraritixParserErrorListener()
    {
    }

    /// <summary>
    /// Constructs a listener which throws a syntax error message on the first error.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="statement">Text parsed.</param>
    public DraritixParserErrorListener(GlobalState owner, ExecutionOptions executionOptions, string statement)
    {
        this.owner            = owner;
        this.executionOptions = executionOptions;
        this.statement        = statement;
    }

    private DraritixParserErrorListener(string statement, bool collectOnly)
    {
        this.statement   = statement;
        this.collectOnly = collectOnly;
    }

    /// <summary>
    /// First error found, when errors are collected.
    /// </summary>
    public SyntaxErrorReport? FirstReport { get; private set; }

    /// <inheritdoc />
    public void SyntaxError(IRecognizer recognizer, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
    {
        var report = CreateReport(recognizer as Parser, offendingSymbol, line, charPositionInLine, msg, e);

        if (collectOnly)
        {
            FirstReport ??= report;

            return;
        }

        if (IsAtStatementStart(report) && recognizer is DraritixSQL parser)
        {
            report = ReparseStatement(parser, report) ?? report;
        }

        Throw(report);
    }

    /// <inheritdoc />
    public void SyntaxError(IRecognizer recognizer, int offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
    {
        var text = GetText(recognizer);

        var offset = (recognizer as Lexer)?.InputStream.Index ?? 0;

        var report = new SyntaxErrorReport(
            SyntaxErrorKind.InvalidCharacter,
            text,
            offset,
            1,
            offset >= 0 && offset < text.Length ? text.Substring(offset, 1) : string.Empty,
            null,
            null,
            [],
            [],
            false,
            null);

        if (collectOnly)
        {
            FirstReport ??= report;

            return;
        }

        Throw(report);
    }

    private void Throw(SyntaxErrorReport report)
    {
        var actualOwner = owner ?? GlobalState.ForMethod(nameof(DraritixParserErrorListener));

        throw SyntaxErrorFormatter.CreateException(
            actualOwner,
            executionOptions ?? ExecutionOptions.GetDefaultExecutionOptions(actualOwner),
            report);
    }

    private string GetText(IRecognizer recognizer)
    {
        if (statement != null)
        {
            return statement;
        }

        var charStream = recognizer switch
                         {
                             Lexer lexer => lexer.InputStream as ICharStream,
                             Parser parser => parser.InputStream is ITokenStream tokenStream ? tokenStream.TokenSource.InputStream as ICharStream : null,
                             _ => null
                         };

        return charStream == null || charStream.Size == 0
                   ? string.Empty
                   : charStream.GetText(Interval.Of(0, charStream.Size - 1));
    }

    private SyntaxErrorReport CreateReport(Parser? parser, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
    {
        List<int> ruleIndexes = [];

        string? unitName       = null;
        var     unitIsFunction = false;

        for (var context = parser?.Context; context != null; context = context.Parent as ParserRuleContext)
        {
            ruleIndexes.Add(context.RuleIndex);

            if (unitName == null && context is DraritixSQL.PSqlProcedureSpecContext procedureSpec && procedureSpec.procedureName != null)
            {
                unitName = procedureSpec.procedureName.GetText();
            }
            else if (unitName == null && context is DraritixSQL.PSqlFunctionSpecContext functionSpec && functionSpec.functionName != null)
            {
                unitName       = functionSpec.functionName.GetText();
                unitIsFunction = true;
            }
        }

        IntervalSet? expected = null;

        try
        {
            expected = e?.GetExpectedTokens() ?? parser?.GetExpectedTokens();
        }
        catch (ArgumentException)
        {
            // The state of a failed prediction can lie outside the network; then nothing is known
            // of what was expected.
        }

        var expectedTokenTypes = SyntaxErrorExpectedItems.ToTokenTypes(expected);

        var isEnd = offendingSymbol == null || offendingSymbol.Type == TokenConstants.Eof;

        SyntaxErrorKind kind;
        string          offendingText = isEnd ? string.Empty : offendingSymbol!.Text ?? string.Empty;
        string?         startText     = null;

        if (e is NoViableAltException noViable)
        {
            kind      = SyntaxErrorKind.NoViable;
            startText = noViable.StartToken?.Type == TokenConstants.Eof ? null : noViable.StartToken?.Text;

            if (isEnd && (startText == null || noViable.StartToken == offendingSymbol))
            {
                kind = SyntaxErrorKind.PrematureEnd;
            }
        }
        else if (e == null && msg != null && msg.StartsWith("missing", StringComparison.Ordinal))
        {
            kind          = SyntaxErrorKind.Missing;
            offendingText = expectedTokenTypes.Count > 0 ? SyntaxErrorExpectedItems.GetLiteral(expectedTokenTypes[0]) : offendingText;
        }
        else if (e == null && msg != null && msg.StartsWith("extraneous", StringComparison.Ordinal))
        {
            kind = SyntaxErrorKind.Superfluous;
        }
        else
        {
            kind = isEnd ? SyntaxErrorKind.PrematureEnd : SyntaxErrorKind.Unexpected;
        }

        var text   = parser == null ? statement ?? string.Empty : GetText(parser);
        var offset = isEnd ? text.Length : offendingSymbol!.StartIndex;

        return new SyntaxErrorReport(
            kind,
            text,
            offset,
            isEnd ? 1 : Math.Max(1, offendingSymbol!.StopIndex - offendingSymbol.StartIndex + 1),
            offendingText,
            startText,
            GetPreviousText(parser, offendingSymbol),
            expectedTokenTypes,
            ruleIndexes,
            unitIsFunction,
            unitName);
    }

    /// <summary>
    /// Text of the token on the default channel before the offending token.
    /// </summary>
    private static string? GetPreviousText(Parser? parser, IToken? offendingSymbol)
    {
        if (parser?.InputStream is not ITokenStream tokenStream || offendingSymbol == null)
        {
            return null;
        }

        for (var index = offendingSymbol.TokenIndex - 1; index >= 0; index--)
        {
            var token = tokenStream.Get(index);

            if (token.Channel == TokenConstants.DefaultChannel)
            {
                return token.Text;
            }
        }

        return null;
    }

    /// <summary>
    /// Whether the error lies where any statement may start, so only the batch rules are being
    /// parsed.
    /// </summary>
    private static bool IsAtStatementStart(SyntaxErrorReport report)
    {
        foreach (var ruleIndex in report.RuleIndexes)
        {
            if (ruleIndex != DraritixSQL.RULE_sqlBatch && ruleIndex != DraritixSQL.RULE_sqlOrPSqlStatement)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Parses the failing statement again, once as an SQL statement and once as a PSQL statement,
    /// and gives the report of the attempt which got furthest, in positions of the whole text; null
    /// when neither got as far as the first parse.
    /// </summary>
    private SyntaxErrorReport? ReparseStatement(DraritixSQL parser, SyntaxErrorReport report)
    {
        var text = report.Statement;

        var start = parser.Context is DraritixSQL.SqlOrPSqlStatementContext { Start: { } statementStart } && statementStart.Type != TokenConstants.Eof
                        ? statementStart.StartIndex
                        : Math.Min(report.Offset, text.Length);

        if (start >= text.Length)
        {
            return null;
        }

        var statementText = text.Substring(start);

        SyntaxErrorReport? best = null;

        foreach (var parseAsPSql in new[] { false, true })
        {
            var attempt = ParseForReport(statementText, parseAsPSql);

            if (attempt != null && (best == null || attempt.Offset > best.Offset))
            {
                best = attempt;
            }
        }

        if (best == null || start + best.Offset < report.Offset)
        {
            return null;
        }

        return new SyntaxErrorReport(
            best.Kind,
            text,
            start + best.Offset,
            best.Length,
            best.OffendingText,
            best.StartText,
            best.PreviousText ?? report.PreviousText,
            best.ExpectedTokenTypes,
            best.RuleIndexes,
            best.UnitIsFunction,
            best.UnitName,
            best.ReplacementText);
    }

    /// <summary>
    /// First error of the text parsed as one SQL or PSQL statement; null without error.
    /// </summary>
    private static SyntaxErrorReport? ParseForReport(string statementText, bool parseAsPSql)
    {
        var listener = new DraritixParserErrorListener(statementText, true);

        var lexer = new DraritixSQLTokens(new AntlrInputStream(statementText))
                    {
                        MaximumNesting = 1000
                    };

        lexer.RemoveErrorListeners();
        lexer.AddErrorListener(listener);

        var reparser = new DraritixSQL(new CommonTokenStream(lexer));

        reparser.RemoveErrorListeners();
        reparser.AddErrorListener(listener);

        if (parseAsPSql)
        {
            reparser.pSqlStatement();
        }
        else
        {
            reparser.sqlStatement();
        }

        return listener.FirstReport;
    }
}
