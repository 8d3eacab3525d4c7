using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The sortings of a query, the first sorting first.
/// </summary>
public class SortExpressions : List<SortExpression>
{
    /// <summary>
    /// Create an empty list for the given number of sortings.
    /// </summary>
    public SortExpressions(int capacity)
        : base(capacity)
    {
    }

    /// <summary>
    /// A copy of the list with copies of the sortings.
    /// </summary>
    public SortExpressions Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        var result = new SortExpressions(Count);

        foreach (SortExpression sortExpression in this)
        {
            result.Add(sortExpression.Clone(owner, executionOptions));
        }

        return result;
    }
}
