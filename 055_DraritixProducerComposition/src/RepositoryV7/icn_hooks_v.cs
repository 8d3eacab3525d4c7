#pragma warning disable 1591

namespace Draritix.Producer.Composition.RepositoryV7 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class icn_hooks_v : System.ComponentModel.INotifyPropertyChanged {
        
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
        private System.Nullable<icn_hooks_vHok_language> hok_languageField;
        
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
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_load_orderField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_active_flagField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_descriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_languageField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_definitionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_location_urlField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_checksumField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_contentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_commentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_file_size_bytesField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_load_always_from_remoteField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_lock_document_idField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        public icn_hooks_v() {
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long hok_id {
            get {
                return this.hok_idField;
            }
            set {
                if ((this.hok_idField.Equals(value) != true)) {
                    this.hok_idField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2382));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public long mdl_id {
            get {
                return this.mdl_idField;
            }
            set {
                if ((this.mdl_idField.Equals(value) != true)) {
                    this.mdl_idField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(157));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string hok_code {
            get {
                return this.hok_codeField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_codeField, null) == true) 
                            || (this.hok_codeField.Equals(value) != true))) {
                    this.hok_codeField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2395));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public long hok_load_order {
            get {
                return this.hok_load_orderField;
            }
            set {
                if ((this.hok_load_orderField.Equals(value) != true)) {
                    this.hok_load_orderField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2412));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public bool hok_active_flag {
            get {
                return this.hok_active_flagField;
            }
            set {
                if ((this.hok_active_flagField.Equals(value) != true)) {
                    this.hok_active_flagField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2441));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string hok_description {
            get {
                return this.hok_descriptionField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_descriptionField, null) == true) 
                            || (this.hok_descriptionField.Equals(value) != true))) {
                    this.hok_descriptionField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2472));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
        public System.Nullable<icn_hooks_vHok_language> hok_language {
            get {
                return this.hok_languageField;
            }
            set {
                if (((this.hok_languageField.HasValue == false) 
                            || (this.hok_languageField.Equals(value) != true))) {
                    this.hok_languageField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2503));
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
                    this.OnPropertyChanged(BRIBETRA.FK.B(2528));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public string hok_definition {
            get {
                return this.hok_definitionField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_definitionField, null) == true) 
                            || (this.hok_definitionField.Equals(value) != true))) {
                    this.hok_definitionField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2571));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
        public string hok_location_url {
            get {
                return this.hok_location_urlField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_location_urlField, null) == true) 
                            || (this.hok_location_urlField.Equals(value) != true))) {
                    this.hok_location_urlField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2600));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true, Order=9)]
        public byte[] hok_content {
            get {
                return this.hok_contentField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_contentField, null) == true) 
                            || (this.hok_contentField.Equals(value) != true))) {
                    this.hok_contentField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2633));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public string hok_checksum {
            get {
                return this.hok_checksumField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_checksumField, null) == true) 
                            || (this.hok_checksumField.Equals(value) != true))) {
                    this.hok_checksumField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2656));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
        public System.Nullable<long> hok_document_id {
            get {
                return this.hok_document_idField;
            }
            set {
                if (((this.hok_document_idField.HasValue == false) 
                            || (this.hok_document_idField.Equals(value) != true))) {
                    this.hok_document_idField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2681));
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
                    this.OnPropertyChanged(BRIBETRA.FK.B(2712));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
        public System.Nullable<long> hok_file_size_bytes {
            get {
                return this.hok_file_size_bytesField;
            }
            set {
                if (((this.hok_file_size_bytesField.HasValue == false) 
                            || (this.hok_file_size_bytesField.Equals(value) != true))) {
                    this.hok_file_size_bytesField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2761));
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
                    this.OnPropertyChanged(BRIBETRA.FK.B(2800));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public bool hok_load_always_from_remote {
            get {
                return this.hok_load_always_from_remoteField;
            }
            set {
                if ((this.hok_load_always_from_remoteField.Equals(value) != true)) {
                    this.hok_load_always_from_remoteField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2857));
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
                    this.OnPropertyChanged(BRIBETRA.FK.B(2912));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
        public string hok_comment {
            get {
                return this.hok_commentField;
            }
            set {
                if (((object.ReferenceEquals(this.hok_commentField, null) == true) 
                            || (this.hok_commentField.Equals(value) != true))) {
                    this.hok_commentField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(2985));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public bool hok_lock_code {
            get {
                return this.hok_lock_codeField;
            }
            set {
                if ((this.hok_lock_codeField.Equals(value) != true)) {
                    this.hok_lock_codeField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3008));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public bool hok_lock_load_order {
            get {
                return this.hok_lock_load_orderField;
            }
            set {
                if ((this.hok_lock_load_orderField.Equals(value) != true)) {
                    this.hok_lock_load_orderField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3035));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public bool hok_lock_active_flag {
            get {
                return this.hok_lock_active_flagField;
            }
            set {
                if ((this.hok_lock_active_flagField.Equals(value) != true)) {
                    this.hok_lock_active_flagField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3074));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
        public bool hok_lock_description {
            get {
                return this.hok_lock_descriptionField;
            }
            set {
                if ((this.hok_lock_descriptionField.Equals(value) != true)) {
                    this.hok_lock_descriptionField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3115));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
        public bool hok_lock_language {
            get {
                return this.hok_lock_languageField;
            }
            set {
                if ((this.hok_lock_languageField.Equals(value) != true)) {
                    this.hok_lock_languageField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3156));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
        public bool hok_lock_definition {
            get {
                return this.hok_lock_definitionField;
            }
            set {
                if ((this.hok_lock_definitionField.Equals(value) != true)) {
                    this.hok_lock_definitionField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3191));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
        public bool hok_lock_location_url {
            get {
                return this.hok_lock_location_urlField;
            }
            set {
                if ((this.hok_lock_location_urlField.Equals(value) != true)) {
                    this.hok_lock_location_urlField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3230));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
        public bool hok_lock_checksum {
            get {
                return this.hok_lock_checksumField;
            }
            set {
                if ((this.hok_lock_checksumField.Equals(value) != true)) {
                    this.hok_lock_checksumField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3273));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=23)]
        public bool hok_lock_content {
            get {
                return this.hok_lock_contentField;
            }
            set {
                if ((this.hok_lock_contentField.Equals(value) != true)) {
                    this.hok_lock_contentField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3308));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=24)]
        public bool hok_lock_comment {
            get {
                return this.hok_lock_commentField;
            }
            set {
                if ((this.hok_lock_commentField.Equals(value) != true)) {
                    this.hok_lock_commentField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3341));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=25)]
        public bool hok_lock_file_size_bytes {
            get {
                return this.hok_lock_file_size_bytesField;
            }
            set {
                if ((this.hok_lock_file_size_bytesField.Equals(value) != true)) {
                    this.hok_lock_file_size_bytesField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3374));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=26)]
        public bool hok_lock_load_always_from_remote {
            get {
                return this.hok_lock_load_always_from_remoteField;
            }
            set {
                if ((this.hok_lock_load_always_from_remoteField.Equals(value) != true)) {
                    this.hok_lock_load_always_from_remoteField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3423));
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=27)]
        public bool hok_lock_document_id {
            get {
                return this.hok_lock_document_idField;
            }
            set {
                if ((this.hok_lock_document_idField.Equals(value) != true)) {
                    this.hok_lock_document_idField = value;
                    this.OnPropertyChanged(BRIBETRA.FK.B(3488));
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((object.ReferenceEquals(serializer, null) == true)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(icn_hooks_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
                }
                while ((handler != handler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler2;
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, handler3, handler2);
                }
                while ((handler != handler2));
            }
        }
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
            if ((object.ReferenceEquals(handler, null) != true)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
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
                if ((object.ReferenceEquals(streamReader, null) != true)) {
                    streamReader.Dispose();
                }
                if ((object.ReferenceEquals(memoryStream, null) != true)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        public static bool Deserialize(string xml, out icn_hooks_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out icn_hooks_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static icn_hooks_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((icn_hooks_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((object.ReferenceEquals(stringReader, null) != true)) {
                    stringReader.Dispose();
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
                if ((object.ReferenceEquals(streamWriter, null) != true)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        public static bool LoadFromFile(string fileName, out icn_hooks_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out icn_hooks_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static icn_hooks_v LoadFromFile(string fileName) {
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
                if ((object.ReferenceEquals(file, null) != true)) {
                    file.Dispose();
                }
                if ((object.ReferenceEquals(sr, null) != true)) {
                    sr.Dispose();
                }
            }
        }
        
        public virtual icn_hooks_v Clone() {
            return ((icn_hooks_v)(this.MemberwiseClone()));
        }
    }
}

#pragma warning restore 1591
