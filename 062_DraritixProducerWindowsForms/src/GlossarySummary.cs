/*
 * Builds a summary control for glossary view rows and a form that hosts it. The static constructor
 * registers three entries in one shared data-source collection: the glossary's own details, its
 * application reached through the application-id relation, and its glossary-term list reached
 * through the glossary-id relation. Every control instance hands this collection and the view name
 * to its base, and the form adds nothing of its own.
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
    /// Summary overview control to display FENLADEX_Glossaries_V instances.
    /// </summary>
    public class GlossarySummary : SummaryBase<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations> dataSources;

        /// <summary>
        /// Runs once, before first use, so the shared collection holds all three entries before any
        /// control is built.
        /// </summary>
        static GlossarySummary()
        {
            dataSources = new DataSourceableCollection<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations>();

            var detailsGsy = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.GlossaryDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47496) != 0,
                Lookups.EntityRelationHolder.Value);

            // The application is added as a single entity rather than a collection, following the
            // relation from the glossary to the application id.
            var apnIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ApplicationDetails>(
                FenladexGlossariesVRelations.Current.GsyFromFenladexApplicationsVUsingApnId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47500) != 0);

            // Terms are added as a collection, through the relation keyed on the glossary id.
            var collectionGtm = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.GlossaryTermList>(
                FenladexGlossariesVRelations.Current.GsyToFenladexGlossaryTermsVUsingGsyId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47504) != 0);
        }
        #endregion

        #region Factory
        public GlossarySummary() : base(dataSources, "Glossaries_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_Glossaries_V instances.
    /// </summary>
    public class GlossarySummaryForm : SummaryBaseForm<FenladexGlossariesVCollection, FenladexGlossariesVEntity, FenladexGlossariesVFactory, FenladexGlossariesVFields, FenladexGlossariesVRelations, GlossarySummary>
    {
    }
}
