using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Sorts the distinct, grouped values. Use this event to change the sort order of e.g. columns grouped like months of the year; they can now be sorted based on logical months,
	/// and not on their labels.
	/// </summary>
	/// <param name="sender">The sender of the event.</param>
	/// <param name="e">The actual arguments to the event.</param>
    public delegate Dictionary<string, string> GroupedValueSortEventHandler(object sender, GroupedValueSortEventArgs e);
}
