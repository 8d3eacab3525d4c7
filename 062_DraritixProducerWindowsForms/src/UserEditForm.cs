/*
 * Closes the generic details edit form over the users view's collection, entity, factory, fields
 * and relations types, with UserEdit as the last type argument; no added behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View user.
	/// </summary>
	public class UserEditForm : DetailsEditBaseForm<FenladexUsersVCollection, FenladexUsersVEntity, FenladexUsersVFactory, FenladexUsersVFields, FenladexUsersVRelations, UserEdit>
	{
		#region Ctor

        public UserEditForm() { }
		#endregion
	}
}
