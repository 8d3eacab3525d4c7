/*
 * Builds the summary for application language records. A single static set of detail and list
 * sources is built once for this type. Every instance hands that set to SummaryBase along with the
 * title "Languages".
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class ApplicationLanguageSummary : SummaryBase<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>
    {
        /// <summary>
        /// Static, so all summaries of this type share one set of sources instead of building their
        /// own.
        /// </summary>
        static DataSourceableCollection<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations> dataSources;

        static ApplicationLanguageSummary()
        {
            dataSources = new DataSourceableCollection<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>();

            // Language details, application details and the translation list are reached through
            // relations of the application language view; ApplicationLanguageDetails and
            // SettingsList are registered without a relation.
            dataSources.AddEntityUsingRelation<LanguageDetails>(FenladexApnLanguagesVRelations.Current.AleFromFenladexLanguagesVUsingLgeId);
            dataSources.AddEntity<ApplicationLanguageDetails>();
            dataSources.AddEntityUsingRelation<ApplicationDetails>(FenladexApnLanguagesVRelations.Current.AleFromFenladexApplicationsVUsingApnId);
            dataSources.AddCollectionUsingRelation<TranslationList>(FenladexApnLanguagesVRelations.Current.AleToFenladexTranslationsVUsingAleId);
            dataSources.AddCollection<SettingsList>();
        }

        public ApplicationLanguageSummary() : base(dataSources, "Languages")
        {
        }
    }
}
