using Draritix.Data;

using System;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Represents the <see cref="ItemSavingEvent"/>'s data.  Used to set a cancel flag during a save.
/// </summary>
public class ItemSavingEventArgs<E> : EventArgs where E : EntityBase
{
	/// <summary>Stores the item.</summary>
	private E item;

	/// <summary>Stores a flag to tell if the event should be cancelled.</summary>
	private bool cancel;

	/// <summary>Instantiates a new <see cref="ItemSavingEventArgs"/>.</summary>
	/// <param name="item">The item that will be saved.</param>
	public ItemSavingEventArgs(E item)
	{
		// The item is kept as passed, null included; cancel is left at the bool default, false.
		this.item = item;
	}

	/// <summary>Returns the item being saved.</summary>
	public E Item
	{
		// No setter, so the item stays the same reference for the whole save.
		get
		{
			return item;
		}
	}

	/// <summary>Returns true if the save should be cancelled.</summary>
	public bool Cancel
	{
		get
		{
			return cancel;
		}
		set
		{
			cancel = value;
		}
	}
}
