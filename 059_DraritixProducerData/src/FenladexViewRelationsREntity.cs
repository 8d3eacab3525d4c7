/*
 * Exposes one row of view-relation data as typed properties, each of which forwards to the base
 * entity's GetField and SetField with the matching definition from
 * FenladexViewRelationsRFields.Current. The constructor hands the row's field definitions and
 * values, plus an optional point in time, to EntityBase together with the factory taken from
 * DataContext.Current, so a current DataContext must exist before any instance is built. No
 * property keeps a value in this class; all row state lives in the base entity, which lets Clone
 * copy a row without this class copying anything. Every property is a string, a nullable bool or a
 * nullable decimal, so each one can carry null.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
namespace Draritix.Producer.Data
{
/// <summary>
/// Typed view over one row of view-relation data; every property reads and writes through the
/// shared field definitions, so the list of properties must stay in step with the definitions held
/// by FenladexViewRelationsRFields.Current.
/// </summary>
public class FenladexViewRelationsREntity : EntityBase
{
/// <summary>
/// The factory is read from DataContext.Current at construction time rather than passed in, so
/// entities built under different current contexts get different factories. This class does no
/// checking of its own on pointInTime, fields or values; whatever EntityBase does with null or
/// mismatched lists applies unchanged.
/// </summary>
public FenladexViewRelationsREntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values) : base((IFactory)DataContext.Current.FenladexViewRelationsRFactory, pointInTime, fields, values)
{
}
/// <summary>
/// Hides the base Clone with one typed to this entity. The cast only succeeds while the base clone
/// keeps producing an FenladexViewRelationsREntity, so any change to how the base copies entities must
/// preserve the runtime type.
/// </summary>
public new FenladexViewRelationsREntity Clone()
{
	// A null from base.Clone passes through this reference cast as null rather than throwing.
	return (FenladexViewRelationsREntity) base.Clone();
}
/// <summary>
/// Every accessor below looks up its definition through FenladexViewRelationsRFields.Current on
/// each call instead of caching it, so it always uses whatever definitions Current holds at that
/// moment.
/// </summary>
public  string apn_from_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.apn_from_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_from_code, value);
	}
}
/// <summary>
/// Nullable&lt;bool&gt; gives this flag three states, true, false or null, so callers must decide
/// what null means, for example by testing == true instead of assuming null is false.
/// </summary>
public  Nullable<bool> apn_from_deployed_flag
{
	get
	{
		return GetField<Nullable<bool>>(FenladexViewRelationsRFields.Current.apn_from_deployed_flag);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_from_deployed_flag, value);
	}
}
/// <summary>
/// The apn_from_* and apn_to_* properties form matching pairs of the same types, one for each side;
/// because each accessor names its definition as a member, renaming a definition in
/// FenladexViewRelationsRFields breaks compilation here rather than failing at run time.
/// </summary>
public  string apn_from_prefix
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.apn_from_prefix);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_from_prefix, value);
	}
}
public  string apn_tbe_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.apn_tbe_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_tbe_code, value);
	}
}
public  string apn_to_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.apn_to_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_to_code, value);
	}
}
public  Nullable<bool> apn_to_deployed_flag
{
	get
	{
		return GetField<Nullable<bool>>(FenladexViewRelationsRFields.Current.apn_to_deployed_flag);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_to_deployed_flag, value);
	}
}
public  string apn_to_prefix
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.apn_to_prefix);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_to_prefix, value);
	}
}
public  string apn_viw_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.apn_viw_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.apn_viw_code, value);
	}
}
/// <summary>
/// Unlike the string-typed *_code properties, code and the *_id properties hold
/// Nullable&lt;decimal&gt;, so comparing them with a string code needs an explicit conversion.
/// </summary>
public  Nullable<decimal> code
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.code, value);
	}
}
public  Nullable<decimal> id
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.id);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.id, value);
	}
}
/// <summary>
/// Setting any property to null hands null straight to SetField; the entity itself never rejects or
/// adjusts a value before passing it on.
/// </summary>
public  Nullable<bool> rct_create_flag
{
	get
	{
		return GetField<Nullable<bool>>(FenladexViewRelationsRFields.Current.rct_create_flag);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_create_flag, value);
	}
}
public  Nullable<bool> rct_display_flag
{
	get
	{
		return GetField<Nullable<bool>>(FenladexViewRelationsRFields.Current.rct_display_flag);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_display_flag, value);
	}
}
public  Nullable<decimal> rct_id
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.rct_id);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_id, value);
	}
}
public  string rct_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.rct_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_name, value);
	}
}
public  string rct_on_delete_ind
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.rct_on_delete_ind);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_on_delete_ind, value);
	}
}
public  string rct_role_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.rct_role_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_role_code, value);
	}
}
public  string rct_role_label_from
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.rct_role_label_from);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_role_label_from, value);
	}
}
public  string rct_role_label_to
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.rct_role_label_to);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_role_label_to, value);
	}
}
/// <summary>
/// Lifted comparisons on Nullable&lt;decimal&gt; return false when either side is null, so if one
/// row has rct_sorting_order 1 and another has null, both a &lt; b and a &gt; b are false and a
/// sort must place nulls explicitly.
/// </summary>
public  Nullable<decimal> rct_sorting_order
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.rct_sorting_order);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.rct_sorting_order, value);
	}
}
public  string tbe_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.tbe_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_code, value);
	}
}
public  string tbe_data_ind
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.tbe_data_ind);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_data_ind, value);
	}
}
public  Nullable<bool> tbe_derived_flag
{
	get
	{
		return GetField<Nullable<bool>>(FenladexViewRelationsRFields.Current.tbe_derived_flag);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_derived_flag, value);
	}
}
/// <summary>
/// The tbe_from_* and tbe_to_* properties pair a code and a name for each side, read independently,
/// so nothing here keeps a code and its name consistent when only one is set.
/// </summary>
public  string tbe_from_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.tbe_from_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_from_code, value);
	}
}
public  string tbe_from_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.tbe_from_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_from_name, value);
	}
}
/// <summary>
/// tbe_id, like the other ids, is a nullable decimal; reading .Value on it throws
/// InvalidOperationException when the row holds no value, so HasValue should be checked first.
/// </summary>
public  Nullable<decimal> tbe_id
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.tbe_id);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_id, value);
	}
}
public  string tbe_to_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.tbe_to_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_to_code, value);
	}
}
public  string tbe_to_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.tbe_to_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.tbe_to_name, value);
	}
}
public  string vcn_from_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.vcn_from_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vcn_from_name, value);
	}
}
public  string vcn_name_icon
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.vcn_name_icon);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vcn_name_icon, value);
	}
}
public  string vcn_to_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.vcn_to_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vcn_to_name, value);
	}
}
/// <summary>
/// The vet_* properties are plain pass-throughs like the rest; any default or validation for them
/// would come from the field definitions or the base entity, not from this class.
/// </summary>
public  string vet_alias
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.vet_alias);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vet_alias, value);
	}
}
public  Nullable<decimal> vet_id
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.vet_id);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vet_id, value);
	}
}
/// <summary>
/// This flag cannot be used directly in an if condition because it is Nullable&lt;bool&gt;;
/// GetValueOrDefault() treats null as false, while == true does the same explicitly.
/// </summary>
public  Nullable<bool> vet_left_outer_join_flag
{
	get
	{
		return GetField<Nullable<bool>>(FenladexViewRelationsRFields.Current.vet_left_outer_join_flag);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vet_left_outer_join_flag, value);
	}
}
/// <summary>
/// Arithmetic on Nullable&lt;decimal&gt; propagates null: when vet_seq is null, vet_seq + 1 is also
/// null, whereas 4 + 1 gives 5.
/// </summary>
public  Nullable<decimal> vet_seq
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.vet_seq);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vet_seq, value);
	}
}
public  string viw_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.viw_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_code, value);
	}
}
public  string viw_from_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.viw_from_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_from_code, value);
	}
}
/// <summary>
/// viw_from_id, viw_from_code and viw_from_name mirror viw_to_id, viw_to_code and viw_to_name
/// below, each read and written separately through its own definition.
/// </summary>
public  Nullable<decimal> viw_from_id
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.viw_from_id);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_from_id, value);
	}
}
public  string viw_from_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.viw_from_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_from_name, value);
	}
}
public  string viw_to_code
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.viw_to_code);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_to_code, value);
	}
}
public  Nullable<decimal> viw_to_id
{
	get
	{
		return GetField<Nullable<decimal>>(FenladexViewRelationsRFields.Current.viw_to_id);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_to_id, value);
	}
}
public  string viw_to_name
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.viw_to_name);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.viw_to_name, value);
	}
}
/// <summary>
/// vrn_optional is typed as string, not Nullable&lt;bool&gt; like the *_flag properties, so callers
/// get back whatever text the row holds for it.
/// </summary>
public  string vrn_optional
{
	get
	{
		return GetField<string>(FenladexViewRelationsRFields.Current.vrn_optional);
	}
	set
	{
		SetField(FenladexViewRelationsRFields.Current.vrn_optional, value);
	}
}
}
}
