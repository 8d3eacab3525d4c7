namespace Draritix.Producer.Control.RepositoryV12 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class iea_fields_v : object, System.ComponentModel.INotifyPropertyChanged {
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="fid_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="blk_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_name {
            get {
                return this.fid_nameField;
            }
            set {
                if (((this.fid_nameField == null) || (this.fid_nameField.Equals(value) != true))) {
                    this.fid_nameField = value;
                    this.OnPropertyChanged("fid_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression {
            get {
                return this.fid_expressionField;
            }
            set {
                if (((this.fid_expressionField == null) || (this.fid_expressionField.Equals(value) != true))) {
                    this.fid_expressionField = value;
                    this.OnPropertyChanged("fid_expression");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fid_internal_datatype {
            get {
                return this.fid_internal_datatypeField;
            }
            set {
                if (((this.fid_internal_datatypeField == null) || (this.fid_internal_datatypeField.Equals(value) != true))) {
                    this.fid_internal_datatypeField = value;
                    this.OnPropertyChanged("fid_internal_datatype");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_default_value {
            get {
                return this.fid_default_valueField;
            }
            set {
                if (((this.fid_default_valueField == null) || (this.fid_default_valueField.Equals(value) != true))) {
                    this.fid_default_valueField = value;
                    this.OnPropertyChanged("fid_default_value");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_source {
            get {
                return this.fid_list_sourceField;
            }
            set {
                if (((this.fid_list_sourceField == null) || (this.fid_list_sourceField.Equals(value) != true))) {
                    this.fid_list_sourceField = value;
                    this.OnPropertyChanged("fid_list_source");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_code_field {
            get {
                return this.fid_list_code_fieldField;
            }
            set {
                if (((this.fid_list_code_fieldField == null) || (this.fid_list_code_fieldField.Equals(value) != true))) {
                    this.fid_list_code_fieldField = value;
                    this.OnPropertyChanged("fid_list_code_field");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_value_field {
            get {
                return this.fid_list_value_fieldField;
            }
            set {
                if (((this.fid_list_value_fieldField == null) || (this.fid_list_value_fieldField.Equals(value) != true))) {
                    this.fid_list_value_fieldField = value;
                    this.OnPropertyChanged("fid_list_value_field");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_list_sort_expression {
            get {
                return this.fid_list_sort_expressionField;
            }
            set {
                if (((this.fid_list_sort_expressionField == null) || (this.fid_list_sort_expressionField.Equals(value) != true))) {
                    this.fid_list_sort_expressionField = value;
                    this.OnPropertyChanged("fid_list_sort_expression");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_expression_sync_back_field {
            get {
                return this.fid_expression_sync_back_fieldField;
            }
            set {
                if (((this.fid_expression_sync_back_fieldField == null) || (this.fid_expression_sync_back_fieldField.Equals(value) != true))) {
                    this.fid_expression_sync_back_fieldField = value;
                    this.OnPropertyChanged("fid_expression_sync_back_field");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_precision {
            get {
                return this.fid_precisionField;
            }
            set {
                if (((this.fid_precisionField.HasValue == false) || (this.fid_precisionField.Equals(value) != true))) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_scale {
            get {
                return this.fid_scaleField;
            }
            set {
                if (((this.fid_scaleField.HasValue == false) || (this.fid_scaleField.Equals(value) != true))) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> fid_max_length {
            get {
                return this.fid_max_lengthField;
            }
            set {
                if (((this.fid_max_lengthField.HasValue == false) || (this.fid_max_lengthField.Equals(value) != true))) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_fields_vFid_description_origin> fid_description_origin {
            get {
                return this.fid_description_originField;
            }
            set {
                if (((this.fid_description_originField.HasValue == false) || (this.fid_description_originField.Equals(value) != true))) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_fields_vFid_description_channel> fid_description_channel {
            get {
                return this.fid_description_channelField;
            }
            set {
                if (((this.fid_description_channelField.HasValue == false) || (this.fid_description_channelField.Equals(value) != true))) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_value {
            get {
                return this.fid_description_valueField;
            }
            set {
                if (((this.fid_description_valueField == null) || (this.fid_description_valueField.Equals(value) != true))) {
                    this.fid_description_valueField = value;
                    this.OnPropertyChanged("fid_description_value");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_description_display_type {
            get {
                return this.fid_description_display_typeField;
            }
            set {
                if (((this.fid_description_display_typeField == null) || (this.fid_description_display_typeField.Equals(value) != true))) {
                    this.fid_description_display_typeField = value;
                    this.OnPropertyChanged("fid_description_display_type");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string fid_label_singular {
            get {
                return this.fid_label_singularField;
            }
            set {
                if (((this.fid_label_singularField == null) || (this.fid_label_singularField.Equals(value) != true))) {
                    this.fid_label_singularField = value;
                    this.OnPropertyChanged("fid_label_singular");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_fields_v));
                }
                return serializer;
            }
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
        private bool fid_precisionFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> fid_scaleField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool fid_scaleFieldSpecified;
        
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
        
        private System.ComponentModel.PropertyChangedEventHandler eventHandler;
        
        public iea_fields_v() {
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler eventHandler1 = this.eventHandler;
                do {
                    handler2 = eventHandler1;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    eventHandler1 = System.Threading.Interlocked.CompareExchange(ref this.eventHandler, handler3, handler2);
                }
                while ((eventHandler1 != handler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler eventHandler1 = this.eventHandler;
                do {
                    handler2 = eventHandler1;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    eventHandler1 = System.Threading.Interlocked.CompareExchange(ref this.eventHandler, handler3, handler2);
                }
                while ((eventHandler1 != handler2));
            }
        }
        
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.eventHandler;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Serializes current iea_fields_v object into an XML string
        /// </summary>
        /// <returns>string XML value</returns>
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
        
        /// <summary>
        /// Deserializes workflow markup into an iea_fields_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output iea_fields_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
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
                return ((iea_fields_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Serializes current iea_fields_v object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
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
        
        /// <summary>
        /// Deserializes xml markup from file into an iea_fields_v object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output iea_fields_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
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
        
        /// <summary>
        /// Creates a new iea_fields_v object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new iea_fields_v object that is a copy of this instance.</returns>
        public virtual iea_fields_v Clone() {
            return ((iea_fields_v)(this.MemberwiseClone()));
        }
    }
}
