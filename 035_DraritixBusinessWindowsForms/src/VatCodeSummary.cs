/*
 * Builds the summary listing for VatCode records and the form that shows it. The static
 * constructor creates one DataSourceableCollection and registers VatCodeDetails on it. Every
 * VatCodeSummary instance passes that shared collection to SummaryBase, and VatCodeSummaryForm
 * takes VatCodeSummary as its final type argument.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of VatCode.</summary>
	public class VatCodeSummary : SummaryBase<BusVatCodesRCollection, BusVatCodesREntity, BusVatCodesRFactory, BusVatCodesRFields, BusVatCodesRRelations, BusVatCodesREntityInformation>
	{
		/// <summary>
		/// Static, so the collection and its registration are common to all VatCodeSummary
		/// instances.
		/// </summary>
		private static DataSourceableCollection<BusVatCodesRCollection, BusVatCodesREntity, BusVatCodesRFactory, BusVatCodesRFields, BusVatCodesRRelations, BusVatCodesREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static VatCodeSummary()
		{
			// The runtime runs this once, before the first instance, so no VatCodeSummary
			// constructor sees the field unset.
			_dataSourceableCollection = new DataSourceableCollection<BusVatCodesRCollection, BusVatCodesREntity, BusVatCodesRFactory, BusVatCodesRFields, BusVatCodesRRelations, BusVatCodesREntityInformation>();
			// Passes null for both arguments and must follow the assignment that creates the
			// collection.
			_dataSourceableCollection.AddEntity<VatCodeDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public VatCodeSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for VatCode.</summary>
	public class VatCodeSummaryForm : SummaryBaseForm<BusVatCodesRCollection, BusVatCodesREntity, BusVatCodesRFactory, BusVatCodesRFields, BusVatCodesRRelations, BusVatCodesREntityInformation, VatCodeSummary>
	{
		/// <summary>Constructor</summary>
		public VatCodeSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
