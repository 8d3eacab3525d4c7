/*
 * Provides delete, update and single fetch for FenladexTbePicklistR records through
 * Draritix.Data.FactoryBase, addressed either by id or by code. Each keyed method builds a new
 * FilterObject holding one Equals filter on the chosen column from EntityFields and passes it to
 * the matching base call. Delete and Update also get false as their last argument. CreateEntity,
 * EntityFields and Relations fill in the parts that the base class declares for this record type.
 */
namespace Draritix.Producer.Data
{
	using System;
	using Draritix.Data;
	using System.Collections.Generic;
	using Interfaces = Draritix.Data;

	public class FenladexTbePicklistRFactory : Draritix.Data.FactoryBase<FenladexTbePicklistREntity, FenladexTbePicklistRCollection, FenladexTbePicklistRFields, FenladexTbePicklistRRelations>
	{

		public FenladexTbePicklistRFactory()
		{}
		/// <summary>
		/// A null id is not rejected here. It becomes the filter's compared value, and the base
		/// call decides the outcome, whose int is returned as is.
		/// </summary>
		public int DeleteUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			Filter idFilter = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Delete(filter, false);
		}
		/// <summary>
		/// The id filter alone selects the rows to update; newEntity is passed through to
		/// base.Update.
		/// </summary>
		public int UpdateUsingPK(decimal? id, FenladexTbePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter idFilter = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Update(filter, newEntity, false);
		}
		public FenladexTbePicklistREntity FetchUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			Filter idFilter = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.FetchSingle( filter);
		}
		/// <summary>
		/// These three code-keyed methods mirror the three id-keyed ones. They differ only in the
		/// column filtered on and the parameter type, string instead of decimal?.
		/// </summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter codeFilter = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Delete(filter, false);
		}
		public int UpdateUsingNK(string code, FenladexTbePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter codeFilter = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Update(filter, newEntity, false);
		}
		public FenladexTbePicklistREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			Filter codeFilter = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.FetchSingle( filter);
		}

		/// <summary>
		/// Forwards its three arguments unchanged to the FenladexTbePicklistREntity constructor.
		/// </summary>
		public override FenladexTbePicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			return new FenladexTbePicklistREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Returns the shared Current instance, from which the id and code filters take their
		/// column definitions.
		/// </summary>
		public override FenladexTbePicklistRFields EntityFields
		{
			get { return FenladexTbePicklistRFields.Current; }
		}

		public override FenladexTbePicklistRRelations Relations
		{
			get { return FenladexTbePicklistRRelations.Current; }
		}
	}
}
