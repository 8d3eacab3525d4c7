/*
 * Provides delete, update and single fetch for FenladexTcnPicklistR records on top of
 * Draritix.Data.FactoryBase, keyed by id or by code. Each keyed method creates its own
 * FilterObject, adds a single Equals filter on a column from EntityFields, and returns the result
 * of base Delete, Update or FetchSingle. Delete and Update receive false as a final argument. The
 * three overrides at the end supply the entity constructor, field set and relations that the base
 * works with.
 */
namespace Draritix.Producer.Data
{
	using System;
	using Draritix.Data;
	using System.Collections.Generic;
	using Interfaces = Draritix.Data;

	public class FenladexTcnPicklistRFactory : Draritix.Data.FactoryBase<FenladexTcnPicklistREntity, FenladexTcnPicklistRCollection, FenladexTcnPicklistRFields, FenladexTcnPicklistRRelations>
	{

		public FenladexTcnPicklistRFactory()
		{}
		/// <summary>
		/// Filters on id only. A null id is passed straight into the filter, and the base result is
		/// returned unchanged.
		/// </summary>
		public int DeleteUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			Filter idFilter = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Delete(filter, false);
		}
		public int UpdateUsingPK(decimal? id, FenladexTcnPicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter idFilter = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Update(filter, newEntity, false);
		}
		/// <summary>
		/// Whatever base.FetchSingle returns for the id filter comes back as is, with no extra
		/// check in this method.
		/// </summary>
		public FenladexTcnPicklistREntity FetchUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			Filter idFilter = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.FetchSingle( filter);
		}
		/// <summary>
		/// Repeats the id-keyed pattern against the code column, taking a string key in place of
		/// decimal?.
		/// </summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter codeFilter = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Delete(filter, false);
		}
		/// <summary>
		/// Rows are chosen by the code filter; newEntity only carries what base.Update is given to
		/// write.
		/// </summary>
		public int UpdateUsingNK(string code, FenladexTcnPicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter codeFilter = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Update(filter, newEntity, false);
		}
		public FenladexTcnPicklistREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter codeFilter = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.FetchSingle( filter);
		}

		/// <summary>
		/// The base calls this override to create an entity from pointInTime, the field definitions
		/// and the values, all passed on unchanged.
		/// </summary>
		public override FenladexTcnPicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			return new FenladexTcnPicklistREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Returns the shared FenladexTcnPicklistRFields.Current instance, which gives the id and
		/// code columns used by every filter above.
		/// </summary>
		public override FenladexTcnPicklistRFields EntityFields
		{
			get { return FenladexTcnPicklistRFields.Current; }
		}

		public override FenladexTcnPicklistRRelations Relations
		{
			get { return FenladexTcnPicklistRRelations.Current; }
		}
	}
}
