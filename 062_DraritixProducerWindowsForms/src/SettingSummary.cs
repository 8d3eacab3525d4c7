/*
 * Builds a summary control for settings view rows and a form that hosts it. The static constructor
 * registers two entries in one shared data-source collection: the setting's own details, and its
 * language, reached through the language-id relation. Each control passes that collection and the
 * view name to its base, and the form inherits everything.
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
    /// Summary overview control to display FENLADEX_SETTINGS_V instances.
    /// </summary>
    public class SettingsSummary : SummaryBase<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations>
    {
        #region Statics
        private static DataSourceableCollection<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations> dataSources;

        /// <summary>
        /// Executes once, before the first SettingsSummary is created; a failure here makes each
        /// later use of the type throw.
        /// </summary>
        static SettingsSummary()
        {
            dataSources = new DataSourceableCollection<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations>();

            var detailsStg = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.SettingsDetails>(null, null,
                Lookups.EmbeddedDataReader.ReadInt32(47460) != 0,
                Lookups.EntityRelationHolder.Value);

            // A single language entry is linked through the language-id relation, and its flag is
            // on for any nonzero stored value.
            var lgeIdInstance = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.LanguageDetails>(
                FenladexSettingsVRelations.Current.StgFromFenladexLanguagesVUsingLgeId,
                null, null, Lookups.EmbeddedDataReader.ReadInt32(47464) != 0);
        }
        #endregion

        #region Factory
        public SettingsSummary() : base(dataSources, "SETTINGS_V")
        {
        }
        #endregion
    }

    /// <summary>
    /// Summary overview form to display FENLADEX_SETTINGS_V instances.
    /// </summary>
    public class SettingsSummaryForm : SummaryBaseForm<FenladexSettingsVCollection, FenladexSettingsVEntity, FenladexSettingsVFactory, FenladexSettingsVFields, FenladexSettingsVRelations, SettingsSummary>
    {
    }
}
