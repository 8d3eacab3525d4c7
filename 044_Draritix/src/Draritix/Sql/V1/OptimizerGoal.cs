namespace Draritix.Sql.V1;

/// <summary>
/// The 'selection'  goal for the execution plan.
/// </summary>
public enum OptimizerGoal
{
    /// <summary>
    /// Optimize retrieval of all rows.
    /// </summary>
    AllRows = 0,

    /// <summary>
    /// Optimize for the first rows being returned.
    /// </summary>
    FirstRows = 1,
}
