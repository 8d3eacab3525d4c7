/*
 * A group is a labelled list of dashboard items and a collection is a list of groups; the Add
 * overloads create the element, append it and return it so the caller can go on filling it.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    public class DashboardGroup : List<DashboardItem>
    {
        public DashboardGroup()
        {
        }

        public DashboardGroup(string label)
        {
            Label = label;
        }

        /// <summary>
        /// Both images default to null; the new item goes to the end, so buttons appear on the
        /// dashboard in the order they were added.
        /// </summary>
        public DashboardItem Add(
            string label, 
            DashboardItemClickEventHandler click,
            Image smallImage = null,
            Image largeImage = null)
        {
            DashboardItem
                dbi = new DashboardItem(
                   label,
                   click,
                   smallImage,
                   largeImage);
            Add(dbi);

            return dbi;
        }

        public string Label { get; set; }
    }

    public class DashboardGroupCollection : List<DashboardGroup>
    {
        public DashboardGroupCollection()
        {
        }

        public DashboardGroup Add(string label)
        {
            DashboardGroup
                dbg = new DashboardGroup(label);
            Add(dbg);

            return dbg;            
        }
    }
}
