/*
 * Closes the generic details edit form over the view columns view's collection, entity, factory,
 * fields and relations types, with ViewColumnEdit as the last type argument; it adds no behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View view column.
	/// </summary>
	public class ViewColumnEditForm : DetailsEditBaseForm<FenladexViewColumnsVCollection, FenladexViewColumnsVEntity, FenladexViewColumnsVFactory, FenladexViewColumnsVFields, FenladexViewColumnsVRelations, ViewColumnEdit>
	{
		#region Ctor

        public ViewColumnEditForm() { }
		#endregion
	}
}
