// Written from its callers in 054 (Utility's migrations from one version of the composition repository to the next), in
// the pattern of 055's generated classes; the first commit holds no schema for this version: its members are the ones
// that the migrations read or write, typed as the current repository's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Composition.RepositoryV5
{
	/// <summary>
	/// Holds one flat record of two long identifiers, three strings and three flags, each exposed
	/// as an XML-serializable property. Each setter stores a differing value and then raises
	/// PropertyChanged with the property's name; equal values change nothing and raise nothing.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_properties_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// A new record starts with ids at 0, strings null and flags false. XmlSerializer calls
		/// this constructor before filling in whatever elements the XML contains, so absent
		/// elements keep those defaults.
		/// </summary>
		public icn_properties_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// The local copy keeps the null test and the call on the same delegate even if the
			// event is unsubscribed concurrently.
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public long ppy_id {
			get {
				return this.ppy_idField;
			}
			set {
				if ((this.ppy_idField.Equals(value) != true)) {
					this.ppy_idField = value;
					this.OnPropertyChanged("ppy_id");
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
		public string ppy_name {
			get {
				return this.ppy_nameField;
			}
			set {
				// The stored name is tested for null before Equals is called on it. Once it is
				// non-null, assigning the same text again, such as "x" over "x", raises nothing,
				// but assigning null clears it and raises "ppy_name".
				if ((object.ReferenceEquals(this.ppy_nameField, null) != true)) {
					if ((this.ppy_nameField.Equals(value) != true)) {
						this.ppy_nameField = value;
						this.OnPropertyChanged("ppy_name");
					}
				}
				else {
					this.ppy_nameField = value;
					this.OnPropertyChanged("ppy_name");
				}
			}
		}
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
		/// <summary>
		/// The three lock flags match the three string members by suffix, yet this class never
		/// consults them; setting one does not stop the matching string from being written.
		/// </summary>
		public bool ppy_lock_name {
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
		/// <summary>
		/// Only the public properties take part in XML serialization; these fields are the storage
		/// behind them.
		/// </summary>
		private long ppy_idField;
		private long mdl_idField;
		private string ppy_nameField;
		private string ppy_descriptionField;
		private string ppy_expressionField;
		private bool ppy_lock_nameField;
		private bool ppy_lock_descriptionField;
		private bool ppy_lock_expressionField;
	}
}
