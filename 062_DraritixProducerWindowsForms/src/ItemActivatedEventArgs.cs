using Draritix.Data;

using System;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Represents the <see cref="ItemActivatedEvent" />'s data.  Used when a user double-clicks a data presenter
/// item.
/// </summary>
public class ItemActivatedEventArgs<E> : EventArgs where E : EntityBase
{
	/// <summary>Stores the item.</summary>
	private E item;

	/// <summary>
	/// Initializes a new
	/// <see cref="ItemActivatedEventArgs" />
	/// .
	/// </summary>
	/// <param name="item">The activated item.</param>
	public ItemActivatedEventArgs(E item)
	{
		// No null check: a null item is stored and Item returns null.
		this.item = item;
	}

	/// <summary>Returns the item that is being activated.</summary>
	public E Item
	{
		// Read-only, so every handler gets the same item.
		get
		{
			return item;
		}
	}
}
