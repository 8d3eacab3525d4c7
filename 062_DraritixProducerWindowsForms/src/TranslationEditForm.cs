/*
 * Closes the generic details edit form over the translations view's collection, entity, factory,
 * fields and relations types, with TranslationEdit as the last type argument; it adds no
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
	/// View translation.
	/// </summary>
	public class TranslationEditForm : DetailsEditBaseForm<FenladexTranslationsVCollection, FenladexTranslationsVEntity, FenladexTranslationsVFactory, FenladexTranslationsVFields, FenladexTranslationsVRelations, TranslationEdit>
	{
		#region Ctor

        public TranslationEditForm() { }
		#endregion
	}
}
