/*
 * Builds the "Transaction" summary. Its static collection holds only the transaction's own details
 * entry, and each instance passes that collection with its caption to SummaryBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class TransactionSummary : SummaryBase<Draritix.Producer.Data.FenladexTransactionsVCollection, Draritix.Producer.Data.FenladexTransactionsVEntity, Draritix.Producer.Data.FenladexTransactionsVFactory, Draritix.Producer.Data.FenladexTransactionsVFields, Draritix.Producer.Data.FenladexTransactionsVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// Shared by all instances and assigned once, in the static constructor.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexTransactionsVCollection, Draritix.Producer.Data.FenladexTransactionsVEntity, Draritix.Producer.Data.FenladexTransactionsVFactory, Draritix.Producer.Data.FenladexTransactionsVFields, Draritix.Producer.Data.FenladexTransactionsVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static TransactionSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexTransactionsVCollection, Draritix.Producer.Data.FenladexTransactionsVEntity, Draritix.Producer.Data.FenladexTransactionsVFactory, Draritix.Producer.Data.FenladexTransactionsVFields, Draritix.Producer.Data.FenladexTransactionsVRelations>();
			// This is the only source in this summary. It is added without a relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexTransactionsVCollection, Draritix.Producer.Data.FenladexTransactionsVEntity, Draritix.Producer.Data.FenladexTransactionsVFactory, Draritix.Producer.Data.FenladexTransactionsVFields, Draritix.Producer.Data.FenladexTransactionsVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.TransactionDetails>(null, null, true, SummaryMenuStyle.Insert);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="TransactionSummary"/> instance.
		/// </summary>
		public TransactionSummary() : base(dataSources, "Transaction")
		{
		}
		#endregion
	}
}
