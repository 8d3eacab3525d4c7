namespace Draritix.Producer.Control.RepositoryV13
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("Xsd2Code", "3.4.0.32990")]
    [DesignerCategory("code")]
    [XmlRoot(Namespace = "", IsNullable = true)]
    public class iea_pending_changes_v : INotifyPropertyChanged
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long pce_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long pce_seqField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long blk_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_pk_valueField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? pce_transaction_last_updatedField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool pce_transaction_last_updatedFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_pending_changes_vPce_action pce_actionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private DateTime pce_first_date_of_changeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_first_changed_byField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_first_changed_onField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private DateTime pce_last_date_of_changeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_last_changed_byField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pce_last_changed_onField;

        private static XmlSerializer serializer;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long pce_id
        {
            get
            {
                return this.pce_idField;
            }
            set
            {
                if (!this.pce_idField.Equals(value))
                {
                    this.pce_idField = value;
                    this.OnPropertyChanged("pce_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long pce_seq
        {
            get
            {
                return this.pce_seqField;
            }
            set
            {
                if (!this.pce_seqField.Equals(value))
                {
                    this.pce_seqField = value;
                    this.OnPropertyChanged("pce_seq");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long blk_id
        {
            get
            {
                return this.blk_idField;
            }
            set
            {
                if (!this.blk_idField.Equals(value))
                {
                    this.blk_idField = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string pce_pk_value
        {
            get
            {
                return this.pce_pk_valueField;
            }
            set
            {
                if (this.pce_pk_valueField == null || !this.pce_pk_valueField.Equals(value))
                {
                    this.pce_pk_valueField = value;
                    this.OnPropertyChanged("pce_pk_value");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public long? pce_transaction_last_updated
        {
            get
            {
                return this.pce_transaction_last_updatedField;
            }
            set
            {
                if (!this.pce_transaction_last_updatedField.HasValue || !this.pce_transaction_last_updatedField.Equals(value))
                {
                    this.pce_transaction_last_updatedField = value;
                    this.OnPropertyChanged("pce_transaction_last_updated");
                }
            }
        }

        [XmlIgnore]
        public bool pce_transaction_last_updatedSpecified
        {
            get
            {
                return this.pce_transaction_last_updatedField.HasValue;
            }
            set
            {
                if (!this.pce_transaction_last_updatedFieldSpecified.Equals(value))
                {
                    this.pce_transaction_last_updatedFieldSpecified = value;
                    this.OnPropertyChanged("pce_transaction_last_updatedSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public iea_pending_changes_vPce_action pce_action
        {
            get
            {
                return this.pce_actionField;
            }
            set
            {
                if (!this.pce_actionField.Equals(value))
                {
                    this.pce_actionField = value;
                    this.OnPropertyChanged("pce_action");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DateTime pce_first_date_of_change
        {
            get
            {
                return this.pce_first_date_of_changeField;
            }
            set
            {
                if (!this.pce_first_date_of_changeField.Equals(value))
                {
                    this.pce_first_date_of_changeField = value;
                    this.OnPropertyChanged("pce_first_date_of_change");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string pce_first_changed_by
        {
            get
            {
                return this.pce_first_changed_byField;
            }
            set
            {
                if (this.pce_first_changed_byField == null || !this.pce_first_changed_byField.Equals(value))
                {
                    this.pce_first_changed_byField = value;
                    this.OnPropertyChanged("pce_first_changed_by");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string pce_first_changed_on
        {
            get
            {
                return this.pce_first_changed_onField;
            }
            set
            {
                if (this.pce_first_changed_onField == null || !this.pce_first_changed_onField.Equals(value))
                {
                    this.pce_first_changed_onField = value;
                    this.OnPropertyChanged("pce_first_changed_on");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DateTime pce_last_date_of_change
        {
            get
            {
                return this.pce_last_date_of_changeField;
            }
            set
            {
                if (!this.pce_last_date_of_changeField.Equals(value))
                {
                    this.pce_last_date_of_changeField = value;
                    this.OnPropertyChanged("pce_last_date_of_change");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string pce_last_changed_by
        {
            get
            {
                return this.pce_last_changed_byField;
            }
            set
            {
                if (this.pce_last_changed_byField == null || !this.pce_last_changed_byField.Equals(value))
                {
                    this.pce_last_changed_byField = value;
                    this.OnPropertyChanged("pce_last_changed_by");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string pce_last_changed_on
        {
            get
            {
                return this.pce_last_changed_onField;
            }
            set
            {
                if (this.pce_last_changed_onField == null || !this.pce_last_changed_onField.Equals(value))
                {
                    this.pce_last_changed_onField = value;
                    this.OnPropertyChanged("pce_last_changed_on");
                }
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(iea_pending_changes_v));
                }
                return serializer;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader streamReader = new StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        public static bool Deserialize(string xml, out iea_pending_changes_v obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out iea_pending_changes_v obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static iea_pending_changes_v Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return (iea_pending_changes_v)Serializer.Deserialize(XmlReader.Create(stringReader));
            }
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            string xmlString = this.Serialize();
            FileInfo xmlFile = new FileInfo(fileName);
            using (StreamWriter streamWriter = xmlFile.CreateText())
            {
                streamWriter.WriteLine(xmlString);
            }
        }

        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj, out Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_pending_changes_v LoadFromFile(string fileName)
        {
            string xmlString;
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(file))
            {
                xmlString = sr.ReadToEnd();
            }
            return Deserialize(xmlString);
        }

        public virtual iea_pending_changes_v Clone()
        {
            return (iea_pending_changes_v)this.MemberwiseClone();
        }
    }
}
