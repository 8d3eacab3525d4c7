using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

namespace Draritix.Producer.Control 
{
	[System.Xml.Serialization.XmlRootAttribute("", Namespace="", IsNullable=true)]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class iea_hooks_v : INotifyPropertyChanged
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private long hok_idField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private long mdl_idField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string hok_codeField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private long hok_load_orderField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool hok_active_flagField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string hok_descriptionField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Nullable<iea_hooks_vHok_language> hok_languageField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string hok_definitionField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string hok_location_urlField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private byte[] hok_contentField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string hok_checksumField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Nullable<long> hok_document_idField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool hok_document_idFieldSpecified;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Nullable<long> hok_file_size_bytesField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool hok_load_always_from_remoteField;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string hok_commentField;
		
		[System.Xml.Serialization.XmlElementAttribute("hok_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long hok_id
		{
			get
			{
				return this.hok_idField;
			}
			set
			{
				if ((this.hok_idField.Equals(value) != true))
				{
					this.hok_idField = value;
					this.OnPropertyChanged("hok_id");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("mdl_id", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long mdl_id
		{
			get
			{
				return this.mdl_idField;
			}
			set
			{
				if ((this.mdl_idField.Equals(value) != true))
				{
					this.mdl_idField = value;
					this.OnPropertyChanged("mdl_id");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string hok_code
		{
			get
			{
				return this.hok_codeField;
			}
			set
			{
				if ((this.hok_codeField != null))
				{
					if ((this.hok_codeField.Equals(value) != true))
					{
						this.hok_codeField = value;
						this.OnPropertyChanged("hok_code");
					}
				}
				else
				{
					this.hok_codeField = value;
					this.OnPropertyChanged("hok_code");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long hok_load_order
		{
			get
			{
				return this.hok_load_orderField;
			}
			set
			{
				if ((this.hok_load_orderField.Equals(value) != true))
				{
					this.hok_load_orderField = value;
					this.OnPropertyChanged("hok_load_order");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_active_flag
		{
			get
			{
				return this.hok_active_flagField;
			}
			set
			{
				if ((this.hok_active_flagField.Equals(value) != true))
				{
					this.hok_active_flagField = value;
					this.OnPropertyChanged("hok_active_flag");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string hok_description
		{
			get
			{
				return this.hok_descriptionField;
			}
			set
			{
				if ((this.hok_descriptionField != null))
				{
					if ((this.hok_descriptionField.Equals(value) != true))
					{
						this.hok_descriptionField = value;
						this.OnPropertyChanged("hok_description");
					}
				}
				else
				{
					this.hok_descriptionField = value;
					this.OnPropertyChanged("hok_description");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public Nullable<iea_hooks_vHok_language> hok_language
		{
			get
			{
				return this.hok_languageField;
			}
			set
			{
				if ((this.hok_languageField.HasValue != false))
				{
					if ((this.hok_languageField.Equals(value) != true))
					{
						this.hok_languageField = value;
						this.OnPropertyChanged("hok_language");
					}
				}
				else
				{
					this.hok_languageField = value;
					this.OnPropertyChanged("hok_language");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public string hok_definition
		{
			get
			{
				return this.hok_definitionField;
			}
			set
			{
				if ((this.hok_definitionField != null))
				{
					if ((this.hok_definitionField.Equals(value) != true))
					{
						this.hok_definitionField = value;
						this.OnPropertyChanged("hok_definition");
					}
				}
				else
				{
					this.hok_definitionField = value;
					this.OnPropertyChanged("hok_definition");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public string hok_location_url
		{
			get
			{
				return this.hok_location_urlField;
			}
			set
			{
				if ((this.hok_location_urlField != null))
				{
					if ((this.hok_location_urlField.Equals(value) != true))
					{
						this.hok_location_urlField = value;
						this.OnPropertyChanged("hok_location_url");
					}
				}
				else
				{
					this.hok_location_urlField = value;
					this.OnPropertyChanged("hok_location_url");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="base64Binary", IsNullable=true)]
		public byte[] hok_content
		{
			get
			{
				return this.hok_contentField;
			}
			set
			{
				if ((this.hok_contentField != null))
				{
					if ((this.hok_contentField.Equals(value) != true))
					{
						this.hok_contentField = value;
						this.OnPropertyChanged("hok_content");
					}
				}
				else
				{
					this.hok_contentField = value;
					this.OnPropertyChanged("hok_content");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public string hok_checksum
		{
			get
			{
				return this.hok_checksumField;
			}
			set
			{
				if ((this.hok_checksumField != null))
				{
					if ((this.hok_checksumField.Equals(value) != true))
					{
						this.hok_checksumField = value;
						this.OnPropertyChanged("hok_checksum");
					}
				}
				else
				{
					this.hok_checksumField = value;
					this.OnPropertyChanged("hok_checksum");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public Nullable<long> hok_document_id
		{
			get
			{
				return this.hok_document_idField;
			}
			set
			{
				if ((this.hok_document_idField.HasValue != false))
				{
					if ((this.hok_document_idField.Equals(value) != true))
					{
						this.hok_document_idField = value;
						this.OnPropertyChanged("hok_document_id");
					}
				}
				else
				{
					this.hok_document_idField = value;
					this.OnPropertyChanged("hok_document_id");
				}
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_document_idSpecified
		{
			get
			{
				return this.hok_document_idFieldSpecified;
			}
			set
			{
				if ((this.hok_document_idFieldSpecified.Equals(value) != true))
				{
					this.hok_document_idFieldSpecified = value;
					this.OnPropertyChanged("hok_document_idSpecified");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
		public Nullable<long> hok_file_size_bytes
		{
			get
			{
				return this.hok_file_size_bytesField;
			}
			set
			{
				if ((this.hok_file_size_bytesField.HasValue != false))
				{
					if ((this.hok_file_size_bytesField.Equals(value) != true))
					{
						this.hok_file_size_bytesField = value;
						this.OnPropertyChanged("hok_file_size_bytes");
					}
				}
				else
				{
					this.hok_file_size_bytesField = value;
					this.OnPropertyChanged("hok_file_size_bytes");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_load_always_from_remote
		{
			get
			{
				return this.hok_load_always_from_remoteField;
			}
			set
			{
				if ((this.hok_load_always_from_remoteField.Equals(value) != true))
				{
					this.hok_load_always_from_remoteField = value;
					this.OnPropertyChanged("hok_load_always_from_remote");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string hok_comment
		{
			get
			{
				return this.hok_commentField;
			}
			set
			{
				if ((this.hok_commentField != null))
				{
					if ((this.hok_commentField.Equals(value) != true))
					{
						this.hok_commentField = value;
						this.OnPropertyChanged("hok_comment");
					}
				}
				else
				{
					this.hok_commentField = value;
					this.OnPropertyChanged("hok_comment");
				}
			}
		}
		#region XML serialization and deserialization code
		private static System.Xml.Serialization.XmlSerializer _serializer;
		private static System.Xml.Serialization.XmlSerializer Serializer
		{
			get
			{
				if ((_serializer == null)) {
					_serializer = new System.Xml.Serialization.XmlSerializer(typeof(iea_hooks_v));
				}
				return _serializer;
			}
		}
		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		// Create the OnPropertyChanged method to raise the event
		public virtual void OnPropertyChanged(string info)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
			   handler(this, new PropertyChangedEventArgs(info));
			}
		}
		#endregion
		
		public iea_hooks_v()
		{
			this.hok_contentField = CastHelpers.ByteArrayHolder.Current;
		}
		
		#region Serialize/Deserialize

		/// <summary>
		/// Serializes current iea_hooks_v object into an XML document
		/// </summary>
		/// <returns>string XML value</returns>
		public virtual string Serialize()
		{
			System.IO.StreamReader streamReader = null;
			System.IO.MemoryStream memoryStream = null;
			try
			{
				memoryStream = new System.IO.MemoryStream();
				Serializer.Serialize(memoryStream, this);
				memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
				streamReader = new System.IO.StreamReader(memoryStream);
				return streamReader.ReadToEnd();
			}
			finally
			{
				if ((streamReader != null))
				{
					streamReader.Dispose();
				}
				if ((memoryStream != null))
				{
					memoryStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Deserializes workflow markup into an iea_hooks_v object
		/// </summary>
		/// <param name="xml">string workflow markup to deserialize</param>
		/// <param name="obj">Output iea_hooks_v object</param>
		/// <param name="exception">output Exception value if deserialize failed</param>
		/// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
		public static bool Deserialize(string xml, out iea_hooks_v obj, out System.Exception exception)
		{
			exception = null;
			obj = null;
			try
			{
				obj = Deserialize(xml);
				return true;
			}
			catch (System.Exception ex)
			{
				exception = ex;
				return false;
			}
		}

		public static bool Deserialize(string xml, out iea_hooks_v obj)
		{
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		public static iea_hooks_v Deserialize(string xml)
		{
			System.IO.StringReader stringReader = null;
			try
			{
				stringReader = new System.IO.StringReader(xml);
				return ((iea_hooks_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
			}
			finally
			{
				if ((stringReader != null))
				{
					stringReader.Dispose();
				}
			}
		}

		/// <summary>
		/// Serializes current iea_hooks_v object into file
		/// </summary>
		/// <param name="fileName">full path of outupt xml file</param>
		/// <param name="exception">output Exception value if failed</param>
		/// <returns>true if can serialize and save into file; otherwise, false</returns>
		public virtual bool SaveToFile(string fileName, out System.Exception exception)
		{
			exception = null;
			try
			{
				SaveToFile(fileName);
				return true;
			}
			catch (System.Exception e)
			{
				exception = e;
				return false;
			}
		}

		public virtual void SaveToFile(string fileName)
		{
			System.IO.StreamWriter streamWriter = null;
			try
			{
				string xmlString = Serialize();
				System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
				streamWriter = xmlFile.CreateText();
				streamWriter.WriteLine(xmlString);
				streamWriter.Close();
			}
			finally
			{
				if ((streamWriter != null))
				{
					streamWriter.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Deserializes xml markup from file into an iea_hooks_v object
		/// </summary>
		/// <param name="fileName">string xml file to load and deserialize</param>
		/// <param name="obj">Output iea_hooks_v object</param>
		/// <param name="exception">output Exception value if deserialize failed</param>
		/// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
		public static bool LoadFromFile(string fileName, out iea_hooks_v obj, out System.Exception exception)
		{
			exception = null;
			obj = null;
			try
			{
				obj = LoadFromFile(fileName);
				return true;
			}
			catch (System.Exception ex)
			{
				exception = ex;
				return false;
			}
		}

		public static bool LoadFromFile(string fileName, out iea_hooks_v obj)
		{
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		public static iea_hooks_v LoadFromFile(string fileName)
		{
			System.IO.FileStream file = null;
			System.IO.StreamReader sr = null;
			try
			{
				file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				sr = new System.IO.StreamReader(file);
				var xmlString = sr.ReadToEnd();
				sr.Close();
				file.Close();
				return Deserialize(xmlString);
			}
			finally
			{
				if ((file != null))
				{
					file.Dispose();
				}
				if ((sr != null))
				{
					sr.Dispose();
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Clones a iea_hooks_v object
		/// </summary>
		/// <returns>Cloned object</returns>
		public virtual iea_hooks_v Clone()
		{
			return ((iea_hooks_v)(this.MemberwiseClone()));
		}
		#endregion
	}
}
