/*
 * Gives Person records a summary listing and a hosting form. The static constructor makes one
 * DataSourceableCollection and registers PersonDetails on it. Every PersonSummary instance passes
 * this shared collection to SummaryBase, and PersonSummaryForm uses PersonSummary as its last type
 * argument.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of Person.</summary>
	public class PersonSummary : SummaryBase<BusPersonsRCollection, BusPersonsREntity, BusPersonsRFactory, BusPersonsRFields, BusPersonsRRelations, BusPersonsREntityInformation>
	{
		/// <summary>
		/// Static, so one collection serves all PersonSummary instances.
		/// </summary>
		private static DataSourceableCollection<BusPersonsRCollection, BusPersonsREntity, BusPersonsRFactory, BusPersonsRFields, BusPersonsRRelations, BusPersonsREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static PersonSummary()
		{
			// The runtime runs this once, before the first PersonSummary is built, so the base
			// constructor gets a field that is already assigned.
			_dataSourceableCollection = new DataSourceableCollection<BusPersonsRCollection, BusPersonsREntity, BusPersonsRFactory, BusPersonsRFields, BusPersonsRRelations, BusPersonsREntityInformation>();
			// Registers PersonDetails with null for both arguments.
			_dataSourceableCollection.AddEntity<PersonDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public PersonSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for Person.</summary>
	public class PersonSummaryForm : SummaryBaseForm<BusPersonsRCollection, BusPersonsREntity, BusPersonsRFactory, BusPersonsRFields, BusPersonsRRelations, BusPersonsREntityInformation, PersonSummary>
	{
		/// <summary>Constructor</summary>
		public PersonSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
