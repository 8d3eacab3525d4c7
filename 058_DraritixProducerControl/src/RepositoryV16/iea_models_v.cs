namespace Draritix.Producer.Control.RepositoryV16
{
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;


    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_models_v : System.ComponentModel.INotifyPropertyChanged 
    {
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_codeField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_nameField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_versionField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_descriptionField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_copyrightField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_commentField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_companyField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_authorField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_accessField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_instructionsField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_edit_modelField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_allow_changes_outside_blocks_flagField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_downloadedField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_downloadedFieldSpecified;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_uploadedField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_uploadedFieldSpecified;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_opened_byField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_opened_onField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_openedField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_openedFieldSpecified;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_updated_byField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_updated_onField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_updatedField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_updatedFieldSpecified;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_already_asked_for_parameters_flagField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_connection_nameField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_syncField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_syncField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_downloadField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_downloadField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_before_uploadField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_on_after_uploadField;

        private static System.Xml.Serialization.XmlSerializer serializer;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_id
        {
            get
            {
                return this.mdl_idField;
            }
            set
            {
                if ((this.mdl_idField.Equals(value) != true))
                {
                    this.mdl_idField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_downloaded
        {
            get
            {
                if (this.mdl_date_last_downloadedField.HasValue)
                {
                    return this.mdl_date_last_downloadedField;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (this.mdl_date_last_downloadedField.HasValue)
                {
                    if ((this.mdl_date_last_downloadedField.Equals(value) != true))
                    {
                        this.mdl_date_last_downloadedField = value;
                        this.OnPropertyChanged("mdl_date_last_downloaded");
                    }
                }
                else
                {
                    this.mdl_date_last_downloadedField = value;
                    this.OnPropertyChanged("mdl_date_last_downloaded");
                }
            }
        }

		/// <remarks/>
        [XmlIgnore]
        public bool mdl_date_last_downloadedSpecified
        {
            get
            {
                return this.mdl_date_last_downloadedField.HasValue;
            }
            set
            {
                if ((this.mdl_date_last_downloadedFieldSpecified.Equals(value) != true))
                {
                    this.mdl_date_last_downloadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_downloadedSpecified");
                }
            }
        }

        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_uploaded
        {
            get
            {
                if (this.mdl_date_last_uploadedField.HasValue)
                {
                    return this.mdl_date_last_uploadedField;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (this.mdl_date_last_uploadedField.HasValue)
                {
                    if ((this.mdl_date_last_uploadedField.Equals(value) != true))
                    {
                        this.mdl_date_last_uploadedField = value;
                        this.OnPropertyChanged("mdl_date_last_uploaded");
                    }
                }
                else
                {
                    this.mdl_date_last_uploadedField = value;
                    this.OnPropertyChanged("mdl_date_last_uploaded");
                }
            }
        }
        
        /// <remarks/>
        [XmlIgnore()]
        public bool mdl_date_last_uploadedSpecified
        {
            get
            {
                return this.mdl_date_last_uploadedField.HasValue;
            }
            set
            {
                if ((this.mdl_date_last_uploadedFieldSpecified.Equals(value) != true))
                {
                    this.mdl_date_last_uploadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_uploadedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_by
        {
            get
            {
                return this.mdl_last_opened_byField;
            }
            set
            {
                if ((this.mdl_last_opened_byField == null))
                {
                    this.mdl_last_opened_byField = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
                else
                {
                    if ((this.mdl_last_opened_byField.Equals(value) != true))
                    {
                        this.mdl_last_opened_byField = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_on
        {
            get
            {
                return this.mdl_last_opened_onField;
            }
            set
            {
                if ((this.mdl_last_opened_onField == null))
                {
                    this.mdl_last_opened_onField = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
                else
                {
                    if ((this.mdl_last_opened_onField.Equals(value) != true))
                    {
                        this.mdl_last_opened_onField = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_opened
        {
            get
            {
                if (this.mdl_date_last_openedField.HasValue)
                {
                    return this.mdl_date_last_openedField;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (this.mdl_date_last_openedField.HasValue)
                {
                    if ((this.mdl_date_last_openedField.Equals(value) != true))
                    {
                        this.mdl_date_last_openedField = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
                }
                else
                {
                    this.mdl_date_last_openedField = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
            }
        }
        
        /// <remarks/>
        [XmlIgnore()]
        public bool mdl_date_last_openedSpecified
        {
            get
            {
                return this.mdl_date_last_openedField.HasValue;
            }
            set
            {
                if ((this.mdl_date_last_openedFieldSpecified.Equals(value) != true))
                {
                    this.mdl_date_last_openedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_by
        {
            get
            {
                return this.mdl_last_updated_byField;
            }
            set
            {
                if ((this.mdl_last_updated_byField == null))
                {
                    this.mdl_last_updated_byField = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
                else
                {
                    if ((this.mdl_last_updated_byField.Equals(value) != true))
                    {
                        this.mdl_last_updated_byField = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_on
        {
            get
            {
                return this.mdl_last_updated_onField;
            }
            set
            {
                if ((this.mdl_last_updated_onField == null))
                {
                    this.mdl_last_updated_onField = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
                else
                {
                    if ((this.mdl_last_updated_onField.Equals(value) != true))
                    {
                        this.mdl_last_updated_onField = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_updated
        {
            get
            {
                if (this.mdl_date_last_updatedField.HasValue)
                {
                    return this.mdl_date_last_updatedField;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (this.mdl_date_last_updatedField.HasValue)
                {
                    if ((this.mdl_date_last_updatedField.Equals(value) != true))
                    {
                        this.mdl_date_last_updatedField = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
                }
                else
                {
                    this.mdl_date_last_updatedField = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
            }
        }
        
        /// <remarks/>
        [XmlIgnore()]
        public bool mdl_date_last_updatedSpecified
        {
            get
            {
                return this.mdl_date_last_updatedField.HasValue;
            }
            set
            {
                if ((this.mdl_date_last_updatedFieldSpecified.Equals(value) != true))
                {
                    this.mdl_date_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_already_asked_for_parameters_flag
        {
            get
            {
                return this.mdl_already_asked_for_parameters_flagField;
            }
            set
            {
                if ((this.mdl_already_asked_for_parameters_flagField.Equals(value) != true))
                {
                    this.mdl_already_asked_for_parameters_flagField = value;
                    this.OnPropertyChanged("mdl_already_asked_for_parameters_flag");
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_connection_name
        {
            get
            {
                return this.mdl_last_connection_nameField;
            }
            set
            {
                if ((this.mdl_last_connection_nameField == null))
                {
                    this.mdl_last_connection_nameField = value;
                    this.OnPropertyChanged("mdl_last_connection_name");
                }
                else
                {
                    if ((this.mdl_last_connection_nameField.Equals(value) != true))
                    {
                        this.mdl_last_connection_nameField = value;
                        this.OnPropertyChanged("mdl_last_connection_name");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_sync
        {
            get
            {
                return this.mdl_on_before_syncField;
            }
            set
            {
                if ((this.mdl_on_before_syncField == null))
                {
                    this.mdl_on_before_syncField = value;
                    this.OnPropertyChanged("mdl_on_before_sync");
                }
                else
                {
                    if ((this.mdl_on_before_syncField.Equals(value) != true))
                    {
                        this.mdl_on_before_syncField = value;
                        this.OnPropertyChanged("mdl_on_before_sync");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_sync
        {
            get
            {
                return this.mdl_on_after_syncField;
            }
            set
            {
                if ((this.mdl_on_after_syncField == null))
                {
                    this.mdl_on_after_syncField = value;
                    this.OnPropertyChanged("mdl_on_after_sync");
                }
                else
                {
                    if ((this.mdl_on_after_syncField.Equals(value) != true))
                    {
                        this.mdl_on_after_syncField = value;
                        this.OnPropertyChanged("mdl_on_after_sync");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_download
        {
            get
            {
                return this.mdl_on_before_downloadField;
            }
            set
            {
                if ((this.mdl_on_before_downloadField == null))
                {
                    this.mdl_on_before_downloadField = value;
                    this.OnPropertyChanged("mdl_on_before_download");
                }
                else
                {
                    if ((this.mdl_on_before_downloadField.Equals(value) != true))
                    {
                        this.mdl_on_before_downloadField = value;
                        this.OnPropertyChanged("mdl_on_before_download");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_download
        {
            get
            {
                return this.mdl_on_after_downloadField;
            }
            set
            {
                if ((this.mdl_on_after_downloadField == null))
                {
                    this.mdl_on_after_downloadField = value;
                    this.OnPropertyChanged("mdl_on_after_download");
                }
                else
                {
                    if ((this.mdl_on_after_downloadField.Equals(value) != true))
                    {
                        this.mdl_on_after_downloadField = value;
                        this.OnPropertyChanged("mdl_on_after_download");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_upload
        {
            get
            {
                return this.mdl_on_before_uploadField;
            }
            set
            {
                if ((this.mdl_on_before_uploadField == null))
                {
                    this.mdl_on_before_uploadField = value;
                    this.OnPropertyChanged("mdl_on_before_upload");
                }
                else
                {
                    if ((this.mdl_on_before_uploadField.Equals(value) != true))
                    {
                        this.mdl_on_before_uploadField = value;
                        this.OnPropertyChanged("mdl_on_before_upload");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_upload
        {
            get
            {
                return this.mdl_on_after_uploadField;
            }
            set
            {
                if ((this.mdl_on_after_uploadField == null))
                {
                    this.mdl_on_after_uploadField = value;
                    this.OnPropertyChanged("mdl_on_after_upload");
                }
                else
                {
                    if ((this.mdl_on_after_uploadField.Equals(value) != true))
                    {
                        this.mdl_on_after_uploadField = value;
                        this.OnPropertyChanged("mdl_on_after_upload");
                    }
                }
            }
        }

        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_code
        {
            get
            {
                return this.mdl_codeField;
            }
            set
            {
                if ((this.mdl_codeField == null))
                {
                    this.mdl_codeField = value;
                    this.OnPropertyChanged("mdl_code");
                }
                else
                {
                    if ((this.mdl_codeField.Equals(value) != true))
                    {
                        this.mdl_codeField = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_name
        {
            get
            {
                return this.mdl_nameField;
            }
            set
            {
                if ((this.mdl_nameField == null))
                {
                    this.mdl_nameField = value;
                    this.OnPropertyChanged("mdl_name");
                }
                else
                {
                    if ((this.mdl_nameField.Equals(value) != true))
                    {
                        this.mdl_nameField = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_version
        {
            get
            {
                return this.mdl_versionField;
            }
            set
            {
                if ((this.mdl_versionField == null))
                {
                    this.mdl_versionField = value;
                    this.OnPropertyChanged("mdl_version");
                }
                else
                {
                    if ((this.mdl_versionField.Equals(value) != true))
                    {
                        this.mdl_versionField = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_description
        {
            get
            {
                return this.mdl_descriptionField;
            }
            set
            {
                if ((this.mdl_descriptionField == null))
                {
                    this.mdl_descriptionField = value;
                    this.OnPropertyChanged("mdl_description");
                }
                else
                {
                    if ((this.mdl_descriptionField.Equals(value) != true))
                    {
                        this.mdl_descriptionField = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_copyright
        {
            get
            {
                return this.mdl_copyrightField;
            }
            set
            {
                if ((this.mdl_copyrightField == null))
                {
                    this.mdl_copyrightField = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
                else
                {
                    if ((this.mdl_copyrightField.Equals(value) != true))
                    {
                        this.mdl_copyrightField = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_comment
        {
            get
            {
                return this.mdl_commentField;
            }
            set
            {
                if ((this.mdl_commentField == null))
                {
                    this.mdl_commentField = value;
                    this.OnPropertyChanged("mdl_comment");
                }
                else
                {
                    if ((this.mdl_commentField.Equals(value) != true))
                    {
                        this.mdl_commentField = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_company
        {
            get
            {
                return this.mdl_companyField;
            }
            set
            {
                if ((this.mdl_companyField == null))
                {
                    this.mdl_companyField = value;
                    this.OnPropertyChanged("mdl_company");
                }
                else
                {
                    if ((this.mdl_companyField.Equals(value) != true))
                    {
                        this.mdl_companyField = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author
        {
            get
            {
                return this.mdl_authorField;
            }
            set
            {
                if ((this.mdl_authorField == null))
                {
                    this.mdl_authorField = value;
                    this.OnPropertyChanged("mdl_author");
                }
                else
                {
                    if ((this.mdl_authorField.Equals(value) != true))
                    {
                        this.mdl_authorField = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_password_access
        {
            get
            {
                return this.mdl_password_accessField;
            }
            set
            {
                if ((this.mdl_password_accessField == null))
                {
                    this.mdl_password_accessField = value;
                    this.OnPropertyChanged("mdl_password_access");
                }
                else
                {
                    if ((this.mdl_password_accessField.Equals(value) != true))
                    {
                        this.mdl_password_accessField = value;
                        this.OnPropertyChanged("mdl_password_access");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_instructions
        {
            get
            {
                return this.mdl_instructionsField;
            }
            set
            {
                if ((this.mdl_instructionsField == null))
                {
                    this.mdl_instructionsField = value;
                    this.OnPropertyChanged("mdl_instructions");
                }
                else
                {
                    if ((this.mdl_instructionsField.Equals(value) != true))
                    {
                        this.mdl_instructionsField = value;
                        this.OnPropertyChanged("mdl_instructions");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_password_edit_model
        {
            get
            {
                return this.mdl_password_edit_modelField;
            }
            set
            {
                if ((this.mdl_password_edit_modelField == null))
                {
                    this.mdl_password_edit_modelField = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
                else
                {
                    if ((this.mdl_password_edit_modelField.Equals(value) != true))
                    {
                        this.mdl_password_edit_modelField = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
            }
        }
        
        /// <remarks/>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_allow_changes_outside_blocks_flag
        {
            get
            {
                return this.mdl_allow_changes_outside_blocks_flagField;
            }
            set
            {
                if ((this.mdl_allow_changes_outside_blocks_flagField.Equals(value) != true))
                {
                    this.mdl_allow_changes_outside_blocks_flagField = value;
                    this.OnPropertyChanged("mdl_allow_changes_outside_blocks_flag");
                }
            }
        }

        #region INotifyPropertyChanged Members
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Serialize/Deserialize
        /// <remarks/>
        public static bool Deserialize(string xml, out iea_models_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_models_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out iea_models_v obj)
        {
            System.Exception exception = null;
            return iea_models_v.Deserialize(xml, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_models_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_models_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual string Serialize()
        {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if ((streamReader != null))
                {
                    streamReader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName)
        {
            System.IO.StreamWriter streamWriter = null;
            try
            {
                string xmlString = this.Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if ((streamWriter != null))
                {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_models_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_models_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_models_v obj)
        {
            System.Exception exception = null;
            return iea_models_v.LoadFromFile(fileName, out obj, out exception);
        }

        /// <remarks/>
        public static iea_models_v LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try
            {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return iea_models_v.Deserialize(xmlString);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }
        #endregion
        
        #region Clone
        /// <remarks/>
        public virtual iea_models_v Clone()
        {
            return ((iea_models_v)(this.MemberwiseClone()));
        }
        #endregion
        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_models_v));
                }
                return serializer;
            }
        }

		/// <remarks/>
		public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
