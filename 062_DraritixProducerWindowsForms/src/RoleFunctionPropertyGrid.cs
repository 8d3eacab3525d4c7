/*
 * Shows a FenladexRoleFunctionsV entity in a property grid built on PropertyGridBase, with four
 * fields in one category keyed "General". The layout is built once by the static constructor and
 * shared by every instance through the base constructor. Two fields, rle_code and ftn_code, are
 * each paired with a picklist factory and two of its fields, while the other two use only the
 * common options. The overrides supply the factory, the help topic, the conversion of data items
 * to entities and a privilege check on document initialization.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.Windows.Forms;
using System.Resources;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Property grid for FenladexRoleFunctionsV entity.
	/// </summary>
	public class RoleFunctionPropertyGrid :
		PropertyGridBase
			<FenladexRoleFunctionsVCollection
			,FenladexRoleFunctionsVEntity
			,FenladexRoleFunctionsVFactory
			,FenladexRoleFunctionsVFields
			,FenladexRoleFunctionsVRelations
			>
	{
		/// <summary>
		/// Static and shared; filled by the static constructor before the first instance
		/// constructor passes it to the base class.
		/// </summary>
		private static PropertyCategoryDefinitionCollection cellDefinitions;

		/// <summary>
		/// Runs once per application domain; an exception from DataContext.Current here becomes a
		/// TypeInitializationException on each later use of the class.
		/// </summary>
		static RoleFunctionPropertyGrid()
		{
			cellDefinitions = new PropertyCategoryDefinitionCollection();

			PropertyCategoryDefinition propertyCategoryDefinition =
				cellDefinitions.Add(
					"General",
					DataContext.Current.TranslationKeys.fenladex_general
				);

			// The ninth to eleventh arguments carry FenladexRlePicklistRFactory with its rle_label
			// and rle_code fields; the plain fields leave these slots null.
			propertyCategoryDefinition.Add(
				FenladexRoleFunctionsVFields.Current.rle_code,
				null,
				PropertyFieldOptions.DocumentationPropertyLike,
				null,
				null,
				null,
				null,
				null,
				DataContext.Current.FenladexRlePicklistRFactory,
				FenladexRlePicklistRFields.Current.rle_label,
				FenladexRlePicklistRFields.Current.rle_code,
				null,
				null,
				((bool?)false),
				null
			);

			// Same pattern as rle_code, using FenladexFtnPicklistRFactory and its ftn_label and
			// ftn_code fields.
			propertyCategoryDefinition.Add(
				FenladexRoleFunctionsVFields.Current.ftn_code,
				null,
				PropertyFieldOptions.DocumentationPropertyLike,
				null,
				null,
				null,
				null,
				null,
				DataContext.Current.FenladexFtnPicklistRFactory,
				FenladexFtnPicklistRFields.Current.ftn_label,
				FenladexFtnPicklistRFields.Current.ftn_code,
				null,
				null,
				((bool?)false),
				null
			);

			// The last two fields leave the picklist slots null and keep only
			// DocumentationPropertyLike and the false fourteenth argument.
			propertyCategoryDefinition.Add(
				FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag,
				null,
				PropertyFieldOptions.DocumentationPropertyLike,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				((bool?)false),
				null
			);

			propertyCategoryDefinition.Add(
				FenladexRoleFunctionsVFields.Current.rfn_documentation,
				null,
				PropertyFieldOptions.DocumentationPropertyLike,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				((bool?)false),
				null
			);

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public RoleFunctionPropertyGrid()
			: base(cellDefinitions, "RoleFunctionPropertyGrid")
		{}

		/// <summary>
		/// Entity factory.
		/// </summary>
		public override FenladexRoleFunctionsVFactory Factory => DataContext.Current.FenladexRoleFunctionsVFactory;

		/// <summary>
		/// Topic in online documentation portal.
		/// </summary>
		public override string HelpTopic => "/product/web/scripting/entity/tools/fenladex/rolefunctions";

		/// <summary>
		/// Convert the given data object to a FenladexRoleFunctionsV entity.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				// Null input short-circuits to null before the base conversion runs.
				if(dataItem is null)
				{
					return null;
				}
				else
				{ return base.ConvertDataItemToEntity(dataItem); }
			}
			catch (Exception ex)
			{ bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }

			// Only reached after an exception was handled, so a null result means either null
			// input or a failed conversion.
			return null;
		}

		/// <summary>
		/// Initialize the document in the PropertyGrid.
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				bool printServerAdmin = false;
				// Uses the grid's own name as the privilege key; any exception is handed to the
				// shared handler rather than propagating.
				bool result = UtilityBase.Current.IsUserPrivileged("RoleFunctionPropertyGrid", out printServerAdmin);
				if (result)
				{ }
			} catch (Exception ex) { bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }
		}
	}
}
