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
	public class FenladexMveColumnsRFactory : FactoryBase<FenladexMveColumnsREntity, FenladexMveColumnsRCollection, FenladexMveColumnsRFields, FenladexMveColumnsRRelations>
	{
		/// <summary>
		/// Construct instance.
		/// </summary>
		public FenladexMveColumnsRFactory()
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
			// The filter holds a single equality on id, so every row whose id matches is removed;
			// if id is not unique the count returned can exceed one.
			FilterObject filter = new FilterObject();
			// A null id is passed to the filter unchanged; how the base class renders a null
			// comparison decides which rows, if any, match.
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
		public int UpdateUsingPK(System.Nullable<System.Decimal> id, FenladexMveColumnsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Update, delete and fetch by primary key all build this same filter, so changing the
			// key column here must be mirrored in the other two.
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));    
			
			// Every row matching the filter receives the values of newEntity; the return value is
			// the number of rows changed, zero when the id is absent.
			return Update(filter, newEntity, false);			 
		}

		/// <summary>
		/// Performs a fetch one entity from the database using its primary key.
		/// </summary>
		/// <param name="id">The primary key value to look for.</param>
		/// <returns>Either a valid entity, or null if no entity was found.</returns>
		public FenladexMveColumnsREntity FetchUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));   
			
			// FetchSingle is given the filter alone and no transaction flag, so the read does not
			// take part in _useTransaction.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Performs a deletes the entity of this type using its natural key.
		/// </summary>
		/// <param name="code">The value for the property corresponding with the SYN:code column.</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingNK(System.Nullable<System.Decimal> code)
		{
			FilterObject filter = new FilterObject();
			// The natural key here is a nullable decimal code, unlike the string code used by the
			// other lookup factories.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));  
			
			// Deleting by code removes every row sharing that code, under the same transaction
			// setting as the primary key variant.
			return Delete(filter, false); 
		}

		/// <summary>
		/// Performs a updates the entity of this type using its natural key.
		/// </summary>
		/// <param name="code">The natural key value to look for.</param>
		/// <param name="newEntity">The updated entity.</param>
		/// <returns>The amount of updated rows.</returns>
		public int UpdateUsingNK(System.Nullable<System.Decimal> code, FenladexMveColumnsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));    
			
			// Zero means no row carries this code; the caller must check the count to know whether
			// anything was written.
			return Update(filter, newEntity, false);			 
		}

		/// <summary>
		/// Performs a fetch one entity from the database using its natural key.
		/// </summary>
		/// <param name="code">The natural key value to look for.</param>
		/// <returns>Either a valid entity, or null if no entity was found.</returns>
		public FenladexMveColumnsREntity FetchUsingNK(System.Nullable<System.Decimal> code)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));   
			
			// Returns null when nothing matches, so callers must test the result before use.
			return FetchSingle(filter);
		}

		#endregion

		/// <summary>
		/// Creates a new entity for this factory.
		/// </summary>
		/// <param name="pointInTime">The timestamp in the past from which the values for this entity should originate.</param>
		/// <param name="fields">Collection of fields that describe the columns in <paramref name="values"/> to initialize the entity with.</param>
		/// <param name="values">Field values to initialize the entity with.</param>
		/// <returns>A new instance of an entity of type `FenladexMveColumnsREntity`.</returns>
		public override FenladexMveColumnsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The fields list describes the columns of values position by position, so both lists
			// must have the same order and length.
			return new FenladexMveColumnsREntity(pointInTime, fields, values);
		}
		/// <summary>
		/// Gets the entity fields object to use for field access.
		/// </summary>
		public override FenladexMveColumnsRFields EntityFields
		{
			// A shared Current instance is returned, so every factory of this type sees the same
			// field definitions.
			get { return FenladexMveColumnsRFields.Current; }
		}

		/// <summary>
		/// Gets the named relations object to use for related data access.
		/// </summary>
		public override FenladexMveColumnsRRelations Relations
		{
			get { return FenladexMveColumnsRRelations.Current; }
		}
	}
}
