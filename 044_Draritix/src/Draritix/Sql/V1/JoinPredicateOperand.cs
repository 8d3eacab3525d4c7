using System;
using System.Linq.Expressions;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// A transparent operand of a term of a join predicate.
///
/// The lambda is compiled on first use since not every predicate is evaluated
/// against actual rows.
/// </summary>
internal sealed class JoinPredicateOperand
{
    /// <summary>
    /// Lazy keeps Compile from running until Projection is first read, and afterwards the same
    /// delegate is reused.
    /// </summary>
    private readonly Lazy<Projection> projection;

    internal JoinPredicateOperand(
        Expression<Projection> lambda
    ,   Type                 expressionType
    ,   bool                 isConstant
    ,   DatabaseColumn[]     fieldsUsed
    ,   int                  fieldIdentifierCount
    )
    {
        // The lambda is captured by the closure; compilation is deferred, so an expression that
        // will not compile fails only on first use.
        projection = new Lazy<Projection>(
            () =>
                lambda.Compile()
            );

        ExpressionType = expressionType;
        IsConstant     = isConstant;
        FieldsUsed     = fieldsUsed;

        // This may exceed the length of FieldsUsed when some identifiers did not resolve to a
        // column.
        FieldIdentifierCount = fieldIdentifierCount;
    }

    /// <summary>
    /// The compiled expression.
    /// </summary>
    public Projection Projection => projection.Value;

    /// <summary>
    /// The declared type of the expression.
    /// </summary>
    public Type ExpressionType { get; }

    /// <summary>
    /// True when the expression references no columns at all.
    /// </summary>
    public bool IsConstant { get; }

    /// <summary>
    /// The columns referenced by the expression.
    /// </summary>
    public DatabaseColumn[] FieldsUsed { get; }

    /// <summary>
    /// The number of field identifiers as they appear in the parsed expression,
    /// independent of how they were resolved. An identifier which does not resolve
    /// can only become correlated: this is how it is recognized that the enclosing
    /// row is needed.
    /// </summary>
    public int FieldIdentifierCount { get; }
}
