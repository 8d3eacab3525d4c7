// Written from its callers in 054 and 056 (the composition repository's XML held in a document), in the pattern of 055's
// generated classes (icn_hooks_v); the first commit holds no schema for it.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Xml;
namespace Draritix.Producer.Composition
{
	/// <summary>
	/// Holds one record of typed values as an XML-serializable object that also raises
	/// PropertyChanged. XmlSerializer writes only the public read/write properties below, not the
	/// private fields. Because XmlRoot gives no ElementName, the root element is named
	/// icn_parameters_v, in the empty namespace.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_parameters_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor: it creates the empty instance
		/// first and then assigns each property it reads. Until set, the ids are 0, the flags are
		/// false and the strings are null.
		/// </summary>
		public icn_parameters_v() {}
	#region Parameter  members 
		/// <summary>
		/// This is a field-like event, so its delegate is an ordinary instance field, and Clone
		/// copies the subscriber list along with the data.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Every property setter calls this after storing the new value, so handlers already see
		/// the updated value. Because it is public and virtual, callers and subclasses can also
		/// raise or intercept a notification for any name.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			// Copying the delegate to a local before the null check stops a subscriber removed on
			// another thread, between the check and the call, from turning the call into a null
			// dereference.
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#region XmlSerializer generator
		/// <summary>
		/// Serializes current Entity into an XML document
		/// </summary>
		/// <returns>string XML value</returns>

		public virtual string Serialize() {
            // Both are declared outside the try so that the finally block can dispose whichever of
            // them was created before a failure.
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try {
                memoryStream = new MemoryStream();
                // Writes the XML into the memory stream through the cached serializer from the
                // Serializer property, leaving the stream position at the end of the written
                // bytes.
                Serializer.Serialize(memoryStream, this);
                // Rewinding is required because the serializer leaves the position at the end;
                // without it, ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // StreamReader decodes as UTF-8 unless a byte order mark at the start of the
                // stream says otherwise.
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
                // Disposing the reader also disposes the memory stream it wraps, so the second
                // Dispose on the stream has no further effect.
                if (!object.ReferenceEquals(streamReader, null)) streamReader.Dispose();
                if (!object.ReferenceEquals(memoryStream, null)) memoryStream.Dispose();
            }
        }

		/// <summary>
		/// Deserializes Xml documento into Entity expressed in Top parameter 
		/// </summary>
		/// <param name="xml">string that represents Xml document to deserialize</param>
		/// <param name="obj">Out parameter to return deserialized Entity</param>
		/// <param name="exception">Out parameter to return possible exception</param>
		/// <returns>Boolean value of successed operation</returns>

		public static Boolean Deserialize(string xml, out icn_parameters_v obj, out System.Exception exception) {
			// Both out values are assigned before the try, so every path returns them defined; on
			// failure obj stays null and the caught exception is handed back with false.
			exception = null;
			obj = null;
			try {
				obj = Deserialize(xml);
				return true;
			}
			catch (Exception ex) {
				// Any exception is captured here instead of propagating: a null string, malformed
				// XML, or a root element with a different name.
				exception = ex;
				return false;
			}
		}

