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
	/// Holds one block row as twenty XML-serializable properties: two long ids, eight strings, the
	/// blk_active_flag bool and nine blk_lock_ bools, one for each string and one for the active
	/// flag. A lock flag and its value are paired by name only, and setting one never reads or
	/// changes the other. Each setter stores the value and raises PropertyChanged with the
	/// property's own name only when the new value differs. Each XML element is named after its
	/// property.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_blocks_v: INotifyPropertyChanged 
	{
		public icn_blocks_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Copies the delegate to a local, so the null test and the invocation act on the same
		/// subscriber list. With no subscriber the call does nothing, which is the case during
		/// deserialization into a freshly built instance.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public long blk_id {
			get {
				return this.blk_idField;
			}
			set {
				// Value comparison on long: a new block holds 0, so assigning 0 is silent and
				// assigning 7 raises "blk_id".
				if ((this.blk_idField.Equals(value) != true)) {
					this.blk_idField = value;
					this.OnPropertyChanged("blk_id");
				}
			}
		}
		public long mdl_id {
			get {
				return this.mdl_idField;
			}
			set {
				// Shares the name and type of icn_models_v.mdl_id, but nothing in this class
				// checks that a model with this id exists. A caller that moves blocks between
				// models must keep it consistent itself.
				if ((this.mdl_idField.Equals(value) != true)) {
					this.mdl_idField = value;
					this.OnPropertyChanged("mdl_id");
				}
			}
		}
		public string blk_code {
			get {
				return this.blk_codeField;
			}
			set {
				// Ordinal string comparison: from "ORD", setting "ord" raises and setting "ORD"
				// again does not. Setting null over a value stores it and raises, because
				// Equals(null) is false. Once the field is null, the else branch stores and raises
				// on every set, even null again. The other seven string properties use the same
				// two-branch test.
				if ((object.ReferenceEquals(this.blk_codeField, null) != true)) {
					if ((this.blk_codeField.Equals(value) != true)) {
						this.blk_codeField = value;
						this.OnPropertyChanged("blk_code");
					}
				}
				else {
					this.blk_codeField = value;
					this.OnPropertyChanged("blk_code");
				}
			}
		}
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
		/// <summary>
		/// Held as plain text, which this class neither parses nor checks. Any character
		/// difference, even in whitespace, counts as a change and raises the event.
		/// </summary>
		public string blk_select_business_object {
			get {
				return this.blk_select_business_objectField;
			}
			set {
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
		/// <summary>
		/// Kept apart from blk_select_filter_clause and blk_select_ordering_clause. Nothing here
		/// joins the three strings, so a caller that needs them together has to combine them.
		/// </summary>
		public string blk_select_clause {
			get {
				return this.blk_select_clauseField;
			}
			set {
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
		/// <summary>
		/// A null comment is left out of the XML by XmlSerializer and reads back as null, since the
		/// backing field starts null.
		/// </summary>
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
		/// <summary>
		/// Starts false, so a block created by the constructor and never set serializes with
		/// blk_active_flag false.
		/// </summary>
		public bool blk_active_flag {
			get {
				return this.blk_active_flagField;
			}
			set {
				if ((this.blk_active_flagField.Equals(value) != true)) {
					this.blk_active_flagField = value;
					this.OnPropertyChanged("blk_active_flag");
				}
			}
		}
		/// <summary>
		/// Each lock flag uses the same value test as the ids: false by default, and only a real
		/// change between true and false raises the event.
		/// </summary>
		public bool blk_lock_code {
			get {
				return this.blk_lock_codeField;
			}
			set {
				if ((this.blk_lock_codeField.Equals(value) != true)) {
					this.blk_lock_codeField = value;
					this.OnPropertyChanged("blk_lock_code");
				}
			}
		}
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
		/// <summary>
		/// Lock for blk_active_flag, matched by name only; changing it leaves blk_active_flag as it
		/// was.
		/// </summary>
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
		/// <summary>
		/// Backing fields for the twenty properties above. Their declaration order has no effect on
		/// the XML, which XmlSerializer builds from the public properties.
		/// </summary>
		private long blk_idField;
		private long mdl_idField;
		private string blk_codeField;
		private string blk_label_singularField;
		private string blk_label_pluralField;
		private string blk_select_business_objectField;
		private string blk_select_clauseField;
		private string blk_select_filter_clauseField;
		private string blk_select_ordering_clauseField;
		private string blk_commentField;
		private bool blk_active_flagField;
		private bool blk_lock_codeField;
		private bool blk_lock_label_singularField;
		private bool blk_lock_label_pluralField;
		private bool blk_lock_select_business_objectField;
		private bool blk_lock_select_clauseField;
		private bool blk_lock_select_filter_clauseField;
		private bool blk_lock_select_ordering_clauseField;
		private bool blk_lock_active_flagField;
		private bool blk_lock_commentField;
	}
}
