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
	/// Same shape as icn_parameters_v, but for a record of nine values. The root element is named
	/// icn_properties_v in the empty namespace, and only the public properties pass through XML.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_properties_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer calls this to create an empty instance and then sets each property it
		/// finds. The ids start at 0, the flags false and the strings null.
		/// </summary>
		public icn_properties_v() {}
	#region Parameter  members 
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// Reading the event into a local first keeps a concurrent unsubscribe from nulling it
			// between the test and the invocation.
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
                memoryStream = new MemoryStream();
                // Uses the single cached serializer; afterwards the stream's position sits at its
                // end.
                Serializer.Serialize(memoryStream, this);
                // Without moving back to the start, the reader below would see no bytes and return
                // an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
                // The reader owns the memory stream and disposes it, so disposing the stream again
                // afterwards does nothing more.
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

		public static Boolean Deserialize(string xml, out icn_properties_v obj, out System.Exception exception) {
			// Both out values are set before anything can throw; a failure returns false with obj
			// null and the caught exception.
			exception = null;
			obj = null;
			try {
				obj = Deserialize(xml);
				return true;
			}
			catch (Exception ex) {
				exception = ex;
				return false;
			}
		}

		/// <summary>
		/// Drops the exception and reports only success, with obj null on failure.
		/// </summary>
		public static Boolean Deserialize(string xml, out icn_properties_v obj) {
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		/// <summary>
		/// Parses through an XmlReader. A null string throws ArgumentNullException; malformed XML
		/// or a different root name throws from Deserialize; missing elements keep their defaults.
		/// </summary>
		public static icn_properties_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                stringReader = new StringReader(xml);
                // Property setters fire during reading, but no handler can be attached yet, so
                // nothing is notified.
                return ((icn_properties_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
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
                // The XML is produced before the file is opened, so a serialization failure
                // neither creates nor truncates the target file.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                streamWriter = xmlFile.CreateText();
                // Close flushes the text. The Dispose in finally is then a no-op and does work
                // only if writing fails partway.
                streamWriter.WriteLine(xmlString);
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

		public static Boolean LoadFromFile(string fileName, out icn_properties_v obj, out System.Exception exception) {
			// Any failure in the throwing LoadFromFile becomes false, obj null and the exception.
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

		public static Boolean LoadFromFile(string fileName, out icn_properties_v obj) {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		/// <summary>
		/// Reads the entire file into a string, releases the file, then hands the string to
		/// Deserialize(string). A missing path fails at FileMode.Open with FileNotFoundException.
		/// </summary>
		public static icn_properties_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                // Both are closed before parsing, so the file is not held open while the XML is
                // read or if parsing throws.
                sr.Close();
                file.Close();

                return Deserialize(xmlString);
            }
			finally
            {
                // These calls only matter if opening or reading threw before the Close calls
                // above.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_properties_v Clone() {
			// This is a shallow copy. Value fields and string references are copied, and so is the
			// PropertyChanged delegate, so the original's subscribers also hear changes made
			// through the copy.
			return ((icn_properties_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_properties_v Members
		/// <summary>
		/// Creates the serializer lazily once, with no lock, and caches it in _serializer for all
		/// later serializing and parsing in this class.
		/// </summary>
		private static XmlSerializer Serializer {
			get {
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_properties_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public long ppy_id {
			// Order 0 to 8 sets the element sequence on output. Once any member has an Order,
			// XmlSerializer demands one on every serialized member, so an added property needs the
			// next number.
			get {
				return this.ppy_idField;
			}
			// A change is announced only when the new long differs: 0 to 0 is silent, while 0 to 7
			// stores and raises "ppy_id".
			set {
				if ((this.ppy_idField.Equals(value) != true)) {
					this.ppy_idField = value;
					this.OnPropertyChanged("ppy_id");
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
		public string ppy_name {
			// A null ppy_name is omitted from the XML and reads back null, while an empty string
			// round-trips as an empty element.
			get {
				return this.ppy_nameField;
			}
			set {
				// With a non-null current value, string.Equals compares ordinally, so only a
				// different string or null stores and notifies; "x" over "x" stays silent.
				if ((object.ReferenceEquals(this.ppy_nameField, null) != true)) {
					if ((this.ppy_nameField.Equals(value) != true)) {
						this.ppy_nameField = value;
						this.OnPropertyChanged("ppy_name");
					}
				}
				else {
					// With a null current value, the assignment always notifies, including null
					// over null.
					this.ppy_nameField = value;
					this.OnPropertyChanged("ppy_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public string ppy_description {
			get {
				return this.ppy_descriptionField;
			}
			set {
				if ((object.ReferenceEquals(this.ppy_descriptionField, null) != true)) {
					if ((this.ppy_descriptionField.Equals(value) != true)) {
						this.ppy_descriptionField = value;
						this.OnPropertyChanged("ppy_description");
					}
				}
				else {
					this.ppy_descriptionField = value;
					this.OnPropertyChanged("ppy_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public string ppy_expression {
			get {
				return this.ppy_expressionField;
			}
			set {
				if ((object.ReferenceEquals(this.ppy_expressionField, null) != true)) {
					if ((this.ppy_expressionField.Equals(value) != true)) {
						this.ppy_expressionField = value;
						this.OnPropertyChanged("ppy_expression");
					}
				}
				else {
					this.ppy_expressionField = value;
					this.OnPropertyChanged("ppy_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public bool ppy_lock_name {
			// An absent element leaves this flag false, and the setter notifies only on an actual
			// flip.
			get {
				return this.ppy_lock_nameField;
			}
			set {
				if ((this.ppy_lock_nameField.Equals(value) != true)) {
					this.ppy_lock_nameField = value;
					this.OnPropertyChanged("ppy_lock_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
		public bool ppy_lock_description {
			get {
				return this.ppy_lock_descriptionField;
			}
			set {
				if ((this.ppy_lock_descriptionField.Equals(value) != true)) {
					this.ppy_lock_descriptionField = value;
					this.OnPropertyChanged("ppy_lock_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
		public bool ppy_lock_expression {
			get {
				return this.ppy_lock_expressionField;
			}
			set {
				if ((this.ppy_lock_expressionField.Equals(value) != true)) {
					this.ppy_lock_expressionField = value;
					this.OnPropertyChanged("ppy_lock_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
		public bool ppy_from_central_model_flag {
			get {
				return this.ppy_from_central_model_flagField;
			}
			set {
				if ((this.ppy_from_central_model_flagField.Equals(value) != true)) {
					this.ppy_from_central_model_flagField = value;
					this.OnPropertyChanged("ppy_from_central_model_flag");
				}
			}
		}
	#endregion
		/// <summary>
		/// Backing fields are private and hidden from editor completion; XmlSerializer reaches them
		/// only through the public properties.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long ppy_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string ppy_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string ppy_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string ppy_expressionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool ppy_lock_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool ppy_lock_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool ppy_lock_expressionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool ppy_from_central_model_flagField;
		#region Parameters property
		/// <summary>
		/// The field is static, so it is shared across instances and excluded from the XML output.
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
