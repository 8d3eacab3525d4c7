/*
 * Contract for a trace pane, whose only member binds it to a query-tool document.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface DrabeDexTraceHelper
  {
    void Initialize(QueryToolDocumentViewModel document);
  }
}
