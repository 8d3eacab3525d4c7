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
    public class iea_hooks_v : INotifyPropertyChanged
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long hok_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long mdl_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string hok_codeField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long hok_load_orderField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool hok_active_flagField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string hok_descriptionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private iea_hooks_vHok_language? hok_languageField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool hok_languageFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string hok_definitionField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string hok_location_urlField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private byte[] hok_contentField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string hok_checksumField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? hok_document_idField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool hok_document_idFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long? hok_file_size_bytesField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool hok_file_size_bytesFieldSpecified;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool hok_load_always_from_remoteField;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string hok_commentField;

        private static XmlSerializer serializer;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long hok_id
        {
            get
            {
                return this.hok_idField;
            }
            set
            {
                if (!this.hok_idField.Equals(value))
                {
                    this.hok_idField = value;
                    this.OnPropertyChanged("hok_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long mdl_id
        {
            get
            {
                return this.mdl_idField;
            }
            set
            {
                if (!this.mdl_idField.Equals(value))
                {
                    this.mdl_idField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string hok_code
        {
            get
            {
                return this.hok_codeField;
            }
            set
            {
                if (this.hok_codeField == null || !this.hok_codeField.Equals(value))
                {
                    this.hok_codeField = value;
                    this.OnPropertyChanged("hok_code");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public long hok_load_order
        {
            get
            {
                return this.hok_load_orderField;
            }
            set
            {
                if (!this.hok_load_orderField.Equals(value))
                {
                    this.hok_load_orderField = value;
                    this.OnPropertyChanged("hok_load_order");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool hok_active_flag
        {
            get
            {
                return this.hok_active_flagField;
            }
            set
            {
                if (!this.hok_active_flagField.Equals(value))
                {
                    this.hok_active_flagField = value;
                    this.OnPropertyChanged("hok_active_flag");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string hok_description
        {
            get
            {
                return this.hok_descriptionField;
            }
            set
            {
                if (this.hok_descriptionField == null || !this.hok_descriptionField.Equals(value))
                {
                    this.hok_descriptionField = value;
                    this.OnPropertyChanged("hok_description");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public iea_hooks_vHok_language? hok_language
        {
            get
            {
                return this.hok_languageField;
            }
            set
            {
                if (!this.hok_languageField.HasValue || !this.hok_languageField.Equals(value))
                {
                    this.hok_languageField = value;
                    this.OnPropertyChanged("hok_language");
                }
            }
        }

        [XmlIgnore]
        public bool hok_languageSpecified
        {
            get
            {
                return this.hok_languageField.HasValue;
            }
            set
            {
                if (!this.hok_languageFieldSpecified.Equals(value))
                {
                    this.hok_languageFieldSpecified = value;
                    this.OnPropertyChanged("hok_languageSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string hok_definition
        {
            get
            {
                return this.hok_definitionField;
            }
            set
            {
                if (this.hok_definitionField == null || !this.hok_definitionField.Equals(value))
                {
                    this.hok_definitionField = value;
                    this.OnPropertyChanged("hok_definition");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string hok_location_url
        {
            get
            {
                return this.hok_location_urlField;
            }
            set
            {
                if (this.hok_location_urlField == null || !this.hok_location_urlField.Equals(value))
                {
                    this.hok_location_urlField = value;
                    this.OnPropertyChanged("hok_location_url");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, DataType = "base64Binary", IsNullable = true)]
        public byte[] hok_content
        {
            get
            {
                return this.hok_contentField;
            }
            set
            {
                if (this.hok_contentField == null || !this.hok_contentField.Equals(value))
                {
                    this.hok_contentField = value;
                    this.OnPropertyChanged("hok_content");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public string hok_checksum
        {
            get
            {
                return this.hok_checksumField;
            }
            set
            {
                if (this.hok_checksumField == null || !this.hok_checksumField.Equals(value))
                {
                    this.hok_checksumField = value;
                    this.OnPropertyChanged("hok_checksum");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public long? hok_document_id
        {
            get
            {
                return this.hok_document_idField;
            }
            set
            {
                if (!this.hok_document_idField.HasValue || !this.hok_document_idField.Equals(value))
                {
                    this.hok_document_idField = value;
                    this.OnPropertyChanged("hok_document_id");
                }
            }
        }

        [XmlIgnore]
        public bool hok_document_idSpecified
        {
            get
            {
                return this.hok_document_idField.HasValue;
            }
            set
            {
                if (!this.hok_document_idFieldSpecified.Equals(value))
                {
                    this.hok_document_idFieldSpecified = value;
                    this.OnPropertyChanged("hok_document_idSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true)]
        public long? hok_file_size_bytes
        {
            get
            {
                return this.hok_file_size_bytesField;
            }
            set
            {
                if (!this.hok_file_size_bytesField.HasValue || !this.hok_file_size_bytesField.Equals(value))
                {
                    this.hok_file_size_bytesField = value;
                    this.OnPropertyChanged("hok_file_size_bytes");
                }
            }
        }

        [XmlIgnore]
        public bool hok_file_size_bytesSpecified
        {
            get
            {
                return this.hok_file_size_bytesField.HasValue;
            }
            set
            {
                if (!this.hok_file_size_bytesFieldSpecified.Equals(value))
                {
                    this.hok_file_size_bytesFieldSpecified = value;
                    this.OnPropertyChanged("hok_file_size_bytesSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool hok_load_always_from_remote
        {
            get
            {
                return this.hok_load_always_from_remoteField;
            }
            set
            {
                if (!this.hok_load_always_from_remoteField.Equals(value))
                {
                    this.hok_load_always_from_remoteField = value;
                    this.OnPropertyChanged("hok_load_always_from_remote");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string hok_comment
        {
            get
            {
                return this.hok_commentField;
            }
            set
            {
                if (this.hok_commentField == null || !this.hok_commentField.Equals(value))
                {
                    this.hok_commentField = value;
                    this.OnPropertyChanged("hok_comment");
                }
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    serializer = new XmlSerializer(typeof(iea_hooks_v));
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

        public static bool Deserialize(string xml, out iea_hooks_v obj, out Exception exception)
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

        public static bool Deserialize(string xml, out iea_hooks_v obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static iea_hooks_v Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return (iea_hooks_v)Serializer.Deserialize(XmlReader.Create(stringReader));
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

        public static bool LoadFromFile(string fileName, out iea_hooks_v obj, out Exception exception)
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

        public static bool LoadFromFile(string fileName, out iea_hooks_v obj)
        {
            Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_hooks_v LoadFromFile(string fileName)
        {
            string xmlString;
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (StreamReader sr = new StreamReader(file))
            {
                xmlString = sr.ReadToEnd();
            }
            return Deserialize(xmlString);
        }

        public virtual iea_hooks_v Clone()
        {
            return (iea_hooks_v)this.MemberwiseClone();
        }
    }
}
