/*
 * Declares the application summary, whose panes come from one list that the static constructor
 * builds once per type. Every instance hands that list, with the name "Application", to
 * SummaryBase. The list holds the application's own details and then nine lists, each reached from
 * the application through a relation on its id.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Summary screen for an application: its own details, then the languages, users, modules,
    /// tables, views, codes, glossaries, datasets and server pages that belong to it (the panes its
    /// lists look for under an ApplicationSummary).
    /// </summary>
    public class ApplicationSummary : SummaryBase<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>
    {
        /// <summary>
        /// Shared by all instances, so a change to it affects every summary. It is filled only in
        /// the static constructor.
        /// </summary>
        static DataSourceableCollection<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations> dataSources;

        /// <summary>
        /// Shared static pane list; the application's own details come first.
        /// </summary>
        static ApplicationSummary()
        {
            dataSources = new DataSourceableCollection<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>();

            dataSources.AddEntity<ApplicationDetails>();
            // Each entry from here on pairs a list control with the relation that selects its rows
            // for the application shown.
            dataSources.AddCollectionUsingRelation<ApplicationLanguageList>(FenladexApplicationsVRelations.Current.ApnToFenladexApnLanguagesVUsingApnId);
            dataSources.AddCollectionUsingRelation<ApplicationUserList>(FenladexApplicationsVRelations.Current.ApnToFenladexApplicationUsersVUsingApnId);
            dataSources.AddCollectionUsingRelation<ModuleList>(FenladexApplicationsVRelations.Current.ApnToFenladexModulesVUsingApnId);
            dataSources.AddCollectionUsingRelation<TableList>(FenladexApplicationsVRelations.Current.ApnToFenladexTablesVUsingApnId);
            dataSources.AddCollectionUsingRelation<ViewList>(FenladexApplicationsVRelations.Current.ApnToFenladexViewsVUsingApnId);
            dataSources.AddCollectionUsingRelation<CodeList>(FenladexApplicationsVRelations.Current.ApnToFenladexCodesVUsingApnId);
            dataSources.AddCollectionUsingRelation<GlossaryList>(FenladexApplicationsVRelations.Current.ApnToFenladexGlossariesVUsingApnId);
            dataSources.AddCollectionUsingRelation<DatasetList>(FenladexApplicationsVRelations.Current.ApnToFenladexDatasetsVUsingApnId);
            dataSources.AddCollectionUsingRelation<ServerPageList>(FenladexApplicationsVRelations.Current.ApnToFenladexServerPagesVUsingApnId);
        }

        /// <summary>
        /// Passes the shared list, so creating another summary does not rebuild it.
        /// </summary>
        public ApplicationSummary() : base(dataSources, "Application")
        {
        }
    }
}
