/*
 * Exposes the add-in's ActionsRibbon through the Office ribbon collection base and narrows the
 * collection to one Outlook window. The indexer scopes it to an Inspector, and
 * GetExplorerCollection scopes it to an Explorer.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Outlook = Microsoft.Office.Interop.Outlook;
using Draritix.Business.OutlookAddIn;

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
internal sealed class ActionsRibbonCollection : RibbonCollectionBase
{
	internal global::Draritix.Business.OutlookAddIn.ActionsRibbon ActionsRibbon
	{
		get
		{
			// Looks the ribbon up by type in the base collection on every read instead of keeping
			// a field.
			return base.GetRibbon<global::Draritix.Business.OutlookAddIn.ActionsRibbon>();
		}
	}

	internal ActionsRibbonCollection(RibbonFactory c)
		: base(c)
	{
	}

	[IndexerName("Item")]
	internal ActionsRibbonCollection this[Outlook.Inspector c]
	{
		get
		{
			// Returns a collection of this same type that is limited to the ribbons of the given
			// Inspector window.
			return base.GetRibbonContextCollection<ActionsRibbonCollection>(c);
		}
	}

	[SpecialName]
	internal ActionsRibbonCollection GetExplorerCollection(Outlook.Explorer c)
	{
		return base.GetRibbonContextCollection<ActionsRibbonCollection>(c);
	}
}
