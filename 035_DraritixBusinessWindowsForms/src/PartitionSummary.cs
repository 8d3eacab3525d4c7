/*
 * Sets up the summary listing for Partition records and its form. The static constructor creates
 * one shared DataSourceableCollection. It registers PartitionDetails as an entity and then four
 * list types as collections, unlike the single registration the other summaries make. Each
 * PartitionSummary instance hands that collection to its base, and PartitionSummaryForm is bound
 * to PartitionSummary by type argument.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of Partition.</summary>
	public class PartitionSummary : SummaryBase<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations, BusPartitionsREntityInformation>
	{
		/// <summary>
		/// Static, so every PartitionSummary instance works with the same collection and its five
		/// registrations.
		/// </summary>
		private static DataSourceableCollection<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations, BusPartitionsREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static PartitionSummary()
		{
			// Runs once, before the first instance, so the field is filled before the instance
			// constructor passes it on.
			_dataSourceableCollection = new DataSourceableCollection<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations, BusPartitionsREntityInformation>();
			// The entity registration comes first and, like the others, passes null for both
			// arguments.
			_dataSourceableCollection.AddEntity<PartitionDetails>(null, null);
			// The first of four collection registrations; each names a list type and passes two
			// nulls.
			_dataSourceableCollection.AddCollection<CostCentreList>(null, null);
			_dataSourceableCollection.AddCollection<CostUnitList>(null, null);
			_dataSourceableCollection.AddCollection<GlJournalList>(null, null);
			// The last registration; any list type added later belongs in this sequence, after the
			// field is assigned.
			_dataSourceableCollection.AddCollection<GlAccountList>(null, null);
		}


		/// <summary>Constructor</summary>
		public PartitionSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for Partition.</summary>
	public class PartitionSummaryForm : SummaryBaseForm<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations, BusPartitionsREntityInformation, PartitionSummary>
	{
		/// <summary>Constructor</summary>
		public PartitionSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
