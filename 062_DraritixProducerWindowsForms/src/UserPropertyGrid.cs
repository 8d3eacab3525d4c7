/*
 * Shows a FenladexUsersV entity in a property grid built on PropertyGridBase. The grid has five
 * fields in one category keyed "General": usr_code, usr_logon_code, usr_name, usr_password and
 * usr_documentation. The static constructor builds this layout once into a static collection, and
 * each instance hands it to the base constructor along with the grid's name. The overrides supply
 * the factory, the help topic, conversion of data items that returns null on null or failure, and
 * a privilege check during document initialization.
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
	/// Property grid for FenladexUsersV entity.
	/// </summary>
	public class UserPropertyGrid :
		PropertyGridBase
			<FenladexUsersVCollection
			,FenladexUsersVEntity
			,FenladexUsersVFactory
			,FenladexUsersVFields
			,FenladexUsersVRelations
			>
	{
		/// <summary>
		/// One collection for the whole class; it is complete before any instance uses it, because
		/// the static constructor runs first.
		/// </summary>
		private static PropertyCategoryDefinitionCollection cellDefinitions;

		/// <summary>
		/// Touches DataContext.Current while the type initializes, so an exception here turns into
		/// a TypeInitializationException on each later access.
		/// </summary>
		static UserPropertyGrid()
		{
			cellDefinitions = new PropertyCategoryDefinitionCollection();

			PropertyCategoryDefinition propertyCategoryDefinition =
				cellDefinitions.Add(
					"General",
					DataContext.Current.TranslationKeys.fenladex_general
				);

			// Every field in this grid gets identical remaining arguments:
			// DocumentationPropertyLike, false in the fourteenth slot and null in all others.
			propertyCategoryDefinition.Add(
				FenladexUsersVFields.Current.usr_code,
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
				FenladexUsersVFields.Current.usr_logon_code,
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
				FenladexUsersVFields.Current.usr_name,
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

			// Added with the same arguments as the other fields.
			propertyCategoryDefinition.Add(
				FenladexUsersVFields.Current.usr_password,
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
				FenladexUsersVFields.Current.usr_documentation,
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
		public UserPropertyGrid()
			: base(cellDefinitions, "UserPropertyGrid")
		{}

		/// <summary>
		/// Entity factory.
		/// </summary>
		public override FenladexUsersVFactory Factory => DataContext.Current.FenladexUsersVFactory;

		/// <summary>
		/// Topic in online documentation portal.
		/// </summary>
		public override string HelpTopic => "/product/web/scripting/entity/tools/fenladex/users";

		/// <summary>
		/// Convert the given data object to a FenladexUsersV entity.
		/// </summary>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				// A null item returns null without reaching the base class.
				if(dataItem is null)
				{
					return null;
				}
				else
				{ return base.ConvertDataItemToEntity(dataItem); }
			}
			catch (Exception ex)
			{ bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }

			// Reached only after an exception was handed to the handler, so callers cannot tell
			// null input from a failed conversion.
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
				// The privilege key is this grid's name; any exception from the check goes to the
				// shared handler instead of propagating.
				bool result = UtilityBase.Current.IsUserPrivileged("UserPropertyGrid", out printServerAdmin);
				if (result)
				{ }
			} catch (Exception ex) { bool toHandle = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null); }
		}
	}
}
