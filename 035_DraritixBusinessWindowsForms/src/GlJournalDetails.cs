/*
 * Chooses the fields shown in the details view of a general-ledger journal. It builds one column
 * in the default group that holds the journal's code, name, creation date and partition, in that
 * sequence.
 */
namespace Draritix.Business.Windows.Forms
{
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Business.Data;

/// <summary>
/// Details for GL_JOURNAL
/// </summary>
public class GlJournalDetails : DetailsBase<
	BusGlJournalsRCollection,
	BusGlJournalsREntity,
	BusGlJournalsRFactory,
	BusGlJournalsRFields,
	BusGlJournalsRRelations,
	BusGlJournalsREntityInformation >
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
				
			 				definition.Add(this.owner, this.executionOptions, BusGlJournalsRFields.Current.gjl_code);
				definition.Add(this.owner, this.executionOptions, BusGlJournalsRFields.Current.gjl_name);
				// The creation date uses the longer overload. Two null arguments and default field
				// options leave those settings unspecified, and the trailing string "date" is the
				// only value given beyond the field.
				definition.Add(this.owner, this.executionOptions, BusGlJournalsRFields.Current.gjl_date_created, null, null, default(DetailsFieldOptions), "date");
				definition.Add(this.owner, this.executionOptions, BusGlJournalsRFields.Current.gjl_partition);
				
				return definitions;
			}

			/// <summary>
			/// Gets the help topic.
			/// </summary>
			public override string HelpTopic
				{ get { return null; }}
			
	}
}
