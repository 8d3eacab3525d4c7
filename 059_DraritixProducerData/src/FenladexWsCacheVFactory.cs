using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Factory to create new, typed entity objects. </summary>
	public class FenladexWsCacheVFactory : FactoryBase<FenladexWsCacheVEntity, FenladexWsCacheVCollection, FenladexWsCacheVFields, FenladexWsCacheVRelations>
	{
		/// <summary>
		/// Stateless apart from the base class; besides the primary key, this factory offers two
		/// alternative keys.
		/// </summary>
		public FenladexWsCacheVFactory()
		{
		}


		/// <summary>Deletes one or more FenladexWsCacheVEntity entities based on PK. </summary>
		public int DeleteUsingPK(decimal? wce_id)
		{
			var filter = new FilterObject();
			// The parameter is named wce_id but filters on the field Id, the primary key of this
			// entity.
			filter.Add(new Filter(EntityFields.Id, CompareOperator.Equals, wce_id));
			// Returns the deleted row count; zero if no cache entry carries this id.
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWsCacheVEntity entities based on PK.</summary>
		public int UpdateUsingPK(decimal? wce_id, FenladexWsCacheVEntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.Id, CompareOperator.Equals, wce_id));
			// Only rows with this Id receive the values from newEntity.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWsCacheVEntity entity based on PK. </summary>
		public FenladexWsCacheVEntity FetchUsingPK(decimal? wce_id)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.Id, CompareOperator.Equals, wce_id));
			// A primary-key filter, so FetchSingle should see at most one row.
			return FetchSingle(filter);
		}




		/// <summary>Deletes one or more FenladexWsCacheVEntity entities based on one of the fields of the constraints defining an alternative key. </summary>
		public int DeleteUsingNK(decimal? wce_seq)
		{
			var filter = new FilterObject();
			// wce_seq is one alternative key; it is matched by equality against the decimal
			// argument.
			filter.Add(new Filter(EntityFields.wce_seq, CompareOperator.Equals, wce_seq));
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWsCacheVEntity entities, based on one of the fields of the constraints defining an alternative key.</summary>
		public int UpdateUsingNK(decimal? wce_seq, FenladexWsCacheVEntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.wce_seq, CompareOperator.Equals, wce_seq));
			// Applies newEntity to the rows with this sequence value and returns the count.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWsCacheVEntity entity based on one of the fields of the constraints defining an alternative key. </summary>
		public FenladexWsCacheVEntity FetchUsingNK(decimal? wce_seq)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.wce_seq, CompareOperator.Equals, wce_seq));
			return FetchSingle(filter);
		}




		/// <summary>Deletes one or more FenladexWsCacheVEntity entities based on one of the fields of the constraints defining an alternative key. </summary>
		public int DeleteUsingUkOrig(string wce_orig_system_reference)
		{
			var filter = new FilterObject();
			// The second alternative key is the original-system reference string, matched exactly.
			filter.Add(new Filter(EntityFields.wce_orig_system_reference, CompareOperator.Equals, wce_orig_system_reference));
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWsCacheVEntity entities, based on one of the fields of the constraints defining an alternative key.</summary>
		public int UpdateUsingUkOrig(string wce_orig_system_reference, FenladexWsCacheVEntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.wce_orig_system_reference, CompareOperator.Equals, wce_orig_system_reference));
			// Updates rows whose reference equals the argument; the count of rows changed is
			// returned.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWsCacheVEntity entity based on one of the fields of the constraints defining an alternative key. </summary>
		public FenladexWsCacheVEntity FetchUsingUkOrig(string wce_orig_system_reference)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.wce_orig_system_reference, CompareOperator.Equals, wce_orig_system_reference));
			// Lookup by the original-system reference expects a single match.
			return FetchSingle(filter);
		}





		/// <summary>Creates new entity instance. </summary>
		public override FenladexWsCacheVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Builds the typed entity from the point in time and the parallel field and value
			// lists.
			return new FenladexWsCacheVEntity(pointInTime, fields, values);
		}





		/// <summary>the meta-data repository of the FenladexWsCacheV.</summary>
		public override FenladexWsCacheVFields EntityFields
		{
			get
			{
				return FenladexWsCacheVFields.Current;
			}
		}



		/// <summary>the meta-data repository of all foreign key relationships of this entity.</summary>
		public override FenladexWsCacheVRelations Relations
		{
			get
			{
				return FenladexWsCacheVRelations.Current;
			}
		}
	}
}
