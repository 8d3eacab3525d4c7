/*
 * Exposes a run of read-only string properties on TranslationKeys, the ITranslationKeys
 * implementation. Each property returns the text that Accessors.EmbeddedStringReader.ReadString
 * yields for one fixed integer argument. The class keeps no field or state, so every get is a
 * fresh call to ReadString, and the properties can be read in any order and any number of times.
 * What they return, including on an argument the reader cannot serve, rests wholly on that reader.
 * The arguments rise in declaration order from 72800 to 82182, and no two properties share one.
 */
using Draritix.Data;
namespace Draritix.Producer.Data
{
	public partial class TranslationKeys : ITranslationKeys
	{
		/// <summary>
		/// Reads 72800. Callers holding the interface type reach this getter through
		/// ITranslationKeys, so renaming or retyping a member that the interface declares would
		/// stop this class from compiling as its implementation.
		/// </summary>
		public string fenladex_c_updated_in {get{return Accessors.EmbeddedStringReader.ReadString(72800);}}

		/// <summary>
		/// Nothing is kept between calls: reading fenladex_current_directory twice calls
		/// ReadString(72849) twice, and whether the second read costs less depends only on the
		/// reader.
		/// </summary>
		public string fenladex_current_directory {get{return Accessors.EmbeddedStringReader.ReadString(72849);}}

		/// <summary>
		/// Singular and plural are separate entries. This one reads 72908 and
		/// fenladex_currently_blocking_locks reads 72979, so a caller choosing by count must pick
		/// the member itself; neither text is built from the other.
		/// </summary>
		public string fenladex_currently_blocking_lock {get{return Accessors.EmbeddedStringReader.ReadString(72908);}}

		public string fenladex_currently_blocking_locks {get{return Accessors.EmbeddedStringReader.ReadString(72979);}}

		public string fenladex_current_result {get{return Accessors.EmbeddedStringReader.ReadString(73052);}}

		public string fenladex_current_sql_statement {get{return Accessors.EmbeddedStringReader.ReadString(73105);}}

		public string fenladex_current_value {get{return Accessors.EmbeddedStringReader.ReadString(73172);}}

		public string fenladex_current_version {get{return Accessors.EmbeddedStringReader.ReadString(73223);}}

		/// <summary>
		/// fenladex_cut (73278) and fenladex_cut_supertip (73309) are read independently, so
		/// changing one argument leaves the other member's text as it is.
		/// </summary>
		public string fenladex_cut {get{return Accessors.EmbeddedStringReader.ReadString(73278);}}

		public string fenladex_cut_supertip {get{return Accessors.EmbeddedStringReader.ReadString(73309);}}

		public string fenladex_cve {get{return Accessors.EmbeddedStringReader.ReadString(73358);}}

		/// <summary>
		/// fenladex_cve (73358) and fenladex_cve_all (73389) are two unrelated reads; the _all
		/// member does not combine or repeat the plain one.
		/// </summary>
		public string fenladex_cve_all {get{return Accessors.EmbeddedStringReader.ReadString(73389);}}

		/// <summary>
		/// The cveatr228 pair has a documentation entry at 73428 and a user_message entry at 73499.
		/// A caller that shows both must read both getters, since neither is derived from the
		/// other.
		/// </summary>
		public string fenladex_cveatr228_documentation {get{return Accessors.EmbeddedStringReader.ReadString(73428);}}

		public string fenladex_cveatr228_user_message {get{return Accessors.EmbeddedStringReader.ReadString(73499);}}

		/// <summary>
		/// The cvs_ names are used as they stand and read 73568 to 73701, each with its own
		/// singular and plural entry; none of them reuses an argument of the cve_ entries above.
		/// </summary>
		public string fenladex_cvs_header {get{return Accessors.EmbeddedStringReader.ReadString(73568);}}

		public string fenladex_cvs_headers {get{return Accessors.EmbeddedStringReader.ReadString(73613);}}

		public string fenladex_cvs_name {get{return Accessors.EmbeddedStringReader.ReadString(73660);}}

		public string fenladex_cvs_names {get{return Accessors.EmbeddedStringReader.ReadString(73701);}}

		/// <summary>
		/// Language names such as fenladex_czech here and fenladex_danish below are read like any
		/// other entry; the getter does nothing with the language beyond returning its text.
		/// </summary>
		public string fenladex_czech {get{return Accessors.EmbeddedStringReader.ReadString(73744);}}

