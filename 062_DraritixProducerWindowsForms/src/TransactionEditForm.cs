/*
 * Closes the generic details edit form over the transactions view's collection, entity, factory,
 * fields and relations types, with TransactionEdit as the last type argument; it adds no
 * behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View transaction.
	/// </summary>
	public class TransactionEditForm : DetailsEditBaseForm<FenladexTransactionsVCollection, FenladexTransactionsVEntity, FenladexTransactionsVFactory, FenladexTransactionsVFields, FenladexTransactionsVRelations, TransactionEdit>
	{
		#region Ctor

        public TransactionEditForm() { }
		#endregion
	}
}
