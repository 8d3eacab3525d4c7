/*
 * Pairs a grid summary of GlTransaction records with the form that hosts it. The static
 * constructor builds one DataSourceableCollection and registers GlTransactionDetails on it. Every
 * GlTransactionSummary instance passes that same collection to its base, and
 * GlTransactionSummaryForm takes GlTransactionSummary as its last type argument.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of GlTransaction.</summary>
	public class GlTransactionSummary : SummaryBase<BusGlTransactionsRCollection, BusGlTransactionsREntity, BusGlTransactionsRFactory, BusGlTransactionsRFields, BusGlTransactionsRRelations, BusGlTransactionsREntityInformation>
	{
		/// <summary>
		/// Static, so all GlTransactionSummary instances share this one collection and see the same
		/// registrations.
		/// </summary>
		private static DataSourceableCollection<BusGlTransactionsRCollection, BusGlTransactionsREntity, BusGlTransactionsRFactory, BusGlTransactionsRFields, BusGlTransactionsRRelations, BusGlTransactionsREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static GlTransactionSummary()
		{
			// The runtime runs a static constructor once, before the first instance is created, so
			// the field is set before any instance constructor hands it to the base.
			_dataSourceableCollection = new DataSourceableCollection<BusGlTransactionsRCollection, BusGlTransactionsREntity, BusGlTransactionsRFactory, BusGlTransactionsRFields, BusGlTransactionsRRelations, BusGlTransactionsREntityInformation>();
			// Both arguments are null; this call must come after the assignment above because it
			// goes through the field.
			_dataSourceableCollection.AddEntity<GlTransactionDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public GlTransactionSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for GlTransaction.</summary>
	public class GlTransactionSummaryForm : SummaryBaseForm<BusGlTransactionsRCollection, BusGlTransactionsREntity, BusGlTransactionsRFactory, BusGlTransactionsRFields, BusGlTransactionsRRelations, BusGlTransactionsREntityInformation, GlTransactionSummary>
	{
		/// <summary>Constructor</summary>
		public GlTransactionSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
