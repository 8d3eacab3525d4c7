using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics;

/// <summary>
/// A tap which marks the measurement of the steps it wraps as exclusive,
/// passing every event on to the wrapped tap, if any.
/// </summary>
public sealed class SqlExecutionExclusiveMeasurementRowTap:
    DrabeDexExecutionRowTap
{
    /// <summary>
    /// The wrapped tap.
    /// </summary>
    private readonly DrabeDexExecutionRowTap watcher;

    /// <summary>
    /// Tap around exclusive measurement tap.
    /// </summary>
    /// <param name="watcher">
    /// The rows are taped here, when this is set.
    /// </param>
    public SqlExecutionExclusiveMeasurementRowTap(
        DrabeDexExecutionRowTap watcher
        )
    {
        // A null watcher is allowed. The wrapper then only marks exclusive measurement and passes
        // every event on to nothing.
        this.watcher = watcher;
    }

    /// <summary>
    /// The watcher.
    /// </summary>
    /// <value>The value.</value>
    public DrabeDexExecutionRowTap Watcher
    {
        // AsksExactFigures reads this: a wrapper whose watcher is null does not count as asking
        // for exact figures.
        get => watcher;
    }

    /// <summary>
    /// True if the tap is an exclusive measurement wrapper.
    /// </summary>
    /// <param name="rowTap">
    /// The tap.
    /// </param>
    /// <returns>
    /// True if the tap is an exclusive measurement wrapper.
    /// </returns>
    public static bool MeasuresExclusive(DrabeDexExecutionRowTap rowTap) =>
        rowTap is SqlExecutionExclusiveMeasurementRowTap;

    /// <summary>
    /// True if a tap is present which asks for exact figures: any tap except
    /// an exclusive measurement wrapper around no tap.
    /// </summary>
    /// <param name="rowTap">
    /// The tap, maybe null.
    /// </param>
    /// <returns>
    /// True if exact figures are asked for.
    /// </returns>
    public static bool AsksExactFigures(DrabeDexExecutionRowTap rowTap) =>
        rowTap != null && !(rowTap is SqlExecutionExclusiveMeasurementRowTap inner && inner.Watcher == null);

    /// <summary>
    /// Passed to the wrapped tap.
    /// </summary>
    /// <param name="owner">
    /// The global state.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// The step.
    /// </param>
    /// <param name="cancellationToken">
    /// The cancellation token.
    /// </param>
    /// <returns>
    /// The wrapped tap's work, or a completed value task for none.
    /// </returns>
    public ValueTask OnStepStartingAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        CancellationToken cancellationToken
        )
    {
        // With no watcher the step start completes synchronously with nothing to await.
        return Watcher?.OnStepStartingAsync(
            owner,
            executionOptions,
            sqlExecutionStep,
            cancellationToken
        ) ?? ValueTask.CompletedTask;
    }

    /// <summary>
    /// Passed to the wrapped tap.
    /// </summary>
    /// <param name="owner">
    /// The global state.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="sqlExecutionStep">
    /// The step.
    /// </param>
    /// <param name="row">
    /// The row.
    /// </param>
    /// <param name="cancellationToken">
    /// The cancellation token.
    /// </param>
    /// <returns>
    /// The wrapped tap's verdict, or passing.
    /// </returns>
    public ValueTask<SqlExecutionRowTapVerdict> OnRowOutAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        object row,
        CancellationToken cancellationToken
        )
    {
        // With no watcher every row gets Pass, so a bare wrapper never filters or stops rows.
        return Watcher?.OnRowOutAsync(
                   owner,
                   executionOptions,
                   sqlExecutionStep,
                   row,
                   cancellationToken
               )
               ?? new ValueTask<SqlExecutionRowTapVerdict>(SqlExecutionRowTapVerdict.Pass);
    }
}
