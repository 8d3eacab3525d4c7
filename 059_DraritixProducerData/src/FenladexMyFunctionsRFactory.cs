using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Data Factory for the 'FenladexMyFunctionsRCollection' and 'FenladexMyFunctionsREntity' instances.
	/// </summary>
	public class FenladexMyFunctionsRFactory : FactoryBase<FenladexMyFunctionsREntity, FenladexMyFunctionsRCollection, FenladexMyFunctionsRFields, FenladexMyFunctionsRRelations>
	{
			
		/// <summary>
		/// Delete an entity of the type 'FenladexMyFunctionsR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingPK(decimal? id)
		{
			int result;
			
			// The filter has a single condition, so the And operator joins nothing here; a further
			// condition added to this filter would be combined with it by And.
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// The value returned is a record count, not a success flag: zero means no row had this
			// id, and the method does not throw in that case.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexMyFunctionsR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingPK(decimal? id, FenladexMyFunctionsREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// The lookup uses only the id argument, so a different id stored inside newEntity does
			// not change which row is matched.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexMyFunctionsR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexMyFunctionsREntity FetchUsingPK(decimal? id)
		{
			FenladexMyFunctionsREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// Returns null when no row matches; callers must check for null before using the
			// result.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Delete an entity of the type 'FenladexMyFunctionsR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingNK(string code)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// The code is matched exactly with Equal; no wildcard or partial match is applied.
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The alternate key is treated as unique, so one record is expected at most, but the
			// return value reports however many rows the delete touched.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexMyFunctionsR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingNK(string code, FenladexMyFunctionsREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The row is found by code alone, so changing the code inside newEntity can move the
			// record to a new key.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexMyFunctionsR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">The field value in the Alternate Key for the lookup of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexMyFunctionsREntity FetchUsingNK(string code)
		{
			FenladexMyFunctionsREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// Returns null when no row carries this code.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Called by the base class for each result row; fields and values are passed through
		/// unchanged, so their order must match.
		/// </summary>
		public override FenladexMyFunctionsREntity CreateEntity(DateTime? pointInTime, List<Draritix.Data.FieldDefinition> fields, List<object> values)
		{
			return new FenladexMyFunctionsREntity(pointInTime, fields, values);
		}
		
		public override FenladexMyFunctionsRFields EntityFields {
			get{
				// A shared field set is returned on every call, and the filters above read the id
				// and code definitions from it.
				return FenladexMyFunctionsRFields.Current;
			}
		}

		public override FenladexMyFunctionsRRelations Relations {
			get{
				// A shared relation set is returned on every call.
				return FenladexMyFunctionsRRelations.Current;
			}
		}				
	}
}
