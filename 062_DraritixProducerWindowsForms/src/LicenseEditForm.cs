/*
 * Closes the generic details edit form over the licenses view's collection, entity, factory,
 * fields and relations types, with LicenseEdit as the last type argument; it adds no behaviour.
 */
using Draritix.Producer.Data;
using System.Windows.Forms;
using Draritix.Data;
using System.Xml.Serialization;
using System.Resources;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// View license.
	/// </summary>
	public class LicenseEditForm : DetailsEditBaseForm<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations, LicenseEdit>
	{
		#region Ctor

        public LicenseEditForm() { }
		#endregion
	}
}
