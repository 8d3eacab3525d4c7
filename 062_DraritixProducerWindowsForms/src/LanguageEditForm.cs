/*
 * Closes the generic details edit form over the languages view's collection, entity, factory,
 * fields and relations types, with LanguageEdit as the last type argument; it adds no behaviour.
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
	public class LanguageEditForm : DetailsEditBaseForm<FenladexLanguagesVCollection, FenladexLanguagesVEntity, FenladexLanguagesVFactory, FenladexLanguagesVFields, FenladexLanguagesVRelations, LanguageEdit>
	{
		#region Ctor

        public LanguageEditForm() { }
		#endregion
	}
}
