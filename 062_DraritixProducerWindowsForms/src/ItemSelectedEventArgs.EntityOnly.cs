using Draritix.Data;

using System;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Represents the <see cref="ItemSelectedEvent" />'s data.  Used when the user selects an item.
/// </summary>
public class ItemSelectedEventArgs<E> : EventArgs where E : EntityBase
{
	/// <summary>Stores the item.</summary>
	private E item;

	/// <summary>
	/// Initializes a new
	/// <see cref="ItemSelectedEventArgs" />
	/// .
	/// </summary>
	/// <param name="item">The selected item.</param>
	public ItemSelectedEventArgs(E item)
	{
		// Kept as passed, null included; with no setter, every handler sees the same item.
		this.item = item;
	}

	/// <summary>Returns the selected item.</summary>
	public E Item
	{
		get
		{
			return item;
		}
	}

	/// <summary>Whether the list keeps its own action on the item (opening it) after the handlers ran; it starts false.</summary>
	public bool PreserveOriginalAction { get; set; }
}
