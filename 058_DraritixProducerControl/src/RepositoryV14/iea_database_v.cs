#pragma warning disable 1591

namespace Draritix.Producer.Control.RepositoryV14
{
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("RepositoryDatabase", Namespace="", IsNullable=false)]
    public class iea_database_v : object, System.ComponentModel.INotifyPropertyChanged {
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("model", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_models_v> models {
            get {
                return this.modelsField;
            }
            set {
                if ((this.modelsField != null)) {
                    if ((this.modelsField.Equals(value) != true)) {
                        this.modelsField = value;
                        this.OnPropertyChanged("models");
                    }
                }
                else {
                    this.modelsField = value;
                    this.OnPropertyChanged("models");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_parameters_v> parameters {
            get {
                return this.parametersField;
            }
            set {
                if ((this.parametersField != null)) {
                    if ((this.parametersField.Equals(value) != true)) {
                        this.parametersField = value;
                        this.OnPropertyChanged("parameters");
                    }
                }
                else {
                    this.parametersField = value;
                    this.OnPropertyChanged("parameters");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("block", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_blocks_v> blocks {
            get {
                return this.blocksField;
            }
            set {
                if ((this.blocksField != null)) {
                    if ((this.blocksField.Equals(value) != true)) {
                        this.blocksField = value;
                        this.OnPropertyChanged("blocks");
                    }
                }
                else {
                    this.blocksField = value;
                    this.OnPropertyChanged("blocks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("hook", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_hooks_v> hooks {
            get {
                return this.hooksField;
            }
            set {
                if ((this.hooksField != null)) {
                    if ((this.hooksField.Equals(value) != true)) {
                        this.hooksField = value;
                        this.OnPropertyChanged("hooks");
                    }
                }
                else {
                    this.hooksField = value;
                    this.OnPropertyChanged("hooks");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("pending_change", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_pending_changes_v> pending_changes {
            get {
                return this.pendingChangesField;
            }
            set {
                if ((this.pendingChangesField != null)) {
                    if ((this.pendingChangesField.Equals(value) != true)) {
                        this.pendingChangesField = value;
                        this.OnPropertyChanged("pending_changes");
                    }
                }
                else {
                    this.pendingChangesField = value;
                    this.OnPropertyChanged("pending_changes");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_fields_v> fields {
            get {
                return this.fieldsField;
            }
            set {
                if ((this.fieldsField != null)) {
                    if ((this.fieldsField.Equals(value) != true)) {
                        this.fieldsField = value;
                        this.OnPropertyChanged("fields");
                    }
                }
                else {
                    this.fieldsField = value;
                    this.OnPropertyChanged("fields");
                }
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("changed_fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_changed_fields_v> changed_fields {
            get {
                return this.changedFieldsField;
            }
            set {
                if ((this.changedFieldsField != null)) {
                    if ((this.changedFieldsField.Equals(value) != true)) {
                        this.changedFieldsField = value;
                        this.OnPropertyChanged("changed_fields");
                    }
                }
                else {
                    this.changedFieldsField = value;
                    this.OnPropertyChanged("changed_fields");
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_models_v> modelsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_parameters_v> parametersField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_blocks_v> blocksField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_hooks_v> hooksField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_pending_changes_v> pendingChangesField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_fields_v> fieldsField;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_changed_fields_v> changedFieldsField;
        
        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        public iea_database_v() {
            this.changedFieldsField = new System.Collections.Generic.List<iea_changed_fields_v>();
            this.fieldsField = new System.Collections.Generic.List<iea_fields_v>();
            this.pendingChangesField = new System.Collections.Generic.List<iea_pending_changes_v>();
            this.hooksField = new System.Collections.Generic.List<iea_hooks_v>();
            this.blocksField = new System.Collections.Generic.List<iea_blocks_v>();
            this.parametersField = new System.Collections.Generic.List<iea_parameters_v>();
            this.modelsField = new System.Collections.Generic.List<iea_models_v>();
        }

        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_database_v));
                }
                return serializer;
            }
        }

        #region INotifyPropertyChanged event members
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
                }
                while ((current != previous));
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler current = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        public virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChangedHandler;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        #endregion
        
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
        
        public static bool Deserialize(string xml, out iea_database_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }
        
        public static bool Deserialize(string xml, out iea_database_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static iea_database_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_database_v) (Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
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
            }
            return false;
        }
        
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
        
        public static bool LoadFromFile(string fileName, out iea_database_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }
        
        public static bool LoadFromFile(string fileName, out iea_database_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_database_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader streamReader = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                streamReader = new System.IO.StreamReader(file);
                string xmlString = streamReader.ReadToEnd();
                streamReader.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
            }
        }
        
        public virtual iea_database_v Clone() {
            return ((iea_database_v) (this.MemberwiseClone()));
        }
    }
}

#pragma warning restore 1591
