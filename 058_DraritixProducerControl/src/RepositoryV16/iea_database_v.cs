/*
 * Holds a repository database as seven lists of records (models, parameters, blocks, hooks,
 * pending changes, fields and changed fields) and maps it to and from a root XML element named
 * RepositoryDatabase with no namespace. Each list property raises PropertyChanged when a different
 * list instance is assigned. Saving runs SaveToFile, then Serialize, then one shared XmlSerializer
 * that writes into memory; the text is read back as a string and written to disk. Loading runs the
 * other way: LoadFromFile reads the whole file into a string and Deserialize parses it. The
 * bool-returning overloads wrap the throwing ones and hand back any exception instead of letting
 * it propagate.
 */
namespace Draritix.Producer.Control.RepositoryV16 {
    using system = System;
    using IO = System.IO;
    using xs = System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Xml;
    
    /// <remarks/>
    [system::CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [system::SerializableAttribute()]
    [system::ComponentModel.DesignerCategoryAttribute("code")]
    [xs::XmlRootAttribute("RepositoryDatabase", Namespace="", IsNullable=false)]
    public class iea_database_v : system::ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Backing list for models. The constructor starts it as an empty list, so the getter
        /// returns null only after null has been assigned through the setter.
        /// </summary>
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_models_v> modelsField;
        
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_parameters_v> parametersField;
        
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_blocks_v> blocksField;
        
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_hooks_v> hooksField;
        
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_pending_changes_v> pending_changesField;
        
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_fields_v> fieldsField;
        
        [system::ComponentModel.EditorBrowsableAttribute(system::ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.Generic.List<iea_changed_fields_v> changed_fieldsField;
        
        /// <summary>
        /// The serializer builds each object through this constructor and then fills in only the
        /// elements present in the XML. A document that leaves out, say, the hooks element
        /// therefore yields an empty hooks list rather than null.
        /// </summary>
        public iea_database_v() {
            this.changed_fieldsField = new System.Collections.Generic.List<iea_changed_fields_v>();
            this.fieldsField = new System.Collections.Generic.List<iea_fields_v>();
            this.pending_changesField = new System.Collections.Generic.List<iea_pending_changes_v>();
            this.hooksField = new System.Collections.Generic.List<iea_hooks_v>();
            this.blocksField = new System.Collections.Generic.List<iea_blocks_v>();
            this.parametersField = new System.Collections.Generic.List<iea_parameters_v>();
            this.modelsField = new System.Collections.Generic.List<iea_models_v>();
        }
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("model", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_models_v> models {
            get {
                return this.modelsField;
            }
            // List does not override Equals, so this compares references. Assigning the same
            // instance does nothing. A different list with identical contents still replaces the
            // field and raises the event. Assigning null over a non-null list also replaces it and
            // notifies.
            set {
                if ((this.modelsField != null)) {
                    if ((modelsField.Equals(value) != true)) {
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
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("parameter", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_parameters_v> parameters {
            get {
                return this.parametersField;
            }
            set {
                if ((this.parametersField != null)) {
                    if ((parametersField.Equals(value) != true)) {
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
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("block", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_blocks_v> blocks {
            get {
                return this.blocksField;
            }
            set {
                if ((this.blocksField != null)) {
                    if ((blocksField.Equals(value) != true)) {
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
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("hook", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_hooks_v> hooks {
            get {
                return this.hooksField;
            }
            set {
                if ((this.hooksField != null)) {
                    if ((hooksField.Equals(value) != true)) {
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
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("pending_change", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_pending_changes_v> pending_changes {
            get {
                return this.pending_changesField;
            }
            set {
                if ((this.pending_changesField != null)) {
                    if ((pending_changesField.Equals(value) != true)) {
                        this.pending_changesField = value;
                        this.OnPropertyChanged("pending_changes");
                    }
                }
                else {
                    this.pending_changesField = value;
                    this.OnPropertyChanged("pending_changes");
                }
            }
        }
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("field", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_fields_v> fields {
            get {
                return this.fieldsField;
            }
            set {
                if ((this.fieldsField != null)) {
                    if ((fieldsField.Equals(value) != true)) {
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
        
        /// <remarks/>
        [xs::XmlArrayAttribute(Form=XmlSchemaForm.Unqualified)]
        [xs::XmlArrayItemAttribute("changed_fields", Form=XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Collections.Generic.List<iea_changed_fields_v> changed_fields {
            get {
                return this.changed_fieldsField;
            }
            set {
                if ((this.changed_fieldsField != null)) {
                    if ((changed_fieldsField.Equals(value) != true)) {
                        this.changed_fieldsField = value;
                        this.OnPropertyChanged("changed_fields");
                    }
                }
                else {
                    this.changed_fieldsField = value;
                    this.OnPropertyChanged("changed_fields");
                }
            }
        }
        
        /// <summary>
        /// Listeners learn only which list reference changed. Adding or removing items inside a
        /// list does not raise this event.
        /// </summary>
        public event system::ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual, so a subclass can intercept every notification sent by the setters above.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot leave a null delegate to invoke.
            system::ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new system::ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Produces the full XML text of this object. The shared serializer writes encoded bytes
        /// into a memory stream, and a StreamReader turns those bytes back into a string. The
        /// XmlSerializer exceptions are not caught here and reach the caller.
        /// </summary>
        public virtual string Serialize() {
            IO::StreamReader streamReader = null;
            IO::MemoryStream memoryStream = null;
            try {
                memoryStream = new IO::MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // After writing, the stream position sits at the end. Without rewinding, ReadToEnd
                // would return an empty string.
                memoryStream.Seek(0, IO::SeekOrigin.Begin);
                streamReader = new IO::StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                // Disposing the reader also closes the memory stream it wraps. The second Dispose
                // call that follows is then a harmless no-op.
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// Serializes current iea_database_v object into file
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, out system::Exception exception) {
            // Set before the attempt so the out parameter is null whenever the method returns
            // true.
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (system::Exception e) {
                exception = e;
                return false;
            }
        }
        
        /// <summary>
        /// Any existing file at fileName is overwritten. Serialization runs first, so if it throws,
        /// the file is never opened or truncated. If the directory is missing or access is denied,
        /// the exception from CreateText propagates.
        /// </summary>
        public virtual void SaveToFile(string fileName) {
            IO::StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
                IO::FileInfo xmlFile = new IO::FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                // WriteLine adds a line terminator after the XML text, so the saved file ends with
                // one extra newline compared with the output of Serialize.
                streamWriter.WriteLine(xmlString);
                // The explicit Close flushes the text to disk on the normal path. The Dispose in
                // finally covers the path where WriteLine throws, and it does nothing extra after
                // a successful Close.
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from file into an iea_database_v object
        /// </summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output iea_database_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out iea_database_v obj, out system::Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (system::Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <summary>
        /// Same as the three-argument overload, but the caller cannot see why loading failed.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_database_v obj) {
            system::Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <summary>
        /// FileMode.Open requires the file to exist; if it is missing, a FileNotFoundException
        /// reaches the caller. The file is opened with read access only.
        /// </summary>
        public static iea_database_v LoadFromFile(string fileName) {
            IO::FileStream file = null;
            IO::StreamReader sr = null;
            try {
                file = new IO::FileStream(fileName, IO::FileMode.Open, IO::FileAccess.Read);
                sr = new IO::StreamReader(file);
                // The StreamReader picks the text encoding from a byte order mark if one is
                // present and otherwise assumes UTF-8. The string is decoded before the XML parser
                // sees it, so the encoding named in the XML declaration does not steer decoding.
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                // Both objects are already closed on the success path. These calls matter when
                // reading or parsing throws partway.
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Deserializes xml markup from given serialized string into an iea_database_v object
        /// </summary>
        /// <param name="xml">string xml markup to deserialize</param>
        /// <param name="obj">Output iea_database_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out iea_database_v obj, out system::Exception exception) {
            // obj is cleared first, so a failed parse never leaves a partly built object in the
            // out parameter.
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (system::Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out iea_database_v obj) {
            system::Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        /// <summary>
        /// Parses the XML text and casts the result to this type. A null xml throws
        /// ArgumentNullException from the StringReader. A root element other than
        /// RepositoryDatabase in no namespace makes the serializer throw InvalidOperationException.
        /// </summary>
        public static iea_database_v Deserialize(string xml) {
            IO::StringReader stringReader = null;
            try {
                stringReader = new IO::StringReader(xml);
                // The XmlReader is not disposed separately. Only the StringReader beneath it is
                // released, in the finally block.
                return ((iea_database_v)(Serializer.Deserialize(system::Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Create a shallow copy of current iea_database_v object
        /// </summary>
        public virtual iea_database_v Clone() {
            // MemberwiseClone copies references only, so the clone and the original share the same
            // seven list instances, and adding an item through one shows up in the other. The
            // PropertyChanged delegate is copied too, so the clone starts with the original's
            // subscribers.
            return ((iea_database_v)(this.MemberwiseClone()));
        }
        
        #region XmlSerializer
        /// <summary>
        /// Created on first use and then reused by every instance and every call. Constructing an
        /// XmlSerializer for a type is expensive, so caching it avoids repeating that work on each
        /// save and load.
        /// </summary>
        private static xs::XmlSerializer serializer;
        private static xs::XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new xs::XmlSerializer(typeof(iea_database_v));
                }
                return serializer;
            }
        }
        #endregion
    }
}
