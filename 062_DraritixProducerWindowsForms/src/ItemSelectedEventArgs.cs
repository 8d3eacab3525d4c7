using System;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// On item selection, the list with the selected items is given to anyone
    /// interested.
    /// </summary>
    public class ItemSelectedEventArgs<C, E> : EventArgs where E : EntityBase where C : EntityCollectionBase<E>
    {
        /// <summary>
        /// Stores the list.
        /// </summary>
        private C list;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemSelectedEventArgs(C list)
        {
            // Item returns the same collection that was passed in. It may be null, and the
            // constructor makes no copy.
            this.list = list;
        }

        /// <summary>
        /// Get the selected <tt>Item</tt>.
        /// </summary>
        public C Item { get { return list; } }
    }
}
