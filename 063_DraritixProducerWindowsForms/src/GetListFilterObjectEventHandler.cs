/*
 * Handler that gets GetListFilterObjectEventArgs and returns a FilterObject to the raiser.
 */
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	public delegate FilterObject GetListFilterObjectEventHandler(object sender, GetListFilterObjectEventArgs e);
}
