// Written from its callers in 054 (Utility's migrations from one version of the composition repository to the next), in
// the pattern of 055's generated classes; the first commit holds no schema for this version: its members are the ones
// that the migrations read or write, typed as the current repository's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Composition.RepositoryV7
{
	/// <summary>
	/// Holds one resource record as two long, three string and four bool properties plus
	/// rse_language of type icn_resources_vRse_language, each on a private field and raising
	/// PropertyChanged only on a changed value; XmlSerializer reads or writes it under a root
	/// element icn_resources_v with no namespace.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_resources_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer requires this public parameterless constructor; the fields keep their
		/// defaults until a setter runs.
		/// </summary>
		public icn_resources_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Public and virtual, so callers and subclasses can raise or intercept notifications for
		/// any name.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public long rse_id {
			get {
				return this.rse_idField;
			}
			set {
				// Assigning the same long again raises nothing; 12 over 10 stores 12 and raises
				// one "rse_id" event.
				if ((this.rse_idField.Equals(value) != true)) {
					this.rse_idField = value;
					this.OnPropertyChanged("rse_id");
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
		public string rse_description {
			get {
				return this.rse_descriptionField;
			}
			set {
				// The null test protects the Equals call; with text present the comparison is
				// ordinal, so "Name" over "name" notifies and an identical string does not.
				if ((object.ReferenceEquals(this.rse_descriptionField, null) != true)) {
					if ((this.rse_descriptionField.Equals(value) != true)) {
						this.rse_descriptionField = value;
						this.OnPropertyChanged("rse_description");
					}
				}
				else {
					// With a null field the assignment is stored and reported unconditionally.
					this.rse_descriptionField = value;
					this.OnPropertyChanged("rse_description");
				}
			}
		}
		public icn_resources_vRse_language rse_language {
			get {
				return this.rse_languageField;
			}
			set {
				// Compared through the Equals of icn_resources_vRse_language, the same way as the
				// long and bool properties, so only a value that Equals reports as different
				// notifies.
				if ((this.rse_languageField.Equals(value) != true)) {
					this.rse_languageField = value;
					this.OnPropertyChanged("rse_language");
				}
			}
		}
		public string rse_name {
			get {
				return this.rse_nameField;
			}
			set {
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
		public string rse_value {
			get {
				return this.rse_valueField;
			}
			set {
				// rse_value follows the same rule as rse_name; the two are stored and reported
				// independently.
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
		public bool rse_lock_description {
			get {
				return this.rse_lock_descriptionField;
			}
			set {
				if ((this.rse_lock_descriptionField.Equals(value) != true)) {
					this.rse_lock_descriptionField = value;
					this.OnPropertyChanged("rse_lock_description");
				}
			}
		}
		/// <summary>
		/// rse_lock_language pairs by name with rse_language, but the setter only stores the flag;
		/// rse_language stays writable whatever it holds.
		/// </summary>
		public bool rse_lock_language {
			get {
				return this.rse_lock_languageField;
			}
			set {
				if ((this.rse_lock_languageField.Equals(value) != true)) {
					this.rse_lock_languageField = value;
					this.OnPropertyChanged("rse_lock_language");
				}
			}
		}
		public bool rse_lock_name {
			get {
				return this.rse_lock_nameField;
			}
			set {
				if ((this.rse_lock_nameField.Equals(value) != true)) {
					this.rse_lock_nameField = value;
					this.OnPropertyChanged("rse_lock_name");
				}
			}
		}
		public bool rse_lock_value {
			get {
				return this.rse_lock_valueField;
			}
			set {
				if ((this.rse_lock_valueField.Equals(value) != true)) {
					this.rse_lock_valueField = value;
					this.OnPropertyChanged("rse_lock_value");
				}
			}
		}
		private long rse_idField;
		private long mdl_idField;
		private string rse_descriptionField;
		/// <summary>
		/// Holds the default of icn_resources_vRse_language until the setter assigns a value.
		/// </summary>
		private icn_resources_vRse_language rse_languageField;
		private string rse_nameField;
		private string rse_valueField;
		private bool rse_lock_descriptionField;
		private bool rse_lock_languageField;
		private bool rse_lock_nameField;
		private bool rse_lock_valueField;
	}
}
