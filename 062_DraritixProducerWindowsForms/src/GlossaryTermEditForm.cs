/*
 * Closes the generic details edit form over the glossary terms view's collection, entity, factory,
 * fields and relations types, with GlossaryTermEdit as the last type argument; it adds no
 * behaviour of its own.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View glossary term.
	/// </summary>
	public class GlossaryTermEditForm : DetailsEditBaseForm<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations, GlossaryTermEdit>
	{
		#region Ctor

        public GlossaryTermEditForm() { }
		#endregion
	}
}
