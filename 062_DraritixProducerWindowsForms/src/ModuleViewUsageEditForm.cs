/*
 * Closes the generic details edit form over the module view usages view's collection, entity,
 * factory, fields and relations types, with ModuleViewUsageEdit as the last type argument; it adds
 * no behaviour of its own.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View view usage.
	/// </summary>
	public class ModuleViewUsageEditForm : DetailsEditBaseForm<FenladexModuleViewUsagesVCollection, FenladexModuleViewUsagesVEntity, FenladexModuleViewUsagesVFactory, FenladexModuleViewUsagesVFields, FenladexModuleViewUsagesVRelations, ModuleViewUsageEdit>
	{
		#region Ctor

        public ModuleViewUsageEditForm() { }
		#endregion
	}
}
