/*
 * Handler that returns a sequence of objects; the plain EventArgs carries no extra data.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
	public delegate IEnumerable<object> GetDataSourceEventHandler(object sender, EventArgs e);
}
