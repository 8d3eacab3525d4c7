namespace Draritix.Producer.Control
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_fields_v : System.ComponentModel.INotifyPropertyChanged {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_id {
            get {
                return this.fid_idField;
            }
            set {
                if ((this.fid_idField.Equals(value) != true)) {
                    this.fid_idField = value;
                    this.OnPropertyChanged("fid_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_id {
            get {
                return this.blk_idField;
            }
            set {
                if ((this.blk_idField.Equals(value) != true)) {
                    this.blk_idField = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_name {
            get {
                return this.fid_nameField;
            }
            set {
                if ((this.fid_nameField != null)) {
                    if ((this.fid_nameField.Equals(value) != true)) {
                        this.fid_nameField = value;
                        this.OnPropertyChanged("fid_name");
                    }
                }
                else {
                    this.fid_nameField = value;
                    this.OnPropertyChanged("fid_name");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression {
            get {
                return this.fid_expressionField;
            }
            set {
                if ((this.fid_expressionField != null)) {
                    if ((this.fid_expressionField.Equals(value) != true)) {
                        this.fid_expressionField = value;
                        this.OnPropertyChanged("fid_expression");
                    }
                }
                else {
                    this.fid_expressionField = value;
                    this.OnPropertyChanged("fid_expression");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_internal_datatype {
            get {
                return this.fid_internal_datatypeField;
            }
            set {
                if ((this.fid_internal_datatypeField != null)) {
                    if ((this.fid_internal_datatypeField.Equals(value) != true)) {
                        this.fid_internal_datatypeField = value;
                        this.OnPropertyChanged("fid_internal_datatype");
                    }
                }
                else {
                    this.fid_internal_datatypeField = value;
                    this.OnPropertyChanged("fid_internal_datatype");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_sync_back_flag {
            get {
                return this.fid_sync_back_flagField;
            }
            set {
                if ((this.fid_sync_back_flagField.Equals(value) != true)) {
                    this.fid_sync_back_flagField = value;
                    this.OnPropertyChanged("fid_sync_back_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_expression_flag {
            get {
                return this.fid_expression_flagField;
            }
            set {
                if ((this.fid_expression_flagField.Equals(value) != true)) {
                    this.fid_expression_flagField = value;
                    this.OnPropertyChanged("fid_expression_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<bool> fid_matrix_expression_flag {
            get {
                return this.fid_matrix_expression_flagField;
            }
            set {
                if ((this.fid_matrix_expression_flagField.HasValue == true)) {
                    if ((this.fid_matrix_expression_flagField.Equals(value) != true)) {
                        this.fid_matrix_expression_flagField = value;
                        this.OnPropertyChanged("fid_matrix_expression_flag");
                    }
                }
                else {
                    this.fid_matrix_expression_flagField = value;
                    this.OnPropertyChanged("fid_matrix_expression_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_matrix_expression_flagSpecified {
            get {
                return this.fid_matrix_expression_flagFieldSpecified;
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
                return this.fid_read_only_flagField;
            }
            set {
                if ((this.fid_read_only_flagField.Equals(value) != true)) {
                    this.fid_read_only_flagField = value;
                    this.OnPropertyChanged("fid_read_only_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool fid_replace_column_expressions_flag {
            get {
                return this.fid_replace_column_expressions_flagField;
            }
            set {
                if ((this.fid_replace_column_expressions_flagField.Equals(value) != true)) {
                    this.fid_replace_column_expressions_flagField = value;
                    this.OnPropertyChanged("fid_replace_column_expressions_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_default_value {
            get {
                return this.fid_default_valueField;
            }
            set {
                if ((this.fid_default_valueField != null)) {
                    if ((this.fid_default_valueField.Equals(value) != true)) {
                        this.fid_default_valueField = value;
                        this.OnPropertyChanged("fid_default_value");
                    }
                }
                else {
                    this.fid_default_valueField = value;
                    this.OnPropertyChanged("fid_default_value");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_sorting_order {
            get {
                return this.fid_sorting_orderField;
            }
            set {
                if ((this.fid_sorting_orderField.Equals(value) != true)) {
                    this.fid_sorting_orderField = value;
                    this.OnPropertyChanged("fid_sorting_order");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_source {
            get {
                return this.fid_list_sourceField;
            }
            set {
                if ((this.fid_list_sourceField != null)) {
                    if ((this.fid_list_sourceField.Equals(value) != true)) {
                        this.fid_list_sourceField = value;
                        this.OnPropertyChanged("fid_list_source");
                    }
                }
                else {
                    this.fid_list_sourceField = value;
                    this.OnPropertyChanged("fid_list_source");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_code_field {
            get {
                return this.fid_list_code_fieldField;
            }
            set {
                if ((this.fid_list_code_fieldField != null)) {
                    if ((this.fid_list_code_fieldField.Equals(value) != true)) {
                        this.fid_list_code_fieldField = value;
                        this.OnPropertyChanged("fid_list_code_field");
                    }
                }
                else {
                    this.fid_list_code_fieldField = value;
                    this.OnPropertyChanged("fid_list_code_field");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_value_field {
            get {
                return this.fid_list_value_fieldField;
            }
            set {
                if ((this.fid_list_value_fieldField != null)) {
                    if ((this.fid_list_value_fieldField.Equals(value) != true)) {
                        this.fid_list_value_fieldField = value;
                        this.OnPropertyChanged("fid_list_value_field");
                    }
                }
                else {
                    this.fid_list_value_fieldField = value;
                    this.OnPropertyChanged("fid_list_value_field");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_sort_expression {
            get {
                return this.fid_list_sort_expressionField;
            }
            set {
                if ((this.fid_list_sort_expressionField != null)) {
                    if ((this.fid_list_sort_expressionField.Equals(value) != true)) {
                        this.fid_list_sort_expressionField = value;
                        this.OnPropertyChanged("fid_list_sort_expression");
                    }
                }
                else {
                    this.fid_list_sort_expressionField = value;
                    this.OnPropertyChanged("fid_list_sort_expression");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression_sync_back_field {
            get {
                return this.fid_expression_sync_back_fieldField;
            }
            set {
                if ((this.fid_expression_sync_back_fieldField != null)) {
                    if ((this.fid_expression_sync_back_fieldField.Equals(value) != true)) {
                        this.fid_expression_sync_back_fieldField = value;
                        this.OnPropertyChanged("fid_expression_sync_back_field");
                    }
                }
                else {
                    this.fid_expression_sync_back_fieldField = value;
                    this.OnPropertyChanged("fid_expression_sync_back_field");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_precision {
            get {
                return this.fid_precisionField;
            }
            set {
                if ((this.fid_precisionField.HasValue == true)) {
                    if ((this.fid_precisionField.Equals(value) != true)) {
                        this.fid_precisionField = value;
                        this.OnPropertyChanged("fid_precision");
                    }
                }
                else {
                    this.fid_precisionField = value;
                    this.OnPropertyChanged("fid_precision");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_scale {
            get {
                return this.fid_scaleField;
            }
            set {
                if ((this.fid_scaleField.HasValue == true)) {
                    if ((this.fid_scaleField.Equals(value) != true)) {
                        this.fid_scaleField = value;
                        this.OnPropertyChanged("fid_scale");
                    }
                }
                else {
                    this.fid_scaleField = value;
                    this.OnPropertyChanged("fid_scale");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_max_length {
            get {
                return this.fid_max_lengthField;
            }
            set {
                if ((this.fid_max_lengthField.HasValue == true)) {
                    if ((this.fid_max_lengthField.Equals(value) != true)) {
                        this.fid_max_lengthField = value;
                        this.OnPropertyChanged("fid_max_length");
                    }
                }
                else {
                    this.fid_max_lengthField = value;
                    this.OnPropertyChanged("fid_max_length");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_max_lengthSpecified {
            get {
                return this.fid_max_lengthFieldSpecified;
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
                return this.fid_description_originField;
            }
            set {
                if ((this.fid_description_originField.HasValue == true)) {
                    if ((this.fid_description_originField.Equals(value) != true)) {
                        this.fid_description_originField = value;
                        this.OnPropertyChanged("fid_description_origin");
                    }
                }
                else {
                    this.fid_description_originField = value;
                    this.OnPropertyChanged("fid_description_origin");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_description_originSpecified {
            get {
                return this.fid_description_originFieldSpecified;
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
                return this.fid_description_channelField;
            }
            set {
                if ((this.fid_description_channelField.HasValue == true)) {
                    if ((this.fid_description_channelField.Equals(value) != true)) {
                        this.fid_description_channelField = value;
                        this.OnPropertyChanged("fid_description_channel");
                    }
                }
                else {
                    this.fid_description_channelField = value;
                    this.OnPropertyChanged("fid_description_channel");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_description_channelSpecified {
            get {
                return this.fid_description_channelFieldSpecified;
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
                return this.fid_description_valueField;
            }
            set {
                if ((this.fid_description_valueField != null)) {
                    if ((this.fid_description_valueField.Equals(value) != true)) {
                        this.fid_description_valueField = value;
                        this.OnPropertyChanged("fid_description_value");
                    }
                }
                else {
                    this.fid_description_valueField = value;
                    this.OnPropertyChanged("fid_description_value");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_display_type {
            get {
                return this.fid_description_display_typeField;
            }
            set {
                if ((this.fid_description_display_typeField != null)) {
                    if ((this.fid_description_display_typeField.Equals(value) != true)) {
                        this.fid_description_display_typeField = value;
                        this.OnPropertyChanged("fid_description_display_type");
                    }
                }
                else {
                    this.fid_description_display_typeField = value;
                    this.OnPropertyChanged("fid_description_display_type");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_label_singular {
            get {
                return this.fid_label_singularField;
            }
            set {
                if ((this.fid_label_singularField != null)) {
                    if ((this.fid_label_singularField.Equals(value) != true)) {
                        this.fid_label_singularField = value;
                        this.OnPropertyChanged("fid_label_singular");
                    }
                }
                else {
                    this.fid_label_singularField = value;
                    this.OnPropertyChanged("fid_label_singular");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        /// <remarks>The field's .NET data type and the where clause of its list of values, which the add-in's synchronisation,
        /// field editor and model repository read and write (the data type as RepositoryV19's fields hold it).</remarks>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_dotnet_datatype { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_list_where_clause { get; set; }

        public virtual void OnPropertyChanged (string info)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(info));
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
                iea_fields_v.Serializer.Serialize(memoryStream, this);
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
        public static bool Deserialize(string xml, out iea_fields_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_fields_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <remarks/>
        public static bool Deserialize(string xml, out iea_fields_v obj)
        {
            System.Exception exception = null;
            return iea_fields_v.Deserialize(xml, out obj, out exception);
        }

        /// <remarks/>
        public static iea_fields_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_fields_v)(iea_fields_v.Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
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
        public static bool LoadFromFile(string fileName, out iea_fields_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_fields_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_fields_v obj)
        {
            System.Exception exception = null;
            return iea_fields_v.LoadFromFile(fileName, out obj, out exception);
        }

        /// <remarks/>
        public static iea_fields_v LoadFromFile(string fileName)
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
                return iea_fields_v.Deserialize(xmlString);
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

        /// <remarks/>
        public virtual iea_fields_v Clone()
        {
            return ((iea_fields_v)(this.MemberwiseClone()));
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long fid_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_expressionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_internal_datatypeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_sync_back_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_expression_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<bool> fid_matrix_expression_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_matrix_expression_flagFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_read_only_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_replace_column_expressions_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_default_valueField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long fid_sorting_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_sourceField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_code_fieldField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_value_fieldField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_list_sort_expressionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_expression_sync_back_fieldField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_precisionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_scaleField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_max_lengthField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_max_lengthFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_fields_vFid_description_origin> fid_description_originField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_description_originFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_fields_vFid_description_channel> fid_description_channelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_description_channelFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_description_valueField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_description_display_typeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string fid_label_singularField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((iea_fields_v.serializer == null)) {
                    iea_fields_v.serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_fields_v));
                }
                return iea_fields_v.serializer;
            }
        }
    }
}
