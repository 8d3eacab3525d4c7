/*
 * Closes the generic details edit form over the settings view's collection, entity, factory,
 * fields and relations types, with SettingsEdit as the last type argument; it adds no behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View setting.
	/// </summary>
	public class SettingsEditForm : DetailsEditBaseForm<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations, SettingsEdit>
	{
		#region Ctor

        public SettingsEditForm() { }
		#endregion
	}
}
