using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
namespace Draritix.Producer.Control.RepositoryV4
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("RepositoryDatabase", Namespace="", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class iea_database_v : INotifyPropertyChanged
    {
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_models_v> modelsField;
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_parameters_v> parametersField;
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_blocks_v> blocksField;
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_hooks_v> hooksField;
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_pending_changes_v> pending_changesField;
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_fields_v> fieldsField;
        
        [EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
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
        
        [XmlArrayItemAttribute("model", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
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
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        [XmlArrayItemAttribute("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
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
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        [XmlArrayItemAttribute("block", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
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
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        [XmlArrayItemAttribute("hook", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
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
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        [XmlArrayItemAttribute("pending_change", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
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
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        [XmlArrayItemAttribute("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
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
        
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        [XmlArrayItemAttribute("changed_fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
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
        
        
        #region INotifyPropertyChanged Members
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        #endregion
        
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        public virtual string Serialize()
        {
            System.IO.StreamReader reader = null;
            System.IO.MemoryStream memoryStream = null;
            try
            {
                memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                reader = new System.IO.StreamReader(memoryStream);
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
        
        public static bool Deserialize(string xml, out iea_database_v obj, out System.Exception exception)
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
        
        public static bool Deserialize(string xml, out iea_database_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_database_v Deserialize(string xml)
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
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }
        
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
        
        public static bool LoadFromFile(string fileName, out iea_database_v obj, out System.Exception exception)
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
        
        public virtual iea_database_v Clone()
        {
            return ((iea_database_v)(this.MemberwiseClone()));
        }
    }
}
