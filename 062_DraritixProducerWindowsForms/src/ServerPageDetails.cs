/*
 * Supplies the details view for server page records through DetailsBase, typed over the generated
 * FenladexServerPagesV classes. GetCellDefinitions builds one cell collection with a single column
 * in its default group and appends five fields from FenladexServerPagesVFields.Current. HelpTopic
 * returns a constant key string.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for server page.
	/// </summary>
	public class ServerPageDetails : DetailsBase<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations, FenladexServerPagesVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// apn_code is appended before the spe_ fields, and the call order sets the order of
			// the five fields within the column.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexServerPagesVFields.Current.apn_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexServerPagesVFields.Current.spe_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexServerPagesVFields.Current.spe_description);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexServerPagesVFields.Current.spe_specification);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexServerPagesVFields.Current.spe_documentation);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_server_page_details";

	}
}
