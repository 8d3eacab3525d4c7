/*
 * Exposes a settable pair of owner state and execution options for view models.
 */
using Draritix.Basics;

namespace Draritix.Producer;

public interface IViewModelHelper
{
    GlobalState        Owner {  get; set; }

    ExecutionOptions   ExecutionOptions { get; set; }
}
