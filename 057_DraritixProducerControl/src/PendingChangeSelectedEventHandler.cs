namespace Draritix.Producer.Control
{
    /// <summary>
    /// Handles the selection of a pending change in the list of pending changes (PendingChangeList), as the form of
    /// pending changes subscribes to it.
    /// </summary>
    public delegate void PendingChangeSelectedEventHandler(object sender, PendingChangeSelectedEventArgs e);
}
