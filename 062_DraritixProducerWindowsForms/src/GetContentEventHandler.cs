using System.Windows.Forms;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Gets called to extract the content of a tab.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The actual arguments to the event.</param>
    /// <returns>Control representing the content.</returns>
    public delegate Control GetContentEventHandler(object sender, GetContentEventArgs e);
}
