namespace Draritix.Producer.Control.RepositoryV15 {
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_hooks_v : INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long hok_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string hok_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long hok_load_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool hok_active_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string hok_descriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Nullable<iea_hooks_vHok_language> hok_languageField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool hok_languageFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string hok_definitionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string hok_location_urlField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private byte[] hok_contentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string hok_checksumField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Nullable<long> hok_document_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool hok_document_idFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Nullable<long> hok_file_size_bytesField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool hok_file_size_bytesFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool hok_load_always_from_remoteField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string hok_commentField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChanged;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long hok_id {
            get {
                return this.hok_idField;
            }
            set {
                if ((this.hok_idField.Equals(value) != true)) {
                    this.hok_idField = value;
                    this.OnPropertyChanged("hok_id");
                }
            }
        }
        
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
        public string hok_code {
            get {
                return this.hok_codeField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_codeField, null) != true)) {
                    if ((this.hok_codeField.Equals(value) != true)) {
                        this.hok_codeField = value;
                        this.OnPropertyChanged("hok_code");
                    }
                }
                else {
                    this.hok_codeField = value;
                    this.OnPropertyChanged("hok_code");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long hok_load_order {
            get {
                return this.hok_load_orderField;
            }
            set {
                if ((this.hok_load_orderField.Equals(value) != true)) {
                    this.hok_load_orderField = value;
                    this.OnPropertyChanged("hok_load_order");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool hok_active_flag {
            get {
                return this.hok_active_flagField;
            }
            set {
                if ((this.hok_active_flagField.Equals(value) != true)) {
                    this.hok_active_flagField = value;
                    this.OnPropertyChanged("hok_active_flag");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_description {
            get {
                return this.hok_descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_descriptionField, null) != true)) {
                    if ((this.hok_descriptionField.Equals(value) != true)) {
                        this.hok_descriptionField = value;
                        this.OnPropertyChanged("hok_description");
                    }
                }
                else {
                    this.hok_descriptionField = value;
                    this.OnPropertyChanged("hok_description");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_hooks_vHok_language> hok_language {
            get {
                return this.hok_languageField;
            }
            set {
                if ((this.hok_languageField.HasValue == true)) {
                    if ((this.hok_languageField.Equals(value) != true)) {
                        this.hok_languageField = value;
                        this.OnPropertyChanged("hok_language");
                    }
                }
                else {
                    this.hok_languageField = value;
                    this.OnPropertyChanged("hok_language");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_languageSpecified {
            get {
                return this.hok_languageField.HasValue;
            }
            set {
                if ((this.hok_languageFieldSpecified.Equals(value) != true)) {
                    this.hok_languageFieldSpecified = value;
                    this.OnPropertyChanged("hok_languageSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_definition {
            get {
                return this.hok_definitionField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_definitionField, null) != true)) {
                    if ((this.hok_definitionField.Equals(value) != true)) {
                        this.hok_definitionField = value;
                        this.OnPropertyChanged("hok_definition");
                    }
                }
                else {
                    this.hok_definitionField = value;
                    this.OnPropertyChanged("hok_definition");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_location_url {
            get {
                return this.hok_location_urlField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_location_urlField, null) != true)) {
                    if ((this.hok_location_urlField.Equals(value) != true)) {
                        this.hok_location_urlField = value;
                        this.OnPropertyChanged("hok_location_url");
                    }
                }
                else {
                    this.hok_location_urlField = value;
                    this.OnPropertyChanged("hok_location_url");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] hok_content {
            get {
                return this.hok_contentField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_contentField, null) != true)) {
                    if ((this.hok_contentField.Equals(value) != true)) {
                        this.hok_contentField = value;
                        this.OnPropertyChanged("hok_content");
                    }
                }
                else {
                    this.hok_contentField = value;
                    this.OnPropertyChanged("hok_content");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_checksum {
            get {
                return this.hok_checksumField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_checksumField, null) != true)) {
                    if ((this.hok_checksumField.Equals(value) != true)) {
                        this.hok_checksumField = value;
                        this.OnPropertyChanged("hok_checksum");
                    }
                }
                else {
                    this.hok_checksumField = value;
                    this.OnPropertyChanged("hok_checksum");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> hok_document_id {
            get {
                return this.hok_document_idField;
            }
            set {
                if ((this.hok_document_idField.HasValue == true)) {
                    if ((this.hok_document_idField.Equals(value) != true)) {
                        this.hok_document_idField = value;
                        this.OnPropertyChanged("hok_document_id");
                    }
                }
                else {
                    this.hok_document_idField = value;
                    this.OnPropertyChanged("hok_document_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_document_idSpecified {
            get {
                return this.hok_document_idField.HasValue;
            }
            set {
                if ((this.hok_document_idFieldSpecified.Equals(value) != true)) {
                    this.hok_document_idFieldSpecified = value;
                    this.OnPropertyChanged("hok_document_idSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> hok_file_size_bytes {
            get {
                return this.hok_file_size_bytesField;
            }
            set {
                if ((this.hok_file_size_bytesField.HasValue == true)) {
                    if ((this.hok_file_size_bytesField.Equals(value) != true)) {
                        this.hok_file_size_bytesField = value;
                        this.OnPropertyChanged("hok_file_size_bytes");
                    }
                }
                else {
                    this.hok_file_size_bytesField = value;
                    this.OnPropertyChanged("hok_file_size_bytes");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_file_size_bytesSpecified {
            get {
                return this.hok_file_size_bytesField.HasValue;
            }
            set {
                if ((this.hok_file_size_bytesFieldSpecified.Equals(value) != true)) {
                    this.hok_file_size_bytesFieldSpecified = value;
                    this.OnPropertyChanged("hok_file_size_bytesSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool hok_load_always_from_remote {
            get {
                return this.hok_load_always_from_remoteField;
            }
            set {
                if ((this.hok_load_always_from_remoteField.Equals(value) != true)) {
                    this.hok_load_always_from_remoteField = value;
                    this.OnPropertyChanged("hok_load_always_from_remote");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_comment {
            get {
                return this.hok_commentField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_commentField, null) != true)) {
                    if ((this.hok_commentField.Equals(value) != true)) {
                        this.hok_commentField = value;
                        this.OnPropertyChanged("hok_comment");
                    }
                }
                else {
                    this.hok_commentField = value;
                    this.OnPropertyChanged("hok_comment");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_hooks_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler;
		handler = this._PropertyChanged;
				System.ComponentModel.PropertyChangedEventHandler handler2;
				do {
					handler2 = handler;
					System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this._PropertyChanged, value2, handler2);
				}
				while (handler != handler2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler;
		handler = this._PropertyChanged;
				System.ComponentModel.PropertyChangedEventHandler handler2;
				do {
					handler2 = handler;
					System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler2, value);
					handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this._PropertyChanged, value2, handler2);
				}
				while (handler != handler2);
            }
        }

        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this._PropertyChanged;
						if (handler != null) {
								handler(this, new PropertyChangedEventArgs(propertyName));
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
        public static bool Deserialize(string xml, out iea_hooks_v obj, out System.Exception exception) {
            exception = null;
            obj = default(iea_hooks_v);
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
        public static bool Deserialize(string xml, out iea_hooks_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_hooks_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_hooks_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }

        /// <remarks/>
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
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_hooks_v obj, out System.Exception exception) {
            exception = null;
            obj = default(iea_hooks_v);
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
        public static bool LoadFromFile(string fileName, out iea_hooks_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_hooks_v LoadFromFile(string fileName) {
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
        public virtual iea_hooks_v Clone() {
            return ((iea_hooks_v)(this.MemberwiseClone()));
        }
    }
}
