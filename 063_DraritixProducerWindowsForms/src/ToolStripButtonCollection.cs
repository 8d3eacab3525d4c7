using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Collection of tool strip items shown on an interface.
	/// </summary>
	public class ToolStripButtonCollection : NotifyableList<ToolStripItem>
	{
		/// <summary>
		/// Adds a new button.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="image">The image.</param>
		/// <param name="eventHandler">The click event handler.</param>
		public void Add(string text, Image image, EventHandler eventHandler)
		{
			// Each call makes a new button wired to eventHandler as Click, so adding the same text
			// twice gives two buttons.
			base.Add(new ToolStripButton(text, image, eventHandler));
		}
	}
}
