/*
 * Defines the module summary screen and its form by registering, once per type, the detail and
 * list controls that the summary offers for a module row.
 */
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class ModuleSummary : SummaryBase<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations>
	{
		private static DataSourceableCollection<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations> dataSources;

		/// <summary>
		/// This runs once before first use, so every ModuleSummary instance gets the same list
		/// object. Six entries are added in the order shown, all marked default, and ModuleDetails
		/// is the only one added without a relation.
		/// </summary>
		static ModuleSummary()
		{
			dataSources = new DataSourceableCollection<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations>();
			
		dataSources.AddEntityUsingRelation<ApplicationDetails>(
			FenladexModulesVRelations.Current.MdeFromFenladexApplicationsVUsingApnId, isDefault: true);

		dataSources.AddEntityUsingRelation<ModuleLanguageDetails>(
			FenladexModulesVRelations.Current.MdeFromFenladexModuleLanguagesVUsingMleId, isDefault: true);

		dataSources.AddEntity<ModuleDetails>(isDefault: true);

		dataSources.AddCollectionUsingRelation<ModuleParameterList>(
			FenladexModulesVRelations.Current.MdeToFenladexModuleParametersVUsingMdeId, isDefault: true);

		dataSources.AddCollectionUsingRelation<ModuleViewUsageList>(
			FenladexModulesVRelations.Current.MdeToFenladexModuleViewUsagesVUsingMdeId, isDefault: true);

		dataSources.AddCollectionUsingRelation<ViewList>(
			FenladexModulesVRelations.Current.MdeToFenladexViewsVUsingMdePeId, isDefault: true);

		}

		/// <summary>
		/// Passes the shared list and a translated string from the data context to the base
		/// constructor.
		/// </summary>
		public ModuleSummary() 
            : base(dataSources, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_modules)
		{
		}
    }

    /// <summary>
    /// All behaviour comes from SummaryBaseForm, with ModuleSummary supplied as its last type
    /// argument.
    /// </summary>
    public class ModuleSummaryForm : SummaryBaseForm<FenladexModulesVCollection, FenladexModulesVEntity, FenladexModulesVFactory, FenladexModulesVFields, FenladexModulesVRelations, ModuleSummary>
    {
        public ModuleSummaryForm()
        {
        }
    }
}
