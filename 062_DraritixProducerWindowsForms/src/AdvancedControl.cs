using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The user control that the Producer's documents, lists, details and editors derive from (written from its
    /// callers): the state and the shared execution options that the control's own work (its events, its loading)
    /// runs under, made when the control is created.
    /// </summary>
    public class AdvancedControl : UserControl
    {
        protected readonly GlobalState ownerClass;

        protected readonly ExecutionOptions executionOptionsClass;

        /// <summary>
        /// The control's state under the name that its subclasses' work uses.
        /// </summary>
        protected GlobalState owner => ownerClass;

        /// <summary>
        /// The control's execution options under the name that its subclasses' work uses.
        /// </summary>
        protected ExecutionOptions executionOptions => executionOptionsClass;

        /// <summary>Runs the add action now, and the remove action when the control is disposed.</summary>
        public void RegisterEventHandler(System.Action add, System.Action remove = null)
        {
            add?.Invoke();
            if (remove != null)
            {
                Disposed += (sender, e) => remove();
            }
        }

        public AdvancedControl()
        {
            ownerClass            = GlobalState.ForAuto(GetType().Name, nameof(ownerClass));
            executionOptionsClass = ProducerExecutionOptions.GetExecutionOptions(ownerClass, null);
        }
    }
}
