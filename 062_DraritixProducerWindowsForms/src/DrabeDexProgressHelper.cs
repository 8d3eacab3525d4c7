/*
 * Contract a query document uses to report progress for each statement. Initialize binds it to the
 * document. A start notice carries the root execution step, the SQL text and the start time, and
 * an end notice carries success and a message.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface DrabeDexProgressHelper
  {
    void Initialize(QueryToolDocumentViewModel document);

    /// <summary>
    /// startedUtc is a DateTime, so its Kind is not enforced. Callers have to pass a UTC value to
    /// match the parameter name.
    /// </summary>
    void NotifyStatementStarted(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep rootSqlExecutionStep, string statement, System.DateTime startedUtc);

    void NotifyStatementEnded(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool successful, string message);

    /// <summary>
    /// Supplies the row tap for the statement that is about to run, so it is called before that
    /// statement executes.
    /// </summary>
    Draritix.Basics.DrabeDexExecutionRowTap GetRowTapForNextStatement(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);
  }
}
