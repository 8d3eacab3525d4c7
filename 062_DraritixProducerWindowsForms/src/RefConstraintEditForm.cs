/*
 * Closes the generic details edit form over the reference constraints view's collection, entity,
 * factory, fields and relations types, with RefConstraintEdit as the last type argument; it adds
 * no behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View reference constraint.
	/// </summary>
	public class RefConstraintEditForm : DetailsEditBaseForm<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations, RefConstraintEdit>
	{
		#region Ctor

        public RefConstraintEditForm() { }
		#endregion
	}
}
