/*
 * Closes the generic details edit form over the module parameters view's collection, entity,
 * factory, fields and relations types, with ModuleParameterEdit as the last type argument; the
 * empty constructor adds no behaviour of its own.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View parameter.
	/// </summary>
	public class ModuleParameterEditForm : DetailsEditBaseForm<FenladexModuleParametersVCollection, FenladexModuleParametersVEntity, FenladexModuleParametersVFactory, FenladexModuleParametersVFields, FenladexModuleParametersVRelations, ModuleParameterEdit>
	{
		#region Ctor

        public ModuleParameterEditForm() { }
		#endregion
	}
}
