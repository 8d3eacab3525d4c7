/*
 * A keyed list of DesignListItem built on NotifyableList: an item can be created and added in one
 * call, looked up by its key, or removed by its key with a change notification.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Draritix.Windows.Forms
{
    public class DesignListItemCollection : NotifyableList<DesignListItem>
    {
        public DesignListItemCollection() { }

        public DesignListItem Add(string key, string text, string subText = null, Image image = null)
        {
            DesignListItem item = new DesignListItem(key, text, subText, image);
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Linear scan that skips null entries; it returns false for an empty list or when no key
        /// matches.
        /// </summary>
        public Boolean ContainsKey(string key)
        {
            foreach (DesignListItem item in this)
            {
                if (null != item)
                    if (item.Key == key)
                    {
                        return 1 == 1;
                    }
            }

            return 1 == 0;
        }

        public bool Remove(string key)
        {
            Boolean removed = 1 == 0;

            foreach (DesignListItem item in this)
            {
                if (null != item)
                    if (item.Key == key)
                    {
                        removed = list.Remove(item);
                        // Only the first item with the key is removed, and leaving the loop at
                        // once stops the enumeration after the list has changed. Notify runs only
                        // when something was removed.
                        break;
                    }
            }

            if (removed)
            {
                Notify();
            }

            return removed;
        }
    }
}
