using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// A term of the conjunctions of a join predicate.
///
/// For every transparent term, the compiled expression is available to the
/// caller. When the term is an equality between two transparent expressions, both
/// sides are available for joining by a hash index.
/// </summary>
internal sealed class JoinPredicateTerm
{
    internal JoinPredicateTerm(
        string               text
    ,   JoinPredicateOperand whole
    ,   bool?                isBoolean
    ,   JoinPredicateOperand equalityLeft
    ,   JoinPredicateOperand equalityRight
    ,   DraritixSQL.ExpressionContext context
    )
    {
        Text          = text;
        Whole         = whole;
        // A null isBoolean is stored as false, so a term without a Whole is never boolean.
        IsBoolean     = isBoolean ?? false;
        // Both sides are null unless the term is an equality of two transparent sides; a caller
        // should check both.
        EqualityLeft  = equalityLeft;
        EqualityRight = equalityRight;
        // The context is null for a term which is not transparent, since that path passes no
        // context.
        Context       = context;
    }

    /// <summary>
    /// The original text of the term, with its original case.
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// The term as a whole, or null when it is not transparent. A term which is not
    /// transparent can still be part of a predicate which is: the transparent terms
    /// are recognized and the rest is filtered.
    /// </summary>
    public JoinPredicateOperand Whole { get; }

    /// <summary>
    /// True when the whole of the term can be evaluated against actual rows.
    /// </summary>
    public bool IsTransparent => Whole != null;

    /// <summary>
    /// True when the term is a boolean expression: only a boolean term can decide
    /// whether a row qualifies.
    /// </summary>
    public bool IsBoolean { get; }

    /// <summary>
    /// The left side of the term when the term is an equality. Null otherwise.
    /// </summary>
    public JoinPredicateOperand EqualityLeft { get; }

    /// <summary>
    /// The right side of the term when the term is an equality. Null otherwise.
    /// </summary>
    public JoinPredicateOperand EqualityRight { get; }

    /// <summary>
    /// The parse tree. Internal: only used to re-enter the fallback the joiners must
    /// use when their own evaluation is not possible, so that that path stays exact.
    /// </summary>
    internal DraritixSQL.ExpressionContext Context { get; }
}
