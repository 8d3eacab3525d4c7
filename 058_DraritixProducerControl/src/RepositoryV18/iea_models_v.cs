namespace Draritix.Producer.Control.RepositoryV18 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_models_v : object, System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long idfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string codefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string namefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long repoVersionfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string versionfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string descriptionfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string copyrightfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string commentsfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string companyfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string authorfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string authorContactDatafield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string passwordAccessfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string instructionsfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string passwordEditModelfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool allowChangesOutsideBlocksFlagfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_models_vMdl_revision_mode revisionModefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> dateLastDownloadedfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool dateLastDownloadedfieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> dateLastUploadedfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool dateLastUploadedfieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string lastOpenedByfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string lastOpenedOnfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> lastOpenedfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool lastOpenedfieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string lastUpdatedByfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string lastUpdatedOnfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> lastUpdatedfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool lastUpdatedfieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool alreadyAskedForParametersFlagfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string lastConnectionNamefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onBeforeSyncfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onAfterSyncfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onBeforeDownloadfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onAfterDownloadfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onBeforeUploadfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onAfterUploadfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onBeforeCloseWorkbookfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onAfterOpenWorkbookfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onAfterConnectDatabasefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string onAfterPartitionChangefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> licenseStartDatefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool licenseStartDatefieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> licenseEndDatefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool licenseEndDatefieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licenseProviderfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licenseLicenseCodesfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licensePatternApplUsersfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licensePatternMachineNamefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licensePatternIIIdfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licensePatternApplVersionfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licensePatternApplLabelfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> licenseBuildStartDatefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool licenseBuildStartDatefieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> licenseBuildEndDatefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool licenseBuildEndDatefieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string licenseNotificationfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string usedSoftwareTrademarkfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string usedSoftwareReleasefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string usedSoftwareDescriptionfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string usedSoftwareProductfield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> usedSoftwareBuildDatefield;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool usedSoftwareBuildDatefieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string usedSoftwareLicenseCodefield;

        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_id {
            get {
                return this.idfield;
            }
            set {
                if ((this.idfield.Equals(value) != true)) {
                    this.idfield = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_code {
            get {
                return this.codefield;
            }
            set {
                if ((this.codefield != null)) {
                    if ((this.codefield.Equals(value) != true)) {
                        this.codefield = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
                else {
                    this.codefield = value;
                    this.OnPropertyChanged("mdl_code");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_name {
            get {
                return this.namefield;
            }
            set {
                if ((this.namefield != null)) {
                    if ((this.namefield.Equals(value) != true)) {
                        this.namefield = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
                else {
                    this.namefield = value;
                    this.OnPropertyChanged("mdl_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_repository_version {
            get {
                return this.repoVersionfield;
            }
            set {
                if ((this.repoVersionfield.Equals(value) != true)) {
                    this.repoVersionfield = value;
                    this.OnPropertyChanged("mdl_repository_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_version {
            get {
                return this.versionfield;
            }
            set {
                if ((this.versionfield != null)) {
                    if ((this.versionfield.Equals(value) != true)) {
                        this.versionfield = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
                else {
                    this.versionfield = value;
                    this.OnPropertyChanged("mdl_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_description {
            get {
                return this.descriptionfield;
            }
            set {
                if ((this.descriptionfield != null)) {
                    if ((this.descriptionfield.Equals(value) != true)) {
                        this.descriptionfield = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
                else {
                    this.descriptionfield = value;
                    this.OnPropertyChanged("mdl_description");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_copyright {
            get {
                return this.copyrightfield;
            }
            set {
                if ((this.copyrightfield != null)) {
                    if ((this.copyrightfield.Equals(value) != true)) {
                        this.copyrightfield = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
                else {
                    this.copyrightfield = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_comment {
            get {
                return this.commentsfield;
            }
            set {
                if ((this.commentsfield != null)) {
                    if ((this.commentsfield.Equals(value) != true)) {
                        this.commentsfield = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
                else {
                    this.commentsfield = value;
                    this.OnPropertyChanged("mdl_comment");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_company {
            get {
                return this.companyfield;
            }
            set {
                if ((this.companyfield != null)) {
                    if ((this.companyfield.Equals(value) != true)) {
                        this.companyfield = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
                else {
                    this.companyfield = value;
                    this.OnPropertyChanged("mdl_company");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author {
            get {
                return this.authorfield;
            }
            set {
                if ((this.authorfield != null)) {
                    if ((this.authorfield.Equals(value) != true)) {
                        this.authorfield = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
                else {
                    this.authorfield = value;
                    this.OnPropertyChanged("mdl_author");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author_contact_data {
            get {
                return this.authorContactDatafield;
            }
            set {
                if ((this.authorContactDatafield != null)) {
                    if ((this.authorContactDatafield.Equals(value) != true)) {
                        this.authorContactDatafield = value;
                        this.OnPropertyChanged("mdl_author_contact_data");
                    }
                }
                else {
                    this.authorContactDatafield = value;
                    this.OnPropertyChanged("mdl_author_contact_data");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_password_access {
            get {
                return this.passwordAccessfield;
            }
            set {
                if ((this.passwordAccessfield != null)) {
                    if ((this.passwordAccessfield.Equals(value) != true)) {
                        this.passwordAccessfield = value;
                        this.OnPropertyChanged("mdl_password_access");
                    }
                }
                else {
                    this.passwordAccessfield = value;
                    this.OnPropertyChanged("mdl_password_access");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_instructions {
            get {
                return this.instructionsfield;
            }
            set {
                if ((this.instructionsfield != null)) {
                    if ((this.instructionsfield.Equals(value) != true)) {
                        this.instructionsfield = value;
                        this.OnPropertyChanged("mdl_instructions");
                    }
                }
                else {
                    this.instructionsfield = value;
                    this.OnPropertyChanged("mdl_instructions");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_password_edit_model {
            get {
                return this.passwordEditModelfield;
            }
            set {
                if ((this.passwordEditModelfield != null)) {
                    if ((this.passwordEditModelfield.Equals(value) != true)) {
                        this.passwordEditModelfield = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
                else {
                    this.passwordEditModelfield = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_allow_changes_outside_blocks_flag {
            get {
                return this.allowChangesOutsideBlocksFlagfield;
            }
            set {
                if ((this.allowChangesOutsideBlocksFlagfield.Equals(value) != true)) {
                    this.allowChangesOutsideBlocksFlagfield = value;
                    this.OnPropertyChanged("mdl_allow_changes_outside_blocks_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_models_vMdl_revision_mode mdl_revision_mode {
            get {
                return this.revisionModefield;
            }
            set {
                if ((this.revisionModefield.Equals(value) != true)) {
                    this.revisionModefield = value;
                    this.OnPropertyChanged("mdl_revision_mode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_downloaded {
            get {
                return this.dateLastDownloadedfield;
            }
            set {
                if ((this.dateLastDownloadedfield.HasValue == true)) {
                    if ((this.dateLastDownloadedfield.Equals(value) != true)) {
                        this.dateLastDownloadedfield = value;
                        this.OnPropertyChanged("mdl_date_last_downloaded");
                    }
                }
                else {
                    this.dateLastDownloadedfield = value;
                    this.OnPropertyChanged("mdl_date_last_downloaded");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_downloadedSpecified {
            get {
                return this.dateLastDownloadedfield.HasValue;
            }
            set {
                if ((this.dateLastDownloadedfieldSpecified.Equals(value) != true)) {
                    this.dateLastDownloadedfieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_downloadedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_uploaded {
            get {
                return this.dateLastUploadedfield;
            }
            set {
                if ((this.dateLastUploadedfield.HasValue == true)) {
                    if ((this.dateLastUploadedfield.Equals(value) != true)) {
                        this.dateLastUploadedfield = value;
                        this.OnPropertyChanged("mdl_date_last_uploaded");
                    }
                }
                else {
                    this.dateLastUploadedfield = value;
                    this.OnPropertyChanged("mdl_date_last_uploaded");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_uploadedSpecified {
            get {
                return this.dateLastUploadedfield.HasValue;
            }
            set {
                if ((this.dateLastUploadedfieldSpecified.Equals(value) != true)) {
                    this.dateLastUploadedfieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_uploadedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_by {
            get {
                return this.lastOpenedByfield;
            }
            set {
                if ((this.lastOpenedByfield != null)) {
                    if ((this.lastOpenedByfield.Equals(value) != true)) {
                        this.lastOpenedByfield = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
                else {
                    this.lastOpenedByfield = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_on {
            get {
                return this.lastOpenedOnfield;
            }
            set {
                if ((this.lastOpenedOnfield != null)) {
                    if ((this.lastOpenedOnfield.Equals(value) != true)) {
                        this.lastOpenedOnfield = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
                else {
                    this.lastOpenedOnfield = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_opened {
            get {
                return this.lastOpenedfield;
            }
            set {
                if ((this.lastOpenedfield.HasValue == true)) {
                    if ((this.lastOpenedfield.Equals(value) != true)) {
                        this.lastOpenedfield = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
                }
                else {
                    this.lastOpenedfield = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_openedSpecified {
            get {
                return this.lastOpenedfield.HasValue;
            }
            set {
                if ((this.lastOpenedfieldSpecified.Equals(value) != true)) {
                    this.lastOpenedfieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_by {
            get {
                return this.lastUpdatedByfield;
            }
            set {
                if ((this.lastUpdatedByfield != null)) {
                    if ((this.lastUpdatedByfield.Equals(value) != true)) {
                        this.lastUpdatedByfield = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
                else {
                    this.lastUpdatedByfield = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_on {
            get {
                return this.lastUpdatedOnfield;
            }
            set {
                if ((this.lastUpdatedOnfield != null)) {
                    if ((this.lastUpdatedOnfield.Equals(value) != true)) {
                        this.lastUpdatedOnfield = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
                else {
                    this.lastUpdatedOnfield = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_updated {
            get {
                return this.lastUpdatedfield;
            }
            set {
                if ((this.lastUpdatedfield.HasValue == true)) {
                    if ((this.lastUpdatedfield.Equals(value) != true)) {
                        this.lastUpdatedfield = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
                }
                else {
                    this.lastUpdatedfield = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_updatedSpecified {
            get {
                return this.lastUpdatedfield.HasValue;
            }
            set {
                if ((this.lastUpdatedfieldSpecified.Equals(value) != true)) {
                    this.lastUpdatedfieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_already_asked_for_parameters_flag {
            get {
                return this.alreadyAskedForParametersFlagfield;
            }
            set {
                if ((this.alreadyAskedForParametersFlagfield.Equals(value) != true)) {
                    this.alreadyAskedForParametersFlagfield = value;
                    this.OnPropertyChanged("mdl_already_asked_for_parameters_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_connection_name {
            get {
                return this.lastConnectionNamefield;
            }
            set {
                if ((this.lastConnectionNamefield != null)) {
                    if ((this.lastConnectionNamefield.Equals(value) != true)) {
                        this.lastConnectionNamefield = value;
                        this.OnPropertyChanged("mdl_last_connection_name");
                    }
                }
                else {
                    this.lastConnectionNamefield = value;
                    this.OnPropertyChanged("mdl_last_connection_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_sync {
            get {
                return this.onBeforeSyncfield;
            }
            set {
                if ((this.onBeforeSyncfield != null)) {
                    if ((this.onBeforeSyncfield.Equals(value) != true)) {
                        this.onBeforeSyncfield = value;
                        this.OnPropertyChanged("mdl_on_before_sync");
                    }
                }
                else {
                    this.onBeforeSyncfield = value;
                    this.OnPropertyChanged("mdl_on_before_sync");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_sync {
            get {
                return this.onAfterSyncfield;
            }
            set {
                if ((this.onAfterSyncfield != null)) {
                    if ((this.onAfterSyncfield.Equals(value) != true)) {
                        this.onAfterSyncfield = value;
                        this.OnPropertyChanged("mdl_on_after_sync");
                    }
                }
                else {
                    this.onAfterSyncfield = value;
                    this.OnPropertyChanged("mdl_on_after_sync");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_download {
            get {
                return this.onBeforeDownloadfield;
            }
            set {
                if ((this.onBeforeDownloadfield != null)) {
                    if ((this.onBeforeDownloadfield.Equals(value) != true)) {
                        this.onBeforeDownloadfield = value;
                        this.OnPropertyChanged("mdl_on_before_download");
                    }
                }
                else {
                    this.onBeforeDownloadfield = value;
                    this.OnPropertyChanged("mdl_on_before_download");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_download {
            get {
                return this.onAfterDownloadfield;
            }
            set {
                if ((this.onAfterDownloadfield != null)) {
                    if ((this.onAfterDownloadfield.Equals(value) != true)) {
                        this.onAfterDownloadfield = value;
                        this.OnPropertyChanged("mdl_on_after_download");
                    }
                }
                else {
                    this.onAfterDownloadfield = value;
                    this.OnPropertyChanged("mdl_on_after_download");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_upload {
            get {
                return this.onBeforeUploadfield;
            }
            set {
                if ((this.onBeforeUploadfield != null)) {
                    if ((this.onBeforeUploadfield.Equals(value) != true)) {
                        this.onBeforeUploadfield = value;
                        this.OnPropertyChanged("mdl_on_before_upload");
                    }
                }
                else {
                    this.onBeforeUploadfield = value;
                    this.OnPropertyChanged("mdl_on_before_upload");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_upload {
            get {
                return this.onAfterUploadfield;
            }
            set {
                if ((this.onAfterUploadfield != null)) {
                    if ((this.onAfterUploadfield.Equals(value) != true)) {
                        this.onAfterUploadfield = value;
                        this.OnPropertyChanged("mdl_on_after_upload");
                    }
                }
                else {
                    this.onAfterUploadfield = value;
                    this.OnPropertyChanged("mdl_on_after_upload");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_close_workbook {
            get {
                return this.onBeforeCloseWorkbookfield;
            }
            set {
                if ((this.onBeforeCloseWorkbookfield != null)) {
                    if ((this.onBeforeCloseWorkbookfield.Equals(value) != true)) {
                        this.onBeforeCloseWorkbookfield = value;
                        this.OnPropertyChanged("mdl_on_before_close_workbook");
                    }
                }
                else {
                    this.onBeforeCloseWorkbookfield = value;
                    this.OnPropertyChanged("mdl_on_before_close_workbook");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_open_workbook {
            get {
                return this.onAfterOpenWorkbookfield;
            }
            set {
                if ((this.onAfterOpenWorkbookfield != null)) {
                    if ((this.onAfterOpenWorkbookfield.Equals(value) != true)) {
                        this.onAfterOpenWorkbookfield = value;
                        this.OnPropertyChanged("mdl_on_after_open_workbook");
                    }
                }
                else {
                    this.onAfterOpenWorkbookfield = value;
                    this.OnPropertyChanged("mdl_on_after_open_workbook");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_connect_database {
            get {
                return this.onAfterConnectDatabasefield;
            }
            set {
                if ((this.onAfterConnectDatabasefield != null)) {
                    if ((this.onAfterConnectDatabasefield.Equals(value) != true)) {
                        this.onAfterConnectDatabasefield = value;
                        this.OnPropertyChanged("mdl_on_after_connect_database");
                    }
                }
                else {
                    this.onAfterConnectDatabasefield = value;
                    this.OnPropertyChanged("mdl_on_after_connect_database");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_partition_change {
            get {
                return this.onAfterPartitionChangefield;
            }
            set {
                if ((this.onAfterPartitionChangefield != null)) {
                    if ((this.onAfterPartitionChangefield.Equals(value) != true)) {
                        this.onAfterPartitionChangefield = value;
                        this.OnPropertyChanged("mdl_on_after_partition_change");
                    }
                }
                else {
                    this.onAfterPartitionChangefield = value;
                    this.OnPropertyChanged("mdl_on_after_partition_change");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_start_date {
            get {
                return this.licenseStartDatefield;
            }
            set {
                if ((this.licenseStartDatefield.HasValue == true)) {
                    if ((this.licenseStartDatefield.Equals(value) != true)) {
                        this.licenseStartDatefield = value;
                        this.OnPropertyChanged("mdl_license_start_date");
                    }
                }
                else {
                    this.licenseStartDatefield = value;
                    this.OnPropertyChanged("mdl_license_start_date");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_start_dateSpecified {
            get {
                return this.licenseStartDatefield.HasValue;
            }
            set {
                if ((this.licenseStartDatefieldSpecified.Equals(value) != true)) {
                    this.licenseStartDatefieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_start_dateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_end_date {
            get {
                return this.licenseEndDatefield;
            }
            set {
                if ((this.licenseEndDatefield.HasValue == true)) {
                    if ((this.licenseEndDatefield.Equals(value) != true)) {
                        this.licenseEndDatefield = value;
                        this.OnPropertyChanged("mdl_license_end_date");
                    }
                }
                else {
                    this.licenseEndDatefield = value;
                    this.OnPropertyChanged("mdl_license_end_date");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_end_dateSpecified {
            get {
                return this.licenseEndDatefield.HasValue;
            }
            set {
                if ((this.licenseEndDatefieldSpecified.Equals(value) != true)) {
                    this.licenseEndDatefieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_end_dateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_provider {
            get {
                return this.licenseProviderfield;
            }
            set {
                if ((this.licenseProviderfield != null)) {
                    if ((this.licenseProviderfield.Equals(value) != true)) {
                        this.licenseProviderfield = value;
                        this.OnPropertyChanged("mdl_license_provider");
                    }
                }
                else {
                    this.licenseProviderfield = value;
                    this.OnPropertyChanged("mdl_license_provider");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_license_codes {
            get {
                return this.licenseLicenseCodesfield;
            }
            set {
                if ((this.licenseLicenseCodesfield != null)) {
                    if ((this.licenseLicenseCodesfield.Equals(value) != true)) {
                        this.licenseLicenseCodesfield = value;
                        this.OnPropertyChanged("mdl_license_license_codes");
                    }
                }
                else {
                    this.licenseLicenseCodesfield = value;
                    this.OnPropertyChanged("mdl_license_license_codes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_users {
            get {
                return this.licensePatternApplUsersfield;
            }
            set {
                if ((this.licensePatternApplUsersfield != null)) {
                    if ((this.licensePatternApplUsersfield.Equals(value) != true)) {
                        this.licensePatternApplUsersfield = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_users");
                    }
                }
                else {
                    this.licensePatternApplUsersfield = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_users");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_machine_name {
            get {
                return this.licensePatternMachineNamefield;
            }
            set {
                if ((this.licensePatternMachineNamefield != null)) {
                    if ((this.licensePatternMachineNamefield.Equals(value) != true)) {
                        this.licensePatternMachineNamefield = value;
                        this.OnPropertyChanged("mdl_license_pattern_machine_name");
                    }
                }
                else {
                    this.licensePatternMachineNamefield = value;
                    this.OnPropertyChanged("mdl_license_pattern_machine_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_draretro {
            get {
                return this.licensePatternIIIdfield;
            }
            set {
                if ((this.licensePatternIIIdfield != null)) {
                    if ((this.licensePatternIIIdfield.Equals(value) != true)) {
                        this.licensePatternIIIdfield = value;
                        this.OnPropertyChanged("mdl_license_pattern_draretro");
                    }
                }
                else {
                    this.licensePatternIIIdfield = value;
                    this.OnPropertyChanged("mdl_license_pattern_draretro");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_version {
            get {
                return this.licensePatternApplVersionfield;
            }
            set {
                if ((this.licensePatternApplVersionfield != null)) {
                    if ((this.licensePatternApplVersionfield.Equals(value) != true)) {
                        this.licensePatternApplVersionfield = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_version");
                    }
                }
                else {
                    this.licensePatternApplVersionfield = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_label {
            get {
                return this.licensePatternApplLabelfield;
            }
            set {
                if ((this.licensePatternApplLabelfield != null)) {
                    if ((this.licensePatternApplLabelfield.Equals(value) != true)) {
                        this.licensePatternApplLabelfield = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_label");
                    }
                }
                else {
                    this.licensePatternApplLabelfield = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_label");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_build_start_date {
            get {
                return this.licenseBuildStartDatefield;
            }
            set {
                if ((this.licenseBuildStartDatefield.HasValue == true)) {
                    if ((this.licenseBuildStartDatefield.Equals(value) != true)) {
                        this.licenseBuildStartDatefield = value;
                        this.OnPropertyChanged("mdl_license_build_start_date");
                    }
                }
                else {
                    this.licenseBuildStartDatefield = value;
                    this.OnPropertyChanged("mdl_license_build_start_date");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_build_start_dateSpecified {
            get {
                return this.licenseBuildStartDatefield.HasValue;
            }
            set {
                if ((this.licenseBuildStartDatefieldSpecified.Equals(value) != true)) {
                    this.licenseBuildStartDatefieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_build_start_dateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_build_end_date {
            get {
                return this.licenseBuildEndDatefield;
            }
            set {
                if ((this.licenseBuildEndDatefield.HasValue == true)) {
                    if ((this.licenseBuildEndDatefield.Equals(value) != true)) {
                        this.licenseBuildEndDatefield = value;
                        this.OnPropertyChanged("mdl_license_build_end_date");
                    }
                }
                else {
                    this.licenseBuildEndDatefield = value;
                    this.OnPropertyChanged("mdl_license_build_end_date");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_license_build_end_dateSpecified {
            get {
                return this.licenseBuildEndDatefield.HasValue;
            }
            set {
                if ((this.licenseBuildEndDatefieldSpecified.Equals(value) != true)) {
                    this.licenseBuildEndDatefieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_build_end_dateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_notification {
            get {
                return this.licenseNotificationfield;
            }
            set {
                if ((this.licenseNotificationfield != null)) {
                    if ((this.licenseNotificationfield.Equals(value) != true)) {
                        this.licenseNotificationfield = value;
                        this.OnPropertyChanged("mdl_license_notification");
                    }
                }
                else {
                    this.licenseNotificationfield = value;
                    this.OnPropertyChanged("mdl_license_notification");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_trademark {
            get {
                return this.usedSoftwareTrademarkfield;
            }
            set {
                if ((this.usedSoftwareTrademarkfield != null)) {
                    if ((this.usedSoftwareTrademarkfield.Equals(value) != true)) {
                        this.usedSoftwareTrademarkfield = value;
                        this.OnPropertyChanged("mdl_used_software_trademark");
                    }
                }
                else {
                    this.usedSoftwareTrademarkfield = value;
                    this.OnPropertyChanged("mdl_used_software_trademark");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_release {
            get {
                return this.usedSoftwareReleasefield;
            }
            set {
                if ((this.usedSoftwareReleasefield != null)) {
                    if ((this.usedSoftwareReleasefield.Equals(value) != true)) {
                        this.usedSoftwareReleasefield = value;
                        this.OnPropertyChanged("mdl_used_software_release");
                    }
                }
                else {
                    this.usedSoftwareReleasefield = value;
                    this.OnPropertyChanged("mdl_used_software_release");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_description {
            get {
                return this.usedSoftwareDescriptionfield;
            }
            set {
                if ((this.usedSoftwareDescriptionfield != null)) {
                    if ((this.usedSoftwareDescriptionfield.Equals(value) != true)) {
                        this.usedSoftwareDescriptionfield = value;
                        this.OnPropertyChanged("mdl_used_software_description");
                    }
                }
                else {
                    this.usedSoftwareDescriptionfield = value;
                    this.OnPropertyChanged("mdl_used_software_description");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_product {
            get {
                return this.usedSoftwareProductfield;
            }
            set {
                if ((this.usedSoftwareProductfield != null)) {
                    if ((this.usedSoftwareProductfield.Equals(value) != true)) {
                        this.usedSoftwareProductfield = value;
                        this.OnPropertyChanged("mdl_used_software_product");
                    }
                }
                else {
                    this.usedSoftwareProductfield = value;
                    this.OnPropertyChanged("mdl_used_software_product");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_used_software_build_date {
            get {
                return this.usedSoftwareBuildDatefield;
            }
            set {
                if ((this.usedSoftwareBuildDatefield.HasValue == true)) {
                    if ((this.usedSoftwareBuildDatefield.Equals(value) != true)) {
                        this.usedSoftwareBuildDatefield = value;
                        this.OnPropertyChanged("mdl_used_software_build_date");
                    }
                }
                else {
                    this.usedSoftwareBuildDatefield = value;
                    this.OnPropertyChanged("mdl_used_software_build_date");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_used_software_build_dateSpecified {
            get {
                return this.usedSoftwareBuildDatefield.HasValue;
            }
            set {
                if ((this.usedSoftwareBuildDatefieldSpecified.Equals(value) != true)) {
                    this.usedSoftwareBuildDatefieldSpecified = value;
                    this.OnPropertyChanged("mdl_used_software_build_dateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_license_code {
            get {
                return this.usedSoftwareLicenseCodefield;
            }
            set {
                if ((this.usedSoftwareLicenseCodefield != null)) {
                    if ((this.usedSoftwareLicenseCodefield.Equals(value) != true)) {
                        this.usedSoftwareLicenseCodefield = value;
                        this.OnPropertyChanged("mdl_used_software_license_code");
                    }
                }
                else {
                    this.usedSoftwareLicenseCodefield = value;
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
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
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
        
        public static bool Deserialize(string xml, out iea_models_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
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
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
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
