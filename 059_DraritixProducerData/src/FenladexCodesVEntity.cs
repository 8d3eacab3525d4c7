/*
 * Wraps one row of the code lists view in typed properties, using field definitions from
 * FenladexCodesVFields.Current and the factory held by DataContext.Current. Each accessor goes
 * through EntityBase's GetField or SetField, so the class keeps no state beyond what the base
 * holds. The cde_ columns cover the list itself, including ten generic text columns, audit columns
 * and identifiers. The apn_ columns and the man_ flag appear with the same types as in the values
 * view.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Typed row for the code lists view, one row per code list, with the same application columns
	/// as the values view but cde_ columns in place of cve_ columns; property names must match the
	/// fields in FenladexCodesVFields.Current.
	/// </summary>
	public class FenladexCodesVEntity : EntityBase
	{
		/// <summary>
		/// The fields of the entity, with its table's name and keys.
		/// </summary>
		public static FenladexCodesVFields Metadata { get { return FenladexCodesVFields.Current; } }

		/// <summary>
		/// The factory argument is read from DataContext.Current as the base call is evaluated, so
		/// constructing without a current context throws NullReferenceException. The three optional
		/// arguments are forwarded to EntityBase as given.
		/// </summary>
		public FenladexCodesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) :
            base(DataContext.Current.FenladexCodesVFactory, pointInTime, fields, values)
		{
		}
		/// <summary>
		/// Casts EntityBase's copy back to this type. A copy of another type would make the cast
		/// throw InvalidCastException.
		/// </summary>
		public FenladexCodesVEntity Clone()
		{
			return (FenladexCodesVEntity)base.Clone();
		}


		/// <summary>
		/// Getter and setter name the same field definition and the same type, string here. A
		/// column retyped in FenladexCodesVFields needs the property type, the GetField type
		/// argument and its callers changed together.
		/// </summary>
		public string apn_code
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.apn_code);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.apn_code, value);
			}
		}
		/// <summary>
		/// Three-state flag, so a null value is neither true nor false; test it with == true or
		/// GetValueOrDefault().
		/// </summary>
		public bool? apn_deployed_flag
		{
			get
			{
				return GetField<bool?>(FenladexCodesVFields.Current.apn_deployed_flag);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.apn_deployed_flag, value);
			}
		}
		/// <summary>
		/// Has the same type as apn_id on FenladexCodeValuesVEntity, so rows of the two views can
		/// be matched on it directly.
		/// </summary>
		public decimal? apn_id
		{
			get
			{
				return GetField<decimal?>(FenladexCodesVFields.Current.apn_id);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.apn_id, value);
			}
		}
		public string apn_name
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.apn_name);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.apn_name, value);
			}
		}
		public string apn_prefix
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.apn_prefix);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.apn_prefix, value);
			}
		}
		public string cde_code
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_code);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_code, value);
			}
		}
		/// <summary>
		/// The ten generic text columns share one string shape and are ordered by ordinal name, so
		/// cde_column10 comes right after cde_column1.
		/// </summary>
		public string cde_column1
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column1);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column1, value);
			}
		}
		public string cde_column10
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column10);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column10, value);
			}
		}
		public string cde_column2
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column2);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column2, value);
			}
		}
		public string cde_column3
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column3);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column3, value);
			}
		}
		public string cde_column4
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column4);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column4, value);
			}
		}
		public string cde_column5
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column5);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column5, value);
			}
		}
		public string cde_column6
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column6);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column6, value);
			}
		}
		public string cde_column7
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column7);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column7, value);
			}
		}
		public string cde_column8
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column8);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column8, value);
			}
		}
		public string cde_column9
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column9);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column9, value);
			}
		}
		public string cde_column_type
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_column_type);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_column_type, value);
			}
		}
		public string cde_created_by
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_created_by);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_created_by, value);
			}
		}
		public string cde_created_in
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_created_in);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_created_in, value);
			}
		}
		/// <summary>
		/// Dates pass between the caller and GetField or SetField with no time zone or DateTimeKind
		/// conversion in this class.
		/// </summary>
		public DateTime? cde_date_created
		{
			get
			{
				return GetField<DateTime?>(FenladexCodesVFields.Current.cde_date_created);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_date_created, value);
			}
		}
		public DateTime? cde_date_intrf_created
		{
			get
			{
				return GetField<DateTime?>(FenladexCodesVFields.Current.cde_date_intrf_created);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_date_intrf_created, value);
			}
		}
		public DateTime? cde_date_intrf_last_updated
		{
			get
			{
				return GetField<DateTime?>(FenladexCodesVFields.Current.cde_date_intrf_last_updated);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_date_intrf_last_updated, value);
			}
		}
		public DateTime? cde_date_last_updated
		{
			get
			{
				return GetField<DateTime?>(FenladexCodesVFields.Current.cde_date_last_updated);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_date_last_updated, value);
			}
		}
		public string cde_description
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_description);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_description, value);
			}
		}
		public string cde_documentation
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_documentation);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_documentation, value);
			}
		}
		public string cde_icon_url
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_icon_url);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_icon_url, value);
			}
		}
		/// <summary>
		/// Matches cde_id on FenladexCodeValuesVEntity in name and type. Grouping value rows by it
		/// with LINQ GroupBy puts all rows with a null id into one group keyed null.
		/// </summary>
		public decimal? cde_id
		{
			get
			{
				return GetField<decimal?>(FenladexCodesVFields.Current.cde_id);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_id, value);
			}
		}
		/// <summary>
		/// Unlike the values view, this class has no sorting order or i18n description column.
		/// Ordering code lists by a property of this class means using one such as cde_code or
		/// cde_label.
		/// </summary>
		public string cde_label
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_label);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_label, value);
			}
		}
		public string cde_nk
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_nk);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_nk, value);
			}
		}
		public string cde_orig_system_group
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_orig_system_group);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_orig_system_group, value);
			}
		}
		public string cde_orig_system_reference
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_orig_system_reference);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_orig_system_reference, value);
			}
		}
		public string cde_session_created
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_session_created);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_session_created, value);
			}
		}
		public string cde_session_updated
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_session_updated);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_session_updated, value);
			}
		}
		/// <summary>
		/// Transaction columns are decimal?, while the session, created_by and created_in audit
		/// columns are string. Values from the two groups cannot be assigned to each other without
		/// conversion.
		/// </summary>
		public decimal? cde_transaction_created
		{
			get
			{
				return GetField<decimal?>(FenladexCodesVFields.Current.cde_transaction_created);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_transaction_created, value);
			}
		}
		public decimal? cde_transaction_updated
		{
			get
			{
				return GetField<decimal?>(FenladexCodesVFields.Current.cde_transaction_updated);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_transaction_updated, value);
			}
		}
		public string cde_updated_by
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_updated_by);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_updated_by, value);
			}
		}
		public string cde_updated_in
		{
			get
			{
				return GetField<string>(FenladexCodesVFields.Current.cde_updated_in);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.cde_updated_in, value);
			}
		}
		/// <summary>
		/// Uses the same three-state bool? handling as apn_deployed_flag. The setter passes a null
		/// through to SetField as it is rather than turning it into false.
		/// </summary>
		public bool? man_apn_changes_allowed_flag
		{
			get
			{
				return GetField<bool?>(FenladexCodesVFields.Current.man_apn_changes_allowed_flag);
			}
			set
			{
				SetField(FenladexCodesVFields.Current.man_apn_changes_allowed_flag, value);
			}
		}
	}
}
