namespace Draritix.Data;

using Draritix.Sql;

using System.Collections.Generic;
using System.Globalization;

#nullable enable

/// <summary>
/// Kind of a syntax error.
/// </summary>
public enum SyntaxErrorKind
{
    /// <summary>
    /// A token which does not fit where it stands.
    /// </summary>
    Unexpected,

    /// <summary>
    /// No alternative of the grammar fits the tokens from a start token on.
    /// </summary>
    NoViable,

    /// <summary>
    /// A token is missing.
    /// </summary>
    Missing,

    /// <summary>
    /// A token is too many.
    /// </summary>
    Superfluous,

    /// <summary>
    /// A character which starts no token.
    /// </summary>
    InvalidCharacter,

    /// <summary>
    /// The text ends before the statement does.
    /// </summary>
    PrematureEnd
}

/// <summary>
/// Part of a statement a syntax error is reported in, such as the where clause.
/// </summary>
/// <param name="Number">Number of the part, part of the message code.</param>
/// <param name="Name">Code of the part.</param>
/// <param name="ResourceKey">Key of the translated sentence naming the part.</param>
public sealed record SyntaxErrorContext(int Number, string Name, string ResourceKey);

/// <summary>
/// Parts of statements a syntax error is reported in, found from the rules being parsed.
/// </summary>
public static class SyntaxErrorContexts
{
    /// <summary>
    /// Format of the address documenting a message code.
    /// </summary>
    public const string DocumentationUrlFormat = "https://forums.draritix.example/tag/{0}";

    private static readonly Dictionary<int, SyntaxErrorContext> contextsByRule = CreateContexts();

    private static Dictionary<int, SyntaxErrorContext> CreateContexts()
    {
        Dictionary<int, SyntaxErrorContext> result = new();

        void Add(int number, string name, params int[] ruleIndexes)
        {
            var context = new SyntaxErrorContext(number, name, "fenladex_sql_syn_ctx_" + name.Replace('-', '_'));

            foreach (var ruleIndex in ruleIndexes)
            {
                result[ruleIndex] = context;
            }
        }

        Add(1, "select-list", DraritixSQL.RULE_selectList);
        Add(2, "from", DraritixSQL.RULE_dataSource);
        Add(3, "join", DraritixSQL.RULE_joinStatement, DraritixSQL.RULE_joinConditions);
        Add(4, "where", DraritixSQL.RULE_whereClause);
        Add(5, "group-by", DraritixSQL.RULE_groupBy);
        Add(6, "having", DraritixSQL.RULE_havingClause);
        Add(7, "order-by", DraritixSQL.RULE_orderBy);
        Add(8, "select", DraritixSQL.RULE_selectStatement);
        Add(9, "insert", DraritixSQL.RULE_insertStatement);
        Add(10, "update", DraritixSQL.RULE_updateStatement);
        Add(11, "delete", DraritixSQL.RULE_deleteStatement);
        Add(12, "ddl", DraritixSQL.RULE_ddlStatement);
        Add(13, "synchronize", DraritixSQL.RULE_synchronizeStatement);
        Add(14, "data-type", DraritixSQL.RULE_sqlDataType, DraritixSQL.RULE_pSqlDataType);
        Add(15, "psql-declare", DraritixSQL.RULE_pSqlDeclareSection);
        Add(16, "psql-block", DraritixSQL.RULE_pSqlBlockNoBatchSeparator, DraritixSQL.RULE_pSqlBlockOptionalDeclare);
        Add(17, "psql-procedure", DraritixSQL.RULE_pSqlProcedureSpec);
        Add(18, "psql-function", DraritixSQL.RULE_pSqlFunctionSpec);
        Add(19, "psql-statement", DraritixSQL.RULE_pSqlStatement);
        Add(20, "execution-hints", DraritixSQL.RULE_executionHints);

        return result;
    }

    /// <summary>
    /// Part of the statement of the innermost rule which names one; null when no rule does.
    /// </summary>
    /// <param name="ruleIndexes">Indexes of the rules being parsed, innermost first.</param>
    public static SyntaxErrorContext? FindNearest(IReadOnlyList<int> ruleIndexes)
    {
        foreach (var ruleIndex in ruleIndexes)
        {
            if (contextsByRule.TryGetValue(ruleIndex, out var context))
            {
                return context;
            }
        }

        return null;
    }

    /// <summary>
    /// Message code of a syntax error of the kind in the part, for example 'itgensyn104' for a
    /// missing token in a where clause.
    /// </summary>
    public static string GetMessageCode(SyntaxErrorKind kind, SyntaxErrorContext? context)
    {
        return "itgensyn" + ((int)kind * 100 + (context?.Number ?? 0)).ToString("000", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Address documenting the message code.
    /// </summary>
    public static string GetDocumentationUrl(string messageCode)
    {
        return string.Format(CultureInfo.InvariantCulture, DocumentationUrlFormat, messageCode);
    }
}

/// <summary>
/// Group of an item that would have fitted at a syntax error. The groups other than keyword,
/// punctuation and end are listed in this order.
/// </summary>
public enum SyntaxErrorExpectedGroup
{
    End,
    Punctuation,
    Expression,
    DataType,
    Name,
    Text,
    Number,
    Keyword
}

/// <summary>
/// Item that would have fitted at a syntax error: a keyword, a punctuation mark, the end of the
/// statement, or a group of tokens such as a name, with examples.
/// </summary>
/// <param name="Group">Group.</param>
/// <param name="Literal">Literal of a keyword or punctuation mark; null for the other groups.</param>
/// <param name="Examples">Examples of a group.</param>
public sealed record SyntaxErrorExpectedItem(SyntaxErrorExpectedGroup Group, string? Literal, IReadOnlyList<string> Examples)
{
    /// <summary>
    /// Code of the item in the exception data: the literal of a keyword or punctuation mark, else
    /// the name of the group.
    /// </summary>
    public string Code
        => Group is SyntaxErrorExpectedGroup.Keyword or SyntaxErrorExpectedGroup.Punctuation
               ? Literal ?? string.Empty
               : Group switch
                 {
                     SyntaxErrorExpectedGroup.End => "end",
                     SyntaxErrorExpectedGroup.Expression => "expression",
                     SyntaxErrorExpectedGroup.DataType => "data-type",
                     SyntaxErrorExpectedGroup.Name => "name",
                     SyntaxErrorExpectedGroup.Text => "text",
                     _ => "number"
                 };
}
