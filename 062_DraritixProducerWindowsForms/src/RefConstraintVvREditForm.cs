/*
 * Uses the same reference constraints view types as RefConstraintEditForm and differs from it only
 * in taking RefConstraintVvREdit as the last type argument; nothing else is added.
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
	public class RefConstraintVvREditForm : DetailsEditBaseForm<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations, RefConstraintVvREdit>
	{
		#region Ctor

        public RefConstraintVvREditForm() { }
		#endregion
	}
}
