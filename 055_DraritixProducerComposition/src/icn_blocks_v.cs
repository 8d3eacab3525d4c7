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
	/// Holds one block record as 23 properties and carries its own XML round trip: Serialize and
	/// SaveToFile turn an instance into text or a file, while the static Deserialize and
	/// LoadFromFile overloads rebuild a new instance from text or a file. All of them share one
	/// lazily built XmlSerializer; LoadFromFile reads the file into a string and hands it to
	/// Deserialize, and SaveToFile writes what Serialize returns, so both paths see the same XML.
	/// Every property setter raises PropertyChanged only when the assignment changes the stored
	/// value.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_blocks_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor: Deserialize builds each
		/// instance through it and then fills it through the property setters, so the setters'
		/// change checks also run while loading.
		/// </summary>
		public icn_blocks_v() {}
	#region Parameter  members 
		/// <summary>
		/// The event's delegate is stored in the object like any other field, so Clone copies it
		/// along with the data.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// The local copy makes the null test and the call use the same handler list even if a
			// handler is removed on another thread in between.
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
            // Both locals start null so the finally block disposes only what was created; if
            // serializing throws, the exception reaches the caller after the memory stream is
            // disposed.
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try {
                memoryStream = new MemoryStream();
                // Writes an icn_blocks_v root with one unqualified child element per public
                // property, in Order 0 through 22; string properties that are null are left out.
                Serializer.Serialize(memoryStream, this);
                // Serializing leaves the position at the end of the stream; without the rewind
                // ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // StreamReader decodes the bytes back into text, detecting a byte order mark if
                // one was written, so the mark does not appear in the returned string.
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
                // Disposing the reader also closes the stream it wraps; the stream's own Dispose
                // afterwards has no further effect, and it alone runs if the reader was never
                // created.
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

		public static Boolean Deserialize(string xml, out icn_blocks_v obj, out System.Exception exception) {
			// Both outs are assigned before the try so they hold definite values on either return:
			// on success exception stays null, on failure obj stays null.
			exception = null;
			obj = null;
			try {
				obj = Deserialize(xml);
				return true;
			}
			catch (Exception ex) {
				// Every exception lands here: a null xml makes StringReader throw
				// ArgumentNullException, and malformed XML or an unexpected root element comes out
				// of XmlSerializer as InvalidOperationException; each becomes false with the
				// exception in the out parameter.
				exception = ex;
				return false;
			}
		}

		public static Boolean Deserialize(string xml, out icn_blocks_v obj) {
			// Discards the exception, so callers of this form only see true or false and a null
			// obj on failure.
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		/// <summary>
		/// Throwing form that both bool overloads and LoadFromFile rely on; any error from reading
		/// or parsing reaches the caller.
		/// </summary>
		public static icn_blocks_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                stringReader = new StringReader(xml);
                // The XML must have an icn_blocks_v root with no namespace; child elements that
                // are absent leave the property at 0, null or false, and elements the type does
                // not declare are skipped without error.
                return ((icn_blocks_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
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
			// Reports failure as false plus the exception instead of throwing, covering
			// serialization errors as well as file errors such as a missing directory or denied
			// access.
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
                // Serializing before the file is opened means a serialization failure leaves an
                // existing file untouched; only a failure while writing can leave it truncated.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                // CreateText creates the file or overwrites an existing one and writes UTF-8; the
                // directory must already exist.
                streamWriter = xmlFile.CreateText();
                // WriteLine puts a line break after the XML, so the file holds the Serialize
                // result plus a newline, which Deserialize accepts as trailing whitespace.
                streamWriter.WriteLine(xmlString);
                // Close flushes the buffered text on success; the Dispose in finally covers a
                // throw from WriteLine and does nothing more after a normal Close.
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

		public static Boolean LoadFromFile(string fileName, out icn_blocks_v obj, out System.Exception exception) {
			// Same contract as the bool Deserialize: outs preset to null, then true with the
			// loaded object, or false with the exception, for example FileNotFoundException for a
			// missing file.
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

		public static Boolean LoadFromFile(string fileName, out icn_blocks_v obj) {
			// Drops the exception, leaving only the bool result and a null obj on failure.
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		public static icn_blocks_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                // Opens an existing file read-only; a missing file throws FileNotFoundException
                // before any reader exists, and the finally then has nothing to dispose.
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                // The whole text is read and both handles closed before parsing, so the file is no
                // longer held open while Deserialize runs, and the text and file paths share one
                // parser.
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();

                return Deserialize(xmlString);
            }
			finally
            {
                // Runs when reading throws; after a normal read the earlier Close calls make these
                // Dispose calls do nothing.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_blocks_v Clone() {
			// MemberwiseClone copies every field: the longs, bools and immutable strings make that
			// a full copy of the data, but the PropertyChanged delegate is copied too, so handlers
			// subscribed to the original also receive the clone's notifications.
			return ((icn_blocks_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_blocks_v Members
		private static XmlSerializer Serializer {
			get {
				// Built on first access and reused afterwards, since constructing an XmlSerializer
				// for a type is costly; every serialize and deserialize call in this class goes
				// through this property.
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_blocks_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public long blk_id {
			// The XmlElement Order on each property fixes the sequence of child elements; once any
			// member has an Order, XmlSerializer requires one on every serialized member, so a
			// property added here needs its own number, such as 23, or building the serializer
			// throws InvalidOperationException.
			get {
				return this.blk_idField;
			}
			set {
				// Value comparison on long: 40 over 40 stores nothing and raises nothing, 41 over
				// 40 stores 41 and raises "blk_id" once.
				if ((this.blk_idField.Equals(value) != true)) {
					this.blk_idField = value;
					this.OnPropertyChanged("blk_id");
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
		public string blk_code {
			get {
				return this.blk_codeField;
			}
			set {
				// The null test keeps Equals from being called on a null field, which would throw
				// NullReferenceException; with text present the comparison is ordinal and
				// case-sensitive, so "BLK1" over "blk1" notifies and the same text does not.
				if ((object.ReferenceEquals(this.blk_codeField, null) != true)) {
					if ((this.blk_codeField.Equals(value) != true)) {
						this.blk_codeField = value;
						this.OnPropertyChanged("blk_code");
					}
				}
				else {
					// A null field stores and notifies on every assignment, null over null
					// included, so the first assignment after construction, or after a load whose
					// XML left the element out, always raises.
					this.blk_codeField = value;
					this.OnPropertyChanged("blk_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public string blk_label_singular {
			get {
				return this.blk_label_singularField;
			}
			set {
				if ((object.ReferenceEquals(this.blk_label_singularField, null) != true)) {
					if ((this.blk_label_singularField.Equals(value) != true)) {
						this.blk_label_singularField = value;
						this.OnPropertyChanged("blk_label_singular");
					}
				}
				else {
					this.blk_label_singularField = value;
					this.OnPropertyChanged("blk_label_singular");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public string blk_label_plural {
			get {
				return this.blk_label_pluralField;
			}
			set {
				if ((object.ReferenceEquals(this.blk_label_pluralField, null) != true)) {
					if ((this.blk_label_pluralField.Equals(value) != true)) {
						this.blk_label_pluralField = value;
						this.OnPropertyChanged("blk_label_plural");
					}
				}
				else {
					this.blk_label_pluralField = value;
					this.OnPropertyChanged("blk_label_plural");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public string blk_select_business_object {
			get {
				return this.blk_select_business_objectField;
			}
			set {
				// The text is stored as given, with no trimming or validation, and "" and null
				// count as different values, so either one replacing the other raises.
				if ((object.ReferenceEquals(this.blk_select_business_objectField, null) != true)) {
					if ((this.blk_select_business_objectField.Equals(value) != true)) {
						this.blk_select_business_objectField = value;
						this.OnPropertyChanged("blk_select_business_object");
					}
				}
				else {
					this.blk_select_business_objectField = value;
					this.OnPropertyChanged("blk_select_business_object");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
		public string blk_select_clause {
			get {
				return this.blk_select_clauseField;
			}
			set {
				// blk_select_clause and the two clause properties after it are independent
				// strings; changing one raises only its own name.
				if ((object.ReferenceEquals(this.blk_select_clauseField, null) != true)) {
					if ((this.blk_select_clauseField.Equals(value) != true)) {
						this.blk_select_clauseField = value;
						this.OnPropertyChanged("blk_select_clause");
					}
				}
				else {
					this.blk_select_clauseField = value;
					this.OnPropertyChanged("blk_select_clause");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
		public string blk_select_filter_clause {
			get {
				return this.blk_select_filter_clauseField;
			}
			set {
				if ((object.ReferenceEquals(this.blk_select_filter_clauseField, null) != true)) {
					if ((this.blk_select_filter_clauseField.Equals(value) != true)) {
						this.blk_select_filter_clauseField = value;
						this.OnPropertyChanged("blk_select_filter_clause");
					}
				}
				else {
					this.blk_select_filter_clauseField = value;
					this.OnPropertyChanged("blk_select_filter_clause");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
		public string blk_select_ordering_clause {
			get {
				return this.blk_select_ordering_clauseField;
			}
			set {
				if ((object.ReferenceEquals(this.blk_select_ordering_clauseField, null) != true)) {
					if ((this.blk_select_ordering_clauseField.Equals(value) != true)) {
						this.blk_select_ordering_clauseField = value;
						this.OnPropertyChanged("blk_select_ordering_clause");
					}
				}
				else {
					this.blk_select_ordering_clauseField = value;
					this.OnPropertyChanged("blk_select_ordering_clause");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
		public string blk_primary_key_expression {
			get {
				return this.blk_primary_key_expressionField;
			}
			set {
				// Serialize leaves out null strings, so null reads back as null after a round
				// trip, while "" is written as an empty element and reads back as "".
				if ((object.ReferenceEquals(this.blk_primary_key_expressionField, null) != true)) {
					if ((this.blk_primary_key_expressionField.Equals(value) != true)) {
						this.blk_primary_key_expressionField = value;
						this.OnPropertyChanged("blk_primary_key_expression");
					}
				}
				else {
					this.blk_primary_key_expressionField = value;
					this.OnPropertyChanged("blk_primary_key_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
		public string blk_transaction_expression {
			get {
				return this.blk_transaction_expressionField;
			}
			set {
				if ((object.ReferenceEquals(this.blk_transaction_expressionField, null) != true)) {
					if ((this.blk_transaction_expressionField.Equals(value) != true)) {
						this.blk_transaction_expressionField = value;
						this.OnPropertyChanged("blk_transaction_expression");
					}
				}
				else {
					this.blk_transaction_expressionField = value;
					this.OnPropertyChanged("blk_transaction_expression");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
		public bool blk_active_flag {
			get {
				return this.blk_active_flagField;
			}
			set {
				// bool compares by value, so only a flip raises "blk_active_flag"; the field
				// starts false and stays false after a load whose XML leaves the element out.
				if ((this.blk_active_flagField.Equals(value) != true)) {
					this.blk_active_flagField = value;
					this.OnPropertyChanged("blk_active_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
		public string blk_comment {
			get {
				return this.blk_commentField;
			}
			set {
				if ((object.ReferenceEquals(this.blk_commentField, null) != true)) {
					if ((this.blk_commentField.Equals(value) != true)) {
						this.blk_commentField = value;
						this.OnPropertyChanged("blk_comment");
					}
				}
				else {
					this.blk_commentField = value;
					this.OnPropertyChanged("blk_comment");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
		public bool blk_lock_code {
			get {
				return this.blk_lock_codeField;
			}
			set {
				// Each lock flag is stored and reported on its own; nothing in this class stops
				// writes to the property a lock is named after.
				if ((this.blk_lock_codeField.Equals(value) != true)) {
					this.blk_lock_codeField = value;
					this.OnPropertyChanged("blk_lock_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
		public bool blk_lock_label_singular {
			get {
				return this.blk_lock_label_singularField;
			}
			set {
				if ((this.blk_lock_label_singularField.Equals(value) != true)) {
					this.blk_lock_label_singularField = value;
					this.OnPropertyChanged("blk_lock_label_singular");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
		public bool blk_lock_label_plural {
			get {
				return this.blk_lock_label_pluralField;
			}
			set {
				if ((this.blk_lock_label_pluralField.Equals(value) != true)) {
					this.blk_lock_label_pluralField = value;
					this.OnPropertyChanged("blk_lock_label_plural");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
		public bool blk_lock_select_business_object {
			get {
				return this.blk_lock_select_business_objectField;
			}
			set {
				if ((this.blk_lock_select_business_objectField.Equals(value) != true)) {
					this.blk_lock_select_business_objectField = value;
					this.OnPropertyChanged("blk_lock_select_business_object");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
		public bool blk_lock_select_clause {
			get {
				return this.blk_lock_select_clauseField;
			}
			set {
				if ((this.blk_lock_select_clauseField.Equals(value) != true)) {
					this.blk_lock_select_clauseField = value;
					this.OnPropertyChanged("blk_lock_select_clause");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
		public bool blk_lock_select_filter_clause {
			get {
				return this.blk_lock_select_filter_clauseField;
			}
			set {
				if ((this.blk_lock_select_filter_clauseField.Equals(value) != true)) {
					this.blk_lock_select_filter_clauseField = value;
					this.OnPropertyChanged("blk_lock_select_filter_clause");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
		public bool blk_lock_select_ordering_clause {
			get {
				return this.blk_lock_select_ordering_clauseField;
			}
			set {
				if ((this.blk_lock_select_ordering_clauseField.Equals(value) != true)) {
					this.blk_lock_select_ordering_clauseField = value;
					this.OnPropertyChanged("blk_lock_select_ordering_clause");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
		public bool blk_lock_active_flag {
			get {
				return this.blk_lock_active_flagField;
			}
			set {
				if ((this.blk_lock_active_flagField.Equals(value) != true)) {
					this.blk_lock_active_flagField = value;
					this.OnPropertyChanged("blk_lock_active_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
		public bool blk_lock_comment {
			get {
				return this.blk_lock_commentField;
			}
			set {
				if ((this.blk_lock_commentField.Equals(value) != true)) {
					this.blk_lock_commentField = value;
					this.OnPropertyChanged("blk_lock_comment");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
		public bool blk_from_central_model_flag {
			get {
				return this.blk_from_central_model_flagField;
			}
			set {
				// Last serialized member, Order 22, so its element comes after every lock flag in
				// the written XML.
				if ((this.blk_from_central_model_flagField.Equals(value) != true)) {
					this.blk_from_central_model_flagField = value;
					this.OnPropertyChanged("blk_from_central_model_flag");
				}
			}
		}
	#endregion
		/// <summary>
		/// EditorBrowsable Never hides the backing fields from editor completion lists; it changes
		/// nothing in the XML, which XmlSerializer builds from the public properties only.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long blk_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_label_singularField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_label_pluralField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_select_business_objectField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_select_clauseField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_select_filter_clauseField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_select_ordering_clauseField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_primary_key_expressionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_transaction_expressionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_active_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string blk_commentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_label_singularField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_label_pluralField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_select_business_objectField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_select_clauseField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_select_filter_clauseField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_select_ordering_clauseField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_active_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_lock_commentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool blk_from_central_model_flagField;
		#region Parameters property
		/// <summary>
		/// Backing store for the Serializer property; being static, one serializer serves every
		/// instance and the static load methods.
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
