using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Draritix.Producer.Control.RepositoryV14
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_changed_fields_v : System.ComponentModel.INotifyPropertyChanged
    {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long _cfd_id;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long _fid_id;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private long _pce_id;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object _cfd_old_value;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private object _cfd_new_value;
        
        private static System.Xml.Serialization.XmlSerializer _serializer;

        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long cfd_id
        {
            get
            {
                return this._cfd_id;
            }
            set
            {
                if ((_cfd_id.Equals(value) != true))
                {
                    this._cfd_id = value;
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
                return this._fid_id;
            }
            set
            {
                if ((_fid_id.Equals(value) != true))
                {
                    this._fid_id = value;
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
                return this._pce_id;
            }
            set
            {
                if ((_pce_id.Equals(value) != true))
                {
                    this._pce_id = value;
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
                return this._cfd_old_value;
            }
            set
            {
                if ((this._cfd_old_value != null))
                {
                    if ((this._cfd_old_value.Equals(value) != true))
                    {
                        this._cfd_old_value = value;
                        this.OnPropertyChanged("cfd_old_value");
                    }
                }
                else
                {
                    this._cfd_old_value = value;
                    this.OnPropertyChanged("cfd_old_value");
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public object cfd_new_value
        {
            get
            {
                return this._cfd_new_value;
            }
            set
            {
                if ((this._cfd_new_value != null))
                {
                    if ((this._cfd_new_value.Equals(value) != true))
                    {
                        this._cfd_new_value = value;
                        this.OnPropertyChanged("cfd_new_value");
                    }
                }
                else
                {
                    this._cfd_new_value = value;
                    this.OnPropertyChanged("cfd_new_value");
                }
            }
        }

        /// <remarks/>
        private static System.Xml.Serialization.XmlSerializer serializer
        {
            get
            {
                if ((_serializer == null))
                {
                    _serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_changed_fields_v));
                }
                return _serializer;
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this._propertyChanged;
                do
                {
                    propertyChanged = propertyChanged2;
                    var propertyChanged3 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, propertyChanged3, propertyChanged);
                } while ((propertyChanged2 != propertyChanged));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2 = this._propertyChanged;
                do
                {
                    propertyChanged = propertyChanged2;
                    var propertyChanged3 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(propertyChanged, value);
                    propertyChanged2 = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, propertyChanged3, propertyChanged);
                } while ((propertyChanged2 != propertyChanged));
            }
        }

        /// <remarks/>
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._propertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <remarks/>
        public virtual string Serialize()
        {
            StreamReader reader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(memoryStream);
                return reader.ReadToEnd();
            }
            finally
            {
                if ((reader != null))
                {
                    reader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }

        /// <remarks/>
        public static bool Deserialize(string xml, out iea_changed_fields_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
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
            return Deserialize(xml, out obj, out exception);
        }

        /// <remarks/>
        public static iea_changed_fields_v Deserialize(string xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                return ((iea_changed_fields_v)(serializer.Deserialize(XmlReader.Create(stringReader))));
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
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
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
            StreamWriter streamWriter = null;
            try
            {
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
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
                obj = LoadFromFile(fileName);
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
            return LoadFromFile(fileName, out obj, out exception);
        }

        /// <remarks/>
        public static iea_changed_fields_v LoadFromFile(string fileName)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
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

        /// <remarks/>
        public virtual iea_changed_fields_v Clone()
        {
            return ((iea_changed_fields_v)(this.MemberwiseClone()));
        }
    }
}
