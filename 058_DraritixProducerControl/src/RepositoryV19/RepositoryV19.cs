/*
 * Defines two XML-bound record classes, iea_pending_changes_v and iea_hooks_v, whose public
 * properties raise PropertyChanged whenever a setter stores a value that differs from the current
 * one. Each class converts itself to and from XML through one XmlSerializer per type, created on
 * first use and cached in a static field. Serialize produces the XML text, and SaveToFile writes
 * that text to disk. LoadFromFile reads a file's whole text and passes it to Deserialize, which
 * parses it back into an instance. The bool-returning overloads of Deserialize, SaveToFile and
 * LoadFromFile wrap the throwing versions, turning any exception into a false result. The two
 * classes share no state: each has its own serializer, its own event and its own copy of this
 * logic.
 */
namespace Draritix.Producer.Control.RepositoryV19
{
    /// <summary>
    /// With Namespace="" the root element is written in no namespace and is named after the class.
    /// Every public setter calls OnPropertyChanged only after it stores a changed value, which is
    /// what makes the INotifyPropertyChanged contract hold.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class iea_pending_changes_v : System.ComponentModel.INotifyPropertyChanged
    {
        
        /// <summary>
        /// EditorBrowsable(Never) hides the backing fields from IntelliSense. Writing a field
        /// directly, even from inside the class, bypasses the change check and raises no
        /// PropertyChanged.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long pce_idField;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long pce_seqField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long blk_idField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_pk_valueField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_transaction_last_updatedField;

        /// <summary>
        /// This is a plain enum rather than a nullable one, so it is always present in the XML and
        /// starts at the enum's default value until it is set.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private iea_pending_changes_vPce_action pce_actionField;

        /// <summary>
        /// DateTime is not nullable here, so an instance that never had this set serializes
        /// DateTime.MinValue instead of leaving the element out. The same applies to
        /// pce_last_date_of_changeField.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private System.DateTime pce_first_date_of_changeField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_first_changed_byField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_first_changed_onField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private System.DateTime pce_last_date_of_changeField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_last_changed_byField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string pce_last_changed_onField;

        /// <summary>
        /// For value types the setter compares with Equals. For example, if pce_id is 5, assigning
        /// 5 again is silent, while assigning 6 stores the new value and raises "pce_id". The
        /// property name passed to OnPropertyChanged is a literal, so renaming the property also
        /// means editing that string.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long pce_id {
            get {
                return this.pce_idField;
            }
            set {
                if ((this.pce_idField.Equals(value) != true)) {
                    this.pce_idField = value;
                    this.OnPropertyChanged("pce_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long pce_seq {
            get {
                return this.pce_seqField;
            }
            set {
                if ((this.pce_seqField.Equals(value) != true)) {
                    this.pce_seqField = value;
                    this.OnPropertyChanged("pce_seq");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long blk_id {
            get {
                return this.blk_idField;
            }
            set {
                if ((this.blk_idField.Equals(value) != true)) {
                    this.blk_idField = value;
                    this.OnPropertyChanged("blk_id");
                }
            }
        }
        
        /// <summary>
        /// IsNullable=true makes a null value serialize as an empty element marked xsi:nil="true",
        /// instead of being dropped from the output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_pk_value {
            get {
                return this.pce_pk_valueField;
            }
            set {
                // The null check comes first because calling Equals on a null field would throw.
                // While the field holds "A", assigning "A" is silent and assigning null or "B"
                // raises. While the field is null, every assignment raises, including assigning
                // null again.
                if ((object.ReferenceEquals(this.pce_pk_valueField, null) != true)) {
                    if ((this.pce_pk_valueField.Equals(value) != true)) {
                        this.pce_pk_valueField = value;
                        this.OnPropertyChanged("pce_pk_value");
                    }
                }
                else {
                    this.pce_pk_valueField = value;
                    this.OnPropertyChanged("pce_pk_value");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_transaction_last_updated {
            get {
                return this.pce_transaction_last_updatedField;
            }
            set {
                // Uses the same null-then-Equals rule as pce_pk_value. The comparison is ordinal
                // string equality, so "x" and "X" count as a change.
                if ((object.ReferenceEquals(this.pce_transaction_last_updatedField, null) != true)) {
                    if ((this.pce_transaction_last_updatedField.Equals(value) != true)) {
                        this.pce_transaction_last_updatedField = value;
                        this.OnPropertyChanged("pce_transaction_last_updated");
                    }
                }
                else {
                    this.pce_transaction_last_updatedField = value;
                    this.OnPropertyChanged("pce_transaction_last_updated");
                }
            }
        }
        
        /// <summary>
        /// Enum values compare by underlying value through Equals, so only an actual change of
        /// action raises "pce_action".
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public iea_pending_changes_vPce_action pce_action {
            get {
                return this.pce_actionField;
            }
            set {
                if ((this.pce_actionField.Equals(value) != true)) {
                    this.pce_actionField = value;
                    this.OnPropertyChanged("pce_action");
                }
            }
        }
        
        /// <summary>
        /// DateTime.Equals compares ticks only and ignores Kind. Assigning the same instant with a
        /// different Kind therefore raises nothing and leaves the old Kind in place.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime pce_first_date_of_change {
            get {
                return this.pce_first_date_of_changeField;
            }
            set {
                if ((this.pce_first_date_of_changeField.Equals(value) != true)) {
                    this.pce_first_date_of_changeField = value;
                    this.OnPropertyChanged("pce_first_date_of_change");
                }
            }
        }
        
        /// <summary>
        /// A nullable string element, which follows the same null-handling rule as the other string
        /// setters.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_first_changed_by {
            get {
                return this.pce_first_changed_byField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_first_changed_byField, null) != true)) {
                    if ((this.pce_first_changed_byField.Equals(value) != true)) {
                        this.pce_first_changed_byField = value;
                        this.OnPropertyChanged("pce_first_changed_by");
                    }
                }
                else {
                    this.pce_first_changed_byField = value;
                    this.OnPropertyChanged("pce_first_changed_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_first_changed_on {
            get {
                return this.pce_first_changed_onField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_first_changed_onField, null) != true)) {
                    if ((this.pce_first_changed_onField.Equals(value) != true)) {
                        this.pce_first_changed_onField = value;
                        this.OnPropertyChanged("pce_first_changed_on");
                    }
                }
                else {
                    this.pce_first_changed_onField = value;
                    this.OnPropertyChanged("pce_first_changed_on");
                }
            }
        }
        
        /// <summary>
        /// The tick-only comparison described for pce_first_date_of_change applies here too.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime pce_last_date_of_change {
            get {
                return this.pce_last_date_of_changeField;
            }
            set {
                if ((this.pce_last_date_of_changeField.Equals(value) != true)) {
                    this.pce_last_date_of_changeField = value;
                    this.OnPropertyChanged("pce_last_date_of_change");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_last_changed_by {
            get {
                return this.pce_last_changed_byField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_last_changed_byField, null) != true)) {
                    if ((this.pce_last_changed_byField.Equals(value) != true)) {
                        this.pce_last_changed_byField = value;
                        this.OnPropertyChanged("pce_last_changed_by");
                    }
                }
                else {
                    this.pce_last_changed_byField = value;
                    this.OnPropertyChanged("pce_last_changed_by");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string pce_last_changed_on {
            get {
                return this.pce_last_changed_onField;
            }
            set {
                if ((object.ReferenceEquals(this.pce_last_changed_onField, null) != true)) {
                    if ((this.pce_last_changed_onField.Equals(value) != true)) {
                        this.pce_last_changed_onField = value;
                        this.OnPropertyChanged("pce_last_changed_on");
                    }
                }
                else {
                    this.pce_last_changed_onField = value;
                    this.OnPropertyChanged("pce_last_changed_on");
                }
            }
        }
        
        /// <summary>
        /// This one instance is shared by all instances of iea_pending_changes_v. Both Serialize
        /// and Deserialize reach it only through the Serializer property.
        /// </summary>
        private static global::System.Xml.Serialization.XmlSerializer serializer;
        
        private static global::System.Xml.Serialization.XmlSerializer Serializer {
            get {
                // Built on the first request and then reused, so only the first serialize or
                // deserialize call pays the cost of constructing the serializer for this type.
                if ((global::Draritix.Producer.Control.RepositoryV19.iea_pending_changes_v.serializer == null)) {
                    global::Draritix.Producer.Control.RepositoryV19.iea_pending_changes_v.serializer = new global::System.Xml.Serialization.XmlSerializer(typeof(iea_pending_changes_v));
                }
                return global::Draritix.Producer.Control.RepositoryV19.iea_pending_changes_v.serializer;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied to a local before the null test. A handler unsubscribing between
        /// the test and the call therefore cannot leave a null to invoke. The method is public and
        /// virtual, so outside code or a subclass can raise a notification for any name, including
        /// one that matches no property.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler eventHandler = this.PropertyChanged;
            if ((eventHandler != null)) {
                eventHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// XmlSerializer writes the object into an in-memory stream. The stream is then read back
        /// as one string holding the whole XML document.
        /// </summary>
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                iea_pending_changes_v.Serializer.Serialize(memoryStream, this);
                // Rewinding is needed because the write leaves the position at the end. Without
                // it, ReadToEnd would return an empty string.
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                // Disposing the StreamReader also closes the MemoryStream beneath it. The second
                // Dispose is then a harmless repeat, and it still matters when the reader was
                // never created because Serialize threw.
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Never lets an exception escape. On failure, obj stays null, exception holds the cause
        /// and the result is false. For example, a null xml makes StringReader throw
        /// ArgumentNullException, which comes back here as false.
        /// </summary>
        public static bool Deserialize(string xml, out iea_pending_changes_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = iea_pending_changes_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// Same as the three-argument overload, but the caught exception is discarded, so the
        /// caller learns only whether parsing succeeded.
        /// </summary>
        public static bool Deserialize(string xml, out iea_pending_changes_v obj) {
            System.Exception exception = null;
            return iea_pending_changes_v.Deserialize(xml, out obj, out exception);
        }

        /// <summary>
        /// Throws on malformed XML or on a root element that is not iea_pending_changes_v;
        /// XmlSerializer reports both as an InvalidOperationException. Because the root is declared
        /// nullable, a root element marked xsi:nil yields null instead of an instance.
        /// </summary>
        public static iea_pending_changes_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                // The XmlReader is created over the StringReader so the shared serializer can read
                // the string's content as XML.
                return ((iea_pending_changes_v)(iea_pending_changes_v.Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Wraps SaveToFile(string). Any failure, such as a missing directory or denied access,
        /// becomes false, with the cause placed in exception.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// Serialization runs before the file is opened, so a serialization error throws before any
        /// file is created or truncated. FileInfo.CreateText creates the file, or overwrites an
        /// existing one, and writes UTF-8. WriteLine appends a line terminator, so the file ends
        /// one newline longer than the Serialize output.
        /// </summary>
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = this.Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                streamWriter.WriteLine(xmlString);
                // Close flushes the text to disk on the normal path. The Dispose in the finally
                // block covers the case where WriteLine throws, and is a harmless repeat after
                // Close.
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Wraps LoadFromFile(string). A missing file, unreadable text or invalid XML all produce
        /// false, with obj left null.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = iea_pending_changes_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// Same as the three-argument overload, but the exception is discarded.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_pending_changes_v obj) {
            System.Exception exception = null;
            return iea_pending_changes_v.LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// FileMode.Open requires the file to exist and throws FileNotFoundException if it does
        /// not. Both the reader and the file are closed before parsing, so the file is released
        /// even if Deserialize then throws.
        /// </summary>
        public static iea_pending_changes_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return iea_pending_changes_v.Deserialize(xmlString);
            }
            finally {
                // These repeat the earlier Close calls, which is harmless. They matter only when
                // an exception interrupted reading before those Close calls ran.
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Strings are immutable, so sharing them is
        /// harmless. The PropertyChanged delegate field is copied too, so handlers subscribed on
        /// the original are also invoked for changes made on the copy.
        /// </summary>
        public virtual iea_pending_changes_v Clone() {
            return ((iea_pending_changes_v)(this.MemberwiseClone()));
        }
    }

    /// <summary>
    /// Uses the same XML and change-notification scheme as iea_pending_changes_v, for a record that
    /// also has optional members. Its nullable long and enum fields each pair with a Specified
    /// property, and its raw bytes travel as base64 text.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class iea_hooks_v : System.ComponentModel.INotifyPropertyChanged
    {
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long hok_idField;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long mdl_idField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_codeField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long hok_load_orderField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_active_flagField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_descriptionField;

        /// <summary>
        /// Nullable, so this element can be omitted from the XML. Whether it is written depends on
        /// hok_languageSpecified.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private iea_hooks_vHok_language? hok_languageField;

        /// <summary>
        /// Only the hok_languageSpecified setter writes this flag. That property's getter ignores
        /// it and reports hok_languageField.HasValue instead.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_languageFieldSpecified;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_definitionField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_location_urlField;

        /// <summary>
        /// Holds raw content bytes. This reference is shared with any clone made by Clone.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private byte[] hok_contentField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_checksumField;

        /// <summary>
        /// The same nullable-plus-flag layout as hok_languageField, here for an optional numeric
        /// id.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long? hok_document_idField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_document_idFieldSpecified;

        /// <summary>
        /// Also an optional value; hok_file_size_bytesSpecified decides whether it reaches the XML.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private long? hok_file_size_bytesField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_file_size_bytesFieldSpecified;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private bool hok_load_always_from_remoteField;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private string hok_commentField;

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long hok_id {
            get {
                return this.hok_idField;
            }
            set {
                if ((this.hok_idField.Equals(value) != true)) {
                    this.hok_idField = value;
                    this.OnPropertyChanged("hok_id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long mdl_id {
            get {
                return this.mdl_idField;
            }
            set {
                if ((this.mdl_idField.Equals(value) != true)) {
                    this.mdl_idField = value;
                    this.OnPropertyChanged("mdl_id");
                }
            }
        }
        
        /// <summary>
        /// This element has no IsNullable, so a null hok_code is omitted from the XML entirely
        /// rather than written as nil. The same holds for hok_description and hok_comment.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_code {
            get {
                return this.hok_codeField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_codeField, null) != true)) {
                    if ((this.hok_codeField.Equals(value) != true)) {
                        this.hok_codeField = value;
                        this.OnPropertyChanged("hok_code");
                    }
                }
                else {
                    this.hok_codeField = value;
                    this.OnPropertyChanged("hok_code");
                }
            }
        }
        
        /// <summary>
        /// Stored as a plain long. The default is 0 until it is set or read from XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long hok_load_order {
            get {
                return this.hok_load_orderField;
            }
            set {
                if ((this.hok_load_orderField.Equals(value) != true)) {
                    this.hok_load_orderField = value;
                    this.OnPropertyChanged("hok_load_order");
                }
            }
        }
        
        /// <summary>
        /// Bools always serialize, as true or false. An unset flag is written as false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool hok_active_flag {
            get {
                return this.hok_active_flagField;
            }
            set {
                if ((this.hok_active_flagField.Equals(value) != true)) {
                    this.hok_active_flagField = value;
                    this.OnPropertyChanged("hok_active_flag");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_description {
            get {
                return this.hok_descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_descriptionField, null) != true)) {
                    if ((this.hok_descriptionField.Equals(value) != true)) {
                        this.hok_descriptionField = value;
                        this.OnPropertyChanged("hok_description");
                    }
                }
                else {
                    this.hok_descriptionField = value;
                    this.OnPropertyChanged("hok_description");
                }
            }
        }
        
        /// <summary>
        /// Nullable setter rule: while the field holds a value, Nullable Equals compares both value
        /// and presence. If the current value is A, assigning A is silent and assigning null
        /// raises. If the current value is null, every assignment raises, including null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public iea_hooks_vHok_language? hok_language {
            get {
                return this.hok_languageField;
            }
            set {
                if ((this.hok_languageField.HasValue == true)) {
                    if ((this.hok_languageField.Equals(value) != true)) {
                        this.hok_languageField = value;
                        this.OnPropertyChanged("hok_language");
                    }
                }
                else {
                    this.hok_languageField = value;
                    this.OnPropertyChanged("hok_language");
                }
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this flag out of the XML itself. XmlSerializer checks a member named
        /// after the property plus "Specified" to decide whether to write hok_language. Because the
        /// getter returns HasValue, the element is written only while a language is set.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_languageSpecified {
            get {
                return this.hok_languageField.HasValue;
            }
            // Assigning this property stores the flag and raises its own notification, but changes
            // neither hok_language nor the value this getter returns.
            set {
                if ((this.hok_languageFieldSpecified.Equals(value) != true)) {
                    this.hok_languageFieldSpecified = value;
                    this.OnPropertyChanged("hok_languageSpecified");
                }
            }
        }
        
        /// <summary>
        /// A nil-capable string element, following the same null-first comparison as the other
        /// string setters.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_definition {
            get {
                return this.hok_definitionField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_definitionField, null) != true)) {
                    if ((this.hok_definitionField.Equals(value) != true)) {
                        this.hok_definitionField = value;
                        this.OnPropertyChanged("hok_definition");
                    }
                }
                else {
                    this.hok_definitionField = value;
                    this.OnPropertyChanged("hok_definition");
                }
            }
        }
        
        /// <summary>
        /// Stored and compared as plain text. The setter performs no URL parsing or validation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_location_url {
            get {
                return this.hok_location_urlField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_location_urlField, null) != true)) {
                    if ((this.hok_location_urlField.Equals(value) != true)) {
                        this.hok_location_urlField = value;
                        this.OnPropertyChanged("hok_location_url");
                    }
                }
                else {
                    this.hok_location_urlField = value;
                    this.OnPropertyChanged("hok_location_url");
                }
            }
        }
        
