/*
 * Builds a summary control for index view rows and a form that hosts it. The static constructor
 * fills one shared data-source collection with three entries: the index's own details, its table
 * through the table-id relation, and its list of index columns through the index-id relation.
 * Every control passes the collection and view name to its base, and the form adds no code.
 */
using System.ComponentModel.Design;
using Draritix.Producer.Windows.Forms.Lists;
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
    /// Summary overview control to display FENLADEX_Indexes_V instances.
    /// </summary>
    public class IndexSummary : SummaryBase<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations> dataSources;

        /// <summary>
        /// Runs once, before first use; if a read here fails, the type is left unusable and each
        /// later access throws TypeInitializationException.
        /// </summary>
        static IndexSummary()
        {
            dataSources = new DataSourceableCollection<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations>();

            var detailsIdx = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.IndexDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47520) != 0,
                Lookups.EntityRelationHolder.Value);

            // The table is a single related entity, whereas the index columns below form a
            // collection keyed on the index id.
            var tbeIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.TableDetails>(
                FenladexIndexesVRelations.Current.IdxFromFenladexTablesVUsingTbeId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47524) != 0);

            // Each flag compares a stored Int32 with zero, so only 0 gives false.
            var collectionIcn = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.IndexColumnList>(
                FenladexIndexesVRelations.Current.IdxToFenladexIndexColumnsVUsingIdxId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47528) != 0);
        }
        #endregion

        #region Factory
        public IndexSummary() : base(dataSources, "Indexes_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_Indexes_V instances.
    /// </summary>
    public class IndexSummaryForm : SummaryBaseForm<FenladexIndexesVCollection, FenladexIndexesVEntity, FenladexIndexesVFactory, FenladexIndexesVFields, FenladexIndexesVRelations, IndexSummary>
    {
    }
}
