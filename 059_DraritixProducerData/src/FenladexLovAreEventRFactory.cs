using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Factory of the FenladexLovAreEventR entity.</summary>
	public class FenladexLovAreEventRFactory : FactoryBase<FenladexLovAreEventREntity, FenladexLovAreEventRCollection, FenladexLovAreEventRFields, FenladexLovAreEventRRelations>
	{
		/// <summary>Deletes an entity using the PK. Primary key.</summary>
		public int DeleteUsingPK(string code)
		{
			// The filter matches on code alone, so every row whose code equals the argument is
			// removed; the return value is the affected row count from Delete, and zero means no
			// row matched.
			var filterBucket = new FilterObject();
			// The returned filter handle is unused; only adding it to the bucket matters, since
			// the bucket is what Delete receives.
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return Delete(filterBucket, false);
		}
		
		/// <summary>Updates an entity using the PK. Primary key.</summary>
		public int UpdateUsingPK(string code, FenladexLovAreEventREntity newEntity)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// Update receives the same single equality filter on code, so a changed code in
			// newEntity does not widen or move the match.
			return Update(filterBucket, newEntity, false);
		}

		/// <summary>Fetches an entity using the PK. Primary key.</summary>
		public FenladexLovAreEventREntity FetchUsingPK(string code)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// FetchSingle receives only this filter; what it returns when nothing matches is up to
			// the base class.
			return FetchSingle(filterBucket);
		}

		/// <summary>Deletes an entity using the NK. </summary>
		public int DeleteUsingNK(string code)
		{
			// The natural key is the same code column as the primary key, so this method builds
			// exactly the same filter as DeleteUsingPK.
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return Delete(filterBucket, false);
		}

		/// <summary>Updates an entity using the NK. </summary>
		public int UpdateUsingNK(string code, FenladexLovAreEventREntity newEntity)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return Update(filterBucket, newEntity, false);
		}

		/// <summary>Fetches an entity using the NK. </summary>
		public FenladexLovAreEventREntity FetchUsingNK(string code)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return FetchSingle(filterBucket);
		}

		/// <summary>Gets an instance of the Entity this factory is for</summary>
		public override FenladexLovAreEventREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
		{
			// Fields and values are passed through in the given order, so the two lists must line
			// up entry by entry; pointInTime may be null.
			return new FenladexLovAreEventREntity(pointInTime, fields, values);
		}

		/// <summary>Gets an instance of the fields object related to this factory</summary>
		public override FenladexLovAreEventRFields EntityFields
		{
			// Current is a shared instance, so every call returns the same fields object rather
			// than a new one.
			get { return FenladexLovAreEventRFields.Current; }
		}

		/// <summary>Gets an instance of the Relations object related to this factory</summary>
		public override FenladexLovAreEventRRelations Relations
		{
			get { return FenladexLovAreEventRRelations.Current; }
		}
	}
}
