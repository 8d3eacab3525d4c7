using Draritix.Data;

using System;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Represents the <see cref="ItemSavedEvent"/>'s data.  Used after an item has been saved.
/// </summary>
public class ItemSavedEventArgs<E> : EventArgs where E : EntityBase
{
	/// <summary>Stores the item.</summary>
	private E item;

	/// <summary>Instantiates a new <see cref="ItemSavedEventArgs"/>.</summary>
	/// <param name="item">The item that was saved.</param>
	public ItemSavedEventArgs(E item)
	{
		// Kept as passed, null included; Item has no setter, so a handler cannot swap the saved
		// item.
		this.item = item;
	}

	/// <summary>Returns the item that was saved.</summary>
	public E Item
	{
		get
		{
			return item;
		}
	}
}
