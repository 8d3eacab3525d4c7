using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Wraps the shared factory base for articles and adds fetch, update and delete calls keyed
	/// either by id (the primary key) or by code (the natural key).
	/// </summary>
	public class BusArticlesRFactory : FactoryBase<BusArticlesREntity, BusArticlesRCollection, BusArticlesRFields, BusArticlesRRelations>
	{
		/// <summary>Deletes an queried entity from the persistence storage.</summary>
		/// <returns> Amount of entities deleted.</returns>
		public long DeleteUsingPK(string id)
		{
			GlobalState owner = GlobalState.ForAuto("", "DeleteUsingPK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals, id));
			
			// The false flag is passed the same way in every keyed call in this factory.
			return Delete(owner, executionOptions, qf, false);
		}

		/// <summary>Updates an existing entity queried with parameters and sets the new values using the db-columns as key-value pairs in the Entity.</summary>
		/// <returns> Amount of entities updated.</returns>
		public long UpdateUsingPK(string id, BusArticlesREntity newEntity)
		{
			GlobalState owner = GlobalState.ForAuto("", "UpdateUsingPK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.id, CompareOperator.Equals, id));
			
			return Update(owner, executionOptions, qf, newEntity, false);
		}

		/// <summary>Retrieves an entity by its primary key.</summary>
		/// <param name="id" >Business Suite ID</param>
		public BusArticlesREntity FetchUsingPK(string id)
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
		public long UpdateUsingNK(string code, BusArticlesREntity newEntity)
		{
			GlobalState owner = GlobalState.ForAuto("", "UpdateUsingNK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals, code));
			
			return Update(owner, executionOptions, qf, newEntity, false);
		}

		/// <summary>Retrieves an entity by its natural key.</summary>
		/// <param name="code" >Code</param>
		public BusArticlesREntity FetchUsingNK(string code)
		{
			GlobalState owner = GlobalState.ForAuto("", "FetchUsingNK");
			
			ExecutionOptions executionOptions = null;
			
			QueryObject qf = new QueryObject();
			
			qf.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, EntityFields.code, CompareOperator.Equals, code));
			
			return FetchSingle(owner, executionOptions, qf);
		}

		/// <summary>Creates a new entity of this factory implementing the BusArticlesREntity entity interface class.</summary>
		public override BusArticlesREntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			return new BusArticlesREntity(pointInTime, fields, values);
		}

		/// <summary>Reflects the structure of a BusArticlesREntity entity.</summary>
		public override BusArticlesRFields EntityFields
		{
			// The column metadata comes from the shared singleton, so every call here uses the
			// same column objects.
			get { return BusArticlesRFields.Current; }
		}
		
		/// <summary>Reflects the relations of a BusArticlesREntity entity.</summary>
		public override BusArticlesRRelations Relations
		{
			get { return BusArticlesRRelations.Current; }
		}
	}
}
