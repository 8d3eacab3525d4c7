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
	/// Holds one flat record of two long identifiers, eight strings and ten flags as
	/// XML-serializable properties. Each setter raises PropertyChanged through OnPropertyChanged
	/// when it stores a value that differs from the current one. The setters come in two shapes.
	/// Value types compare with Equals and stay silent on an equal value. Strings first check the
	/// stored field for null, because calling Equals on a null field would throw. No member reads
	/// another, so properties can be set in any order, and nothing validates what is stored.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_parameters_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor. It sets nothing, so a new record
		/// starts with both ids at 0, every string null and every flag false, and a first
		/// assignment that matches those defaults raises no event for the long and bool members.
		/// </summary>
		public icn_parameters_v() {}
		/// <summary>
		/// With no subscriber the field stays null and OnPropertyChanged does nothing.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// Copying the delegate to a local before the null test means a subscriber removed on
			// another thread between the test and the call cannot leave a null to invoke.
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				// Subscribers run synchronously on the setter's thread, so an exception thrown by
				// a handler propagates out of the property assignment after the new value is
				// already stored.
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public long prr_id {
			get {
				return this.prr_idField;
			}
			set {
				// long.Equals compares by value. For example, setting prr_id from 0 to 42 stores
				// it and raises "prr_id", while setting 42 again returns early with no event.
				if ((this.prr_idField.Equals(value) != true)) {
					this.prr_idField = value;
					// The literal must match the property name exactly; a binding listening for
					// "prr_id" misses the change if the property is renamed and this string is
					// not.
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
		public string prr_code {
			get {
				return this.prr_codeField;
			}
			set {
				// The null test on the stored field comes first because
				// prr_codeField.Equals(value) would throw NullReferenceException on a null field.
				// A null incoming value is fine on the right side: string.Equals returns false, so
				// the field is cleared with an event.
				if ((object.ReferenceEquals(this.prr_codeField, null) != true)) {
					// string.Equals is ordinal and case-sensitive: changing "ab" to "AB" raises
					// "prr_code", while assigning an equal string held in a different instance
					// does not.
					if ((this.prr_codeField.Equals(value) != true)) {
						this.prr_codeField = value;
						this.OnPropertyChanged("prr_code");
					}
				}
				else {
					// While the stored value is null, every assignment raises, including assigning
					// null again, so a record that keeps a null string reports each such write.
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
		public string prr_list_source {
			get {
				return this.prr_list_sourceField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_sourceField, null) != true)) {
					if ((this.prr_list_sourceField.Equals(value) != true)) {
						this.prr_list_sourceField = value;
						this.OnPropertyChanged("prr_list_source");
					}
				}
				else {
					this.prr_list_sourceField = value;
					this.OnPropertyChanged("prr_list_source");
				}
			}
		}
		public string prr_list_code_field {
			get {
				return this.prr_list_code_fieldField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_code_fieldField, null) != true)) {
					if ((this.prr_list_code_fieldField.Equals(value) != true)) {
						this.prr_list_code_fieldField = value;
						this.OnPropertyChanged("prr_list_code_field");
					}
				}
				else {
					this.prr_list_code_fieldField = value;
					this.OnPropertyChanged("prr_list_code_field");
				}
			}
		}
		public string prr_list_value_field {
			get {
				return this.prr_list_value_fieldField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_value_fieldField, null) != true)) {
					if ((this.prr_list_value_fieldField.Equals(value) != true)) {
						this.prr_list_value_fieldField = value;
						this.OnPropertyChanged("prr_list_value_field");
					}
				}
				else {
					this.prr_list_value_fieldField = value;
					this.OnPropertyChanged("prr_list_value_field");
				}
			}
		}
		public string prr_list_sort_expression {
			get {
				return this.prr_list_sort_expressionField;
			}
			set {
				if ((object.ReferenceEquals(this.prr_list_sort_expressionField, null) != true)) {
					if ((this.prr_list_sort_expressionField.Equals(value) != true)) {
						this.prr_list_sort_expressionField = value;
						this.OnPropertyChanged("prr_list_sort_expression");
					}
				}
				else {
					this.prr_list_sort_expressionField = value;
					this.OnPropertyChanged("prr_list_sort_expression");
				}
			}
		}
		/// <summary>
		/// Flags compare with bool.Equals; since a new record starts false, assigning false raises
		/// nothing and only the first true does.
		/// </summary>
		public bool prr_display_flag {
			get {
				return this.prr_display_flagField;
			}
			set {
				if ((this.prr_display_flagField.Equals(value) != true)) {
					this.prr_display_flagField = value;
					this.OnPropertyChanged("prr_display_flag");
				}
			}
		}
		/// <summary>
		/// Each prr_lock_* flag shares a suffix with one of the members above, but nothing in this
		/// class reads them; they are stored and notified like any other flag.
		/// </summary>
		public bool prr_lock_code {
			get {
				return this.prr_lock_codeField;
			}
			set {
				if ((this.prr_lock_codeField.Equals(value) != true)) {
					this.prr_lock_codeField = value;
					this.OnPropertyChanged("prr_lock_code");
				}
			}
		}
		public bool prr_lock_description {
			get {
				return this.prr_lock_descriptionField;
			}
			set {
				if ((this.prr_lock_descriptionField.Equals(value) != true)) {
					this.prr_lock_descriptionField = value;
					this.OnPropertyChanged("prr_lock_description");
				}
			}
		}
		public bool prr_lock_value {
			get {
				return this.prr_lock_valueField;
			}
			set {
				if ((this.prr_lock_valueField.Equals(value) != true)) {
					this.prr_lock_valueField = value;
					this.OnPropertyChanged("prr_lock_value");
				}
			}
		}
		public bool prr_lock_list_source {
			get {
				return this.prr_lock_list_sourceField;
			}
			set {
				if ((this.prr_lock_list_sourceField.Equals(value) != true)) {
					this.prr_lock_list_sourceField = value;
					this.OnPropertyChanged("prr_lock_list_source");
				}
			}
		}
		public bool prr_lock_list_code_field {
			get {
				return this.prr_lock_list_code_fieldField;
			}
			set {
				if ((this.prr_lock_list_code_fieldField.Equals(value) != true)) {
					this.prr_lock_list_code_fieldField = value;
					this.OnPropertyChanged("prr_lock_list_code_field");
				}
			}
		}
		public bool prr_lock_list_value_field {
			get {
				return this.prr_lock_list_value_fieldField;
			}
			set {
				if ((this.prr_lock_list_value_fieldField.Equals(value) != true)) {
					this.prr_lock_list_value_fieldField = value;
					this.OnPropertyChanged("prr_lock_list_value_field");
				}
			}
		}
		public bool prr_lock_list_sort_expression {
			get {
				return this.prr_lock_list_sort_expressionField;
			}
			set {
				if ((this.prr_lock_list_sort_expressionField.Equals(value) != true)) {
					this.prr_lock_list_sort_expressionField = value;
					this.OnPropertyChanged("prr_lock_list_sort_expression");
				}
			}
		}
		public bool prr_lock_display_flag {
			get {
				return this.prr_lock_display_flagField;
			}
			set {
				if ((this.prr_lock_display_flagField.Equals(value) != true)) {
					this.prr_lock_display_flagField = value;
					this.OnPropertyChanged("prr_lock_display_flag");
				}
			}
		}
		/// <summary>
		/// XmlSerializer ignores these private fields and writes the public properties, each as an
		/// element named after the property, so renaming a property changes the XML it reads and
		/// writes.
		/// </summary>
		private long prr_idField;
		private long mdl_idField;
		private string prr_codeField;
		private string prr_descriptionField;
		private string prr_valueField;
		private string prr_list_sourceField;
		private string prr_list_code_fieldField;
		private string prr_list_value_fieldField;
		private string prr_list_sort_expressionField;
		private bool prr_display_flagField;
		private bool prr_lock_codeField;
		private bool prr_lock_descriptionField;
		private bool prr_lock_valueField;
		private bool prr_lock_list_sourceField;
		private bool prr_lock_list_code_fieldField;
		private bool prr_lock_list_value_fieldField;
		private bool prr_lock_list_sort_expressionField;
		private bool prr_lock_display_flagField;
	}
}
