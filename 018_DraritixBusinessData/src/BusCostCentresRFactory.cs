using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Factory for cost centres with fetch, update and delete calls keyed by id (the primary key)
	/// or by code (the natural key). Each call builds a single equality filter.
	/// </summary>
	public class BusCostCentresRFactory : FactoryBase<BusCostCentresREntity, BusCostCentresRCollection, BusCostCentresRFields, BusCostCentresRRelations>
	{
		/// <summary>Deletes an queried entity from the persistence storage.</summary>
		/// <returns> Amount of entities deleted.</returns>
		public long DeleteUsingPK(string id)
		{
			GlobalState owner = GlobalState.ForAuto("", "DeleteUsingPK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals, id));
			
			return Delete(owner, executionOptions, qf, false);
		}

		/// <summary>Updates an existing entity queried with parameters and sets the new values using the db-columns as key-value pairs in the Entity.</summary>
		/// <returns> Amount of entities updated.</returns>
		public long UpdateUsingPK(string id, BusCostCentresREntity newEntity)
		{
			GlobalState owner = GlobalState.ForAuto("", "UpdateUsingPK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals, id));
			
			return Update(owner, executionOptions, qf, newEntity, false);
		}

		/// <summary>Retrieves an entity by its primary key.</summary>
		/// <param name="id" >Business Suite ID</param>
		public BusCostCentresREntity FetchUsingPK(string id)
		{
			GlobalState owner = GlobalState.ForAuto("", "FetchUsingPK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals, id));
			
			return FetchSingle(owner, executionOptions, qf);
		}

		/// <summary>Deletes an queried entity from the persistence storage.</summary>
		/// <returns> Amount of entities deleted.</returns>
		public long DeleteUsingNK(string code)
		{
			GlobalState owner = GlobalState.ForAuto("", "DeleteUsingNK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals, code));
			
			return Delete(owner, executionOptions, qf, false);
		}

		/// <summary>Updates an existing entity queried with parameters and sets the new values using the db-columns as key-value pairs in the Entity.</summary>
		/// <returns> Amount of entities updated.</returns>
		public long UpdateUsingNK(string code, BusCostCentresREntity newEntity)
		{
			GlobalState owner = GlobalState.ForAuto("", "UpdateUsingNK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals, code));
			
			return Update(owner, executionOptions, qf, newEntity, false);
		}

		/// <summary>Retrieves an entity by its natural key.</summary>
		/// <param name="code" >Input for reference by user/external system.</param>
		public BusCostCentresREntity FetchUsingNK(string code)
		{
			GlobalState owner = GlobalState.ForAuto("", "FetchUsingNK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals, code));
			
			return FetchSingle(owner, executionOptions, qf);
		}

		/// <summary>Creates a new entity of this factory implementing the BusCostCentresREntity entity interface class.</summary>
		public override BusCostCentresREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			return new BusCostCentresREntity(pointInTime, fields, values);
		}

		/// <summary>Reflects the structure of a BusCostCentresREntity entity.</summary>
		public override BusCostCentresRFields EntityFields
		{
			// Returns the shared column singleton, so all filters here refer to the same column
			// objects.
			get { return BusCostCentresRFields.Current; }
		}
		
		/// <summary>Reflects the relations of a BusCostCentresREntity entity.</summary>
		public override BusCostCentresRRelations Relations
		{
			get { return BusCostCentresRRelations.Current; }
		}
	}
}
