using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Misc;
using Draritix.Sql;

namespace Draritix.Data;

#nullable enable

/// <summary>
/// Grouping and naming of the grammar element types that ANTLR reports as expected in the hints of syntax errors.
/// </summary>
public static class SyntaxErrorExpectedItems
{
    /// <summary>
    /// At most this many entries are listed in one expected hint; with more, the hint is omitted: an incomplete list is worse than none.
    /// </summary>
    public const int MAXIMUM_ITEMS_IN_HINT = 5;

    /// <summary>
    /// At most this many data types are listed as examples.
    /// </summary>
    private const int MAXIMUM_TYPE_EXAMPLES = 3;

    /// <summary>
    /// The token types of data types that are used as examples, in order of preference.
    /// </summary>
    private static readonly int[] s_typeExampleTokens =
        {
            DraritixSQLTokens.NUMBER, DraritixSQLTokens.VARCHAR2, DraritixSQLTokens.DATE, DraritixSQLTokens.INT, DraritixSQLTokens.BOOLEAN
        };

    /// <summary>
    /// The token types of numeric literals.
    /// </summary>
    private static readonly int[] s_numberTokenTypes =
        {
            DraritixSQLTokens.INT_C, DraritixSQLTokens.DECIMAL_C, DraritixSQLTokens.E_NOTATION_C, DraritixSQLTokens.INT_OR_DECIMAL_C
        };

    /// <summary>
    /// The token types of identifiers.
    /// </summary>
    private static readonly int[] s_nameTokenTypes =
        {
            DraritixSQLTokens.IDENTIFIER, DraritixSQLTokens.ESCAPED_IDENTIFIER
        };

    /// <summary>
    /// The token types that ANTLR reports as expected, but that are never of use in a hint.
    /// </summary>
    private static readonly int[] s_trashTokenTypes =
        {
            DraritixSQLTokens.ERROR, DraritixSQLTokens.BIND_VARIABLE, DraritixSQLTokens.HINT_START, DraritixSQLTokens.HINT_END
        };

    /// <summary>
    /// Literal overrides for token types whose default vocabulary literal must not be displayed.
    /// </summary>
    private static readonly Dictionary<int, string> s_displayLiterals =
        new()
        {
            [DraritixSQLTokens.NEQ] = "<>",
            [DraritixSQLTokens.CONCAT_OP] = "||"
        };

    /// <summary>
    /// The token types that can start a name.
    /// </summary>
    private static readonly Lazy<HashSet<int>> s_nameStartTokens = new(() => CreateCompleteTokenTypeSet(471));

    /// <summary>
    /// The token types recognized when a data type is expected.
    /// </summary>
    private static readonly Lazy<HashSet<int>> s_dataTypeStartTokens = new(() => CreateCompleteTokenTypeSet(88));

    /// <summary>
    /// The token types that are listed together with a data type.
    /// </summary>
    private static readonly Lazy<HashSet<int>> s_dataTypeNameTokens = new(() => CreateCompleteTokenTypeSet(534));

    /// <summary>
    /// The token types recognized when a (sub)expression is expected.
    /// </summary>
    private static readonly Lazy<HashSet<int>> s_expressionStartTokens = new(() => CreateCompleteTokenTypeSet(263));

    /// <summary>
    /// The token types that can start a statement in the data processing language.
    /// </summary>
    private static readonly Lazy<HashSet<int>> s_statementStartTokens = new(() => CreateCompleteTokenTypeSet(1));

    /// <summary>
    /// An example table name for hints about missing names.
    /// </summary>
    private static readonly string[] s_nameTokenExamples =
        {
            "Invoices"
        };

    /// <summary>
    /// An example text literal for hints about missing texts.
    /// </summary>
    private static readonly string[] s_textTokenExamples =
        {
            "'abc'"
        };

    /// <summary>
    /// An example numeric literal for missing hints about values.
    /// </summary>
    private static readonly string[] s_numberTokenExamples =
        {
            "42"
        };

    /// <summary>
    /// A realistic English arithmetic snippet for an expression that is missing entirely.
    /// </summary>
    private static readonly string[] s_expressionExamples =
        {
            "amount * 2"
        };

