using System;

using System.Collections.Generic;
using System.Data;
using Draritix.Data;

namespace Draritix.Producer.Data {
/// <summary>
/// Short pick-list record for a view: an id, a code and a label. Properties read and write through
/// EntityBase, keyed by FenladexViwPicklistRFields.Current, and construction needs
/// DataContext.Current.
/// </summary>
public class FenladexViwPicklistREntity : EntityBase {
	public FenladexViwPicklistREntity(
		DateTime? pointInTime,
		List<FieldDefinition> fields, List<object> values) :
		base(DataContext.Current.FenladexViwPicklistRFactory, pointInTime, fields, values) {

	}
	/// <summary>
	/// Create a copy of this entity.
	/// </summary>
	public FenladexViwPicklistREntity Clone() {
		// The cast holds only if EntityBase.Clone keeps the runtime type.
		return (FenladexViwPicklistREntity) base.Clone();
	}

	/// <summary>
	/// In this record code is a string, whereas in the views-with-tables record it is decimal?.
	/// </summary>
	public string code { get { return base.GetField<string>(FenladexViwPicklistRFields.Current.code); } set { base.SetField(FenladexViwPicklistRFields.Current.code, value); } }
	public decimal? id { get { return base.GetField<decimal?>(FenladexViwPicklistRFields.Current.id); } set { base.SetField(FenladexViwPicklistRFields.Current.id, value); } }
	public string viw_code { get { return base.GetField<string>(FenladexViwPicklistRFields.Current.viw_code); } set { base.SetField(FenladexViwPicklistRFields.Current.viw_code, value); } }
	public decimal? viw_id { get { return base.GetField<decimal?>(FenladexViwPicklistRFields.Current.viw_id); } set { base.SetField(FenladexViwPicklistRFields.Current.viw_id, value); } }
	public string viw_label { get { return base.GetField<string>(FenladexViwPicklistRFields.Current.viw_label); } set { base.SetField(FenladexViwPicklistRFields.Current.viw_label, value); } }
}

}
