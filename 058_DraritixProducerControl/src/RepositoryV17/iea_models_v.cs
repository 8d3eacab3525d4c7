using System.Xml.Serialization;
using System;
using System.IO;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
namespace Draritix.Producer.Control.RepositoryV17
{
    [Serializable()]
    [DesignerCategory("code")]
    [XmlRoot(Namespace="", IsNullable=true)]
    [GeneratedCode("Xsd2Code", "3.4.0.32990")]
    public class iea_models_v : INotifyPropertyChanged
    {
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Int64 _mdl_IdField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_codeField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_nameField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_versionField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_descriptionField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_copyrightField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_commentField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_companyField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_authorField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_author_contact_dataField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_password_accessField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_instructionsField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_password_edit_modelField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_allow_changes_outside_blocks_flagField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_date_last_downloadedField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_date_last_downloadedFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_date_last_uploadedField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_date_last_uploadedFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_last_opened_byField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_last_opened_onField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_date_last_openedField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_date_last_openedFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_last_updated_byField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_last_updated_onField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_date_last_updatedField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_date_last_updatedFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_already_asked_for_parameters_flagField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_last_connection_nameField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_on_before_syncField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_on_after_syncField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_on_before_downloadField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_on_after_downloadField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_on_before_uploadField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_on_after_uploadField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_license_start_dateField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_license_start_dateFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_license_end_dateField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_license_end_dateFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_providerField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_license_codesField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_pattern_appl_usersField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_pattern_machine_nameField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_pattern_draretroField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_pattern_appl_versionField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_pattern_appl_labelField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_license_build_start_dateField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_license_build_start_dateFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_license_build_end_dateField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_license_build_end_dateFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_license_notificationField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_used_software_trademarkField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_used_software_releaseField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_used_software_descriptionField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_used_software_productField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> _mdl_used_software_build_dateField;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool _mdl_used_software_build_dateFieldSpecified;
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		private string _mdl_used_software_license_codeField;
		
		private static XmlSerializer serializer;
		
