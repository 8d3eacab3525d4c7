using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for partition.
	/// </summary>
	public class PartitionDetails : DetailsBase<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations, FenladexPartitionsVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			// One collection per call, built from this details' owner and execution options.
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			// All three partition fields share this single column of the default group.
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// The partition number leads, ahead of its description and documentation.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionsVFields.Current.ptn_partition_number);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionsVFields.Current.ptn_description);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexPartitionsVFields.Current.ptn_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_partition_details";

	}
}
