using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Describes all modifications from Excel to the data source; CRUD operations per row.
    /// </summary>
    public class ChangeSetRow : Dictionary<long, iea_changed_fields_v>
    {
        /// <summary>
        /// The pending change object from the metadata modifications were collected.
        /// </summary>
        iea_pending_changes_v pendingChange;

        /// <summary>
        /// Initializer.
        /// </summary>
        public ChangeSetRow(iea_pending_changes_v pendingChange)
        {
            // The pending change is fixed at construction; the setter is private.
            this.PendingChange = pendingChange;
        }

        /// <summary>
        /// The pending change object from the metadata modifications were collected.
        /// </summary>
        public iea_pending_changes_v PendingChange
        {
            get
            {
                return pendingChange;
            }

            private set
            {
                pendingChange = value;
            }
        }
    }
}
