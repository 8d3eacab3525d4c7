/*
 * Closes the generic details edit form over the table columns view's collection, entity, factory,
 * fields and relations types, with TableColumnEdit as the last type argument; it adds no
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
	/// View table column.
	/// </summary>
	public class TableColumnEditForm : DetailsEditBaseForm<FenladexTableColumnsVCollection, FenladexTableColumnsVEntity, FenladexTableColumnsVFactory, FenladexTableColumnsVFields, FenladexTableColumnsVRelations, TableColumnEdit>
	{
		#region Ctor

        public TableColumnEditForm() { }
		#endregion
	}
}
