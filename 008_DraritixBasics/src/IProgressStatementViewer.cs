namespace Draritix.Basics;

/// <summary>
/// Defines to show a SQL expression.
/// </summary>
public interface IProgressStatementViewer
{
    /// <summary>
    /// Shows a SQL expression in a beautified form.
    /// </summary>
    bool ShowStatement(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Guid sqlStatementId);
}
