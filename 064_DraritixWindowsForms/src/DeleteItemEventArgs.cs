/*
 * Carries the DesignListItem that a delete request concerns; it is set once in the constructor and
 * exposed read-only.
 */
using System;

namespace Draritix.Windows.Forms
{
    public class DeleteItemEventArgs : EventArgs
    {
        private DesignListItem item;
        public DeleteItemEventArgs(DesignListItem item)
        {
            this.item = item;
        }

        public DesignListItem Item
        {
            get
            {
                return item;
            }
        }
    }
}
