namespace Draritix.Data;

using Basics;
using static System.String;

/// <summary>
/// A list with SQL execution steps.
/// </summary>
public class SqlExecutionSteps : List<SqlExecutionStep>
{
    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    public SqlExecutionSteps()
    {
    }

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    public SqlExecutionSteps(
        IEnumerable<SqlExecutionStep> steps
        )
    {
        // A null sequence throws here.
        AddRange(steps);
    }

    /// <summary>
    /// Adds a specified SQL execution step.
    /// </summary>
    public new void Add(
        SqlExecutionStep step
        )
    {
        base.Add(step);
    }

    /// <summary>
    /// Clone the current SQL execution steps.
    /// </summary>
    public SqlExecutionSteps Clone(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        // Each step is cloned for the new owner and options, so the result shares no step
        // instances with this list.
        return new SqlExecutionSteps(
            this.Select(c => c.Clone(owner, executionOptions)));
    }

    /// <summary>
    /// Gets all SQL execution steps in the current tree.
    /// </summary>
    public IEnumerable<SqlExecutionStep> GetSqlExecutionStepsInTree(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        // Flattens the tree by following each step's Children; the owner and executionOptions
        // arguments are not used here. Traversal is deferred, so steps added later still appear.
        return this.Traverse(c => c.Children);
    }
}
