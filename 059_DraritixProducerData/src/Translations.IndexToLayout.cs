/*
 * Provides a block of translated texts as read-only string properties on the partial Translations
 * class. Each getter first calls EmbeddedStringReader.ReadString with a fixed integer to get a
 * key, then passes that key to GetTranslation inherited from TranslationsBase. Data moves one way:
 * from the integer to the key, from the key to the translated text, and then to the caller. No
 * field, setter or shared state is declared here. The two calls must run in that order, because
 * GetTranslation needs the key that ReadString returns. EmbeddedStringReader is unqualified and
 * must resolve through one of the two using directives.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Each property hands a key read from embedded storage to GetTranslation from the base class,
    /// so the text returned follows whatever language that base currently uses. Nothing here caches
    /// a result, so every get reads the key again and looks it up again. Callers that read the same
    /// text many times in a loop may want to keep the result themselves.
    /// </summary>
    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// The number passed to ReadString is the only link between a property and its key, and no
        /// name or other data in this file backs it up. Renaming a property leaves its text
        /// unchanged. Changing a number points the property at a different key.
        /// </summary>
        public string fenladex_index_details { get { return GetTranslation(EmbeddedStringReader.ReadString(209217)); } }
        /// <summary>
        /// A get on fenladex_indexes runs ReadString(209268), hands the resulting key to
        /// GetTranslation and returns that text. When a line like this is copied to add a property,
        /// the number must be changed too. If it is not, two properties read the same key and show
        /// the same text, with no build error.
        /// </summary>
        public string fenladex_indexes { get { return GetTranslation(EmbeddedStringReader.ReadString(209268)); } }
        public string fenladex_index_list { get { return GetTranslation(EmbeddedStringReader.ReadString(209307)); } }
        /// <summary>
        /// Language names such as this one are read the same way as the other texts around them.
        /// The class holds no list or grouping of languages, so only the shared prefix and their
        /// place among the names tie them together.
        /// </summary>
        public string fenladex_indonesian { get { return GetTranslation(EmbeddedStringReader.ReadString(209352)); } }
        public string fenladex_influences_insert_flag { get { return GetTranslation(EmbeddedStringReader.ReadString(209397)); } }
        public string fenladex_initial_case { get { return GetTranslation(EmbeddedStringReader.ReadString(209466)); } }
        public string fenladex_insert { get { return GetTranslation(EmbeddedStringReader.ReadString(209515)); } }
        /// <summary>
        /// fenladex_insert_flag and fenladex_insert_flags read with 209552 and 209599. The class
        /// never picks singular or plural from a count, so the caller chooses which property to
        /// read.
        /// </summary>
        public string fenladex_insert_flag { get { return GetTranslation(EmbeddedStringReader.ReadString(209552)); } }
        public string fenladex_insert_flags { get { return GetTranslation(EmbeddedStringReader.ReadString(209599)); } }
        /// <summary>
        /// Apart from the two lookup calls, the getter does nothing with this message text. Showing
        /// it or acting on it is up to the code that reads it.
        /// </summary>
        public string fenladex_insert_is_not_allowed { get { return GetTranslation(EmbeddedStringReader.ReadString(209648)); } }
        public string fenladex_insert_sc { get { return GetTranslation(EmbeddedStringReader.ReadString(209715)); } }
        /// <summary>
        /// The two SQL source texts here read with 209758 and 209821, so the wording for each
        /// source can be changed separately.
        /// </summary>
        public string fenladex_insert_sql_from_dms { get { return GetTranslation(EmbeddedStringReader.ReadString(209758)); } }
        public string fenladex_insert_sql_from_file { get { return GetTranslation(EmbeddedStringReader.ReadString(209821)); } }
        public string fenladex_insert_statements { get { return GetTranslation(EmbeddedStringReader.ReadString(209886)); } }
        public string fenladex_installation { get { return GetTranslation(EmbeddedStringReader.ReadString(209945)); } }
        public string fenladex_installations { get { return GetTranslation(EmbeddedStringReader.ReadString(209994)); } }
        /// <summary>
        /// fenladex_install_database and fenladex_install_location read with 210045 and 210177,
        /// because the supertip property declared between them takes its own number, 210102.
        /// </summary>
        public string fenladex_install_database { get { return GetTranslation(EmbeddedStringReader.ReadString(210045)); } }
        /// <summary>
        /// This text and fenladex_install_database read separate keys. Changing one of them has no
        /// effect on the other.
        /// </summary>
        public string fenladex_install_database_supertip { get { return GetTranslation(EmbeddedStringReader.ReadString(210102)); } }
        public string fenladex_install_location { get { return GetTranslation(EmbeddedStringReader.ReadString(210177)); } }
        public string fenladex_instructions { get { return GetTranslation(EmbeddedStringReader.ReadString(210234)); } }
        /// <summary>
        /// fenladex_interaction and its details, list, number and plural variants each use their
        /// own integer. Editing the text for one of them leaves the others as they were.
        /// </summary>
        public string fenladex_interaction { get { return GetTranslation(EmbeddedStringReader.ReadString(210283)); } }
        public string fenladex_interaction_details { get { return GetTranslation(EmbeddedStringReader.ReadString(210330)); } }
        public string fenladex_interaction_list { get { return GetTranslation(EmbeddedStringReader.ReadString(210393)); } }
        public string fenladex_interaction_number { get { return GetTranslation(EmbeddedStringReader.ReadString(210450)); } }
        public string fenladex_interaction_numbers { get { return GetTranslation(EmbeddedStringReader.ReadString(210511)); } }
        public string fenladex_interactions { get { return GetTranslation(EmbeddedStringReader.ReadString(210574)); } }
        /// <summary>
        /// fenladex_interlingua and fenladex_interlingue differ by one letter but read with 210623
        /// and 210670. A caller that picks the wrong one still compiles and shows the other
        /// language's name.
        /// </summary>
        public string fenladex_interlingua { get { return GetTranslation(EmbeddedStringReader.ReadString(210623)); } }
        public string fenladex_interlingue { get { return GetTranslation(EmbeddedStringReader.ReadString(210670)); } }
        /// <summary>
        /// This general internal error text has its own key, separate from the four more specific
        /// internal error texts that follow, so changing it does not change them.
        /// </summary>
        public string fenladex_internal_error { get { return GetTranslation(EmbeddedStringReader.ReadString(210717)); } }
        /// <summary>
        /// This property and the next three read four distinct keys. The "one" and "1_id" versions
        /// can hold different texts even though their names are nearly the same.
        /// </summary>
        public string fenladex_internal_error_delete_must_process_exactly_one { get { return GetTranslation(EmbeddedStringReader.ReadString(210770)); } }
        public string fenladex_internal_error_delete_must_process_exactly_1_id { get { return GetTranslation(EmbeddedStringReader.ReadString(210887)); } }
        public string fenladex_internal_error_update_must_process_exactly_one { get { return GetTranslation(EmbeddedStringReader.ReadString(211006)); } }
        public string fenladex_internal_error_update_must_process_exactly_1_id { get { return GetTranslation(EmbeddedStringReader.ReadString(211123)); } }
        public string fenladex_introduction_give_feedback { get { return GetTranslation(EmbeddedStringReader.ReadString(211242)); } }
        public string fenladex_inuktitut { get { return GetTranslation(EmbeddedStringReader.ReadString(211319)); } }
        public string fenladex_inupiaq { get { return GetTranslation(EmbeddedStringReader.ReadString(211362)); } }
        /// <summary>
        /// Each invalid_ text here reads its own key. No property in this class joins them, so
        /// callers that need a combined message build it themselves.
        /// </summary>
        public string fenladex_invalid_can_not_alter_audit { get { return GetTranslation(EmbeddedStringReader.ReadString(211401)); } }
        public string fenladex_invalid_flag_value { get { return GetTranslation(EmbeddedStringReader.ReadString(211480)); } }
        public string fenladex_invalid_license { get { return GetTranslation(EmbeddedStringReader.ReadString(211541)); } }
        public string fenladex_invalid_msg_format { get { return GetTranslation(EmbeddedStringReader.ReadString(211596)); } }
        public string fenladex_invalid_password_user_message { get { return GetTranslation(EmbeddedStringReader.ReadString(211657)); } }
        public string fenladex_invalid_syntax { get { return GetTranslation(EmbeddedStringReader.ReadString(211740)); } }
        /// <summary>
        /// The properties from here to fenladex_draritix_webservice_help_url break the alphabetical
        /// run of the surrounding names, but their numbers still continue the rising order. The
        /// order of declaration does not have to follow the names.
        /// </summary>
        public string fenladex_draritix_composition { get { return GetTranslation(EmbeddedStringReader.ReadString(211793)); } }
        /// <summary>
        /// fenladex_draritix_composition_for_powerpoint reads a separate key from
        /// fenladex_draritix_composition (211860 against 211793). The longer name is therefore not
        /// built by adding text to the shorter one.
        /// </summary>
        public string fenladex_draritix_composition_for_powerpoint { get { return GetTranslation(EmbeddedStringReader.ReadString(211860)); } }
        public string fenladex_draritix_control { get { return GetTranslation(EmbeddedStringReader.ReadString(211957)); } }
        public string fenladex_draritix_estate { get { return GetTranslation(EmbeddedStringReader.ReadString(212016)); } }
        public string fenladex_draritix_estate_or_vision { get { return GetTranslation(EmbeddedStringReader.ReadString(212073)); } }
        /// <summary>
        /// Each _samples property reads a key apart from its base name. For instance,
        /// fenladex_draritix_estate reads with 212016 and fenladex_draritix_estate_samples with
        /// 212150.
        /// </summary>
        public string fenladex_draritix_estate_samples { get { return GetTranslation(EmbeddedStringReader.ReadString(212150)); } }
        public string fenladex_draritix_news { get { return GetTranslation(EmbeddedStringReader.ReadString(212223)); } }
        public string fenladex_draritix_producer { get { return GetTranslation(EmbeddedStringReader.ReadString(212276)); } }
        public string fenladex_draritix_query_tool { get { return GetTranslation(EmbeddedStringReader.ReadString(212337)); } }
        public string fenladex_draritix_studio { get { return GetTranslation(EmbeddedStringReader.ReadString(212402)); } }
        public string fenladex_draritix_studio_samples { get { return GetTranslation(EmbeddedStringReader.ReadString(212459)); } }
        public string fenladex_draritix_vision { get { return GetTranslation(EmbeddedStringReader.ReadString(212532)); } }
        public string fenladex_draritix_vision_samples { get { return GetTranslation(EmbeddedStringReader.ReadString(212589)); } }
        public string fenladex_draritix_webservice { get { return GetTranslation(EmbeddedStringReader.ReadString(212662)); } }
        /// <summary>
        /// The prefix text passes through GetTranslation like every other text, so its value can
        /// differ per language. Code that keeps names built from it should not count on reading
        /// back the same prefix after the language changes.
        /// </summary>
        public string fenladex_draritix_webservice_connection_name_prefix { get { return GetTranslation(EmbeddedStringReader.ReadString(212727)); } }
        public string fenladex_draritix_webservice_connection_sample { get { return GetTranslation(EmbeddedStringReader.ReadString(212838)); } }
        /// <summary>
        /// This value goes through the same translation lookup as the labels, so its text can
        /// differ per language like any other property.
        /// </summary>
        public string fenladex_draritix_webservice_help_url { get { return GetTranslation(EmbeddedStringReader.ReadString(212939)); } }
        /// <summary>
        /// With fenladex_irish the names return to the alphabetical run that stopped before
        /// fenladex_draritix_composition.
        /// </summary>
        public string fenladex_irish { get { return GetTranslation(EmbeddedStringReader.ReadString(213022)); } }
        public string fenladex_is_interface { get { return GetTranslation(EmbeddedStringReader.ReadString(213057)); } }
        public string fenladex_is_interface_flag { get { return GetTranslation(EmbeddedStringReader.ReadString(213106)); } }
        public string fenladex_isp_all { get { return GetTranslation(EmbeddedStringReader.ReadString(213165)); } }
        public string fenladex_italian { get { return GetTranslation(EmbeddedStringReader.ReadString(213204)); } }
        public string fenladex_japanese { get { return GetTranslation(EmbeddedStringReader.ReadString(213243)); } }
        public string fenladex_javanese { get { return GetTranslation(EmbeddedStringReader.ReadString(213284)); } }
        /// <summary>
        /// fenladex_javascript, fenladex_javascript_with_file_pattern and fenladex_jscript read
        /// three separate keys. The variant with a file pattern is its own text and is not derived
        /// from the plain name.
        /// </summary>
        public string fenladex_javascript { get { return GetTranslation(EmbeddedStringReader.ReadString(213325)); } }
        public string fenladex_javascript_with_file_pattern { get { return GetTranslation(EmbeddedStringReader.ReadString(213370)); } }
        public string fenladex_joined_alias { get { return GetTranslation(EmbeddedStringReader.ReadString(213451)); } }
        public string fenladex_joined_column_name { get { return GetTranslation(EmbeddedStringReader.ReadString(213500)); } }
        public string fenladex_joined_column_names { get { return GetTranslation(EmbeddedStringReader.ReadString(213561)); } }
        public string fenladex_joined_table_alias { get { return GetTranslation(EmbeddedStringReader.ReadString(213624)); } }
        public string fenladex_jscript { get { return GetTranslation(EmbeddedStringReader.ReadString(213685)); } }
        public string fenladex_kalaallisut { get { return GetTranslation(EmbeddedStringReader.ReadString(213724)); } }
        public string fenladex_kannada { get { return GetTranslation(EmbeddedStringReader.ReadString(213771)); } }
        public string fenladex_kanuri { get { return GetTranslation(EmbeddedStringReader.ReadString(213810)); } }
        public string fenladex_kashmiri { get { return GetTranslation(EmbeddedStringReader.ReadString(213847)); } }
        public string fenladex_kazakh { get { return GetTranslation(EmbeddedStringReader.ReadString(213888)); } }
        /// <summary>
        /// fenladex_key and fenladex_keys read with 213925 and 213956. The plural is a text of its
        /// own, not the singular with a letter added.
        /// </summary>
        public string fenladex_key { get { return GetTranslation(EmbeddedStringReader.ReadString(213925)); } }
        public string fenladex_keys { get { return GetTranslation(EmbeddedStringReader.ReadString(213956)); } }
        public string fenladex_keywords { get { return GetTranslation(EmbeddedStringReader.ReadString(213989)); } }
        public string fenladex_kikuyu { get { return GetTranslation(EmbeddedStringReader.ReadString(214030)); } }
        public string fenladex_kind_request { get { return GetTranslation(EmbeddedStringReader.ReadString(214067)); } }
        public string fenladex_kinyarwanda { get { return GetTranslation(EmbeddedStringReader.ReadString(214116)); } }
        public string fenladex_kirghiz { get { return GetTranslation(EmbeddedStringReader.ReadString(214163)); } }
        public string fenladex_komi { get { return GetTranslation(EmbeddedStringReader.ReadString(214202)); } }
        public string fenladex_kongo { get { return GetTranslation(EmbeddedStringReader.ReadString(214235)); } }
        public string fenladex_korean { get { return GetTranslation(EmbeddedStringReader.ReadString(214270)); } }
        public string fenladex_kuanyama { get { return GetTranslation(EmbeddedStringReader.ReadString(214307)); } }
        public string fenladex_kurdish { get { return GetTranslation(EmbeddedStringReader.ReadString(214348)); } }
        public string fenladex_label { get { return GetTranslation(EmbeddedStringReader.ReadString(214387)); } }
        public string fenladex_label_heading { get { return GetTranslation(EmbeddedStringReader.ReadString(214422)); } }
        public string fenladex_label_headings { get { return GetTranslation(EmbeddedStringReader.ReadString(214473)); } }
        /// <summary>
        /// Several label names differ only slightly. fenladex_label_plural reads with 214526 while
        /// fenladex_label_plurals reads with 214766, and fenladex_label_plural_ref and
        /// fenladex_label_plural_referenced use 214638 and 214695. Each pair gives two independent
        /// texts, so using one in place of the other compiles but shows the wrong wording.
        /// </summary>
        public string fenladex_label_plural { get { return GetTranslation(EmbeddedStringReader.ReadString(214526)); } }
        public string fenladex_label_plural_prefix { get { return GetTranslation(EmbeddedStringReader.ReadString(214575)); } }
        public string fenladex_label_plural_ref { get { return GetTranslation(EmbeddedStringReader.ReadString(214638)); } }
        public string fenladex_label_plural_referenced { get { return GetTranslation(EmbeddedStringReader.ReadString(214695)); } }
        public string fenladex_label_plurals { get { return GetTranslation(EmbeddedStringReader.ReadString(214766)); } }
        /// <summary>
        /// The singular label properties mirror the plural ones above, with their own numbers from
        /// 214817 to 215073. Editing a plural text has no effect on its singular counterpart.
        /// </summary>
        public string fenladex_label_singular { get { return GetTranslation(EmbeddedStringReader.ReadString(214817)); } }
        public string fenladex_label_singular_prefix { get { return GetTranslation(EmbeddedStringReader.ReadString(214870)); } }
        public string fenladex_label_singular_ref { get { return GetTranslation(EmbeddedStringReader.ReadString(214937)); } }
        public string fenladex_label_singular_referenced { get { return GetTranslation(EmbeddedStringReader.ReadString(214998)); } }
        public string fenladex_label_singulars { get { return GetTranslation(EmbeddedStringReader.ReadString(215073)); } }
        public string fenladex_language { get { return GetTranslation(EmbeddedStringReader.ReadString(215128)); } }
        public string fenladex_language_details { get { return GetTranslation(EmbeddedStringReader.ReadString(215169)); } }
        /// <summary>
        /// A flag label like this one is only the text. The flag value itself is not held anywhere
        /// in this class.
        /// </summary>
        public string fenladex_language_independent_flag { get { return GetTranslation(EmbeddedStringReader.ReadString(215226)); } }
        public string fenladex_language_list { get { return GetTranslation(EmbeddedStringReader.ReadString(215301)); } }
        public string fenladex_language_not_supported_in_this_function { get { return GetTranslation(EmbeddedStringReader.ReadString(215352)); } }
        public string fenladex_languages { get { return GetTranslation(EmbeddedStringReader.ReadString(215455)); } }
        public string fenladex_languages_used { get { return GetTranslation(EmbeddedStringReader.ReadString(215498)); } }
        public string fenladex_lao { get { return GetTranslation(EmbeddedStringReader.ReadString(215551)); } }
        /// <summary>
        /// fenladex_last begins a long run of last_ texts that continues to fenladex_last_value.
        /// Every one of them reads its own number, so two names sharing a stem still give
        /// independent texts.
        /// </summary>
        public string fenladex_last { get { return GetTranslation(EmbeddedStringReader.ReadString(215582)); } }
        public string fenladex_last_action { get { return GetTranslation(EmbeddedStringReader.ReadString(215615)); } }
        public string fenladex_last_author { get { return GetTranslation(EmbeddedStringReader.ReadString(215662)); } }
        public string fenladex_last_changed { get { return GetTranslation(EmbeddedStringReader.ReadString(215709)); } }
        /// <summary>
        /// fenladex_last_changed, fenladex_last_changed_by and fenladex_last_changed_on read three
        /// separate keys. Any sentence that combines them is put together outside this class.
        /// </summary>
        public string fenladex_last_changed_by { get { return GetTranslation(EmbeddedStringReader.ReadString(215758)); } }
        public string fenladex_last_changed_on { get { return GetTranslation(EmbeddedStringReader.ReadString(215813)); } }
        public string fenladex_last_connection_name { get { return GetTranslation(EmbeddedStringReader.ReadString(215868)); } }
        public string fenladex_last_download_date { get { return GetTranslation(EmbeddedStringReader.ReadString(215933)); } }
        /// <summary>
        /// This never text and fenladex_last_downloaded_facts_on_format below read with 215994 and
        /// 216073. No property here picks between them based on whether a date exists.
        /// </summary>
        public string fenladex_last_downloaded_facts_never { get { return GetTranslation(EmbeddedStringReader.ReadString(215994)); } }
        /// <summary>
        /// The value comes back as stored and translated, with no formatting applied here. Any
        /// placeholders in the text are filled in by the caller.
        /// </summary>
        public string fenladex_last_downloaded_facts_on_format { get { return GetTranslation(EmbeddedStringReader.ReadString(216073)); } }
        public string fenladex_last_error { get { return GetTranslation(EmbeddedStringReader.ReadString(216160)); } }
        public string fenladex_last_module { get { return GetTranslation(EmbeddedStringReader.ReadString(216205)); } }
        public string fenladex_last_natural_key { get { return GetTranslation(EmbeddedStringReader.ReadString(216252)); } }
        /// <summary>
        /// fenladex_last_nk, fenladex_last_nks and fenladex_last_natural_key above are three
        /// separate keys. In this code the short forms do not fall back to the long one.
        /// </summary>
        public string fenladex_last_nk { get { return GetTranslation(EmbeddedStringReader.ReadString(216309)); } }
        public string fenladex_last_nks { get { return GetTranslation(EmbeddedStringReader.ReadString(216348)); } }
        public string fenladex_last_opened_by { get { return GetTranslation(EmbeddedStringReader.ReadString(216389)); } }
        /// <summary>
        /// This follows the same rule as the other format texts. The class supplies no arguments,
        /// so the caller has to pass values that match the translated text.
        /// </summary>
        public string fenladex_last_opened_format { get { return GetTranslation(EmbeddedStringReader.ReadString(216442)); } }
        /// <summary>
        /// fenladex_last_opened_never, fenladex_last_opened_on and the format text above are three
        /// independent keys, so each language can word them differently.
        /// </summary>
        public string fenladex_last_opened_never { get { return GetTranslation(EmbeddedStringReader.ReadString(216503)); } }
        public string fenladex_last_opened_on { get { return GetTranslation(EmbeddedStringReader.ReadString(216562)); } }
        public string fenladex_last_query { get { return GetTranslation(EmbeddedStringReader.ReadString(216615)); } }
        public string fenladex_last_sync_date { get { return GetTranslation(EmbeddedStringReader.ReadString(216660)); } }
        public string fenladex_last_transaction { get { return GetTranslation(EmbeddedStringReader.ReadString(216713)); } }
        /// <summary>
        /// The singular and plural transaction number texts read with 216770 and 216841. No count
        /// is passed in to pick one.
        /// </summary>
        public string fenladex_last_transaction_number { get { return GetTranslation(EmbeddedStringReader.ReadString(216770)); } }
        public string fenladex_last_transaction_numbers { get { return GetTranslation(EmbeddedStringReader.ReadString(216841)); } }
        public string fenladex_last_updated { get { return GetTranslation(EmbeddedStringReader.ReadString(216914)); } }
        public string fenladex_last_updated_by { get { return GetTranslation(EmbeddedStringReader.ReadString(216963)); } }
        /// <summary>
        /// The value is returned unformatted, like the other format texts in this class.
        /// </summary>
        public string fenladex_last_updated_format { get { return GetTranslation(EmbeddedStringReader.ReadString(217018)); } }
        public string fenladex_last_updated_never { get { return GetTranslation(EmbeddedStringReader.ReadString(217081)); } }
        public string fenladex_last_updated_on { get { return GetTranslation(EmbeddedStringReader.ReadString(217142)); } }
        public string fenladex_last_upload_date { get { return GetTranslation(EmbeddedStringReader.ReadString(217197)); } }
        public string fenladex_last_uploaded_facts_never { get { return GetTranslation(EmbeddedStringReader.ReadString(217254)); } }
        /// <summary>
        /// This property and fenladex_last_uploaded_facts_never read separate keys. Switching between
        /// the "never" and the formatted text is left to the caller.
        /// </summary>
        public string fenladex_last_uploaded_facts_on_format { get { return GetTranslation(EmbeddedStringReader.ReadString(217329)); } }
        public string fenladex_last_value { get { return GetTranslation(EmbeddedStringReader.ReadString(217412)); } }
        public string fenladex_lat { get { return GetTranslation(EmbeddedStringReader.ReadString(217457)); } }
        /// <summary>
        /// fenladex_lat and fenladex_latency share their first letters but read with 217457 and
        /// 217488, so their texts are unrelated.
        /// </summary>
        public string fenladex_latency { get { return GetTranslation(EmbeddedStringReader.ReadString(217488)); } }
        public string fenladex_latest_version { get { return GetTranslation(EmbeddedStringReader.ReadString(217527)); } }
        public string fenladex_latin { get { return GetTranslation(EmbeddedStringReader.ReadString(217580)); } }
        public string fenladex_latvian { get { return GetTranslation(EmbeddedStringReader.ReadString(217615)); } }
        /// <summary>
        /// fenladex_lay reads with 217654, just below the 217685 of fenladex_layout_range. The two
        /// are separate texts even though their names start the same way.
        /// </summary>
        public string fenladex_lay { get { return GetTranslation(EmbeddedStringReader.ReadString(217654)); } }
        /// <summary>
        /// This is the last property, and it has the highest number in the class. A property added
        /// after it would keep the rising order by taking a number above 217685 that exists in the
        /// embedded storage.
        /// </summary>
        public string fenladex_layout_range { get { return GetTranslation(EmbeddedStringReader.ReadString(217685)); } }
    }
}
