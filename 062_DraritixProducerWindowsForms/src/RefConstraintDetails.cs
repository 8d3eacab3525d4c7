/*
 * Supplies the details view for reference constraint records through DetailsBase, typed over the
 * generated FenladexRefConstraintsV classes. GetCellDefinitions builds one cell collection with a
 * single column in its default group and appends fifteen fields to it, and HelpTopic returns a
 * constant key string. The fields are grouped by constraint side, with a from group and a to group
 * of matching shape.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for reference constraint.
	/// </summary>
	public class RefConstraintDetails : DetailsBase<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations, FenladexRefConstraintsVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// The name, role code and sorting order of the constraint are appended before either
			// side, so they come first in the column.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_role_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_sorting_order);
			// The from side appends its apn, tbe and tcn fields followed by the from role label,
			// and the to side below repeats this four-field pattern in the same order.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.apn_from_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tbe_from_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tcn_from_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_role_label_from);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.apn_to_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tbe_to_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tcn_to_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_role_label_to);
			// The flags, the on-delete indicator and documentation close the column after both
			// sides.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_create_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_display_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_on_delete_ind);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_ref_constraint_details";

	}
}
