/*
 * Closes the generic details edit form over the indexes view's collection, entity, factory, fields
 * and relations types, with IndexEdit as the last type argument; no added behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View index.
	/// </summary>
	public class IndexEditForm : DetailsEditBaseForm<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations, IndexEdit>
	{
		#region Ctor

        public IndexEditForm() { }
		#endregion
	}
}
