using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Arguments that contain two selected items.
    /// </summary>
    public class ItemsSelectedEventArgs<T1, T2> : EventArgs
    {
        /// <summary>
        /// The first item.
        /// </summary>
        private T1 item1;

        /// <summary>
        /// THe second item.
        /// </summary>
        private T2 item2;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemsSelectedEventArgs(T1 item1, T2 item2)
        {
            // Both items are stored exactly as given, including null or default values. They
            // cannot be changed after construction because only getters are exposed.
            this.item1 = item1;
            this.item2 = item2;
        }

        /// <summary>
        /// Get the selected <tt>Item1</tt>.
        /// </summary>
        public T1 Item1
        {
            get { return item1; }
        }

        /// <summary>
        /// Get the selected <tt>Item2</tt>.
        /// </summary>
        public T2 Item2
        {
            get { return item2; }
        }
    }
}
