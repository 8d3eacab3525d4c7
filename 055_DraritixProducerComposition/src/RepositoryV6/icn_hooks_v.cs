using System;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Draritix.Producer.Composition.RepositoryV6
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.38968")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
	public class icn_hooks_v : INotifyPropertyChanged
	{
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private long hok_idField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private long mdl_idField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_codeField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private long hok_load_orderField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_active_flagField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_descriptionField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private Nullable<icn_hooks_vHok_language> hok_languageField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_languageFieldSpecified;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_definitionField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_location_urlField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private byte[] hok_contentField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_checksumField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private Nullable<long> hok_document_idField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_document_idFieldSpecified;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private Nullable<long> hok_file_size_bytesField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_file_size_bytesFieldSpecified;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_load_always_from_remoteField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_load_always_from_remoteFieldSpecified;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private string hok_commentField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_codeField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_load_orderField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_active_flagField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_descriptionField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_languageField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_definitionField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_location_urlField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_checksumField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_contentField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_commentField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_file_size_bytesField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_load_always_from_remoteField;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private bool hok_lock_document_idField;

		private static System.Xml.Serialization.XmlSerializer serializer;

		[System.Xml.Serialization.XmlElementAttribute(Order = 0, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 1, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 2, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 3, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 4, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 5, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 6, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
		public Nullable<icn_hooks_vHok_language> hok_language
		{
			get
			{
				return this.hok_languageField;
			}
			set
			{
				if ((this.hok_languageField != null))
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
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_languageSpecified
		{
			get
			{
				return this.hok_languageFieldSpecified;
			}
			set
			{
				if ((this.hok_languageFieldSpecified.Equals(value) != true))
				{
					this.hok_languageFieldSpecified = value;
                    this.OnPropertyChanged("hok_languageSpecified");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 7, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 8, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary", Order = 9, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 10, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 11, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
		public Nullable<long> hok_document_id
		{
			get
			{
				return this.hok_document_idField;
			}
			set
			{
				if ((this.hok_document_idField != null))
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 12, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
		public Nullable<long> hok_file_size_bytes
		{
			get
			{
				return this.hok_file_size_bytesField;
			}
			set
			{
				if ((this.hok_file_size_bytesField != null))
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
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_file_size_bytesSpecified
		{
			get
			{
				return this.hok_file_size_bytesFieldSpecified;
			}
			set
			{
				if ((this.hok_file_size_bytesFieldSpecified.Equals(value) != true))
				{
					this.hok_file_size_bytesFieldSpecified = value;
                    this.OnPropertyChanged("hok_file_size_bytesSpecified");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 13, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hok_load_always_from_remoteSpecified
		{
			get
			{
				return this.hok_load_always_from_remoteFieldSpecified;
			}
			set
			{
				if ((this.hok_load_always_from_remoteFieldSpecified.Equals(value) != true))
				{
					this.hok_load_always_from_remoteFieldSpecified = value;
                    this.OnPropertyChanged("hok_load_always_from_remoteSpecified");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 14, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 15, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_code
		{
			get
			{
				return this.hok_lock_codeField;
			}
			set
			{
				if ((this.hok_lock_codeField.Equals(value) != true))
				{
					this.hok_lock_codeField = value;
                    this.OnPropertyChanged("hok_lock_code");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 16, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_load_order
		{
			get
			{
				return this.hok_lock_load_orderField;
			}
			set
			{
				if ((this.hok_lock_load_orderField.Equals(value) != true))
				{
					this.hok_lock_load_orderField = value;
                    this.OnPropertyChanged("hok_lock_load_order");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 17, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_active_flag
		{
			get
			{
				return this.hok_lock_active_flagField;
			}
			set
			{
				if ((this.hok_lock_active_flagField.Equals(value) != true))
				{
					this.hok_lock_active_flagField = value;
                    this.OnPropertyChanged("hok_lock_active_flag");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 18, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_description
		{
			get
			{
				return this.hok_lock_descriptionField;
			}
			set
			{
				if ((this.hok_lock_descriptionField.Equals(value) != true))
				{
					this.hok_lock_descriptionField = value;
                    this.OnPropertyChanged("hok_lock_description");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 19, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_language
		{
			get
			{
				return this.hok_lock_languageField;
			}
			set
			{
				if ((this.hok_lock_languageField.Equals(value) != true))
				{
					this.hok_lock_languageField = value;
                    this.OnPropertyChanged("hok_lock_language");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 20, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_definition
		{
			get
			{
				return this.hok_lock_definitionField;
			}
			set
			{
				if ((this.hok_lock_definitionField.Equals(value) != true))
				{
					this.hok_lock_definitionField = value;
                    this.OnPropertyChanged("hok_lock_definition");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 21, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_location_url
		{
			get
			{
				return this.hok_lock_location_urlField;
			}
			set
			{
				if ((this.hok_lock_location_urlField.Equals(value) != true))
				{
					this.hok_lock_location_urlField = value;
                    this.OnPropertyChanged("hok_lock_location_url");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 22, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_checksum
		{
			get
			{
				return this.hok_lock_checksumField;
			}
			set
			{
				if ((this.hok_lock_checksumField.Equals(value) != true))
				{
					this.hok_lock_checksumField = value;
                    this.OnPropertyChanged("hok_lock_checksum");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 23, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_content
		{
			get
			{
				return this.hok_lock_contentField;
			}
			set
			{
				if ((this.hok_lock_contentField.Equals(value) != true))
				{
					this.hok_lock_contentField = value;
                    this.OnPropertyChanged("hok_lock_content");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 24, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_comment
		{
			get
			{
				return this.hok_lock_commentField;
			}
			set
			{
				if ((this.hok_lock_commentField.Equals(value) != true))
				{
					this.hok_lock_commentField = value;
                    this.OnPropertyChanged("hok_lock_comment");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 25, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_file_size_bytes
		{
			get
			{
				return this.hok_lock_file_size_bytesField;
			}
			set
			{
				if ((this.hok_lock_file_size_bytesField.Equals(value) != true))
				{
					this.hok_lock_file_size_bytesField = value;
                    this.OnPropertyChanged("hok_lock_file_size_bytes");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 26, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_load_always_from_remote
		{
			get
			{
				return this.hok_lock_load_always_from_remoteField;
			}
			set
			{
				if ((this.hok_lock_load_always_from_remoteField.Equals(value) != true))
				{
					this.hok_lock_load_always_from_remoteField = value;
                    this.OnPropertyChanged("hok_lock_load_always_from_remote");
				}
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order = 27, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool hok_lock_document_id
		{
			get
			{
				return this.hok_lock_document_idField;
			}
			set
			{
				if ((this.hok_lock_document_idField.Equals(value) != true))
				{
					this.hok_lock_document_idField = value;
                    this.OnPropertyChanged("hok_lock_document_id");
				}
			}
		}
		
        #region Serialize/Deserialize
        /// <summary>
        /// Serializes current icn_hooks_v object into an XML document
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
        /// Deserializes workflow markup into an icn_hooks_v object
        /// </summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output icn_hooks_v object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out icn_hooks_v obj, out System.Exception exception)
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
        
        public static bool Deserialize(string xml, out icn_hooks_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static icn_hooks_v Deserialize(string xml)
        {
            System.IO.StringReader stringReader = null;
            try
            {
                stringReader = new System.IO.StringReader(xml);
                return ((icn_hooks_v)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }
        
        #endregion
        
        #region SaveToFile
        /// <summary>
        /// Saves current icn_hooks_v object into file
        /// </summary>
        /// <param name="fileName">full file path</param>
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
        /// Load icn_hooks_v object from file
        /// </summary>
        /// <param name="fileName">full file path</param>
        /// <param name="obj">Output icn_hooks_v object</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can load the file; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, out icn_hooks_v obj, out System.Exception exception)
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
        
        public static bool LoadFromFile(string fileName, out icn_hooks_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static icn_hooks_v LoadFromFile(string fileName)
        {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try
            {
                file = new System.IO.FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new System.IO.StreamReader(file);
                string xmlString = sr.ReadToEnd();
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
        
        #region Clone
        /// <summary>
        /// Clones current icn_hooks_v object
        /// </summary>
        /// <returns>icn_hooks_v object copy</returns>
        public virtual icn_hooks_v Clone()
        {
            return ((icn_hooks_v)(this.MemberwiseClone()));
        }
        #endregion
        
        #region Property Changed
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        
        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(typeof(icn_hooks_v));
                }
                return serializer;
            }
        }
	}
}
