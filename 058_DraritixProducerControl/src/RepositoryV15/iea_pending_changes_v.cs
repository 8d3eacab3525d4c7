namespace Draritix.Producer.Control.RepositoryV15 {
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_pending_changes_v : INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long pce_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long pce_seqField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private long blk_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string pce_pk_valueField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.Nullable<long> pce_transaction_last_updatedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private bool pce_transaction_last_updatedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private iea_pending_changes_vPce_action pce_actionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.DateTime pce_first_date_of_changeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string pce_first_changed_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string pce_first_changed_onField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private System.DateTime pce_last_date_of_changeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string pce_last_changed_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private string pce_last_changed_onField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChanged;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long pce_id {
            get {
                return this.pce_idField;
            }
            set {
                if ((this.pce_idField.Equals(value) != true)) {
                    this.pce_idField = value;
                    this.OnPropertyChanged("pce_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long pce_seq {
            get {
                return this.pce_seqField;
            }
            set {
                if ((this.pce_seqField.Equals(value) != true)) {
                    this.pce_seqField = value;
                    this.OnPropertyChanged("pce_seq");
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
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_pk_value {
            get {
                return this.pce_pk_valueField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_pk_valueField, null) != true)) {
                    if ((this.pce_pk_valueField.Equals(value) != true)) {
                        this.pce_pk_valueField = value;
                        this.OnPropertyChanged("pce_pk_value");
                    }
                }
                else {
                    this.pce_pk_valueField = value;
                    this.OnPropertyChanged("pce_pk_value");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public System.Nullable<long> pce_transaction_last_updated {
            get {
                return this.pce_transaction_last_updatedField;
            }
            set {
                if ((this.pce_transaction_last_updatedField.HasValue == true)) {
                    if ((this.pce_transaction_last_updatedField.Equals(value) != true)) {
                        this.pce_transaction_last_updatedField = value;
                        this.OnPropertyChanged("pce_transaction_last_updated");
                    }
                }
                else {
                    this.pce_transaction_last_updatedField = value;
                    this.OnPropertyChanged("pce_transaction_last_updated");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pce_transaction_last_updatedSpecified {
            get {
                return this.pce_transaction_last_updatedField.HasValue;
            }
            set {
                if ((this.pce_transaction_last_updatedFieldSpecified.Equals(value) != true)) {
                    this.pce_transaction_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("pce_transaction_last_updatedSpecified");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_pending_changes_vPce_action pce_action {
            get {
                return this.pce_actionField;
            }
            set {
                if ((this.pce_actionField.Equals(value) != true)) {
                    this.pce_actionField = value;
                    this.OnPropertyChanged("pce_action");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime pce_first_date_of_change {
            get {
                return this.pce_first_date_of_changeField;
            }
            set {
                if ((this.pce_first_date_of_changeField.Equals(value) != true)) {
                    this.pce_first_date_of_changeField = value;
                    this.OnPropertyChanged("pce_first_date_of_change");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_first_changed_by {
            get {
                return this.pce_first_changed_byField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_first_changed_byField, null) != true)) {
                    if ((this.pce_first_changed_byField.Equals(value) != true)) {
                        this.pce_first_changed_byField = value;
                        this.OnPropertyChanged("pce_first_changed_by");
                    }
                }
                else {
                    this.pce_first_changed_byField = value;
                    this.OnPropertyChanged("pce_first_changed_by");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_first_changed_on {
            get {
                return this.pce_first_changed_onField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_first_changed_onField, null) != true)) {
                    if ((this.pce_first_changed_onField.Equals(value) != true)) {
                        this.pce_first_changed_onField = value;
                        this.OnPropertyChanged("pce_first_changed_on");
                    }
                }
                else {
                    this.pce_first_changed_onField = value;
                    this.OnPropertyChanged("pce_first_changed_on");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime pce_last_date_of_change {
            get {
                return this.pce_last_date_of_changeField;
            }
            set {
                if ((this.pce_last_date_of_changeField.Equals(value) != true)) {
                    this.pce_last_date_of_changeField = value;
                    this.OnPropertyChanged("pce_last_date_of_change");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_last_changed_by {
            get {
                return this.pce_last_changed_byField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_last_changed_byField, null) != true)) {
                    if ((this.pce_last_changed_byField.Equals(value) != true)) {
                        this.pce_last_changed_byField = value;
                        this.OnPropertyChanged("pce_last_changed_by");
                    }
                }
                else {
                    this.pce_last_changed_byField = value;
                    this.OnPropertyChanged("pce_last_changed_by");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_last_changed_on {
            get {
                return this.pce_last_changed_onField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_last_changed_onField, null) != true)) {
                    if ((this.pce_last_changed_onField.Equals(value) != true)) {
                        this.pce_last_changed_onField = value;
                        this.OnPropertyChanged("pce_last_changed_on");
                    }
                }
                else {
                    this.pce_last_changed_onField = value;
                    this.OnPropertyChanged("pce_last_changed_on");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_pending_changes_v));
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
        public static bool Deserialize(string xml, out iea_pending_changes_v obj, out System.Exception exception) {
            exception = null;
            obj = default(iea_pending_changes_v);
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
        public static bool Deserialize(string xml, out iea_pending_changes_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_pending_changes_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_pending_changes_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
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
        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj, out System.Exception exception) {
            exception = null;
            obj = default(iea_pending_changes_v);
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
        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_pending_changes_v LoadFromFile(string fileName) {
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
        public virtual iea_pending_changes_v Clone() {
            return ((iea_pending_changes_v)(this.MemberwiseClone()));
        }
    }
}