    /// <summary>
    /// Creates the set of positive token types that can start a grammar rule.
    /// </summary>
    private static HashSet<int> CreateCompleteTokenTypeSet(int contextRuleIndex)
    {
        // The rule indexes passed in are tied to the generated parser; a regenerated grammar can
        // shift them, so each set has to be checked again after regeneration.
        var atn = DraritixSQL._ATN;

        // NextTokens on a rule start state gives the tokens that can begin the rule; epsilon and
        // end of rule show up as non-positive types, which is why they are dropped below.
        var tokens = atn.
                NextTokens(atn.ruleToStartState[contextRuleIndex]);

        var set = new HashSet<int>();

        foreach (var interval in tokens.GetIntervals())
        {
            for (var tokenType = interval.a; tokenType <= interval.b; tokenType++)
            {
                // Non-positive types such as end of file or epsilon never begin a name, type or
                // statement, and would spoil the subset test in Classify.
                if(tokenType>0)
                    set.Add(tokenType);
            }
        }

        return set;
    }

    /// <summary>
    /// True when a statement can start with this token type.
    /// </summary>
    public static bool CanStartStatement(int tokenType)
    {
        // The set is built on first use and then shared, so the first call pays for the walk over
        // the network.
        return s_statementStartTokens.Value.
            Contains(tokenType);
    }

    /// <summary>
    /// The individual token types of a set in increasing order; end of file is included, other non-positive token types are left out.
    /// </summary>
    public static IReadOnlyList<int> ToTokenTypes(IntervalSet? set)
    {
        List<int> types = [];

        if ((set is not null))
        {
            foreach (var interval in set.GetIntervals())
            {
                for (var tokenType = interval.a; tokenType <= interval.b; tokenType++)
                {
                    // End of file (-1) is kept because Classify turns it into the end of statement
                    // item; epsilon and other non-positive markers are dropped.
                    if(tokenType==-1 || tokenType>0)
                        types.Add(tokenType);
                }
            }
        }

        return types;
    }

    /// <summary>
    /// The literal value a token type represents, e.g. the quotes of a text literal removed; '&lt;EOF&gt;' for end of file and the symbolic name when no literal is available.
    /// </summary>
    public static string GetLiteral(int tokenType)
    {
        if (tokenType == -1)
            return "<EOF>";

        if (s_displayLiterals.TryGetValue(tokenType, out var literal))
            return literal;

        var defaultLiteral = DraritixSQL.DefaultVocabulary.GetLiteralName(tokenType);

        // The length test keeps a lone quote from giving a negative substring length; an escaped
        // quote inside, as in '\'', comes out as a bare '.
        if (!string.IsNullOrEmpty(defaultLiteral) && defaultLiteral.Length >= 2 && defaultLiteral[0] == '\'' && defaultLiteral[defaultLiteral.Length - 1] == '\'')
        {
            //The default vocabulary keeps the single quotes in its literal names.

            return defaultLiteral.Substring(1, defaultLiteral.Length - 2).Replace("\\'", "'");
        }

        // Falls back to the number itself when the vocabulary has neither a literal nor a symbolic
        // name, so the result is never null.
        return DraritixSQL.DefaultVocabulary.GetSymbolicName(tokenType) ?? tokenType.ToString();
    }

    /// <summary>
    /// True when the token type represents punctuation or an operator instead of a keyword.
    /// </summary>
    public static bool IsPunctuation(int tokenType)
    {
        var literal = GetLiteral(tokenType);

        // An empty literal counts as a keyword, not punctuation, so such a token lands in the
        // keyword list.
        return literal.Length > 0
               && !char.IsLetter(literal[0]);
    }

