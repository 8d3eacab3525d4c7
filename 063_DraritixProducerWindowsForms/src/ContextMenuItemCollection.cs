/*
 * Keeps tool strip items for a context menu in a NotifyableList. Its extra Add builds a
 * ToolStripMenuItem from text, an image and a click handler, then adds it.
 */
using Draritix.Windows.Forms;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class ContextMenuItemCollection
    : NotifyableList<ToolStripItem>
  {
    public void Add(
      string text,
      System.Drawing.Image image,
      EventHandler eventHandler)
    {
      Add(
        new ToolStripMenuItem(
          text,
          image,
          eventHandler));
    }
  }
}
