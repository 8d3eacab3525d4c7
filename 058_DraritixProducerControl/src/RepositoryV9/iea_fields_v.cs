namespace Draritix.Producer.Control.RepositoryV9 {
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.Xml;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class iea_fields_v : INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long fid_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long blk_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_expressionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_internal_datatypeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_sync_back_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_expression_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_read_only_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_replace_column_expressions_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_default_valueField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long fid_sorting_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_list_sourceField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_list_code_fieldField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_list_value_fieldField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_list_sort_expressionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_expression_sync_back_fieldField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long? fid_precisionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_precisionFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long? fid_scaleField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_scaleFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long? fid_max_lengthField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_max_lengthFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private iea_fields_vFid_description_origin? fid_description_originField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_description_originFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private iea_fields_vFid_description_channel? fid_description_channelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool fid_description_channelFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_description_valueField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string fid_description_display_typeField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        [System.Xml.Serialization.XmlElementAttribute("fid_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long FieldId {
            get {
                return this.fid_idField;
            }
            set {
                if ((this.fid_idField.Equals(value) != true)) {
                    this.fid_idField = value;
                    this.OnPropertyChanged("FieldId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("blk_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public long BlockId {
            get {
                return this.blk_idField;
            }
            set {
                if ((this.blk_idField.Equals(value) != true)) {
                    this.blk_idField = value;
                    this.OnPropertyChanged("BlockId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string fid_name {
            get {
                return this.fid_nameField;
            }
            set {
                if ((((this.fid_nameField != null) 
                            && (this.fid_nameField.Equals(value) != true)) 
                            || (this.fid_nameField == null))) {
                    this.fid_nameField = value;
                    this.OnPropertyChanged("fid_name");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fid_expression", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public string fid_expression {
            get {
                return this.fid_expressionField;
            }
            set {
                if ((((this.fid_expressionField != null) 
                            && (this.fid_expressionField.Equals(value) != true)) 
                            || (this.fid_expressionField == null))) {
                    this.fid_expressionField = value;
                    this.OnPropertyChanged("fid_expression");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_internal_datatype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string fid_internal_datatype {
            get {
                return this.fid_internal_datatypeField;
            }
            set {
                if ((((this.fid_internal_datatypeField != null) 
                            && (this.fid_internal_datatypeField.Equals(value) != true)) 
                            || (this.fid_internal_datatypeField == null))) {
                    this.fid_internal_datatypeField = value;
                    this.OnPropertyChanged("fid_internal_datatype");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_sync_back_flag", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_expression_flag", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_read_only_flag", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_replace_column_expressions_flag", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_default_value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=9)]
        public string fid_default_value {
            get {
                return this.fid_default_valueField;
            }
            set {
                if ((((this.fid_default_valueField != null) 
                            && (this.fid_default_valueField.Equals(value) != true)) 
                            || (this.fid_default_valueField == null))) {
                    this.fid_default_valueField = value;
                    this.OnPropertyChanged("fid_default_value");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_sorting_order", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_list_source", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
        public string fid_list_source {
            get {
                return this.fid_list_sourceField;
            }
            set {
                if ((((this.fid_list_sourceField != null) 
                            && (this.fid_list_sourceField.Equals(value) != true)) 
                            || (this.fid_list_sourceField == null))) {
                    this.fid_list_sourceField = value;
                    this.OnPropertyChanged("fid_list_source");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_list_code_field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
        public string fid_list_code_field {
            get {
                return this.fid_list_code_fieldField;
            }
            set {
                if ((((this.fid_list_code_fieldField != null) 
                            && (this.fid_list_code_fieldField.Equals(value) != true)) 
                            || (this.fid_list_code_fieldField == null))) {
                    this.fid_list_code_fieldField = value;
                    this.OnPropertyChanged("fid_list_code_field");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_list_value_field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=13)]
        public string fid_list_value_field {
            get {
                return this.fid_list_value_fieldField;
            }
            set {
                if ((((this.fid_list_value_fieldField != null) 
                            && (this.fid_list_value_fieldField.Equals(value) != true)) 
                            || (this.fid_list_value_fieldField == null))) {
                    this.fid_list_value_fieldField = value;
                    this.OnPropertyChanged("fid_list_value_field");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_list_sort_expression", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=14)]
        public string fid_list_sort_expression {
            get {
                return this.fid_list_sort_expressionField;
            }
            set {
                if ((((this.fid_list_sort_expressionField != null) 
                            && (this.fid_list_sort_expressionField.Equals(value) != true)) 
                            || (this.fid_list_sort_expressionField == null))) {
                    this.fid_list_sort_expressionField = value;
                    this.OnPropertyChanged("fid_list_sort_expression");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_expression_sync_back_field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=15)]
        public string fid_expression_sync_back_field {
            get {
                return this.fid_expression_sync_back_fieldField;
            }
            set {
                if ((((this.fid_expression_sync_back_fieldField != null) 
                            && (this.fid_expression_sync_back_fieldField.Equals(value) != true)) 
                            || (this.fid_expression_sync_back_fieldField == null))) {
                    this.fid_expression_sync_back_fieldField = value;
                    this.OnPropertyChanged("fid_expression_sync_back_field");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_precision", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=16)]
        public long? fid_precision {
            get {
                return this.fid_precisionField;
            }
            set {
                if ((((this.fid_precisionField.HasValue == true) 
                            && (this.fid_precisionField.Equals(value) != true)) 
                            || (this.fid_precisionField.HasValue != true))) {
                    this.fid_precisionField = value;
                    this.OnPropertyChanged("fid_precision");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_precisionSpecified {
            get {
                return this.fid_precisionFieldSpecified;
            }
            set {
                if ((this.fid_precisionFieldSpecified.Equals(value) != true)) {
                    this.fid_precisionFieldSpecified = value;
                    this.OnPropertyChanged("fid_precisionSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_scale", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=17)]
        public long? fid_scale {
            get {
                return this.fid_scaleField;
            }
            set {
                if ((((this.fid_scaleField.HasValue == true) 
                            && (this.fid_scaleField.Equals(value) != true)) 
                            || (this.fid_scaleField.HasValue != true))) {
                    this.fid_scaleField = value;
                    this.OnPropertyChanged("fid_scale");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fid_scaleSpecified {
            get {
                return this.fid_scaleFieldSpecified;
            }
            set {
                if ((this.fid_scaleFieldSpecified.Equals(value) != true)) {
                    this.fid_scaleFieldSpecified = value;
                    this.OnPropertyChanged("fid_scaleSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_max_length", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=18)]
        public long? fid_max_length {
            get {
                return this.fid_max_lengthField;
            }
            set {
                if ((((this.fid_max_lengthField.HasValue == true) 
                            && (this.fid_max_lengthField.Equals(value) != true)) 
                            || (this.fid_max_lengthField.HasValue != true))) {
                    this.fid_max_lengthField = value;
                    this.OnPropertyChanged("fid_max_length");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_description_origin", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=19)]
        public iea_fields_vFid_description_origin? fid_description_origin {
            get {
                return this.fid_description_originField;
            }
            set {
                if ((((this.fid_description_originField.HasValue == true) 
                            && (this.fid_description_originField.Equals(value) != true)) 
                            || (this.fid_description_originField.HasValue != true))) {
                    this.fid_description_originField = value;
                    this.OnPropertyChanged("fid_description_origin");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_description_channel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=20)]
        public iea_fields_vFid_description_channel? fid_description_channel {
            get {
                return this.fid_description_channelField;
            }
            set {
                if ((((this.fid_description_channelField.HasValue == true) 
                            && (this.fid_description_channelField.Equals(value) != true)) 
                            || (this.fid_description_channelField.HasValue != true))) {
                    this.fid_description_channelField = value;
                    this.OnPropertyChanged("fid_description_channel");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("fid_description_value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=21)]
        public string fid_description_value {
            get {
                return this.fid_description_valueField;
            }
            set {
                if ((((this.fid_description_valueField != null) 
                            && (this.fid_description_valueField.Equals(value) != true)) 
                            || (this.fid_description_valueField == null))) {
                    this.fid_description_valueField = value;
                    this.OnPropertyChanged("fid_description_value");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fid_description_display_type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=22)]
        public string fid_description_display_type {
            get {
                return this.fid_description_display_typeField;
            }
            set {
                if ((((this.fid_description_display_typeField != null) 
                            && (this.fid_description_display_typeField.Equals(value) != true)) 
                            || (this.fid_description_display_typeField == null))) {
                    this.fid_description_display_typeField = value;
                    this.OnPropertyChanged("fid_description_display_type");
                }
            }
        }
        
        /// <remarks/>
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((iea_fields_v.serializer == null)) {
                    iea_fields_v.serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_fields_v));
                }
                return iea_fields_v.serializer;
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <remarks/>
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                iea_fields_v.Serializer.Serialize(memoryStream, this);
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
        public static bool Deserialize(string xml, out iea_fields_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = iea_fields_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out iea_fields_v obj) {
            System.Exception exception = null;
            return Draritix.Producer.Control.RepositoryV9.iea_fields_v.Deserialize(xml, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_fields_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_fields_v)(iea_fields_v.Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
                this.SaveToFile(fileName);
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
        public static bool LoadFromFile(string fileName, out iea_fields_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = iea_fields_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_fields_v obj) {
            System.Exception exception = null;
            return Draritix.Producer.Control.RepositoryV9.iea_fields_v.LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_fields_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return iea_fields_v.Deserialize(xmlString);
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
        public virtual iea_fields_v Clone() {
            return ((iea_fields_v)(this.MemberwiseClone()));
        }
    }
}
