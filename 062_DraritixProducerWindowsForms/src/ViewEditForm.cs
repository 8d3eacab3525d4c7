/*
 * Closes the generic details edit form over the views view's collection, entity, factory, fields
 * and relations types, with ViewEdit as the last type argument; no added behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Edit view.
	/// </summary>
	public class ViewEditForm : DetailsEditBaseForm<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations, ViewEdit>
	{
		#region Ctor

        public ViewEditForm() { }
		#endregion
	}
}