		public string fenladex_dal {get{return Accessors.EmbeddedStringReader.ReadString(73779);}}

		/// <summary>
		/// This entry and fenladex_dalatr57_documentation differ only in the padded number, yet they
		/// read different indices (73810 and 73950). Merging them or pointing one at the other's
		/// index would change what one of the two callers displays.
		/// </summary>
		public string fenladex_dalatr057_documentation {get{return Accessors.EmbeddedStringReader.ReadString(73810);}}

		/// <summary>
		/// Among these members only the padded dalatr057 name has a user_message entry; the
		/// unpadded dalatr57 name has just its documentation entry, at 73950.
		/// </summary>
		public string fenladex_dalatr057_user_message {get{return Accessors.EmbeddedStringReader.ReadString(73881);}}

		public string fenladex_dalatr57_documentation {get{return Accessors.EmbeddedStringReader.ReadString(73950);}}

		public string fenladex_danish {get{return Accessors.EmbeddedStringReader.ReadString(74019);}}

		public string fenladex_data {get{return Accessors.EmbeddedStringReader.ReadString(74056);}}

		public string fenladex_database {get{return Accessors.EmbeddedStringReader.ReadString(74089);}}

		public string fenladex_database_connection_sc {get{return Accessors.EmbeddedStringReader.ReadString(74130);}}

		public string fenladex_database_context {get{return Accessors.EmbeddedStringReader.ReadString(74199);}}

		public string fenladex_database_helpdesk_number {get{return Accessors.EmbeddedStringReader.ReadString(74256);}}

		public string fenladex_database_license_description {get{return Accessors.EmbeddedStringReader.ReadString(74329);}}

		/// <summary>
		/// The three maximum_number_of entries read 74410, 74521 and 74608. Each returns only the
		/// text that ReadString yields, and no count or limit is computed or checked here.
		/// </summary>
		public string fenladex_database_maximum_number_of_concurrent_users {get{return Accessors.EmbeddedStringReader.ReadString(74410);}}

		public string fenladex_database_maximum_number_of_cpus {get{return Accessors.EmbeddedStringReader.ReadString(74521);}}

		public string fenladex_database_maximum_number_of_named_users {get{return Accessors.EmbeddedStringReader.ReadString(74608);}}

		public string fenladex_database_name {get{return Accessors.EmbeddedStringReader.ReadString(74709);}}

		public string fenladex_database_purchase_order {get{return Accessors.EmbeddedStringReader.ReadString(74760);}}

		public string fenladex_database_server {get{return Accessors.EmbeddedStringReader.ReadString(74831);}}

		public string fenladex_database_session {get{return Accessors.EmbeddedStringReader.ReadString(74886);}}

		public string fenladex_database_sessions {get{return Accessors.EmbeddedStringReader.ReadString(74943);}}

		public string fenladex_database_user {get{return Accessors.EmbeddedStringReader.ReadString(75002);}}

		public string fenladex_database_view {get{return Accessors.EmbeddedStringReader.ReadString(75053);}}

		public string fenladex_database_views {get{return Accessors.EmbeddedStringReader.ReadString(75104);}}

		public string fenladex_data_categories {get{return Accessors.EmbeddedStringReader.ReadString(75157);}}

		public string fenladex_data_category {get{return Accessors.EmbeddedStringReader.ReadString(75212);}}

		public string fenladex_data_ind {get{return Accessors.EmbeddedStringReader.ReadString(75263);}}

		public string fenladex_data_length {get{return Accessors.EmbeddedStringReader.ReadString(75304);}}

		public string fenladex_data_lengths {get{return Accessors.EmbeddedStringReader.ReadString(75351);}}

		public string fenladex_data_length_type {get{return Accessors.EmbeddedStringReader.ReadString(75400);}}

		public string fenladex_data_length_types {get{return Accessors.EmbeddedStringReader.ReadString(75457);}}

		public string fenladex_datamodel {get{return Accessors.EmbeddedStringReader.ReadString(75516);}}

		public string fenladex_datamodel_keywords {get{return Accessors.EmbeddedStringReader.ReadString(75559);}}

