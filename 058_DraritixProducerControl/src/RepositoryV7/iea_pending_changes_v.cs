namespace Draritix.Producer.Control.RepositoryV7 {
    using System.Xml.Serialization;
    
    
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
        
        [System.Xml.Serialization.XmlElementAttribute("pce_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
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
        
        [System.Xml.Serialization.XmlElementAttribute("blk_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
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
                return (this.pce_transaction_last_updatedField.HasValue);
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

        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                return serializer ?? (serializer = new System.Xml.Serialization.XmlSerializer(typeof (iea_pending_changes_v)));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null)
                return;
            propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public virtual string Serialize()
        {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                memoryStream = new System.IO.MemoryStream();
                iea_pending_changes_v.Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0L, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if (streamReader != null)
                    streamReader.Dispose();
                if (memoryStream != null)
                    memoryStream.Dispose();
            }
        }

        public static bool Deserialize(string xml, out iea_pending_changes_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_pending_changes_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out iea_pending_changes_v obj)
        {
            System.Exception exception = null;
            return iea_pending_changes_v.Deserialize(xml, out obj, out exception);
        }

        public static iea_pending_changes_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return (iea_pending_changes_v)iea_pending_changes_v.Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader));
            }
            finally
            {
                if (stringReader != null)
                    stringReader.Dispose();
            }
        }

        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            System.IO.StreamWriter streamWriter = null;
            try
            {
                string xml = this.Serialize();
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
                streamWriter = fileInfo.CreateText();
                streamWriter.WriteLine(xml);
                streamWriter.Close();
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Dispose();
            }
        }

        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_pending_changes_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj)
        {
            System.Exception exception = null;
            return iea_pending_changes_v.LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_pending_changes_v LoadFromFile(string fileName)
        {
            System.IO.FileStream fileStream = null;
            System.IO.StreamReader streamReader = null;
            try
            {
                fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                streamReader = new System.IO.StreamReader(fileStream);
                string xml = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                return iea_pending_changes_v.Deserialize(xml);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Dispose();
                if (streamReader != null)
                    streamReader.Dispose();
            }
        }

        public virtual iea_pending_changes_v Clone()
        {
            return (iea_pending_changes_v)this.MemberwiseClone();
        }
    }
}
