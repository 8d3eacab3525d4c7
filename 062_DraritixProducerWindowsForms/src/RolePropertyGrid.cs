/*
 * Shows a FenladexRolesV entity in a property grid built on PropertyGridBase. The grid has five
 * fields in one category keyed "General": code, description, two flag fields and documentation.
 * One static collection holds this layout, is built by the static constructor and is passed by
 * every instance to the base constructor together with the grid's name. The overrides supply the
 * factory, the help topic, null-safe conversion of bound items to entities and a privilege check
 * when the document is initialized.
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
	/// Property grid for FenladexRolesV entity.
	/// </summary>
	public class RolePropertyGrid :
		PropertyGridBase
			<FenladexRolesVCollection
			,FenladexRolesVEntity
			,FenladexRolesVFactory
			,FenladexRolesVFields
			,FenladexRolesVRelations
			>
	{
		/// <summary>
		/// Built once and shared across all instances, so every RolePropertyGrid has the same
		/// category layout.
		/// </summary>
		private static PropertyCategoryDefinitionCollection cellDefinitions;

		/// <summary>
		/// An exception from DataContext.Current here makes the type unusable, since later accesses
		/// throw TypeInitializationException.
		/// </summary>
		static RolePropertyGrid()
		{
			cellDefinitions = new PropertyCategoryDefinitionCollection();

			PropertyCategoryDefinition propertyCategoryDefinition =
				cellDefinitions.Add(
					"General",
					DataContext.Current.TranslationKeys.fenladex_general
				);

			// All five fields use the same remaining arguments: DocumentationPropertyLike, false
			// as the fourteenth argument, null in every other slot.
			propertyCategoryDefinition.Add(
				FenladexRolesVFields.Current.rle_code,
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
				FenladexRolesVFields.Current.rle_description,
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

			// Both flag fields, rle_change_all_apn_flag and rle_see_all_apn_flag, are added
			// between the description and documentation, in that order.
			propertyCategoryDefinition.Add(
				FenladexRolesVFields.Current.rle_change_all_apn_flag,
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
				FenladexRolesVFields.Current.rle_see_all_apn_flag,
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
				FenladexRolesVFields.Current.rle_documentation,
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
		public RolePropertyGrid()
			: base(cellDefinitions, "RolePropertyGrid")
		{}

		/// <summary>
		/// Entity factory.
		/// </summary>
		public override FenladexRolesVFactory Factory => DataContext.Current.FenladexRolesVFactory;

		/// <summary>
		/// Topic in online documentation portal.
		/// </summary>
		public override string HelpTopic => "/product/web/scripting/entity/tools/fenladex/roles";

		/// <summary>
		/// Convert the given data object to a FenladexRolesV entity.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				// A null item gives null without calling the base conversion.
				if(dataItem is null)
				{
					return null;
				}
				else
				{ return base.ConvertDataItemToEntity(dataItem); }
			}
			catch (Exception ex)
			{ bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }

			// Reached only after the handler has received an exception, so null covers both null
			// input and failure.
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
				// The key matches the name passed to the base constructor; exceptions from the
				// check go to the shared handler and do not escape.
				bool result = UtilityBase.Current.IsUserPrivileged("RolePropertyGrid", out printServerAdmin);
				if (result)
				{ }
			} catch (Exception ex) { bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }
		}
	}
}
