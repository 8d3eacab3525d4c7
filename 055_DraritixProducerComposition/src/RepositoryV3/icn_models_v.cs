namespace Draritix.Producer.Composition.RepositoryV3 {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    public class icn_models_v : System.ComponentModel.INotifyPropertyChanged {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_codeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string mdl_nameField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mdl_auto_publishField;
        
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
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        public icn_models_v() {
            this.mdl_auto_publishField = global::System.Boolean.Parse("false");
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
                if ((this.mdl_codeField == null)) {
                    this.mdl_codeField = value;
                    this.OnPropertyChanged("mdl_code");
                }
                else {
                    if ((this.mdl_codeField.Equals(value) != true)) {
                        this.mdl_codeField = value;
                        this.OnPropertyChanged("mdl_code");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string mdl_name {
            get {
                return this.mdl_nameField;
            }
            set {
                if ((this.mdl_nameField == null)) {
                    this.mdl_nameField = value;
                    this.OnPropertyChanged("mdl_name");
                }
                else {
                    if ((this.mdl_nameField.Equals(value) != true)) {
                        this.mdl_nameField = value;
                        this.OnPropertyChanged("mdl_name");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool mdl_auto_publish {
            get {
                return this.mdl_auto_publishField;
            }
            set {
                if ((this.mdl_auto_publishField.Equals(value) != true)) {
                    this.mdl_auto_publishField = value;
                    this.OnPropertyChanged("mdl_auto_publish");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=4)]
        public string mdl_version {
            get {
                return this.mdl_versionField;
            }
            set {
                if ((this.mdl_versionField == null)) {
                    this.mdl_versionField = value;
                    this.OnPropertyChanged("mdl_version");
                }
                else {
                    if ((this.mdl_versionField.Equals(value) != true)) {
                        this.mdl_versionField = value;
                        this.OnPropertyChanged("mdl_version");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=5)]
        public string mdl_description {
            get {
                return this.mdl_descriptionField;
            }
            set {
                if ((this.mdl_descriptionField == null)) {
                    this.mdl_descriptionField = value;
                    this.OnPropertyChanged("mdl_description");
                }
                else {
                    if ((this.mdl_descriptionField.Equals(value) != true)) {
                        this.mdl_descriptionField = value;
                        this.OnPropertyChanged("mdl_description");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
        public string mdl_copyright {
            get {
                return this.mdl_copyrightField;
            }
            set {
                if ((this.mdl_copyrightField == null)) {
                    this.mdl_copyrightField = value;
                    this.OnPropertyChanged("mdl_copyright");
                }
                else {
                    if ((this.mdl_copyrightField.Equals(value) != true)) {
                        this.mdl_copyrightField = value;
                        this.OnPropertyChanged("mdl_copyright");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public string mdl_comment {
            get {
                return this.mdl_commentField;
            }
            set {
                if ((this.mdl_commentField == null)) {
                    this.mdl_commentField = value;
                    this.OnPropertyChanged("mdl_comment");
                }
                else {
                    if ((this.mdl_commentField.Equals(value) != true)) {
                        this.mdl_commentField = value;
                        this.OnPropertyChanged("mdl_comment");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
        public string mdl_company {
            get {
                return this.mdl_companyField;
            }
            set {
                if ((this.mdl_companyField == null)) {
                    this.mdl_companyField = value;
                    this.OnPropertyChanged("mdl_company");
                }
                else {
                    if ((this.mdl_companyField.Equals(value) != true)) {
                        this.mdl_companyField = value;
                        this.OnPropertyChanged("mdl_company");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=9)]
        public string mdl_author {
            get {
                return this.mdl_authorField;
            }
            set {
                if ((this.mdl_authorField == null)) {
                    this.mdl_authorField = value;
                    this.OnPropertyChanged("mdl_author");
                }
                else {
                    if ((this.mdl_authorField.Equals(value) != true)) {
                        this.mdl_authorField = value;
                        this.OnPropertyChanged("mdl_author");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public string mdl_password_edit_model {
            get {
                return this.mdl_password_edit_modelField;
            }
            set {
                if ((this.mdl_password_edit_modelField == null)) {
                    this.mdl_password_edit_modelField = value;
                    this.OnPropertyChanged("mdl_password_edit_model");
                }
                else {
                    if ((this.mdl_password_edit_modelField.Equals(value) != true)) {
                        this.mdl_password_edit_modelField = value;
                        this.OnPropertyChanged("mdl_password_edit_model");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
        public string mdl_last_opened_by {
            get {
                return this.mdl_last_opened_byField;
            }
            set {
                if ((this.mdl_last_opened_byField == null)) {
                    this.mdl_last_opened_byField = value;
                    this.OnPropertyChanged("mdl_last_opened_by");
                }
                else {
                    if ((this.mdl_last_opened_byField.Equals(value) != true)) {
                        this.mdl_last_opened_byField = value;
                        this.OnPropertyChanged("mdl_last_opened_by");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
        public string mdl_last_opened_on {
            get {
                return this.mdl_last_opened_onField;
            }
            set {
                if ((this.mdl_last_opened_onField == null)) {
                    this.mdl_last_opened_onField = value;
                    this.OnPropertyChanged("mdl_last_opened_on");
                }
                else {
                    if ((this.mdl_last_opened_onField.Equals(value) != true)) {
                        this.mdl_last_opened_onField = value;
                        this.OnPropertyChanged("mdl_last_opened_on");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=13)]
        public System.Nullable<System.DateTime> mdl_date_last_opened {
            get {
                return this.mdl_date_last_openedField;
            }
            set {
                if ((this.mdl_date_last_openedField.HasValue != true)) {
                    this.mdl_date_last_openedField = value;
                    this.OnPropertyChanged("mdl_date_last_opened");
                }
                else {
                    if ((this.mdl_date_last_openedField.Equals(value) != true)) {
                        this.mdl_date_last_openedField = value;
                        this.OnPropertyChanged("mdl_date_last_opened");
                    }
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
                if ((this.mdl_last_updated_byField == null)) {
                    this.mdl_last_updated_byField = value;
                    this.OnPropertyChanged("mdl_last_updated_by");
                }
                else {
                    if ((this.mdl_last_updated_byField.Equals(value) != true)) {
                        this.mdl_last_updated_byField = value;
                        this.OnPropertyChanged("mdl_last_updated_by");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=15)]
        public string mdl_last_updated_on {
            get {
                return this.mdl_last_updated_onField;
            }
            set {
                if ((this.mdl_last_updated_onField == null)) {
                    this.mdl_last_updated_onField = value;
                    this.OnPropertyChanged("mdl_last_updated_on");
                }
                else {
                    if ((this.mdl_last_updated_onField.Equals(value) != true)) {
                        this.mdl_last_updated_onField = value;
                        this.OnPropertyChanged("mdl_last_updated_on");
                    }
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=16)]
        public System.Nullable<System.DateTime> mdl_date_last_updated {
            get {
                return this.mdl_date_last_updatedField;
            }
            set {
                if ((this.mdl_date_last_updatedField.HasValue != true)) {
                    this.mdl_date_last_updatedField = value;
                    this.OnPropertyChanged("mdl_date_last_updated");
                }
                else {
                    if ((this.mdl_date_last_updatedField.Equals(value) != true)) {
                        this.mdl_date_last_updatedField = value;
                        this.OnPropertyChanged("mdl_date_last_updated");
                    }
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
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(icn_models_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler tempEvent;
                handler = this.PropertyChangedEvent;
                do {
                    tempEvent = handler;
                    System.ComponentModel.PropertyChangedEventHandler newEvent = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(tempEvent, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, newEvent, tempEvent);
                }
                    while ((handler != tempEvent));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler;
                System.ComponentModel.PropertyChangedEventHandler tempEvent;
                handler = this.PropertyChangedEvent;
                do {
                    tempEvent = handler;
                    System.ComponentModel.PropertyChangedEventHandler newEvent = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(tempEvent, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, newEvent, tempEvent);
                }
                    while ((handler != tempEvent));
            }
        }
        
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize() {
            System.IO.StreamReader reader = null;
            System.IO.MemoryStream stream = null;
            try {
                stream = new System.IO.MemoryStream();
                Serializer.Serialize(stream, this);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                reader = new System.IO.StreamReader(stream);
                return reader.ReadToEnd();
            }
            finally {
                if ((reader != null)) {
                    reader.Dispose();
                }
                if ((stream != null)) {
                    stream.Dispose();
                }
            }
        }
        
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
            System.IO.StringReader stream = null;
            try {
                stream = new System.IO.StringReader(xml);
                return ((icn_models_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stream))));
            }
            finally {
                if ((stream != null)) {
                    stream.Dispose();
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
            System.IO.StreamWriter sw = null;
            try {
                string xmlString = Serialize();
                System.IO.FileInfo info = new System.IO.FileInfo(fileName);
                sw = info.CreateText();
                sw.WriteLine(xmlString);
                sw.Close();
            }
            finally {
                if ((sw != null)) {
                    sw.Dispose();
                }
            }
        }
        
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
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }

        public virtual icn_models_v Clone() {
            return ((icn_models_v)(this.MemberwiseClone()));
        }
    }
}
