/*
 * Builds a summary control for reference-constraint view rows and a form that hosts it. The static
 * constructor fills one shared data-source collection with three entries: the constraint's own
 * details, and two table-column details entries, one for the column the constraint starts from and
 * one for the column it points to. Each instance passes the collection and view name to its base,
 * and the form adds nothing.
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
    /// Summary overview control to display REF_CONSTRAINS_V instances.
    /// </summary>
    public class RefConstraintSummary : SummaryBase<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations> dataSources;

        /// <summary>
        /// Runs once, before first use, so both column entries exist before any instance is built.
        /// </summary>
        static RefConstraintSummary()
        {
            dataSources = new DataSourceableCollection<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>();

            var detailsRct = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.RefConstraintDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47448) != 0,
                Lookups.EntityRelationHolder.Value);

            // The same details type is registered twice; the two entries differ only in their
            // relation and flag, keyed on the from-column id here and on the to-column id below.
            var fromTcnIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.TableColumnDetails>(
                FenladexRefConstraintsVRelations.Current.RctFromFenladexTableColumnsVUsingTcnFromId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47452) != 0);

            var toTcnIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.TableColumnDetails>(
                FenladexRefConstraintsVRelations.Current.RctFromFenladexTableColumnsVUsingTcnToId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47456) != 0);
        }
        #endregion

        #region Factory
        public RefConstraintSummary() : base(dataSources, "REF_CONSTRAINTS_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display REF_CONSTRAINS_V instances.
    /// </summary>
    public class RefConstraintSummaryForm : SummaryBaseForm<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations, RefConstraintSummary>
    {
    }
}
