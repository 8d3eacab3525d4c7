using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Factory to create new, typed entity objects. </summary>
	public class FenladexWebUiRFactory : FactoryBase<FenladexWebUiREntity, FenladexWebUiRCollection, FenladexWebUiRFields, FenladexWebUiRRelations>
	{
		/// <summary>
		/// Stateless apart from the base class; filters are created per call.
		/// </summary>
		public FenladexWebUiRFactory()
		{
		}


		/// <summary>Deletes one or more FenladexWebUiREntity entities based on PK. </summary>
		public int DeleteUsingPK(decimal? id)
		{
			// Each call owns its filter, so callers never see criteria from another call.
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Returns how many rows were deleted; zero when the id matches nothing.
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWebUiREntity entities based on PK.</summary>
		public int UpdateUsingPK(decimal? id, FenladexWebUiREntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Only rows with this id are updated; the return value is the affected count.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWebUiREntity entity based on PK. </summary>
		public FenladexWebUiREntity FetchUsingPK(decimal? id)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// A primary-key filter means FetchSingle expects one row at most.
			return FetchSingle(filter);
		}




		/// <summary>Deletes one or more FenladexWebUiREntity entities based on one of the fields of the constraints defining an alternative key. </summary>
		public int DeleteUsingNK(decimal? code)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Delete by the decimal natural key code; every row with that code is removed.
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWebUiREntity entities, based on one of the fields of the constraints defining an alternative key.</summary>
		public int UpdateUsingNK(decimal? code, FenladexWebUiREntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Applies newEntity to the rows matching code and returns the count.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWebUiREntity entity based on one of the fields of the constraints defining an alternative key. </summary>
		public FenladexWebUiREntity FetchUsingNK(decimal? code)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return FetchSingle(filter);
		}





		/// <summary>Creates new entity instance. </summary>
		public override FenladexWebUiREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called when the base class materialises a row into a typed entity.
			return new FenladexWebUiREntity(pointInTime, fields, values);
		}





		/// <summary>the meta-data repository of the FenladexWebUiR.</summary>
		public override FenladexWebUiRFields EntityFields
		{
			get
			{
				return FenladexWebUiRFields.Current;
			}
		}



		/// <summary>the meta-data repository of all foreign key relationships of this entity.</summary>
		public override FenladexWebUiRRelations Relations
		{
			get
			{
				return FenladexWebUiRRelations.Current;
			}
		}
	}
}
