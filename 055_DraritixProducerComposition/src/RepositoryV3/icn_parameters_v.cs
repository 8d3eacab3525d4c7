// Written from its callers in 054 (Utility's migrations from one version of the composition repository to the next), in
// the pattern of 055's generated classes; the first commit holds no schema for this version: its members are the ones
// that the migrations read or write, typed as the current repository's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Composition.RepositoryV3
{
	/// <summary>
	/// Holds one parameter row of this repository version, written inside icn_database_v as a
	/// repeated icn_parameters_v element with one child element per property.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_parameters_v: INotifyPropertyChanged 
	{
		public icn_parameters_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Setters call this only after a value has actually changed. The handler is read once into
		/// a local before it is tested and invoked.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public long prr_id {
			get {
				return this.prr_idField;
			}
			set {
				// Compares long values, so assigning the current id again raises no event.
				if ((this.prr_idField.Equals(value) != true)) {
					this.prr_idField = value;
					this.OnPropertyChanged("prr_id");
				}
			}
		}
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
		/// <summary>
		/// When the current code is non-null, the text is compared and an equal value is ignored.
		/// When it is null, every assignment raises, even null. The description, value and document
		/// property name setters use the same rule.
		/// </summary>
		public string prr_code {
			get {
				return this.prr_codeField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_codeField, null) != true)) {
					if ((this.prr_codeField.Equals(value) != true)) {
						this.prr_codeField = value;
						this.OnPropertyChanged("prr_code");
					}
				}
				else {
					this.prr_codeField = value;
					this.OnPropertyChanged("prr_code");
				}
			}
		}
		public string prr_description {
			get {
				return this.prr_descriptionField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_descriptionField, null) != true)) {
					if ((this.prr_descriptionField.Equals(value) != true)) {
						this.prr_descriptionField = value;
						this.OnPropertyChanged("prr_description");
					}
				}
				else {
					this.prr_descriptionField = value;
					this.OnPropertyChanged("prr_description");
				}
			}
		}
		/// <summary>
		/// Kept as a string whatever it represents. Nothing in this class parses, trims or checks
		/// the text.
		/// </summary>
		public string prr_value {
			get {
				return this.prr_valueField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_valueField, null) != true)) {
					if ((this.prr_valueField.Equals(value) != true)) {
						this.prr_valueField = value;
						this.OnPropertyChanged("prr_value");
					}
				}
				else {
					this.prr_valueField = value;
					this.OnPropertyChanged("prr_value");
				}
			}
		}
		public string prr_document_property_name {
			get {
				return this.prr_document_property_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_document_property_nameField, null) != true)) {
					if ((this.prr_document_property_nameField.Equals(value) != true)) {
						this.prr_document_property_nameField = value;
						this.OnPropertyChanged("prr_document_property_name");
					}
				}
				else {
					this.prr_document_property_nameField = value;
					this.OnPropertyChanged("prr_document_property_name");
				}
			}
		}
		/// <summary>
		/// prr_id and mdl_id start at 0, and the four strings start null, which XmlSerializer
		/// leaves out of the output.
		/// </summary>
		private long prr_idField;
		private long mdl_idField;
		private string prr_codeField;
		private string prr_descriptionField;
		private string prr_valueField;
		private string prr_document_property_nameField;
	}
}
