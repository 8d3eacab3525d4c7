/*
 * Holds menu entries as pairs: an existing tool strip item matched with a new menu item built from
 * a text, an image and a click handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class MenuItemCollection : NotifyableList<KeyValuePair<ToolStripItem, ToolStripItem>>
  {
    public void Add(ToolStripItem toolStripItem, string text, Image image, EventHandler eventHandler)
    {
      Add(new KeyValuePair<ToolStripItem, ToolStripItem>(toolStripItem, new ToolStripMenuItem(text, image, eventHandler)));
    }
  }
}
