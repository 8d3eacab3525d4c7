/*
 * Carries the owner and execution options pair, settable so that a view model can be handed the
 * current context.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface IViewModelHelper
  {
    Draritix.Basics.GlobalState Owner { get; set; }
    Draritix.Basics.ExecutionOptions ExecutionOptions { get; set; }
  }
}
