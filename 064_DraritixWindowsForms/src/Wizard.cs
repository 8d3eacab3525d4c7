/*
 * Declares two event delegate signatures: page handlers return nothing, while item-deletion
 * handlers return a bool back to whoever raises the event.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Layout;

namespace Draritix.Windows.Forms
{
	public delegate void PageEventHandler(object sender, PageEventArgs e);

	public delegate bool DeleteItemEventHandler(object sender, DeleteItemEventArgs e);
}
