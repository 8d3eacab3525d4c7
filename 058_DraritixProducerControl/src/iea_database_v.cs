using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;


namespace Draritix.Producer.Control
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="RepositoryDatabase", 
        Namespace="", 
        IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class iea_database_v 
        : System.ComponentModel.INotifyPropertyChanged
    {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_models_v> modelsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_parameters_v> parametersField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_blocks_v> blocksField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_hooks_v> hooksField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_pending_changes_v> pending_changesField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_fields_v> fieldsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_changed_fields_v> changed_fieldsField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        public iea_database_v()
        {
            this.changed_fieldsField = new System.Collections.Generic.List<iea_changed_fields_v>();
            this.fieldsField = new System.Collections.Generic.List<iea_fields_v>();
            this.pending_changesField = new System.Collections.Generic.List<iea_pending_changes_v>();
            this.hooksField = new System.Collections.Generic.List<iea_hooks_v>();
            this.blocksField = new System.Collections.Generic.List<iea_blocks_v>();
            this.parametersField = new System.Collections.Generic.List<iea_parameters_v>();
            this.modelsField = new System.Collections.Generic.List<iea_models_v>();
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("model", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_models_v> models
        {
            get
            {
                return this.modelsField;
            }
            set
            {
                if ((this.modelsField != null))
                {
                    if ((this.modelsField.Equals(value) != true))
                    {
                        this.modelsField = value;
                        this.OnPropertyChanged("models");
                    }
                }
                else
                {
                    this.modelsField = value;
                    this.OnPropertyChanged("models");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_parameters_v> parameters
        {
            get
            {
                return this.parametersField;
            }
            set
            {
                if ((this.parametersField != null))
                {
                    if ((this.parametersField.Equals(value) != true))
                    {
                        this.parametersField = value;
                        this.OnPropertyChanged("parameters");
                    }
                }
                else
                {
                    this.parametersField = value;
                    this.OnPropertyChanged("parameters");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("block", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_blocks_v> blocks
        {
            get
            {
                return this.blocksField;
            }
            set
            {
                if ((this.blocksField != null))
                {
                    if ((this.blocksField.Equals(value) != true))
                    {
                        this.blocksField = value;
                        this.OnPropertyChanged("blocks");
                    }
                }
                else
                {
                    this.blocksField = value;
                    this.OnPropertyChanged("blocks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("hook", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_hooks_v> hooks
        {
            get
            {
                return this.hooksField;
            }
            set
            {
                if ((this.hooksField != null))
                {
                    if ((this.hooksField.Equals(value) != true))
                    {
                        this.hooksField = value;
                        this.OnPropertyChanged("hooks");
                    }
                }
                else
                {
                    this.hooksField = value;
                    this.OnPropertyChanged("hooks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("pending_change", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_pending_changes_v> pending_changes
        {
            get
            {
                return this.pending_changesField;
            }
            set
            {
                if ((this.pending_changesField != null))
                {
                    if ((this.pending_changesField.Equals(value) != true))
                    {
                        this.pending_changesField = value;
                        this.OnPropertyChanged("pending_changes");
                    }
                }
                else
                {
                    this.pending_changesField = value;
                    this.OnPropertyChanged("pending_changes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_fields_v> fields
        {
            get
            {
                return this.fieldsField;
            }
            set
            {
                if ((this.fieldsField != null))
                {
                    if ((this.fieldsField.Equals(value) != true))
                    {
                        this.fieldsField = value;
                        this.OnPropertyChanged("fields");
                    }
                }
                else
                {
                    this.fieldsField = value;
                    this.OnPropertyChanged("fields");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("changed_fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_changed_fields_v> changed_fields
        {
            get
            {
                return this.changed_fieldsField;
            }
            set
            {
                if ((this.changed_fieldsField != null))
                {
                    if ((this.changed_fieldsField.Equals(value) != true))
                    {
                        this.changed_fieldsField = value;
                        this.OnPropertyChanged("changed_fields");
                    }
                }
                else
                {
                    this.changed_fieldsField = value;
                    this.OnPropertyChanged("changed_fields");
                }
            }
        }
        
        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_database_v));
                }
                return serializer;
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(String info)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        
        ///<summary>Serializes current model to an XML string</summary>
        ///<returns>XML string</returns>
        public virtual String Serialize()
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
        
        ///<summary>Deserializes object from an XML string</summary>
        public static bool Deserialize(String xml, out iea_database_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex1)
            {
                exception = ex1;
                return false;
            }
        }
        
        public static bool Deserialize(String xml, out iea_database_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_database_v Deserialize(String xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_database_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }
        
        ///<summary>Saves the current model to a file containing an XML value</summary>
        ///<param name="fileName">The file name. File content will be overwritten</param>
        public virtual bool SaveToFile(String fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex1)
            {
                exception = ex1;
                return false;
            }
        }
        
        public virtual void SaveToFile(String fileName)
        {
            System.IO.StreamWriter streamWriter = null;
            try
            {
                String xmlString = Serialize();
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
        
        ///<summary>Load an XML value from a file and parses it into an instance of `iea_database'</summary>
        ///<param name="fileName">File name to load from</param>
        public static bool LoadFromFile(string fileName, out iea_database_v obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex1)
            {
                exception = ex1;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out iea_database_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static iea_database_v LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try
            {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                String xmlString = sr.ReadToEnd();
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
        
        ///<summary>Creates a new object that is a copy of the current instance</summary>
        ///<returns>A new iea_database object</returns>
        public virtual iea_database_v Clone()
        {
            return ((iea_database_v)(MemberwiseClone()));
        }
    }
}
