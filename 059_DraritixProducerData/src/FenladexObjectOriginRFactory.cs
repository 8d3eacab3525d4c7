using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Data Factory for the 'FenladexObjectOriginRCollection' and 'FenladexObjectOriginREntity' instances.
	/// </summary>
	public class FenladexObjectOriginRFactory : FactoryBase<FenladexObjectOriginREntity, FenladexObjectOriginRCollection, FenladexObjectOriginRFields, FenladexObjectOriginRRelations>
	{
			
		/// <summary>
		/// Delete an entity of the type 'FenladexObjectOriginR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingPK(decimal? id)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// With a single condition in the filter, the And operator only takes effect if another
			// condition is added.
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// Zero means no origin row had this id, and the method does not throw in that case.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexObjectOriginR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingPK(decimal? id, FenladexObjectOriginREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// The id argument alone selects the row; an id inside newEntity does not affect
			// matching.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexObjectOriginR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexObjectOriginREntity FetchUsingPK(decimal? id)
		{
			FenladexObjectOriginREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// Returns null when no origin row has this id.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Delete an entity of the type 'FenladexObjectOriginR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingNK(string code)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// The code is compared for exact equality only.
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The count covers all rows matching the code, even though the code is expected to be
			// unique.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexObjectOriginR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingNK(string code, FenladexObjectOriginREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The row is found by the code argument, so a new code set in newEntity will replace
			// the stored one.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexObjectOriginR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">The field value in the Alternate Key for the lookup of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexObjectOriginREntity FetchUsingNK(string code)
		{
			FenladexObjectOriginREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// Returns null when no origin row has this code.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Called by the base class per result row; the fields and values lists must match up by
		/// position.
		/// </summary>
		public override FenladexObjectOriginREntity CreateEntity(DateTime? pointInTime, List<Draritix.Data.FieldDefinition> fields, List<object> values)
		{
			return new FenladexObjectOriginREntity(pointInTime, fields, values);
		}
		
		public override FenladexObjectOriginRFields EntityFields {
			get{
				// A shared field set is returned, and it supplies the id and code for the filters
				// above.
				return FenladexObjectOriginRFields.Current;
			}
		}

		public override FenladexObjectOriginRRelations Relations {
			get{
				// A shared relation set is returned.
				return FenladexObjectOriginRRelations.Current;
			}
		}				
	}
}
