namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    ///     Helpers for Draritix explorers.
    /// </summary>
    public partial class ExplorerForm
    {
        /// <summary>Runs the add action now, and the remove action when the form is disposed.</summary>
        private void RegisterEventHandler(System.Action add, System.Action remove = null)
        {
            add?.Invoke();
            if (remove != null)
            {
                Disposed += (sender, e) => remove();
            }
        }

        /// <summary>Runs the action on the form's UI thread, at once when the caller is on it.</summary>
        private void InvokeIfRequired(System.Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
