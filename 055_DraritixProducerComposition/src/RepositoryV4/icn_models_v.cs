// Written from its callers in 054 (Utility's migrations from one version of the composition repository to the next), in
// the pattern of 055's generated classes; the first commit holds no schema for this version: its members are the ones
// that the migrations read or write, typed as the current repository's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Composition.RepositoryV4
{
	/// <summary>
	/// XmlSerializer writes this type as a root element named icn_models_v with no namespace, or as
	/// an xsi:nil element when the instance is null. Every public property is written as a child
	/// element named exactly like the property.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_models_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor. A new instance holds 0 in
		/// both longs, false in all ten lock flags, and null in every string, nullable date and
		/// nullable long.
		/// </summary>
		public icn_models_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Every setter below reports its change here under a hard-coded property name. If a
		/// property is renamed, its string must be renamed with it, or bound listeners stop seeing
		/// that property change. Because the method is virtual, a subclass can see or suppress each
		/// notification.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			// The local copy keeps the null test and the invocation working on the same delegate,
			// even if a listener unsubscribes concurrently.
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// The field starts at 0 and the setter compares with Int64.Equals. Assigning 0 to a fresh
		/// instance therefore raises nothing, so a listener cannot tell an explicit 0 from a value
		/// that was never set.
		/// </summary>
		public long mdl_repository_version {
			get {
				return this.mdl_repository_versionField;
			}
			set {
				if ((this.mdl_repository_versionField.Equals(value) != true)) {
					this.mdl_repository_versionField = value;
					this.OnPropertyChanged("mdl_repository_version");
				}
			}
		}
		/// <summary>
		/// This property has the same name and type as mdl_id on icn_parameters_v and icn_blocks_v,
		/// so all three classes read and write it as an element called mdl_id.
		/// </summary>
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
		public string mdl_code {
			get {
				return this.mdl_codeField;
			}
			set {
				// While the field is null, every assignment stores and notifies. After that,
				// string.Equals filters out assignments of identical text, comparing ordinally and
				// case-sensitively.
				if ((object.ReferenceEquals(this.mdl_codeField, null) != true)) {
					if ((this.mdl_codeField.Equals(value) != true)) {
						this.mdl_codeField = value;
						this.OnPropertyChanged("mdl_code");
					}
				}
				else {
					// Trace on a new instance: mdl_code = null notifies through this branch, and
					// mdl_code = "X" notifies here too. A second "X" is stopped by the Equals test
					// above, and mdl_code = null notifies because "X".Equals(null) is false.
					this.mdl_codeField = value;
					this.OnPropertyChanged("mdl_code");
				}
			}
		}
		public string mdl_name {
			get {
				return this.mdl_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_nameField, null) != true)) {
					if ((this.mdl_nameField.Equals(value) != true)) {
						this.mdl_nameField = value;
						this.OnPropertyChanged("mdl_name");
					}
				}
				else {
					this.mdl_nameField = value;
					this.OnPropertyChanged("mdl_name");
				}
			}
		}
		public string mdl_version {
			get {
				return this.mdl_versionField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_versionField, null) != true)) {
					if ((this.mdl_versionField.Equals(value) != true)) {
						this.mdl_versionField = value;
						this.OnPropertyChanged("mdl_version");
					}
				}
				else {
					this.mdl_versionField = value;
					this.OnPropertyChanged("mdl_version");
				}
			}
		}
		public string mdl_description {
			get {
				return this.mdl_descriptionField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_descriptionField, null) != true)) {
					if ((this.mdl_descriptionField.Equals(value) != true)) {
						this.mdl_descriptionField = value;
						this.OnPropertyChanged("mdl_description");
					}
				}
				else {
					this.mdl_descriptionField = value;
					this.OnPropertyChanged("mdl_description");
				}
			}
		}
		public string mdl_copyright {
			get {
				return this.mdl_copyrightField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_copyrightField, null) != true)) {
					if ((this.mdl_copyrightField.Equals(value) != true)) {
						this.mdl_copyrightField = value;
						this.OnPropertyChanged("mdl_copyright");
					}
				}
				else {
					this.mdl_copyrightField = value;
					this.OnPropertyChanged("mdl_copyright");
				}
			}
		}
		public string mdl_comment {
			get {
				return this.mdl_commentField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_commentField, null) != true)) {
					if ((this.mdl_commentField.Equals(value) != true)) {
						this.mdl_commentField = value;
						this.OnPropertyChanged("mdl_comment");
					}
				}
				else {
					this.mdl_commentField = value;
					this.OnPropertyChanged("mdl_comment");
				}
			}
		}
		public string mdl_company {
			get {
				return this.mdl_companyField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_companyField, null) != true)) {
					if ((this.mdl_companyField.Equals(value) != true)) {
						this.mdl_companyField = value;
						this.OnPropertyChanged("mdl_company");
					}
				}
				else {
					this.mdl_companyField = value;
					this.OnPropertyChanged("mdl_company");
				}
			}
		}
		public string mdl_author {
			get {
				return this.mdl_authorField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_authorField, null) != true)) {
					if ((this.mdl_authorField.Equals(value) != true)) {
						this.mdl_authorField = value;
						this.OnPropertyChanged("mdl_author");
					}
				}
				else {
					this.mdl_authorField = value;
					this.OnPropertyChanged("mdl_author");
				}
			}
		}
		public string mdl_password_edit_model {
			get {
				return this.mdl_password_edit_modelField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_password_edit_modelField, null) != true)) {
					if ((this.mdl_password_edit_modelField.Equals(value) != true)) {
						this.mdl_password_edit_modelField = value;
						this.OnPropertyChanged("mdl_password_edit_model");
					}
				}
				else {
					this.mdl_password_edit_modelField = value;
					this.OnPropertyChanged("mdl_password_edit_model");
				}
			}
		}
		public string mdl_last_opened_by {
			get {
				return this.mdl_last_opened_byField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_opened_byField, null) != true)) {
					if ((this.mdl_last_opened_byField.Equals(value) != true)) {
						this.mdl_last_opened_byField = value;
						this.OnPropertyChanged("mdl_last_opened_by");
					}
				}
				else {
					this.mdl_last_opened_byField = value;
					this.OnPropertyChanged("mdl_last_opened_by");
				}
			}
		}
		/// <summary>
		/// This member is plain text, separate from mdl_date_last_opened. It is stored and compared
		/// exactly as given, never parsed, and setting either member leaves the other untouched.
		/// </summary>
		public string mdl_last_opened_on {
			get {
				return this.mdl_last_opened_onField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_opened_onField, null) != true)) {
					if ((this.mdl_last_opened_onField.Equals(value) != true)) {
						this.mdl_last_opened_onField = value;
						this.OnPropertyChanged("mdl_last_opened_on");
					}
				}
				else {
					this.mdl_last_opened_onField = value;
					this.OnPropertyChanged("mdl_last_opened_on");
				}
			}
		}
		public System.Nullable<System.DateTime> mdl_date_last_opened {
			get {
				return this.mdl_date_last_openedField;
			}
			set {
				// Nullable<DateTime>.Equals ends in DateTime.Equals, which compares ticks and
				// ignores Kind. Assigning a Utc value with the same ticks as the current Local
				// value raises nothing, and the stored value keeps its Local kind.
				if ((this.mdl_date_last_openedField.Equals(value) != true)) {
					this.mdl_date_last_openedField = value;
					this.OnPropertyChanged("mdl_date_last_opened");
				}
			}
		}
		public string mdl_last_updated_by {
			get {
				return this.mdl_last_updated_byField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_updated_byField, null) != true)) {
					if ((this.mdl_last_updated_byField.Equals(value) != true)) {
						this.mdl_last_updated_byField = value;
						this.OnPropertyChanged("mdl_last_updated_by");
					}
				}
				else {
					this.mdl_last_updated_byField = value;
					this.OnPropertyChanged("mdl_last_updated_by");
				}
			}
		}
		public string mdl_last_updated_on {
			get {
				return this.mdl_last_updated_onField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_last_updated_onField, null) != true)) {
					if ((this.mdl_last_updated_onField.Equals(value) != true)) {
						this.mdl_last_updated_onField = value;
						this.OnPropertyChanged("mdl_last_updated_on");
					}
				}
				else {
					this.mdl_last_updated_onField = value;
					this.OnPropertyChanged("mdl_last_updated_on");
				}
			}
		}
		public System.Nullable<System.DateTime> mdl_date_last_updated {
			get {
				return this.mdl_date_last_updatedField;
			}
			set {
				// The same tick-only comparison applies here. Null over null is silent, and any
				// date over null notifies.
				if ((this.mdl_date_last_updatedField.Equals(value) != true)) {
					this.mdl_date_last_updatedField = value;
					this.OnPropertyChanged("mdl_date_last_updated");
				}
			}
		}
		public string mdl_instructions {
			get {
				return this.mdl_instructionsField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_instructionsField, null) != true)) {
					if ((this.mdl_instructionsField.Equals(value) != true)) {
						this.mdl_instructionsField = value;
						this.OnPropertyChanged("mdl_instructions");
					}
				}
				else {
					this.mdl_instructionsField = value;
					this.OnPropertyChanged("mdl_instructions");
				}
			}
		}
		/// <summary>
		/// Null and 0 are different values here. Assigning 0 over the initial null notifies,
		/// because Nullable.Equals returns false when one side has no value and the other holds 0.
		/// </summary>
		public System.Nullable<long> mdl_document_id {
			get {
				return this.mdl_document_idField;
			}
			set {
				if ((this.mdl_document_idField.Equals(value) != true)) {
					this.mdl_document_idField = value;
					this.OnPropertyChanged("mdl_document_id");
				}
			}
		}
		/// <summary>
		/// Only this field changes when this setter runs. It is not kept in step with
		/// mdl_document_id, so the two can disagree.
		/// </summary>
		public string mdl_document_name {
			get {
				return this.mdl_document_nameField;
			}
			set {
				if ((object.ReferenceEquals(this.mdl_document_nameField, null) != true)) {
					if ((this.mdl_document_nameField.Equals(value) != true)) {
						this.mdl_document_nameField = value;
						this.OnPropertyChanged("mdl_document_name");
					}
				}
				else {
					this.mdl_document_nameField = value;
					this.OnPropertyChanged("mdl_document_name");
				}
			}
		}
		/// <summary>
		/// Like the other nine lock flags, this starts false, so assigning false to a fresh
		/// instance raises nothing. Each flag reports only under its own name and never touches the
		/// string property it shares a suffix with.
		/// </summary>
		public bool mdl_lock_author {
			get {
				return this.mdl_lock_authorField;
			}
			set {
				if ((this.mdl_lock_authorField.Equals(value) != true)) {
					this.mdl_lock_authorField = value;
					this.OnPropertyChanged("mdl_lock_author");
				}
			}
		}
		public bool mdl_lock_code {
			get {
				return this.mdl_lock_codeField;
			}
			set {
				if ((this.mdl_lock_codeField.Equals(value) != true)) {
					this.mdl_lock_codeField = value;
					this.OnPropertyChanged("mdl_lock_code");
				}
			}
		}
		public bool mdl_lock_comment {
			get {
				return this.mdl_lock_commentField;
			}
			set {
				if ((this.mdl_lock_commentField.Equals(value) != true)) {
					this.mdl_lock_commentField = value;
					this.OnPropertyChanged("mdl_lock_comment");
				}
			}
		}
		public bool mdl_lock_company {
			get {
				return this.mdl_lock_companyField;
			}
			set {
				if ((this.mdl_lock_companyField.Equals(value) != true)) {
					this.mdl_lock_companyField = value;
					this.OnPropertyChanged("mdl_lock_company");
				}
			}
		}
		public bool mdl_lock_copyright {
			get {
				return this.mdl_lock_copyrightField;
			}
			set {
				if ((this.mdl_lock_copyrightField.Equals(value) != true)) {
					this.mdl_lock_copyrightField = value;
					this.OnPropertyChanged("mdl_lock_copyright");
				}
			}
		}
		public bool mdl_lock_description {
			get {
				return this.mdl_lock_descriptionField;
			}
			set {
				if ((this.mdl_lock_descriptionField.Equals(value) != true)) {
					this.mdl_lock_descriptionField = value;
					this.OnPropertyChanged("mdl_lock_description");
				}
			}
		}
		public bool mdl_lock_instructions {
			get {
				return this.mdl_lock_instructionsField;
			}
			set {
				if ((this.mdl_lock_instructionsField.Equals(value) != true)) {
					this.mdl_lock_instructionsField = value;
					this.OnPropertyChanged("mdl_lock_instructions");
				}
			}
		}
		public bool mdl_lock_name {
			get {
				return this.mdl_lock_nameField;
			}
			set {
				if ((this.mdl_lock_nameField.Equals(value) != true)) {
					this.mdl_lock_nameField = value;
					this.OnPropertyChanged("mdl_lock_name");
				}
			}
		}
		public bool mdl_lock_password_edit_model {
			get {
				return this.mdl_lock_password_edit_modelField;
			}
			set {
				if ((this.mdl_lock_password_edit_modelField.Equals(value) != true)) {
					this.mdl_lock_password_edit_modelField = value;
					this.OnPropertyChanged("mdl_lock_password_edit_model");
				}
			}
		}
		public bool mdl_lock_version {
			get {
				return this.mdl_lock_versionField;
			}
			set {
				if ((this.mdl_lock_versionField.Equals(value) != true)) {
					this.mdl_lock_versionField = value;
					this.OnPropertyChanged("mdl_lock_version");
				}
			}
		}
		/// <summary>
		/// XmlSerializer never reads or writes these fields directly; it goes through the
		/// properties, so deserializing runs every setter. Because the serializer creates the
		/// instance itself, no listener is attached yet and those notifications reach no one.
		/// </summary>
		private long mdl_repository_versionField;
		private long mdl_idField;
		private string mdl_codeField;
		private string mdl_nameField;
		private string mdl_versionField;
		private string mdl_descriptionField;
		private string mdl_copyrightField;
		private string mdl_commentField;
		private string mdl_companyField;
		private string mdl_authorField;
		private string mdl_password_edit_modelField;
		private string mdl_last_opened_byField;
		private string mdl_last_opened_onField;
		/// <summary>
		/// An element absent from the XML leaves this field at null, because XmlSerializer calls a
		/// setter only for elements it finds.
		/// </summary>
		private System.Nullable<System.DateTime> mdl_date_last_openedField;
		private string mdl_last_updated_byField;
		private string mdl_last_updated_onField;
		private System.Nullable<System.DateTime> mdl_date_last_updatedField;
		private string mdl_instructionsField;
		private System.Nullable<long> mdl_document_idField;
		private string mdl_document_nameField;
		private bool mdl_lock_authorField;
		private bool mdl_lock_codeField;
		private bool mdl_lock_commentField;
		private bool mdl_lock_companyField;
		private bool mdl_lock_copyrightField;
		private bool mdl_lock_descriptionField;
		private bool mdl_lock_instructionsField;
		private bool mdl_lock_nameField;
		private bool mdl_lock_password_edit_modelField;
		private bool mdl_lock_versionField;
	}
}
