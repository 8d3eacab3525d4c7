/*
 * Builds the "Language" summary. A static constructor fills one shared data-source collection for
 * the language view types. The collection gets a details entry for the language itself, then three
 * lists that are reached through relations on the language id: application languages, applications
 * and settings. C# runs the static constructor once, before the first instance is created, so the
 * collection is already filled when each instance passes it to SummaryBase together with its
 * caption.
 */
namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// The five type arguments are the collection, entity, factory, fields and relations types of
	/// the language view. The static field and LanguageSummaryForm must use the same five, or the
	/// generic types will not line up.
	/// </summary>
	public class LanguageSummary : SummaryBase<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// This field is static, so one collection is built once and every LanguageSummary instance
		/// shares it. It is private and is assigned only in the static constructor.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static LanguageSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations>();
			// The language's own details entry is added first, through AddEntity with no relation.
			// It is the only entry in this summary that is given SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.LanguageDetails>(null, null, true, SummaryMenuStyle.Insert);
			// Each list is tied to the current language through a relation read from the relations
			// type's Current instance. To add another related list, repeat this call with the new
			// list type and its relation.
			DataSourceableEntity<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations> collection_application_languages = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.ApplicationLanguageList>(Draritix.Producer.Data.FenladexLanguagesVRelations.Current.LgeToFenladexApnLanguagesVUsingLgeId, null, null, true);
			DataSourceableEntity<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations> collection_applications = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.ApplicationList>(Draritix.Producer.Data.FenladexLanguagesVRelations.Current.LgeToFenladexApplicationsVUsingLgeId, null, null, true);
			DataSourceableEntity<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations> collection_settings = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.SettingsList>(Draritix.Producer.Data.FenladexLanguagesVRelations.Current.LgeToFenladexSettingsVUsingLgeId, null, null, true);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="LanguageSummary"/> instance.
		/// </summary>
		public LanguageSummary() : base(dataSources, "Language")
		{
		}
		#endregion
	}
}
