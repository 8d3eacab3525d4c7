/*
 * Closes the generic details edit form over the interactions view's collection, entity, factory,
 * fields and relations types, with InteractionEdit as the last type argument; it adds no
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
	/// View interaction.
	/// </summary>
	public class InteractionEditForm : DetailsEditBaseForm<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations, InteractionEdit>
	{
		#region Ctor

        public InteractionEditForm() { }
		#endregion
	}
}
