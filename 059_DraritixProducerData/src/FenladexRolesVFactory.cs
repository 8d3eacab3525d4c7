using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory of data which creates an entity and runs predicates to work with data on and about framework objects.
	/// </summary>
	public class FenladexRolesVFactory : FactoryBase<FenladexRolesVEntity, FenladexRolesVCollection, FenladexRolesVFields, FenladexRolesVRelations>
	{
		/// <summary>
		/// Delete the entity mapped with childs determined by the primary key .
		/// </summary>
		/// <param name="rle_id"></param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> rle_id)
		{
			// Each call builds a fresh filter set, so no filters carry over between calls on the
			// same factory.
			FilterObject filters = new FilterObject();
			
			// The primary key is the only criterion here, so the row this deletes is whichever one
			// carries the given rle_id.
			filters.Add(new Filter(EntityFields.rle_id, CompareOperator.Equals, rle_id));

			// The second argument is the same one passed by every delete and update in these
			// factories; keep it that way when adding key variants.
			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using primary key .
		/// </summary>
		/// <param name="rle_id"></param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingPK(System.Nullable<decimal> rle_id, FenladexRolesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.rle_id, CompareOperator.Equals, rle_id));

			// Only the filter decides which rows receive newEntity's values; the returned count
			// tells the caller how many rows matched.
			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexRolesVEntity with Data, filled with exactly zero or one records</returns>
		public FenladexRolesVEntity FetchUsingPK(System.Nullable<decimal> rle_id)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.rle_id, CompareOperator.Equals, rle_id));

			// FetchSingle returns the entity itself rather than a collection, so the key used must
			// identify at most one row.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Delete the entity mapped with childs determined by the natural key .
		/// </summary>
		/// <param name="rle_code">Role code</param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingNK(string rle_code)
		{
			FilterObject filters = new FilterObject();
			
			// rle_code is the natural key, an alternative to rle_id for callers that know the role
			// by its code.
			filters.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals, rle_code));

			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using natural key .
		/// </summary>
		/// <param name="rle_code">Role code</param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingNK(string rle_code, FenladexRolesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals, rle_code));

			// This overwrites by code, so the row found can differ from one found by rle_id if
			// codes are reassigned.
			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexRolesVEntity with Data, filled with exactly zero or one records</returns>
		public FenladexRolesVEntity FetchUsingNK(string rle_code)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals, rle_code));

			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Delete the entity mapped with childs determined by the unique key origUkOf1 .
		/// </summary>
		/// <param name="rle_orig_system_reference">Origination system reference</param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingUkOrig(string rle_orig_system_reference)
		{
			FilterObject filters = new FilterObject();
			
			// The origin-system reference lets rows loaded from another system be removed by that
			// system's identifier.
			filters.Add(new Filter(EntityFields.rle_orig_system_reference, CompareOperator.Equals, rle_orig_system_reference));

			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using unique key origUkOf1 .
		/// </summary>
		/// <param name="rle_orig_system_reference">Origination system reference</param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingUkOrig(string rle_orig_system_reference, FenladexRolesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.rle_orig_system_reference, CompareOperator.Equals, rle_orig_system_reference));

			// This updates by origin reference; callers that sync from another system use it
			// without knowing rle_id.
			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexRolesVEntity with Data, filled with exactly zero or one records</returns>
		public FenladexRolesVEntity FetchUsingUkOrig(string rle_orig_system_reference)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.rle_orig_system_reference, CompareOperator.Equals, rle_orig_system_reference));

			// This looks up a role by the identifier it had in the system it came from.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Create a data entity.
		/// </summary>
		/// <param name="pointInTime">When to retrieve data; <c>null</c> will take the latest available data (<c>flashback</c> semantics).</param>
		/// <param name="fields">Fields in order to create the entity collection for. If <c>null</c>, all current fields apply. Use assigned fields to make the collection as small as possible.</param>
		/// <param name="values">Data values; leave <c>null</c> for a brand new entity.</param> 
		/// <returns>Entity instance</returns>
		public override FenladexRolesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Every entity this factory hands out is built here, so FetchSingle and the other base
			// calls produce FenladexRolesVEntity instances.
			return new FenladexRolesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets field collection object instance.
		/// </summary>
		public override FenladexRolesVFields EntityFields
		{
			get
			{
				// Filters in this class read their field definitions through this property, so all
				// of them share FenladexRolesVFields.Current.
				return FenladexRolesVFields.Current;
			}
		} 
		
		/// <summary>
		/// Gets relations object instance.
		/// </summary>
		public override FenladexRolesVRelations Relations 
		{
			get
			{
				// This returns the shared Current instance rather than a new one on each access.
				return FenladexRolesVRelations.Current;
			}
		} 	
	}
}
