/*
 * Builds the "Module Language" summary. A static constructor fills one shared collection with a
 * details entry for the module language record and a list of modules linked through its id. The
 * collection is filled once, before any instance exists. Each instance then passes it, with its
 * caption, to SummaryBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class ModuleLanguageSummary : SummaryBase<Draritix.Producer.Data.FenladexModuleLanguagesVCollection, Draritix.Producer.Data.FenladexModuleLanguagesVEntity, Draritix.Producer.Data.FenladexModuleLanguagesVFactory, Draritix.Producer.Data.FenladexModuleLanguagesVFields, Draritix.Producer.Data.FenladexModuleLanguagesVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// There is one collection for the whole type, and every instance passes it to its base
		/// constructor.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexModuleLanguagesVCollection, Draritix.Producer.Data.FenladexModuleLanguagesVEntity, Draritix.Producer.Data.FenladexModuleLanguagesVFactory, Draritix.Producer.Data.FenladexModuleLanguagesVFields, Draritix.Producer.Data.FenladexModuleLanguagesVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static ModuleLanguageSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexModuleLanguagesVCollection, Draritix.Producer.Data.FenladexModuleLanguagesVEntity, Draritix.Producer.Data.FenladexModuleLanguagesVFactory, Draritix.Producer.Data.FenladexModuleLanguagesVFields, Draritix.Producer.Data.FenladexModuleLanguagesVRelations>();
			// The record's own details are added first, through AddEntity with no relation and
			// with SummaryMenuStyle.Insert, as in the other summaries.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleLanguagesVCollection, Draritix.Producer.Data.FenladexModuleLanguagesVEntity, Draritix.Producer.Data.FenladexModuleLanguagesVFactory, Draritix.Producer.Data.FenladexModuleLanguagesVFields, Draritix.Producer.Data.FenladexModuleLanguagesVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.ModuleLanguageDetails>(null, null, true, SummaryMenuStyle.Insert);
			// The module list is the only related source here. It is joined by the relation named
			// for the module language id.
			DataSourceableEntity<Draritix.Producer.Data.FenladexModuleLanguagesVCollection, Draritix.Producer.Data.FenladexModuleLanguagesVEntity, Draritix.Producer.Data.FenladexModuleLanguagesVFactory, Draritix.Producer.Data.FenladexModuleLanguagesVFields, Draritix.Producer.Data.FenladexModuleLanguagesVRelations> collection_modules = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.ModuleList>(Draritix.Producer.Data.FenladexModuleLanguagesVRelations.Current.MleToFenladexModulesVUsingMleId, null, null, true);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="ModuleLanguageSummary"/> instance.
		/// </summary>
		public ModuleLanguageSummary() : base(dataSources, "Module Language")
		{
		}
		#endregion
	}
}
