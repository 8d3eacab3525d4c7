using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Data Factory for the 'FenladexMyRolesRCollection' and 'FenladexMyRolesREntity' instances.
	/// </summary>
	public class FenladexMyRolesRFactory : FactoryBase<FenladexMyRolesREntity, FenladexMyRolesRCollection, FenladexMyRolesRFields, FenladexMyRolesRRelations>
	{
			
		/// <summary>
		/// Delete an entity of the type 'FenladexMyRolesR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingPK(decimal? id)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// The filter holds one condition only, so the And operator matters only if more
			// conditions are added later.
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// A return value of zero means no role had this id; no exception is raised.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexMyRolesR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingPK(decimal? id, FenladexMyRolesREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// The role to update is chosen by the id argument, not by any id held in newEntity.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexMyRolesR' using its Primary Key.
		/// </summary>
		/// <param name="id">Primary key value of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexMyRolesREntity FetchUsingPK(decimal? id)
		{
			FenladexMyRolesREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, LogicalOperator.And));

			// Returns null for an unknown id, so callers must check before using the role.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Delete an entity of the type 'FenladexMyRolesR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be deleted in the database.</param>
		/// <returns>The number of records deleted in the database.</returns>
		public int DeleteUsingNK(string code)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			// Exact equality on the code, with no partial or wildcard match.
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The number of deleted rows is returned; it is expected to be zero or one when codes
			// are unique.
			result = Delete(filter, true);
			
			return result;
		}
		
		/// <summary>
		/// Update an entity of the type 'FenladexMyRolesR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">Field value in the Alternate Key for the lookup of the entity to be updated with all changed field values within this entity.</param>
		/// <param name="newEntity">New entity data not related to an existing entity.</param>
		/// <returns>The number of records updated in the database.</returns>
		public int UpdateUsingNK(string code, FenladexMyRolesREntity newEntity)
		{
			int result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// The row is found by the code argument, so newEntity can carry a different code that
			// replaces it.
			result = Update(filter, newEntity, true);
			
			return result;
		}
		
		/// <summary>
		/// Fetch an entity of the type 'FenladexMyRolesR' using its Alternate Key 'Entity'.
		/// </summary>
		/// <param name="code">The field value in the Alternate Key for the lookup of the entity.</param>
		/// <returns>The entity or null if not found.</returns>
		public FenladexMyRolesREntity FetchUsingNK(string code)
		{
			FenladexMyRolesREntity result;
			
			FilterObject filter = new FilterObject();
			filter
				.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, LogicalOperator.And));

			// Returns null when no role has this code.
			result = FetchSingle(filter);
			
			return result;
		}
		
		/// <summary>
		/// Builds a role from one result row; the fields and values lists correspond by position.
		/// </summary>
		public override FenladexMyRolesREntity CreateEntity(DateTime? pointInTime, List<Draritix.Data.FieldDefinition> fields, List<object> values)
		{
			return new FenladexMyRolesREntity(pointInTime, fields, values);
		}
		
		public override FenladexMyRolesRFields EntityFields {
			get{
				// A shared field set is returned, and it supplies the id and code used in the
				// filters.
				return FenladexMyRolesRFields.Current;
			}
		}

		public override FenladexMyRolesRRelations Relations {
			get{
				// A shared relation set is returned.
				return FenladexMyRolesRRelations.Current;
			}
		}				
	}
}
