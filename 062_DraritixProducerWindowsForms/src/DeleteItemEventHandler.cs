namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Perform multiple deletes.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The actual arguments to the event.</param>
    /// <returns>True to delete items; False for warning and prevent deletion to continue.</returns>
    public delegate bool DeleteItemEventHandler(object sender, DeleteItemEventArgs e);
}
