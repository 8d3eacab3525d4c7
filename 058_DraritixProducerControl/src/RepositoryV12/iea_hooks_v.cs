namespace Draritix.Producer.Control.RepositoryV12
{
    using System.Xml.Serialization;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_hooks_v : object, System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long hok_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long hok_load_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_active_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_descriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<iea_hooks_vHok_language> hok_languageField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_languageFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_definitionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_location_urlField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private byte[] hok_contentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_checksumField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> hok_document_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_document_idFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> hok_file_size_bytesField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_file_size_bytesFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_load_always_from_remoteField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_load_always_from_remoteFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_commentField;

        private static System.Xml.Serialization.XmlSerializer serializerField;

        public iea_hooks_v() {
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="hok_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long HookId {
            get {
                return this.hok_idField;
            }
            set {
                if ((this.hok_idField.Equals(value) != true)) {
                    this.hok_idField = value;
                    this.OnPropertyChanged("HookId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="mdl_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ModelId {
            get {
                return this.mdl_idField;
            }
            set {
                if ((this.mdl_idField.Equals(value) != true)) {
                    this.mdl_idField = value;
                    this.OnPropertyChanged("ModelId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_code {
            get {
                return this.hok_codeField;
            }
            set {
                if ((this.hok_codeField != null)) {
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

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_description {
            get {
                return this.hok_descriptionField;
            }
            set {
                if ((this.hok_descriptionField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<iea_hooks_vHok_language> hok_language {
            get {
                return this.hok_languageField;
            }
            set {
                if ((this.hok_languageField != null)) {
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_languageSpecified {
            get {
                return this.hok_languageFieldSpecified;
            }
            set {
                if ((this.hok_languageFieldSpecified.Equals(value) != true)) {
                    this.hok_languageFieldSpecified = value;
                    this.OnPropertyChanged("hok_languageSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_definition {
            get {
                return this.hok_definitionField;
            }
            set {
                if ((this.hok_definitionField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_location_url {
            get {
                return this.hok_location_urlField;
            }
            set {
                if ((this.hok_location_urlField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] hok_content {
            get {
                return this.hok_contentField;
            }
            set {
                if ((this.hok_contentField != null)) {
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

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_checksum {
            get {
                return this.hok_checksumField;
            }
            set {
                if ((this.hok_checksumField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> hok_document_id {
            get {
                return this.hok_document_idField;
            }
            set {
                if ((this.hok_document_idField != null)) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_document_idSpecified {
            get {
                return this.hok_document_idFieldSpecified;
            }
            set {
                if ((this.hok_document_idFieldSpecified.Equals(value) != true)) {
                    this.hok_document_idFieldSpecified = value;
                    this.OnPropertyChanged("hok_document_idSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> hok_file_size_bytes {
            get {
                return this.hok_file_size_bytesField;
            }
            set {
                if ((this.hok_file_size_bytesField != null)) {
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_file_size_bytesSpecified {
            get {
                return this.hok_file_size_bytesFieldSpecified;
            }
            set {
                if ((this.hok_file_size_bytesFieldSpecified.Equals(value) != true)) {
                    this.hok_file_size_bytesFieldSpecified = value;
                    this.OnPropertyChanged("hok_file_size_bytesSpecified");
                }
            }
        }
        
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_load_always_from_remoteSpecified {
            get {
                return this.hok_load_always_from_remoteFieldSpecified;
            }
            set {
                if ((this.hok_load_always_from_remoteFieldSpecified.Equals(value) != true)) {
                    this.hok_load_always_from_remoteFieldSpecified = value;
                    this.OnPropertyChanged("hok_load_always_from_remoteSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_comment {
            get {
                return this.hok_commentField;
            }
            set {
                if ((this.hok_commentField != null)) {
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
                if ((serializerField == null)) {
                    serializerField = new System.Xml.Serialization.XmlSerializer(typeof(iea_hooks_v));
                }
                return serializerField;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize() {
            System.IO.StreamReader read = null;
            System.IO.MemoryStream memStream = null;
            try {
                memStream = new System.IO.MemoryStream();
                Serializer.Serialize(memStream, this);
                memStream.Seek(0, System.IO.SeekOrigin.Begin);
                read = new System.IO.StreamReader(memStream);
                return read.ReadToEnd();
            }
            finally {
                if ((read != null)) {
                    ((System.IDisposable)(read)).Dispose();
                }
                if ((memStream != null)) {
                    ((System.IDisposable)(memStream)).Dispose();
                }
            }
        }
        
        public static bool Deserialize(string xml, out iea_hooks_v obj, out System.Exception exception) {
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
        
        public static bool Deserialize(string xml, out iea_hooks_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_hooks_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_hooks_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    ((System.IDisposable)(stringReader)).Dispose();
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
            System.IO.StreamWriter sw = null;
            try {
                string xmlString = this.Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                sw = xmlFile.CreateText();
                sw.WriteLine(xmlString);
                sw.Close();
            }
            finally {
                if ((sw != null)) {
                    ((System.IDisposable)(sw)).Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, out iea_hooks_v obj, out System.Exception exception) {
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
        
        public static bool LoadFromFile(string fileName, out iea_hooks_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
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
                    ((System.IDisposable)(file)).Dispose();
                }
                if ((sr != null)) {
                    ((System.IDisposable)(sr)).Dispose();
                }
            }
        }
        
        public virtual iea_hooks_v Clone() {
            return ((iea_hooks_v)(this.MemberwiseClone()));
        }
    }
}
