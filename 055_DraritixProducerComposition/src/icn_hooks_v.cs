using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Composition;
using System.Xml;
namespace Draritix.Producer.Composition
{
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
	public class icn_hooks_v: INotifyPropertyChanged 
	{
		public icn_hooks_v() {}
	#region Parameter  members 
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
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
                Serializer.Serialize(memoryStream, this);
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

		public static Boolean Deserialize(string xml, out icn_hooks_v obj, out System.Exception exception) {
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

		public static Boolean Deserialize(string xml, out icn_hooks_v obj) {
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		public static icn_hooks_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                stringReader = new StringReader(xml);
                return ((icn_hooks_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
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
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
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

		public static Boolean LoadFromFile(string fileName, out icn_hooks_v obj, out System.Exception exception) {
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

		public static Boolean LoadFromFile(string fileName, out icn_hooks_v obj) {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		public static icn_hooks_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();

                return Deserialize(xmlString);
            }
			finally
            {
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_hooks_v Clone() {
			return ((icn_hooks_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_hooks_v Members
		private static XmlSerializer Serializer {
			get {
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_hooks_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods


		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=6)]
		public System.Nullable<icn_hooks_vHok_language> hok_language {
			get {
				return this.hok_languageField;
			}
			set {
				if ((this.hok_languageField.HasValue != true)) {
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
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_languageSpecified {
			get {
				return this.hok_languageFieldSpecified;
			}
			set {
				if ((this.hok_languageFieldSpecified.Equals(value) != true)) {
					this.hok_languageFieldSpecified = value;
					this.OnPropertyChanged("hok_languageSpecified");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true, Order=9)]
		public byte[] hok_content {
			get {
				return this.hok_contentField;
			}
			set {
				if ((this.hok_contentField != null)) {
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=10)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=11)]
		public System.Nullable<long> hok_document_id {
			get {
				return this.hok_document_idField;
			}
			set {
				if ((this.hok_document_idField.HasValue != true)) {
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
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_document_idSpecified {
			get {
				return this.hok_document_idFieldSpecified;
			}
			set {
				if ((this.hok_document_idFieldSpecified.Equals(value) != true)) {
					this.hok_document_idFieldSpecified = value;
					this.OnPropertyChanged("hok_document_idSpecified");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
		public System.Nullable<long> hok_file_size_bytes {
			get {
				return this.hok_file_size_bytesField;
			}
			set {
				if ((this.hok_file_size_bytesField.HasValue != true)) {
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
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_file_size_bytesSpecified {
			get {
				return this.hok_file_size_bytesFieldSpecified;
			}
			set {
				if ((this.hok_file_size_bytesFieldSpecified.Equals(value) != true)) {
					this.hok_file_size_bytesFieldSpecified = value;
					this.OnPropertyChanged("hok_file_size_bytesSpecified");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_load_always_from_remoteSpecified {
			get {
				return this.hok_load_always_from_remoteFieldSpecified;
			}
			set {
				if ((this.hok_load_always_from_remoteFieldSpecified.Equals(value) != true)) {
					this.hok_load_always_from_remoteFieldSpecified = value;
					this.OnPropertyChanged("hok_load_always_from_remoteSpecified");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=14)]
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
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
		public bool hok_lock_code {
			get {
				return this.hok_lock_codeField;
			}
			set {
				if ((this.hok_lock_codeField.Equals(value) != true)) {
					this.hok_lock_codeField = value;
					this.OnPropertyChanged("hok_lock_code");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
		public bool hok_lock_load_order {
			get {
				return this.hok_lock_load_orderField;
			}
			set {
				if ((this.hok_lock_load_orderField.Equals(value) != true)) {
					this.hok_lock_load_orderField = value;
					this.OnPropertyChanged("hok_lock_load_order");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
		public bool hok_lock_active_flag {
			get {
				return this.hok_lock_active_flagField;
			}
			set {
				if ((this.hok_lock_active_flagField.Equals(value) != true)) {
					this.hok_lock_active_flagField = value;
					this.OnPropertyChanged("hok_lock_active_flag");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=18)]
		public bool hok_lock_description {
			get {
				return this.hok_lock_descriptionField;
			}
			set {
				if ((this.hok_lock_descriptionField.Equals(value) != true)) {
					this.hok_lock_descriptionField = value;
					this.OnPropertyChanged("hok_lock_description");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=19)]
		public bool hok_lock_language {
			get {
				return this.hok_lock_languageField;
			}
			set {
				if ((this.hok_lock_languageField.Equals(value) != true)) {
					this.hok_lock_languageField = value;
					this.OnPropertyChanged("hok_lock_language");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=20)]
		public bool hok_lock_definition {
			get {
				return this.hok_lock_definitionField;
			}
			set {
				if ((this.hok_lock_definitionField.Equals(value) != true)) {
					this.hok_lock_definitionField = value;
					this.OnPropertyChanged("hok_lock_definition");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=21)]
		public bool hok_lock_location_url {
			get {
				return this.hok_lock_location_urlField;
			}
			set {
				if ((this.hok_lock_location_urlField.Equals(value) != true)) {
					this.hok_lock_location_urlField = value;
					this.OnPropertyChanged("hok_lock_location_url");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=22)]
		public bool hok_lock_checksum {
			get {
				return this.hok_lock_checksumField;
			}
			set {
				if ((this.hok_lock_checksumField.Equals(value) != true)) {
					this.hok_lock_checksumField = value;
					this.OnPropertyChanged("hok_lock_checksum");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=23)]
		public bool hok_lock_content {
			get {
				return this.hok_lock_contentField;
			}
			set {
				if ((this.hok_lock_contentField.Equals(value) != true)) {
					this.hok_lock_contentField = value;
					this.OnPropertyChanged("hok_lock_content");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=24)]
		public bool hok_lock_comment {
			get {
				return this.hok_lock_commentField;
			}
			set {
				if ((this.hok_lock_commentField.Equals(value) != true)) {
					this.hok_lock_commentField = value;
					this.OnPropertyChanged("hok_lock_comment");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=25)]
		public bool hok_lock_file_size_bytes {
			get {
				return this.hok_lock_file_size_bytesField;
			}
			set {
				if ((this.hok_lock_file_size_bytesField.Equals(value) != true)) {
					this.hok_lock_file_size_bytesField = value;
					this.OnPropertyChanged("hok_lock_file_size_bytes");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=26)]
		public bool hok_lock_load_always_from_remote {
			get {
				return this.hok_lock_load_always_from_remoteField;
			}
			set {
				if ((this.hok_lock_load_always_from_remoteField.Equals(value) != true)) {
					this.hok_lock_load_always_from_remoteField = value;
					this.OnPropertyChanged("hok_lock_load_always_from_remote");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=27)]
		public bool hok_lock_document_id {
			get {
				return this.hok_lock_document_idField;
			}
			set {
				if ((this.hok_lock_document_idField.Equals(value) != true)) {
					this.hok_lock_document_idField = value;
					this.OnPropertyChanged("hok_lock_document_id");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=28)]
		public bool hok_from_central_model_flag {
			get {
				return this.hok_from_central_model_flagField;
			}
			set {
				if ((this.hok_from_central_model_flagField.Equals(value) != true)) {
					this.hok_from_central_model_flagField = value;
					this.OnPropertyChanged("hok_from_central_model_flag");
				}
			}
		}
	#endregion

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
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<icn_hooks_vHok_language> hok_languageField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_languageFieldSpecified;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_definitionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_location_urlField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private byte[] hok_contentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_checksumField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<long> hok_document_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_document_idFieldSpecified;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private System.Nullable<long> hok_file_size_bytesField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_file_size_bytesFieldSpecified;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_load_always_from_remoteField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_load_always_from_remoteFieldSpecified;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_commentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_codeField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_load_orderField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_active_flagField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_descriptionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_languageField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_definitionField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_location_urlField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_checksumField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_contentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_commentField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_file_size_bytesField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_load_always_from_remoteField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_document_idField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_from_central_model_flagField;
		#region Parameters property
		static XmlSerializer _serializer;
	#endregion
		#region Object properties
	#endregion
	#endregion
	}
	#region PROPERTIES area
	#endregion
}
