/*
 * Supplies the details view for reference constraints seen from one side, using the generated
 * FenladexRefConstraintsVvR classes as DetailsBase type arguments. GetCellDefinitions builds one
 * cell collection with a single column in its default group and appends fourteen fields, and
 * HelpTopic returns a constant key string. Instead of from and to fields, this view pairs its own
 * apn, tbe and tcn fields with other_ counterparts, while the role labels keep their from and to
 * names.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for reference constraint seen from one side.
	/// </summary>
	public class RefConstraintVvRDetails : DetailsBase<FenladexRefConstraintsVvRCollection, FenladexRefConstraintsVvREntity, FenladexRefConstraintsVvRFactory, FenladexRefConstraintsVvRFields, FenladexRefConstraintsVvRRelations, FenladexRefConstraintsVvREntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_role_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_sorting_order);
			// The own side's codes come before the from role label, and the other side's codes
			// below come before the to role label. This mirrors the grouping in the two-sided
			// reference constraint view.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.apn_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.tbe_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.tcn_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_role_label_from);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.apn_other_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.tbe_other_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.tcn_other_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_role_label_to);
			// Unlike the two-sided view, no on-delete indicator field is appended here, so the
			// flags and documentation end the column.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_create_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_display_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVvRFields.Current.rct_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_ref_constraint_vvr_details";

	}
}
