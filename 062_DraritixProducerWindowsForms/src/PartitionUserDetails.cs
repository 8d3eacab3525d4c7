/*
 * Supplies the details view for partition user records. GetCellDefinitions builds one cell
 * collection with a single column in its default group and appends five fields of
 * FenladexPartitionUsersVFields.Current to it. HelpTopic returns a constant key string. The
 * DetailsBase type arguments tie this class to the matching generated collection, entity, factory,
 * fields, relations and entity-information types.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for partition user.
	/// </summary>
	public class PartitionUserDetails : DetailsBase<FenladexPartitionUsersVCollection, FenladexPartitionUsersVEntity, FenladexPartitionUsersVFactory, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations, FenladexPartitionUsersVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// The partition number is appended first, then the usr_ fields, then
			// pur_documentation; the call order fixes their order within the column.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.ptn_partition_number);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_logon_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.pur_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_partition_user_details";

	}
}
