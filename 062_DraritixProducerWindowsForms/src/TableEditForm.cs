/*
 * Closes the generic details edit form over the tables view's collection, entity, factory, fields
 * and relations types, with TableEdit as the last type argument; no added behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View table.
	/// </summary>
	public class TableEditForm : DetailsEditBaseForm<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields, FenladexTablesVRelations, TableEdit>
	{
		#region Ctor

        public TableEditForm() { }
		#endregion
	}
}