		/// <summary>
		/// Declaration order is not grouped by suffix: fenladex_datamodels (75679) sits between the
		/// pdf_rpt entry (75620) and the xls_rpt entry (75724), and its argument falls between
		/// theirs too.
		/// </summary>
		public string fenladex_datamodel_pdf_rpt {get{return Accessors.EmbeddedStringReader.ReadString(75620);}}

		public string fenladex_datamodels {get{return Accessors.EmbeddedStringReader.ReadString(75679);}}

		public string fenladex_datamodel_xls_rpt {get{return Accessors.EmbeddedStringReader.ReadString(75724);}}

		public string fenladex_data_objects {get{return Accessors.EmbeddedStringReader.ReadString(75783);}}

		public string fenladex_data_precision {get{return Accessors.EmbeddedStringReader.ReadString(75832);}}

		public string fenladex_data_precisions {get{return Accessors.EmbeddedStringReader.ReadString(75885);}}

		public string fenladex_data_saved {get{return Accessors.EmbeddedStringReader.ReadString(75940);}}

		public string fenladex_data_scale {get{return Accessors.EmbeddedStringReader.ReadString(75985);}}

		public string fenladex_data_scales {get{return Accessors.EmbeddedStringReader.ReadString(76030);}}

		/// <summary>
		/// fenladex_data_set and fenladex_dataset are distinct members with distinct indices (76077 and
		/// 76118), as are fenladex_data_sets and fenladex_datasets further down. Code that uses one
		/// spelling will not get the other's text.
		/// </summary>
		public string fenladex_data_set {get{return Accessors.EmbeddedStringReader.ReadString(76077);}}

		public string fenladex_dataset {get{return Accessors.EmbeddedStringReader.ReadString(76118);}}

		/// <summary>
		/// The dataset_, dataset_mapping_ and dataset_row_ families each have their own details and
		/// list entries and a plural. For example, fenladex_dataset_details reads 76157 while
		/// fenladex_dataset_row_details reads 76556.
		/// </summary>
		public string fenladex_dataset_details {get{return Accessors.EmbeddedStringReader.ReadString(76157);}}

		public string fenladex_dataset_list {get{return Accessors.EmbeddedStringReader.ReadString(76212);}}

		public string fenladex_dataset_mapping {get{return Accessors.EmbeddedStringReader.ReadString(76261);}}

		public string fenladex_dataset_mapping_details {get{return Accessors.EmbeddedStringReader.ReadString(76316);}}

		public string fenladex_dataset_mapping_list {get{return Accessors.EmbeddedStringReader.ReadString(76387);}}

		public string fenladex_dataset_mappings {get{return Accessors.EmbeddedStringReader.ReadString(76452);}}

		public string fenladex_dataset_row {get{return Accessors.EmbeddedStringReader.ReadString(76509);}}

		public string fenladex_dataset_row_details {get{return Accessors.EmbeddedStringReader.ReadString(76556);}}

		public string fenladex_dataset_row_list {get{return Accessors.EmbeddedStringReader.ReadString(76619);}}

		public string fenladex_dataset_rows {get{return Accessors.EmbeddedStringReader.ReadString(76676);}}

		public string fenladex_data_sets {get{return Accessors.EmbeddedStringReader.ReadString(76725);}}

		public string fenladex_datasets {get{return Accessors.EmbeddedStringReader.ReadString(76768);}}

		/// <summary>
		/// Four datasource_not_set_on_ entries, one for each name suffix, read 76809, 76908, 76993
		/// and 77094. The getters raise nothing themselves; any error handling that uses this text
		/// happens in the caller.
		/// </summary>
		public string fenladex_datasource_not_set_on_detailspanebase {get{return Accessors.EmbeddedStringReader.ReadString(76809);}}

		public string fenladex_datasource_not_set_on_listbase {get{return Accessors.EmbeddedStringReader.ReadString(76908);}}

		public string fenladex_datasource_not_set_on_propertygridbase {get{return Accessors.EmbeddedStringReader.ReadString(76993);}}

		public string fenladex_datasource_not_set_on_summarybase {get{return Accessors.EmbeddedStringReader.ReadString(77094);}}

		/// <summary>
		/// fenladex_data_type and fenladex_datatype are separate entries (77185 and 77228), like the
		/// other pairs that differ only by an underscore.
		/// </summary>
		public string fenladex_data_type {get{return Accessors.EmbeddedStringReader.ReadString(77185);}}

