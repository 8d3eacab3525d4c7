/*
 * Holds pairs of an existing tool strip item and a menu item made for it, and lets callers add a
 * pair from a caption, an image and a click handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class MenuItemCollection : NotifyableList<KeyValuePair<ToolStripItem, ToolStripItem>>
    {
        public MenuItemCollection(): base()
        {
        }

        /// <summary>
        /// The new ToolStripMenuItem becomes the pair's value, with toolStripItem as its key.
        /// </summary>
        public void Add(ToolStripItem toolStripItem, string text, System.Drawing.Image image, EventHandler eventHandler)
        {
            this.Add(new KeyValuePair<ToolStripItem, ToolStripItem>(toolStripItem, new ToolStripMenuItem(text, image, eventHandler)));
        }
    }
}
