#pragma warning disable 1591

namespace Draritix.Producer.Control.RepositoryV13 {
    
    
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class iea_fields_v : System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long fid_id_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_id_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_name_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_expression_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_internal_datatype_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_sync_back_flag_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_expression_flag_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<bool> fid_matrix_expression_flag_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_matrix_expression_flagFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_read_only_flag_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_replace_column_expressions_flag_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_default_value_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long fid_sorting_order_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_source_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_code_field_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_value_field_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_sort_expression_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_expression_sync_back_field_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_precision_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_precisionFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_scale_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_scaleFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_max_length_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_max_lengthFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_fields_vFid_description_origin> fid_description_origin_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_description_originFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_fields_vFid_description_channel> fid_description_channel_;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_description_channelFieldSpecified;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_description_value_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_description_display_type_;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_label_singular_;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_id {
            get {
                return this.fid_id_;
            }
            set {
                if ((this.fid_id_.Equals(value) != true)) {
                    this.fid_id_ = value;
                    this.OnPropertyChanged("fid_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_id {
            get {
                return this.blk_id_;
            }
            set {
                if ((this.blk_id_.Equals(value) != true)) {
                    this.blk_id_ = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_name {
            get {
                return this.fid_name_;
            }
            set {
                if ((this.fid_name_ != null)) {
                    if ((this.fid_name_.Equals(value) != true)) {
                        this.fid_name_ = value;
                        this.OnPropertyChanged("fid_name");
                    }
                }
                else {
                    this.fid_name_ = value;
                    this.OnPropertyChanged("fid_name");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression {
            get {
                return this.fid_expression_;
            }
            set {
                if ((this.fid_expression_ != null)) {
                    if ((this.fid_expression_.Equals(value) != true)) {
                        this.fid_expression_ = value;
                        this.OnPropertyChanged("fid_expression");
                    }
                }
                else {
                    this.fid_expression_ = value;
                    this.OnPropertyChanged("fid_expression");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_internal_datatype {
            get {
                return this.fid_internal_datatype_;
            }
            set {
                if ((this.fid_internal_datatype_ != null)) {
                    if ((this.fid_internal_datatype_.Equals(value) != true)) {
                        this.fid_internal_datatype_ = value;
                        this.OnPropertyChanged("fid_internal_datatype");
                    }
                }
                else {
                    this.fid_internal_datatype_ = value;
                    this.OnPropertyChanged("fid_internal_datatype");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_sync_back_flag {
            get {
                return this.fid_sync_back_flag_;
            }
            set {
                if ((this.fid_sync_back_flag_.Equals(value) != true)) {
                    this.fid_sync_back_flag_ = value;
                    this.OnPropertyChanged("fid_sync_back_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_expression_flag {
            get {
                return this.fid_expression_flag_;
            }
            set {
                if ((this.fid_expression_flag_.Equals(value) != true)) {
                    this.fid_expression_flag_ = value;
                    this.OnPropertyChanged("fid_expression_flag");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<bool> fid_matrix_expression_flag {
            get {
                return this.fid_matrix_expression_flag_;
            }
            set {
                if ((this.fid_matrix_expression_flag_.HasValue == true)) {
                    if ((this.fid_matrix_expression_flag_.Equals(value) != true)) {
                        this.fid_matrix_expression_flag_ = value;
                        this.OnPropertyChanged("fid_matrix_expression_flag");
                    }
                }
                else {
                    this.fid_matrix_expression_flag_ = value;
                    this.OnPropertyChanged("fid_matrix_expression_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_matrix_expression_flagSpecified {
            get {
                return (this.fid_matrix_expression_flag_.HasValue == true);
            }
            set {
                if ((this.fid_matrix_expression_flagFieldSpecified.Equals(value) != true)) {
                    this.fid_matrix_expression_flagFieldSpecified = value;
                    this.OnPropertyChanged("fid_matrix_expression_flagSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_read_only_flag {
            get {
                return this.fid_read_only_flag_;
            }
            set {
                if ((this.fid_read_only_flag_.Equals(value) != true)) {
                    this.fid_read_only_flag_ = value;
                    this.OnPropertyChanged("fid_read_only_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_replace_column_expressions_flag {
            get {
                return this.fid_replace_column_expressions_flag_;
            }
            set {
                if ((this.fid_replace_column_expressions_flag_.Equals(value) != true)) {
                    this.fid_replace_column_expressions_flag_ = value;
                    this.OnPropertyChanged("fid_replace_column_expressions_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_default_value {
            get {
                return this.fid_default_value_;
            }
            set {
                if ((this.fid_default_value_ != null)) {
                    if ((this.fid_default_value_.Equals(value) != true)) {
                        this.fid_default_value_ = value;
                        this.OnPropertyChanged("fid_default_value");
                    }
                }
                else {
                    this.fid_default_value_ = value;
                    this.OnPropertyChanged("fid_default_value");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_sorting_order {
            get {
                return this.fid_sorting_order_;
            }
            set {
                if ((this.fid_sorting_order_.Equals(value) != true)) {
                    this.fid_sorting_order_ = value;
                    this.OnPropertyChanged("fid_sorting_order");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_source {
            get {
                return this.fid_list_source_;
            }
            set {
                if ((this.fid_list_source_ != null)) {
                    if ((this.fid_list_source_.Equals(value) != true)) {
                        this.fid_list_source_ = value;
                        this.OnPropertyChanged("fid_list_source");
                    }
                }
                else {
                    this.fid_list_source_ = value;
                    this.OnPropertyChanged("fid_list_source");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_code_field {
            get {
                return this.fid_list_code_field_;
            }
            set {
                if ((this.fid_list_code_field_ != null)) {
                    if ((this.fid_list_code_field_.Equals(value) != true)) {
                        this.fid_list_code_field_ = value;
                        this.OnPropertyChanged("fid_list_code_field");
                    }
                }
                else {
                    this.fid_list_code_field_ = value;
                    this.OnPropertyChanged("fid_list_code_field");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_value_field {
            get {
                return this.fid_list_value_field_;
            }
            set {
                if ((this.fid_list_value_field_ != null)) {
                    if ((this.fid_list_value_field_.Equals(value) != true)) {
                        this.fid_list_value_field_ = value;
                        this.OnPropertyChanged("fid_list_value_field");
                    }
                }
                else {
                    this.fid_list_value_field_ = value;
                    this.OnPropertyChanged("fid_list_value_field");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_sort_expression {
            get {
                return this.fid_list_sort_expression_;
            }
            set {
                if ((this.fid_list_sort_expression_ != null)) {
                    if ((this.fid_list_sort_expression_.Equals(value) != true)) {
                        this.fid_list_sort_expression_ = value;
                        this.OnPropertyChanged("fid_list_sort_expression");
                    }
                }
                else {
                    this.fid_list_sort_expression_ = value;
                    this.OnPropertyChanged("fid_list_sort_expression");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression_sync_back_field {
            get {
                return this.fid_expression_sync_back_field_;
            }
            set {
                if ((this.fid_expression_sync_back_field_ != null)) {
                    if ((this.fid_expression_sync_back_field_.Equals(value) != true)) {
                        this.fid_expression_sync_back_field_ = value;
                        this.OnPropertyChanged("fid_expression_sync_back_field");
                    }
                }
                else {
                    this.fid_expression_sync_back_field_ = value;
                    this.OnPropertyChanged("fid_expression_sync_back_field");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_precision {
            get {
                return this.fid_precision_;
            }
            set {
                if ((this.fid_precision_.HasValue == true)) {
                    if ((this.fid_precision_.Equals(value) != true)) {
                        this.fid_precision_ = value;
                        this.OnPropertyChanged("fid_precision");
                    }
                }
                else {
                    this.fid_precision_ = value;
                    this.OnPropertyChanged("fid_precision");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_precisionSpecified {
            get {
                return (this.fid_precision_.HasValue == true);
            }
            set {
                if ((this.fid_precisionFieldSpecified.Equals(value) != true)) {
                    this.fid_precisionFieldSpecified = value;
                    this.OnPropertyChanged("fid_precisionSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_scale {
            get {
                return this.fid_scale_;
            }
            set {
                if ((this.fid_scale_.HasValue == true)) {
                    if ((this.fid_scale_.Equals(value) != true)) {
                        this.fid_scale_ = value;
                        this.OnPropertyChanged("fid_scale");
                    }
                }
                else {
                    this.fid_scale_ = value;
                    this.OnPropertyChanged("fid_scale");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_scaleSpecified {
            get {
                return (this.fid_scale_.HasValue == true);
            }
            set {
                if ((this.fid_scaleFieldSpecified.Equals(value) != true)) {
                    this.fid_scaleFieldSpecified = value;
                    this.OnPropertyChanged("fid_scaleSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_max_length {
            get {
                return this.fid_max_length_;
            }
            set {
                if ((this.fid_max_length_.HasValue == true)) {
                    if ((this.fid_max_length_.Equals(value) != true)) {
                        this.fid_max_length_ = value;
                        this.OnPropertyChanged("fid_max_length");
                    }
                }
                else {
                    this.fid_max_length_ = value;
                    this.OnPropertyChanged("fid_max_length");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_max_lengthSpecified {
            get {
                return (this.fid_max_length_.HasValue == true);
            }
            set {
                if ((this.fid_max_lengthFieldSpecified.Equals(value) != true)) {
                    this.fid_max_lengthFieldSpecified = value;
                    this.OnPropertyChanged("fid_max_lengthSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_fields_vFid_description_origin> fid_description_origin {
            get {
                return this.fid_description_origin_;
            }
            set {
                if ((this.fid_description_origin_.HasValue == true)) {
                    if ((this.fid_description_origin_.Equals(value) != true)) {
                        this.fid_description_origin_ = value;
                        this.OnPropertyChanged("fid_description_origin");
                    }
                }
                else {
                    this.fid_description_origin_ = value;
                    this.OnPropertyChanged("fid_description_origin");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_description_originSpecified {
            get {
                return (this.fid_description_origin_.HasValue == true);
            }
            set {
                if ((this.fid_description_originFieldSpecified.Equals(value) != true)) {
                    this.fid_description_originFieldSpecified = value;
                    this.OnPropertyChanged("fid_description_originSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_fields_vFid_description_channel> fid_description_channel {
            get {
                return this.fid_description_channel_;
            }
            set {
                if ((this.fid_description_channel_.HasValue == true)) {
                    if ((this.fid_description_channel_.Equals(value) != true)) {
                        this.fid_description_channel_ = value;
                        this.OnPropertyChanged("fid_description_channel");
                    }
                }
                else {
                    this.fid_description_channel_ = value;
                    this.OnPropertyChanged("fid_description_channel");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_description_channelSpecified {
            get {
                return (this.fid_description_channel_.HasValue == true);
            }
            set {
                if ((this.fid_description_channelFieldSpecified.Equals(value) != true)) {
                    this.fid_description_channelFieldSpecified = value;
                    this.OnPropertyChanged("fid_description_channelSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_value {
            get {
                return this.fid_description_value_;
            }
            set {
                if ((this.fid_description_value_ != null)) {
                    if ((this.fid_description_value_.Equals(value) != true)) {
                        this.fid_description_value_ = value;
                        this.OnPropertyChanged("fid_description_value");
                    }
                }
                else {
                    this.fid_description_value_ = value;
                    this.OnPropertyChanged("fid_description_value");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_display_type {
            get {
                return this.fid_description_display_type_;
            }
            set {
                if ((this.fid_description_display_type_ != null)) {
                    if ((this.fid_description_display_type_.Equals(value) != true)) {
                        this.fid_description_display_type_ = value;
                        this.OnPropertyChanged("fid_description_display_type");
                    }
                }
                else {
                    this.fid_description_display_type_ = value;
                    this.OnPropertyChanged("fid_description_display_type");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_label_singular {
            get {
                return this.fid_label_singular_;
            }
            set {
                if ((this.fid_label_singular_ != null)) {
                    if ((this.fid_label_singular_.Equals(value) != true)) {
                        this.fid_label_singular_ = value;
                        this.OnPropertyChanged("fid_label_singular");
                    }
                }
                else {
                    this.fid_label_singular_ = value;
                    this.OnPropertyChanged("fid_label_singular");
                }
            }
        }
        
        
        
        private static System.Xml.Serialization.XmlSerializer serializerStatic {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_fields_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler changed = this.PropertyChanged;
            if ((changed != null)) {
                changed(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                serializerStatic.Serialize(memoryStream, this);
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
        
        public static bool Deserialize(string xml, out iea_fields_v obj, out System.Exception exception) {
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
        
        public static bool Deserialize(string xml, out iea_fields_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_fields_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_fields_v) (serializerStatic.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
            catch (System.Exception e) {
                exception = e;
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
        
        public static bool LoadFromFile(string fileName, out iea_fields_v obj, out System.Exception exception) {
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
        
        public static bool LoadFromFile(string fileName, out iea_fields_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static iea_fields_v LoadFromFile(string fileName) {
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
        
        public virtual iea_fields_v Clone() {
            return ((iea_fields_v) (this.MemberwiseClone()));
        }
    }
}

#pragma warning restore 1591
