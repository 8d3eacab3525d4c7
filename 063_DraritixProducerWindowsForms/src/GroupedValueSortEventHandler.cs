/*
 * Handler that gets GroupedValueSortEventArgs and returns a string-to-string dictionary to the
 * raiser.
 */
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
	public delegate Dictionary<string, string> GroupedValueSortEventHandler(object sender, GroupedValueSortEventArgs e);
}
