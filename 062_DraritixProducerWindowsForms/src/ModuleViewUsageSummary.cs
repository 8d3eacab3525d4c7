/*
 * Builds the "Module View Usage" summary. A static constructor fills one shared collection with
 * three single entries: the usage's own details, the module it belongs to and the view it uses.
 * The last two are each found through a relation on the matching id. The collection is ready
 * before the first instance passes it, with its caption, to SummaryBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class ModuleViewUsageSummary : SummaryBase<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// This field is static and private, and only the static constructor assigns it. Every
		/// instance therefore hands the same object to the base class.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static ModuleViewUsageSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations>();
			// The usage record's own details are added first, with no relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.ModuleViewUsageDetails>(null, null, true, SummaryMenuStyle.Insert);
			// The module is added as one related entity, not a list, through the module-id
			// relation.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations> entity_module = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ModuleDetails>(Draritix.Producer.Data.FenladexModuleViewUsagesVRelations.Current.MveFromFenladexModulesVUsingMdeId, null, null, true);
			// The view is added the same way, through its own view-id relation. Its Add call runs
			// after the module's.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations> entity_view = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ViewDetails>(Draritix.Producer.Data.FenladexModuleViewUsagesVRelations.Current.MveFromFenladexViewsVUsingViwId, null, null, true);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="ModuleViewUsageSummary"/> instance.
		/// </summary>
		public ModuleViewUsageSummary() : base(dataSources, "Module View Usage")
		{
		}
		#endregion
	}
}
