namespace Draritix.Producer.Control
{
    /// <summary>
    /// Wijzigingsset voor een enkele rij, van waaruit de interne ID (sleutel) kan worden gehaald.
    /// </summary>
    public class ChangeSetRow : System.Collections.Generic.Dictionary<long, iea_changed_fields_v>
    {
        /// <summary>
        /// Wijziging.
        /// </summary>
        public iea_pending_changes_v PendingChange { get; private set; }

        /// <summary>
        /// Maakt een nieuw exemplaar.
        /// </summary>
        /// <param name="pendingChange">Wijziging waartoe dit hoort.</param>
        public ChangeSetRow(iea_pending_changes_v pendingChange)
        {
            // The pending change is fixed at construction; changed fields are keyed by long, and
            // adding the same key twice with Add throws.
            PendingChange = pendingChange;
        }
    }
}
