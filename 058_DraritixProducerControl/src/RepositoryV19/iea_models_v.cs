namespace Draritix.Producer.Control.RepositoryV19 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_models_v : System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_unique_identifierField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_repository_versionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_versionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_descriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_copyrightField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_commentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_companyField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_authorField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_author_contact_dataField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_accessField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_instructionsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_edit_modelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_allow_changes_outside_blocks_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_models_vMdl_revision_mode mdl_revision_modeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_downloadedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_downloadedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_uploadedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_uploadedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_opened_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_opened_onField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_openedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_openedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_updated_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_updated_onField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_updatedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_updatedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_first_useField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_first_useFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_useField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_useFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_already_asked_for_parameters_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_connection_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_syncField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_syncField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_downloadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_downloadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_uploadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_uploadField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_close_workbookField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_open_workbookField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_connect_databaseField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_partition_changeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_license_start_dateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_license_start_dateFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_license_end_dateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_license_end_dateFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_providerField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_license_codesField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_pattern_appl_usersField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_pattern_machine_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_pattern_draretroField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_pattern_appl_versionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_pattern_appl_labelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_pattern_datacontainer_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_license_build_start_dateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_license_build_start_dateFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_license_build_end_dateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_license_build_end_dateFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_license_notificationField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_used_software_trademarkField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_used_software_releaseField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_used_software_descriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_used_software_productField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_used_software_build_dateField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_used_software_build_dateFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_used_software_license_codeField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_id {
            get {
                return this.mdl_idField;
            }
            set {
                if ((this.mdl_idField.Equals(value) != true)) {
                    this.mdl_idField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_unique_identifier {
            get {
                return this.mdl_unique_identifierField;
            }
            set {
                if ((this.mdl_unique_identifierField != null)) {
                    if ((this.mdl_unique_identifierField.Equals(value) != true)) {
                        this.mdl_unique_identifierField = value;
                        this.OnPropertyChanged("mdl_unique_identifier");
                    }
                }
                else {
                    this.mdl_unique_identifierField = value;
                    this.OnPropertyChanged("mdl_unique_identifier");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_code {
            get {
                return this.mdl_codeField;
            }
            set {
                if ((this.mdl_codeField != null)) {
                    if ((this.mdl_codeField.Equals(value) != true)) {
                        this.mdl_codeField = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
                else {
                    this.mdl_codeField = value;
                    this.OnPropertyChanged("mdl_code");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_name {
            get {
                return this.mdl_nameField;
            }
            set {
                if ((this.mdl_nameField != null)) {
                    if ((this.mdl_nameField.Equals(value) != true)) {
                        this.mdl_nameField = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
                else {
                    this.mdl_nameField = value;
                    this.OnPropertyChanged("mdl_name");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_repository_version {
            get {
                return this.mdl_repository_versionField;
            }
            set {
                if ((this.mdl_repository_versionField.Equals(value) != true)) {
                    this.mdl_repository_versionField = value;
                    this.OnPropertyChanged("mdl_repository_version");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_version {
            get {
                return this.mdl_versionField;
            }
            set {
                if ((this.mdl_versionField != null)) {
                    if ((this.mdl_versionField.Equals(value) != true)) {
                        this.mdl_versionField = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
                else {
                    this.mdl_versionField = value;
                    this.OnPropertyChanged("mdl_version");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_description {
            get {
                return this.mdl_descriptionField;
            }
            set {
                if ((this.mdl_descriptionField != null)) {
                    if ((this.mdl_descriptionField.Equals(value) != true)) {
                        this.mdl_descriptionField = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
                else {
                    this.mdl_descriptionField = value;
                    this.OnPropertyChanged("mdl_description");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_copyright {
            get {
                return this.mdl_copyrightField;
            }
            set {
                if ((this.mdl_copyrightField != null)) {
                    if ((this.mdl_copyrightField.Equals(value) != true)) {
                        this.mdl_copyrightField = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
                else {
                    this.mdl_copyrightField = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_comment {
            get {
                return this.mdl_commentField;
            }
            set {
                if ((this.mdl_commentField != null)) {
                    if ((this.mdl_commentField.Equals(value) != true)) {
                        this.mdl_commentField = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
                else {
                    this.mdl_commentField = value;
                    this.OnPropertyChanged("mdl_comment");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_company {
            get {
                return this.mdl_companyField;
            }
            set {
                if ((this.mdl_companyField != null)) {
                    if ((this.mdl_companyField.Equals(value) != true)) {
                        this.mdl_companyField = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
                else {
                    this.mdl_companyField = value;
                    this.OnPropertyChanged("mdl_company");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author {
            get {
                return this.mdl_authorField;
            }
            set {
                if ((this.mdl_authorField != null)) {
                    if ((this.mdl_authorField.Equals(value) != true)) {
                        this.mdl_authorField = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
                else {
                    this.mdl_authorField = value;
                    this.OnPropertyChanged("mdl_author");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author_contact_data {
            get {
                return this.mdl_author_contact_dataField;
            }
            set {
                if ((this.mdl_author_contact_dataField != null)) {
                    if ((this.mdl_author_contact_dataField.Equals(value) != true)) {
                        this.mdl_author_contact_dataField = value;
                        this.OnPropertyChanged("mdl_author_contact_data");
                    }
                }
                else {
                    this.mdl_author_contact_dataField = value;
                    this.OnPropertyChanged("mdl_author_contact_data");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_password_access {
            get {
                return this.mdl_password_accessField;
            }
            set {
                if ((this.mdl_password_accessField != null)) {
                    if ((this.mdl_password_accessField.Equals(value) != true)) {
                        this.mdl_password_accessField = value;
                        this.OnPropertyChanged("mdl_password_access");
                    }
                }
                else {
                    this.mdl_password_accessField = value;
                    this.OnPropertyChanged("mdl_password_access");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_instructions {
            get {
                return this.mdl_instructionsField;
            }
            set {
                if ((this.mdl_instructionsField != null)) {
                    if ((this.mdl_instructionsField.Equals(value) != true)) {
                        this.mdl_instructionsField = value;
                        this.OnPropertyChanged("mdl_instructions");
                    }
                }
                else {
                    this.mdl_instructionsField = value;
                    this.OnPropertyChanged("mdl_instructions");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_password_edit_model {
            get {
                return this.mdl_password_edit_modelField;
            }
            set {
                if ((this.mdl_password_edit_modelField != null)) {
                    if ((this.mdl_password_edit_modelField.Equals(value) != true)) {
                        this.mdl_password_edit_modelField = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
                else {
                    this.mdl_password_edit_modelField = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_allow_changes_outside_blocks_flag {
            get {
                return this.mdl_allow_changes_outside_blocks_flagField;
            }
            set {
                if ((this.mdl_allow_changes_outside_blocks_flagField.Equals(value) != true)) {
                    this.mdl_allow_changes_outside_blocks_flagField = value;
                    this.OnPropertyChanged("mdl_allow_changes_outside_blocks_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_models_vMdl_revision_mode mdl_revision_mode {
            get {
                return this.mdl_revision_modeField;
            }
            set {
                if ((this.mdl_revision_modeField.Equals(value) != true)) {
                    this.mdl_revision_modeField = value;
                    this.OnPropertyChanged("mdl_revision_mode");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_downloaded {
            get {
                return this.mdl_date_last_downloadedField;
            }
            set {
                if ((this.mdl_date_last_downloadedField.HasValue == true)) {
                    if ((this.mdl_date_last_downloadedField.Equals(value) != true)) {
                        this.mdl_date_last_downloadedField = value;
                        this.OnPropertyChanged("mdl_date_last_downloaded");
                    }
                }
                else {
                    this.mdl_date_last_downloadedField = value;
                    this.OnPropertyChanged("mdl_date_last_downloaded");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_downloadedSpecified {
            get {
                return (this.mdl_date_last_downloadedField.HasValue == true);
            }
            set {
                if ((this.mdl_date_last_downloadedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_downloadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_downloadedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_uploaded {
            get {
                return this.mdl_date_last_uploadedField;
            }
            set {
                if ((this.mdl_date_last_uploadedField.HasValue == true)) {
                    if ((this.mdl_date_last_uploadedField.Equals(value) != true)) {
                        this.mdl_date_last_uploadedField = value;
                        this.OnPropertyChanged("mdl_date_last_uploaded");
                    }
                }
                else {
                    this.mdl_date_last_uploadedField = value;
                    this.OnPropertyChanged("mdl_date_last_uploaded");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_uploadedSpecified {
            get {
                return (this.mdl_date_last_uploadedField.HasValue == true);
            }
            set {
                if ((this.mdl_date_last_uploadedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_uploadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_uploadedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_by {
            get {
                return this.mdl_last_opened_byField;
            }
            set {
                if ((this.mdl_last_opened_byField != null)) {
                    if ((this.mdl_last_opened_byField.Equals(value) != true)) {
                        this.mdl_last_opened_byField = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
                else {
                    this.mdl_last_opened_byField = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_on {
            get {
                return this.mdl_last_opened_onField;
            }
            set {
                if ((this.mdl_last_opened_onField != null)) {
                    if ((this.mdl_last_opened_onField.Equals(value) != true)) {
                        this.mdl_last_opened_onField = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
                else {
                    this.mdl_last_opened_onField = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_opened {
            get {
                return this.mdl_date_last_openedField;
            }
            set {
                if ((this.mdl_date_last_openedField.HasValue == true)) {
                    if ((this.mdl_date_last_openedField.Equals(value) != true)) {
                        this.mdl_date_last_openedField = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
                }
                else {
                    this.mdl_date_last_openedField = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_openedSpecified {
            get {
                return (this.mdl_date_last_openedField.HasValue == true);
            }
            set {
                if ((this.mdl_date_last_openedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_openedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_by {
            get {
                return this.mdl_last_updated_byField;
            }
            set {
                if ((this.mdl_last_updated_byField != null)) {
                    if ((this.mdl_last_updated_byField.Equals(value) != true)) {
                        this.mdl_last_updated_byField = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
                else {
                    this.mdl_last_updated_byField = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_on {
            get {
                return this.mdl_last_updated_onField;
            }
            set {
                if ((this.mdl_last_updated_onField != null)) {
                    if ((this.mdl_last_updated_onField.Equals(value) != true)) {
                        this.mdl_last_updated_onField = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
                else {
                    this.mdl_last_updated_onField = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_updated {
            get {
                return this.mdl_date_last_updatedField;
            }
            set {
                if ((this.mdl_date_last_updatedField.HasValue == true)) {
                    if ((this.mdl_date_last_updatedField.Equals(value) != true)) {
                        this.mdl_date_last_updatedField = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
                }
                else {
                    this.mdl_date_last_updatedField = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_updatedSpecified {
            get {
                return (this.mdl_date_last_updatedField.HasValue == true);
            }
            set {
                if ((this.mdl_date_last_updatedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_first_use {
            get {
                return this.mdl_date_first_useField;
            }
            set {
                if ((this.mdl_date_first_useField.HasValue == true)) {
                    if ((this.mdl_date_first_useField.Equals(value) != true)) {
                        this.mdl_date_first_useField = value;
                        this.OnPropertyChanged("mdl_date_first_use");
                    }
                }
                else {
                    this.mdl_date_first_useField = value;
                    this.OnPropertyChanged("mdl_date_first_use");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_first_useSpecified {
            get {
                return (this.mdl_date_first_useField.HasValue == true);
            }
            set {
                if ((this.mdl_date_first_useFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_first_useFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_first_useSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_use {
            get {
                return this.mdl_date_last_useField;
            }
            set {
                if ((this.mdl_date_last_useField.HasValue == true)) {
                    if ((this.mdl_date_last_useField.Equals(value) != true)) {
                        this.mdl_date_last_useField = value;
                        this.OnPropertyChanged("mdl_date_last_use");
                    }
                }
                else {
                    this.mdl_date_last_useField = value;
                    this.OnPropertyChanged("mdl_date_last_use");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_useSpecified {
            get {
                return (this.mdl_date_last_useField.HasValue == true);
            }
            set {
                if ((this.mdl_date_last_useFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_useFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_useSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_already_asked_for_parameters_flag {
            get {
                return this.mdl_already_asked_for_parameters_flagField;
            }
            set {
                if ((this.mdl_already_asked_for_parameters_flagField.Equals(value) != true)) {
                    this.mdl_already_asked_for_parameters_flagField = value;
                    this.OnPropertyChanged("mdl_already_asked_for_parameters_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_connection_name {
            get {
                return this.mdl_last_connection_nameField;
            }
            set {
                if ((this.mdl_last_connection_nameField != null)) {
                    if ((this.mdl_last_connection_nameField.Equals(value) != true)) {
                        this.mdl_last_connection_nameField = value;
                        this.OnPropertyChanged("mdl_last_connection_name");
                    }
                }
                else {
                    this.mdl_last_connection_nameField = value;
                    this.OnPropertyChanged("mdl_last_connection_name");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_sync {
            get {
                return this.mdl_on_before_syncField;
            }
            set {
                if ((this.mdl_on_before_syncField != null)) {
                    if ((this.mdl_on_before_syncField.Equals(value) != true)) {
                        this.mdl_on_before_syncField = value;
                        this.OnPropertyChanged("mdl_on_before_sync");
                    }
                }
                else {
                    this.mdl_on_before_syncField = value;
                    this.OnPropertyChanged("mdl_on_before_sync");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_sync {
            get {
                return this.mdl_on_after_syncField;
            }
            set {
                if ((this.mdl_on_after_syncField != null)) {
                    if ((this.mdl_on_after_syncField.Equals(value) != true)) {
                        this.mdl_on_after_syncField = value;
                        this.OnPropertyChanged("mdl_on_after_sync");
                    }
                }
                else {
                    this.mdl_on_after_syncField = value;
                    this.OnPropertyChanged("mdl_on_after_sync");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_download {
            get {
                return this.mdl_on_before_downloadField;
            }
            set {
                if ((this.mdl_on_before_downloadField != null)) {
                    if ((this.mdl_on_before_downloadField.Equals(value) != true)) {
                        this.mdl_on_before_downloadField = value;
                        this.OnPropertyChanged("mdl_on_before_download");
                    }
                }
                else {
                    this.mdl_on_before_downloadField = value;
                    this.OnPropertyChanged("mdl_on_before_download");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_download {
            get {
                return this.mdl_on_after_downloadField;
            }
            set {
                if ((this.mdl_on_after_downloadField != null)) {
                    if ((this.mdl_on_after_downloadField.Equals(value) != true)) {
                        this.mdl_on_after_downloadField = value;
                        this.OnPropertyChanged("mdl_on_after_download");
                    }
                }
                else {
                    this.mdl_on_after_downloadField = value;
                    this.OnPropertyChanged("mdl_on_after_download");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_upload {
            get {
                return this.mdl_on_before_uploadField;
            }
            set {
                if ((this.mdl_on_before_uploadField != null)) {
                    if ((this.mdl_on_before_uploadField.Equals(value) != true)) {
                        this.mdl_on_before_uploadField = value;
                        this.OnPropertyChanged("mdl_on_before_upload");
                    }
                }
                else {
                    this.mdl_on_before_uploadField = value;
                    this.OnPropertyChanged("mdl_on_before_upload");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_upload {
            get {
                return this.mdl_on_after_uploadField;
            }
            set {
                if ((this.mdl_on_after_uploadField != null)) {
                    if ((this.mdl_on_after_uploadField.Equals(value) != true)) {
                        this.mdl_on_after_uploadField = value;
                        this.OnPropertyChanged("mdl_on_after_upload");
                    }
                }
                else {
                    this.mdl_on_after_uploadField = value;
                    this.OnPropertyChanged("mdl_on_after_upload");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_close_workbook {
            get {
                return this.mdl_on_before_close_workbookField;
            }
            set {
                if ((this.mdl_on_before_close_workbookField != null)) {
                    if ((this.mdl_on_before_close_workbookField.Equals(value) != true)) {
                        this.mdl_on_before_close_workbookField = value;
                        this.OnPropertyChanged("mdl_on_before_close_workbook");
                    }
                }
                else {
                    this.mdl_on_before_close_workbookField = value;
                    this.OnPropertyChanged("mdl_on_before_close_workbook");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_open_workbook {
            get {
                return this.mdl_on_after_open_workbookField;
            }
            set {
                if ((this.mdl_on_after_open_workbookField != null)) {
                    if ((this.mdl_on_after_open_workbookField.Equals(value) != true)) {
                        this.mdl_on_after_open_workbookField = value;
                        this.OnPropertyChanged("mdl_on_after_open_workbook");
                    }
                }
                else {
                    this.mdl_on_after_open_workbookField = value;
                    this.OnPropertyChanged("mdl_on_after_open_workbook");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_connect_database {
            get {
                return this.mdl_on_after_connect_databaseField;
            }
            set {
                if ((this.mdl_on_after_connect_databaseField != null)) {
                    if ((this.mdl_on_after_connect_databaseField.Equals(value) != true)) {
                        this.mdl_on_after_connect_databaseField = value;
                        this.OnPropertyChanged("mdl_on_after_connect_database");
                    }
                }
                else {
                    this.mdl_on_after_connect_databaseField = value;
                    this.OnPropertyChanged("mdl_on_after_connect_database");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_partition_change {
            get {
                return this.mdl_on_after_partition_changeField;
            }
            set {
                if ((this.mdl_on_after_partition_changeField != null)) {
                    if ((this.mdl_on_after_partition_changeField.Equals(value) != true)) {
                        this.mdl_on_after_partition_changeField = value;
                        this.OnPropertyChanged("mdl_on_after_partition_change");
                    }
                }
                else {
                    this.mdl_on_after_partition_changeField = value;
                    this.OnPropertyChanged("mdl_on_after_partition_change");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_start_date {
            get {
                return this.mdl_license_start_dateField;
            }
            set {
                if ((this.mdl_license_start_dateField.HasValue == true)) {
                    if ((this.mdl_license_start_dateField.Equals(value) != true)) {
                        this.mdl_license_start_dateField = value;
                        this.OnPropertyChanged("mdl_license_start_date");
                    }
                }
                else {
                    this.mdl_license_start_dateField = value;
                    this.OnPropertyChanged("mdl_license_start_date");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_start_dateSpecified {
            get {
                return (this.mdl_license_start_dateField.HasValue == true);
            }
            set {
                if ((this.mdl_license_start_dateFieldSpecified.Equals(value) != true)) {
                    this.mdl_license_start_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_start_dateSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_end_date {
            get {
                return this.mdl_license_end_dateField;
            }
            set {
                if ((this.mdl_license_end_dateField.HasValue == true)) {
                    if ((this.mdl_license_end_dateField.Equals(value) != true)) {
                        this.mdl_license_end_dateField = value;
                        this.OnPropertyChanged("mdl_license_end_date");
                    }
                }
                else {
                    this.mdl_license_end_dateField = value;
                    this.OnPropertyChanged("mdl_license_end_date");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_end_dateSpecified {
            get {
                return (this.mdl_license_end_dateField.HasValue == true);
            }
            set {
                if ((this.mdl_license_end_dateFieldSpecified.Equals(value) != true)) {
                    this.mdl_license_end_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_end_dateSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_provider {
            get {
                return this.mdl_license_providerField;
            }
            set {
                if ((this.mdl_license_providerField != null)) {
                    if ((this.mdl_license_providerField.Equals(value) != true)) {
                        this.mdl_license_providerField = value;
                        this.OnPropertyChanged("mdl_license_provider");
                    }
                }
                else {
                    this.mdl_license_providerField = value;
                    this.OnPropertyChanged("mdl_license_provider");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_license_codes {
            get {
                return this.mdl_license_license_codesField;
            }
            set {
                if ((this.mdl_license_license_codesField != null)) {
                    if ((this.mdl_license_license_codesField.Equals(value) != true)) {
                        this.mdl_license_license_codesField = value;
                        this.OnPropertyChanged("mdl_license_license_codes");
                    }
                }
                else {
                    this.mdl_license_license_codesField = value;
                    this.OnPropertyChanged("mdl_license_license_codes");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_users {
            get {
                return this.mdl_license_pattern_appl_usersField;
            }
            set {
                if ((this.mdl_license_pattern_appl_usersField != null)) {
                    if ((this.mdl_license_pattern_appl_usersField.Equals(value) != true)) {
                        this.mdl_license_pattern_appl_usersField = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_users");
                    }
                }
                else {
                    this.mdl_license_pattern_appl_usersField = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_users");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_machine_name {
            get {
                return this.mdl_license_pattern_machine_nameField;
            }
            set {
                if ((this.mdl_license_pattern_machine_nameField != null)) {
                    if ((this.mdl_license_pattern_machine_nameField.Equals(value) != true)) {
                        this.mdl_license_pattern_machine_nameField = value;
                        this.OnPropertyChanged("mdl_license_pattern_machine_name");
                    }
                }
                else {
                    this.mdl_license_pattern_machine_nameField = value;
                    this.OnPropertyChanged("mdl_license_pattern_machine_name");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_draretro {
            get {
                return this.mdl_license_pattern_draretroField;
            }
            set {
                if ((this.mdl_license_pattern_draretroField != null)) {
                    if ((this.mdl_license_pattern_draretroField.Equals(value) != true)) {
                        this.mdl_license_pattern_draretroField = value;
                        this.OnPropertyChanged("mdl_license_pattern_draretro");
                    }
                }
                else {
                    this.mdl_license_pattern_draretroField = value;
                    this.OnPropertyChanged("mdl_license_pattern_draretro");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_version {
            get {
                return this.mdl_license_pattern_appl_versionField;
            }
            set {
                if ((this.mdl_license_pattern_appl_versionField != null)) {
                    if ((this.mdl_license_pattern_appl_versionField.Equals(value) != true)) {
                        this.mdl_license_pattern_appl_versionField = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_version");
                    }
                }
                else {
                    this.mdl_license_pattern_appl_versionField = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_version");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_label {
            get {
                return this.mdl_license_pattern_appl_labelField;
            }
            set {
                if ((this.mdl_license_pattern_appl_labelField != null)) {
                    if ((this.mdl_license_pattern_appl_labelField.Equals(value) != true)) {
                        this.mdl_license_pattern_appl_labelField = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_label");
                    }
                }
                else {
                    this.mdl_license_pattern_appl_labelField = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_label");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_datacontainer_id {
            get {
                return this.mdl_license_pattern_datacontainer_idField;
            }
            set {
                if ((this.mdl_license_pattern_datacontainer_idField != null)) {
                    if ((this.mdl_license_pattern_datacontainer_idField.Equals(value) != true)) {
                        this.mdl_license_pattern_datacontainer_idField = value;
                        this.OnPropertyChanged("mdl_license_pattern_datacontainer_id");
                    }
                }
                else {
                    this.mdl_license_pattern_datacontainer_idField = value;
                    this.OnPropertyChanged("mdl_license_pattern_datacontainer_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_build_start_date {
            get {
                return this.mdl_license_build_start_dateField;
            }
            set {
                if ((this.mdl_license_build_start_dateField.HasValue == true)) {
                    if ((this.mdl_license_build_start_dateField.Equals(value) != true)) {
                        this.mdl_license_build_start_dateField = value;
                        this.OnPropertyChanged("mdl_license_build_start_date");
                    }
                }
                else {
                    this.mdl_license_build_start_dateField = value;
                    this.OnPropertyChanged("mdl_license_build_start_date");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_build_start_dateSpecified {
            get {
                return (this.mdl_license_build_start_dateField.HasValue == true);
            }
            set {
                if ((this.mdl_license_build_start_dateFieldSpecified.Equals(value) != true)) {
                    this.mdl_license_build_start_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_build_start_dateSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_build_end_date {
            get {
                return this.mdl_license_build_end_dateField;
            }
            set {
                if ((this.mdl_license_build_end_dateField.HasValue == true)) {
                    if ((this.mdl_license_build_end_dateField.Equals(value) != true)) {
                        this.mdl_license_build_end_dateField = value;
                        this.OnPropertyChanged("mdl_license_build_end_date");
                    }
                }
                else {
                    this.mdl_license_build_end_dateField = value;
                    this.OnPropertyChanged("mdl_license_build_end_date");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_build_end_dateSpecified {
            get {
                return (this.mdl_license_build_end_dateField.HasValue == true);
            }
            set {
                if ((this.mdl_license_build_end_dateFieldSpecified.Equals(value) != true)) {
                    this.mdl_license_build_end_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_build_end_dateSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_notification {
            get {
                return this.mdl_license_notificationField;
            }
            set {
                if ((this.mdl_license_notificationField != null)) {
                    if ((this.mdl_license_notificationField.Equals(value) != true)) {
                        this.mdl_license_notificationField = value;
                        this.OnPropertyChanged("mdl_license_notification");
                    }
                }
                else {
                    this.mdl_license_notificationField = value;
                    this.OnPropertyChanged("mdl_license_notification");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_trademark {
            get {
                return this.mdl_used_software_trademarkField;
            }
            set {
                if ((this.mdl_used_software_trademarkField != null)) {
                    if ((this.mdl_used_software_trademarkField.Equals(value) != true)) {
                        this.mdl_used_software_trademarkField = value;
                        this.OnPropertyChanged("mdl_used_software_trademark");
                    }
                }
                else {
                    this.mdl_used_software_trademarkField = value;
                    this.OnPropertyChanged("mdl_used_software_trademark");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_release {
            get {
                return this.mdl_used_software_releaseField;
            }
            set {
                if ((this.mdl_used_software_releaseField != null)) {
                    if ((this.mdl_used_software_releaseField.Equals(value) != true)) {
                        this.mdl_used_software_releaseField = value;
                        this.OnPropertyChanged("mdl_used_software_release");
                    }
                }
                else {
                    this.mdl_used_software_releaseField = value;
                    this.OnPropertyChanged("mdl_used_software_release");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_description {
            get {
                return this.mdl_used_software_descriptionField;
            }
            set {
                if ((this.mdl_used_software_descriptionField != null)) {
                    if ((this.mdl_used_software_descriptionField.Equals(value) != true)) {
                        this.mdl_used_software_descriptionField = value;
                        this.OnPropertyChanged("mdl_used_software_description");
                    }
                }
                else {
                    this.mdl_used_software_descriptionField = value;
                    this.OnPropertyChanged("mdl_used_software_description");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_product {
            get {
                return this.mdl_used_software_productField;
            }
            set {
                if ((this.mdl_used_software_productField != null)) {
                    if ((this.mdl_used_software_productField.Equals(value) != true)) {
                        this.mdl_used_software_productField = value;
                        this.OnPropertyChanged("mdl_used_software_product");
                    }
                }
                else {
                    this.mdl_used_software_productField = value;
                    this.OnPropertyChanged("mdl_used_software_product");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_used_software_build_date {
            get {
                return this.mdl_used_software_build_dateField;
            }
            set {
                if ((this.mdl_used_software_build_dateField.HasValue == true)) {
                    if ((this.mdl_used_software_build_dateField.Equals(value) != true)) {
                        this.mdl_used_software_build_dateField = value;
                        this.OnPropertyChanged("mdl_used_software_build_date");
                    }
                }
                else {
                    this.mdl_used_software_build_dateField = value;
                    this.OnPropertyChanged("mdl_used_software_build_date");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_used_software_build_dateSpecified {
            get {
                return (this.mdl_used_software_build_dateField.HasValue == true);
            }
            set {
                if ((this.mdl_used_software_build_dateFieldSpecified.Equals(value) != true)) {
                    this.mdl_used_software_build_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_used_software_build_dateSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_license_code {
            get {
                return this.mdl_used_software_license_codeField;
            }
            set {
                if ((this.mdl_used_software_license_codeField != null)) {
                    if ((this.mdl_used_software_license_codeField.Equals(value) != true)) {
                        this.mdl_used_software_license_codeField = value;
                        this.OnPropertyChanged("mdl_used_software_license_code");
                    }
                }
                else {
                    this.mdl_used_software_license_codeField = value;
                    this.OnPropertyChanged("mdl_used_software_license_code");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_models_v));
                }
                return serializer;
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, handler3, handler2);
                }
                    while ((handler != handler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, handler3, handler2);
                }
                    while ((handler != handler2));
            }
        }
        
        /// <remarks/>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <remarks/>
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out iea_models_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out iea_models_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_models_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_models_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = this.Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_models_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_models_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_models_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual iea_models_v Clone() {
            return ((iea_models_v)(this.MemberwiseClone()));
        }
    }
}
