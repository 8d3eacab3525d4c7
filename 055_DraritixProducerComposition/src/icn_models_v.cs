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
	/// Holds one record in a class that XmlSerializer maps to and from XML, and raises
	/// PropertyChanged whenever a setter actually changes a stored value. Text moves through one
	/// cached serializer. Serialize writes the object to a memory stream and reads it back as a
	/// string, SaveToFile writes that string to a file, and LoadFromFile reads a file into a string
	/// and passes it to Deserialize. Each throwing operation has Boolean wrappers that catch any
	/// exception and return it through out parameters instead. The Order values on the properties,
	/// which run from 0 to 33 without gaps, fix the order of elements in the XML.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_models_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to build instances while reading.
		/// A new object holds 0, false or null in every field, and no PropertyChanged is raised
		/// until a setter runs.
		/// </summary>
		public icn_models_v() {}
	#region Parameter  members 
		/// <summary>
		/// Every property setter raises this after it stores a changed value, passing its own
		/// property name. Subscribers are carried over to the result of Clone, because
		/// MemberwiseClone also copies the event's delegate field.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Virtual, so a subclass can add to or suppress notifications. The name is passed on
		/// unchecked, so a caller outside the setters can announce any name.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			// The delegate is read once into a local. The null test and the invocation then use
			// the same delegate even if a handler is removed between them. With no subscribers
			// nothing is raised.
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
            // Both streams are declared outside the try so the finally block can dispose whatever
            // was created before a failure. If the MemoryStream constructor throws, both are still
            // null and nothing is disposed.
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try {
                memoryStream = new MemoryStream();
                // The XML for every mapped property goes into the stream, leaving the stream's
                // position at the end of what was written.
                Serializer.Serialize(memoryStream, this);
                // This rewind is required. Without it the reader would start after the last
                // written byte, and ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // The StreamReader decodes the written bytes back into text, and uses a byte order
                // mark to choose the encoding if one is present.
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
                // Disposing the reader also disposes the MemoryStream beneath it. Disposing the
                // stream a second time on the next line has no further effect.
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

		public static Boolean Deserialize(string xml, out icn_models_v obj, out System.Exception exception) {
			// Both out values are cleared before the attempt. On failure the caller gets obj as
			// null, and on success exception is null.
			exception = null;
			obj = null;
			try {
				// Every failure lands in the catch below. A null string makes StringReader throw
				// ArgumentNullException. Malformed XML, or a root element the serializer does not
				// expect, comes out of XmlSerializer as InvalidOperationException.
				obj = Deserialize(xml);
				return true;
			}
			catch (Exception ex) {
				// The exception is handed back rather than rethrown, so the caller must check the
				// Boolean result. obj stays null in this branch.
				exception = ex;
				return false;
			}
		}

		/// <summary>
		/// Works like the three-argument form but throws away the exception, so the caller learns
		/// only true or false.
		/// </summary>
		public static Boolean Deserialize(string xml, out icn_models_v obj) {
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		/// <summary>
		/// This is the throwing form that both Boolean overloads and LoadFromFile end in. It parses
		/// the whole string in one pass through the shared serializer and casts the result to this
		/// type.
		/// </summary>
		public static icn_models_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                // A null xml throws here before stringReader is assigned, so the finally block
                // finds it null and skips disposal.
                stringReader = new StringReader(xml);
                // The root must be an element named icn_models_v with no namespace, since XmlRoot
                // gives no element name and the class name is used. Child elements the class does
                // not map are skipped. A mapped element that is missing leaves its field at 0,
                // false or null.
                return ((icn_models_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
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
			// exception starts as null so that a successful save reports none.
			exception = null;
			try {
				// Failures from serialization and from the file system, such as a bad path, a
				// missing directory or denied access, are caught below and returned through
				// exception.
				SaveToFile(fileName);
				return true;
			}
			catch (System.Exception e) {
				exception = e;
				return false;
			}
		}

		public virtual void SaveToFile(string fileName) {
            StreamWriter streamWriter = null;
            try {
                // Serialization runs before the file is opened. If it throws, an existing file at
                // fileName keeps its old contents instead of being emptied.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                // CreateText creates the file, or truncates an existing one and overwrites it, and
                // writes UTF-8 text.
                streamWriter = xmlFile.CreateText();
                // WriteLine adds a line terminator after the XML, so the file ends in one more
                // newline than the string from Serialize. It still parses on load, because
                // whitespace after the root element is allowed.
                streamWriter.WriteLine(xmlString);
                // Close flushes the text to the file. The Dispose in the finally block repeats it
                // without effect on success.
                streamWriter.Close();
            }
			finally {
                // This also runs when WriteLine throws, releasing the file handle. In that case a
                // truncated or partly written file stays on disk.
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

		public static Boolean LoadFromFile(string fileName, out icn_models_v obj, out System.Exception exception) {
			// Follows the same pattern as the Boolean Deserialize. A missing file
			// (FileNotFoundException from FileMode.Open), a denied read or bad XML all end in the
			// catch with obj set to null.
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
		/// Drops the exception from the three-argument form and returns only whether loading
		/// worked.
		/// </summary>
		public static Boolean LoadFromFile(string fileName, out icn_models_v obj) {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		/// <summary>
		/// Reads the whole file into memory, closes it, and only then parses the text, so the file
		/// is not held open during parsing.
		/// </summary>
		public static icn_models_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                // FileMode.Open requires the file to already exist. FileAccess.Read opens it
                // without write access.
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                // The entire file becomes one string, so memory bounds the size that can be
                // loaded.
                string xmlString = sr.ReadToEnd();
                sr.Close();
                // Both are closed before parsing so the file is released first. The Dispose calls
                // in the finally block then have no further effect.
                file.Close();

                // Parse errors surface from here as the exceptions thrown by Deserialize(string).
                return Deserialize(xmlString);
            }
			finally
            {
                // The finally block runs on every path, including when ReadToEnd throws before the
                // explicit Close calls are reached.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_models_v Clone() {
			// MemberwiseClone copies every instance field. These are strings, longs, bools and
			// nullable values, and strings cannot be changed in place, so a later setter call on
			// either object does not alter the other. The PropertyChanged subscribers are shared,
			// though, so the copy's setters notify the same handlers.
			return ((icn_models_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_models_v Members
		/// <summary>
		/// A private lazy accessor for the single XmlSerializer used by all instances. Serialize
		/// and Deserialize, and through them the file methods, all go through it.
		/// </summary>
		private static XmlSerializer Serializer {
			get {
				// After the first call the cached instance is reused. Building an XmlSerializer
				// reflects over the type and prepares its reading and writing code, and that work
				// would otherwise repeat on every call.
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				// The serializer is built for this type with no overrides, so the attributes on
				// the class and its properties alone decide the shape of the XML.
				_serializer = new XmlSerializer(typeof(icn_models_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public long mdl_id {
			// Order 0 makes this the first child element. XmlSerializer refuses a type in which
			// some mapped members have Order and others lack it, so any property added later needs
			// its own Order value too.
			get {
				return this.mdl_idField;
			}
			set {
				// long.Equals compares values, so assigning the current value raises no event. The
				// element is written even when it is 0, since no Specified member or default value
				// is declared to let it be left out.
				if ((this.mdl_idField.Equals(value) != true)) {
					this.mdl_idField = value;
					this.OnPropertyChanged("mdl_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
		public string mdl_code {
			get {
				return this.mdl_codeField;
			}
			set {
				// The string setters branch on whether the stored value is null. If it is null,
				// any assignment, even null, is stored and raises the event. Otherwise Equals
				// compares ordinally and case-sensitively: changing "A" to "a" notifies, and
				// assigning null replaces the value and notifies.
				if ((object.ReferenceEquals(this.mdl_codeField, null) != true)) {
					if ((this.mdl_codeField.Equals(value) != true)) {
						this.mdl_codeField = value;
						this.OnPropertyChanged("mdl_code");
					}
				}
				else {
					this.mdl_codeField = value;
					this.OnPropertyChanged("mdl_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
		public string mdl_name {
			// A null string is left out of the XML, because this element does not set IsNullable,
			// and reading it back gives null again. An empty string is written as an empty element
			// and reads back as an empty string.
			get {
				return this.mdl_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_nameField, null) != true)) {
					if ((this.mdl_nameField.Equals(value) != true)) {
						this.mdl_nameField = value;
						this.OnPropertyChanged("mdl_name");
					}
				}
				else {
					this.mdl_nameField = value;
					this.OnPropertyChanged("mdl_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public string mdl_version {
			// The value is text, not a number, so "1.0" and "1.00" count as different and the
			// change raises an event.
			get {
				return this.mdl_versionField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_versionField, null) != true)) {
					if ((this.mdl_versionField.Equals(value) != true)) {
						this.mdl_versionField = value;
						this.OnPropertyChanged("mdl_version");
					}
				}
				else {
					this.mdl_versionField = value;
					this.OnPropertyChanged("mdl_version");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public string mdl_description {
			// Characters such as < or & are escaped when written and restored when read, so the
			// text comes back as it was set.
			get {
				return this.mdl_descriptionField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_descriptionField, null) != true)) {
					if ((this.mdl_descriptionField.Equals(value) != true)) {
						this.mdl_descriptionField = value;
						this.OnPropertyChanged("mdl_description");
					}
				}
				else {
					this.mdl_descriptionField = value;
					this.OnPropertyChanged("mdl_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public string mdl_copyright {
			get {
				return this.mdl_copyrightField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_copyrightField, null) != true)) {
					if ((this.mdl_copyrightField.Equals(value) != true)) {
						this.mdl_copyrightField = value;
						this.OnPropertyChanged("mdl_copyright");
					}
				}
				else {
					this.mdl_copyrightField = value;
					this.OnPropertyChanged("mdl_copyright");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
		public string mdl_comment {
			get {
				return this.mdl_commentField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_commentField, null) != true)) {
					if ((this.mdl_commentField.Equals(value) != true)) {
						this.mdl_commentField = value;
						this.OnPropertyChanged("mdl_comment");
					}
				}
				else {
					this.mdl_commentField = value;
					this.OnPropertyChanged("mdl_comment");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
		public string mdl_company {
			get {
				return this.mdl_companyField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_companyField, null) != true)) {
					if ((this.mdl_companyField.Equals(value) != true)) {
						this.mdl_companyField = value;
						this.OnPropertyChanged("mdl_company");
					}
				}
				else {
					this.mdl_companyField = value;
					this.OnPropertyChanged("mdl_company");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
		public string mdl_author {
			get {
				return this.mdl_authorField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_authorField, null) != true)) {
					if ((this.mdl_authorField.Equals(value) != true)) {
						this.mdl_authorField = value;
						this.OnPropertyChanged("mdl_author");
					}
				}
				else {
					this.mdl_authorField = value;
					this.OnPropertyChanged("mdl_author");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
		public string mdl_instructions {
			get {
				return this.mdl_instructionsField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_instructionsField, null) != true)) {
					if ((this.mdl_instructionsField.Equals(value) != true)) {
						this.mdl_instructionsField = value;
						this.OnPropertyChanged("mdl_instructions");
					}
				}
				else {
					this.mdl_instructionsField = value;
					this.OnPropertyChanged("mdl_instructions");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
		public string mdl_password_access {
			// The setter handles this exactly like the other strings. Whatever text is assigned is
			// what Serialize writes.
			get {
				return this.mdl_password_accessField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_password_accessField, null) != true)) {
					if ((this.mdl_password_accessField.Equals(value) != true)) {
						this.mdl_password_accessField = value;
						this.OnPropertyChanged("mdl_password_access");
					}
				}
				else {
					this.mdl_password_accessField = value;
					this.OnPropertyChanged("mdl_password_access");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
		public string mdl_password_edit_model {
			get {
				return this.mdl_password_edit_modelField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_password_edit_modelField, null) != true)) {
					if ((this.mdl_password_edit_modelField.Equals(value) != true)) {
						this.mdl_password_edit_modelField = value;
						this.OnPropertyChanged("mdl_password_edit_model");
					}
				}
				else {
					this.mdl_password_edit_modelField = value;
					this.OnPropertyChanged("mdl_password_edit_model");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
		public string mdl_password_unlock_central_model {
			get {
				return this.mdl_password_unlock_central_modelField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_password_unlock_central_modelField, null) != true)) {
					if ((this.mdl_password_unlock_central_modelField.Equals(value) != true)) {
						this.mdl_password_unlock_central_modelField = value;
						this.OnPropertyChanged("mdl_password_unlock_central_model");
					}
				}
				else {
					this.mdl_password_unlock_central_modelField = value;
					this.OnPropertyChanged("mdl_password_unlock_central_model");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
		public string mdl_last_opened_by {
			get {
				return this.mdl_last_opened_byField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_opened_byField, null) != true)) {
					if ((this.mdl_last_opened_byField.Equals(value) != true)) {
						this.mdl_last_opened_byField = value;
						this.OnPropertyChanged("mdl_last_opened_by");
					}
				}
				else {
					this.mdl_last_opened_byField = value;
					this.OnPropertyChanged("mdl_last_opened_by");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
		public string mdl_last_opened_on {
			// This string is independent of mdl_date_last_opened. Nothing here keeps the two in
			// step, and each changes only through its own setter.
			get {
				return this.mdl_last_opened_onField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_opened_onField, null) != true)) {
					if ((this.mdl_last_opened_onField.Equals(value) != true)) {
						this.mdl_last_opened_onField = value;
						this.OnPropertyChanged("mdl_last_opened_on");
					}
				}
				else {
					this.mdl_last_opened_onField = value;
					this.OnPropertyChanged("mdl_last_opened_on");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=15)]
		public System.Nullable<System.DateTime> mdl_date_last_opened {
			get {
				return this.mdl_date_last_openedField;
			}
			// Nullable Equals is true when both sides are null, or both hold DateTimes with equal
			// ticks. DateTime equality ignores Kind, so a new value that differs only in Kind is
			// not stored and raises no event. Because of IsNullable, a null is written as an
			// element marked xsi:nil="true" instead of being left out, and it reads back as null.
			set {
				if ((this.mdl_date_last_openedField.Equals(value) != true)) {
					this.mdl_date_last_openedField = value;
					this.OnPropertyChanged("mdl_date_last_opened");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
		public string mdl_last_updated_by {
			get {
				return this.mdl_last_updated_byField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_updated_byField, null) != true)) {
					if ((this.mdl_last_updated_byField.Equals(value) != true)) {
						this.mdl_last_updated_byField = value;
						this.OnPropertyChanged("mdl_last_updated_by");
					}
				}
				else {
					this.mdl_last_updated_byField = value;
					this.OnPropertyChanged("mdl_last_updated_by");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
		public string mdl_last_updated_on {
			get {
				return this.mdl_last_updated_onField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_updated_onField, null) != true)) {
					if ((this.mdl_last_updated_onField.Equals(value) != true)) {
						this.mdl_last_updated_onField = value;
						this.OnPropertyChanged("mdl_last_updated_on");
					}
				}
				else {
					this.mdl_last_updated_onField = value;
					this.OnPropertyChanged("mdl_last_updated_on");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=18)]
		public System.Nullable<System.DateTime> mdl_date_last_updated {
			get {
				return this.mdl_date_last_updatedField;
			}
			set {
				if ((this.mdl_date_last_updatedField.Equals(value) != true)) {
					this.mdl_date_last_updatedField = value;
					this.OnPropertyChanged("mdl_date_last_updated");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=19)]
		public System.Nullable<long> mdl_document_id {
			get {
				return this.mdl_document_idField;
			}
			// null and 0 are different here. Going from null to 0 makes Equals false and raises
			// the event. A null writes a nil element, and 0 writes the number.
			set {
				if ((this.mdl_document_idField.Equals(value) != true)) {
					this.mdl_document_idField = value;
					this.OnPropertyChanged("mdl_document_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
		public string mdl_document_name {
			get {
				return this.mdl_document_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_document_nameField, null) != true)) {
					if ((this.mdl_document_nameField.Equals(value) != true)) {
						this.mdl_document_nameField = value;
						this.OnPropertyChanged("mdl_document_name");
					}
				}
				else {
					this.mdl_document_nameField = value;
					this.OnPropertyChanged("mdl_document_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
		public long mdl_repository_version {
			get {
				return this.mdl_repository_versionField;
			}
			// Unlike mdl_document_id this long can never be absent. If a document lacks the
			// element, the value is 0 after reading.
			set {
				if ((this.mdl_repository_versionField.Equals(value) != true)) {
					this.mdl_repository_versionField = value;
					this.OnPropertyChanged("mdl_repository_version");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
		public bool mdl_auto_publish {
			get {
				return this.mdl_auto_publishField;
			}
			// Written as true or false. On reading, the forms 1 and 0 are accepted as well.
			set {
				if ((this.mdl_auto_publishField.Equals(value) != true)) {
					this.mdl_auto_publishField = value;
					this.OnPropertyChanged("mdl_auto_publish");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=23)]
		public bool mdl_lock_code {
			get {
				return this.mdl_lock_codeField;
			}
			// The bool setters from Order 23 through 33 raise one event per actual change.
			// Assigning the value already held, however often, raises none.
			set {
				if ((this.mdl_lock_codeField.Equals(value) != true)) {
					this.mdl_lock_codeField = value;
					this.OnPropertyChanged("mdl_lock_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=24)]
		public bool mdl_lock_name {
			get {
				return this.mdl_lock_nameField;
			}
			set {
				if ((this.mdl_lock_nameField.Equals(value) != true)) {
					this.mdl_lock_nameField = value;
					this.OnPropertyChanged("mdl_lock_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=25)]
		public bool mdl_lock_version {
			get {
				return this.mdl_lock_versionField;
			}
			set {
				if ((this.mdl_lock_versionField.Equals(value) != true)) {
					this.mdl_lock_versionField = value;
					this.OnPropertyChanged("mdl_lock_version");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=26)]
		public bool mdl_lock_description {
			get {
				return this.mdl_lock_descriptionField;
			}
			set {
				if ((this.mdl_lock_descriptionField.Equals(value) != true)) {
					this.mdl_lock_descriptionField = value;
					this.OnPropertyChanged("mdl_lock_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=27)]
		public bool mdl_lock_copyright {
			get {
				return this.mdl_lock_copyrightField;
			}
			set {
				if ((this.mdl_lock_copyrightField.Equals(value) != true)) {
					this.mdl_lock_copyrightField = value;
					this.OnPropertyChanged("mdl_lock_copyright");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=28)]
		public bool mdl_lock_comment {
			get {
				return this.mdl_lock_commentField;
			}
			set {
				if ((this.mdl_lock_commentField.Equals(value) != true)) {
					this.mdl_lock_commentField = value;
					this.OnPropertyChanged("mdl_lock_comment");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=29)]
		public bool mdl_lock_company {
			get {
				return this.mdl_lock_companyField;
			}
			set {
				if ((this.mdl_lock_companyField.Equals(value) != true)) {
					this.mdl_lock_companyField = value;
					this.OnPropertyChanged("mdl_lock_company");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=30)]
		public bool mdl_lock_author {
			get {
				return this.mdl_lock_authorField;
			}
			set {
				if ((this.mdl_lock_authorField.Equals(value) != true)) {
					this.mdl_lock_authorField = value;
					this.OnPropertyChanged("mdl_lock_author");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=31)]
		public bool mdl_lock_instructions {
			get {
				return this.mdl_lock_instructionsField;
			}
			set {
				if ((this.mdl_lock_instructionsField.Equals(value) != true)) {
					this.mdl_lock_instructionsField = value;
					this.OnPropertyChanged("mdl_lock_instructions");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=32)]
		public bool mdl_lock_password_edit_model {
			get {
				return this.mdl_lock_password_edit_modelField;
			}
			set {
				if ((this.mdl_lock_password_edit_modelField.Equals(value) != true)) {
					this.mdl_lock_password_edit_modelField = value;
					this.OnPropertyChanged("mdl_lock_password_edit_model");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=33)]
		public bool mdl_lock_password_unlock_central_model {
			get {
				return this.mdl_lock_password_unlock_central_modelField;
			}
			// Order 33 is the last position, so this element closes the record. A property added
			// after it would take Order 34.
			set {
				if ((this.mdl_lock_password_unlock_central_modelField.Equals(value) != true)) {
					this.mdl_lock_password_unlock_central_modelField = value;
					this.OnPropertyChanged("mdl_lock_password_unlock_central_model");
				}
			}
		}
	#endregion
		/// <summary>
		/// The private backing fields are hidden from editor listings, and XmlSerializer ignores
		/// them because it maps only public members. Each property reads and writes exactly one of
		/// them.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_versionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_copyrightField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_commentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_companyField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_authorField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_instructionsField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_password_accessField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_password_edit_modelField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_password_unlock_central_modelField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_last_opened_byField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_last_opened_onField;
		/// <summary>
		/// Starts as null, so the date reads as null until it is set or loaded.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> mdl_date_last_openedField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_last_updated_byField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_last_updated_onField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<System.DateTime> mdl_date_last_updatedField;
		/// <summary>
		/// Starts as null, which the setter and the XML both treat as different from 0.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<long> mdl_document_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string mdl_document_nameField;
		/// <summary>
		/// Starts at 0, the same value a document without this element produces.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_repository_versionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_auto_publishField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_versionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_copyrightField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_commentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_companyField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_authorField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_instructionsField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_password_edit_modelField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool mdl_lock_password_unlock_central_modelField;
		#region Parameters property
		/// <summary>
		/// Shared by every instance. It stays null until the Serializer getter first runs and is
		/// never reset afterwards.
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
