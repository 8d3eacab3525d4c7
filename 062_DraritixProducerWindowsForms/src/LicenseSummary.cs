/*
 * Builds a summary control for license view rows and a form that hosts it. The static constructor
 * registers two entries in one shared data-source collection: the license's own details and a
 * license-usage list, each with a flag read from embedded data. Instances hand that collection and
 * the view name to their base, and the form has no code of its own.
 */
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinScrollBar;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Broker;
using Microsoft.SqlServer.Management.Smo.Wmi;
using Microsoft.SqlServer.Management.Sdk.Sfc;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Summary overview control to display FENLADEX_LICENSES_V instances.
    /// </summary>
    public class LicenseSummary : SummaryBase<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations> dataSources;

        /// <summary>
        /// Runs once, and all instances share the resulting entries.
        /// </summary>
        static LicenseSummary()
        {
            dataSources = new DataSourceableCollection<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations>();

            var detailsLgs = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.LicenseDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47468) != 0,
                Lookups.EntityRelationHolder.Value);

            // The usage list is added with AddCollection and the shared relation holder rather
            // than through a named relation, so no key relation from license to usage is given
            // here.
            var collectionLge = dataSources.AddCollection<Draritix.Producer.Windows.Forms.Lists.LicenseUsageList>(null,
                null, Lookups.EmbeddedDataReader.ReadInt32(47472) != 0, Lookups.EntityRelationHolder.Value);
        }
        #endregion

        #region Factory
        public LicenseSummary() : base(dataSources, "LICENSES_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_LICENSES_V instances.
    /// </summary>
    public class LicenseSummaryForm : SummaryBaseForm<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations, LicenseSummary>
    {
    }
}
