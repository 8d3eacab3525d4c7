/*
 * Closes the generic details edit form over the module languages view's collection, entity,
 * factory, fields and relations types, with ModuleLanguageEdit as the last type argument; it adds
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
	/// View language.
	/// </summary>
	public class ModuleLanguageEditForm : DetailsEditBaseForm<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVFactory, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations, ModuleLanguageEdit>
	{
		#region Ctor

        public ModuleLanguageEditForm() { }
		#endregion
	}
}
