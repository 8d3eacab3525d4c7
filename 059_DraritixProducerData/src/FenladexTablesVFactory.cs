/*
 * Gives FenladexTablesV records delete, update and single-fetch operations, each keyed by one of
 * four column sets, on top of Draritix.Data.FactoryBase. Every keyed method takes the same path:
 * it builds a fresh FilterObject, adds one Equals filter per key column taken from EntityFields,
 * and hands that filter to the base Delete, Update or FetchSingle. Delete and Update also receive
 * false as their last argument. CreateEntity, EntityFields and Relations override base members to
 * supply the pieces specific to this record type.
 */
namespace Draritix.Producer.Data
{
	using System;
	using Draritix.Data;
	using System.Collections.Generic;
	using Interfaces = Draritix.Data;

	public class FenladexTablesVFactory : Draritix.Data.FactoryBase<FenladexTablesVEntity, FenladexTablesVCollection, FenladexTablesVFields, FenladexTablesVRelations>
	{

		public FenladexTablesVFactory()
		{}
		/// <summary>
		/// Matches on tbe_id alone. A null tbe_id is not rejected here; it goes into the filter as
		/// the compared value. The int from base.Delete is returned unchanged.
		/// </summary>
		public int DeleteUsingPK(decimal? tbe_id)
		{
			FilterObject filter = new FilterObject();
			Filter tbe_idFilter = filter.Add(new Filter(EntityFields.tbe_id, CompareOperator.Equals, tbe_id));
			return base.Delete(filter, false);
		}
		/// <summary>
		/// Builds the same tbe_id filter as DeleteUsingPK and passes newEntity to base.Update
		/// alongside it. The rows to change are chosen by that filter, not by any key held in
		/// newEntity.
		/// </summary>
		public int UpdateUsingPK(decimal? tbe_id, FenladexTablesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter tbe_idFilter = filter.Add(new Filter(EntityFields.tbe_id, CompareOperator.Equals, tbe_id));
			return base.Update(filter, newEntity, false);
		}
		/// <summary>
		/// Returns whatever base.FetchSingle yields for the tbe_id filter. This method adds no
		/// handling of its own for a missing row.
		/// </summary>
		public FenladexTablesVEntity FetchUsingPK(decimal? tbe_id)
		{
			FilterObject filter = new FilterObject();
			Filter tbe_idFilter = filter.Add(new Filter(EntityFields.tbe_id, CompareOperator.Equals, tbe_id));
			return base.FetchSingle( filter);
		}
		/// <summary>
		/// Adds both the apn_code and tbe_code filters to one FilterObject, so the base call
		/// receives the pair together, e.g. apn_code "A" with tbe_code "T1".
		/// </summary>
		public int DeleteUsingNK(string apn_code, string tbe_code)
		{
			FilterObject filter = new FilterObject();
			Filter apn_codeFilter = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter tbe_codeFilter = filter.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code));
			return base.Delete(filter, false);
		}
		/// <summary>
		/// Uses the same two-column filter as DeleteUsingNK, with newEntity passed on to
		/// base.Update.
		/// </summary>
		public int UpdateUsingNK(string apn_code, string tbe_code, FenladexTablesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter apn_codeFilter = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter tbe_codeFilter = filter.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code));
			return base.Update(filter, newEntity, false);
		}
		/// <summary>
		/// Uses the same apn_code and tbe_code pair as the other NK methods, fetching through
		/// base.FetchSingle.
		/// </summary>
		public FenladexTablesVEntity FetchUsingNK(string apn_code, string tbe_code)
		{
			FilterObject filter = new FilterObject();
			Filter apn_codeFilter = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter tbe_codeFilter = filter.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code));
			return base.FetchSingle( filter);
		}
		/// <summary>
		/// Has the same shape as the NK methods, but the second column is tbe_name rather than
		/// tbe_code. A row can therefore be addressed by apn_code with either its code or its name.
		/// </summary>
		public int DeleteUsingUkName(string apn_code, string tbe_name)
		{
			FilterObject filter = new FilterObject();
			Filter apn_codeFilter = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter tbe_nameFilter = filter.Add(new Filter(EntityFields.tbe_name, CompareOperator.Equals, tbe_name));
			return base.Delete(filter, false);
		}
		public int UpdateUsingUkName(string apn_code, string tbe_name, FenladexTablesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter apn_codeFilter = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter tbe_nameFilter = filter.Add(new Filter(EntityFields.tbe_name, CompareOperator.Equals, tbe_name));
			return base.Update(filter, newEntity, false);
		}
		public FenladexTablesVEntity FetchUsingUkName(string apn_code, string tbe_name)
		{
			FilterObject filter = new FilterObject();
			Filter apn_codeFilter = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			Filter tbe_nameFilter = filter.Add(new Filter(EntityFields.tbe_name, CompareOperator.Equals, tbe_name));
			return base.FetchSingle( filter);
		}
		/// <summary>
		/// Keys on tbe_orig_system_reference alone. This is the only key set here besides tbe_id
		/// that uses a single filter.
		/// </summary>
		public int DeleteUsingUkOrig(string tbe_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter tbe_orig_system_referenceFilter = filter.Add(new Filter(EntityFields.tbe_orig_system_reference, CompareOperator.Equals, tbe_orig_system_reference));
			return base.Delete(filter, false);
		}
		public int UpdateUsingUkOrig(string tbe_orig_system_reference, FenladexTablesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter tbe_orig_system_referenceFilter = filter.Add(new Filter(EntityFields.tbe_orig_system_reference, CompareOperator.Equals, tbe_orig_system_reference));
			return base.Update(filter, newEntity, false);
		}
		public FenladexTablesVEntity FetchUsingUkOrig(string tbe_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter tbe_orig_system_referenceFilter = filter.Add(new Filter(EntityFields.tbe_orig_system_reference, CompareOperator.Equals, tbe_orig_system_reference));
			return base.FetchSingle( filter);
		}

		/// <summary>
		/// The base calls this override to build one entity. It forwards pointInTime, the field
		/// definitions and the values to the entity constructor without change.
		/// </summary>
		public override FenladexTablesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			return new FenladexTablesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Returns the shared FenladexTablesVFields.Current instance. Every key method above reads
		/// its column definitions (tbe_id, apn_code and the rest) from here, so all filters refer
		/// to the same field objects.
		/// </summary>
		public override FenladexTablesVFields EntityFields
		{
			get { return FenladexTablesVFields.Current; }
		}

		/// <summary>
		/// Returns the shared FenladexTablesVRelations.Current instance. Nothing in this class
		/// reads it directly.
		/// </summary>
		public override FenladexTablesVRelations Relations
		{
			get { return FenladexTablesVRelations.Current; }
		}
	}
}
