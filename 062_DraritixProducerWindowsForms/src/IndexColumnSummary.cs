/*
 * Builds a summary control for index-column view rows and a form that hosts it. A static
 * constructor fills one shared data-source collection with three entries: the column's own
 * details, and two single related entities. These are the index, reached through the index-id
 * relation, and the table column, reached through the table-column-id relation. Each instance
 * hands the collection and view name to its base, and the form inherits everything.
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
    /// Summary overview control to display FENLADEX_IndexColumns_V instances.
    /// </summary>
    public class IndexColumnSummary : SummaryBase<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations>
    {
        #region Statics
        /// <summary>
        /// Static, so every instance sees the same three entries and they are built only once.
        /// </summary>
        private static DataSourceableCollection<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations> dataSources;

        static IndexColumnSummary()
        {
            dataSources = new DataSourceableCollection<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations>();

            var detailsIcn = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.IndexColumnDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47508) != 0,
                Lookups.EntityRelationHolder.Value);

            // Both related entries are single entities, each reached through its own key relation,
            // and each takes its flag from a separate read.
            var idxIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.IndexDetails>(
                FenladexIndexColumnsVRelations.Current.IcnFromFenladexIndexesVUsingIdxId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47512) != 0);

            var tcnIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.TableColumnDetails>(
                FenladexIndexColumnsVRelations.Current.IcnFromFenladexTableColumnsVUsingTcnId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47516) != 0);
        }
        #endregion

        #region Factory
        /// <summary>
        /// The static constructor has already run when this executes, so the dataSources passed to
        /// the base is filled.
        /// </summary>
        public IndexColumnSummary() : base(dataSources, "IndexColumns_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_IndexColumns_V instances.
    /// </summary>
    public class IndexColumnSummaryForm : SummaryBaseForm<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations, IndexColumnSummary>
    {
    }
}
