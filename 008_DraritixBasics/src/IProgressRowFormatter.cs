namespace Draritix.Basics;

/// <summary>
/// Defines formatting of progress rows.
/// </summary>
public interface IProgressRowFormatter
{
    /// <summary>
    ///     Formats a row, e.g. with optional colour codes.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="sqlExecutionStep">Async execution Step.</param>
    /// <param name="row">Row to print.</param>
    /// <returns>Formatted row.</returns>
    string[] Format(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        object row);
    
    /// <summary>
    ///     Returns the list of output columns names.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="sqlExecutionStep">Async execution Step.</param>
    /// <returns>List of output column names.</returns>
    string[] GetColumnNames(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep);
}
