/*
 * Wraps the add-in's form regions for the Outlook explorer and gives per-window access to them.
 * Both the indexer (for an Explorer) and GetInspectorFormRegions (for an Inspector) ask the add-in
 * instance for that window's form regions, typed as an ItemFormRegionCollection.
 */
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using Draritix.Business.OutlookAddIn;

internal sealed class ExplorerFormRegionCollection : FormRegionCollectionBase
{
	public ExplorerFormRegionCollection(IList<IFormRegion> c)
		: base(c)
	{
	}

	[IndexerName("Item")]
	internal ItemFormRegionCollection this[Outlook.Explorer c]
	{
		get
		{
			// The add-in instance builds the collection for the requested type. The cast goes
			// through object, so a result of another type fails here with an InvalidCastException.
			return (ItemFormRegionCollection)(object)AddInHost.AddInInstance.GetFormRegions(c, typeof(ItemFormRegionCollection));
		}
	}

	[SpecialName]
	internal ItemFormRegionCollection GetInspectorFormRegions(Outlook.Inspector c)
	{
		return (ItemFormRegionCollection)(object)AddInHost.AddInInstance.GetFormRegions(c, typeof(ItemFormRegionCollection));
	}
}
