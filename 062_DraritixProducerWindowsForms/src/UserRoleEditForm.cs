/*
 * Closes the generic details edit form over the user roles view's collection, entity, factory,
 * fields and relations types, with UserRoleEdit as the last type argument; it adds no behaviour.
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
	public class UserRoleEditForm : DetailsEditBaseForm<FenladexUserRolesVCollection, FenladexUserRolesVEntity, FenladexUserRolesVFactory, FenladexUserRolesVFields, FenladexUserRolesVRelations, UserRoleEdit>
	{
		#region Ctor

        public UserRoleEditForm() { }
		#endregion
	}
}
