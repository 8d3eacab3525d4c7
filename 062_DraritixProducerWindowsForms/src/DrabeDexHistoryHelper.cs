/*
 * Contract for a history pane: Initialize sets it up and RefreshContent reloads its entries, both
 * with the owner and options pair.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface DrabeDexHistoryHelper
  {
    void Initialize(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);
  }
}
