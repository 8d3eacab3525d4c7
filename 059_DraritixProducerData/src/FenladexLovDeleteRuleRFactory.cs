using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Factory of the FenladexLovDeleteRuleR entity.</summary>
	public class FenladexLovDeleteRuleRFactory : FactoryBase<FenladexLovDeleteRuleREntity, FenladexLovDeleteRuleRCollection, FenladexLovDeleteRuleRFields, FenladexLovDeleteRuleRRelations>
	{
		/// <summary>Deletes an entity using the PK. Primary key.</summary>
		public int DeleteUsingPK(string code)
		{
			// Every row whose code equals the argument is removed; the result is the affected row
			// count from Delete, and zero means no row matched.
			var filterBucket = new FilterObject();
			// The returned filter handle is unused; only adding it to the bucket matters, since
			// the bucket is what Delete receives.
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return Delete(filterBucket, false);
		}
		
		/// <summary>Updates an entity using the PK. Primary key.</summary>
		public int UpdateUsingPK(string code, FenladexLovDeleteRuleREntity newEntity)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// Update receives the same single equality filter on code, so a changed code in
			// newEntity does not widen or move the match.
			return Update(filterBucket, newEntity, false);
		}

		/// <summary>Fetches an entity using the PK. Primary key.</summary>
		public FenladexLovDeleteRuleREntity FetchUsingPK(string code)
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
		public int UpdateUsingNK(string code, FenladexLovDeleteRuleREntity newEntity)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return Update(filterBucket, newEntity, false);
		}

		/// <summary>Fetches an entity using the NK. </summary>
		public FenladexLovDeleteRuleREntity FetchUsingNK(string code)
		{
			var filterBucket = new FilterObject();
			var filter = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return FetchSingle(filterBucket);
		}

		/// <summary>Gets an instance of the Entity this factory is for</summary>
		public override FenladexLovDeleteRuleREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
		{
			// Fields and values are passed through in the given order, so the two lists must line
			// up entry by entry; pointInTime may be null.
			return new FenladexLovDeleteRuleREntity(pointInTime, fields, values);
		}

		/// <summary>Gets an instance of the fields object related to this factory</summary>
		public override FenladexLovDeleteRuleRFields EntityFields
		{
			// Current is a shared instance, so every call returns the same fields object rather
			// than a new one.
			get { return FenladexLovDeleteRuleRFields.Current; }
		}

		/// <summary>Gets an instance of the Relations object related to this factory</summary>
		public override FenladexLovDeleteRuleRRelations Relations
		{
			get { return FenladexLovDeleteRuleRRelations.Current; }
		}
	}
}
