namespace Draritix.Producer.Control
{
    /// <summary>
    /// Event argument voor het selecteren van een P-rij in de event controller.
    /// </summary>
    public class PendingChangeSelectedEventArgs : ItemSelectedEventArgs<iea_pending_changes_v>
    {
      /// <summary>
      /// Standard constructor.
      /// </summary>
      public PendingChangeSelectedEventArgs(iea_pending_changes_v item)
        : base(item)
      {
      }
    }
}
