using System;
using System.Collections.Generic;
using System.Diagnostics;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory of data which creates an entity and runs predicates to work with data on and about framework objects.
	/// </summary>
	public class FenladexSessionTraceRFactory : FactoryBase<FenladexSessionTraceREntity, FenladexSessionTraceRCollection, FenladexSessionTraceRFields, FenladexSessionTraceRRelations>
	{
		/// <summary>
		/// Delete the entity mapped with childs determined by the primary key .
		/// </summary>
		/// <param name="id"></param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			
			// Trace rows use a plain id as primary key, with no table prefix on the field name.
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using primary key .
		/// </summary>
		/// <param name="id"></param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexSessionTraceREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// This updates the trace row whose id matches with the values from newEntity.
			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexSessionTraceREntity with Data, filled with exactly zero or one records</returns>
		public FenladexSessionTraceREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			// This returns at most the one trace row whose id matches.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Delete the entity mapped with childs determined by the natural key .
		/// </summary>
		/// <param name="code">Trace code</param>
		/// <returns>Number of entries deleted.</returns>
		public int DeleteUsingNK(string code)
		{
			FilterObject filters = new FilterObject();
			
			// code is the natural key for a trace row; this factory has no origin-reference
			// variants.
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return this.Delete(filters, true);
		}

		/// <summary>
		/// Update the using natural key .
		/// </summary>
		/// <param name="code">Trace code</param>
		/// <param name="newEntity">New entity to update into the old one. All system fields will be retained.</param>
		/// <returns>Number of entries updated.</returns>
		public int UpdateUsingNK(string code, FenladexSessionTraceREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// Updating by code addresses the same row as FetchUsingNK with the same code.
			return this.Update(filters, newEntity, true);
		}

		/// <summary>
		/// Fetch the data single row.
		/// </summary>
		/// <returns>FenladexSessionTraceREntity with Data, filled with exactly zero or one records</returns>
		public FenladexSessionTraceREntity FetchUsingNK(string code)
		{
			FilterObject filters = new FilterObject();
			
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			// This looks up a trace row by its code.
			return this.FetchSingle(filters);
		}

		/// <summary>
		/// Create a data entity.
		/// </summary>
		/// <param name="pointInTime">When to retrieve data; <c>null</c> will take the latest available data (<c>flashback</c> semantics).</param>
		/// <param name="fields">Fields in order to create the entity collection for. If <c>null</c>, all current fields apply. Use assigned fields to make the collection as small as possible.</param>
		/// <param name="values">Data values; leave <c>null</c> for a brand new entity.</param> 
		/// <returns>Entity instance</returns>
		public override FenladexSessionTraceREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// FetchSingle and the other base calls build their FenladexSessionTraceREntity instances
			// here.
			return new FenladexSessionTraceREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets field collection object instance.
		/// </summary>
		public override FenladexSessionTraceRFields EntityFields
		{
			get
			{
				// The id and code filters above read their fields from this shared Current
				// instance.
				return FenladexSessionTraceRFields.Current;
			}
		} 
		
		/// <summary>
		/// Gets relations object instance.
		/// </summary>
		public override FenladexSessionTraceRRelations Relations 
		{
			get
			{
				return FenladexSessionTraceRRelations.Current;
			}
		} 	
	}
}
