namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Informs about an object selected.
    /// </summary>
    /// <param name="sender">Object that sent the event.</param>
    /// <param name="e">Arguments of the event.</param>
    public delegate void ObjectSelectedEventHandler(object sender, ObjectSelectedEventArgs e);
}
