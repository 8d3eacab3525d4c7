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
	/// Carries one field row: three long keys, name, label and datatype text, optional length,
	/// precision and scale, expression text and four boolean flags, with change notification for
	/// each value. When serialized on its own it becomes an icn_fields_v document through the same
	/// path as the database root: Serialize builds a string through a memory stream, SaveToFile
	/// writes it, and LoadFromFile reads text and hands it to Deserialize(string). The Boolean
	/// overloads turn exceptions into false plus an out value. Setters compare with the type's own
	/// Equals, so value types and strings compare by value and raise PropertyChanged only on a real
	/// change.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_fields_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// Nothing is set here, so a new row has 0 keys, null strings and nullable numbers, and
		/// false flags. Serializing it writes the keys and flags, writes the three nullable numbers
		/// as nil elements, and leaves the null strings out.
		/// </summary>
		public icn_fields_v() {}
	#region Parameter  members 
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// The local copy keeps the null check and the invocation on the same delegate even if
			// a subscriber detaches in between.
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
                // The memory stream collects the serializer's bytes; the reader below decodes them
                // back into text.
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // Rewinding is required, or the reader starts at the end and returns an empty
                // string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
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

		public static Boolean Deserialize(string xml, out icn_fields_v obj, out System.Exception exception) {
			// On failure obj remains null and exception carries the cause; the caller gets false
			// instead of an exception.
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

		public static Boolean Deserialize(string xml, out icn_fields_v obj) {
			// Callers of this overload lose the exception and see only the Boolean result.
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		public static icn_fields_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                stringReader = new StringReader(xml);
                // The root element must be icn_fields_v and the text well-formed, otherwise the
                // serializer throws InvalidOperationException.
                return ((icn_fields_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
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
                // The XML is built in memory first, so a failure here never truncates the target
                // file.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                // An existing file at fileName is overwritten.
                streamWriter = xmlFile.CreateText();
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

		public static Boolean LoadFromFile(string fileName, out icn_fields_v obj, out System.Exception exception) {
			// Same contract as the Deserialize wrapper: obj null and false on any failure,
			// exception null on success.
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

		public static Boolean LoadFromFile(string fileName, out icn_fields_v obj) {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		public static icn_fields_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                // A missing file throws FileNotFoundException here, which the Boolean overload
                // turns into false.
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();

                // Parsing happens after both file objects are closed, so a parse error does not
                // hold the file open.
                return Deserialize(xmlString);
            }
			finally
            {
                // These calls only release the handles when reading failed before the explicit
                // Close calls.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_fields_v Clone() {
			// Every member is a value type, nullable number or immutable string, so the copy can
			// be changed without touching the original; the PropertyChanged subscriber list is
			// copied along with it.
			return ((icn_fields_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_fields_v Members
		private static XmlSerializer Serializer {
			get {
				// Built once per class on first use. The XmlRoot on this class applies only when a
				// row is serialized alone; inside icn_database_v the element name comes from that
				// class's fields property.
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_fields_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public long fid_id {
			// Written as an fid_id element. Long and bool properties are always emitted, even at 0
			// or false.
			get {
				return this.fid_idField;
			}
			set {
				// long.Equals compares values: setting 7 over 7 raises nothing, while 7 over 0
				// stores it and raises "fid_id".
				if ((this.fid_idField.Equals(value) != true)) {
					this.fid_idField = value;
					this.OnPropertyChanged("fid_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
		public long blk_id {
			get {
				return this.blk_idField;
			}
			set {
				// Same value comparison; the event is raised with "blk_id".
				if ((this.blk_idField.Equals(value) != true)) {
					this.blk_idField = value;
					this.OnPropertyChanged("blk_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
		public long mdl_id {
			get {
				return this.mdl_idField;
			}
			set {
				// Same value comparison; the event is raised with "mdl_id".
				if ((this.mdl_idField.Equals(value) != true)) {
					this.mdl_idField = value;
					this.OnPropertyChanged("mdl_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public string fid_name {
			get {
				return this.fid_nameField;
			}
			set {
				// string.Equals compares text, so a new string with the same text raises nothing.
				// Setting null over "x" calls "x".Equals(null), which is false, so the field is
				// cleared and the event is raised. While the field is null, any assignment raises,
				// even null again.
				if ((object.ReferenceEquals(this.fid_nameField, null) != true)) {
					if ((this.fid_nameField.Equals(value) != true)) {
						this.fid_nameField = value;
						this.OnPropertyChanged("fid_name");
					}
				}
				else {
					this.fid_nameField = value;
					this.OnPropertyChanged("fid_name");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public string fid_label_singular {
			// A null string is left out of the XML, and a missing element deserializes back to
			// null.
			get {
				return this.fid_label_singularField;
			}
			set {
				if ((object.ReferenceEquals(this.fid_label_singularField, null) != true)) {
					if ((this.fid_label_singularField.Equals(value) != true)) {
						this.fid_label_singularField = value;
						this.OnPropertyChanged("fid_label_singular");
					}
				}
				else {
					this.fid_label_singularField = value;
					this.OnPropertyChanged("fid_label_singular");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public string fid_internal_datatype {
			get {
				return this.fid_internal_datatypeField;
			}
			set {
				if ((object.ReferenceEquals(this.fid_internal_datatypeField, null) != true)) {
					if ((this.fid_internal_datatypeField.Equals(value) != true)) {
						this.fid_internal_datatypeField = value;
						this.OnPropertyChanged("fid_internal_datatype");
					}
				}
				else {
					this.fid_internal_datatypeField = value;
					this.OnPropertyChanged("fid_internal_datatype");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
		public System.Nullable<long> fid_max_length {
			// IsNullable=true writes a null value as an empty element marked xsi:nil="true"
			// instead of omitting it.
			get {
				return this.fid_max_lengthField;
			}
			set {
				// Nullable Equals treats null and null as equal and compares values otherwise:
				// null over null and 10 over 10 raise nothing, while 10 over null stores it and
				// raises "fid_max_length".
				if ((this.fid_max_lengthField.Equals(value) != true)) {
					this.fid_max_lengthField = value;
					this.OnPropertyChanged("fid_max_length");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
		public System.Nullable<long> fid_precision {
			get {
				return this.fid_precisionField;
			}
			set {
				// Same nullable comparison as fid_max_length; the event is raised with
				// "fid_precision".
				if ((this.fid_precisionField.Equals(value) != true)) {
					this.fid_precisionField = value;
					this.OnPropertyChanged("fid_precision");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
		public System.Nullable<long> fid_scale {
			get {
				return this.fid_scaleField;
			}
			set {
				// Same nullable comparison; the event is raised with "fid_scale".
				if ((this.fid_scaleField.Equals(value) != true)) {
					this.fid_scaleField = value;
					this.OnPropertyChanged("fid_scale");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
		public string fid_expression {
			get {
				return this.fid_expressionField;
			}
			set {
				if ((object.ReferenceEquals(this.fid_expressionField, null) != true)) {
					// Same text comparison and null rules as fid_name; the event is raised with
					// "fid_expression".
					if ((this.fid_expressionField.Equals(value) != true)) {
						this.fid_expressionField = value;
						this.OnPropertyChanged("fid_expression");
					}
				}
				else {
					this.fid_expressionField = value;
					this.OnPropertyChanged("fid_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
		public bool fid_expression_flag {
			get {
				return this.fid_expression_flagField;
			}
			set {
				// bool.Equals compares values: true over true raises nothing, true over false
				// raises "fid_expression_flag".
				if ((this.fid_expression_flagField.Equals(value) != true)) {
					this.fid_expression_flagField = value;
					this.OnPropertyChanged("fid_expression_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
		public bool fid_replace_column_expressions_flag {
			get {
				return this.fid_replace_column_expressions_flagField;
			}
			set {
				// Same value comparison for this flag.
				if ((this.fid_replace_column_expressions_flagField.Equals(value) != true)) {
					this.fid_replace_column_expressions_flagField = value;
					this.OnPropertyChanged("fid_replace_column_expressions_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
		public bool fid_lock_label_singular {
			get {
				return this.fid_lock_label_singularField;
			}
			set {
				// Same value comparison for this flag.
				if ((this.fid_lock_label_singularField.Equals(value) != true)) {
					this.fid_lock_label_singularField = value;
					this.OnPropertyChanged("fid_lock_label_singular");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
		public bool fid_from_central_model_flag {
			get {
				return this.fid_from_central_model_flagField;
			}
			set {
				// Same value comparison for this flag.
				if ((this.fid_from_central_model_flagField.Equals(value) != true)) {
					this.fid_from_central_model_flagField = value;
					this.OnPropertyChanged("fid_from_central_model_flag");
				}
			}
		}
	#endregion
		/// <summary>
		/// Backing fields are hidden from editor completion; only the properties raise change
		/// events, so writes should go through them.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long fid_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long blk_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string fid_nameField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string fid_label_singularField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string fid_internal_datatypeField;
		/// <summary>
		/// The nullable backing fields default to null, which serializes as a nil element.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<long> fid_max_lengthField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<long> fid_precisionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<long> fid_scaleField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string fid_expressionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool fid_expression_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool fid_replace_column_expressions_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool fid_lock_label_singularField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool fid_from_central_model_flagField;
		#region Parameters property
		/// <summary>
		/// Static and shared by every icn_fields_v instance, and separate from the serializer
		/// cached in icn_database_v.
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
