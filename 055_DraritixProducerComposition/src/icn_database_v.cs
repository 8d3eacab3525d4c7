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
	/// Holds seven lists of composition rows under one XML root and moves that document between
	/// this object, a string and a file. All serialization goes through one lazily built
	/// XmlSerializer. Serialize writes into a memory stream and reads it back as text, SaveToFile
	/// writes that text to disk, and LoadFromFile reads a file's text and passes it to
	/// Deserialize(string). The Boolean overloads wrap the throwing ones and turn any exception
	/// into false plus an out value. Each list setter raises PropertyChanged only when a different
	/// list instance is assigned.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_database_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// Each list starts as an empty instance, so callers can Add rows without a null check, and
		/// an unfilled list writes no elements.
		/// </summary>
		public icn_database_v() { this.modelsField = new List<icn_models_v>(); this.blocksField = new List<icn_blocks_v>(); this.fieldsField = new List<icn_fields_v>(); this.parametersField = new List<icn_parameters_v>(); this.hooksField = new List<icn_hooks_v>(); this.propertiesField = new List<icn_properties_v>(); this.resourcesField = new List<icn_resources_v>(); }
	#region Parameter  members 
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// Copying the delegate to a local first means a handler removed on another thread
			// between the check and the call cannot leave a null delegate to invoke.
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
            // Both streams start null so the finally block disposes only what was created; if the
            // serializer throws, only the memory stream exists to dispose.
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // After writing, the position sits at the end of the bytes; without this rewind
                // ReadToEnd would return an empty string.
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

		public static Boolean Deserialize(string xml, out icn_database_v obj, out System.Exception exception) {
			// Both outs are set before the try, so on failure obj stays null, exception holds the
			// cause and nothing is rethrown.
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

		public static Boolean Deserialize(string xml, out icn_database_v obj) {
			// The exception is discarded here, so the caller learns only success or failure.
			System.Exception exception = null;
			return Deserialize(xml, out obj, out exception);
		}

		public static icn_database_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                // A null xml argument makes the StringReader constructor throw before any parsing.
                stringReader = new StringReader(xml);
                // Text that is not well-formed, or whose root element is not icn_database_v, makes
                // the serializer throw InvalidOperationException.
                return ((icn_database_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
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
                // Serializing before the file is opened means a serializer failure leaves an
                // existing file untouched.
                string xmlString = Serialize();
                FileInfo xmlFile = new FileInfo(fileName);
                // CreateText creates the file or truncates an existing one and writes UTF-8.
                streamWriter = xmlFile.CreateText();
                // WriteLine adds a line terminator, so the file holds the Serialize result plus
                // one trailing newline.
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

		public static Boolean LoadFromFile(string fileName, out icn_database_v obj, out System.Exception exception) {
			// A missing file, a read error or bad XML all end with obj null and a false result.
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

		public static Boolean LoadFromFile(string fileName, out icn_database_v obj) {
			System.Exception exception = null;
			return LoadFromFile(fileName, out obj, out exception);
		}

		public static icn_database_v LoadFromFile(string fileName) {
            FileStream file = null;
            StreamReader sr = null;
            try {
                // FileMode.Open throws when the file does not exist; read-only access lets a
                // read-only file load.
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file);
                // The whole file is read into memory and parsed through Deserialize(string), so
                // file and string loading share one parsing path.
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();

                return Deserialize(xmlString);
            }
			finally
            {
                // On the normal path both are already closed; these calls matter only when reading
                // throws.
                if (!object.ReferenceEquals(file, null)) file.Dispose();
                if (!object.ReferenceEquals(sr, null)) sr.Dispose();
            }
        }

		/// <summary>
		/// Creates a shallow copy of the current Entity
		/// </summary>
		/// <returns>copy of the current Entity</returns>

		public virtual icn_database_v Clone() {
			// MemberwiseClone copies references, so the copy shares all seven lists with the
			// original (a row added through one shows in the other) and also carries over the
			// PropertyChanged subscribers.
			return ((icn_database_v) MemberwiseClone());
		}
		#region IXmlSerializable Members
		#endregion
		#endregion
	#endregion
    #region Parameters area
	#region icn_database_v Members
		private static XmlSerializer Serializer {
			get {
				// The serializer is built on the first serialize or deserialize call and reused
				// after that, because constructing an XmlSerializer is costly.
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_database_v));
				return _serializer;
			}
		}
	#endregion
	#region Parameter Methods

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_models_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public List<icn_models_v> models {
			// Each row is written as its own icn_models_v element directly under the root, with no
			// wrapping element, and Order 0 places these first. The getter returns the live list,
			// so adding or removing rows raises no event.
			get {
				return this.modelsField;
			}
			set {
				// List<T> does not override Equals, so this compares instances. Assigning the same
				// list raises nothing, while a different list with identical rows, or null,
				// replaces it and raises "models". When the field is null, any assignment raises,
				// even null again.
				if ((object.ReferenceEquals(this.modelsField, null) != true)) {
					if ((this.modelsField.Equals(value) != true)) {
						this.modelsField = value;
						this.OnPropertyChanged("models");
					}
				}
				else {
					this.modelsField = value;
					this.OnPropertyChanged("models");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_blocks_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
		public List<icn_blocks_v> blocks {
			get {
				return this.blocksField;
			}
			set {
				// Same instance comparison as models; blocks rows follow the models rows in the
				// output.
				if ((object.ReferenceEquals(this.blocksField, null) != true)) {
					if ((this.blocksField.Equals(value) != true)) {
						this.blocksField = value;
						this.OnPropertyChanged("blocks");
					}
				}
				else {
					this.blocksField = value;
					this.OnPropertyChanged("blocks");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_fields_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
		public List<icn_fields_v> fields {
			get {
				return this.fieldsField;
			}
			set {
				// Same instance comparison; each fields row is an icn_fields_v element in third
				// position.
				if ((object.ReferenceEquals(this.fieldsField, null) != true)) {
					if ((this.fieldsField.Equals(value) != true)) {
						this.fieldsField = value;
						this.OnPropertyChanged("fields");
					}
				}
				else {
					this.fieldsField = value;
					this.OnPropertyChanged("fields");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_parameters_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
		public List<icn_parameters_v> parameters {
			get {
				return this.parametersField;
			}
			set {
				if ((object.ReferenceEquals(this.parametersField, null) != true)) {
					if ((this.parametersField.Equals(value) != true)) {
						this.parametersField = value;
						this.OnPropertyChanged("parameters");
					}
				}
				else {
					this.parametersField = value;
					this.OnPropertyChanged("parameters");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_hooks_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
		public List<icn_hooks_v> hooks {
			get {
				return this.hooksField;
			}
			set {
				if ((object.ReferenceEquals(this.hooksField, null) != true)) {
					if ((this.hooksField.Equals(value) != true)) {
						this.hooksField = value;
						this.OnPropertyChanged("hooks");
					}
				}
				else {
					this.hooksField = value;
					this.OnPropertyChanged("hooks");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_properties_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
		public List<icn_properties_v> properties {
			get {
				return this.propertiesField;
			}
			set {
				if ((object.ReferenceEquals(this.propertiesField, null) != true)) {
					if ((this.propertiesField.Equals(value) != true)) {
						this.propertiesField = value;
						this.OnPropertyChanged("properties");
					}
				}
				else {
					this.propertiesField = value;
					this.OnPropertyChanged("properties");
				}
			}
		}
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("icn_resources_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
		public List<icn_resources_v> resources {
			get {
				return this.resourcesField;
			}
			set {
				if ((object.ReferenceEquals(this.resourcesField, null) != true)) {
					if ((this.resourcesField.Equals(value) != true)) {
						this.resourcesField = value;
						this.OnPropertyChanged("resources");
					}
				}
				else {
					this.resourcesField = value;
					this.OnPropertyChanged("resources");
				}
			}
		}
	#endregion
		/// <summary>
		/// EditorBrowsableState.Never hides the backing fields from editor completion; the public
		/// properties are the access path.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_models_v> modelsField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_blocks_v> blocksField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_fields_v> fieldsField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_parameters_v> parametersField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_hooks_v> hooksField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_properties_v> propertiesField;
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private List<icn_resources_v> resourcesField;
		#region Parameters property
		/// <summary>
		/// This cache is static per class, so icn_fields_v and the other row classes each keep
		/// their own serializer.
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
