/*
 * Gives code a typed, named view of one row of view metadata that is held in the generic
 * EntityBase field store. The constructor takes its factory from DataContext.Current and passes
 * the optional point in time, field list and value list straight to EntityBase. Clone copies
 * through the base class and narrows the result back to this type. Each getter calls GetField with
 * a CLR type and a definition from FenladexViewsVFields.Current, and each setter calls SetField
 * with that same definition. The fields object that Metadata returns is therefore the one key set
 * that every accessor shares.
 */
using System;

using System.Collections.Generic;
using System.Data;
using Draritix.Data;

namespace Draritix.Producer.Data {
/// <summary>
/// Typed record for one row of full view metadata. Every property reads and writes through the
/// shared field store in EntityBase, keyed by the matching entry in FenladexViewsVFields.Current, so a
/// property here only maps a name and a CLR type onto that store.
/// </summary>
public class FenladexViewsVEntity : EntityBase {
	/// <summary>
	/// The fields of the entity, with its table's name and keys.
	/// </summary>
	public static FenladexViewsVFields Metadata { get { return FenladexViewsVFields.Current; } }

	/// <summary>
	/// All three parameters default to null, so new FenladexViewsVEntity() compiles and leaves
	/// their handling to EntityBase. DataContext.Current is read while the base constructor's
	/// arguments are evaluated, so a current context must already exist; if Current is null the
	/// member access throws NullReferenceException and no entity is built. The factory is always
	/// FenladexViewsVFactory, whatever fields are passed in.
	/// </summary>
	public FenladexViewsVEntity(
		DateTime? pointInTime = null,
		List<FieldDefinition> fields = null, List<object> values = null) :
		base(DataContext.Current.FenladexViewsVFactory, pointInTime, fields, values) {

	}
	/// <summary>
	/// Create a copy of this entity.
	/// </summary>
	public FenladexViewsVEntity Clone() {
		// base.Clone does the copying, and this method only narrows the returned object with a
		// direct cast. A null result passes through as null, while an object of any other type
		// would make the cast throw InvalidCastException.
		return (FenladexViewsVEntity) base.Clone();
	}

