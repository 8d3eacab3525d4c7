using System;
using Draritix.Basics;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Factory class for BusPersonsREntity instances.
	/// </summary>
	public class BusPersonsRFactory : FactoryBase<BusPersonsREntity, BusPersonsRCollection, BusPersonsRFields, BusPersonsRRelations>
	{
		/// <summary>
		///  Deletes BusPersonsREntity objects from the database.
		/// </summary>
		/// <param name="id"> for filter field BusPersonsREntity.id</param>
		/// <returns>the amount of deleted rows</returns>
		public long DeleteUsingPK(System.String id)
		{
    		// The second argument is this method's own name, so keep it in step if the method is
    		// renamed.
    		GlobalState gs = GlobalState.ForAuto("", "DeleteUsingPK");

			QueryObject queryObject = new QueryObject();
			// Exact match on the primary identifier; an unknown id matches nothing.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

    		// Zero in the returned count means no person row had this id.
    		return Delete(gs, null, queryObject, false);
    	}

		/// <summary>
		///  Updates BusPersonsREntity objects in the database.
		/// </summary>
		/// <param name="id"> for filter field BusPersonsREntity.id</param>
		/// <param name="newEntity">new status of BusPersonsREntity</param>
		/// <returns>the amount of updated rows</returns>
		public long UpdateUsingPK(System.String id, BusPersonsREntity newEntity)
		{
			// Same state setup as the delete, labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "UpdateUsingPK");

			QueryObject queryObject = new QueryObject();
			// Rows are matched by the id argument, not by newEntity's own id.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

			// Returns how many rows were changed; zero signals a missing id.
			return Update(gs, null, queryObject, newEntity, false);
		}

		/// <summary>
		/// Fetches a BusPersonsREntity instance from the database.
		/// </summary>
		/// <param name="id">The id to use.</param>
		/// <returns>BusPersonsREntity instance on succes, otherwise an empty instance.</returns>
		public BusPersonsREntity FetchUsingPK(System.String id)
		{
			// Labelled for the fetch so it can be told apart from the update and delete.
			GlobalState gs = GlobalState.ForAuto("", "FetchUsingPK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

			// A miss gives an empty instance by the documented contract, not null.
			return FetchSingle(gs, null, queryObject);
		}

		/// <summary>
		///  Deletes BusPersonsREntity objects from the database.
		/// </summary>
		/// <param name="code"> for filter field BusPersonsREntity.code</param>
		/// <returns>the amount of deleted rows</returns>
		public long DeleteUsingNK(System.String code)
		{
    		// The natural-code variants mirror the primary-key ones on the code field.
    		GlobalState gs = GlobalState.ForAuto("", "DeleteUsingNK");

			QueryObject queryObject = new QueryObject();
			// Equality on code; this filter does not guarantee a single match.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

    		// The count may exceed one if several rows share the code.
    		return Delete(gs, null, queryObject, false);
    	}

		/// <summary>
		///  Updates BusPersonsREntity objects in the database.
		/// </summary>
		/// <param name="code"> for filter field BusPersonsREntity.code</param>
		/// <param name="newEntity">new status of BusPersonsREntity</param>
		/// <returns>the amount of updated rows</returns>
		public long UpdateUsingNK(System.String code, BusPersonsREntity newEntity)
		{
			// State labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "UpdateUsingNK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

			// Every row matching the code receives the values of newEntity.
			return Update(gs, null, queryObject, newEntity, false);
		}

		/// <summary>
		/// Fetches a BusPersonsREntity instance from the database.
		/// </summary>
		/// <param name="code">The code to use.</param>
		/// <returns>BusPersonsREntity instance on succes, otherwise an empty instance.</returns>
		public BusPersonsREntity FetchUsingNK(System.String code)
		{
			GlobalState gs = GlobalState.ForAuto("", "FetchUsingNK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

			// The same code filter, read through FetchSingle.
			return FetchSingle(gs, null, queryObject);
		}
		/// <summary>
		/// Creates a new BusPersonsREntity instance
		/// </summary>
		public override BusPersonsREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// Arguments are passed through unchanged and in the same order.
			return new BusPersonsREntity(pointInTime, fields, values);
		}
		/// <summary>
		/// Gets the fields object for this type, containing the meta data / properties / etc. of the fields which can be used in the system.
		/// </summary>
		public override BusPersonsRFields EntityFields { get { return BusPersonsRFields.Current; } }
		/// <summary>
		/// Gets the relationobject for this type, containing the meta data / properties / etc. of the relations which can be used in the system.
		/// </summary>
		public override BusPersonsRRelations Relations { get { return BusPersonsRRelations.Current; } }
	}
}
