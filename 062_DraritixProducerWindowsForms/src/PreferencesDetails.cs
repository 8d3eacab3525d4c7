/*
 * Supplies the details view for context settings records, which the class summary also calls
 * preferences. GetCellDefinitions creates a cell collection, adds a single column to its default
 * group and appends five fields from FenladexContextSettingsVFields.Current. HelpTopic returns a
 * constant key string.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	///   Details for context settings / preferences.
	/// </summary>
	public class PreferencesDetails : DetailsBase<FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations, FenladexContextSettingsVEntityInformation>
	{
		/// <summary>
		///   Gets the dictionary definition for the details.
		/// </summary>
		/// <returns>Initiated dictionary.</returns>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
		{
			DetailsCellDefinitionCollection lcell_ret = new DetailsCellDefinitionCollection(ownerClass, executionOptionsClass);
			DetailsColumnDefinition lcol_column = lcell_ret.DefaultGroup.Add(ownerClass, executionOptionsClass);

			// usr_name and lge_code lead, followed by the three csg_ date fields. Each Add appends
			// to the same column, so the call order sets the field order.
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexContextSettingsVFields.Current.usr_name);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexContextSettingsVFields.Current.lge_code);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexContextSettingsVFields.Current.csg_date_reporting);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexContextSettingsVFields.Current.csg_date_first_logon);
			lcol_column.Add(ownerClass, executionOptionsClass, FenladexContextSettingsVFields.Current.csg_date_last_logon);

			return lcell_ret;
		}

		/// <summary>
		/// Gets the topic for help.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic => "fenladex_producer_preference_details";

	}
}
