/*
 * Contract for running SQL from a query document: either the single statement under the cursor or
 * the full set of statements, after Initialize has bound it to a document.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface DrabeDexResultsHelper
  {
    void Initialize(QueryToolDocumentViewModel document);

    void ExecuteStatementUnderCursor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void ExecuteStatements(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);
  }
}