    /// <summary>
    /// Cleans up the expected token types of a parse error and groups them into the items listed in a hint.
    /// </summary>
    public static IReadOnlyList<SyntaxErrorExpectedItem> Classify(IReadOnlyList<int> tokenTypes)
    {
        // Duplicates in the input collapse here, so each token type gives at most one item.
        var remaining = new HashSet<int>(tokenTypes);

        // This copy is never trimmed, so the data type test below still sees token types already
        // taken out by the expression grouping.
        var definedLiterals = new HashSet<int>(tokenTypes);

        foreach (var trash in s_trashTokenTypes)
        {
            remaining.Remove(trash);
        }

        List<SyntaxErrorExpectedItem> designated = [];

        //End of statement is listed as an item of its own.
        var endOfStatement =
            remaining.Remove(-1);

        //When names, texts and numbers are all acceptable, an expression is listed instead of each of them.
        if (remaining.Overlaps(s_nameTokenTypes)
            && remaining.Contains(DraritixSQLTokens.STRING_C)
            && remaining.Overlaps(s_numberTokenTypes)
            && remaining.Contains(DraritixSQLTokens.PARENTHESIS_OPEN))
        {
            // Everything that can start an expression is folded into the one expression item, so
            // e.g. names, literals and operators that open an expression are not listed again.
            remaining.ExceptWith(s_expressionStartTokens.Value);
            remaining.ExceptWith(s_nameStartTokens.Value);
            remaining.ExceptWith(s_nameTokenTypes);
            remaining.ExceptWith(s_numberTokenTypes);
            // Text is removed on its own because it is not among the name or number sets removed
            // just above.
            remaining.Remove(DraritixSQLTokens.STRING_C);

            designated.Add(
                new(
                    SyntaxErrorExpectedGroup.Expression,
                    null,
                    s_expressionExamples));
        }

        //When a data type is expected, the token types that come along with it are not listed separately.
        if (s_dataTypeStartTokens.Value.IsSubsetOf(definedLiterals))
        {
            // The examples follow the preference order of s_typeExampleTokens, keep only types
            // really expected, and stop at three, e.g. if just the first, third and fourth are
            // expected those three are shown.
            var typeExamples = s_typeExampleTokens
                .Where(definedLiterals.Contains)
                .Take(MAXIMUM_TYPE_EXAMPLES)
                .Select(GetLiteral)
                .ToList();

            remaining.ExceptWith(s_dataTypeStartTokens.Value);
            remaining.ExceptWith(s_dataTypeNameTokens.Value);

            designated.Add(
                new(
                    SyntaxErrorExpectedGroup.DataType,
                    null,
                    typeExamples));
        }

        // After the expression grouping no name token is left, so a name item and an expression
        // item never appear together.
        if (remaining.Overlaps(s_nameTokenTypes))
        {
            remaining.ExceptWith(s_nameTokenTypes);
            remaining.ExceptWith(s_nameStartTokens.Value);

            designated.Add(
                new SyntaxErrorExpectedItem(
                    SyntaxErrorExpectedGroup.Name,
                    null,
                    s_nameTokenExamples));
        }

        if (remaining.Remove(DraritixSQLTokens.STRING_C))
        {
            designated.Add(
                new SyntaxErrorExpectedItem(
                    SyntaxErrorExpectedGroup.Text,
                    null,
                    s_textTokenExamples));
        }

        if (remaining.Overlaps(s_numberTokenTypes))
        {
            remaining.ExceptWith(s_numberTokenTypes);

            designated.Add(
                new SyntaxErrorExpectedItem(
                    SyntaxErrorExpectedGroup.Number,
                    null,
                    s_numberTokenExamples));
        }

        // The order of the final list is end of statement, punctuation by token type, the grouped
        // items by group, then keywords alphabetically.
        List<SyntaxErrorExpectedItem> items = [];

        if (endOfStatement)
            items.Add(new(SyntaxErrorExpectedGroup.End, null, Array.Empty<string>()));

        items.AddRange(
            remaining
                .Where(IsPunctuation)
                .OrderBy(c => c)
                .Select(c => new SyntaxErrorExpectedItem(
                    SyntaxErrorExpectedGroup.Punctuation,
                    GetLiteral(c),
                    Array.Empty<string>())));

        //The groups come after the punctuation, in the order of their group.
        items.AddRange(designated.OrderBy(c => c.Group));

        // Ordinal ordering keeps the keyword list the same whatever the current culture.
        items.AddRange(
            remaining
                .Where(c => !IsPunctuation(c))
                .Select(GetLiteral)
                .OrderBy(c => c, StringComparer.Ordinal)
                .Select(c => new SyntaxErrorExpectedItem(
                    SyntaxErrorExpectedGroup.Keyword,
                    c,
                    Array.Empty<string>())));

        return items;
    }
}