		private event PropertyChangedEventHandler PropertyChangedEvent;
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Int64 mdl_id
        {
            get
            {
                return this._mdl_IdField;
            }
            set
            {
                if ((this._mdl_IdField.Equals(value) != true))
                {
                    this._mdl_IdField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_code
        {
            get
            {
                return this._mdl_codeField;
            }
            set
            {
                if ((_mdl_codeField != null))
                {
                    if ((this._mdl_codeField.Equals(value) != true))
                    {
                        this._mdl_codeField = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
                else
                {
                    this._mdl_codeField = value;
                    this.OnPropertyChanged("mdl_code");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_name
        {
            get
            {
                return this._mdl_nameField;
            }
            set
            {
                if ((_mdl_nameField != null))
                {
                    if ((this._mdl_nameField.Equals(value) != true))
                    {
                        this._mdl_nameField = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
                else
                {
                    this._mdl_nameField = value;
                    this.OnPropertyChanged("mdl_name");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_version
        {
            get
            {
                return this._mdl_versionField;
            }
            set
            {
                if ((_mdl_versionField != null))
                {
                    if ((this._mdl_versionField.Equals(value) != true))
                    {
                        this._mdl_versionField = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
                else
                {
                    this._mdl_versionField = value;
                    this.OnPropertyChanged("mdl_version");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_description
        {
            get
            {
                return this._mdl_descriptionField;
            }
            set
            {
                if ((_mdl_descriptionField != null))
                {
                    if ((this._mdl_descriptionField.Equals(value) != true))
                    {
                        this._mdl_descriptionField = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
                else
                {
                    this._mdl_descriptionField = value;
                    this.OnPropertyChanged("mdl_description");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_copyright
        {
            get
            {
                return this._mdl_copyrightField;
            }
            set
            {
                if ((_mdl_copyrightField != null))
                {
                    if ((this._mdl_copyrightField.Equals(value) != true))
                    {
                        this._mdl_copyrightField = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
                else
                {
                    this._mdl_copyrightField = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_comment
        {
            get
            {
                return this._mdl_commentField;
            }
            set
            {
                if ((_mdl_commentField != null))
                {
                    if ((this._mdl_commentField.Equals(value) != true))
                    {
                        this._mdl_commentField = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
                else
                {
                    this._mdl_commentField = value;
                    this.OnPropertyChanged("mdl_comment");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_company
        {
            get
            {
                return this._mdl_companyField;
            }
            set
            {
                if ((_mdl_companyField != null))
                {
                    if ((this._mdl_companyField.Equals(value) != true))
                    {
                        this._mdl_companyField = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
                else
                {
                    this._mdl_companyField = value;
                    this.OnPropertyChanged("mdl_company");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author
        {
            get
            {
                return this._mdl_authorField;
            }
            set
            {
                if ((_mdl_authorField != null))
                {
                    if ((this._mdl_authorField.Equals(value) != true))
                    {
                        this._mdl_authorField = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
                else
                {
                    this._mdl_authorField = value;
                    this.OnPropertyChanged("mdl_author");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_author_contact_data
        {
            get
            {
                return this._mdl_author_contact_dataField;
            }
            set
            {
                if ((_mdl_author_contact_dataField != null))
                {
                    if ((this._mdl_author_contact_dataField.Equals(value) != true))
                    {
                        this._mdl_author_contact_dataField = value;
                        this.OnPropertyChanged("mdl_author_contact_data");
                    }
                }
                else
                {
                    this._mdl_author_contact_dataField = value;
                    this.OnPropertyChanged("mdl_author_contact_data");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string mdl_password_access
        {
            get
            {
                return this._mdl_password_accessField;
            }
            set
            {
                if ((_mdl_password_accessField != null))
                {
                    if ((this._mdl_password_accessField.Equals(value) != true))
                    {
                        this._mdl_password_accessField = value;
                        this.OnPropertyChanged("mdl_password_access");
                    }
                }
                else
                {
                    this._mdl_password_accessField = value;
                    this.OnPropertyChanged("mdl_password_access");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_instructions
        {
            get
            {
                return this._mdl_instructionsField;
            }
            set
            {
                if ((_mdl_instructionsField != null))
                {
                    if ((this._mdl_instructionsField.Equals(value) != true))
                    {
                        this._mdl_instructionsField = value;
                        this.OnPropertyChanged("mdl_instructions");
                    }
                }
                else
                {
                    this._mdl_instructionsField = value;
                    this.OnPropertyChanged("mdl_instructions");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_password_edit_model
        {
            get
            {
                return this._mdl_password_edit_modelField;
            }
            set
            {
                if ((_mdl_password_edit_modelField != null))
                {
                    if ((this._mdl_password_edit_modelField.Equals(value) != true))
                    {
                        this._mdl_password_edit_modelField = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
                else
                {
                    this._mdl_password_edit_modelField = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_allow_changes_outside_blocks_flag
        {
            get
            {
                return this._mdl_allow_changes_outside_blocks_flagField;
            }
            set
            {
                if ((this._mdl_allow_changes_outside_blocks_flagField.Equals(value) != true))
                {
                    this._mdl_allow_changes_outside_blocks_flagField = value;
                    this.OnPropertyChanged("mdl_allow_changes_outside_blocks_flag");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_downloaded
        {
            get
            {
                return this._mdl_date_last_downloadedField;
            }
            set
            {
                if ((_mdl_date_last_downloadedField.HasValue == true))
                {
                    if ((this._mdl_date_last_downloadedField.Equals(value) != true))
                    {
                        this._mdl_date_last_downloadedField = value;
                        this.OnPropertyChanged("mdl_date_last_downloaded");
                    }
                }
                else
                {
                    this._mdl_date_last_downloadedField = value;
                    this.OnPropertyChanged("mdl_date_last_downloaded");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_date_last_downloadedSpecified
        {
            get
            {
                return _mdl_date_last_downloadedField.HasValue;
            }
            set
            {
                if ((this._mdl_date_last_downloadedFieldSpecified.Equals(value) != true))
                {
                    this._mdl_date_last_downloadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_downloadedSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_uploaded
        {
            get
            {
                return this._mdl_date_last_uploadedField;
            }
            set
            {
                if ((_mdl_date_last_uploadedField.HasValue == true))
                {
                    if ((this._mdl_date_last_uploadedField.Equals(value) != true))
                    {
                        this._mdl_date_last_uploadedField = value;
                        this.OnPropertyChanged("mdl_date_last_uploaded");
                    }
                }
                else
                {
                    this._mdl_date_last_uploadedField = value;
                    this.OnPropertyChanged("mdl_date_last_uploaded");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_date_last_uploadedSpecified
        {
            get
            {
                return _mdl_date_last_uploadedField.HasValue;
            }
            set
            {
                if ((this._mdl_date_last_uploadedFieldSpecified.Equals(value) != true))
                {
                    this._mdl_date_last_uploadedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_uploadedSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_by
        {
            get
            {
                return this._mdl_last_opened_byField;
            }
            set
            {
                if ((_mdl_last_opened_byField != null))
                {
                    if ((this._mdl_last_opened_byField.Equals(value) != true))
                    {
                        this._mdl_last_opened_byField = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
                else
                {
                    this._mdl_last_opened_byField = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_opened_on
        {
            get
            {
                return this._mdl_last_opened_onField;
            }
            set
            {
                if ((_mdl_last_opened_onField != null))
                {
                    if ((this._mdl_last_opened_onField.Equals(value) != true))
                    {
                        this._mdl_last_opened_onField = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
                else
                {
                    this._mdl_last_opened_onField = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_opened
        {
            get
            {
                return this._mdl_date_last_openedField;
            }
            set
            {
                if ((_mdl_date_last_openedField.HasValue == true))
                {
                    if ((this._mdl_date_last_openedField.Equals(value) != true))
                    {
                        this._mdl_date_last_openedField = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
                }
                else
                {
                    this._mdl_date_last_openedField = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_date_last_openedSpecified
        {
            get
            {
                return _mdl_date_last_openedField.HasValue;
            }
            set
            {
                if ((this._mdl_date_last_openedFieldSpecified.Equals(value) != true))
                {
                    this._mdl_date_last_openedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_by
        {
            get
            {
                return this._mdl_last_updated_byField;
            }
            set
            {
                if ((_mdl_last_updated_byField != null))
                {
                    if ((this._mdl_last_updated_byField.Equals(value) != true))
                    {
                        this._mdl_last_updated_byField = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
                else
                {
                    this._mdl_last_updated_byField = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_updated_on
        {
            get
            {
                return this._mdl_last_updated_onField;
            }
            set
            {
                if ((_mdl_last_updated_onField != null))
                {
                    if ((this._mdl_last_updated_onField.Equals(value) != true))
                    {
                        this._mdl_last_updated_onField = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
                else
                {
                    this._mdl_last_updated_onField = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_date_last_updated
        {
            get
            {
                return this._mdl_date_last_updatedField;
            }
            set
            {
                if ((_mdl_date_last_updatedField.HasValue == true))
                {
                    if ((this._mdl_date_last_updatedField.Equals(value) != true))
                    {
                        this._mdl_date_last_updatedField = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
                }
                else
                {
                    this._mdl_date_last_updatedField = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_date_last_updatedSpecified
        {
            get
            {
                return _mdl_date_last_updatedField.HasValue;
            }
            set
            {
                if ((this._mdl_date_last_updatedFieldSpecified.Equals(value) != true))
                {
                    this._mdl_date_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool mdl_already_asked_for_parameters_flag
        {
            get
            {
                return this._mdl_already_asked_for_parameters_flagField;
            }
            set
            {
                if ((this._mdl_already_asked_for_parameters_flagField.Equals(value) != true))
                {
                    this._mdl_already_asked_for_parameters_flagField = value;
                    this.OnPropertyChanged("mdl_already_asked_for_parameters_flag");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_last_connection_name
        {
            get
            {
                return this._mdl_last_connection_nameField;
            }
            set
            {
                if ((_mdl_last_connection_nameField != null))
                {
                    if ((this._mdl_last_connection_nameField.Equals(value) != true))
                    {
                        this._mdl_last_connection_nameField = value;
                        this.OnPropertyChanged("mdl_last_connection_name");
                    }
                }
                else
                {
                    this._mdl_last_connection_nameField = value;
                    this.OnPropertyChanged("mdl_last_connection_name");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_sync
        {
            get
            {
                return this._mdl_on_before_syncField;
            }
            set
            {
                if ((_mdl_on_before_syncField != null))
                {
                    if ((this._mdl_on_before_syncField.Equals(value) != true))
                    {
                        this._mdl_on_before_syncField = value;
                        this.OnPropertyChanged("mdl_on_before_sync");
                    }
                }
                else
                {
                    this._mdl_on_before_syncField = value;
                    this.OnPropertyChanged("mdl_on_before_sync");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_sync
        {
            get
            {
                return this._mdl_on_after_syncField;
            }
            set
            {
                if ((_mdl_on_after_syncField != null))
                {
                    if ((this._mdl_on_after_syncField.Equals(value) != true))
                    {
                        this._mdl_on_after_syncField = value;
                        this.OnPropertyChanged("mdl_on_after_sync");
                    }
                }
                else
                {
                    this._mdl_on_after_syncField = value;
                    this.OnPropertyChanged("mdl_on_after_sync");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_download
        {
            get
            {
                return this._mdl_on_before_downloadField;
            }
            set
            {
                if ((_mdl_on_before_downloadField != null))
                {
                    if ((this._mdl_on_before_downloadField.Equals(value) != true))
                    {
                        this._mdl_on_before_downloadField = value;
                        this.OnPropertyChanged("mdl_on_before_download");
                    }
                }
                else
                {
                    this._mdl_on_before_downloadField = value;
                    this.OnPropertyChanged("mdl_on_before_download");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_download
        {
            get
            {
                return this._mdl_on_after_downloadField;
            }
            set
            {
                if ((_mdl_on_after_downloadField != null))
                {
                    if ((this._mdl_on_after_downloadField.Equals(value) != true))
                    {
                        this._mdl_on_after_downloadField = value;
                        this.OnPropertyChanged("mdl_on_after_download");
                    }
                }
                else
                {
                    this._mdl_on_after_downloadField = value;
                    this.OnPropertyChanged("mdl_on_after_download");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_before_upload
        {
            get
            {
                return this._mdl_on_before_uploadField;
            }
            set
            {
                if ((_mdl_on_before_uploadField != null))
                {
                    if ((this._mdl_on_before_uploadField.Equals(value) != true))
                    {
                        this._mdl_on_before_uploadField = value;
                        this.OnPropertyChanged("mdl_on_before_upload");
                    }
                }
                else
                {
                    this._mdl_on_before_uploadField = value;
                    this.OnPropertyChanged("mdl_on_before_upload");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_on_after_upload
        {
            get
            {
                return this._mdl_on_after_uploadField;
            }
            set
            {
                if ((_mdl_on_after_uploadField != null))
                {
                    if ((this._mdl_on_after_uploadField.Equals(value) != true))
                    {
                        this._mdl_on_after_uploadField = value;
                        this.OnPropertyChanged("mdl_on_after_upload");
                    }
                }
                else
                {
                    this._mdl_on_after_uploadField = value;
                    this.OnPropertyChanged("mdl_on_after_upload");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_start_date
        {
            get
            {
                return this._mdl_license_start_dateField;
            }
            set
            {
                if ((_mdl_license_start_dateField.HasValue == true))
                {
                    if ((this._mdl_license_start_dateField.Equals(value) != true))
                    {
                        this._mdl_license_start_dateField = value;
                        this.OnPropertyChanged("mdl_license_start_date");
                    }
                }
                else
                {
                    this._mdl_license_start_dateField = value;
                    this.OnPropertyChanged("mdl_license_start_date");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_license_start_dateSpecified
        {
            get
            {
                return _mdl_license_start_dateField.HasValue;
            }
            set
            {
                if ((this._mdl_license_start_dateFieldSpecified.Equals(value) != true))
                {
                    this._mdl_license_start_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_start_dateSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_end_date
        {
            get
            {
                return this._mdl_license_end_dateField;
            }
            set
            {
                if ((_mdl_license_end_dateField.HasValue == true))
                {
                    if ((this._mdl_license_end_dateField.Equals(value) != true))
                    {
                        this._mdl_license_end_dateField = value;
                        this.OnPropertyChanged("mdl_license_end_date");
                    }
                }
                else
                {
                    this._mdl_license_end_dateField = value;
                    this.OnPropertyChanged("mdl_license_end_date");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_license_end_dateSpecified
        {
            get
            {
                return _mdl_license_end_dateField.HasValue;
            }
            set
            {
                if ((this._mdl_license_end_dateFieldSpecified.Equals(value) != true))
                {
                    this._mdl_license_end_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_end_dateSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_provider
        {
            get
            {
                return this._mdl_license_providerField;
            }
            set
            {
                if ((_mdl_license_providerField != null))
                {
                    if ((this._mdl_license_providerField.Equals(value) != true))
                    {
                        this._mdl_license_providerField = value;
                        this.OnPropertyChanged("mdl_license_provider");
                    }
                }
                else
                {
                    this._mdl_license_providerField = value;
                    this.OnPropertyChanged("mdl_license_provider");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_license_codes
        {
            get
            {
                return this._mdl_license_license_codesField;
            }
            set
            {
                if ((_mdl_license_license_codesField != null))
                {
                    if ((this._mdl_license_license_codesField.Equals(value) != true))
                    {
                        this._mdl_license_license_codesField = value;
                        this.OnPropertyChanged("mdl_license_license_codes");
                    }
                }
                else
                {
                    this._mdl_license_license_codesField = value;
                    this.OnPropertyChanged("mdl_license_license_codes");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_users
        {
            get
            {
                return this._mdl_license_pattern_appl_usersField;
            }
            set
            {
                if ((_mdl_license_pattern_appl_usersField != null))
                {
                    if ((this._mdl_license_pattern_appl_usersField.Equals(value) != true))
                    {
                        this._mdl_license_pattern_appl_usersField = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_users");
                    }
                }
                else
                {
                    this._mdl_license_pattern_appl_usersField = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_users");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_machine_name
        {
            get
            {
                return this._mdl_license_pattern_machine_nameField;
            }
            set
            {
                if ((_mdl_license_pattern_machine_nameField != null))
                {
                    if ((this._mdl_license_pattern_machine_nameField.Equals(value) != true))
                    {
                        this._mdl_license_pattern_machine_nameField = value;
                        this.OnPropertyChanged("mdl_license_pattern_machine_name");
                    }
                }
                else
                {
                    this._mdl_license_pattern_machine_nameField = value;
                    this.OnPropertyChanged("mdl_license_pattern_machine_name");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_draretro
        {
            get
            {
                return this._mdl_license_pattern_draretroField;
            }
            set
            {
                if ((_mdl_license_pattern_draretroField != null))
                {
                    if ((this._mdl_license_pattern_draretroField.Equals(value) != true))
                    {
                        this._mdl_license_pattern_draretroField = value;
                        this.OnPropertyChanged("mdl_license_pattern_draretro");
                    }
                }
                else
                {
                    this._mdl_license_pattern_draretroField = value;
                    this.OnPropertyChanged("mdl_license_pattern_draretro");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_version
        {
            get
            {
                return this._mdl_license_pattern_appl_versionField;
            }
            set
            {
                if ((_mdl_license_pattern_appl_versionField != null))
                {
                    if ((this._mdl_license_pattern_appl_versionField.Equals(value) != true))
                    {
                        this._mdl_license_pattern_appl_versionField = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_version");
                    }
                }
                else
                {
                    this._mdl_license_pattern_appl_versionField = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_version");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_pattern_appl_label
        {
            get
            {
                return this._mdl_license_pattern_appl_labelField;
            }
            set
            {
                if ((_mdl_license_pattern_appl_labelField != null))
                {
                    if ((this._mdl_license_pattern_appl_labelField.Equals(value) != true))
                    {
                        this._mdl_license_pattern_appl_labelField = value;
                        this.OnPropertyChanged("mdl_license_pattern_appl_label");
                    }
                }
                else
                {
                    this._mdl_license_pattern_appl_labelField = value;
                    this.OnPropertyChanged("mdl_license_pattern_appl_label");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_build_start_date
        {
            get
            {
                return this._mdl_license_build_start_dateField;
            }
            set
            {
                if ((_mdl_license_build_start_dateField.HasValue == true))
                {
                    if ((this._mdl_license_build_start_dateField.Equals(value) != true))
                    {
                        this._mdl_license_build_start_dateField = value;
                        this.OnPropertyChanged("mdl_license_build_start_date");
                    }
                }
                else
                {
                    this._mdl_license_build_start_dateField = value;
                    this.OnPropertyChanged("mdl_license_build_start_date");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_license_build_start_dateSpecified
        {
            get
            {
                return _mdl_license_build_start_dateField.HasValue;
            }
            set
            {
                if ((this._mdl_license_build_start_dateFieldSpecified.Equals(value) != true))
                {
                    this._mdl_license_build_start_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_build_start_dateSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_license_build_end_date
        {
            get
            {
                return this._mdl_license_build_end_dateField;
            }
            set
            {
                if ((_mdl_license_build_end_dateField.HasValue == true))
                {
                    if ((this._mdl_license_build_end_dateField.Equals(value) != true))
                    {
                        this._mdl_license_build_end_dateField = value;
                        this.OnPropertyChanged("mdl_license_build_end_date");
                    }
                }
                else
                {
                    this._mdl_license_build_end_dateField = value;
                    this.OnPropertyChanged("mdl_license_build_end_date");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_license_build_end_dateSpecified
        {
            get
            {
                return _mdl_license_build_end_dateField.HasValue;
            }
            set
            {
                if ((this._mdl_license_build_end_dateFieldSpecified.Equals(value) != true))
                {
                    this._mdl_license_build_end_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_license_build_end_dateSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_license_notification
        {
            get
            {
                return this._mdl_license_notificationField;
            }
            set
            {
                if ((_mdl_license_notificationField != null))
                {
                    if ((this._mdl_license_notificationField.Equals(value) != true))
                    {
                        this._mdl_license_notificationField = value;
                        this.OnPropertyChanged("mdl_license_notification");
                    }
                }
                else
                {
                    this._mdl_license_notificationField = value;
                    this.OnPropertyChanged("mdl_license_notification");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_trademark
        {
            get
            {
                return this._mdl_used_software_trademarkField;
            }
            set
            {
                if ((_mdl_used_software_trademarkField != null))
                {
                    if ((this._mdl_used_software_trademarkField.Equals(value) != true))
                    {
                        this._mdl_used_software_trademarkField = value;
                        this.OnPropertyChanged("mdl_used_software_trademark");
                    }
                }
                else
                {
                    this._mdl_used_software_trademarkField = value;
                    this.OnPropertyChanged("mdl_used_software_trademark");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_release
        {
            get
            {
                return this._mdl_used_software_releaseField;
            }
            set
            {
                if ((_mdl_used_software_releaseField != null))
                {
                    if ((this._mdl_used_software_releaseField.Equals(value) != true))
                    {
                        this._mdl_used_software_releaseField = value;
                        this.OnPropertyChanged("mdl_used_software_release");
                    }
                }
                else
                {
                    this._mdl_used_software_releaseField = value;
                    this.OnPropertyChanged("mdl_used_software_release");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_description
        {
            get
            {
                return this._mdl_used_software_descriptionField;
            }
            set
            {
                if ((_mdl_used_software_descriptionField != null))
                {
                    if ((this._mdl_used_software_descriptionField.Equals(value) != true))
                    {
                        this._mdl_used_software_descriptionField = value;
                        this.OnPropertyChanged("mdl_used_software_description");
                    }
                }
                else
                {
                    this._mdl_used_software_descriptionField = value;
                    this.OnPropertyChanged("mdl_used_software_description");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_product
        {
            get
            {
                return this._mdl_used_software_productField;
            }
            set
            {
                if ((_mdl_used_software_productField != null))
                {
                    if ((this._mdl_used_software_productField.Equals(value) != true))
                    {
                        this._mdl_used_software_productField = value;
                        this.OnPropertyChanged("mdl_used_software_product");
                    }
                }
                else
                {
                    this._mdl_used_software_productField = value;
                    this.OnPropertyChanged("mdl_used_software_product");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<System.DateTime> mdl_used_software_build_date
        {
            get
            {
                return this._mdl_used_software_build_dateField;
            }
            set
            {
                if ((_mdl_used_software_build_dateField.HasValue == true))
                {
                    if ((this._mdl_used_software_build_dateField.Equals(value) != true))
                    {
                        this._mdl_used_software_build_dateField = value;
                        this.OnPropertyChanged("mdl_used_software_build_date");
                    }
                }
                else
                {
                    this._mdl_used_software_build_dateField = value;
                    this.OnPropertyChanged("mdl_used_software_build_date");
                }
            }
        }
		
		[XmlIgnore()]
        public bool mdl_used_software_build_dateSpecified
        {
            get
            {
                return _mdl_used_software_build_dateField.HasValue;
            }
            set
            {
                if ((this._mdl_used_software_build_dateFieldSpecified.Equals(value) != true))
                {
                    this._mdl_used_software_build_dateFieldSpecified = value;
                    this.OnPropertyChanged("mdl_used_software_build_dateSpecified");
                }
            }
        }
		
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string mdl_used_software_license_code
        {
            get
            {
                return this._mdl_used_software_license_codeField;
            }
            set
            {
                if ((_mdl_used_software_license_codeField != null))
                {
                    if ((this._mdl_used_software_license_codeField.Equals(value) != true))
                    {
                        this._mdl_used_software_license_codeField = value;
                        this.OnPropertyChanged("mdl_used_software_license_code");
                    }
                }
                else
                {
                    this._mdl_used_software_license_codeField = value;
                    this.OnPropertyChanged("mdl_used_software_license_code");
                }
            }
        }
		
		public event PropertyChangedEventHandler PropertyChanged
        {
			add
            {
                PropertyChangedEvent += value;
			}
			remove
            {
                PropertyChangedEvent -= value;
			}
		}
		
		public virtual void OnPropertyChanged(string propertyName)
        {
			PropertyChangedEventHandler handler = this.PropertyChangedEvent;
            if ((handler != null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
		}

		private static XmlSerializer Serializer
        {
				get
                {
                    if ((serializer == null))
                    {
                        serializer = new XmlSerializer(typeof(iea_models_v));
                    }
                    return serializer;
                }
		}
		/// <summary>
		/// Serializes current iea_models_v object into an XML document
		/// </summary>
		/// <returns>string XML value</returns>
		public virtual string Serialize()
        {
			StreamReader streamReader = null;
			MemoryStream memoryStream = null;
            try
            {
				memoryStream = new MemoryStream();
				Serializer.Serialize(memoryStream, this);
				memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
				streamReader = new StreamReader(memoryStream);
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
		
		/// <summary>
		/// Deserializes workflow markup into an iea_models_v object
		/// </summary>
		/// <param name="xml">string workflow markup to deserialize</param>
		/// <param name="obj">Output iea_models_v object</param>
		/// <param name="exception">output Exception value if deserialize failed</param>
		/// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
		public static bool Deserialize(string xml, out iea_models_v obj, out System.Exception exception)
        {
			exception = null;
			obj = default(iea_models_v);
            try
            {
				obj = Deserialize(xml);
				return true;
			}
            catch (System.Exception ex)
            {
				exception = ex;
				return false;
			}
		}
		
		public static bool Deserialize(string xml, out iea_models_v obj)
        {
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}
		
		public static iea_models_v Deserialize(string xml)
        {
			StringReader stringReader = null;
            try
            {
				stringReader = new StringReader(xml);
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
		/// <summary>
		/// Serializes current iea_models_v object into file
		/// </summary>
		/// <param name="fileName">full path of outupt xml file</param>
		/// <param name="exception">output Exception value if failed</param>
		/// <returns>true if can serialize and save into file; otherwise, false</returns>
		public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
			exception = null;
            try
            {
				SaveToFile(fileName);
				return true;
			}
            catch (System.Exception e)
            {
				exception = e;
				return false;
			}
		}
		
		public virtual void SaveToFile(string fileName)
        {
			StreamWriter streamWriter = null;
            try
            {
				string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
				streamWriter.WriteLine(xmlString);
				streamWriter.Close();
			}
            finally
            {
				if ((streamWriter != null ))
                {
					streamWriter.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Deserializes xml markup from file into an iea_models_v object
		/// </summary>
		/// <param name="fileName">string xml file to load and deserialize</param>
		/// <param name="obj">Output iea_models_v object</param>
		/// <param name="exception">output Exception value if deserialize failed</param>
		/// <returns>true if can deserialize and load the object; otherwise, false</returns>
		public static bool LoadFromFile(string fileName, out iea_models_v obj, out System.Exception exception)
        {
			exception = null;
			obj = default(iea_models_v);
			try
            {
				obj = LoadFromFile(fileName);
				return true;
			}
            catch (System.Exception ex)
            {
				exception = ex;
				return false;
			}
		}
		
		public static bool LoadFromFile(string fileName, out iea_models_v obj)
        {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}
		
		public static iea_models_v LoadFromFile(string fileName)
        {
			FileStream file = null;
			StreamReader sr = null;
            try
            {
				file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				sr = new StreamReader(file);
				string xmlString = sr.ReadToEnd();
				sr.Close();
				file.Close();
				return Deserialize(xmlString);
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
		
		public virtual iea_models_v Clone()
        {
			return ((iea_models_v)(this.MemberwiseClone()));
		}

        public iea_models_v()
        {
        }
    }
}
