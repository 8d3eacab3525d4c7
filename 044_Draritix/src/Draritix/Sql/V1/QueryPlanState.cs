using System.Threading;

namespace Draritix.Sql.V1;

/// <summary>
/// State of the planning of one statement, shared by all trees and expression transforms of that
/// statement: it hands out the numbers that must be unique within the statement, such as the
/// names of local variables of compiled expressions and the memo slots of subqueries that are
/// evaluated once per execution.
/// </summary>
public class QueryPlanState
{
    private int lastQueryId;

    private int lastMemoId;

    /// <summary>
    /// Next number for a local variable or temporary block of a compiled expression.
    /// </summary>
    internal int NextQueryId() => Interlocked.Increment(ref lastQueryId);

    /// <summary>
    /// Next memo slot of a non-correlated subquery; two subqueries of one statement never share a
    /// slot.
    /// </summary>
    internal int NextNonCorrelatedSubqueryMemoId() => Interlocked.Increment(ref lastMemoId);
}
