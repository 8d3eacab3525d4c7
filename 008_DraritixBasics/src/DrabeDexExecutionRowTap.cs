using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics
{
    /// <summary>
    /// Optional per-row hook on an execution. Lets consumers inspect or reject each row
    /// of an execution step.
    /// </summary>
    public interface DrabeDexExecutionRowTap
    {
        /// <summary>
        /// Runs once per step before any row of that step reaches OnRowOutAsync, so state prepared
        /// here can be relied on while the step's rows are checked.
        /// </summary>
        ValueTask OnStepStartingAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CancellationToken cancellationToken);

        /// <summary>
        /// The row is passed as object, so an implementation has to check its runtime type itself.
        /// The returned verdict decides whether the row is inspected or rejected.
        /// </summary>
        ValueTask<SqlExecutionRowTapVerdict> OnRowOutAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            object row,
            CancellationToken cancellationToken);
    }
}
