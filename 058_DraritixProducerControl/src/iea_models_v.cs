// The repository's current schema class iea_models_v: declared nowhere in the first commit (058 holds the database, fields, hooks
// and parameters of the current schema). Its members are those of the newest version's copy (RepositoryV19/iea_models_v.cs), which the last
// migration step reads into it by element name, and which its callers name; a value that may be absent is written
// only when it is set (its Specified flag, as the generated copies compute it).

namespace Draritix.Producer.Control
{
    [System.Serializable]
    public class iea_models_v : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The change notice that the newest version's copy raises from its setters, to which the model editor's tree listens; this
        /// class's setters are plain, so it is not raised.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public long mdl_id { get; set; }
        public string mdl_unique_identifier { get; set; }
        public string mdl_code { get; set; }
        public string mdl_name { get; set; }
        public long mdl_repository_version { get; set; }
        public string mdl_version { get; set; }
        public string mdl_description { get; set; }
        public string mdl_copyright { get; set; }
        public string mdl_comment { get; set; }
        public string mdl_company { get; set; }
        public string mdl_author { get; set; }
        public string mdl_author_contact_data { get; set; }
        public string mdl_password_access { get; set; }
        public string mdl_instructions { get; set; }
        public string mdl_password_edit_model { get; set; }
        public bool mdl_allow_changes_outside_blocks_flag { get; set; }
        public iea_models_vMdl_revision_mode mdl_revision_mode { get; set; }
        public System.DateTime? mdl_date_last_downloaded { get; set; }
        public bool mdl_date_last_downloadedSpecified => mdl_date_last_downloaded.HasValue;
        public System.DateTime? mdl_date_last_uploaded { get; set; }
        public bool mdl_date_last_uploadedSpecified => mdl_date_last_uploaded.HasValue;
        public string mdl_last_opened_by { get; set; }
        public string mdl_last_opened_on { get; set; }
        public System.DateTime? mdl_date_last_opened { get; set; }
        public bool mdl_date_last_openedSpecified => mdl_date_last_opened.HasValue;
        public string mdl_last_updated_by { get; set; }
        public string mdl_last_updated_on { get; set; }
        public System.DateTime? mdl_date_last_updated { get; set; }
        public bool mdl_date_last_updatedSpecified => mdl_date_last_updated.HasValue;
        public System.DateTime? mdl_date_first_use { get; set; }
        public bool mdl_date_first_useSpecified => mdl_date_first_use.HasValue;
        public System.DateTime? mdl_date_last_use { get; set; }
        public bool mdl_date_last_useSpecified => mdl_date_last_use.HasValue;
        public bool mdl_already_asked_for_parameters_flag { get; set; }
        public string mdl_last_connection_name { get; set; }
        public string mdl_on_before_sync { get; set; }
        public string mdl_on_after_sync { get; set; }
        public string mdl_on_before_download { get; set; }
        public string mdl_on_after_download { get; set; }
        public string mdl_on_before_upload { get; set; }
        public string mdl_on_after_upload { get; set; }
        public string mdl_on_before_close_workbook { get; set; }
        public string mdl_on_after_open_workbook { get; set; }
        public string mdl_on_after_connect_database { get; set; }
        public string mdl_on_after_partition_change { get; set; }
        public System.DateTime? mdl_license_start_date { get; set; }
        public bool mdl_license_start_dateSpecified => mdl_license_start_date.HasValue;
        public System.DateTime? mdl_license_end_date { get; set; }
        public bool mdl_license_end_dateSpecified => mdl_license_end_date.HasValue;
        public string mdl_license_provider { get; set; }
        public string mdl_license_license_codes { get; set; }
        public string mdl_license_pattern_appl_users { get; set; }
        public string mdl_license_pattern_machine_name { get; set; }
        public string mdl_license_pattern_draretro { get; set; }
        public string mdl_license_pattern_appl_version { get; set; }
        public string mdl_license_pattern_appl_label { get; set; }
        public string mdl_license_pattern_datacontainer_id { get; set; }
        public System.DateTime? mdl_license_build_start_date { get; set; }
        public bool mdl_license_build_start_dateSpecified => mdl_license_build_start_date.HasValue;
        public System.DateTime? mdl_license_build_end_date { get; set; }
        public bool mdl_license_build_end_dateSpecified => mdl_license_build_end_date.HasValue;
        public string mdl_license_notification { get; set; }
        public string mdl_used_software_trademark { get; set; }
        public string mdl_used_software_release { get; set; }
        public string mdl_used_software_description { get; set; }
        public string mdl_used_software_product { get; set; }
        public System.DateTime? mdl_used_software_build_date { get; set; }
        public bool mdl_used_software_build_dateSpecified => mdl_used_software_build_date.HasValue;
        public string mdl_used_software_license_code { get; set; }
    }

    [System.Serializable]
    public enum iea_models_vMdl_revision_mode
    {
        NoRevisions,
        ModelCurrentAndRevisions,
        // the names that the model editor gives the modes: none, optional (the current model and its revisions) and required, which
        // the schema does not name: a value of its own that the repository never holds
        [System.Xml.Serialization.XmlIgnore] fenladex_model_revision_mode_none = NoRevisions,
        [System.Xml.Serialization.XmlIgnore] fenladex_model_revision_mode_optional = ModelCurrentAndRevisions,
        [System.Xml.Serialization.XmlIgnore] fenladex_model_revision_mode_required = 2,
    }
}