        /// <summary>
        /// DataType base64Binary makes XmlSerializer encode the bytes as base64 text. For example,
        /// the bytes 1, 2, 3 are written as "AQID". A null array is written as an xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
        public byte[] hok_content {
            get {
                return this.hok_contentField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_contentField, null) != true)) {
                    // Arrays compare by reference. Assigning a new array with identical bytes
                    // still raises, while changing elements inside the current array raises
                    // nothing.
                    if ((this.hok_contentField.Equals(value) != true)) {
                        this.hok_contentField = value;
                        this.OnPropertyChanged("hok_content");
                    }
                }
                else {
                    this.hok_contentField = value;
                    this.OnPropertyChanged("hok_content");
                }
            }
        }
        
        /// <summary>
        /// A nullable string element. Its value is only stored here; the setter does not compare it
        /// against hok_content.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public string hok_checksum {
            get {
                return this.hok_checksumField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_checksumField, null) != true)) {
                    if ((this.hok_checksumField.Equals(value) != true)) {
                        this.hok_checksumField = value;
                        this.OnPropertyChanged("hok_checksum");
                    }
                }
                else {
                    this.hok_checksumField = value;
                    this.OnPropertyChanged("hok_checksum");
                }
            }
        }
        
        /// <summary>
        /// While the current value is set, a change, including a change to null, raises. While it
        /// is null, any assignment raises.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? hok_document_id {
            get {
                return this.hok_document_idField;
            }
            set {
                if ((this.hok_document_idField.HasValue == true)) {
                    if ((this.hok_document_idField.Equals(value) != true)) {
                        this.hok_document_idField = value;
                        this.OnPropertyChanged("hok_document_id");
                    }
                }
                else {
                    this.hok_document_idField = value;
                    this.OnPropertyChanged("hok_document_id");
                }
            }
        }
        
        /// <summary>
        /// Follows the same Specified pattern as hok_languageSpecified. The getter reflects
        /// HasValue, so a null id is left out of the XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_document_idSpecified {
            get {
                return this.hok_document_idField.HasValue;
            }
            set {
                if ((this.hok_document_idFieldSpecified.Equals(value) != true)) {
                    this.hok_document_idFieldSpecified = value;
                    this.OnPropertyChanged("hok_document_idSpecified");
                }
            }
        }
        
        /// <summary>
        /// Uses the nullable comparison rule described for hok_document_id.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public long? hok_file_size_bytes {
            get {
                return this.hok_file_size_bytesField;
            }
            set {
                if ((this.hok_file_size_bytesField.HasValue == true)) {
                    if ((this.hok_file_size_bytesField.Equals(value) != true)) {
                        this.hok_file_size_bytesField = value;
                        this.OnPropertyChanged("hok_file_size_bytes");
                    }
                }
                else {
                    this.hok_file_size_bytesField = value;
                    this.OnPropertyChanged("hok_file_size_bytes");
                }
            }
        }
        
        /// <summary>
        /// hok_file_size_bytes is written only while it has a value. The setter only records
        /// hok_file_size_bytesFieldSpecified.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hok_file_size_bytesSpecified {
            get {
                return this.hok_file_size_bytesField.HasValue;
            }
            set {
                if ((this.hok_file_size_bytesFieldSpecified.Equals(value) != true)) {
                    this.hok_file_size_bytesFieldSpecified = value;
                    this.OnPropertyChanged("hok_file_size_bytesSpecified");
                }
            }
        }
        
        /// <summary>
        /// A required bool element that always appears in the XML. It is false unless set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool hok_load_always_from_remote {
            get {
                return this.hok_load_always_from_remoteField;
            }
            set {
                if ((this.hok_load_always_from_remoteField.Equals(value) != true)) {
                    this.hok_load_always_from_remoteField = value;
                    this.OnPropertyChanged("hok_load_always_from_remote");
                }
            }
        }
        
        /// <summary>
        /// Like hok_code, this element is not nillable, so a null comment leaves no element in the
        /// output.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string hok_comment {
            get {
                return this.hok_commentField;
            }
            set {
                if ((object.ReferenceEquals(this.hok_commentField, null) != true)) {
                    if ((this.hok_commentField.Equals(value) != true)) {
                        this.hok_commentField = value;
                        this.OnPropertyChanged("hok_comment");
                    }
                }
                else {
                    this.hok_commentField = value;
                    this.OnPropertyChanged("hok_comment");
                }
            }
        }
        
        /// <summary>
        /// This serializer is separate from the one in iea_pending_changes_v and is bound only to
        /// iea_hooks_v.
        /// </summary>
        private static global::System.Xml.Serialization.XmlSerializer serializer;
        
        private static global::System.Xml.Serialization.XmlSerializer Serializer {
            get {
                // Created once, on the first Serialize or Deserialize call for this type, and
                // reused afterwards.
                if ((global::Draritix.Producer.Control.RepositoryV19.iea_hooks_v.serializer == null)) {
                    global::Draritix.Producer.Control.RepositoryV19.iea_hooks_v.serializer = new global::System.Xml.Serialization.XmlSerializer(typeof(iea_hooks_v));
                }
                return global::Draritix.Producer.Control.RepositoryV19.iea_hooks_v.serializer;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises for this instance only. Handlers attached to a clone's copied delegate are
        /// invoked too, as described in Clone.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler eventHandler = this.PropertyChanged;
            if ((eventHandler != null)) {
                eventHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Converts this instance to XML in the same way as iea_pending_changes_v.Serialize.
        /// hok_content appears as base64 text, and unset optional values are left out.
        /// </summary>
        public virtual string Serialize() {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                iea_hooks_v.Serializer.Serialize(memoryStream, this);
                // The stream must be rewound here, otherwise ReadToEnd would return an empty
                // string.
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

        /// <summary>
        /// Returns false and sets obj to null on any failure, such as XML whose root is not
        /// iea_hooks_v, and hands back the caught exception.
        /// </summary>
        public static bool Deserialize(string xml, out iea_hooks_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = iea_hooks_v.Deserialize(xml);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// Keeps only the success flag and discards the exception.
        /// </summary>
        public static bool Deserialize(string xml, out iea_hooks_v obj) {
            System.Exception exception = null;
            return iea_hooks_v.Deserialize(xml, out obj, out exception);
        }

        /// <summary>
        /// While parsing, XmlSerializer sets each Specified property to true for optional elements
        /// that are present. It also decodes base64 text back into hok_content.
        /// </summary>
        public static iea_hooks_v Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((iea_hooks_v)(iea_hooks_v.Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Never throws; an I/O or serialization failure shows up as false plus the exception.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// Builds the XML before opening the file, so a failed serialization leaves any existing
        /// file untouched. An existing file is otherwise overwritten.
        /// </summary>
        public virtual void SaveToFile(string fileName) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = this.Serialize();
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
        
        /// <summary>
        /// Wraps the throwing LoadFromFile and reports success or failure as a bool.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_hooks_v obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = iea_hooks_v.LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception e) {
                exception = e;
            }
            return false;
        }

        /// <summary>
        /// Same as the three-argument overload, without the exception detail.
        /// </summary>
        public static bool LoadFromFile(string fileName, out iea_hooks_v obj) {
            System.Exception exception = null;
            return iea_hooks_v.LoadFromFile(fileName, out obj, out exception);
        }

        /// <summary>
        /// Reads the whole file into memory and closes it before parsing, so the file is not held
        /// open while deserialization runs.
        /// </summary>
        public static iea_hooks_v LoadFromFile(string fileName) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return iea_hooks_v.Deserialize(xmlString);
            }
            finally {
                // Covers early failures, for example StreamReader throwing after the FileStream
                // was opened. On the normal path it repeats the earlier Close.
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// A shallow copy: the clone and the original share the same hok_content array, so editing
        /// that array's bytes through one is visible through the other. Nullable and value fields
        /// are copied by value, and the PropertyChanged subscribers are copied as well.
        /// </summary>
        public virtual iea_hooks_v Clone() {
            return ((iea_hooks_v)(this.MemberwiseClone()));
        }
    }
}
