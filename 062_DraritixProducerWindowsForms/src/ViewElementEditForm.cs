/*
 * Closes the generic details edit form over the view elements view's collection, entity, factory,
 * fields and relations types, with ViewElementEdit as the last type argument; it adds no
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
	/// View view element.
	/// </summary>
	public class ViewElementEditForm : DetailsEditBaseForm<FenladexViewElementsVCollection, FenladexViewElementsVEntity, FenladexViewElementsVFactory, FenladexViewElementsVFields, FenladexViewElementsVRelations, ViewElementEdit>
	{
		#region Ctor

        public ViewElementEditForm() { }
		#endregion
	}
}
