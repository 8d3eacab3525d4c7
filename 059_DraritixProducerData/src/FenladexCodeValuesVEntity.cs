/*
 * Wraps one row of the code values view in typed properties over EntityBase's generic field
 * storage. Construction binds the row to the factory held by DataContext.Current. Every property
 * then passes a field definition taken from FenladexCodeValuesVFields.Current to the base GetField
 * or SetField, so reads and writes both go through EntityBase and this class keeps no fields of
 * its own. Columns appear as string, bool?, decimal? and DateTime?, so every property can carry
 * null. The static Metadata property returns that same field object, which lets callers reach the
 * column definitions without an instance.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Typed row for the code values view: each property maps to one view column through the field
	/// definitions in FenladexCodeValuesVFields.Current, so the property names must stay in step with
	/// the names that object exposes.
	/// </summary>
	public class FenladexCodeValuesVEntity : EntityBase
	{
		/// <summary>
		/// The fields of the entity, with its table's name and keys.
		/// </summary>
		public static FenladexCodeValuesVFields Metadata { get { return FenladexCodeValuesVFields.Current; } }

		/// <summary>
		/// DataContext.Current is dereferenced while the base constructor call is built, so a
		/// context must already be in place or construction throws a NullReferenceException.
		/// pointInTime, fields and values all default to null and are handed to EntityBase
		/// unchanged, so any meaning of a null argument comes from there.
		/// </summary>
		public FenladexCodeValuesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) :
            base(DataContext.Current.FenladexCodeValuesVFactory, pointInTime, fields, values)
		{
		}
		/// <summary>
		/// Returns EntityBase's copy cast back to this type so callers keep the typed properties.
		/// The cast throws InvalidCastException if the base ever hands back an object of another
		/// type.
		/// </summary>
		public FenladexCodeValuesVEntity Clone()
		{
			return (FenladexCodeValuesVEntity)base.Clone();
		}


		/// <summary>
		/// Every property follows this shape. The getter asks GetField for the value typed as the
		/// property's own type, and the setter hands the value, null included, to SetField under
		/// the same field definition. A renamed or retyped column must therefore be changed in both
		/// accessors and in FenladexCodeValuesVFields together.
		/// </summary>
		public string apn_code
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.apn_code);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.apn_code, value);
			}
		}
		/// <summary>
		/// A bool? flag has three states, so callers test it with == true or GetValueOrDefault()
		/// rather than using it directly in an if. A null flag is neither true nor false.
		/// </summary>
		public bool? apn_deployed_flag
		{
			get
			{
				return GetField<bool?>(FenladexCodeValuesVFields.Current.apn_deployed_flag);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.apn_deployed_flag, value);
			}
		}
		/// <summary>
		/// Identifiers in this view are decimal? rather than integer types. Casting one to int
		/// throws InvalidOperationException when it is null and OverflowException when it lies
		/// outside the int range.
		/// </summary>
		public decimal? apn_id
		{
			get
			{
				return GetField<decimal?>(FenladexCodeValuesVFields.Current.apn_id);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.apn_id, value);
			}
		}
		public string apn_name
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.apn_name);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.apn_name, value);
			}
		}
		public string apn_prefix
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.apn_prefix);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.apn_prefix, value);
			}
		}
		public string cde_code
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cde_code);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cde_code, value);
			}
		}
		public string cde_description
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cde_description);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cde_description, value);
			}
		}
		/// <summary>
		/// Same name and type as cde_id on FenladexCodesVEntity, so a value row and a code list row
		/// can be compared on this property without conversion. Two null ids compare equal under ==
		/// on decimal?.
		/// </summary>
		public decimal? cde_id
		{
			get
			{
				return GetField<decimal?>(FenladexCodeValuesVFields.Current.cde_id);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cde_id, value);
			}
		}
		public string cve_code
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_code);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_code, value);
			}
		}
		/// <summary>
		/// The ten generic text columns share one string shape. Properties are ordered by ordinal
		/// name, which is why cve_column10 sits between cve_column1 and cve_column2.
		/// </summary>
		public string cve_column1
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column1);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column1, value);
			}
		}
		public string cve_column10
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column10);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column10, value);
			}
		}
		public string cve_column2
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column2);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column2, value);
			}
		}
		public string cve_column3
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column3);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column3, value);
			}
		}
		public string cve_column4
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column4);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column4, value);
			}
		}
		public string cve_column5
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column5);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column5, value);
			}
		}
		public string cve_column6
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column6);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column6, value);
			}
		}
		public string cve_column7
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column7);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column7, value);
			}
		}
		public string cve_column8
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column8);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column8, value);
			}
		}
		public string cve_column9
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column9);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column9, value);
			}
		}
		/// <summary>
		/// Held as free text like the ten columns above, and nothing in this class checks its
		/// content.
		/// </summary>
		public string cve_column_type
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_column_type);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_column_type, value);
			}
		}
		public string cve_created_by
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_created_by);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_created_by, value);
			}
		}
		public string cve_created_in
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_created_in);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_created_in, value);
			}
		}
		/// <summary>
		/// No time zone or DateTimeKind conversion happens in this class. The value passes straight
		/// between the caller and GetField or SetField.
		/// </summary>
		public DateTime? cve_date_created
		{
			get
			{
				return GetField<DateTime?>(FenladexCodeValuesVFields.Current.cve_date_created);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_date_created, value);
			}
		}
		public DateTime? cve_date_intrf_created
		{
			get
			{
				return GetField<DateTime?>(FenladexCodeValuesVFields.Current.cve_date_intrf_created);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_date_intrf_created, value);
			}
		}
		public DateTime? cve_date_intrf_last_updated
		{
			get
			{
				return GetField<DateTime?>(FenladexCodeValuesVFields.Current.cve_date_intrf_last_updated);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_date_intrf_last_updated, value);
			}
		}
		public DateTime? cve_date_last_updated
		{
			get
			{
				return GetField<DateTime?>(FenladexCodeValuesVFields.Current.cve_date_last_updated);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_date_last_updated, value);
			}
		}
		public string cve_description
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_description);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_description, value);
			}
		}
		public string cve_description_i18n
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_description_i18n);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_description_i18n, value);
			}
		}
		public string cve_documentation
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_documentation);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_documentation, value);
			}
		}
		public string cve_icon_url
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_icon_url);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_icon_url, value);
			}
		}
		public decimal? cve_id
		{
			get
			{
				return GetField<decimal?>(FenladexCodeValuesVFields.Current.cve_id);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_id, value);
			}
		}
		public string cve_label
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_label);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_label, value);
			}
		}
		public string cve_nk
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_nk);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_nk, value);
			}
		}
		public string cve_orig_system_group
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_orig_system_group);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_orig_system_group, value);
			}
		}
		public string cve_orig_system_reference
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_orig_system_reference);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_orig_system_reference, value);
			}
		}
		public string cve_session_created
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_session_created);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_session_created, value);
			}
		}
		public string cve_session_updated
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_session_updated);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_session_updated, value);
			}
		}
		/// <summary>
		/// When rows are ordered by this value with LINQ OrderBy, the default comparer for decimal?
		/// puts null first. For example, values 2, null and 1 come out as null, 1, 2.
		/// </summary>
		public decimal? cve_sorting_order
		{
			get
			{
				return GetField<decimal?>(FenladexCodeValuesVFields.Current.cve_sorting_order);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_sorting_order, value);
			}
		}
		/// <summary>
		/// Transaction columns are decimal?, while the session, created_by and created_in audit
		/// columns beside them are string. Values from the two groups cannot be assigned to each
		/// other without conversion.
		/// </summary>
		public decimal? cve_transaction_created
		{
			get
			{
				return GetField<decimal?>(FenladexCodeValuesVFields.Current.cve_transaction_created);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_transaction_created, value);
			}
		}
		public decimal? cve_transaction_updated
		{
			get
			{
				return GetField<decimal?>(FenladexCodeValuesVFields.Current.cve_transaction_updated);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_transaction_updated, value);
			}
		}
		public string cve_updated_by
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_updated_by);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_updated_by, value);
			}
		}
		public string cve_updated_in
		{
			get
			{
				return GetField<string>(FenladexCodeValuesVFields.Current.cve_updated_in);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.cve_updated_in, value);
			}
		}
		/// <summary>
		/// This is the only man_ column in the class. It is read and written the same way as the
		/// others under its own field definition, with the same three-state bool? handling as
		/// apn_deployed_flag.
		/// </summary>
		public bool? man_apn_changes_allowed_flag
		{
			get
			{
				return GetField<bool?>(FenladexCodeValuesVFields.Current.man_apn_changes_allowed_flag);
			}
			set
			{
				SetField(FenladexCodeValuesVFields.Current.man_apn_changes_allowed_flag, value);
			}
		}
	}
}
