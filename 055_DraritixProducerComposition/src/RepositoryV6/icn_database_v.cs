// Written from its callers in 054 (Utility's migrations from one version of the composition repository to the next), in
// the pattern of 055's generated classes; the first commit holds no schema for this version: its members are the ones
// that the migrations read or write, typed as the current repository's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Composition.RepositoryV6
{
	/// <summary>
	/// Holds seven lists of record objects and converts the whole set to and from one XML string.
	/// Serialize and both Deserialize overloads share one lazily built XmlSerializer for this type.
	/// The string overload of Deserialize does the work, and the try-style overload wraps it to
	/// return a flag instead of throwing. Each list property raises PropertyChanged only when the
	/// list reference itself is replaced, not when items are added to or removed from it.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_database_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// Shared by every instance and both static Deserialize methods; the Serializer property
		/// fills it on first use.
		/// </summary>
		private static XmlSerializer _serializer;
		/// <summary>
		/// Starting with seven empty lists lets callers Add straight away without null checks; an
		/// empty list writes no elements.
		/// </summary>
		public icn_database_v() { this.modelsField = new List<icn_models_v>(); this.blocksField = new List<icn_blocks_v>(); this.fieldsField = new List<icn_fields_v>(); this.parametersField = new List<icn_parameters_v>(); this.hooksField = new List<icn_hooks_v>(); this.propertiesField = new List<icn_properties_v>(); this.resourcesField = new List<icn_resources_v>(); }
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public virtual string Serialize() {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            try {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // Serialize leaves the position at the end of the stream, so it is rewound to the
                // start; without this, ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
			finally {
                // The null tests cover a failure before a reader or stream exists, such as
                // Serialize throwing, so the finally block does not itself throw and hide the
                // original exception.
                if (!object.ReferenceEquals(streamReader, null)) streamReader.Dispose();
                if (!object.ReferenceEquals(memoryStream, null)) memoryStream.Dispose();
            }
        }

		/// <summary>
		/// Any exception is caught and handed back. For example, a null xml makes the StringReader
		/// constructor throw ArgumentNullException, and this returns false with obj null and
		/// exception set.
		/// </summary>
		public static Boolean Deserialize(string xml, out icn_database_v obj, out System.Exception exception) {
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

		public static icn_database_v Deserialize(string xml) {
            StringReader stringReader = null;
            try {
                stringReader = new StringReader(xml);
                // The root element must be named icn_database_v with no namespace, as XmlRoot
                // sets. XmlSerializer reports malformed or mismatched XML as
                // InvalidOperationException, which propagates from here.
                return ((icn_database_v) Serializer.Deserialize(XmlReader.Create(stringReader)));
            }
			finally {
                if (!object.ReferenceEquals(stringReader, null)) stringReader.Dispose();
            }
        }

		private static XmlSerializer Serializer {
			get {
				// Building an XmlSerializer is costly, so the first call creates it and later
				// calls return the cached instance.
				if (!object.ReferenceEquals(_serializer, null)) return _serializer;
				_serializer = new XmlSerializer(typeof(icn_database_v));
				return _serializer;
			}
		}
		/// <summary>
		/// With no wrapping element, each model is written as a repeated icn_models_v element
		/// directly under the root. Order 0 to 6 places all models first, then blocks, fields,
		/// parameters, hooks, properties and resources.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("icn_models_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
		public List<icn_models_v> models {
			get {
				return this.modelsField;
			}
			set {
				if ((object.ReferenceEquals(this.modelsField, null) != true)) {
					// List.Equals is reference equality, so assigning a different list with
					// identical contents still raises "models", while assigning the same list
					// object again does not.
					if ((this.modelsField.Equals(value) != true)) {
						this.modelsField = value;
						this.OnPropertyChanged("models");
					}
				}
				else {
					// When the stored list is null, the Equals call is skipped, so any assignment
					// raises, even null again.
					this.modelsField = value;
					this.OnPropertyChanged("models");
				}
			}
		}
		[System.Xml.Serialization.XmlElementAttribute("icn_blocks_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
		public List<icn_blocks_v> blocks {
			get {
				return this.blocksField;
			}
			set {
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
		[System.Xml.Serialization.XmlElementAttribute("icn_fields_v", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
		public List<icn_fields_v> fields {
			get {
				return this.fieldsField;
			}
			set {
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
		/// <summary>
		/// Backing storage for the seven lists; XmlSerializer reaches them only through the public
		/// properties.
		/// </summary>
		private List<icn_models_v> modelsField;
		private List<icn_blocks_v> blocksField;
		private List<icn_fields_v> fieldsField;
		private List<icn_parameters_v> parametersField;
		private List<icn_hooks_v> hooksField;
		private List<icn_properties_v> propertiesField;
		private List<icn_resources_v> resourcesField;
	}
}
