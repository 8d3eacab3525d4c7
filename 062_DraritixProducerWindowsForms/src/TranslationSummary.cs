/*
 * Builds the "Translation" summary. A static constructor fills one shared collection with the
 * translation's details, one related application language entry and a translation list. The list
 * is added with AddCollection and no relation, unlike the other lists here. The collection is
 * ready before the first instance passes it to SummaryBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class TranslationSummary : SummaryBase<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// One collection for the whole type, shared by every TranslationSummary and assigned only
		/// in the static constructor.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static TranslationSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations>();
			// The translation's own details are added without a relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.TranslationDetails>(null, null, true, SummaryMenuStyle.Insert);
			// The application language is added as one related entity, found through the relation
			// on its id. The type argument is written without a namespace and must resolve from
			// this namespace or its imports.
			DataSourceableEntity<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations> entity_application_language = dataSources.AddEntityUsingRelation<ApplicationLanguageDetails>(Draritix.Producer.Data.FenladexTranslationsVRelations.Current.TlnFromFenladexApnLanguagesVUsingAleId, null, null, true);
			// The translation list takes no relation and is given SummaryMenuStyle.Insert, like
			// the details entry.
			DataSourceableEntity<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations> collection_translations = dataSources.AddCollection<Draritix.Producer.Windows.Forms.Lists.TranslationList>(null, null, true, SummaryMenuStyle.Insert);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="TranslationSummary"/> instance.
		/// </summary>
		public TranslationSummary() : base(dataSources, "Translation")
		{
		}
		#endregion
	}
}
