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

namespace Draritix.Business.Windows.Forms
{
    using Draritix.Producer.Windows.Forms;

    /// <summary>
    ///     Image sets of the explorers' trees that the Producer's screens' helper gives.
    /// </summary>
    internal static class ExplorerImageSets
    {
        extension(WindowsUIHelper)
        {
            /// <summary>
            /// The chart image of the dashboard's node: its image is in no file, so it is a blank placeholder.
            /// </summary>
            public static ImageSet ChartImageSet => new ImageSet("chart_32", () => new System.Drawing.Bitmap(32, 32));
        }
    }
}
