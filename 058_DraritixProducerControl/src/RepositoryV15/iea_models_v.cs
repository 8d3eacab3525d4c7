namespace Draritix.Producer.Control.RepositoryV15 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_models_v : System.ComponentModel.INotifyPropertyChanged {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_nameField;
        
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
        private string mdl_password_accessField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_instructionsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_edit_modelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_allow_changes_outside_blocks_flagField;
        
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
        
        private static System.Xml.Serialization.XmlSerializer serializer;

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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_downloaded {
            get {
                return this.mdl_date_last_downloadedField;
            }
            set {
                if (this.mdl_date_last_downloadedField.HasValue) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_downloadedSpecified {
            get {
                return this.mdl_date_last_downloadedField.HasValue;
            }
            set {
                if ((this.mdl_date_last_downloadedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_downloadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_downloadedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_uploaded {
            get {
                return this.mdl_date_last_uploadedField;
            }
            set {
                if (this.mdl_date_last_uploadedField.HasValue) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_uploadedSpecified {
            get {
                return this.mdl_date_last_uploadedField.HasValue;
            }
            set {
                if ((this.mdl_date_last_uploadedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_uploadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_uploadedSpecified");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_opened {
            get {
                return this.mdl_date_last_openedField;
            }
            set {
                if (this.mdl_date_last_openedField.HasValue) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_openedSpecified {
            get {
                return this.mdl_date_last_openedField.HasValue;
            }
            set {
                if ((this.mdl_date_last_openedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_openedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_updated {
            get {
                return this.mdl_date_last_updatedField;
            }
            set {
                if (this.mdl_date_last_updatedField.HasValue) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_updatedSpecified {
            get {
                return this.mdl_date_last_updatedField.HasValue;
            }
            set {
                if ((this.mdl_date_last_updatedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
        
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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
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

        public virtual string Serialize() {
            System.IO.StreamReader r = null;
            System.IO.MemoryStream m = null;
            try {
                m = new System.IO.MemoryStream();
                Serializer.Serialize(m, this);
                m.Seek(0, System.IO.SeekOrigin.Begin);
                r = new System.IO.StreamReader(m);
                return r.ReadToEnd();
            }
            finally {
                if ((r != null)) {
                    r.Dispose();
                }
                if ((m != null)) {
                    m.Dispose();
                }
            }
        }

        public static bool Deserialize(string xml, out iea_models_v obj, out System.Exception exception) {
            exception = null;
            obj = default(iea_models_v);
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out iea_models_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static iea_models_v Deserialize(string xml) {
            System.IO.StringReader t = null;
            try {
                t = new System.IO.StringReader(xml);
                return ((iea_models_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(t))));
            }
            finally {
                if ((t != null)) {
                    t.Dispose();
                }
            }
        }

        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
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

        public static bool LoadFromFile(string fileName, out iea_models_v obj, out System.Exception exception) {
            exception = null;
            obj = default(iea_models_v);
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out iea_models_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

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

        public virtual iea_models_v Clone() {
            return ((iea_models_v)(this.MemberwiseClone()));
        }
    }
}
