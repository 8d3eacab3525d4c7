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
	/// XmlSerializer maps this type to a root element named icn_fields_v in no namespace.
	/// IsNullable=true makes a null root instance come out as an element marked xsi:nil. Each
	/// public property becomes a child element of the same name, while the event and the private
	/// fields are not written.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[XmlRoot(Namespace="", IsNullable=true)]
	public class icn_fields_v: INotifyPropertyChanged 
	{
		/// <summary>
		/// This public parameterless constructor is the one XmlSerializer calls. It leaves both
		/// longs at 0 and every string and nullable long at null.
		/// </summary>
		public icn_fields_v() {}
		public event PropertyChangedEventHandler PropertyChanged;
		public virtual void OnPropertyChanged(string propertyName) {
			// Copying the event into a local first means a listener removed on another thread
			// between the test and the call cannot leave a null delegate to invoke.
			var handler = PropertyChanged;
			if (!object.ReferenceEquals(handler, null)) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public long fid_id {
			get {
				return this.fid_idField;
			}
			set {
				// Int64.Equals compares the numbers, so assigning 7 over 7 raises nothing, and
				// only a real change is stored and reported.
				if ((this.fid_idField.Equals(value) != true)) {
					this.fid_idField = value;
					this.OnPropertyChanged("fid_id");
				}
			}
		}
		public long blk_id {
			get {
				return this.blk_idField;
			}
			set {
				if ((this.blk_idField.Equals(value) != true)) {
					this.blk_idField = value;
					this.OnPropertyChanged("blk_id");
				}
			}
		}
		public string fid_name {
			get {
				return this.fid_nameField;
			}
			set {
				// String setters split on the current field. When it is null they always store and
				// notify, even if null is assigned again. Otherwise they use the ordinal,
				// case-sensitive string.Equals, so "Int" over "int" notifies and "int" over "int"
				// does not.
				if ((object.ReferenceEquals(this.fid_nameField, null) != true)) {
					if ((this.fid_nameField.Equals(value) != true)) {
						this.fid_nameField = value;
						this.OnPropertyChanged("fid_name");
					}
				}
				else {
					this.fid_nameField = value;
					this.OnPropertyChanged("fid_name");
				}
			}
		}
		public string fid_internal_datatype {
			get {
				return this.fid_internal_datatypeField;
			}
			set {
				if ((object.ReferenceEquals(this.fid_internal_datatypeField, null) != true)) {
					if ((this.fid_internal_datatypeField.Equals(value) != true)) {
						this.fid_internal_datatypeField = value;
						this.OnPropertyChanged("fid_internal_datatype");
					}
				}
				else {
					this.fid_internal_datatypeField = value;
					this.OnPropertyChanged("fid_internal_datatype");
				}
			}
		}
		public System.Nullable<long> fid_precision {
			get {
				return this.fid_precisionField;
			}
			set {
				// Nullable<long>.Equals treats two nulls as equal and null against a number as
				// different, so null over null is silent and 5 over null notifies.
				if ((this.fid_precisionField.Equals(value) != true)) {
					this.fid_precisionField = value;
					this.OnPropertyChanged("fid_precision");
				}
			}
		}
		public System.Nullable<long> fid_scale {
			get {
				return this.fid_scaleField;
			}
			set {
				if ((this.fid_scaleField.Equals(value) != true)) {
					this.fid_scaleField = value;
					this.OnPropertyChanged("fid_scale");
				}
			}
		}
		public System.Nullable<long> fid_max_length {
			get {
				return this.fid_max_lengthField;
			}
			set {
				if ((this.fid_max_lengthField.Equals(value) != true)) {
					this.fid_max_lengthField = value;
					this.OnPropertyChanged("fid_max_length");
				}
			}
		}
		public string fid_label_singular {
			get {
				return this.fid_label_singularField;
			}
			set {
				if ((object.ReferenceEquals(this.fid_label_singularField, null) != true)) {
					if ((this.fid_label_singularField.Equals(value) != true)) {
						this.fid_label_singularField = value;
						this.OnPropertyChanged("fid_label_singular");
					}
				}
				else {
					this.fid_label_singularField = value;
					this.OnPropertyChanged("fid_label_singular");
				}
			}
		}
		private long fid_idField;
		private long blk_idField;
		private string fid_nameField;
		private string fid_internal_datatypeField;
		private System.Nullable<long> fid_precisionField;
		private System.Nullable<long> fid_scaleField;
		private System.Nullable<long> fid_max_lengthField;
		private string fid_label_singularField;
	}
}
