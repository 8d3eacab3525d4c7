/*
 * Closes the generic details edit form over the role functions view's collection, entity, factory,
 * fields and relations types, with RoleFunctionEdit as the last type argument; it adds no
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
	/// View function.
	/// </summary>
	public class RoleFunctionEditForm : DetailsEditBaseForm<FenladexRoleFunctionsVCollection, FenladexRoleFunctionsVEntity, FenladexRoleFunctionsVFactory, FenladexRoleFunctionsVFields, FenladexRoleFunctionsVRelations, RoleFunctionEdit>
	{
		#region Ctor

        public RoleFunctionEditForm() { }
		#endregion
	}
}