	/// <summary>
	/// Getter and setter both pass FenladexViewsVFields.Current.apn_code, so reads and writes use
	/// the same key. When a line like this is copied to add a property, both the getter's and the
	/// setter's field must be renamed, or the property would read one field and write another.
	/// </summary>
	public string apn_code { get { return base.GetField<string>(FenladexViewsVFields.Current.apn_code); } set { base.SetField(FenladexViewsVFields.Current.apn_code, value); } }
	/// <summary>
	/// bool? gives three states: true, false and null for a field with no value. Callers should
	/// compare with == true or use GetValueOrDefault, since if (apn_deployed_flag) does not compile
	/// and .Value throws InvalidOperationException when the value is null.
	/// </summary>
	public bool? apn_deployed_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.apn_deployed_flag); } set { base.SetField(FenladexViewsVFields.Current.apn_deployed_flag, value); } }
	/// <summary>
	/// Numeric identifiers are decimal? rather than int or long, so large values fit without
	/// overflow. Casting one to int drops any fractional part and throws OverflowException outside
	/// int's range.
	/// </summary>
	public decimal? apn_id { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.apn_id); } set { base.SetField(FenladexViewsVFields.Current.apn_id, value); } }
	public string apn_name { get { return base.GetField<string>(FenladexViewsVFields.Current.apn_name); } set { base.SetField(FenladexViewsVFields.Current.apn_name, value); } }
	/// <summary>
	/// The apn_pe_ properties repeat the code, flag, id and name shape of the apn_ group and add a
	/// prefix. Each has its own field definition, so the two groups are keyed separately.
	/// </summary>
	public string apn_pe_code { get { return base.GetField<string>(FenladexViewsVFields.Current.apn_pe_code); } set { base.SetField(FenladexViewsVFields.Current.apn_pe_code, value); } }
	public bool? apn_pe_deployed_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.apn_pe_deployed_flag); } set { base.SetField(FenladexViewsVFields.Current.apn_pe_deployed_flag, value); } }
	public decimal? apn_pe_id { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.apn_pe_id); } set { base.SetField(FenladexViewsVFields.Current.apn_pe_id, value); } }
	public string apn_pe_name { get { return base.GetField<string>(FenladexViewsVFields.Current.apn_pe_name); } set { base.SetField(FenladexViewsVFields.Current.apn_pe_name, value); } }
	public string apn_pe_prefix { get { return base.GetField<string>(FenladexViewsVFields.Current.apn_pe_prefix); } set { base.SetField(FenladexViewsVFields.Current.apn_pe_prefix, value); } }
	/// <summary>
	/// Properties are declared in ordinal name order, which places apn_prefix after apn_pe_prefix.
	/// Declaration order has no effect, because each accessor looks up its field by definition and
	/// not by position.
	/// </summary>
	public string apn_prefix { get { return base.GetField<string>(FenladexViewsVFields.Current.apn_prefix); } set { base.SetField(FenladexViewsVFields.Current.apn_prefix, value); } }
	/// <summary>
	/// As with the other flags, null is distinct from false, so code that needs a yes or no must
	/// choose a default explicitly, for example man_apn_changes_allowed_flag ?? false.
	/// </summary>
	public bool? man_apn_changes_allowed_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.man_apn_changes_allowed_flag); } set { base.SetField(FenladexViewsVFields.Current.man_apn_changes_allowed_flag, value); } }
	/// <summary>
	/// The mde_pe_ and mle_pe_ groups each carry a code, a description and an id, and only mde_pe_
	/// adds an implementation name. FenladexViewsVFields.Current is read again on every access, so
	/// the key is not cached in the entity.
	/// </summary>
	public string mde_pe_code { get { return base.GetField<string>(FenladexViewsVFields.Current.mde_pe_code); } set { base.SetField(FenladexViewsVFields.Current.mde_pe_code, value); } }
	public string mde_pe_description { get { return base.GetField<string>(FenladexViewsVFields.Current.mde_pe_description); } set { base.SetField(FenladexViewsVFields.Current.mde_pe_description, value); } }
	public decimal? mde_pe_id { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.mde_pe_id); } set { base.SetField(FenladexViewsVFields.Current.mde_pe_id, value); } }
	public string mde_pe_implementation_name { get { return base.GetField<string>(FenladexViewsVFields.Current.mde_pe_implementation_name); } set { base.SetField(FenladexViewsVFields.Current.mde_pe_implementation_name, value); } }
	public string mle_pe_code { get { return base.GetField<string>(FenladexViewsVFields.Current.mle_pe_code); } set { base.SetField(FenladexViewsVFields.Current.mle_pe_code, value); } }
	public string mle_pe_description { get { return base.GetField<string>(FenladexViewsVFields.Current.mle_pe_description); } set { base.SetField(FenladexViewsVFields.Current.mle_pe_description, value); } }
	public decimal? mle_pe_id { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.mle_pe_id); } set { base.SetField(FenladexViewsVFields.Current.mle_pe_id, value); } }
	/// <summary>
	/// Strings can be null or empty, and the two stay distinct here because this class adds no
	/// trimming or defaulting on either get or set.
	/// </summary>
	public string tbe_temporary_name { get { return base.GetField<string>(FenladexViewsVFields.Current.tbe_temporary_name); } set { base.SetField(FenladexViewsVFields.Current.tbe_temporary_name, value); } }
	/// <summary>
	/// The additional select and where clauses each come in a plain form and an _l form, with
	/// separate field definitions. Setting one of them does not write the other through this class.
	/// </summary>
	public string viw_additional_select_clause { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_additional_select_clause); } set { base.SetField(FenladexViewsVFields.Current.viw_additional_select_clause, value); } }
	public string viw_additional_select_clause_l { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_additional_select_clause_l); } set { base.SetField(FenladexViewsVFields.Current.viw_additional_select_clause_l, value); } }
	public string viw_additional_where_clause { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_additional_where_clause); } set { base.SetField(FenladexViewsVFields.Current.viw_additional_where_clause, value); } }
	public string viw_additional_where_clause_l { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_additional_where_clause_l); } set { base.SetField(FenladexViewsVFields.Current.viw_additional_where_clause_l, value); } }
	public bool? viw_autocompleted_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_autocompleted_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_autocompleted_flag, value); } }
	public string viw_c_identity { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_c_identity); } set { base.SetField(FenladexViewsVFields.Current.viw_c_identity, value); } }
	public string viw_c_nk { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_c_nk); } set { base.SetField(FenladexViewsVFields.Current.viw_c_nk, value); } }
	public string viw_code { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_code); } set { base.SetField(FenladexViewsVFields.Current.viw_code, value); } }
	/// <summary>
	/// The ten column properties sort by character, giving column1, column10, column2 and so on, so
	/// column10 sits between 1 and 2. Adding another column needs a matching definition on
	/// FenladexViewsVFields, or the reference to FenladexViewsVFields.Current will not compile.
	/// </summary>
	public string viw_column1 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column1); } set { base.SetField(FenladexViewsVFields.Current.viw_column1, value); } }
	public string viw_column10 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column10); } set { base.SetField(FenladexViewsVFields.Current.viw_column10, value); } }
	public string viw_column2 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column2); } set { base.SetField(FenladexViewsVFields.Current.viw_column2, value); } }
	public string viw_column3 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column3); } set { base.SetField(FenladexViewsVFields.Current.viw_column3, value); } }
	public string viw_column4 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column4); } set { base.SetField(FenladexViewsVFields.Current.viw_column4, value); } }
	public string viw_column5 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column5); } set { base.SetField(FenladexViewsVFields.Current.viw_column5, value); } }
	public string viw_column6 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column6); } set { base.SetField(FenladexViewsVFields.Current.viw_column6, value); } }
	public string viw_column7 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column7); } set { base.SetField(FenladexViewsVFields.Current.viw_column7, value); } }
	public string viw_column8 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column8); } set { base.SetField(FenladexViewsVFields.Current.viw_column8, value); } }
	public string viw_column9 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column9); } set { base.SetField(FenladexViewsVFields.Current.viw_column9, value); } }
	public string viw_column_type { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_column_type); } set { base.SetField(FenladexViewsVFields.Current.viw_column_type, value); } }
	/// <summary>
	/// viw_create_flag and viw_create_temp_table_flag are separate nullable flags, and this class
	/// enforces no relation between them.
	/// </summary>
	public bool? viw_create_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_create_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_create_flag, value); } }
	public bool? viw_create_temp_table_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_create_temp_table_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_create_temp_table_flag, value); } }
	/// <summary>
	/// The created_by/created_in and updated_by/updated_in pairs are plain strings, and setting
	/// other properties of this class does not fill them.
	/// </summary>
	public string viw_created_by { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_created_by); } set { base.SetField(FenladexViewsVFields.Current.viw_created_by, value); } }
	public string viw_created_in { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_created_in); } set { base.SetField(FenladexViewsVFields.Current.viw_created_in, value); } }
	/// <summary>
	/// The four date properties are DateTime?, so a missing date reads as null rather than
	/// DateTime.MinValue. No time-zone conversion happens here, so each value keeps whatever Kind
	/// it was stored with. This class does not relate these dates to the pointInTime given to the
	/// constructor.
	/// </summary>
	public DateTime? viw_date_created { get { return base.GetField<DateTime?>(FenladexViewsVFields.Current.viw_date_created); } set { base.SetField(FenladexViewsVFields.Current.viw_date_created, value); } }
	public DateTime? viw_date_intrf_created { get { return base.GetField<DateTime?>(FenladexViewsVFields.Current.viw_date_intrf_created); } set { base.SetField(FenladexViewsVFields.Current.viw_date_intrf_created, value); } }
	public DateTime? viw_date_intrf_last_updated { get { return base.GetField<DateTime?>(FenladexViewsVFields.Current.viw_date_intrf_last_updated); } set { base.SetField(FenladexViewsVFields.Current.viw_date_intrf_last_updated, value); } }
	public DateTime? viw_date_last_updated { get { return base.GetField<DateTime?>(FenladexViewsVFields.Current.viw_date_last_updated); } set { base.SetField(FenladexViewsVFields.Current.viw_date_last_updated, value); } }
	public string viw_definition { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_definition); } set { base.SetField(FenladexViewsVFields.Current.viw_definition, value); } }
	public string viw_documentation { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_documentation); } set { base.SetField(FenladexViewsVFields.Current.viw_documentation, value); } }
	public string viw_documentation_l { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_documentation_l); } set { base.SetField(FenladexViewsVFields.Current.viw_documentation_l, value); } }
	public string viw_example { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_example); } set { base.SetField(FenladexViewsVFields.Current.viw_example, value); } }
	/// <summary>
	/// There are five grant flags, one per operation, each nullable and independent. The property
	/// type allows null and this class applies no default, so a caller must decide what null means
	/// for a grant.
	/// </summary>
	public bool? viw_grant_delete_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_grant_delete_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_grant_delete_flag, value); } }
	public bool? viw_grant_insert_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_grant_insert_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_grant_insert_flag, value); } }
	public bool? viw_grant_mutate_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_grant_mutate_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_grant_mutate_flag, value); } }
	public bool? viw_grant_select_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_grant_select_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_grant_select_flag, value); } }
	public bool? viw_grant_update_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_grant_update_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_grant_update_flag, value); } }
	/// <summary>
	/// The hard-coded definition is spread over a base field, fields numbered 2 to 16 and an _l
	/// form, which makes seventeen string properties with no number 1. A caller that needs them in
	/// numeric order must order them itself, because the declarations put 10 to 16 ahead of 2.
	/// </summary>
	public string viw_hard_coded_definition { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition, value); } }
	public string viw_hard_coded_definition10 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition10); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition10, value); } }
	public string viw_hard_coded_definition11 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition11); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition11, value); } }
	public string viw_hard_coded_definition12 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition12); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition12, value); } }
	public string viw_hard_coded_definition13 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition13); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition13, value); } }
	public string viw_hard_coded_definition14 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition14); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition14, value); } }
	public string viw_hard_coded_definition15 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition15); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition15, value); } }
	public string viw_hard_coded_definition16 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition16); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition16, value); } }
	public string viw_hard_coded_definition2 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition2); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition2, value); } }
	public string viw_hard_coded_definition3 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition3); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition3, value); } }
	public string viw_hard_coded_definition4 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition4); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition4, value); } }
	public string viw_hard_coded_definition5 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition5); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition5, value); } }
	public string viw_hard_coded_definition6 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition6); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition6, value); } }
	public string viw_hard_coded_definition7 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition7); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition7, value); } }
	public string viw_hard_coded_definition8 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition8); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition8, value); } }
	public string viw_hard_coded_definition9 { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition9); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition9, value); } }
	public string viw_hard_coded_definition_l { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_hard_coded_definition_l); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_definition_l, value); } }
	public bool? viw_hard_coded_flag { get { return base.GetField<bool?>(FenladexViewsVFields.Current.viw_hard_coded_flag); } set { base.SetField(FenladexViewsVFields.Current.viw_hard_coded_flag, value); } }
	public string viw_icon_url { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_icon_url); } set { base.SetField(FenladexViewsVFields.Current.viw_icon_url, value); } }
	/// <summary>
	/// Comparing two ids with == on decimal? gives true when both are null. Check HasValue before
	/// treating equal ids as the same row.
	/// </summary>
	public decimal? viw_id { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.viw_id); } set { base.SetField(FenladexViewsVFields.Current.viw_id, value); } }
	/// <summary>
	/// The label group has nine strings: a plain label, singular and plural forms, and an i18n
	/// value plus _ref variants for each form. Each string has its own field definition.
	/// </summary>
	public string viw_label { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label); } set { base.SetField(FenladexViewsVFields.Current.viw_label, value); } }
	public string viw_label_plural { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_plural); } set { base.SetField(FenladexViewsVFields.Current.viw_label_plural, value); } }
	public string viw_label_plural_i18n { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_plural_i18n); } set { base.SetField(FenladexViewsVFields.Current.viw_label_plural_i18n, value); } }
	public string viw_label_plural_i18n_ref { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_plural_i18n_ref); } set { base.SetField(FenladexViewsVFields.Current.viw_label_plural_i18n_ref, value); } }
	public string viw_label_plural_ref { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_plural_ref); } set { base.SetField(FenladexViewsVFields.Current.viw_label_plural_ref, value); } }
	public string viw_label_singular { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_singular); } set { base.SetField(FenladexViewsVFields.Current.viw_label_singular, value); } }
	public string viw_label_singular_i18n { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_singular_i18n); } set { base.SetField(FenladexViewsVFields.Current.viw_label_singular_i18n, value); } }
	public string viw_label_singular_i18n_ref { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_singular_i18n_ref); } set { base.SetField(FenladexViewsVFields.Current.viw_label_singular_i18n_ref, value); } }
	public string viw_label_singular_ref { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_label_singular_ref); } set { base.SetField(FenladexViewsVFields.Current.viw_label_singular_ref, value); } }
	public string viw_name { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_name); } set { base.SetField(FenladexViewsVFields.Current.viw_name, value); } }
	/// <summary>
	/// viw_nk, viw_c_nk and viw_c_identity are plain strings here, and this class applies no key
	/// check or uniqueness rule to them.
	/// </summary>
	public string viw_nk { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_nk); } set { base.SetField(FenladexViewsVFields.Current.viw_nk, value); } }
	/// <summary>
	/// The optimizer hint and the order-by clause are handed to SetField and read back as plain
	/// strings, and this class does not parse or validate them.
	/// </summary>
	public string viw_optimizer_hint { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_optimizer_hint); } set { base.SetField(FenladexViewsVFields.Current.viw_optimizer_hint, value); } }
	public string viw_order_by_clause { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_order_by_clause); } set { base.SetField(FenladexViewsVFields.Current.viw_order_by_clause, value); } }
	public string viw_orig_system_group { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_orig_system_group); } set { base.SetField(FenladexViewsVFields.Current.viw_orig_system_group, value); } }
	public string viw_orig_system_reference { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_orig_system_reference); } set { base.SetField(FenladexViewsVFields.Current.viw_orig_system_reference, value); } }
	/// <summary>
	/// The session values are strings, while the transaction values below are decimal?, so
	/// comparing the two needs an explicit conversion.
	/// </summary>
	public string viw_session_created { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_session_created); } set { base.SetField(FenladexViewsVFields.Current.viw_session_created, value); } }
	public string viw_session_updated { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_session_updated); } set { base.SetField(FenladexViewsVFields.Current.viw_session_updated, value); } }
	/// <summary>
	/// Lifted arithmetic on decimal? gives null when either side is null. For example,
	/// viw_transaction_updated - viw_transaction_created is null if either value is unset.
	/// </summary>
	public decimal? viw_transaction_created { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.viw_transaction_created); } set { base.SetField(FenladexViewsVFields.Current.viw_transaction_created, value); } }
	public decimal? viw_transaction_updated { get { return base.GetField<decimal?>(FenladexViewsVFields.Current.viw_transaction_updated); } set { base.SetField(FenladexViewsVFields.Current.viw_transaction_updated, value); } }
	/// <summary>
	/// updated_by and updated_in mirror the created_ pair, and writing either one passes only its
	/// own field definition to SetField.
	/// </summary>
	public string viw_updated_by { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_updated_by); } set { base.SetField(FenladexViewsVFields.Current.viw_updated_by, value); } }
	public string viw_updated_in { get { return base.GetField<string>(FenladexViewsVFields.Current.viw_updated_in); } set { base.SetField(FenladexViewsVFields.Current.viw_updated_in, value); } }
}

}
