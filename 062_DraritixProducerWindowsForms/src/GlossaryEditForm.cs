/*
 * Closes the generic details edit form over the glossaries view's collection, entity, factory,
 * fields and relations types, with GlossaryEdit as the last type argument; it adds no behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View glossary.
	/// </summary>
	public class GlossaryEditForm : DetailsEditBaseForm<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations, GlossaryEdit>
	{
		#region Ctor

        public GlossaryEditForm() { }
		#endregion
	}
}
