using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <inheritdoc />
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <inheritdoc />
        public string fenladex_definition_date_intrf_created { get { return EmbeddedStringReader.ReadString(82253); } }
        /// <inheritdoc />
        public string fenladex_definition_date_intrf_updated { get { return EmbeddedStringReader.ReadString(82336); } }
        /// <inheritdoc />
        public string fenladex_definition_date_updated { get { return EmbeddedStringReader.ReadString(82419); } }
        /// <inheritdoc />
        public string fenladex_definition_datum_verwacht_verval { get { return EmbeddedStringReader.ReadString(82490); } }
        /// <inheritdoc />
        public string fenladex_definition_description { get { return EmbeddedStringReader.ReadString(82579); } }
        /// <inheritdoc />
        public string fenladex_definition_explanation { get { return EmbeddedStringReader.ReadString(82648); } }
        /// <inheritdoc />
        public string fenladex_definition_free_text_column { get { return EmbeddedStringReader.ReadString(82717); } }
        /// <inheritdoc />
        public string fenladex_definition_full_name { get { return EmbeddedStringReader.ReadString(82796); } }
        /// <inheritdoc />
        public string fenladex_definition_id { get { return EmbeddedStringReader.ReadString(82861); } }
        /// <inheritdoc />
        public string fenladex_definition_manual { get { return EmbeddedStringReader.ReadString(82912); } }
        /// <inheritdoc />
        public string fenladex_definition_manual_l { get { return EmbeddedStringReader.ReadString(82971); } }
        /// <inheritdoc />
        public string fenladex_definition_manuals { get { return EmbeddedStringReader.ReadString(83034); } }
        /// <inheritdoc />
        public string fenladex_definition_natural_key { get { return EmbeddedStringReader.ReadString(83095); } }
        /// <inheritdoc />
        public string fenladex_definition_not_reachable_from_node { get { return EmbeddedStringReader.ReadString(83164); } }
        /// <inheritdoc />
        public string fenladex_definition_orig_system_group { get { return EmbeddedStringReader.ReadString(83257); } }
        /// <inheritdoc />
        public string fenladex_definition_orig_system_reference { get { return EmbeddedStringReader.ReadString(83338); } }
        /// <inheritdoc />
        public string fenladex_definition_partition { get { return EmbeddedStringReader.ReadString(83427); } }
        /// <inheritdoc />
        public string fenladex_definition_province_or_state { get { return EmbeddedStringReader.ReadString(83492); } }
        /// <inheritdoc />
        public string fenladex_definitions { get { return EmbeddedStringReader.ReadString(83573); } }
        /// <inheritdoc />
        public string fenladex_definition_seq { get { return EmbeddedStringReader.ReadString(83620); } }
        /// <inheritdoc />
        public string fenladex_definition_session_created { get { return EmbeddedStringReader.ReadString(83673); } }
        /// <inheritdoc />
        public string fenladex_definition_session_updated { get { return EmbeddedStringReader.ReadString(83750); } }
        /// <inheritdoc />
        public string fenladex_definition_sorting_order { get { return EmbeddedStringReader.ReadString(83827); } }
        /// <inheritdoc />
        public string fenladex_definition_trx_created { get { return EmbeddedStringReader.ReadString(83900); } }
        /// <inheritdoc />
        public string fenladex_definition_trx_updated { get { return EmbeddedStringReader.ReadString(83969); } }
        /// <inheritdoc />
        public string fenladex_definition_updated_by { get { return EmbeddedStringReader.ReadString(84038); } }
        /// <inheritdoc />
        public string fenladex_definition_updated_in { get { return EmbeddedStringReader.ReadString(84105); } }
        /// <inheritdoc />
        public string fenladex_delete { get { return EmbeddedStringReader.ReadString(84172); } }
        /// <inheritdoc />
        public string fenladex_delete_button { get { return EmbeddedStringReader.ReadString(84209); } }
        /// <inheritdoc />
        public string fenladex_delete_ellipsis { get { return EmbeddedStringReader.ReadString(84260); } }
        /// <inheritdoc />
        public string fenladex_delete_flag { get { return EmbeddedStringReader.ReadString(84315); } }
        /// <inheritdoc />
        public string fenladex_delete_flags { get { return EmbeddedStringReader.ReadString(84362); } }
        /// <inheritdoc />
        public string fenladex_delete_is_not_allowed { get { return EmbeddedStringReader.ReadString(84411); } }
        /// <inheritdoc />
        public string fenladex_delete_label { get { return EmbeddedStringReader.ReadString(84478); } }
        /// <inheritdoc />
        public string fenladex_delete_rule_categories { get { return EmbeddedStringReader.ReadString(84527); } }
        /// <inheritdoc />
        public string fenladex_delete_rule_category { get { return EmbeddedStringReader.ReadString(84596); } }
        /// <inheritdoc />
        public string fenladex_delete_selected_rows { get { return EmbeddedStringReader.ReadString(84661); } }
        /// <inheritdoc />
        public string fenladex_delete_supertip { get { return EmbeddedStringReader.ReadString(84726); } }
        /// <inheritdoc />
        public string fenladex_delimited_text { get { return EmbeddedStringReader.ReadString(84781); } }
        /// <inheritdoc />
        public string fenladex_deployed_flag { get { return EmbeddedStringReader.ReadString(84834); } }
        /// <inheritdoc />
        public string fenladex_deployed_flags { get { return EmbeddedStringReader.ReadString(84885); } }
        /// <inheritdoc />
        public string fenladex_derived_flag { get { return EmbeddedStringReader.ReadString(84938); } }
        /// <inheritdoc />
        public string fenladex_derived_flags { get { return EmbeddedStringReader.ReadString(84987); } }
        /// <inheritdoc />
        public string fenladex_descending_sort { get { return EmbeddedStringReader.ReadString(85038); } }
        /// <inheritdoc />
        public string fenladex_describe { get { return EmbeddedStringReader.ReadString(85093); } }
        /// <inheritdoc />
        public string fenladex_describe_form { get { return EmbeddedStringReader.ReadString(85134); } }
        /// <inheritdoc />
        public string fenladex_description { get { return EmbeddedStringReader.ReadString(85185); } }
        /// <inheritdoc />
        public string fenladex_description_channel { get { return EmbeddedStringReader.ReadString(85232); } }
        /// <inheritdoc />
        public string fenladex_description_code_value { get { return EmbeddedStringReader.ReadString(85295); } }
        /// <inheritdoc />
        public string fenladex_description_display_type { get { return EmbeddedStringReader.ReadString(85364); } }
        /// <inheritdoc />
        public string fenladex_description_i18n { get { return EmbeddedStringReader.ReadString(85437); } }
        /// <inheritdoc />
        public string fenladex_description_origin { get { return EmbeddedStringReader.ReadString(85494); } }
        /// <inheritdoc />
        public string fenladex_descriptions { get { return EmbeddedStringReader.ReadString(85555); } }
        /// <inheritdoc />
        public string fenladex_description_value { get { return EmbeddedStringReader.ReadString(85604); } }
        /// <inheritdoc />
        public string fenladex_design_mode { get { return EmbeddedStringReader.ReadString(85663); } }
        /// <inheritdoc />
        public string fenladex_details { get { return EmbeddedStringReader.ReadString(85710); } }
        /// <inheritdoc />
        public string fenladex_details_edit_base_picklist_requires_value_field { get { return EmbeddedStringReader.ReadString(85749); } }
        /// <inheritdoc />
        public string fenladex_determine_audit_use { get { return EmbeddedStringReader.ReadString(85868); } }
        /// <inheritdoc />
        public string fenladex_development { get { return EmbeddedStringReader.ReadString(85931); } }
        /// <inheritdoc />
        public string fenladex_development_mode { get { return EmbeddedStringReader.ReadString(85978); } }
        /// <inheritdoc />
        public string fenladex_diagnostics { get { return EmbeddedStringReader.ReadString(86035); } }
        /// <inheritdoc />
        public string fenladex_diagnostics_ellipsis { get { return EmbeddedStringReader.ReadString(86082); } }
        /// <inheritdoc />
        public string fenladex_diagnostics_supertip { get { return EmbeddedStringReader.ReadString(86147); } }
        /// <inheritdoc />
        public string fenladex_different_values { get { return EmbeddedStringReader.ReadString(86212); } }
        /// <inheritdoc />
        public string fenladex_disabled { get { return EmbeddedStringReader.ReadString(86269); } }
        /// <inheritdoc />
        public string fenladex_disconnect { get { return EmbeddedStringReader.ReadString(86310); } }
        /// <inheritdoc />
        public string fenladex_disconnected { get { return EmbeddedStringReader.ReadString(86355); } }
        /// <inheritdoc />
        public string fenladex_discover { get { return EmbeddedStringReader.ReadString(86404); } }
        /// <inheritdoc />
        public string fenladex_discovered_no_services_add { get { return EmbeddedStringReader.ReadString(86445); } }
        /// <inheritdoc />
        public string fenladex_discovered_no_services_specify_manually { get { return EmbeddedStringReader.ReadString(86522); } }
        /// <inheritdoc />
        public string fenladex_discovering_available_services_please_wait { get { return EmbeddedStringReader.ReadString(86625); } }
        /// <inheritdoc />
        public string fenladex_discovering_ellipsis { get { return EmbeddedStringReader.ReadString(86734); } }
        /// <inheritdoc />
        public string fenladex_discovering_ellipsis_pls_wait { get { return EmbeddedStringReader.ReadString(86799); } }
        /// <inheritdoc />
        public string fenladex_discovery_ibmdb2_installation_help { get { return EmbeddedStringReader.ReadString(86882); } }
        /// <inheritdoc />
        public string fenladex_discovery_draritix_webservice_installation_help { get { return EmbeddedStringReader.ReadString(86975); } }
        /// <inheritdoc />
        public string fenladex_discovery_mysql_installation_help { get { return EmbeddedStringReader.ReadString(87096); } }
        /// <inheritdoc />
        public string fenladex_discovery_odbc_installation_help { get { return EmbeddedStringReader.ReadString(87187); } }
        /// <inheritdoc />
        public string fenladex_discovery_oracle_installation_help { get { return EmbeddedStringReader.ReadString(87276); } }
        /// <inheritdoc />
        public string fenladex_discovery_sqlserver_installation_help { get { return EmbeddedStringReader.ReadString(87369); } }
        /// <inheritdoc />
        public string fenladex_discovery_teradata_installation_help { get { return EmbeddedStringReader.ReadString(87468); } }
        /// <inheritdoc />
        public string fenladex_discovery_title { get { return EmbeddedStringReader.ReadString(87565); } }
        /// <inheritdoc />
        public string fenladex_display_control_name { get { return EmbeddedStringReader.ReadString(87620); } }
        /// <inheritdoc />
        public string fenladex_display_control_names { get { return EmbeddedStringReader.ReadString(87685); } }
        /// <inheritdoc />
        public string fenladex_display_control_options { get { return EmbeddedStringReader.ReadString(87752); } }
        /// <inheritdoc />
        public string fenladex_display_filter_flag { get { return EmbeddedStringReader.ReadString(87823); } }
        /// <inheritdoc />
        public string fenladex_display_flag { get { return EmbeddedStringReader.ReadString(87886); } }
        /// <inheritdoc />
        public string fenladex_display_flags { get { return EmbeddedStringReader.ReadString(87935); } }
        /// <inheritdoc />
        public string fenladex_display_in_filter { get { return EmbeddedStringReader.ReadString(87986); } }
        /// <inheritdoc />
        public string fenladex_display_in_lov { get { return EmbeddedStringReader.ReadString(88045); } }
        /// <inheritdoc />
        public string fenladex_display_in_record { get { return EmbeddedStringReader.ReadString(88098); } }
        /// <inheritdoc />
        public string fenladex_display_in_searchresults { get { return EmbeddedStringReader.ReadString(88157); } }
        /// <inheritdoc />
        public string fenladex_display_layout { get { return EmbeddedStringReader.ReadString(88230); } }
        /// <inheritdoc />
        public string fenladex_display_length_avg { get { return EmbeddedStringReader.ReadString(88283); } }
        /// <inheritdoc />
        public string fenladex_display_length_avgs { get { return EmbeddedStringReader.ReadString(88344); } }
        /// <inheritdoc />
        public string fenladex_display_length_sd { get { return EmbeddedStringReader.ReadString(88407); } }
        /// <inheritdoc />
        public string fenladex_display_length_sds { get { return EmbeddedStringReader.ReadString(88466); } }
        /// <inheritdoc />
        public string fenladex_display_lov_flag { get { return EmbeddedStringReader.ReadString(88527); } }
        /// <inheritdoc />
        public string fenladex_display_lov_flags { get { return EmbeddedStringReader.ReadString(88584); } }
        /// <inheritdoc />
        public string fenladex_display_order { get { return EmbeddedStringReader.ReadString(88643); } }
        /// <inheritdoc />
        public string fenladex_display_orders { get { return EmbeddedStringReader.ReadString(88694); } }
        /// <inheritdoc />
        public string fenladex_display_record_flag { get { return EmbeddedStringReader.ReadString(88747); } }
        /// <inheritdoc />
        public string fenladex_display_record_flags { get { return EmbeddedStringReader.ReadString(88810); } }
        /// <inheritdoc />
        public string fenladex_display_results_flag { get { return EmbeddedStringReader.ReadString(88875); } }
        /// <inheritdoc />
        public string fenladex_display_results_flags { get { return EmbeddedStringReader.ReadString(88940); } }
        /// <inheritdoc />
        public string fenladex_distribute { get { return EmbeddedStringReader.ReadString(89007); } }
        /// <inheritdoc />
        public string fenladex_dmg { get { return EmbeddedStringReader.ReadString(89052); } }
        /// <inheritdoc />
        public string fenladex_dmgatr230_documentation { get { return EmbeddedStringReader.ReadString(89083); } }
        /// <inheritdoc />
        public string fenladex_dmgatr230_user_message { get { return EmbeddedStringReader.ReadString(89154); } }
        /// <inheritdoc />
        public string fenladex_document { get { return EmbeddedStringReader.ReadString(89223); } }
        /// <inheritdoc />
        public string fenladex_documentation { get { return EmbeddedStringReader.ReadString(89264); } }
        /// <inheritdoc />
        public string fenladex_documentation_l { get { return EmbeddedStringReader.ReadString(89315); } }
        /// <inheritdoc />
        public string fenladex_documentations { get { return EmbeddedStringReader.ReadString(89370); } }
        /// <inheritdoc />
        public string fenladex_document_management { get { return EmbeddedStringReader.ReadString(89423); } }
        /// <inheritdoc />
        public string fenladex_document_password_form { get { return EmbeddedStringReader.ReadString(89486); } }
        /// <inheritdoc />
        public string fenladex_document_properties { get { return EmbeddedStringReader.ReadString(89555); } }
        /// <inheritdoc />
        public string fenladex_document_property { get { return EmbeddedStringReader.ReadString(89618); } }
        /// <inheritdoc />
        public string fenladex_documents { get { return EmbeddedStringReader.ReadString(89677); } }
        /// <inheritdoc />
        public string fenladex_document_status { get { return EmbeddedStringReader.ReadString(89720); } }
        /// <inheritdoc />
        public string fenladex_document_statusses { get { return EmbeddedStringReader.ReadString(89775); } }
        /// <inheritdoc />
        public string fenladex_documents_uploaded { get { return EmbeddedStringReader.ReadString(89836); } }
        /// <inheritdoc />
        public string fenladex_document_type { get { return EmbeddedStringReader.ReadString(89897); } }
        /// <inheritdoc />
        public string fenladex_document_types { get { return EmbeddedStringReader.ReadString(89948); } }
        /// <inheritdoc />
        public string fenladex_done_processing { get { return EmbeddedStringReader.ReadString(90001); } }
        /// <inheritdoc />
        public string fenladex_dotnet_namespace { get { return EmbeddedStringReader.ReadString(90056); } }
        /// <inheritdoc />
        public string fenladex_dotnet_namespaces { get { return EmbeddedStringReader.ReadString(90113); } }
        /// <inheritdoc />
        public string fenladex_download_driver { get { return EmbeddedStringReader.ReadString(90172); } }
        /// <inheritdoc />
        public string fenladex_download_only { get { return EmbeddedStringReader.ReadString(90227); } }
        /// <inheritdoc />
        public string fenladex_download_only_supertip { get { return EmbeddedStringReader.ReadString(90278); } }
        /// <inheritdoc />
        public string fenladex_download_order { get { return EmbeddedStringReader.ReadString(90347); } }
        /// <inheritdoc />
        public string fenladex_drw { get { return EmbeddedStringReader.ReadString(90400); } }
        /// <inheritdoc />
        public string fenladex_drwatr231_documentation { get { return EmbeddedStringReader.ReadString(90431); } }
        /// <inheritdoc />
        public string fenladex_drwatr231_user_message { get { return EmbeddedStringReader.ReadString(90502); } }
        /// <inheritdoc />
        public string fenladex_dst { get { return EmbeddedStringReader.ReadString(90571); } }
        /// <inheritdoc />
        public string fenladex_dstatr229_documentation { get { return EmbeddedStringReader.ReadString(90602); } }
        /// <inheritdoc />
        public string fenladex_dstatr229_user_message { get { return EmbeddedStringReader.ReadString(90673); } }
        /// <inheritdoc />
        public string fenladex_dst_id { get { return EmbeddedStringReader.ReadString(90742); } }
        /// <inheritdoc />
        public string fenladex_dst_ids { get { return EmbeddedStringReader.ReadString(90779); } }
        /// <inheritdoc />
        public string fenladex_dual { get { return EmbeddedStringReader.ReadString(90818); } }
        /// <inheritdoc />
        public string fenladex_duals { get { return EmbeddedStringReader.ReadString(90851); } }
        /// <inheritdoc />
        public string fenladex_dummies { get { return EmbeddedStringReader.ReadString(90886); } }
        /// <inheritdoc />
        public string fenladex_dummy { get { return EmbeddedStringReader.ReadString(90925); } }
        /// <inheritdoc />
        public string fenladex_duplicate_2par { get { return EmbeddedStringReader.ReadString(90960); } }
        /// <inheritdoc />
        public string fenladex_durantion_hours { get { return EmbeddedStringReader.ReadString(91013); } }
        /// <inheritdoc />
        public string fenladex_duration_cs { get { return EmbeddedStringReader.ReadString(91068); } }
        /// <inheritdoc />
        public string fenladex_duration_hours { get { return EmbeddedStringReader.ReadString(91115); } }
        /// <inheritdoc />
        public string fenladex_during_execution_of { get { return EmbeddedStringReader.ReadString(91168); } }
        /// <inheritdoc />
        public string fenladex_dutch { get { return EmbeddedStringReader.ReadString(91231); } }
        /// <inheritdoc />
        public string fenladex_dzongkha { get { return EmbeddedStringReader.ReadString(91266); } }
        /// <inheritdoc />
        public string fenladex_edit_button { get { return EmbeddedStringReader.ReadString(91307); } }
        /// <inheritdoc />
        public string fenladex_edit_ellipsis { get { return EmbeddedStringReader.ReadString(91354); } }
        /// <inheritdoc />
        public string fenladex_edit_item { get { return EmbeddedStringReader.ReadString(91405); } }
        /// <inheritdoc />
        public string fenladex_edit_label { get { return EmbeddedStringReader.ReadString(91448); } }
        /// <inheritdoc />
        public string fenladex_edit_model { get { return EmbeddedStringReader.ReadString(91493); } }
        /// <inheritdoc />
        public string fenladex_edit_model_manually { get { return EmbeddedStringReader.ReadString(91538); } }
        /// <inheritdoc />
        public string fenladex_editor { get { return EmbeddedStringReader.ReadString(91601); } }
        /// <inheritdoc />
        public string fenladex_editor_form { get { return EmbeddedStringReader.ReadString(91638); } }
        /// <inheritdoc />
        public string fenladex_edit_parameters { get { return EmbeddedStringReader.ReadString(91685); } }
        /// <inheritdoc />
        public string fenladex_edit_parameters_form { get { return EmbeddedStringReader.ReadString(91740); } }
        /// <inheritdoc />
        public string fenladex_edit_profile { get { return EmbeddedStringReader.ReadString(91805); } }
        /// <inheritdoc />
        public string fenladex_edit_service_authentication_mode_application_supertip { get { return EmbeddedStringReader.ReadString(91854); } }
        /// <inheritdoc />
        public string fenladex_edit_service_authentication_mode_database_supertip { get { return EmbeddedStringReader.ReadString(91986); } }
        /// <inheritdoc />
        public string fenladex_edit_service_authentication_mode_default_supertip { get { return EmbeddedStringReader.ReadString(92111); } }
        /// <inheritdoc />
        public string fenladex_edit_service_default_password_supertip { get { return EmbeddedStringReader.ReadString(92234); } }
    }
}
