/*
 * Closes the generic details edit form over the index columns view's collection, entity, factory,
 * fields and relations types, with IndexColumnEdit as the last type argument; it adds no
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
	/// View index column.
	/// </summary>
	public class IndexColumnEditForm : DetailsEditBaseForm<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations, IndexColumnEdit>
	{
		#region Ctor

        public IndexColumnEditForm() { }
		#endregion
	}
}
