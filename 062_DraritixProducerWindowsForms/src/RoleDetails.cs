/*
 * Supplies the details view for role records through DetailsBase, typed over the generated
 * FenladexRolesV classes. GetCellDefinitions creates a cell collection, adds a single column to
 * its default group and appends rle_ fields from FenladexRolesVFields.Current in call order.
 * HelpTopic returns a constant key string.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for role.
	/// </summary>
	public class RoleDetails : DetailsBase<FenladexRolesVCollection, FenladexRolesVEntity, FenladexRolesVFactory, FenladexRolesVFields, FenladexRolesVRelations, FenladexRolesVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// Code and description come first, and rle_documentation is appended last, after the
			// group and flag fields.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_description);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_ldap_group);
			// The two apn flags are appended next to each other, with the change flag before the
			// see flag.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_change_all_apn_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_see_all_apn_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_ldap_group);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRolesVFields.Current.rle_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_role_details";

	}
}
