/*
 * Builds a summary control for function view rows and a form that hosts it. A static constructor
 * fills one shared data-source collection with two entries: a details entry for the row itself,
 * and a role-function list linked through the function-id relation. Each control passes that
 * collection and the view name to its base, and the form gets all its behaviour from its generic
 * base.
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
    /// Summary overview control to display FENLADEX_FUNCTIONS_V instances.
    /// </summary>
    public class FunctionSummary : SummaryBase<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations>
    {
        #region Statics
        /// <summary>
        /// One collection shared by every instance and filled once, in the static constructor.
        /// </summary>
        private static DataSourceableCollection<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations> dataSources;

        /// <summary>
        /// Runs before the first instance exists, so dataSources is already filled when the
        /// instance constructor passes it on; if a read here throws, the type cannot be used
        /// afterwards.
        /// </summary>
        static FunctionSummary()
        {
            dataSources = new DataSourceableCollection<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations>();

            // Each flag is true for any nonzero stored value, so 0 gives false and 1 or -1 gives
            // true.
            var detailsFtn = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.FunctionDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47480) != 0,
                Lookups.EntityRelationHolder.Value);

            var collectionRfn = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.RoleFunctionList>(
                FenladexFunctionsVRelations.Current.FtnToFenladexRoleFunctionsVUsingFtnId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47484) != 0);
        }
        #endregion

        #region Factory
        public FunctionSummary() : base(dataSources, "FUNCTIONS_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_FUNCTIONS_V instances.
    /// </summary>
    public class FunctionSummaryForm : SummaryBaseForm<FenladexFunctionsVCollection, FenladexFunctionsVEntity, FenladexFunctionsVFactory, FenladexFunctionsVFields, FenladexFunctionsVRelations, FunctionSummary>
    {
    }
}
