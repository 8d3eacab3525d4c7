namespace Draritix.Producer.Control.RepositoryV18 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("RepositoryDatabase", Namespace="", IsNullable=false)]
    public class iea_database_v : object, System.ComponentModel.INotifyPropertyChanged {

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

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_revisions_v> revisionsField;

        private static System.Xml.Serialization.XmlSerializer serializer;

        public iea_database_v() {
            this.revisionsField = new System.Collections.Generic.List<iea_revisions_v>();
            this.changed_fieldsField = new System.Collections.Generic.List<iea_changed_fields_v>();
            this.fieldsField = new System.Collections.Generic.List<iea_fields_v>();
            this.pending_changesField = new System.Collections.Generic.List<iea_pending_changes_v>();
            this.hooksField = new System.Collections.Generic.List<iea_hooks_v>();
            this.blocksField = new System.Collections.Generic.List<iea_blocks_v>();
            this.parametersField = new System.Collections.Generic.List<iea_parameters_v>();
            this.modelsField = new System.Collections.Generic.List<iea_models_v>();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("model", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_models_v> models {
            get {
                return this.modelsField;
            }
            set {
                if ((this.modelsField == null)) {
                    this.modelsField = value;
                    this.OnPropertyChanged("models");
                }
                else {
                    if ((this.modelsField.Equals(value) != true)) {
                        this.modelsField = value;
                        this.OnPropertyChanged("models");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("parameter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_parameters_v> parameters {
            get {
                return this.parametersField;
            }
            set {
                if ((this.parametersField == null)) {
                    this.parametersField = value;
                    this.OnPropertyChanged("parameters");
                }
                else {
                    if ((this.parametersField.Equals(value) != true)) {
                        this.parametersField = value;
                        this.OnPropertyChanged("parameters");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("block", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_blocks_v> blocks {
            get {
                return this.blocksField;
            }
            set {
                if ((this.blocksField == null)) {
                    this.blocksField = value;
                    this.OnPropertyChanged("blocks");
                }
                else {
                    if ((this.blocksField.Equals(value) != true)) {
                        this.blocksField = value;
                        this.OnPropertyChanged("blocks");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("hook", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_hooks_v> hooks {
            get {
                return this.hooksField;
            }
            set {
                if ((this.hooksField == null)) {
                    this.hooksField = value;
                    this.OnPropertyChanged("hooks");
                }
                else {
                    if ((this.hooksField.Equals(value) != true)) {
                        this.hooksField = value;
                        this.OnPropertyChanged("hooks");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("pending_change", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_pending_changes_v> pending_changes {
            get {
                return this.pending_changesField;
            }
            set {
                if ((this.pending_changesField == null)) {
                    this.pending_changesField = value;
                    this.OnPropertyChanged("pending_changes");
                }
                else {
                    if ((this.pending_changesField.Equals(value) != true)) {
                        this.pending_changesField = value;
                        this.OnPropertyChanged("pending_changes");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_fields_v> fields {
            get {
                return this.fieldsField;
            }
            set {
                if ((this.fieldsField == null)) {
                    this.fieldsField = value;
                    this.OnPropertyChanged("fields");
                }
                else {
                    if ((this.fieldsField.Equals(value) != true)) {
                        this.fieldsField = value;
                        this.OnPropertyChanged("fields");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("changed_fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_changed_fields_v> changed_fields {
            get {
                return this.changed_fieldsField;
            }
            set {
                if ((this.changed_fieldsField == null)) {
                    this.changed_fieldsField = value;
                    this.OnPropertyChanged("changed_fields");
                }
                else {
                    if ((this.changed_fieldsField.Equals(value) != true)) {
                        this.changed_fieldsField = value;
                        this.OnPropertyChanged("changed_fields");
                    }
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("revision", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_revisions_v> revisions {
            get {
                return this.revisionsField;
            }
            set {
                if ((this.revisionsField == null)) {
                    this.revisionsField = value;
                    this.OnPropertyChanged("revisions");
                }
                else {
                    if ((this.revisionsField.Equals(value) != true)) {
                        this.revisionsField = value;
                        this.OnPropertyChanged("revisions");
                    }
                }
            }
        }

        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_database_v));
                }
                return serializer;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null)) {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize() {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                Serializer.Serialize(memoryStream, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(memoryStream)) {
                    return streamReader.ReadToEnd();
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
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }

        public static bool Deserialize(string xml, out iea_database_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static iea_database_v Deserialize(string xml) {
            using (System.IO.StringReader stringReader = new System.IO.StringReader(xml)) {
                return ((iea_database_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
        }

        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName) {
            string xmlString = this.Serialize();
            System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
            using (System.IO.StreamWriter streamWriter = xmlFile.CreateText()) {
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
        }

        public static bool LoadFromFile(string fileName, out iea_database_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out iea_database_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static iea_database_v LoadFromFile(string fileName) {
            string xmlString;
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(file)) {
                    xmlString = sr.ReadToEnd();
                }
            }
            return Deserialize(xmlString);
        }

        public virtual iea_database_v Clone() {
            return ((iea_database_v)(this.MemberwiseClone()));
        }
    }
}
