/*
 * Handler that gets GetFilterObjectEventArgs and returns a FilterObject to the raiser.
 */
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	public delegate FilterObject GetFilterObjectEventHandler(object sender, GetFilterObjectEventArgs e);
}
