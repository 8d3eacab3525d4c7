/*
 * Supplies the details view for module view usage records by overriding two members of
 * DetailsBase, which is typed over the generated FenladexModuleViewUsagesV collection, entity,
 * factory, fields, relations and entity-information classes. GetCellDefinitions creates a cell
 * definition collection, adds one column to its default group and appends thirteen fields to that
 * column in a fixed order. HelpTopic returns a constant key string.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for module view usage.
	/// </summary>
	public class ModuleViewUsageDetails : DetailsBase<FenladexModuleViewUsagesVCollection, FenladexModuleViewUsagesVEntity, FenladexModuleViewUsagesVFactory, FenladexModuleViewUsagesVFields, FenladexModuleViewUsagesVRelations, FenladexModuleViewUsagesVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// The collection and the column below are built from the same inherited ownerClass and
			// executionOptionsClass values, and every field Add call in this method passes them
			// too.
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// Fields are appended to the single column in the order of these calls, so moving a
			// line moves that field within the column. The apn_ and code fields for mde and viw
			// come first, followed by the sorting order, the flags, documentation and the
			// autocompleted flag.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.apn_mde_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mde_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.apn_viw_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.viw_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_sorting_order);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_select_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_insert_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_update_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_delete_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_lookup_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_create_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_documentation);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_module_view_usage_details";

	}
}
