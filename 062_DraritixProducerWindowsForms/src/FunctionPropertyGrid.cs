/*
 * Shows a FenladexFunctionsV entity in a property grid built on PropertyGridBase, with four fields
 * in one category keyed "General". The static constructor builds the category layout once into a
 * static collection. Every instance passes that collection and its own name to the base
 * constructor. The overrides supply the entity factory and help topic, turn bound data items into
 * entities, and run a privilege check when the document is initialized.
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
	/// Property grid for FenladexFunctionsV entity.
	/// </summary>
	public class FunctionPropertyGrid :
		PropertyGridBase
			<FenladexFunctionsVCollection
			,FenladexFunctionsVEntity
			,FenladexFunctionsVFactory
			,FenladexFunctionsVFields
			,FenladexFunctionsVRelations
			>
	{
		/// <summary>
		/// Shared by every instance; it is filled before any instance exists, because a static
		/// constructor runs before the first instance constructor.
		/// </summary>
		private static PropertyCategoryDefinitionCollection cellDefinitions;

		/// <summary>
		/// Reads DataContext.Current during type initialization, so an exception here surfaces as a
		/// TypeInitializationException on each later use of the class.
		/// </summary>
		static FunctionPropertyGrid()
		{
			cellDefinitions = new PropertyCategoryDefinitionCollection();

			PropertyCategoryDefinition propertyCategoryDefinition =
				cellDefinitions.Add(
					"General",
					DataContext.Current.TranslationKeys.fenladex_general
				);

			// The four fields are added in code, description, icon URL, documentation order with
			// identical remaining arguments: DocumentationPropertyLike, false in the fourteenth
			// slot, null elsewhere.
			propertyCategoryDefinition.Add(
				FenladexFunctionsVFields.Current.ftn_code,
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
				FenladexFunctionsVFields.Current.ftn_description,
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
				FenladexFunctionsVFields.Current.ftn_icon_url,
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
				FenladexFunctionsVFields.Current.ftn_documentation,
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
		public FunctionPropertyGrid()
			: base(cellDefinitions, "FunctionPropertyGrid")
		{}

		/// <summary>
		/// Entity factory.
		/// </summary>
		public override FenladexFunctionsVFactory Factory => DataContext.Current.FenladexFunctionsVFactory;

		/// <summary>
		/// Topic in online documentation portal.
		/// </summary>
		public override string HelpTopic => "/product/web/scripting/entity/tools/fenladex/functions";

		/// <summary>
		/// Convert the given data object to a FenladexFunctionsV entity.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				// A null item returns null without reaching the base conversion.
				if(dataItem is null)
				{
					return null;
				}
				else
				{ return base.ConvertDataItemToEntity(dataItem); }
			}
			catch (Exception ex)
			{ bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }

			// Reached only after an exception went to the handler, so callers get null both for a
			// null item and for a failed conversion.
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
				// The privilege key is the same name given to the base constructor, and an
				// exception from the check is handed to the shared handler instead of leaving the
				// method.
				bool result = UtilityBase.Current.IsUserPrivileged("FunctionPropertyGrid", out printServerAdmin);
				if (result)
				{ }
			} catch (Exception ex) { bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }
		}
	}
}
