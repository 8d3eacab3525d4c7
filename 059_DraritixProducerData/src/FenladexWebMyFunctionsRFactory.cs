using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Factory to create new, typed entity objects. </summary>
	public class FenladexWebMyFunctionsRFactory : FactoryBase<FenladexWebMyFunctionsREntity, FenladexWebMyFunctionsRCollection, FenladexWebMyFunctionsRFields, FenladexWebMyFunctionsRRelations>
	{
		/// <summary>
		/// Stateless apart from the base class; all key filters are built from the shared field
		/// metadata returned by EntityFields.
		/// </summary>
		public FenladexWebMyFunctionsRFactory()
		{
		}


		/// <summary>Deletes one or more FenladexWebMyFunctionsREntity entities based on PK. </summary>
		public int DeleteUsingPK(decimal? id)
		{
			// A fresh filter per call keeps concurrent calls from sharing criteria; the id may be
			// null and is passed through to the filter as is.
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Returns the count reported by Delete, so zero means no row carried this id.
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWebMyFunctionsREntity entities based on PK.</summary>
		public int UpdateUsingPK(decimal? id, FenladexWebMyFunctionsREntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Only rows matching the id take the values of newEntity; the returned count shows how
			// many were touched.
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWebMyFunctionsREntity entity based on PK. </summary>
		public FenladexWebMyFunctionsREntity FetchUsingPK(decimal? id)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// FetchSingle receives a filter on the primary key, so at most one row is expected to
			// match.
			return FetchSingle(filter);
		}




		/// <summary>Deletes one or more FenladexWebMyFunctionsREntity entities based on one of the fields of the constraints defining an alternative key. </summary>
		public int DeleteUsingNK(string code)
		{
			var filter = new FilterObject();
			// The natural key here is a string code, unlike the decimal code used by the other web
			// factories.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return Delete(filter, false);
		}




		/// <summary>Updates one or more FenladexWebMyFunctionsREntity entities, based on one of the fields of the constraints defining an alternative key.</summary>
		public int UpdateUsingNK(string code, FenladexWebMyFunctionsREntity newEntity)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return Update(filter, newEntity, false);
		}




		/// <summary>Fetches one FenladexWebMyFunctionsREntity entity based on one of the fields of the constraints defining an alternative key. </summary>
		public FenladexWebMyFunctionsREntity FetchUsingNK(string code)
		{
			var filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return FetchSingle(filter);
		}





		/// <summary>Creates new entity instance. </summary>
		public override FenladexWebMyFunctionsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base class when materialising rows; fields and values are handed over
			// in matching order.
			return new FenladexWebMyFunctionsREntity(pointInTime, fields, values);
		}





		/// <summary>the meta-data repository of the FenladexWebMyFunctionsR.</summary>
		public override FenladexWebMyFunctionsRFields EntityFields
		{
			get
			{
				// Returns the shared metadata instance rather than a new one, so every factory
				// uses the same field definitions.
				return FenladexWebMyFunctionsRFields.Current;
			}
		}



		/// <summary>the meta-data repository of all foreign key relationships of this entity.</summary>
		public override FenladexWebMyFunctionsRRelations Relations
		{
			get
			{
				return FenladexWebMyFunctionsRRelations.Current;
			}
		}
	}
}
