using System;
using Draritix.Basics;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Factory class for BusGlTransactionsREntity instances.
	/// </summary>
	public class BusGlTransactionsRFactory : FactoryBase<BusGlTransactionsREntity, BusGlTransactionsRCollection, BusGlTransactionsRFields, BusGlTransactionsRRelations>
	{
		/// <summary>
		///  Deletes BusGlTransactionsREntity objects from the database.
		/// </summary>
		/// <param name="id"> for filter field BusGlTransactionsREntity.id</param>
		/// <returns>the amount of deleted rows</returns>
		public long DeleteUsingPK(System.String id)
		{
    		// The second argument is this method's own name, so keep it in step if the method is
    		// renamed.
    		GlobalState gs = GlobalState.ForAuto("", "DeleteUsingPK");

			QueryObject queryObject = new QueryObject();
			// Exact match on the primary identifier; a null or unknown id simply matches nothing
			// here rather than failing.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

    		// The returned count is the only sign of success: zero means no row had this id.
    		return Delete(gs, null, queryObject, false);
    	}

		/// <summary>
		///  Updates BusGlTransactionsREntity objects in the database.
		/// </summary>
		/// <param name="id"> for filter field BusGlTransactionsREntity.id</param>
		/// <param name="newEntity">new status of BusGlTransactionsREntity</param>
		/// <returns>the amount of updated rows</returns>
		public long UpdateUsingPK(System.String id, BusGlTransactionsREntity newEntity)
		{
			// Same state setup as the delete, labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "UpdateUsingPK");

			QueryObject queryObject = new QueryObject();
			// Only the row whose id equals the argument is targeted; the id inside newEntity is
			// not used for matching.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

			// Returns how many rows were changed, so callers should check for zero when the id may
			// be stale.
			return Update(gs, null, queryObject, newEntity, false);
		}

		/// <summary>
		/// Fetches a BusGlTransactionsREntity instance from the database.
		/// </summary>
		/// <param name="id">The id to use.</param>
		/// <returns>BusGlTransactionsREntity instance on succes, otherwise an empty instance.</returns>
		public BusGlTransactionsREntity FetchUsingPK(System.String id)
		{
			// Labelled for the fetch so it can be told apart from the update and delete.
			GlobalState gs = GlobalState.ForAuto("", "FetchUsingPK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

			// Per the documented contract, a miss yields an empty instance, not null, so test the
			// result rather than comparing to null.
			return FetchSingle(gs, null, queryObject);
		}

		/// <summary>
		///  Deletes BusGlTransactionsREntity objects from the database.
		/// </summary>
		/// <param name="code"> for filter field BusGlTransactionsREntity.code</param>
		/// <returns>the amount of deleted rows</returns>
		public long DeleteUsingNK(System.String code)
		{
    		// The natural-code variants build the same query as the primary-key ones, only on the
    		// code field.
    		GlobalState gs = GlobalState.ForAuto("", "DeleteUsingNK");

			QueryObject queryObject = new QueryObject();
			// Equality on code; this filter alone does not limit the match to a single row.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

    		// The count may exceed one if several rows share the code.
    		return Delete(gs, null, queryObject, false);
    	}

		/// <summary>
		///  Updates BusGlTransactionsREntity objects in the database.
		/// </summary>
		/// <param name="code"> for filter field BusGlTransactionsREntity.code</param>
		/// <param name="newEntity">new status of BusGlTransactionsREntity</param>
		/// <returns>the amount of updated rows</returns>
		public long UpdateUsingNK(System.String code, BusGlTransactionsREntity newEntity)
		{
			// State labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "UpdateUsingNK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

			// Every row matching the code receives the values of newEntity.
			return Update(gs, null, queryObject, newEntity, false);
		}

		/// <summary>
		/// Fetches a BusGlTransactionsREntity instance from the database.
		/// </summary>
		/// <param name="code">The code to use.</param>
		/// <returns>BusGlTransactionsREntity instance on succes, otherwise an empty instance.</returns>
		public BusGlTransactionsREntity FetchUsingNK(System.String code)
		{
			// State labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "FetchUsingNK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

			// The same code filter as the update and delete, read through FetchSingle.
			return FetchSingle(gs, null, queryObject);
		}
		/// <summary>
		/// Creates a new BusGlTransactionsREntity instance
		/// </summary>
		public override BusGlTransactionsREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// Hands the point in time, column definitions and row values on unchanged and in the
			// same order.
			return new BusGlTransactionsREntity(pointInTime, fields, values);
		}
		/// <summary>
		/// Gets the fields object for this type, containing the meta data / properties / etc. of the fields which can be used in the system.
		/// </summary>
		public override BusGlTransactionsRFields EntityFields { get { return BusGlTransactionsRFields.Current; } }
		/// <summary>
		/// Gets the relationobject for this type, containing the meta data / properties / etc. of the relations which can be used in the system.
		/// </summary>
		public override BusGlTransactionsRRelations Relations { get { return BusGlTransactionsRRelations.Current; } }
	}
}
