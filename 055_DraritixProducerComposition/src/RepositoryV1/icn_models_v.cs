namespace Draritix.Producer.Composition.RepositoryV1 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class icn_models_v : System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_versionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_descriptionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_copyrightField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_commentField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_companyField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_authorField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_accessField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_password_edit_modelField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_opened_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_opened_onField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_openedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_openedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_updated_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_last_updated_onField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<System.DateTime> mdl_date_last_updatedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_date_last_updatedFieldSpecified;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        public icn_models_v() {
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string mdl_code {
            get {
                return this.mdl_codeField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_codeField, null) != true)) {
                    if ((this.mdl_codeField.Equals(value) != true)) {
                        this.mdl_codeField = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
                else {
                    this.mdl_codeField = value;
                    this.OnPropertyChanged("mdl_code");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string mdl_name {
            get {
                return this.mdl_nameField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_nameField, null) != true)) {
                    if ((this.mdl_nameField.Equals(value) != true)) {
                        this.mdl_nameField = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
                else {
                    this.mdl_nameField = value;
                    this.OnPropertyChanged("mdl_name");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public string mdl_version {
            get {
                return this.mdl_versionField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_versionField, null) != true)) {
                    if ((this.mdl_versionField.Equals(value) != true)) {
                        this.mdl_versionField = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
                else {
                    this.mdl_versionField = value;
                    this.OnPropertyChanged("mdl_version");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=4)]
        public string mdl_description {
            get {
                return this.mdl_descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_descriptionField, null) != true)) {
                    if ((this.mdl_descriptionField.Equals(value) != true)) {
                        this.mdl_descriptionField = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
                else {
                    this.mdl_descriptionField = value;
                    this.OnPropertyChanged("mdl_description");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=5)]
        public string mdl_copyright {
            get {
                return this.mdl_copyrightField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_copyrightField, null) != true)) {
                    if ((this.mdl_copyrightField.Equals(value) != true)) {
                        this.mdl_copyrightField = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
                else {
                    this.mdl_copyrightField = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
        public string mdl_comment {
            get {
                return this.mdl_commentField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_commentField, null) != true)) {
                    if ((this.mdl_commentField.Equals(value) != true)) {
                        this.mdl_commentField = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
                else {
                    this.mdl_commentField = value;
                    this.OnPropertyChanged("mdl_comment");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public string mdl_company {
            get {
                return this.mdl_companyField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_companyField, null) != true)) {
                    if ((this.mdl_companyField.Equals(value) != true)) {
                        this.mdl_companyField = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
                else {
                    this.mdl_companyField = value;
                    this.OnPropertyChanged("mdl_company");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
        public string mdl_author {
            get {
                return this.mdl_authorField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_authorField, null) != true)) {
                    if ((this.mdl_authorField.Equals(value) != true)) {
                        this.mdl_authorField = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
                else {
                    this.mdl_authorField = value;
                    this.OnPropertyChanged("mdl_author");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public string mdl_password_access {
            get {
                return this.mdl_password_accessField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_password_accessField, null) != true)) {
                    if ((this.mdl_password_accessField.Equals(value) != true)) {
                        this.mdl_password_accessField = value;
                        this.OnPropertyChanged("mdl_password_access");
                    }
                }
                else {
                    this.mdl_password_accessField = value;
                    this.OnPropertyChanged("mdl_password_access");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public string mdl_password_edit_model {
            get {
                return this.mdl_password_edit_modelField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_password_edit_modelField, null) != true)) {
                    if ((this.mdl_password_edit_modelField.Equals(value) != true)) {
                        this.mdl_password_edit_modelField = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
                else {
                    this.mdl_password_edit_modelField = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
        public string mdl_last_opened_by {
            get {
                return this.mdl_last_opened_byField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_last_opened_byField, null) != true)) {
                    if ((this.mdl_last_opened_byField.Equals(value) != true)) {
                        this.mdl_last_opened_byField = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
                else {
                    this.mdl_last_opened_byField = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
        public string mdl_last_opened_on {
            get {
                return this.mdl_last_opened_onField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_last_opened_onField, null) != true)) {
                    if ((this.mdl_last_opened_onField.Equals(value) != true)) {
                        this.mdl_last_opened_onField = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
                else {
                    this.mdl_last_opened_onField = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=13)]
        public System.Nullable<System.DateTime> mdl_date_last_opened {
            get {
                return this.mdl_date_last_openedField;
            }
            set {
                if ((this.mdl_date_last_openedField.HasValue == true)) {
                    if ((this.mdl_date_last_openedField.Equals(value) != true)) {
                        this.mdl_date_last_openedField = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
                }
                else {
                    this.mdl_date_last_openedField = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_openedSpecified {
            get {
                return this.mdl_date_last_openedFieldSpecified;
            }
            set {
                if ((this.mdl_date_last_openedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_openedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_openedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=14)]
        public string mdl_last_updated_by {
            get {
                return this.mdl_last_updated_byField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_last_updated_byField, null) != true)) {
                    if ((this.mdl_last_updated_byField.Equals(value) != true)) {
                        this.mdl_last_updated_byField = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
                else {
                    this.mdl_last_updated_byField = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=15)]
        public string mdl_last_updated_on {
            get {
                return this.mdl_last_updated_onField;
            }
            set {
                if ((object.ReferenceEquals(this.mdl_last_updated_onField, null) != true)) {
                    if ((this.mdl_last_updated_onField.Equals(value) != true)) {
                        this.mdl_last_updated_onField = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
                else {
                    this.mdl_last_updated_onField = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=16)]
        public System.Nullable<System.DateTime> mdl_date_last_updated {
            get {
                return this.mdl_date_last_updatedField;
            }
            set {
                if ((this.mdl_date_last_updatedField.HasValue == true)) {
                    if ((this.mdl_date_last_updatedField.Equals(value) != true)) {
                        this.mdl_date_last_updatedField = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
                }
                else {
                    this.mdl_date_last_updatedField = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mdl_date_last_updatedSpecified {
            get {
                return this.mdl_date_last_updatedFieldSpecified;
            }
            set {
                if ((this.mdl_date_last_updatedFieldSpecified.Equals(value) != true)) {
                    this.mdl_date_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("mdl_date_last_updatedSpecified");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((object.ReferenceEquals(serializer, null) == true)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(icn_models_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler knownHandler;
                do {
                    knownHandler = handler;
                    System.ComponentModel.PropertyChangedEventHandler newHandler = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(knownHandler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, knownHandler);
                }
                while ((object.ReferenceEquals(handler, knownHandler) == false));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler knownHandler;
                do {
                    knownHandler = handler;
                    System.ComponentModel.PropertyChangedEventHandler newHandler = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(knownHandler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, newHandler, knownHandler);
                }
                while ((object.ReferenceEquals(handler, knownHandler) == false));
            }
        }
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
            if ((object.ReferenceEquals(handler, null) == false)) {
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
                if ((object.ReferenceEquals(streamReader, null) == false)) {
                    streamReader.Dispose();
                }
                if ((object.ReferenceEquals(memoryStream, null) == false)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes xml markup into an icn_models_v object
        /// </summary>
        /// <param name="xml">string xml markup to deserialize</param>
        /// <param name="obj">Output icn_models_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out icn_models_v obj, out System.Exception exception) {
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
        
        public static bool Deserialize(string xml, out icn_models_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static icn_models_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((icn_models_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((object.ReferenceEquals(stringReader, null) == false)) {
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
                if ((object.ReferenceEquals(streamWriter, null) == false)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from given file path into an icn_models_v object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output icn_models_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out icn_models_v obj, out System.Exception exception) {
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
        
        public static bool LoadFromFile(string fileName, out icn_models_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static icn_models_v LoadFromFile(string fileName) {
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
                if ((object.ReferenceEquals(file, null) == false)) {
                    file.Dispose();
                }
                if ((object.ReferenceEquals(sr, null) == false)) {
                    sr.Dispose();
                }
            }
        }
        
        public virtual icn_models_v Clone() {
            return ((icn_models_v)(this.MemberwiseClone()));
        }
    }
}
