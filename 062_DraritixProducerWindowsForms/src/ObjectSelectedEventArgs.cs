/*
 * Carries a selected object and a data container alias as event data; both are set once in the
 * constructor and can only be read afterwards.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
    public class ObjectSelectedEventArgs : EventArgs
    {
        private readonly object item;
        private readonly string dataContainerAlias;

        public ObjectSelectedEventArgs(object item, string dataContainerAlias)
        {
            this.item = item;
            this.dataContainerAlias = dataContainerAlias;
        }

        public object Item => item;

        public string DataContainerAlias => dataContainerAlias;
    }
}
