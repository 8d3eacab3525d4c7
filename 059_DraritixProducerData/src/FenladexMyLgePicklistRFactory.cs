using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Data Factory for the 'FenladexMyLgePicklistRCollection' and 'FenladexMyLgePicklistREntity' instances.
	/// </summary>
	public class FenladexMyLgePicklistRFactory : FactoryBase<FenladexMyLgePicklistREntity, FenladexMyLgePicklistRCollection, FenladexMyLgePicklistRFields, FenladexMyLgePicklistRRelations>
	{
			
		/// <summary>
		/// Delete an entity of the type 'FenladexMyLgePicklistR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingPK(decimal? id)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// Only one condition is added, so the And operator has no effect until a second
			// condition joins the filter.
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// A result of zero means no picklist row had this id; the method does not treat that
			// as an error.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexMyLgePicklistR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingPK(decimal? id, FenladexMyLgePicklistREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// The row is chosen by the id argument alone; any id held in newEntity is not used for
			// matching.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexMyLgePicklistR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexMyLgePicklistREntity FetchUsingPK(decimal? id)
		{
			FenladexMyLgePicklistREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// Yields null when no picklist row has this id, so the caller must handle a missing
			// record.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Delete an entity of the type 'FenladexMyLgePicklistR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingNK(string code)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// The code must match exactly, because Equal is used and no pattern matching is
			// applied.
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The count returned reflects every row matching the code, even though the code is
			// expected to be unique.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexMyLgePicklistR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingNK(string code, FenladexMyLgePicklistREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// Matching is done by the code argument, so a code changed inside newEntity is written
			// to the matched row.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexMyLgePicklistR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">The field value in the Alternate Key for the lookup of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexMyLgePicklistREntity FetchUsingNK(string code)
		{
			FenladexMyLgePicklistREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// Yields null when no picklist row has this code.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// The base class calls this to build a record from a query row; fields and values must
		/// line up by position.
		/// </summary>
		public override FenladexMyLgePicklistREntity CreateEntity(DateTime? pointInTime, List<Draritix.Data.FieldDefinition> fields, List<object> values)
		{
			return new FenladexMyLgePicklistREntity(pointInTime, fields, values);
		}
		
		public override FenladexMyLgePicklistRFields EntityFields {
			get{
				// A single shared field set is returned, and the id and code filters above depend
				// on it.
				return FenladexMyLgePicklistRFields.Current;
			}
		}

		public override FenladexMyLgePicklistRRelations Relations {
			get{
				// A single shared relation set is returned.
				return FenladexMyLgePicklistRRelations.Current;
			}
		}				
	}
}
