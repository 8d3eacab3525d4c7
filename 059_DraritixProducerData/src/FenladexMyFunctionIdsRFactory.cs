namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data.Common;

	using Draritix.Data;
	
	/// <summary>
	/// Factory to create new, typed entities and entity collections. Is the source for lookup fields.
	/// Generated code.
	/// </summary>
	public class FenladexMyFunctionIdsRFactory : FactoryBase<FenladexMyFunctionIdsREntity, FenladexMyFunctionIdsRCollection, FenladexMyFunctionIdsRFields, FenladexMyFunctionIdsRRelations>
	{
		/// <summary>
		/// Construct instance.
		/// </summary>
		public FenladexMyFunctionIdsRFactory()
		{
		}

		#region Class Property Declarations
		/// <summary>
		/// Performs a deletes the entity of this type using its primary key.
		/// </summary>
		/// <param name="id">The value for the property corresponding with the SYN:id column.</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filter = new FilterObject();
			// A null id is passed to the filter unchanged; the base class decides how a null
			// comparison matches rows.
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));  
			
			// The shared _useTransaction setting decides whether this delete joins the current
			// transaction, so a later rollback can undo it.
			return Delete(filter, false); 
		}

		/// <summary>
		/// Performs a updates the entity of this type using its primary key.
		/// </summary>
		/// <param name="id">The primary key value to look for.</param>
		/// <param name="newEntity">The updated entity.</param>
		/// <returns>The amount of updated rows.</returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> id, FenladexMyFunctionIdsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));    
			
			// Every row matching the id receives the values of newEntity; zero is returned when
			// the id is absent.
			return Update(filter, newEntity, false);			 
		}

		/// <summary>
		/// Performs a fetch one entity from the database using its primary key.
		/// </summary>
		/// <param name="id">The primary key value to look for.</param>
		/// <returns>Either a valid entity, or null if no entity was found.</returns>
		public FenladexMyFunctionIdsREntity FetchUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));   
			
			// FetchSingle takes no transaction flag, so this read runs apart from _useTransaction;
			// it returns null when no row matches.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Performs a deletes the entity of this type using its natural key.
		/// </summary>
		/// <param name="code">The value for the property corresponding with the SYN:code column.</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingNK(System.String code)
		{
			FilterObject filter = new FilterObject();
			// The natural key is a string code, so matching follows the database's string
			// collation, including case and trailing spaces.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));  
			
			// Every row carrying this code is removed, so the count can exceed one if codes
			// repeat.
			return Delete(filter, false); 
		}

		/// <summary>
		/// Performs a updates the entity of this type using its natural key.
		/// </summary>
		/// <param name="code">The natural key value to look for.</param>
		/// <param name="newEntity">The updated entity.</param>
		/// <returns>The amount of updated rows.</returns>
		public int UpdateUsingNK(System.String code, FenladexMyFunctionIdsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));    
			
			// Zero means no row carries this code; callers must check the count to know whether
			// anything was written.
			return Update(filter, newEntity, false);			 
		}

		/// <summary>
		/// Performs a fetch one entity from the database using its natural key.
		/// </summary>
		/// <param name="code">The natural key value to look for.</param>
		/// <returns>Either a valid entity, or null if no entity was found.</returns>
		public FenladexMyFunctionIdsREntity FetchUsingNK(System.String code)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));   
			
			// Null is returned when no row matches the code, so callers must test the result
			// before use.
			return FetchSingle(filter);
		}

		#endregion

		/// <summary>
		/// Creates a new entity for this factory.
		/// </summary>
		/// <param name="pointInTime">The timestamp in the past from which the values for this entity should originate.</param>
		/// <param name="fields">Collection of fields that describe the columns in <paramref name="values"/> to initialize the entity with.</param>
		/// <param name="values">Field values to initialize the entity with.</param>
		/// <returns>A new instance of an entity of type `FenladexMyFunctionIdsREntity`.</returns>
		public override FenladexMyFunctionIdsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The fields list describes the columns of values position by position, so both lists
			// must share order and length.
			return new FenladexMyFunctionIdsREntity(pointInTime, fields, values);
		}
		/// <summary>
		/// Gets the entity fields object to use for field access.
		/// </summary>
		public override FenladexMyFunctionIdsRFields EntityFields
		{
			// A shared Current instance is returned, so all factories of this type use the same
			// field definitions.
			get { return FenladexMyFunctionIdsRFields.Current; }
		}

		/// <summary>
		/// Gets the named relations object to use for related data access.
		/// </summary>
		public override FenladexMyFunctionIdsRRelations Relations
		{
			get { return FenladexMyFunctionIdsRRelations.Current; }
		}
	}
}
