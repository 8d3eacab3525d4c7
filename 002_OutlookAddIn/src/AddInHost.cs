/*
 * Holds the add-in's process-wide entry points as static state. The add-in instance and the Office
 * factory can each be set only once. The ribbon and form region collections are built lazily from
 * those two values on first read, so both setters must have run before Ribbon or FormRegions is
 * read.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.Outlook;

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "14.0.0.0")]
internal sealed partial class AddInHost
{
	private static ActionsRibbonCollection ribbons;

	private static ExplorerFormRegionCollection formRegions;

	private AddInHost()
	{
	}

	internal static global::Draritix.Business.OutlookAddIn.ThisAddIn AddInInstance
	{
		get
		{
			return addInInstance;
		}
		set
		{
			// The property can be set only once: a second assignment throws NotSupportedException
			// even when it passes the same value. Assigning null while the field is unset leaves
			// it unset.
			if (addInInstance == null)
			{
				addInInstance = value;
				return;
			}
			throw new System.NotSupportedException();
		}
	}

	internal static Microsoft.Office.Tools.Outlook.Factory OfficeFactory
	{
		get
		{
			return officeFactory;
		}
		set
		{
			if (officeFactory == null)
			{
				officeFactory = value;
				return;
			}
			throw new System.NotSupportedException();
		}
	}

	internal static ActionsRibbonCollection Ribbon
	{
		get
		{
			if (ribbons == null)
			{
				// Calls into officeFactory, so it fails with a NullReferenceException if
				// OfficeFactory was never set. Once built, the collection is reused on every later
				// read.
				ribbons = new ActionsRibbonCollection(((Microsoft.Office.Tools.Factory)officeFactory).GetRibbonFactory());
			}
			return ribbons;
		}
	}

	internal static ExplorerFormRegionCollection FormRegions
	{
		get
		{
			if (formRegions == null)
			{
				// Depends on AddInInstance already being set, in the same way that Ribbon depends
				// on OfficeFactory.
				formRegions = new ExplorerFormRegionCollection(AddInInstance.GetFormRegions());
			}
			return formRegions;
		}
	}
}
