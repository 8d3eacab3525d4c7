using Microsoft.Office.Tools.Outlook;
using System.Collections.Generic;

internal sealed class ItemFormRegionCollection : FormRegionCollectionBase
{
	internal A.a FormRegion
	{
		get
		{
			foreach (IFormRegion item in this)
			{
				if (((object)item).GetType() == typeof(A.a))
				{
					return (A.a)(object)item;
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
