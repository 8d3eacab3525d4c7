/*
 * Builds a summary control for glossary-term view rows and a form that hosts it. The static
 * constructor fills one shared data-source collection with the term's own details and its
 * glossary, found through the glossary-id relation. Each entry gets a flag read from embedded
 * data. Instances pass that collection and the view name to their base, and the form is an empty
 * specialisation of its generic base.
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
    /// Summary overview control to display FENLADEX_GlossaryTerms_V instances.
    /// </summary>
    public class GlossaryTermSummary : SummaryBase<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations> dataSources;

        /// <summary>
        /// Filled once, after which every GlossaryTermSummary shares the same two entries.
        /// </summary>
        static GlossaryTermSummary()
        {
            dataSources = new DataSourceableCollection<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations>();

            // This entity entry receives the shared relation holder, while the glossary entry
            // below is given its relation directly.
            var detailsGtm = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.GlossaryTermDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47488) != 0,
                Lookups.EntityRelationHolder.Value);

            // A stored 0 at this read turns the flag off, and any other value turns it on.
            var gsyIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.GlossaryDetails>(
                FenladexGlossaryTermsVRelations.Current.GtmFromFenladexGlossariesVUsingGsyId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47492) != 0);
        }
        #endregion

        #region Factory
        public GlossaryTermSummary() : base(dataSources, "GlossaryTerms_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_GlossaryTerms_V instances.
    /// </summary>
    public class GlossaryTermSummaryForm : SummaryBaseForm<FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVFactory, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations, GlossaryTermSummary>
    {
    }
}