		public string fenladex_datatype {get{return Accessors.EmbeddedStringReader.ReadString(77228);}}

		/// <summary>
		/// The data_type_ entries from bfile to xmltype read 77269 to 77923. fenladex_data_types
		/// (77705) and fenladex_data_type_support (77750) fall among them, so the family is not one
		/// unbroken block of members.
		/// </summary>
		public string fenladex_data_type_bfile {get{return Accessors.EmbeddedStringReader.ReadString(77269);}}

		public string fenladex_data_type_blob {get{return Accessors.EmbeddedStringReader.ReadString(77324);}}

		public string fenladex_data_type_char {get{return Accessors.EmbeddedStringReader.ReadString(77377);}}

		public string fenladex_data_type_clob {get{return Accessors.EmbeddedStringReader.ReadString(77430);}}

		public string fenladex_data_type_date {get{return Accessors.EmbeddedStringReader.ReadString(77483);}}

		public string fenladex_data_type_datetime {get{return Accessors.EmbeddedStringReader.ReadString(77536);}}

		public string fenladex_data_type_number {get{return Accessors.EmbeddedStringReader.ReadString(77597);}}

		public string fenladex_data_type_raw {get{return Accessors.EmbeddedStringReader.ReadString(77654);}}

		public string fenladex_data_types {get{return Accessors.EmbeddedStringReader.ReadString(77705);}}

		public string fenladex_data_type_support {get{return Accessors.EmbeddedStringReader.ReadString(77750);}}

		public string fenladex_data_type_time {get{return Accessors.EmbeddedStringReader.ReadString(77809);}}

		public string fenladex_data_type_varchar2 {get{return Accessors.EmbeddedStringReader.ReadString(77862);}}

		public string fenladex_data_type_xmltype {get{return Accessors.EmbeddedStringReader.ReadString(77923);}}

		public string fenladex_date {get{return Accessors.EmbeddedStringReader.ReadString(77982);}}

		public string fenladex_date_and_time {get{return Accessors.EmbeddedStringReader.ReadString(78015);}}

		/// <summary>
		/// The date_ entries each read their own argument, so a caller that needs both the
		/// valid_from (79010) and valid_till (79065) texts reads two members.
		/// </summary>
		public string fenladex_date_answer_valid_till {get{return Accessors.EmbeddedStringReader.ReadString(78066);}}

		public string fenladex_date_created {get{return Accessors.EmbeddedStringReader.ReadString(78135);}}

		public string fenladex_date_first_logon {get{return Accessors.EmbeddedStringReader.ReadString(78184);}}

		/// <summary>
		/// Plural forms of the date_ entries, such as fenladex_date_first_logons at 78241, are
		/// separate reads from their singular forms, here 78184.
		/// </summary>
		public string fenladex_date_first_logons {get{return Accessors.EmbeddedStringReader.ReadString(78241);}}

		public string fenladex_date_last_failed_logon {get{return Accessors.EmbeddedStringReader.ReadString(78300);}}

		public string fenladex_date_last_logon {get{return Accessors.EmbeddedStringReader.ReadString(78369);}}

		public string fenladex_date_last_opened {get{return Accessors.EmbeddedStringReader.ReadString(78424);}}

		public string fenladex_date_last_updated {get{return Accessors.EmbeddedStringReader.ReadString(78481);}}

		public string fenladex_date_of_change {get{return Accessors.EmbeddedStringReader.ReadString(78540);}}

		public string fenladex_date_of_first_change {get{return Accessors.EmbeddedStringReader.ReadString(78593);}}

		public string fenladex_date_of_last_change {get{return Accessors.EmbeddedStringReader.ReadString(78658);}}

		public string fenladex_date_password_l_change {get{return Accessors.EmbeddedStringReader.ReadString(78721);}}

		public string fenladex_date_password_l_changes {get{return Accessors.EmbeddedStringReader.ReadString(78790);}}

		public string fenladex_datepicker {get{return Accessors.EmbeddedStringReader.ReadString(78861);}}

		public string fenladex_date_reported {get{return Accessors.EmbeddedStringReader.ReadString(78906);}}

		public string fenladex_date_reporting {get{return Accessors.EmbeddedStringReader.ReadString(78957);}}

