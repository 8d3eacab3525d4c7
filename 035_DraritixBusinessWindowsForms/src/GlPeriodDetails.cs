/*
 * Chooses the fields shown in the details view of a general-ledger period. It builds one column in
 * the default group that lists the gyr code, the period name, the from and till dates and the
 * partition.
 */
namespace Draritix.Business.Windows.Forms
{
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Business.Data;

/// <summary>
/// Details for GL_PERIOD
/// </summary>
public class GlPeriodDetails : DetailsBase<
	BusGlPeriodsRCollection,
	BusGlPeriodsREntity,
	BusGlPeriodsRFactory,
	BusGlPeriodsRFields,
	BusGlPeriodsRRelations,
	BusGlPeriodsREntityInformation >
	{
		/// <summary>
		/// Returns a collection of cells with their properties.
		/// </summary>
		protected override DetailsCellDefinitionCollection GetCellDefinitions()
			{
				DetailsCellDefinitionCollection
				definitions = new DetailsCellDefinitionCollection(this.owner, this.executionOptions);
				DetailsColumnDefinition
				definition =  definitions.DefaultGroup.Add(this.owner, this.executionOptions);
				
			 				definition.Add(this.owner, this.executionOptions, BusGlPeriodsRFields.Current.gyr_code);
				definition.Add(this.owner, this.executionOptions, BusGlPeriodsRFields.Current.gpd_name);
				// Both boundary dates pass two nulls, default DetailsFieldOptions and the string
				// "date", unlike the plain fields around them. A new date field set up the same
				// way would repeat these trailing arguments.
				definition.Add(this.owner, this.executionOptions, BusGlPeriodsRFields.Current.gpd_date_from, null, null, default(DetailsFieldOptions), "date");
				definition.Add(this.owner, this.executionOptions, BusGlPeriodsRFields.Current.gpd_date_till, null, null, default(DetailsFieldOptions), "date");
				definition.Add(this.owner, this.executionOptions, BusGlPeriodsRFields.Current.gpd_partition);
				
				return definitions;
			}

			/// <summary>
			/// Gets the help topic.
			/// </summary>
			public override string HelpTopic
				{ get { return null; }}
			
	}
}
