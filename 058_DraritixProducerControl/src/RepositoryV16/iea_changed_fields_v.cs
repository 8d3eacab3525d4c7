namespace Draritix.Producer.Control.RepositoryV16
{
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;


    /// <remarks/>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_changed_fields_v : System.ComponentModel.INotifyPropertyChanged 
    {
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long cfd_idField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long fid_idField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long pce_idField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object cfd_old_valueField;

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object cfd_new_valueField;

        private static System.Xml.Serialization.XmlSerializer serializer;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long cfd_id
        {
            get
            {
                return this.cfd_idField;
            }
            set
            {
                if ((this.cfd_idField.Equals(value) != true))
                {
                    this.cfd_idField = value;
                    this.OnPropertyChanged("cfd_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long fid_id
        {
            get
            {
                return this.fid_idField;
            }
            set
            {
                if ((this.fid_idField.Equals(value) != true))
                {
                    this.fid_idField = value;
                    this.OnPropertyChanged("fid_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long pce_id
        {
            get
            {
                return this.pce_idField;
            }
            set
            {
                if ((this.pce_idField.Equals(value) != true))
                {
                    this.pce_idField = value;
                    this.OnPropertyChanged("pce_id");
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public object cfd_old_value
        {
            get
            {
                return this.cfd_old_valueField;
            }
            set
            {
                if ((this.cfd_old_valueField == null))
                {
                    this.cfd_old_valueField = value;
                    this.OnPropertyChanged("cfd_old_value");
                }
                else
                {
                    if ((this.cfd_old_valueField.Equals(value) != true))
                    {
                        this.cfd_old_valueField = value;
                        this.OnPropertyChanged("cfd_old_value");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public object cfd_new_value
        {
            get
            {
                return this.cfd_new_valueField;
            }
            set
            {
                if ((this.cfd_new_valueField == null))
                {
                    this.cfd_new_valueField = value;
                    this.OnPropertyChanged("cfd_new_value");
                }
                else
                {
                    if ((this.cfd_new_valueField.Equals(value) != true))
                    {
                        this.cfd_new_valueField = value;
                        this.OnPropertyChanged("cfd_new_value");
                    }
                }
            }
        }

        #region Serialize/Deserialize
        /// <remarks/>
        public static bool Deserialize(string xml, out iea_changed_fields_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_changed_fields_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out iea_changed_fields_v obj)
        {
            System.Exception exception = null;
            return iea_changed_fields_v.Deserialize(xml, out obj, out exception);
        }
        
        /// <remarks/>
        public static iea_changed_fields_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_changed_fields_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual string Serialize()
        {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                if ((streamReader != null))
                {
                    streamReader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName)
        {
            System.IO.StreamWriter streamWriter = null;
            try
            {
                string xmlString = this.Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if ((streamWriter != null))
                {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_changed_fields_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = iea_changed_fields_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out iea_changed_fields_v obj)
        {
            System.Exception exception = null;
            return iea_changed_fields_v.LoadFromFile(fileName, out obj, out exception);
        }

        /// <remarks/>
        public static iea_changed_fields_v LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try
            {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return iea_changed_fields_v.Deserialize(xmlString);
            }
            finally
            {
                if ((file != null))
                {
                    file.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }
        #endregion
        
        #region Clone
        /// <remarks/>
        public virtual iea_changed_fields_v Clone()
        {
            return ((iea_changed_fields_v)(this.MemberwiseClone()));
        }
        #endregion
        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_changed_fields_v));
                }
                return serializer;
            }
        }

		/// <remarks/>
		public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }



    }
}
