using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Factory to create new, typed entity objects. </summary>
	public class FenladexWebRelationsRFactory : FactoryBase<FenladexWebRelationsREntity, FenladexWebRelationsRCollection, FenladexWebRelationsRFields, FenladexWebRelationsRRelations>
	{
		/// <summary>
		/// Stateless apart from the base class; each call builds its own filter.
		/// </summary>
		public FenladexWebRelationsRFactory()
		{
		}


		/// <summary>Deletes one or more FenladexWebRelationsREntity entities based on PK. </summary>
		public int DeleteUsingPK(decimal? id)
		{
			// A new filter object per call keeps one request's criteria out of another's.
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// The result is the affected row count; zero means no record had this id.
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWebRelationsREntity entities based on PK.</summary>
		public int UpdateUsingPK(decimal? id, FenladexWebRelationsREntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// The update touches only rows whose id equals the argument, using values from
			// newEntity.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWebRelationsREntity entity based on PK. </summary>
		public FenladexWebRelationsREntity FetchUsingPK(decimal? id)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Filtering on the primary key means FetchSingle should see no more than one row.
			return FetchSingle(filter);
		}




		/// <summary>Deletes one or more FenladexWebRelationsREntity entities based on one of the fields of the constraints defining an alternative key. </summary>
		public int DeleteUsingNK(decimal? code)
		{
			// The natural key for this entity is a decimal code, so callers pass a number, not a
			// string.
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWebRelationsREntity entities, based on one of the fields of the constraints defining an alternative key.</summary>
		public int UpdateUsingNK(decimal? code, FenladexWebRelationsREntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Updating by code affects every row with that code, and the count of them is
			// returned.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWebRelationsREntity entity based on one of the fields of the constraints defining an alternative key. </summary>
		public FenladexWebRelationsREntity FetchUsingNK(decimal? code)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return FetchSingle(filter);
		}





		/// <summary>Creates new entity instance. </summary>
		public override FenladexWebRelationsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Invoked by the base class per row; pointInTime, fields and values pass straight to
			// the entity constructor.
			return new FenladexWebRelationsREntity(pointInTime, fields, values);
		}





		/// <summary>the meta-data repository of the FenladexWebRelationsR.</summary>
		public override FenladexWebRelationsRFields EntityFields
		{
			get
			{
				return FenladexWebRelationsRFields.Current;
			}
		}



		/// <summary>the meta-data repository of all foreign key relationships of this entity.</summary>
		public override FenladexWebRelationsRRelations Relations
		{
			get
			{
				// Shared singleton so relation metadata is built once per process.
				return FenladexWebRelationsRRelations.Current;
			}
		}
	}
}