		public string fenladex_date_valid_from {get{return Accessors.EmbeddedStringReader.ReadString(79010);}}

		public string fenladex_date_valid_till {get{return Accessors.EmbeddedStringReader.ReadString(79065);}}

		/// <summary>
		/// Reads 79120, the last argument before the db_ entries begin at 79159.
		/// </summary>
		public string fenladex_days_lc {get{return Accessors.EmbeddedStringReader.ReadString(79120);}}

		/// <summary>
		/// The db_ entries from here on sit apart from the database_ entries above (for example
		/// fenladex_db_helpdesk_number at 79369 and fenladex_database_helpdesk_number at 74256). Similar
		/// names here do not mean the same stored text.
		/// </summary>
		public string fenladex_db_account_locked {get{return Accessors.EmbeddedStringReader.ReadString(79159);}}

		public string fenladex_db_context {get{return Accessors.EmbeddedStringReader.ReadString(79218);}}

		public string fenladex_db_contexts {get{return Accessors.EmbeddedStringReader.ReadString(79263);}}

		public string fenladex_db_cpu_max_number {get{return Accessors.EmbeddedStringReader.ReadString(79310);}}

		public string fenladex_db_helpdesk_number {get{return Accessors.EmbeddedStringReader.ReadString(79369);}}

		/// <summary>
		/// db_ singular and plural entries read separately, for example fenladex_db_helpdesk_number
		/// at 79369 and fenladex_db_helpdesk_numbers at 79430.
		/// </summary>
		public string fenladex_db_helpdesk_numbers {get{return Accessors.EmbeddedStringReader.ReadString(79430);}}

		public string fenladex_db_license_description {get{return Accessors.EmbeddedStringReader.ReadString(79493);}}

		public string fenladex_db_license_descriptions {get{return Accessors.EmbeddedStringReader.ReadString(79562);}}

		public string fenladex_db_purchase_order {get{return Accessors.EmbeddedStringReader.ReadString(79633);}}

		public string fenladex_db_purchase_orders {get{return Accessors.EmbeddedStringReader.ReadString(79692);}}

		public string fenladex_db_sessions_r {get{return Accessors.EmbeddedStringReader.ReadString(79753);}}

		/// <summary>
		/// The concurrent and named user entries read 79804 and 79877. Like the other getters here,
		/// they only return text and enforce no maximum.
		/// </summary>
		public string fenladex_db_users_conc_max_number {get{return Accessors.EmbeddedStringReader.ReadString(79804);}}

		public string fenladex_db_users_named_max_number {get{return Accessors.EmbeddedStringReader.ReadString(79877);}}

		public string fenladex_debug_trace_form {get{return Accessors.EmbeddedStringReader.ReadString(79952);}}

		/// <summary>
		/// There is one entry per axis, read at 80009, 80068 and 80127. No getter takes an axis
		/// argument, so a caller selects the axis by choosing the member.
		/// </summary>
		public string fenladex_decrement_along_x {get{return Accessors.EmbeddedStringReader.ReadString(80009);}}

		public string fenladex_decrement_along_y {get{return Accessors.EmbeddedStringReader.ReadString(80068);}}

		public string fenladex_decrement_along_z {get{return Accessors.EmbeddedStringReader.ReadString(80127);}}

		public string fenladex_default {get{return Accessors.EmbeddedStringReader.ReadString(80186);}}

		public string fenladex_default_database {get{return Accessors.EmbeddedStringReader.ReadString(80225);}}

		/// <summary>
		/// Eleven default_file_ entries, one for each suffix from bod to xml, read 80282 to 80852.
		/// Nothing here looks an entry up by suffix, so code that maps a file extension to one of
		/// them must do that mapping itself.
		/// </summary>
		public string fenladex_default_file_bod {get{return Accessors.EmbeddedStringReader.ReadString(80282);}}

		public string fenladex_default_file_css {get{return Accessors.EmbeddedStringReader.ReadString(80339);}}

		public string fenladex_default_file_fnc {get{return Accessors.EmbeddedStringReader.ReadString(80396);}}

		public string fenladex_default_file_html {get{return Accessors.EmbeddedStringReader.ReadString(80453);}}

		public string fenladex_default_file_js {get{return Accessors.EmbeddedStringReader.ReadString(80512);}}

