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
	/// Holds one record as XML elements 0 to 12 and raises PropertyChanged when a setter actually
	/// changes a value. XmlSerializer fills a new instance through the public property setters, so
	/// the setter logic runs on Deserialize, but no handler is attached at that point.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_resources_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create the instance it fills.
		/// Fields start at 0, false and null.
		/// </summary>
		public icn_resources_v() {}
	#region Parameter  members 
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// Copies the delegate to a local first, so a handler removed on another thread between
			// the null check and the call cannot cause a null invocation.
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
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try {
                // The text is produced in memory, so Serialize has no side effects outside this
                // object.
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // Writing leaves the position at the end of the stream. Without this rewind,
                // ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // StreamReader detects the encoding that XmlSerializer wrote (UTF-8 by default),
                // so the returned string holds decoded characters.
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
                // Disposing the reader also disposes the memory stream. The second Dispose on the
                // next line is permitted for streams and does nothing.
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

		public static Boolean Deserialize(string xml, out icn_resources_v obj, out System.Exception exception) {
			// Both out values are set before the try, so they are assigned on every path. On
			// failure obj stays null.
			exception = null;
			obj = null;
			try {
				// Any failure of the throwing overload is captured here, including a null xml,
				// which StringReader rejects, and XML whose root does not match this type.
				obj = Deserialize(xml);
				return true;
			}
			catch (Exception ex) {
				exception = ex;
				return false;
			}
		}

		public static Boolean Deserialize(string xml, out icn_resources_v obj) {
			// Calls the three-argument overload and drops the exception, so callers see only true
			// or false.
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		public static icn_resources_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                stringReader = new StringReader(xml);
                // The cast cannot fail on a successful read, because the shared serializer is
                // built for this exact type.
                return ((icn_resources_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
            }
			finally {
                // Only the StringReader is disposed here, after Deserialize has consumed it.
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
			// Set before the try, so exception is null on every successful return.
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

		public virtual void SaveToFile(string fileName) {
            StreamWriter streamWriter = null;
            try {
                // Serializes before the file is opened, so a serialization failure leaves any
                // existing file untouched.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                // CreateText creates the file or overwrites an existing one, and writes UTF-8.
                streamWriter = xmlFile.CreateText();
                // WriteLine adds a line terminator after the XML, so the file ends with one extra
                // newline that LoadFromFile passes on to the parser as trailing whitespace.
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
			finally {
                // Runs when WriteLine or Close throws, so the file handle is released. After a
                // successful Close this Dispose does nothing.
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

		public static Boolean LoadFromFile(string fileName, out icn_resources_v obj, out System.Exception exception) {
			exception = null;
			// On a missing file or bad XML, obj stays null and the method returns false instead of
			// throwing.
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

		public static Boolean LoadFromFile(string fileName, out icn_resources_v obj) {
			// Discards the exception of the three-argument overload.
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		public static icn_resources_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                // FileMode.Open throws when the file does not exist, and FileAccess.Read lets the
                // file be opened while others read it.
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                // Closes the file before parsing, so the handle is released even while Deserialize
                // runs or fails.
                sr.Close();
                file.Close();

                return Deserialize(xmlString);
            }
			finally
            {
                // The finally covers a failure in ReadToEnd. Disposing file and sr again after the
                // closes above does nothing.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_resources_v Clone() {
			// MemberwiseClone copies every field. Strings and the delegate behind PropertyChanged
			// are shared, so the clone notifies the same handlers as the original.
			return ((icn_resources_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_resources_v Members
		/// <summary>
		/// Builds the serializer on first use and keeps it in the static field below, so every
		/// Serialize, Deserialize, SaveToFile and LoadFromFile call shares one instance.
		/// </summary>
		private static XmlSerializer Serializer {
			get {
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_resources_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public long rse_id {
			// Element order 0. The Order values fix the sequence of elements in the output XML,
			// here rse_id first through rse_from_central_model_flag last.
			get {
				return this.rse_idField;
			}
			set {
				// Notifies only on a real change. For example, setting 5 when the field already
				// holds 5 raises nothing, and setting 6 stores it and raises "rse_id".
				if ((this.rse_idField.Equals(value) != true)) {
					this.rse_idField = value;
					this.OnPropertyChanged("rse_id");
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
				// Same rule as rse_id: equal values raise no event.
				if ((this.mdl_idField.Equals(value) != true)) {
					this.mdl_idField = value;
					this.OnPropertyChanged("mdl_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
		public string rse_code {
			get {
				return this.rse_codeField;
			}
			set {
				// When the current value is non-null, string.Equals compares ordinally, so "a" to
				// "a" raises nothing while "a" to "A" or "a" to null raises the event. A null
				// string is left out of the serialized XML.
				if ((object.ReferenceEquals(this.rse_codeField, null) != true)) {
					if ((this.rse_codeField.Equals(value) != true)) {
						this.rse_codeField = value;
						this.OnPropertyChanged("rse_code");
					}
				}
				else {
					// When the field is null, any assignment raises the event, even null to null,
					// because no comparison is made.
					this.rse_codeField = value;
					this.OnPropertyChanged("rse_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public string rse_name {
			get {
				return this.rse_nameField;
			}
			set {
				// Same null-then-compare rule as rse_code.
				if ((object.ReferenceEquals(this.rse_nameField, null) != true)) {
					if ((this.rse_nameField.Equals(value) != true)) {
						this.rse_nameField = value;
						this.OnPropertyChanged("rse_name");
					}
				}
				else {
					this.rse_nameField = value;
					this.OnPropertyChanged("rse_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public string rse_description {
			get {
				return this.rse_descriptionField;
			}
			set {
				// Same null-then-compare rule as rse_code.
				if ((object.ReferenceEquals(this.rse_descriptionField, null) != true)) {
					if ((this.rse_descriptionField.Equals(value) != true)) {
						this.rse_descriptionField = value;
						this.OnPropertyChanged("rse_description");
					}
				}
				else {
					this.rse_descriptionField = value;
					this.OnPropertyChanged("rse_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public string rse_value {
			get {
				return this.rse_valueField;
			}
			set {
				// Same null-then-compare rule as rse_code.
				if ((object.ReferenceEquals(this.rse_valueField, null) != true)) {
					if ((this.rse_valueField.Equals(value) != true)) {
						this.rse_valueField = value;
						this.OnPropertyChanged("rse_value");
					}
				}
				else {
					this.rse_valueField = value;
					this.OnPropertyChanged("rse_value");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
		public icn_resources_vRse_language rse_language {
			get {
				return this.rse_languageField;
			}
			set {
				// Compared with Equals like the numeric properties. Only a differing value raises
				// "rse_language".
				if ((this.rse_languageField.Equals(value) != true)) {
					this.rse_languageField = value;
					this.OnPropertyChanged("rse_language");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
		public string rse_comments {
			get {
				return this.rse_commentsField;
			}
			set {
				// Same null-then-compare rule as rse_code. A null comment is stored and announced
				// once, and then compared.
				if ((object.ReferenceEquals(this.rse_commentsField, null) != true)) {
					if ((this.rse_commentsField.Equals(value) != true)) {
						this.rse_commentsField = value;
						this.OnPropertyChanged("rse_comments");
					}
				}
				else {
					this.rse_commentsField = value;
					this.OnPropertyChanged("rse_comments");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
		public bool rse_lock_name {
			get {
				return this.rse_lock_nameField;
			}
			set {
				// Booleans default to false. Setting false on a new instance therefore raises
				// nothing, and setting true raises "rse_lock_name".
				if ((this.rse_lock_nameField.Equals(value) != true)) {
					this.rse_lock_nameField = value;
					this.OnPropertyChanged("rse_lock_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
		public bool rse_lock_description {
			get {
				return this.rse_lock_descriptionField;
			}
			set {
				// Same change-only rule as rse_lock_name.
				if ((this.rse_lock_descriptionField.Equals(value) != true)) {
					this.rse_lock_descriptionField = value;
					this.OnPropertyChanged("rse_lock_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
		public bool rse_lock_value {
			get {
				return this.rse_lock_valueField;
			}
			set {
				// Same change-only rule as rse_lock_name.
				if ((this.rse_lock_valueField.Equals(value) != true)) {
					this.rse_lock_valueField = value;
					this.OnPropertyChanged("rse_lock_value");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
		public bool rse_lock_language {
			get {
				return this.rse_lock_languageField;
			}
			set {
				// Same change-only rule as rse_lock_name.
				if ((this.rse_lock_languageField.Equals(value) != true)) {
					this.rse_lock_languageField = value;
					this.OnPropertyChanged("rse_lock_language");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
		public bool rse_from_central_model_flag {
			get {
				return this.rse_from_central_model_flagField;
			}
			set {
				// Same change-only rule as rse_lock_name. This is the last element, Order 12.
				if ((this.rse_from_central_model_flagField.Equals(value) != true)) {
					this.rse_from_central_model_flagField = value;
					this.OnPropertyChanged("rse_from_central_model_flag");
				}
			}
		}
	#endregion
		/// <summary>
		/// EditorBrowsable Never hides the backing fields from IntelliSense. XmlSerializer ignores
		/// private fields, so all data passes through the properties above.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long rse_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string rse_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string rse_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string rse_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string rse_valueField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private icn_resources_vRse_language rse_languageField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string rse_commentsField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool rse_lock_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool rse_lock_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool rse_lock_valueField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool rse_lock_languageField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool rse_from_central_model_flagField;
		#region Parameters property
		/// <summary>
		/// Static, so one serializer serves all instances. It stays null until the Serializer
		/// property first runs.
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
