using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory of data which creates an entity and runs predicates to work with data on and about framework objects.
	/// </summary>
	public class FenladexServerPagesVFactory : FactoryBase<FenladexServerPagesVEntity, FenladexServerPagesVCollection, FenladexServerPagesVFields, FenladexServerPagesVRelations>
	{
		/// <summary>
		/// Delete the entity mapped with childs determined by the primary key .
		/// </summary>
		/// <param name="spe_id"></param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> spe_id)
		{
			FilterObject filters = new FilterObject();
			
			// The server page is matched on spe_id alone; apn_code plays no part when deleting by
			// primary key.
			filters.Add(new Filter(EntityFields.spe_id, CompareOperator.Equals, spe_id));

			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using primary key .
		/// </summary>
		/// <param name="spe_id"></param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingPK(System.Nullable<decimal> spe_id, FenladexServerPagesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			// This updates the row whose spe_id matches with the values from newEntity.
			filters.Add(new Filter(EntityFields.spe_id, CompareOperator.Equals, spe_id));

			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexServerPagesVEntity with Data, filled with exactly zero or one records</returns>
		public FenladexServerPagesVEntity FetchUsingPK(System.Nullable<decimal> spe_id)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.spe_id, CompareOperator.Equals, spe_id));

			// This returns at most the one row whose spe_id matches.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Delete the entity mapped with childs determined by the natural key .
		/// </summary>
		/// <param name="apn_code">Application code</param>
		/// <param name="spe_code">Server page code</param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingNK(string apn_code, string spe_code)
		{
			FilterObject filters = new FilterObject();
			
			// The natural key has two parts: a server page code is paired with its application
			// code.
			filters.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			// Both filters go into one filter set, so the page code is always matched together
			// with the application code given above.
			filters.Add(new Filter(EntityFields.spe_code, CompareOperator.Equals, spe_code));

			// Deleting by natural key needs both codes; the page code alone is not the key.
			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using natural key .
		/// </summary>
		/// <param name="apn_code">Application code</param>
		/// <param name="spe_code">Server page code</param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingNK(string apn_code, string spe_code, FenladexServerPagesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			// Keep these two filters in step with DeleteUsingNK and FetchUsingNK so all three
			// address the same row.
			filters.Add(new Filter(EntityFields.spe_code, CompareOperator.Equals, spe_code));

			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexServerPagesVEntity with Data, filled with exactly zero or one records</returns>
		public FenladexServerPagesVEntity FetchUsingNK(string apn_code, string spe_code)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filters.Add(new Filter(EntityFields.spe_code, CompareOperator.Equals, spe_code));

			// Both parts of the natural key are used here, as in the delete and update above.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Delete the entity mapped with childs determined by the unique key origUkOf1 .
		/// </summary>
		/// <param name="spe_orig_system_reference">Origination system reference</param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingUkOrig(string spe_orig_system_reference)
		{
			FilterObject filters = new FilterObject();
			
			// This deletes by the page's identifier in the system it was loaded from.
			filters.Add(new Filter(EntityFields.spe_orig_system_reference, CompareOperator.Equals, spe_orig_system_reference));

			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using unique key origUkOf1 .
		/// </summary>
		/// <param name="spe_orig_system_reference">Origination system reference</param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingUkOrig(string spe_orig_system_reference, FenladexServerPagesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.spe_orig_system_reference, CompareOperator.Equals, spe_orig_system_reference));

			// This overwrites the row found by origin reference, independent of spe_id and the
			// natural key.
			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexServerPagesVEntity with Data, filled with exactly zero or one records</returns>
		public FenladexServerPagesVEntity FetchUsingUkOrig(string spe_orig_system_reference)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.spe_orig_system_reference, CompareOperator.Equals, spe_orig_system_reference));

			// This looks up a server page by its origin-system reference.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Create a data entity.
		/// </summary>
		/// <param name="pointInTime">When to retrieve data; <c>null</c> will take the latest available data (<c>flashback</c> semantics).</param>
		/// <param name="fields">Fields in order to create the entity collection for. If <c>null</c>, all current fields apply. Use assigned fields to make the collection as small as possible.</param>
		/// <param name="values">Data values; leave <c>null</c> for a brand new entity.</param> 
		/// <returns>Entity instance</returns>
		public override FenladexServerPagesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// FetchSingle and the other base calls get their FenladexServerPagesVEntity instances
			// from this factory method.
			return new FenladexServerPagesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets field collection object instance.
		/// </summary>
		public override FenladexServerPagesVFields EntityFields
		{
			get
			{
				// Every filter in this class reads its field definitions from this shared Current
				// instance.
				return FenladexServerPagesVFields.Current;
			}
		} 
		
		/// <summary>
		/// Gets relations object instance.
		/// </summary>
		public override FenladexServerPagesVRelations Relations 
		{
			get
			{
				// This hands back the shared Current instance on each access.
				return FenladexServerPagesVRelations.Current;
			}
		} 	
	}
}
