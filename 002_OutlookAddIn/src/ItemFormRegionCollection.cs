/*
 * Wraps one window's form regions and picks out its ItemFormRegion, returning null when none is
 * present.
 */
using Microsoft.Office.Tools.Outlook;
using System.Collections.Generic;

internal sealed class ItemFormRegionCollection : FormRegionCollectionBase
{
	internal ItemFormRegion FormRegion
	{
		get
		{
			foreach (IFormRegion item in this)
			{
				// The runtime type is compared exactly, so a subclass of ItemFormRegion is never
				// matched.
				if (item.GetType() == typeof(ItemFormRegion))
				{
					return (ItemFormRegion)item;
				}
			}
			return null;
		}
	}

	public ItemFormRegionCollection(IList<IFormRegion> c)
		: base(c)
	{
	}
}