		/// <summary>
		/// Same as the three-argument overload, but the exception is discarded, so the caller
		/// learns only success or failure and gets obj.
		/// </summary>
		public static Boolean Deserialize(string xml, out icn_parameters_v obj) {
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		/// <summary>
		/// This throwing form sits behind both wrappers and LoadFromFile. Elements absent from the
		/// XML leave their properties at the defaults, and XmlSerializer by default skips unknown
		/// elements instead of rejecting them.
		/// </summary>
		public static icn_parameters_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                // A null xml makes the StringReader constructor throw ArgumentNullException before
                // any parsing starts.
                stringReader = new StringReader(xml);
                // The serializer is built for exactly this type, so the cast matches what it
                // returns. Property setters run while reading, but the new object has no
                // PropertyChanged subscribers yet, so no notification reaches anyone.
                return ((icn_parameters_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
            }
			finally {
                if (!object.ReferenceEquals(stringReader, null)) stringReader.Dispose();
            }
        }

		/// <summary>
		/// Serializes current Entity into file
		/// </summary>
		/// <param name="fileName">full path of outupt xml file</param>
		/// <param name="exception">output Exception value if failed</param>
		/// <returns>true if can serialize and save into file; otherwise, false</returns>

		public virtual bool SaveToFile(string fileName, out System.Exception exception) {
			// exception is cleared first, so a true result always comes with a null exception.
			exception = null;
			try {
				SaveToFile(fileName);
				return true;
			}
			catch (System.Exception e) {
				exception = e;
				return false;
			}
		}

		/// <summary>
		/// This throwing form creates fileName, or overwrites it if it exists, and writes the XML
		/// through FileInfo.CreateText, which uses UTF-8.
		/// </summary>
		public virtual void SaveToFile(string fileName) {
            StreamWriter streamWriter = null;
            try {
                // Serializing before the file is opened means a serialization failure leaves any
                // existing file untouched; only a failure after CreateText can leave it emptied.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                // CreateText truncates an existing file to zero length before anything is written.
                streamWriter = xmlFile.CreateText();
                // WriteLine appends a line break after the XML, so the file holds one more newline
                // than Serialize returned; the parser ignores it on reload.
                streamWriter.WriteLine(xmlString);
                // Close flushes and releases the file. The Dispose in finally then adds nothing,
                // and does real work only when WriteLine throws first.
                streamWriter.Close();
            }
			finally {
                if (!object.ReferenceEquals(streamWriter, null)) streamWriter.Dispose();
            }
        }

		/// <summary>
		/// Deserializes an xml file into an Entity object
		/// </summary>
		/// <param name="fileName">full path of input xml file</param>
		/// <param name="obj">Output Entity object</param>
		/// <param name="exception">output Exception value if deserialize failed</param>
		/// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>

		public static Boolean LoadFromFile(string fileName, out icn_parameters_v obj, out System.Exception exception) {
			// Mirrors the Deserialize wrapper: a missing file, denied read access or bad XML all
			// give false, obj null and the exception.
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
		/// Discards the exception, so only the bool result and obj reach the caller.
		/// </summary>
		public static Boolean LoadFromFile(string fileName, out icn_parameters_v obj) {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		/// <summary>
		/// This throwing form behind both LoadFromFile wrappers reads the whole file as text, then
		/// parses it with Deserialize(string).
		/// </summary>
		public static icn_parameters_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                // FileMode.Open requires an existing file and throws FileNotFoundException
                // otherwise; FileAccess.Read needs no write permission.
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                // The whole file is read into one string before parsing begins.
                string xmlString = sr.ReadToEnd();
                // Closing both before parsing releases the file handle early, so the file is not
                // held open during parsing or after a parse failure.
                sr.Close();
                file.Close();

                // Any exception from parsing propagates to the caller, or to the wrapper that
                // turns it into false.
                return Deserialize(xmlString);
            }
			finally
            {
                // On the normal path both are already closed. These calls matter only when opening
                // or reading throws, and Dispose on a closed stream has no further effect.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_parameters_v Clone() {
			// MemberwiseClone copies every field. The ids and flags are copied by value and the
			// strings by reference; strings are immutable, so the copy still changes
			// independently. The PropertyChanged delegate is copied too, so handlers subscribed to
			// this object also run for changes made on the copy, with the copy as sender.
			return ((icn_parameters_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_parameters_v Members
		/// <summary>
		/// The serializer is built on first use and then kept in the static _serializer for every
		/// later call in this class. The check and the assignment run without a lock, so concurrent
		/// first calls may each build one, and the last assignment is kept.
		/// </summary>
		private static XmlSerializer Serializer {
			get {
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_parameters_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public long prr_id {
			// The Order values 0 to 21 fix the sequence of elements on output. XmlSerializer
			// requires an Order on every serialized member once any member has one, so a new
			// property needs its own number.
			get {
				return this.prr_idField;
			}
			// Value-type setters compare with Equals and notify only on a real change: setting
			// prr_id from 5 to 5 does nothing, while 5 to 6 stores 6 and raises "prr_id".
			set {
				if ((this.prr_idField.Equals(value) != true)) {
					this.prr_idField = value;
					this.OnPropertyChanged("prr_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
		public string prr_code {
			// A null string is left out of the XML and reads back as null. An empty string is
			// written as an empty element and reads back as empty.
			get {
				return this.prr_codeField;
			}
			set {
				// String setters take two paths. When the stored value is non-null, string.Equals
				// compares ordinally and case-sensitively: "A" over "A" is silent, while "A" to
				// "a" or "A" to null stores and raises.
				if ((object.ReferenceEquals(this.prr_codeField, null) != true)) {
					if ((this.prr_codeField.Equals(value) != true)) {
						this.prr_codeField = value;
						this.OnPropertyChanged("prr_code");
					}
				}
				else {
					// When the stored value is null, every assignment stores and raises, so
					// setting null over null still fires "prr_code".
					this.prr_codeField = value;
					this.OnPropertyChanged("prr_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public string prr_name {
			get {
				return this.prr_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_nameField, null) != true)) {
					if ((this.prr_nameField.Equals(value) != true)) {
						this.prr_nameField = value;
						this.OnPropertyChanged("prr_name");
					}
				}
				else {
					this.prr_nameField = value;
					this.OnPropertyChanged("prr_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public string prr_description {
			get {
				return this.prr_descriptionField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_descriptionField, null) != true)) {
					if ((this.prr_descriptionField.Equals(value) != true)) {
						this.prr_descriptionField = value;
						this.OnPropertyChanged("prr_description");
					}
				}
				else {
					this.prr_descriptionField = value;
					this.OnPropertyChanged("prr_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public string prr_value {
			get {
				return this.prr_valueField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_valueField, null) != true)) {
					if ((this.prr_valueField.Equals(value) != true)) {
						this.prr_valueField = value;
						this.OnPropertyChanged("prr_value");
					}
				}
				else {
					this.prr_valueField = value;
					this.OnPropertyChanged("prr_value");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
		public bool prr_display_flag {
			// A bool element missing from the XML leaves the flag false, and the setter notifies
			// only when the flag actually flips.
			get {
				return this.prr_display_flagField;
			}
			set {
				if ((this.prr_display_flagField.Equals(value) != true)) {
					this.prr_display_flagField = value;
					this.OnPropertyChanged("prr_display_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
		public string prr_document_property_name {
			get {
				return this.prr_document_property_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_document_property_nameField, null) != true)) {
					if ((this.prr_document_property_nameField.Equals(value) != true)) {
						this.prr_document_property_nameField = value;
						this.OnPropertyChanged("prr_document_property_name");
					}
				}
				else {
					this.prr_document_property_nameField = value;
					this.OnPropertyChanged("prr_document_property_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
		public string prr_list_source {
			get {
				return this.prr_list_sourceField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_sourceField, null) != true)) {
					if ((this.prr_list_sourceField.Equals(value) != true)) {
						this.prr_list_sourceField = value;
						this.OnPropertyChanged("prr_list_source");
					}
				}
				else {
					this.prr_list_sourceField = value;
					this.OnPropertyChanged("prr_list_source");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
		public string prr_list_code_field {
			get {
				return this.prr_list_code_fieldField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_code_fieldField, null) != true)) {
					if ((this.prr_list_code_fieldField.Equals(value) != true)) {
						this.prr_list_code_fieldField = value;
						this.OnPropertyChanged("prr_list_code_field");
					}
				}
				else {
					this.prr_list_code_fieldField = value;
					this.OnPropertyChanged("prr_list_code_field");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
		public string prr_list_value_field {
			get {
				return this.prr_list_value_fieldField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_value_fieldField, null) != true)) {
					if ((this.prr_list_value_fieldField.Equals(value) != true)) {
						this.prr_list_value_fieldField = value;
						this.OnPropertyChanged("prr_list_value_field");
					}
				}
				else {
					this.prr_list_value_fieldField = value;
					this.OnPropertyChanged("prr_list_value_field");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
		public string prr_list_sort_expression {
			get {
				return this.prr_list_sort_expressionField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_sort_expressionField, null) != true)) {
					if ((this.prr_list_sort_expressionField.Equals(value) != true)) {
						this.prr_list_sort_expressionField = value;
						this.OnPropertyChanged("prr_list_sort_expression");
					}
				}
				else {
					this.prr_list_sort_expressionField = value;
					this.OnPropertyChanged("prr_list_sort_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
		public bool prr_list_display_flag {
			get {
				return this.prr_list_display_flagField;
			}
			set {
				if ((this.prr_list_display_flagField.Equals(value) != true)) {
					this.prr_list_display_flagField = value;
					this.OnPropertyChanged("prr_list_display_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
		public bool prr_lock_code {
			get {
				return this.prr_lock_codeField;
			}
			set {
				if ((this.prr_lock_codeField.Equals(value) != true)) {
					this.prr_lock_codeField = value;
					this.OnPropertyChanged("prr_lock_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
		public bool prr_lock_description {
			get {
				return this.prr_lock_descriptionField;
			}
			set {
				if ((this.prr_lock_descriptionField.Equals(value) != true)) {
					this.prr_lock_descriptionField = value;
					this.OnPropertyChanged("prr_lock_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
		public bool prr_lock_value {
			get {
				return this.prr_lock_valueField;
			}
			set {
				if ((this.prr_lock_valueField.Equals(value) != true)) {
					this.prr_lock_valueField = value;
					this.OnPropertyChanged("prr_lock_value");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
		public bool prr_lock_display_flag {
			get {
				return this.prr_lock_display_flagField;
			}
			set {
				if ((this.prr_lock_display_flagField.Equals(value) != true)) {
					this.prr_lock_display_flagField = value;
					this.OnPropertyChanged("prr_lock_display_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
		public bool prr_lock_list_source {
			get {
				return this.prr_lock_list_sourceField;
			}
			set {
				if ((this.prr_lock_list_sourceField.Equals(value) != true)) {
					this.prr_lock_list_sourceField = value;
					this.OnPropertyChanged("prr_lock_list_source");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
		public bool prr_lock_list_code_field {
			get {
				return this.prr_lock_list_code_fieldField;
			}
			set {
				if ((this.prr_lock_list_code_fieldField.Equals(value) != true)) {
					this.prr_lock_list_code_fieldField = value;
					this.OnPropertyChanged("prr_lock_list_code_field");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
		public bool prr_lock_list_value_field {
			get {
				return this.prr_lock_list_value_fieldField;
			}
			set {
				if ((this.prr_lock_list_value_fieldField.Equals(value) != true)) {
					this.prr_lock_list_value_fieldField = value;
					this.OnPropertyChanged("prr_lock_list_value_field");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
		public bool prr_lock_list_sort_expression {
			get {
				return this.prr_lock_list_sort_expressionField;
			}
			set {
				if ((this.prr_lock_list_sort_expressionField.Equals(value) != true)) {
					this.prr_lock_list_sort_expressionField = value;
					this.OnPropertyChanged("prr_lock_list_sort_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
		public bool prr_from_central_model_flag {
			get {
				return this.prr_from_central_model_flagField;
			}
			set {
				if ((this.prr_from_central_model_flagField.Equals(value) != true)) {
					this.prr_from_central_model_flagField = value;
					this.OnPropertyChanged("prr_from_central_model_flag");
				}
			}
		}
	#endregion
		/// <summary>
		/// The private backing fields hold the state. EditorBrowsableState.Never hides them from
		/// editor completion, and XmlSerializer reaches them only through the public properties.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long prr_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_valueField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_display_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_document_property_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_list_sourceField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_list_code_fieldField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_list_value_fieldField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string prr_list_sort_expressionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_list_display_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_valueField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_display_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_list_sourceField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_list_code_fieldField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_list_value_fieldField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_lock_list_sort_expressionField;
		/// <summary>
		/// This is the last backing field, matching the Order 21 property; a new property needs a
		/// field here as well as an Order value.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool prr_from_central_model_flagField;
		#region Parameters property
		/// <summary>
		/// The field is static, so one instance is shared by all objects of this class, and it is
		/// never written into the XML.
		/// </summary>
		static XmlSerializer _serializer;
	#endregion
		#region Object properties
	#endregion
	#endregion
	}
	#region PROPERTIES area
	#endregion
}
