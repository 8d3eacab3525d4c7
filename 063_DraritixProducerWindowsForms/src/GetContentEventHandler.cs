/*
 * Handler that gets GetContentEventArgs and returns a Windows Forms Control to the raiser.
 */
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	public delegate Control GetContentEventHandler(object sender, GetContentEventArgs e);
}
