namespace Draritix.Producer.Control.RepositoryV5 {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.IO;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_pending_changes_v : object, System.ComponentModel.INotifyPropertyChanged {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long pce_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long pce_seqField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_idField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_pk_valueField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Nullable<long> pce_transaction_last_updatedField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private bool pce_transaction_last_updatedFieldSpecified;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private iea_pending_changes_vPce_action pce_actionField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.DateTime pce_first_date_of_changeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_first_changed_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_first_changed_onField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.DateTime pce_last_date_of_changeField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_last_changed_byField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_last_changed_onField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public iea_pending_changes_v() {
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName="pce_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public long PceId {
            get {
                return this.pce_idField;
            }
            set {
                if ((this.pce_idField.Equals(value) != true)) {
                    this.pce_idField = value;
                    this.OnPropertyChanged("PceId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="blk_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public long BlkId {
            get {
                return this.blk_idField;
            }
            set {
                if ((this.blk_idField.Equals(value) != true)) {
                    this.blk_idField = value;
                    this.OnPropertyChanged("BlkId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public string pce_pk_value {
            get {
                return this.pce_pk_valueField;
            }
            set {
                if ((this.pce_pk_valueField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=4)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public string pce_first_changed_by {
            get {
                return this.pce_first_changed_byField;
            }
            set {
                if ((this.pce_first_changed_byField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
        public string pce_first_changed_on {
            get {
                return this.pce_first_changed_onField;
            }
            set {
                if ((this.pce_first_changed_onField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
        public string pce_last_changed_by {
            get {
                return this.pce_last_changed_byField;
            }
            set {
                if ((this.pce_last_changed_byField != null)) {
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
        public string pce_last_changed_on {
            get {
                return this.pce_last_changed_onField;
            }
            set {
                if ((this.pce_last_changed_onField != null)) {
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #region Serialize/Deserialize
        /// <summary>
        /// Serializes current iea_pending_changes_v object into an XML document
        /// </summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize() {
            using (MemoryStream memoryStream = new System.IO.MemoryStream()) {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader streamReader = new StreamReader(memoryStream)) {
                    return streamReader.ReadToEnd();
                }
            }
        }
        
        /// <summary>
        /// Deserializes workflow markup into an iea_pending_changes_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output iea_pending_changes_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static  bool Deserialize(string xml, out iea_pending_changes_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex) {
                exception = ex;
                return false;
            }
        }
        /// <summary>
        /// Deserializes workflow markup into an iea_pending_changes_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output iea_pending_changes_v object</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static  bool Deserialize(string xml, out iea_pending_changes_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        /// <summary>
        /// Deserializes workflow markup into an iea_pending_changes_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <returns>Output iea_pending_changes_v object</returns>
        public static  iea_pending_changes_v Deserialize(string xml) {
            using (StringReader stringReader = new System.IO.StringReader(xml)) {
                return ((iea_pending_changes_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }
        
        /// <summary>
        /// Serializes current iea_pending_changes_v object into file
        /// </summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (Exception e) {
                exception = e;
                return false;
            }
        }
        
        public virtual void SaveToFile(string fileName) {
            string xmlString = Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (StreamWriter streamWriter = xmlFile.CreateText()) {
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an iea_pending_changes_v object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output iea_pending_changes_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static  bool LoadFromFile(string fileName, out iea_pending_changes_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static  bool LoadFromFile(string fileName, out iea_pending_changes_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static  iea_pending_changes_v LoadFromFile(string fileName) {
            using (System.IO.FileStream file = System.IO.File.OpenRead(fileName))
            using (StreamReader streamReader = new StreamReader(file)) {
                string xml = streamReader.ReadToEnd();
                streamReader.Close();
                file.Close();

                return Deserialize(xml);
            }
        }
        #endregion
        #region Clone
        /// <summary>
        /// Create a clone of current iea_pending_changes_v object
        /// </summary>
        /// <returns>Clone of current iea_pending_changes_v object</returns>
        public virtual iea_pending_changes_v Clone() {
            return ((iea_pending_changes_v)(MemberwiseClone()));
        }
        #endregion
        #region INotifyPropertyChanged Members
        
        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
