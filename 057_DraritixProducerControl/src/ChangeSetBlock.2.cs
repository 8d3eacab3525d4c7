using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Describes all modifications from Excel to the data source; CRUD operations per block.
    /// </summary>
    public class ChangeSetBlock : Dictionary<string, ChangeSetRow>
    {
        /// <summary>
        /// The block object from the metadata modifications were collecteds.
        /// </summary>
        iea_blocks_v block;

        /// <summary>
        /// Initializer.
        /// </summary>
        public ChangeSetBlock(iea_blocks_v block)
        {
            // The block is fixed at construction; the setter is private.
            this.Block = block;
        }

        /// <summary>
        /// The block object from the metadata modifications were collecteds.
        /// </summary>
        public iea_blocks_v Block
        {
            get
            {
                return block;
            }

            private set
            {
                block = value;
            }
        }
    }
}
