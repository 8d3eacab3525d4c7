/*
 * Exposes read-only string properties on Translations that each fetch their text through the same
 * two-step lookup. Every getter passes its own fixed integer to
 * Accessors.EmbeddedStringReader.ReadString, hands the result to GetTranslation (reached as a
 * member of Translations or of Draritix.Data.TranslationsBase), and returns what GetTranslation
 * gives back. No field is declared here, so the properties keep no state between reads and both
 * calls run again on every access. The properties do not depend on one another and can be read in
 * any order.
 */
namespace Draritix.Producer.Data
{
  /// <summary>
  /// Provides access to the translations.
  /// </summary>
  public partial class Translations : Draritix.Data.TranslationsBase
  {
	/// <summary>
	/// Reading this property calls ReadString(296479) and passes that result straight to
	/// GetTranslation. The property name plays no part in the lookup. Renaming it only changes what
	/// callers must write, while editing the literal changes which entry is fetched. Every getter
	/// below has this same shape with its own literal.
	/// </summary>
	public string fenladex_studio_go_to_definition_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296479)); } }
	/// <summary>
	/// As a worked trace, two reads of fenladex_studio_help each run ReadString(296568) and then
	/// GetTranslation again, because there is no backing field. Any reuse of an earlier result
	/// could only come from inside those two calls, not from this getter.
	/// </summary>
	public string fenladex_studio_help { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296568)); } }
	public string fenladex_studio_help_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296615)); } }
	/// <summary>
	/// No getter here catches exceptions. Anything thrown by ReadString or GetTranslation passes
	/// straight out to the code that reads the property.
	/// </summary>
	public string fenladex_studio_loading { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296680)); } }
	/// <summary>
	/// This name and its _supertip partner on the next line use different literals, 296733 and
	/// 296808. The two reads fetch separate entries, and the same holds for every name/_supertip
	/// pair in the list.
	/// </summary>
	public string fenladex_studio_merge_applications { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296733)); } }
	public string fenladex_studio_merge_applications_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296808)); } }
	public string fenladex_studio_open_in_new { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296901)); } }
	public string fenladex_studio_open_in_new_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(296962)); } }
	/// <summary>
	/// Only the integer literal distinguishes one getter's lookup from another's. The return type,
	/// the two calls and their order are identical across the list.
	/// </summary>
	public string fenladex_studio_output { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297041)); } }
	public string fenladex_studio_preferences { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297092)); } }
	public string fenladex_studio_preferences_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297153)); } }
	/// <summary>
	/// The literals rise strictly from each row to the next through the whole list, from 296479 at
	/// the top to 305252 at the bottom, so no two properties share an argument. Nothing here checks
	/// this. Two properties given the same literal would simply fetch the same entry.
	/// </summary>
	public string fenladex_studio_publish_datamodel { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297232)); } }
	public string fenladex_studio_publish_datamodel_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297305)); } }
	public string fenladex_studio_publish_erd { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297396)); } }
	public string fenladex_studio_publish_erd_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297457)); } }
	/// <summary>
	/// The gap between neighbouring literals is not constant: 296568 − 296479 = 89, but 296615 −
	/// 296568 = 47. A row's argument therefore cannot be worked out by adding a fixed step to the
	/// row above.
	/// </summary>
	public string fenladex_studio_search { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297536)); } }
	public string fenladex_studio_search_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297587)); } }
	public string fenladex_studio_security { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297656)); } }
	public string fenladex_studio_setup { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297711)); } }
	public string fenladex_studio_wizards { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297760)); } }
	public string fenladex_studio_wizards_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297813)); } }
	/// <summary>
	/// Each getter takes no input, so it cannot choose among entries at run time. The only thing
	/// that can vary from one read to the next is what GetTranslation returns for the same
	/// ReadString result.
	/// </summary>
	public string fenladex_subject { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297884)); } }
	public string fenladex_sundanese { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297923)); } }
	public string fenladex_supported_by_draritix { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(297966)); } }
	public string fenladex_support_options { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298035)); } }
	public string fenladex_swahili { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298090)); } }
	public string fenladex_swati { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298129)); } }
	public string fenladex_swedish { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298164)); } }
	/// <summary>
	/// fenladex_sync and fenladex_sync_back share a prefix but are unrelated reads with literals
	/// 298203 and 298236. Reading one never triggers the other.
	/// </summary>
	public string fenladex_sync { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298203)); } }
	public string fenladex_sync_back { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298236)); } }
	/// <summary>
	/// This getter and the three after it do no formatting or substitution. They return the
	/// GetTranslation result unchanged, so inserting any value into the text is left to whoever
	/// reads the property.
	/// </summary>
	public string fenladex_sync_error_pk_not_numeric { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298279)); } }
	public string fenladex_sync_error_pk_value_null { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298354)); } }
	public string fenladex_sync_error_transaction_last_updated_not_numeric { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298427)); } }
	public string fenladex_sync_error_transaction_last_updated_value_null { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298546)); } }
	/// <summary>
	/// fenladex_synchronization, fenladex_synchronization_cancelled and
	/// fenladex_synchronization_complete are three separate lookups (298663, 298718, 298793).
	/// Reading one does not read or cache the others.
	/// </summary>
	public string fenladex_synchronization { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298663)); } }
	public string fenladex_synchronization_cancelled { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298718)); } }
	public string fenladex_synchronization_complete { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298793)); } }
	public string fenladex_synchronizing { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298866)); } }
	/// <summary>
	/// Like every property here, this one is computed on demand. Nothing is read from ReadString
	/// until the getter runs, and constructing Translations does not touch these entries.
	/// </summary>
	public string fenladex_synchronizing_filling_blocks { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298917)); } }
	public string fenladex_synchronizing_filling_rows { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(298998)); } }
	public string fenladex_synchronizing_sql { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299075)); } }
	public string fenladex_synchronizing_starting_threads { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299134)); } }
	public string fenladex_sync_progress { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299219)); } }
	public string fenladex_sync_supertip { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299270)); } }
	public string fenladex_sync_to_database_form { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299321)); } }
	/// <summary>
	/// Nine getters, from fenladex_syntax through fenladex_syntax_xml, use the literals 299388 up
	/// to 299774. Adding another syntax entry means adding a property with its own literal, not
	/// changing these.
	/// </summary>
	public string fenladex_syntax { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299388)); } }
	public string fenladex_syntax_csharp { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299425)); } }
	public string fenladex_syntax_css { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299476)); } }
	public string fenladex_syntax_default { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299521)); } }
	public string fenladex_syntax_error { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299574)); } }
	public string fenladex_syntax_html { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299623)); } }
	public string fenladex_syntax_javascript { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299670)); } }
	public string fenladex_syntax_sql { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299729)); } }
	public string fenladex_syntax_xml { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299774)); } }
	/// <summary>
	/// fenladex_system, fenladex_system_column and fenladex_system_name follow the same pattern.
	/// Their literals 299819, 299856 and 299907 keep the strict rise described above.
	/// </summary>
	public string fenladex_system { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299819)); } }
	public string fenladex_system_column { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299856)); } }
	public string fenladex_system_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299907)); } }
	/// <summary>
	/// The run of table getters starting here reaches down to fenladex_tables_in_views. Each one is
	/// its own lookup, and none of them calls another.
	/// </summary>
	public string fenladex_table { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299954)); } }
	public string fenladex_table_alias { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(299989)); } }
	public string fenladex_table_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300036)); } }
	public string fenladex_table_column { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300081)); } }
	public string fenladex_table_column_details { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300130)); } }
	public string fenladex_table_column_list { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300195)); } }
	public string fenladex_table_column_role_from { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300254)); } }
	public string fenladex_table_column_role_to { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300323)); } }
	public string fenladex_table_columns { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300388)); } }
	public string fenladex_table_contents { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300439)); } }
	public string fenladex_table_details { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300492)); } }
	public string fenladex_table_list { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300543)); } }
	/// <summary>
	/// fenladex_table_name (300588) and fenladex_table_names (300897) differ only by a trailing s
	/// yet read different entries. Choosing the wrong one at a call site still compiles and only
	/// shows up in the returned text.
	/// </summary>
	public string fenladex_table_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300588)); } }
	public string fenladex_table_name_code_cache { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300633)); } }
	public string fenladex_table_name_codes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300700)); } }
	public string fenladex_table_name_code_values { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300757)); } }
	public string fenladex_table_name_interactions { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300826)); } }
	public string fenladex_table_names { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300897)); } }
	public string fenladex_table_name_transactions { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(300944)); } }
	public string fenladex_table_name_values { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301015)); } }
	public string fenladex_table_reference { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301074)); } }
	public string fenladex_table_references { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301129)); } }
	/// <summary>
	/// fenladex_tables (301186), fenladex_tables_in_view (301223) and fenladex_tables_in_views
	/// (301276) differ only in their names' endings. Each still needs its own literal to reach its
	/// own entry.
	/// </summary>
	public string fenladex_tables { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301186)); } }
	public string fenladex_tables_in_view { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301223)); } }
	public string fenladex_tables_in_views { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301276)); } }
	public string fenladex_tagalog { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301331)); } }
	public string fenladex_tahitian { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301370)); } }
	public string fenladex_tajik { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301411)); } }
	public string fenladex_tamil { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301446)); } }
	/// <summary>
	/// fenladex_tan and fenladex_tan_all are independent lookups with literals 301481 and 301512.
	/// The _all variant does not combine or extend the base property's result.
	/// </summary>
	public string fenladex_tan { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301481)); } }
	public string fenladex_tan_all { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301512)); } }
	public string fenladex_target { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301551)); } }
	public string fenladex_target_column { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301588)); } }
	public string fenladex_target_folder_installation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301639)); } }
	public string fenladex_target_of_referential_constraint { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301716)); } }
	public string fenladex_tatar { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301805)); } }
	public string fenladex_tbe { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301840)); } }
	public string fenladex_tbe_all { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301871)); } }
	/// <summary>
	/// From here, pairs named _documentation and _user_message share the same middle part. Within
	/// each pair the literals differ (301910 and 301981 here), so the two strings are fetched
	/// separately.
	/// </summary>
	public string fenladex_tbeatr038_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301910)); } }
	public string fenladex_tbeatr038_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(301981)); } }
	public string fenladex_tbeatr041_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302050)); } }
	public string fenladex_tbeatr041_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302121)); } }
	public string fenladex_tbeatr053_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302190)); } }
	public string fenladex_tbeatr053_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302261)); } }
	public string fenladex_tbeatr125_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302330)); } }
	public string fenladex_tbeatr125_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302401)); } }
	public string fenladex_tbeatr240_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302470)); } }
	public string fenladex_tbeatr240_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302541)); } }
	/// <summary>
	/// fenladex_tbe_id and fenladex_tbe_ids (302610 and 302647) are separate entries, as are the
	/// singular and plural joined_alias and joined_code properties that follow.
	/// </summary>
	public string fenladex_tbe_id { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302610)); } }
	public string fenladex_tbe_ids { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302647)); } }
	public string fenladex_tbe_joined_alias { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302686)); } }
	public string fenladex_tbe_joined_aliases { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302743)); } }
	public string fenladex_tbe_joined_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302804)); } }
	public string fenladex_tbe_joined_codes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302859)); } }
	/// <summary>
	/// fenladex_tcn starts a run laid out like the tbe rows above: a base name, an _all variant,
	/// _documentation/_user_message pairs, and then id names. Each row is still an independent
	/// lookup.
	/// </summary>
	public string fenladex_tcn { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302916)); } }
	public string fenladex_tcn_all { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302947)); } }
	/// <summary>
	/// Every tcnatr pair from here to fenladex_tcnatr241 works like the tbeatr pairs. Two separate
	/// ReadString arguments mean two separate GetTranslation calls, with no shared result between
	/// them.
	/// </summary>
	public string fenladex_tcnatr004_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(302986)); } }
	public string fenladex_tcnatr004_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303057)); } }
	public string fenladex_tcnatr005_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303126)); } }
	public string fenladex_tcnatr005_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303197)); } }
	public string fenladex_tcnatr006_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303266)); } }
	public string fenladex_tcnatr006_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303337)); } }
	public string fenladex_tcnatr007_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303406)); } }
	public string fenladex_tcnatr007_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303477)); } }
	public string fenladex_tcnatr008_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303546)); } }
	public string fenladex_tcnatr008_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303617)); } }
	public string fenladex_tcnatr009_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303686)); } }
	public string fenladex_tcnatr009_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303757)); } }
	public string fenladex_tcnatr010_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303826)); } }
	public string fenladex_tcnatr010_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303897)); } }
	public string fenladex_tcnatr011_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(303966)); } }
	public string fenladex_tcnatr011_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304037)); } }
	public string fenladex_tcnatr012_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304106)); } }
	public string fenladex_tcnatr012_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304177)); } }
	public string fenladex_tcnatr036_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304246)); } }
	public string fenladex_tcnatr036_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304317)); } }
	public string fenladex_tcnatr047_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304386)); } }
	public string fenladex_tcnatr047_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304457)); } }
	public string fenladex_tcnatr096_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304526)); } }
	public string fenladex_tcnatr096_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304597)); } }
	public string fenladex_tcnatr097_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304666)); } }
	public string fenladex_tcnatr097_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304737)); } }
	public string fenladex_tcnatr127_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304806)); } }
	public string fenladex_tcnatr127_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304877)); } }
	public string fenladex_tcnatr241_documentation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(304946)); } }
	public string fenladex_tcnatr241_user_message { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(305017)); } }
	/// <summary>
	/// fenladex_tcn_id, fenladex_tcn_id_from, fenladex_tcn_ids and fenladex_tcn_id_to sit between
	/// 305086 and 305209. The rows stay in strictly rising literal order even though their names
	/// are not in plain ordinal order.
	/// </summary>
	public string fenladex_tcn_id { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(305086)); } }
	public string fenladex_tcn_id_from { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(305123)); } }
	public string fenladex_tcn_ids { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(305170)); } }
	public string fenladex_tcn_id_to { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(305209)); } }
	/// <summary>
	/// The last getter uses 305252, the largest literal in the list. Like every property here it
	/// has no setter, so callers can read it but never assign it, and each read repeats the lookup.
	/// </summary>
	public string fenladex_telephone_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(305252)); } }
  }
}
