/*
 * Defines a typed row object whose properties hold no state of their own. Each getter and setter
 * passes a field definition, taken from FenladexModuleParametersVFields.Current, to the inherited
 * GetField or SetField, and the values live wherever EntityBase keeps them. Construction hands the
 * base class the factory held by DataContext.Current, together with an optional point in time and
 * optional lists of fields and values. Clone returns a copy typed as this class.
 * DataContext.Current must be non-null before an instance is built, and
 * FenladexModuleParametersVFields.Current must be non-null before any property is touched, or a
 * NullReferenceException results.
 */
using System;
using System.Collections.Generic;


using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Apart from the constructor and Clone, every member is a property of the same shape. Adding a
	/// column means adding one property that names a matching member of
	/// FenladexModuleParametersVFields in both its getter and its setter, and gives the CLR type
	/// once, as the GetField type argument.
	/// </summary>
	public class FenladexModuleParametersVEntity : EntityBase
	{
		/// <summary>
		/// The fields of the entity, with its table's name and keys.
		/// </summary>
		public static FenladexModuleParametersVFields Metadata { get { return FenladexModuleParametersVFields.Current; } }

		/// <summary>
		/// The factory is read from DataContext.Current only once, when the object is built, so the
		/// instance keeps the factory that was current at that moment even if the context changes
		/// later. All three arguments default to null and are passed to the base constructor
		/// unchanged. What a null or mismatched pair of field and value lists does is decided by
		/// EntityBase.
		/// </summary>
		public FenladexModuleParametersVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) : base(DataContext.Current.FenladexModuleParametersVFactory, pointInTime, fields, values)
		{
		}

		/// <summary>
		/// Gives callers a copy that is already typed as FenladexModuleParametersVEntity, so they
		/// need no cast of their own.
		/// </summary>
		public FenladexModuleParametersVEntity Clone()
		{
			// The cast is a checked reference conversion. If base.Clone returns an object of any
			// other non-null type, it throws InvalidCastException here instead of producing null.
			return (FenladexModuleParametersVEntity)base.Clone();
		}

		#region Properties

		/// <summary>
		/// Every property reads and writes through the shared field store, not a backing field of
		/// its own. FenladexModuleParametersVFields.Current is looked up on every access, so the field
		/// definitions in use are whatever Current holds at that moment.
		/// </summary>
		public string apn_code
		{
			// Only the field definition is passed to GetField. The type argument is therefore the
			// one place where the property's CLR type is stated, and it must stay in step with the
			// type the field actually holds.
			get { return GetField<string>(FenladexModuleParametersVFields.Current.apn_code); } 
			// The setter names the same field definition as the getter. If the two ever pointed at
			// different members of Current, a value written here would not be the one read back.
			set { SetField(FenladexModuleParametersVFields.Current.apn_code, value); }
		}

		/// <summary>
		/// bool? gives three states: true, false and null. Callers must decide how to treat null
		/// rather than assume it reads as false.
		/// </summary>
		public bool? apn_deployed_flag
		{
			get { return GetField<bool?>(FenladexModuleParametersVFields.Current.apn_deployed_flag); } 
			set { SetField(FenladexModuleParametersVFields.Current.apn_deployed_flag, value); }
		}

		/// <summary>
		/// Identifiers here are decimal? rather than an integer type. They can hold values beyond
		/// the range of long (up to about 7.9e28) as well as fractional digits, and null stands for
		/// no value.
		/// </summary>
		public decimal? apn_id
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.apn_id); } 
			set { SetField(FenladexModuleParametersVFields.Current.apn_id, value); }
		}

		public string apn_name
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.apn_name); } 
			set { SetField(FenladexModuleParametersVFields.Current.apn_name, value); }
		}

		public string apn_prefix
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.apn_prefix); } 
			set { SetField(FenladexModuleParametersVFields.Current.apn_prefix, value); }
		}

		public bool? man_apn_changes_allowed_flag
		{
			get { return GetField<bool?>(FenladexModuleParametersVFields.Current.man_apn_changes_allowed_flag); } 
			set { SetField(FenladexModuleParametersVFields.Current.man_apn_changes_allowed_flag, value); }
		}

		public string mde_code
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mde_code); } 
			set { SetField(FenladexModuleParametersVFields.Current.mde_code, value); }
		}

		public string mde_description
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mde_description); } 
			set { SetField(FenladexModuleParametersVFields.Current.mde_description, value); }
		}

		public decimal? mde_id
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.mde_id); } 
			set { SetField(FenladexModuleParametersVFields.Current.mde_id, value); }
		}

		public string mde_implementation_name
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mde_implementation_name); } 
			set { SetField(FenladexModuleParametersVFields.Current.mde_implementation_name, value); }
		}

		public string mle_code
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mle_code); } 
			set { SetField(FenladexModuleParametersVFields.Current.mle_code, value); }
		}

		public string mle_description
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mle_description); } 
			set { SetField(FenladexModuleParametersVFields.Current.mle_description, value); }
		}

		public decimal? mle_id
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.mle_id); } 
			set { SetField(FenladexModuleParametersVFields.Current.mle_id, value); }
		}

		/// <summary>
		/// Like the other flags, this one reads through GetField&lt;bool?&gt;, so a null here is
		/// passed straight to the caller.
		/// </summary>
		public bool? mpr_autocompleted_flag
		{
			get { return GetField<bool?>(FenladexModuleParametersVFields.Current.mpr_autocompleted_flag); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_autocompleted_flag, value); }
		}

		/// <summary>
		/// The numbered column properties share one type and one shape; only the field definition
		/// each one names differs.
		/// </summary>
		public string mpr_column1
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column1); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column1, value); }
		}

		/// <summary>
		/// Properties are declared in ordinal name order, which places column10 between column1 and
		/// column2. Finding a numbered column by position in this list therefore does not match its
		/// number.
		/// </summary>
		public string mpr_column10
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column10); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column10, value); }
		}

		public string mpr_column2
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column2); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column2, value); }
		}

		public string mpr_column3
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column3); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column3, value); }
		}

		public string mpr_column4
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column4); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column4, value); }
		}

		public string mpr_column5
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column5); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column5, value); }
		}

		public string mpr_column6
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column6); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column6, value); }
		}

		public string mpr_column7
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column7); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column7, value); }
		}

		public string mpr_column8
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column8); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column8, value); }
		}

		public string mpr_column9
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column9); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column9, value); }
		}

		public string mpr_column_type
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_column_type); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_column_type, value); }
		}

		public string mpr_created_by
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_created_by); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_created_by, value); }
		}

		public string mpr_created_in
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_created_in); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_created_in, value); }
		}

		public string mpr_data_type
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_data_type); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_data_type, value); }
		}

		/// <summary>
		/// The property applies no time-zone or Kind conversion of its own. Any DateTime handling
		/// happens in GetField and SetField.
		/// </summary>
		public DateTime? mpr_date_created
		{
			get { return GetField<DateTime?>(FenladexModuleParametersVFields.Current.mpr_date_created); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_date_created, value); }
		}

		public DateTime? mpr_date_intrf_created
		{
			get { return GetField<DateTime?>(FenladexModuleParametersVFields.Current.mpr_date_intrf_created); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_date_intrf_created, value); }
		}

		public DateTime? mpr_date_intrf_last_updated
		{
			get { return GetField<DateTime?>(FenladexModuleParametersVFields.Current.mpr_date_intrf_last_updated); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_date_intrf_last_updated, value); }
		}

		public DateTime? mpr_date_last_updated
		{
			get { return GetField<DateTime?>(FenladexModuleParametersVFields.Current.mpr_date_last_updated); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_date_last_updated, value); }
		}

		public string mpr_default_value_expression
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_default_value_expression); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_default_value_expression, value); }
		}

		public string mpr_definition
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_definition); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_definition, value); }
		}

		public string mpr_documentation
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_documentation); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_documentation, value); }
		}

		/// <summary>
		/// Follows the same decimal? pattern as apn_id, mde_id and mle_id, so the same range and
		/// null rules apply.
		/// </summary>
		public decimal? mpr_id
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.mpr_id); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_id, value); }
		}

		public string mpr_label
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_label); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_label, value); }
		}

		public string mpr_name
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_name); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_name, value); }
		}

		public string mpr_nk
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_nk); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_nk, value); }
		}

		/// <summary>
		/// Another three-state flag; null is distinct from false here too.
		/// </summary>
		public bool? mpr_nullable_flag
		{
			get { return GetField<bool?>(FenladexModuleParametersVFields.Current.mpr_nullable_flag); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_nullable_flag, value); }
		}

		public string mpr_orig_system_group
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_orig_system_group); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_orig_system_group, value); }
		}

		public string mpr_orig_system_reference
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_orig_system_reference); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_orig_system_reference, value); }
		}

		public string mpr_session_created
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_session_created); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_session_created, value); }
		}

		public string mpr_session_updated
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_session_updated); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_session_updated, value); }
		}

		/// <summary>
		/// Because sorting order is decimal?, it can hold fractional values. For example, 1.5 fits
		/// between existing entries 1 and 2 without renumbering them.
		/// </summary>
		public decimal? mpr_sorting_order
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.mpr_sorting_order); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_sorting_order, value); }
		}

		/// <summary>
		/// Transaction numbers use decimal? like the identifiers. The created and updated variants
		/// name separate field definitions, so each setter passes only its own definition to
		/// SetField.
		/// </summary>
		public decimal? mpr_transaction_created
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.mpr_transaction_created); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_transaction_created, value); }
		}

		public decimal? mpr_transaction_updated
		{
			get { return GetField<decimal?>(FenladexModuleParametersVFields.Current.mpr_transaction_updated); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_transaction_updated, value); }
		}

		public string mpr_updated_by
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_updated_by); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_updated_by, value); }
		}

		/// <summary>
		/// Last property in the class. Any property added after it follows the same pattern, and
		/// the name it uses must exist on FenladexModuleParametersVFields for the code to compile.
		/// </summary>
		public string mpr_updated_in
		{
			get { return GetField<string>(FenladexModuleParametersVFields.Current.mpr_updated_in); } 
			set { SetField(FenladexModuleParametersVFields.Current.mpr_updated_in, value); }
		}

		#endregion
	}
}
