using System;
using Draritix.Basics;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Factory class for BusOrganizationsREntity instances.
	/// </summary>
	public class BusOrganizationsRFactory : FactoryBase<BusOrganizationsREntity, BusOrganizationsRCollection, BusOrganizationsRFields, BusOrganizationsRRelations>
	{
		/// <summary>
		///  Deletes BusOrganizationsREntity objects from the database.
		/// </summary>
		/// <param name="id"> for filter field BusOrganizationsREntity.id</param>
		/// <returns>the amount of deleted rows</returns>
		public long DeleteUsingPK(System.String id)
		{
    		// The second argument is this method's own name, so keep it in step if the method is
    		// renamed.
    		GlobalState gs = GlobalState.ForAuto("", "DeleteUsingPK");

			QueryObject queryObject = new QueryObject();
			// Exact match on the primary identifier; a null or unknown id matches nothing.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

    		// The returned count is the only success signal: zero means nothing was deleted.
    		return Delete(gs, null, queryObject, false);
    	}

		/// <summary>
		///  Updates BusOrganizationsREntity objects in the database.
		/// </summary>
		/// <param name="id"> for filter field BusOrganizationsREntity.id</param>
		/// <param name="newEntity">new status of BusOrganizationsREntity</param>
		/// <returns>the amount of updated rows</returns>
		public long UpdateUsingPK(System.String id, BusOrganizationsREntity newEntity)
		{
			// Same state setup as the delete, labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "UpdateUsingPK");

			QueryObject queryObject = new QueryObject();
			// The target row is chosen by the id argument, independent of newEntity's contents.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

			// Returns how many rows were changed, so check for zero.
			return Update(gs, null, queryObject, newEntity, false);
		}

		/// <summary>
		/// Fetches a BusOrganizationsREntity instance from the database.
		/// </summary>
		/// <param name="id">The id to use.</param>
		/// <returns>BusOrganizationsREntity instance on succes, otherwise an empty instance.</returns>
		public BusOrganizationsREntity FetchUsingPK(System.String id)
		{
			// Labelled for the fetch so it can be told apart from the update and delete.
			GlobalState gs = GlobalState.ForAuto("", "FetchUsingPK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.id, CompareOperator.Equals, id));

			// A miss yields an empty instance rather than null, per the documented contract.
			return FetchSingle(gs, null, queryObject);
		}

		/// <summary>
		///  Deletes BusOrganizationsREntity objects from the database.
		/// </summary>
		/// <param name="code"> for filter field BusOrganizationsREntity.code</param>
		/// <returns>the amount of deleted rows</returns>
		public long DeleteUsingNK(System.String code)
		{
    		// The natural-code variants mirror the primary-key ones on the code field.
    		GlobalState gs = GlobalState.ForAuto("", "DeleteUsingNK");

			QueryObject queryObject = new QueryObject();
			// Equality on code; the filter alone does not restrict the match to one row.
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

    		// The count may exceed one when the code is shared.
    		return Delete(gs, null, queryObject, false);
    	}

		/// <summary>
		///  Updates BusOrganizationsREntity objects in the database.
		/// </summary>
		/// <param name="code"> for filter field BusOrganizationsREntity.code</param>
		/// <param name="newEntity">new status of BusOrganizationsREntity</param>
		/// <returns>the amount of updated rows</returns>
		public long UpdateUsingNK(System.String code, BusOrganizationsREntity newEntity)
		{
			// State labelled with this method's name.
			GlobalState gs = GlobalState.ForAuto("", "UpdateUsingNK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

			// All rows matching the code receive the values of newEntity.
			return Update(gs, null, queryObject, newEntity, false);
		}

		/// <summary>
		/// Fetches a BusOrganizationsREntity instance from the database.
		/// </summary>
		/// <param name="code">The code to use.</param>
		/// <returns>BusOrganizationsREntity instance on succes, otherwise an empty instance.</returns>
		public BusOrganizationsREntity FetchUsingNK(System.String code)
		{
			GlobalState gs = GlobalState.ForAuto("", "FetchUsingNK");

			QueryObject queryObject = new QueryObject();
			queryObject.AddFilter(gs, null, new SimpleFilter(gs, null, EntityFields.code, CompareOperator.Equals, code));

			// The same code filter, read through FetchSingle.
			return FetchSingle(gs, null, queryObject);
		}
		/// <summary>
		/// Creates a new BusOrganizationsREntity instance
		/// </summary>
		public override BusOrganizationsREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// Arguments are passed through unchanged and in the same order.
			return new BusOrganizationsREntity(pointInTime, fields, values);
		}
		/// <summary>
		/// Gets the fields object for this type, containing the meta data / properties / etc. of the fields which can be used in the system.
		/// </summary>
		public override BusOrganizationsRFields EntityFields { get { return BusOrganizationsRFields.Current; } }
		/// <summary>
		/// Gets the relationobject for this type, containing the meta data / properties / etc. of the relations which can be used in the system.
		/// </summary>
		public override BusOrganizationsRRelations Relations { get { return BusOrganizationsRRelations.Current; } }
	}
}
