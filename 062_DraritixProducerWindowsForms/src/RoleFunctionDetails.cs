using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for accepted role-function pairs.
	/// </summary>
	public class RoleFunctionDetails : DetailsBase<FenladexRoleFunctionsVCollection, FenladexRoleFunctionsVEntity, FenladexRoleFunctionsVFactory, FenladexRoleFunctionsVFields, FenladexRoleFunctionsVRelations, FenladexRoleFunctionsVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// One collection per call, built from this details' owner and execution options.
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			// All fields of the role-function pair share this single column of the default group.
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// The function code comes before the role code; the changes-allowed flag and
			// documentation follow.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRoleFunctionsVFields.Current.ftn_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRoleFunctionsVFields.Current.rle_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexRoleFunctionsVFields.Current.rfn_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_role_function_details";

	}
}
