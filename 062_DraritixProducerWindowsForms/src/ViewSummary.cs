/*
 * Defines the view summary screen and its form, registering once per type the detail and list
 * controls offered for a view row.
 */
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
    public class ViewSummary : SummaryBase<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations>
	{
		private static DataSourceableCollection<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations> dataSources;

		/// <summary>
		/// This runs once before first use, so all ViewSummary instances share one list. Seven
		/// entries are added in the order shown, all marked default, and ViewDetails is the only
		/// one added without a relation. ModuleDetails and ModuleViewUsageList are reached here
		/// through view-side relations.
		/// </summary>
		static ViewSummary()
		{
			dataSources = new DataSourceableCollection<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations>();
			
		dataSources.AddEntityUsingRelation<ApplicationDetails>(
			FenladexViewsVRelations.Current.ViwFromFenladexApplicationsVUsingApnId, isDefault: true);

		dataSources.AddEntity<ViewDetails>(isDefault: true);

		dataSources.AddCollectionUsingRelation<ViewElementList>(
			FenladexViewsVRelations.Current.ViwToFenladexViewElementsVUsingViwId, isDefault: true);

		dataSources.AddCollectionUsingRelation<ViewColumnList>(
			FenladexViewsVRelations.Current.ViwToFenladexViewColumnsVUsingViwId, isDefault: true);

		dataSources.AddEntityUsingRelation<ModuleDetails>(
			FenladexViewsVRelations.Current.ViwFromFenladexModulesVUsingMdePeId, isDefault: true);

		dataSources.AddCollectionUsingRelation<ModuleViewUsageList>(
			FenladexViewsVRelations.Current.ViwToFenladexModuleViewUsagesVUsingViwId, isDefault: true);

		dataSources.AddCollectionUsingRelation<DatasetMappingList>(
			FenladexViewsVRelations.Current.ViwToFenladexDatasetMappingsVUsingViwId, isDefault: true);

		}

		/// <summary>
		/// Hands the shared list and a translated string from the data context to the base
		/// constructor.
		/// </summary>
		public ViewSummary() 
            : base(dataSources, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_views)
		{
		}
    }

    /// <summary>
    /// Behaviour comes entirely from SummaryBaseForm, with ViewSummary as its last type argument.
    /// </summary>
    public class ViewSummaryForm : SummaryBaseForm<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations, ViewSummary>
    {
        public ViewSummaryForm()
        {
        }
    }
}
