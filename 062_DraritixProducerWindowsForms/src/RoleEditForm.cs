/*
 * Closes the generic details edit form over the roles view's collection, entity, factory, fields
 * and relations types, with RoleEdit as the last type argument; no added behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View role.
	/// </summary>
	public class RoleEditForm : DetailsEditBaseForm<FenladexRolesVCollection, FenladexRolesVEntity, FenladexRolesVFactory, FenladexRolesVFields, FenladexRolesVRelations, RoleEdit>
	{
		#region Ctor

        public RoleEditForm() { }
		#endregion
	}
}
