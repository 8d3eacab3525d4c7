/*
 * Pairs SummaryBaseForm with TransactionSummary, using the five transaction view types and the
 * summary as the sixth type argument. The constructor only calls the base constructor.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class TransactionSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexTransactionsVCollection, Draritix.Producer.Data.FenladexTransactionsVEntity, Draritix.Producer.Data.FenladexTransactionsVFactory, Draritix.Producer.Data.FenladexTransactionsVFields, Draritix.Producer.Data.FenladexTransactionsVRelations, TransactionSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="TransactionSummaryForm"/> instance.
		/// </summary>
		public TransactionSummaryForm() : base()
		{
		}
		#endregion
	}
}