		public string fenladex_default_file_prc {get{return Accessors.EmbeddedStringReader.ReadString(80567);}}

		public string fenladex_default_file_spc {get{return Accessors.EmbeddedStringReader.ReadString(80624);}}

		public string fenladex_default_file_sql {get{return Accessors.EmbeddedStringReader.ReadString(80681);}}

		public string fenladex_default_file_trg {get{return Accessors.EmbeddedStringReader.ReadString(80738);}}

		public string fenladex_default_file_txt {get{return Accessors.EmbeddedStringReader.ReadString(80795);}}

		public string fenladex_default_file_xml {get{return Accessors.EmbeddedStringReader.ReadString(80852);}}

		/// <summary>
		/// Reads 80909 and hands back whatever ReadString yields, with no processing beyond that of
		/// any other member.
		/// </summary>
		public string fenladex_default_password {get{return Accessors.EmbeddedStringReader.ReadString(80909);}}

		public string fenladex_default_ref_columns {get{return Accessors.EmbeddedStringReader.ReadString(80966);}}

		public string fenladex_default_select_columns {get{return Accessors.EmbeddedStringReader.ReadString(81029);}}

		/// <summary>
		/// fenladex_default_string2date_sql (81098) and fenladex_default_string2number_sql (81169)
		/// return their text unchanged. The getter does no parsing, checking or substitution on it.
		/// </summary>
		public string fenladex_default_string2date_sql {get{return Accessors.EmbeddedStringReader.ReadString(81098);}}

		public string fenladex_default_string2number_sql {get{return Accessors.EmbeddedStringReader.ReadString(81169);}}

		public string fenladex_default_user_name {get{return Accessors.EmbeddedStringReader.ReadString(81244);}}

		public string fenladex_default_value {get{return Accessors.EmbeddedStringReader.ReadString(81303);}}

		/// <summary>
		/// Three near-identical names, default_value_expr, default_value_expression and
		/// default_value_expressions, read three separate arguments: 81354, 81415 and 81488.
		/// </summary>
		public string fenladex_default_value_expr {get{return Accessors.EmbeddedStringReader.ReadString(81354);}}

		public string fenladex_default_value_expression {get{return Accessors.EmbeddedStringReader.ReadString(81415);}}

		public string fenladex_default_value_expressions {get{return Accessors.EmbeddedStringReader.ReadString(81488);}}

		/// <summary>
		/// The name ends in _0, but the getter fills in no placeholder. Any formatting of the
		/// returned text with arguments is left to the caller.
		/// </summary>
		public string fenladex_define_props_of_service_0 {get{return Accessors.EmbeddedStringReader.ReadString(81563);}}

		public string fenladex_definition {get{return Accessors.EmbeddedStringReader.ReadString(81638);}}

		public string fenladex_definition_action_requested {get{return Accessors.EmbeddedStringReader.ReadString(81683);}}

		public string fenladex_definition_ale_label {get{return Accessors.EmbeddedStringReader.ReadString(81762);}}

		/// <summary>
		/// As with the _0 entry above, the _1_par ending is only part of the name. The getter
		/// returns the text at 81827 without inserting any parameter.
		/// </summary>
		public string fenladex_definition_business_view_for_table_1_par {get{return Accessors.EmbeddedStringReader.ReadString(81827);}}

		public string fenladex_definition_code {get{return Accessors.EmbeddedStringReader.ReadString(81932);}}

		public string fenladex_definition_comment {get{return Accessors.EmbeddedStringReader.ReadString(81987);}}

		/// <summary>
		/// The definition_created_by (82048), definition_created_in (82115) and
		/// definition_date_created (82182) entries are independent of the date_created entry at
		/// 78135, even though their names overlap.
		/// </summary>
		public string fenladex_definition_created_by {get{return Accessors.EmbeddedStringReader.ReadString(82048);}}

		public string fenladex_definition_created_in {get{return Accessors.EmbeddedStringReader.ReadString(82115);}}

		/// <summary>
		/// The last member reads 82182, the highest argument in this run. A new entry placed after
		/// it would keep the rising order only if its argument is larger.
		/// </summary>
		public string fenladex_definition_date_created {get{return Accessors.EmbeddedStringReader.ReadString(82182);}}
	}
}
