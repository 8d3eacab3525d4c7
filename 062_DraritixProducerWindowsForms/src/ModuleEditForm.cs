/*
 * Closes the generic details edit form over the modules view's collection, entity, factory, fields
 * and relations types, with ModuleEdit as the last type argument; the empty constructor adds no
 * behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Reflection;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Producer Module Edit.
	/// </summary>
	public class ModuleEditForm : DetailsEditBaseForm<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations, ModuleEdit>
	{
		#region Ctor

        public ModuleEditForm() { }
		#endregion
	}
}
