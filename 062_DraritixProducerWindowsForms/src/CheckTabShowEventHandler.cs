namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Called to enable or disable parts of the user interface during user activity.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The actual arguments to the event.</param>
    /// <returns>True if function enabled; False otherwise.</returns>
    public delegate bool CheckTabShowEventHandler(object sender, CheckTabShowEventArgs e);
}
