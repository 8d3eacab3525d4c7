using System;
using Draritix.Business.Data.FactoryClasses;
using Draritix.Data;
using Draritix.Basics;

//////////////////////////////////////////////////////////////
/// <summary>
/// Generic Part of the factory for the BusWarehousesREntity class.
/// Factory methods for non-generated queries are contained in this file.
///</summary>
namespace Draritix.Business.Data
{	
	/// <summary>Factory to create new, empty BusWarehousesREntity objects and fetch single and multiple instances of them as well.</summary> 
	public class BusWarehousesRFactory : FactoryBase<BusWarehousesREntity, BusWarehousesRCollection, BusWarehousesRFields, BusWarehousesRRelations>
	{
		/// <summary>
		/// Deletes from the persistent storage the BusWarehousesREntity object using the entity's primary key. 
		/// </summary>
		public long DeleteUsingPK(string id)
		{
            GlobalState owner = GlobalState.ForAuto("", "DeleteUsingPK");
            ExecutionOptions executionOptions = null;
#pragma warning disable 162
			QueryObject query = new QueryObject();
			// The filter matches on the id column only, so the delete reaches at most the rows
			// whose id equals the argument.
			query.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals,id));
			// Returns the count the base Delete reports; zero means no row had this id.
			return Delete(owner, executionOptions, query, false);
#pragma warning restore 162
        }

		/// <summary>
		/// Updates in the persistent storage the BusWarehousesREntity using the passed entity as the updated object. The BusWarehousesREntity will hold the entity's primary key use in the filter.		
		 /// </summary>
		/// <returns>The amount of updated entities as an integer</returns>
		/// <param name="id">The id value of the field to use as a filter for the update. </param>				
		/// <param name="newEntity">The BusWarehousesREntity object to use for the update.</param>
		public long UpdateUsingPK(string id, BusWarehousesREntity newEntity)
		{
            GlobalState owner = GlobalState.ForAuto("", "UpdateUsingPK");
            ExecutionOptions executionOptions = null;;
#pragma warning disable 162
			QueryObject query = new QueryObject();
			// The row to change is picked by the id argument, not by the key held in newEntity, so
			// both must name the same record.
			query.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals,id));
			// Returns the count the base Update reports; zero means no row had this id.
			return Update(owner, executionOptions, query, newEntity, false);
#pragma warning restore 162
		}

		/// <summary>
		/// Fetches the BusWarehousesREntity object from the persistent storage, using the entity's primary key in the filter.
		/// </summary>
		/// <returns>The fetched entity.</returns>
		/// <param name="id">The id value of the field to use as a filter for the fetch. </param>		
		public BusWarehousesREntity FetchUsingPK(string id)
		{
			GlobalState owner = GlobalState.ForAuto("", "FetchUsingPK");
            ExecutionOptions executionOptions = null;

#pragma warning disable 162
			QueryObject query = new QueryObject();
			// The filter matches on the id column alone, which selects one row when id is the
			// primary key.
			query.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals,id));
			// FetchSingle expects at most one match for this key filter.
			return FetchSingle(owner, executionOptions, query);
#pragma warning restore 162
		}	
		
		/// <summary>
		/// Deletes from the persistent storage the BusWarehousesREntity object using a unique constraint. 
		/// </summary>
		public long DeleteUsingNK(string code)
		{
            GlobalState owner = GlobalState.ForAuto("", "DeleteUsingNK");
            ExecutionOptions executionOptions = null;
#pragma warning disable 162
			QueryObject query = new QueryObject();
			// The filter matches on the code column instead of the id, so this relies on code
			// being unique.
			query.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals,code));
			// Returns the count of deleted rows; zero means no row carried this code.
			return Delete(owner, executionOptions, query, false);
#pragma warning restore 162
        }

		/// <summary>
		/// Updates in the persistent storage the BusWarehousesREntity using the passed entity as the updated object. The code is used in the filter.		
		 /// </summary>
		/// <returns>The amount of updated entities as an integer</returns>
		/// <param name="code">The code value of the field to use as a filter for the update. </param>				
		/// <param name="newEntity">The BusWarehousesREntity object to use for the update.</param>
		public long UpdateUsingNK(string code, BusWarehousesREntity newEntity)
		{
            GlobalState owner = GlobalState.ForAuto("", "UpdateUsingNK");
            ExecutionOptions executionOptions = null;;
#pragma warning disable 162
			QueryObject query = new QueryObject();
			// The row to change is picked by the code argument, not by the code held in newEntity.
			query.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals,code));
			// Returns the count of updated rows; zero means no row carried this code.
			return Update(owner, executionOptions, query, newEntity, false);
#pragma warning restore 162
		}

		/// <summary>
		/// Fetches the BusWarehousesREntity object from the persistent storage, using the code in the filter.
		/// </summary>
		/// <returns>The fetched entity.</returns>
		/// <param name="code">The code value of the field to use as a filter for the fetch. </param>		
		public BusWarehousesREntity FetchUsingNK(string code)
		{
			GlobalState owner = GlobalState.ForAuto("", "FetchUsingNK");
            ExecutionOptions executionOptions = null;

#pragma warning disable 162
			QueryObject query = new QueryObject();
			// A single fetch by code holds only while code is unique, which the unique constraint
			// on it guarantees.
			query.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals,code));
			return FetchSingle(owner, executionOptions, query);
#pragma warning restore 162
		}				


		/// <summary>
		/// Creates an entity for the given <paramref name="pointInTime"/>, <paramref name="values"/>, and <paramref name="fields"/>.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="fields">The fields.</param>
		/// <param name="pointInTime">The point in time.</param>
		public override BusWarehousesREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// The base class calls this for each row it reads, passing the column layout and the
			// row values in matching order.
			return new BusWarehousesREntity(pointInTime, fields, values);
		}
		
		/// <summary>
		/// Gets the EntityFields instance.
		/// </summary>
		public override BusWarehousesRFields EntityFields
		{
			// Every call hands back the shared field set, so filters built here all use the same
			// column definitions.
			get { return BusWarehousesRFields.Current;}
		}

		/// <summary>
		/// Gets the RelationCollection instance.
		/// </summary>
		public override BusWarehousesRRelations Relations
		{
			// Returns the shared relations instance rather than building a new one.
			get { return BusWarehousesRRelations.Current;}
		}
	}
}
