using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The property grid of a web service cache entry, as the Studio shows it beside the cache's list and for one entry: its
    /// request, the answer and until when the answer is valid, read-only as the cache's editor shows them.
    /// </summary>
    public class WsCachePropertyGrid : PropertyGridBase<FenladexWsCacheVCollection, FenladexWsCacheVEntity, FenladexWsCacheVFactory, FenladexWsCacheVFields, FenladexWsCacheVRelations>
    {
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        static WsCachePropertyGrid()
        {
            cellDefinitions = new PropertyCategoryDefinitionCollection();
            PropertyCategoryDefinition generalCategory = cellDefinitions.Add("General", DataContext.Current.TranslationKeys.fenladex_general);

            generalCategory.Add(FenladexWsCacheVFields.Current.wce_request_url, null, PropertyFieldOptions.None, readOnly: true);
            generalCategory.Add(FenladexWsCacheVFields.Current.wce_request, null, PropertyFieldOptions.None, readOnly: true);
            generalCategory.Add(FenladexWsCacheVFields.Current.wce_response_code, null, PropertyFieldOptions.None, readOnly: true);
            generalCategory.Add(FenladexWsCacheVFields.Current.wce_answer, null, PropertyFieldOptions.None, readOnly: true);
            generalCategory.Add(FenladexWsCacheVFields.Current.wce_date_answer_valid_till, null, PropertyFieldOptions.None, readOnly: true);
            generalCategory.Add(FenladexWsCacheVFields.Current.wce_checksum, null, PropertyFieldOptions.None, readOnly: true);
        }

        public WsCachePropertyGrid()
            : base(cellDefinitions, KnownFunctions.fenladex_ws_cache_details)
        {
        }

        public override FenladexWsCacheVFactory Factory
        {
            get { return DataContext.Current.FenladexWsCacheVFactory; }
        }

        public override string HelpTopic
        {
            get { return KnownFunctions.fenladex_ws_cache_details; }
        }
    }
}
