/*
 * Builds a summary control for interaction view rows and a form that hosts it. Its shared
 * data-source collection holds only the row's own details, with no related entities or lists, so
 * the summary has a single entry. Each instance passes that collection and the view name to its
 * base, and the form inherits all behaviour.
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
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Broker;
using Microsoft.SqlServer.Management.Smo.Wmi;
using Microsoft.SqlServer.Management.Sdk.Sfc;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Summary overview control to display FENLADEX_INTERACTIONS_V instances.
    /// </summary>
    public class InteractionSummary : SummaryBase<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations> dataSources;

        /// <summary>
        /// Built once, before the first instance, and shared by all of them.
        /// </summary>
        static InteractionSummary()
        {
            dataSources = new DataSourceableCollection<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations>();

            // Any nonzero value read here turns the flag on and 0 turns it off; the shared
            // relation holder is passed along with it.
            var detailsIin = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.InteractionDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47476) != 0,
                Lookups.EntityRelationHolder.Value);
        }
        #endregion

        #region Factory
        public InteractionSummary() : base(dataSources, "INTERACTIONS_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_INTERACTIONS_V instances.
    /// </summary>
    public class InteractionSummaryForm : SummaryBaseForm<FenladexInteractionsVCollection, FenladexInteractionsVEntity, FenladexInteractionsVFactory, FenladexInteractionsVFields, FenladexInteractionsVRelations, InteractionSummary>
    {
    }
}
