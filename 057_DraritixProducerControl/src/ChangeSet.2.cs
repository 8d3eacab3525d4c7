using System.Collections.Generic;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Describes all modifications from Excel to the data source; CRUD operations per row.
    /// </summary>
    public class ChangeSet : Dictionary<string, ChangeSetBlock>
    {
        /// <summary>
        /// Initializer.
        /// </summary>
        public ChangeSet() { }

        /// <summary>
        /// Initializer.
        /// </summary>
        public ChangeSet(int capacity) : base(capacity) { }
    }
}
