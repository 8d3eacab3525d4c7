/*
 * Gives typed access to one row that holds view fields (viw_), table fields (tbe_ and apn_tbe_)
 * and a bare code and id. Each getter and setter pair is keyed by one definition on
 * FenladexViewsWithDctRFields.Current. Clone narrows the base copy back to this type.
 */
using System;

using System.Collections.Generic;
using System.Data;
using Draritix.Data;

namespace Draritix.Producer.Data {
/// <summary>
/// Typed record linking a view to a table. Properties read and write through EntityBase, keyed by
/// FenladexViewsWithDctRFields.Current. Its factory comes from DataContext.Current, so a current data
/// context must exist at construction.
/// </summary>
public class FenladexViewsWithDctREntity : EntityBase {
	/// <summary>
	/// These parameters have no defaults, unlike those of FenladexViewsVEntity, so every caller
	/// must pass a point in time, a field list and a value list, though any of them may be null.
	/// The factory is FenladexViewsWithDctRFactory, read from DataContext.Current at construction.
	/// </summary>
	public FenladexViewsWithDctREntity(
		DateTime? pointInTime,
		List<FieldDefinition> fields, List<object> values) :
		base(DataContext.Current.FenladexViewsWithDctRFactory, pointInTime, fields, values) {

	}
	/// <summary>
	/// Create a copy of this entity.
	/// </summary>
	public FenladexViewsWithDctREntity Clone() {
		// This is a direct cast, so a null from base.Clone stays null and an object of any other
		// type throws InvalidCastException.
		return (FenladexViewsWithDctREntity) base.Clone();
	}

	public string apn_tbe_code { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.apn_tbe_code); } set { base.SetField(FenladexViewsWithDctRFields.Current.apn_tbe_code, value); } }
	public string apn_viw_code { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.apn_viw_code); } set { base.SetField(FenladexViewsWithDctRFields.Current.apn_viw_code, value); } }
	/// <summary>
	/// code is decimal? here, while viw_code, tbe_code and the apn_ codes are strings, so code
	/// cannot be compared with them without conversion.
	/// </summary>
	public decimal? code { get { return base.GetField<decimal?>(FenladexViewsWithDctRFields.Current.code); } set { base.SetField(FenladexViewsWithDctRFields.Current.code, value); } }
	public decimal? id { get { return base.GetField<decimal?>(FenladexViewsWithDctRFields.Current.id); } set { base.SetField(FenladexViewsWithDctRFields.Current.id, value); } }
	public string tbe_code { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.tbe_code); } set { base.SetField(FenladexViewsWithDctRFields.Current.tbe_code, value); } }
	public string tbe_data_ind { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.tbe_data_ind); } set { base.SetField(FenladexViewsWithDctRFields.Current.tbe_data_ind, value); } }
	/// <summary>
	/// The tbe_ flags are bool?, so a missing value reads as null and not false, and callers must
	/// pick a default themselves.
	/// </summary>
	public bool? tbe_derived_flag { get { return base.GetField<bool?>(FenladexViewsWithDctRFields.Current.tbe_derived_flag); } set { base.SetField(FenladexViewsWithDctRFields.Current.tbe_derived_flag, value); } }
	public decimal? tbe_id { get { return base.GetField<decimal?>(FenladexViewsWithDctRFields.Current.tbe_id); } set { base.SetField(FenladexViewsWithDctRFields.Current.tbe_id, value); } }
	public bool? tbe_is_interface_flag { get { return base.GetField<bool?>(FenladexViewsWithDctRFields.Current.tbe_is_interface_flag); } set { base.SetField(FenladexViewsWithDctRFields.Current.tbe_is_interface_flag, value); } }
	public string tbe_name { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.tbe_name); } set { base.SetField(FenladexViewsWithDctRFields.Current.tbe_name, value); } }
	public string viw_code { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.viw_code); } set { base.SetField(FenladexViewsWithDctRFields.Current.viw_code, value); } }
	/// <summary>
	/// As with id and tbe_id, == on two null viw_id values is true, so check HasValue before
	/// matching rows by id.
	/// </summary>
	public decimal? viw_id { get { return base.GetField<decimal?>(FenladexViewsWithDctRFields.Current.viw_id); } set { base.SetField(FenladexViewsWithDctRFields.Current.viw_id, value); } }
	public string viw_label_singular_i18n { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.viw_label_singular_i18n); } set { base.SetField(FenladexViewsWithDctRFields.Current.viw_label_singular_i18n, value); } }
	public string viw_name { get { return base.GetField<string>(FenladexViewsWithDctRFields.Current.viw_name); } set { base.SetField(FenladexViewsWithDctRFields.Current.viw_name, value); } }
}

}
