/*
 * Holds one change record: three long identifiers plus an untyped old value and new value. Each
 * property setter raises PropertyChanged when it receives a different value. The record turns
 * itself into XML text and back through one XmlSerializer that is shared by all instances and
 * created on first use, and it can read and write that text to files. SaveToFile builds its text
 * with Serialize, and LoadFromFile reads a file and hands the text to Deserialize(string). The
 * bool-returning overloads wrap the throwing ones, catching any exception and passing it out
 * through an out parameter.
 */
#pragma warning disable 1591

namespace Draritix.Producer.Control.RepositoryV12 {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
    [global::System.SerializableAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class iea_changed_fields_v : global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long cfd_idField;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long fid_idField;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long pce_idField;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private object cfd_old_valueField;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private object cfd_new_valueField;

        /// <summary>
        /// One cache for the whole type, filled by the Serializer property the first time it is
        /// read.
        /// </summary>
        private static global::System.Xml.Serialization.XmlSerializer serializer;

        public iea_changed_fields_v() {
        }
        
        /// <summary>
        /// The XML element is cfd_id, not the property name, so renaming the property leaves stored
        /// documents readable, but changing ElementName does not.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="cfd_id", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ChangedFieldId {
            get {
                return this.cfd_idField;
            }
            set {
				// Notification fires only when the value differs: assigning 5 when the field
				// already holds 5 raises nothing, while assigning 6 stores it and raises
				// ChangedFieldId.
				if ((!this.cfd_idField.Equals(value) == true)) {
					this.cfd_idField = value;
					this.OnPropertyChanged("ChangedFieldId");
				};
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="fid_id", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FieldId {
            get {
                return this.fid_idField;
            }
            set {
				if ((!this.fid_idField.Equals(value) == true)) {
					this.fid_idField = value;
					this.OnPropertyChanged("FieldId");
				};
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="pce_id", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long PceId {
            get {
                return this.pce_idField;
            }
            set {
				if ((!this.pce_idField.Equals(value) == true)) {
					this.pce_idField = value;
					this.OnPropertyChanged("PceId");
				};
            }
        }
        
        /// <summary>
        /// With no ElementName the element is named after the property itself, and IsNullable
        /// writes a null value as an explicit nil element instead of leaving the element out.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public object cfd_old_value {
            get {
                return this.cfd_old_valueField;
            }
            set {
				// Equals cannot be called on a null field, so from null any assignment is stored
				// and announced, including null over null.
				if (this.cfd_old_valueField != null) {
					// The comparison uses the stored object's own Equals, so a boxed int 5 against
					// a boxed long 5 counts as different and raises the event.
					if ((!this.cfd_old_valueField.Equals(value) == true)) {
						this.cfd_old_valueField = value;
						this.OnPropertyChanged("cfd_old_value");
					};
				}
				else {
					this.cfd_old_valueField = value;
					this.OnPropertyChanged("cfd_old_value");
				};
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public object cfd_new_value {
            get {
                return this.cfd_new_valueField;
            }
            set {
				// Same null-first rule as cfd_old_value: from null any assignment, including null,
				// is stored and raises cfd_new_value.
				if (this.cfd_new_valueField != null) {
					if ((!this.cfd_new_valueField.Equals(value) == true)) {
						this.cfd_new_valueField = value;
						this.OnPropertyChanged("cfd_new_value");
					};
				}
				else {
					this.cfd_new_valueField = value;
					this.OnPropertyChanged("cfd_new_value");
				};
            }
        }
		
        /// <summary>
        /// Building an XmlSerializer for the type is costly, so it is built once on first access
        /// and reused by every Serialize and Deserialize call.
        /// </summary>
        private static global::System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((serializer == null)) {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_changed_fields_v));
                }
                return serializer;
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot leave a null delegate to invoke.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
		
		/// <summary>
		/// Serializes into memory rather than building a string directly, then reads the bytes back
		/// as text.
		/// </summary>
		public virtual string Serialize() {
            System.IO.StreamReader reader = null;
            System.IO.MemoryStream memoryStream = null;
			try {
				memoryStream = new System.IO.MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // The serializer leaves the position at the end of the stream, so without
                // rewinding to 0 ReadToEnd would return an empty string.
                long seeker = memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                reader = new System.IO.StreamReader(memoryStream);
                return reader.ReadToEnd();
            }
            finally {
                if ((reader != null)) {
                    reader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
		
		/// <summary>
		/// On failure obj stays null and the method returns false, with the thrown exception in the
		/// out parameter instead of propagating.
		/// </summary>
		public static bool Deserialize(string xml, out iea_changed_fields_v obj, out System.Exception exception) {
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
        
        /// <summary>
        /// Same as the three-argument overload, but the exception is dropped, so callers only see
        /// true or false.
        /// </summary>
        public static bool Deserialize(string xml, out iea_changed_fields_v obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        /// <summary>
        /// Throws on null input, malformed XML or a root element that does not match this type; the
        /// wrapping overloads turn those throws into a false result.
        /// </summary>
        public static iea_changed_fields_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_changed_fields_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Reports failure as false plus the exception instead of throwing.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        /// <summary>
        /// Serialize runs before the file is opened, so a serialization failure leaves any existing
        /// file untouched. CreateText creates the file or truncates an existing one.
        /// </summary>
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                // WriteLine adds a line break after the XML; LoadFromFile still parses the result,
                // since trailing whitespace after the root element is allowed.
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>
        /// On failure obj stays null and the exception is returned instead of thrown.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_changed_fields_v obj, out System.Exception exception) {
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
        
        /// <summary>
        /// Drops the exception and returns only whether loading succeeded.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_changed_fields_v obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static iea_changed_fields_v LoadFromFile(string fileName) {
            System.IO.FileStream fileStream = null;
            System.IO.StreamReader streamReader = null;
            try {
                // FileMode.Open throws if the file does not exist, and the file is opened for
                // reading only.
                fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                streamReader = new System.IO.StreamReader(fileStream);
                string xmlString = streamReader.ReadToEnd();
                // Both streams are closed before parsing, so the file is released even while
                // Deserialize is still working on the text.
                streamReader.Close();
                fileStream.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((fileStream != null)) {
                    fileStream.Dispose();
                }
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
            }
        }
        
        /// <summary>
        /// MemberwiseClone makes a shallow copy: the untyped old and new values are the same object
        /// references as in the original, and the copy keeps the original's PropertyChanged
        /// subscribers.
        /// </summary>
        public virtual iea_changed_fields_v Clone() {
            return ((iea_changed_fields_v)(this.MemberwiseClone()));
        }
    }
}

#pragma warning restore 1591
