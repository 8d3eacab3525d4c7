// Written from its callers in 054 (Utility's migrations from one version of the composition repository to the next), in
// the pattern of 055's generated classes; the first commit holds no schema for this version: its members are the ones
// that the migrations read or write, typed as the current repository's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Draritix.Producer.Composition.RepositoryV1
{
	/// <summary>
	/// One hook row, attached to a model through mdl_id. Each member is written by XmlSerializer as
	/// an element named after its property. Nothing in the class links the stored content to its
	/// checksum, location or size.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_hooks_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// A new instance leaves ids and load order at 0, flags false, and the strings, content
		/// array and nullables null.
		/// </summary>
		public icn_hooks_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Called by every setter after it stores a value; the local copy of the delegate keeps the
		/// null check and the call on the same handler list.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName) {
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Long and bool setters in this row raise PropertyChanged only when the new value differs,
		/// so rewriting an unchanged id is silent.
		/// </summary>
		public long hok_id {
			get {
				return this.hok_idField;
			}
			set {
				if ((this.hok_idField.Equals(value) != true)) {
					this.hok_idField = value;
					this.OnPropertyChanged("hok_id");
				}
			}
		}
		/// <summary>
		/// Holds the key of the owning model row; its existence is not checked here.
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
		/// <summary>
		/// String members follow the shared pattern. They are compared with ordinal Equals while
		/// the field is non-null, and stored and announced unconditionally while it is null.
		/// </summary>
		public string hok_code {
			get {
				return this.hok_codeField;
			}
			set {
				if ((object.ReferenceEquals(this.hok_codeField, null) != true)) {
					if ((this.hok_codeField.Equals(value) != true)) {
						this.hok_codeField = value;
						this.OnPropertyChanged("hok_code");
					}
				}
				else {
					this.hok_codeField = value;
					this.OnPropertyChanged("hok_code");
				}
			}
		}
		/// <summary>
		/// The number is stored as given; this class neither sorts hooks by it nor checks that it
		/// is unique.
		/// </summary>
		public long hok_load_order {
			get {
				return this.hok_load_orderField;
			}
			set {
				if ((this.hok_load_orderField.Equals(value) != true)) {
					this.hok_load_orderField = value;
					this.OnPropertyChanged("hok_load_order");
				}
			}
		}
		/// <summary>
		/// Toggling the flag stores it and notifies; setting the same value again is silent.
		/// </summary>
		public bool hok_active_flag {
			get {
				return this.hok_active_flagField;
			}
			set {
				if ((this.hok_active_flagField.Equals(value) != true)) {
					this.hok_active_flagField = value;
					this.OnPropertyChanged("hok_active_flag");
				}
			}
		}
		public string hok_description {
			get {
				return this.hok_descriptionField;
			}
			set {
				if ((object.ReferenceEquals(this.hok_descriptionField, null) != true)) {
					if ((this.hok_descriptionField.Equals(value) != true)) {
						this.hok_descriptionField = value;
						this.OnPropertyChanged("hok_description");
					}
				}
				else {
					this.hok_descriptionField = value;
					this.OnPropertyChanged("hok_description");
				}
			}
		}
		public System.Nullable<icn_hooks_vHok_language> hok_language {
			get {
				return this.hok_languageField;
			}
			set {
				if ((this.hok_languageField.HasValue != true)) {
					if ((this.hok_languageField.Equals(value) != true)) {
						this.hok_languageField = value;
						this.OnPropertyChanged("hok_language");
					}
				}
				else {
					this.hok_languageField = value;
					this.OnPropertyChanged("hok_language");
				}
			}
		}
		/// <summary>
		/// Follows the string pattern; the definition text is stored verbatim and not parsed.
		/// </summary>
		public string hok_definition {
			get {
				return this.hok_definitionField;
			}
			set {
				if ((object.ReferenceEquals(this.hok_definitionField, null) != true)) {
					if ((this.hok_definitionField.Equals(value) != true)) {
						this.hok_definitionField = value;
						this.OnPropertyChanged("hok_definition");
					}
				}
				else {
					this.hok_definitionField = value;
					this.OnPropertyChanged("hok_definition");
				}
			}
		}
		/// <summary>
		/// Held as plain text; this class neither parses it nor fetches anything from it.
		/// </summary>
		public string hok_location_url {
			get {
				return this.hok_location_urlField;
			}
			set {
				if ((object.ReferenceEquals(this.hok_location_urlField, null) != true)) {
					if ((this.hok_location_urlField.Equals(value) != true)) {
						this.hok_location_urlField = value;
						this.OnPropertyChanged("hok_location_url");
					}
				}
				else {
					this.hok_location_urlField = value;
					this.OnPropertyChanged("hok_location_url");
				}
			}
		}
		/// <summary>
		/// Stored as given; this class computes no checksum from hok_content and compares none.
		/// </summary>
		public string hok_checksum {
			get {
				return this.hok_checksumField;
			}
			set {
				if ((object.ReferenceEquals(this.hok_checksumField, null) != true)) {
					if ((this.hok_checksumField.Equals(value) != true)) {
						this.hok_checksumField = value;
						this.OnPropertyChanged("hok_checksum");
					}
				}
				else {
					this.hok_checksumField = value;
					this.OnPropertyChanged("hok_checksum");
				}
			}
		}
		/// <summary>
		/// Equals on an array compares references, so a new array holding the same bytes is stored
		/// and raises the event, while the same array instance is silent. XmlSerializer writes the
		/// bytes as base64 text.
		/// </summary>
		public byte[] hok_content {
			get {
				return this.hok_contentField;
			}
			set {
				if ((this.hok_contentField != null)) {
					if ((this.hok_contentField.Equals(value) != true)) {
						this.hok_contentField = value;
						this.OnPropertyChanged("hok_content");
					}
				}
				else {
					this.hok_contentField = value;
					this.OnPropertyChanged("hok_content");
				}
			}
		}
		/// <summary>
		/// Follows the string pattern shared by the other text members.
		/// </summary>
		public string hok_comment {
			get {
				return this.hok_commentField;
			}
			set {
				if ((object.ReferenceEquals(this.hok_commentField, null) != true)) {
					if ((this.hok_commentField.Equals(value) != true)) {
						this.hok_commentField = value;
						this.OnPropertyChanged("hok_comment");
					}
				}
				else {
					this.hok_commentField = value;
					this.OnPropertyChanged("hok_comment");
				}
			}
		}
		public System.Nullable<long> hok_file_size_bytes {
			get {
				return this.hok_file_size_bytesField;
			}
			set {
				if ((this.hok_file_size_bytesField.HasValue != true)) {
					if ((this.hok_file_size_bytesField.Equals(value) != true)) {
						this.hok_file_size_bytesField = value;
						this.OnPropertyChanged("hok_file_size_bytes");
					}
				}
				else {
					this.hok_file_size_bytesField = value;
					this.OnPropertyChanged("hok_file_size_bytes");
				}
			}
		}
		/// <summary>
		/// Uses the bool pattern: the event is raised only when the flag actually changes.
		/// </summary>
		public bool hok_load_always_from_remote {
			get {
				return this.hok_load_always_from_remoteField;
			}
			set {
				if ((this.hok_load_always_from_remoteField.Equals(value) != true)) {
					this.hok_load_always_from_remoteField = value;
					this.OnPropertyChanged("hok_load_always_from_remote");
				}
			}
		}
		public System.Nullable<long> hok_document_id {
			get {
				return this.hok_document_idField;
			}
			set {
				if ((this.hok_document_idField.HasValue != true)) {
					if ((this.hok_document_idField.Equals(value) != true)) {
						this.hok_document_idField = value;
						this.OnPropertyChanged("hok_document_id");
					}
				}
				else {
					this.hok_document_idField = value;
					this.OnPropertyChanged("hok_document_id");
				}
			}
		}
		/// <summary>
		/// Backing fields keep the defaults set by the empty constructor until a setter or the
		/// serializer writes them.
		/// </summary>
		private long hok_idField;
		private long mdl_idField;
		private string hok_codeField;
		private long hok_load_orderField;
		private bool hok_active_flagField;
		private string hok_descriptionField;
		private System.Nullable<icn_hooks_vHok_language> hok_languageField;
		private string hok_definitionField;
		private string hok_location_urlField;
		private string hok_checksumField;
		private byte[] hok_contentField;
		private string hok_commentField;
		private System.Nullable<long> hok_file_size_bytesField;
		private bool hok_load_always_from_remoteField;
		private System.Nullable<long> hok_document_idField;
	}
}
