using System;
using System.Collections.Generic;
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of Entity objects of type FenladexDtePicklistREntity.
	/// </summary>
	public class FenladexDtePicklistRFactory : FactoryBase<FenladexDtePicklistREntity, FenladexDtePicklistRCollection, FenladexDtePicklistRFields, FenladexDtePicklistRRelations>
	{
		/// <summary>Constructs a new FenladexDtePicklistRFactory instance</summary>
		public FenladexDtePicklistRFactory() { }

		/// <summary>
		/// Deletes existing rows of type FenladexDtePicklistREntity using the value of the primary key field.
		/// </summary>
		/// <param name="id">Value to match for Id</param>
		/// <returns>Amount of rows that were affected.</returns>
		public int DeleteUsingPK(Nullable<decimal> id)
		{
			// A new filter is built on every call, so no criteria carry over between calls on the
			// same factory instance.
			FilterObject filter = new FilterObject();
			// The compare, logical and equation operators are read as Int32 values from embedded
			// data at fixed offsets and cast to their enum types. Each method reads its own set of
			// offsets, so changing or reusing an offset changes how this match is built.
			var tmpFilter = filter.Add(new Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(204492), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(204496), null, (EquationOperation)EmbeddedDataReader.ReadInt32(204500)));
			// The flag passed to Delete is true only when the embedded Int32 at this offset is
			// non-zero. The return value is the number of rows affected.
			return Delete(filter, EmbeddedDataReader.ReadInt32(204504) != 0);
		}

		/// <summary>
		/// Updates existing rows of type FenladexDtePicklistREntity using the value of the primary key field.
		/// </summary>
		/// <param name="id">Value to match for Id</param>
		/// <param name="newEntity">The new values for the entity to update.</param>
		/// <returns>Amount of rows that were affected.</returns>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexDtePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// The id is passed to the filter unchanged as a Nullable decimal, so the embedded
			// operators decide how a missing id is matched.
			var tmpFilter = filter.Add(new Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(204508), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(204512), null, (EquationOperation)EmbeddedDataReader.ReadInt32(204516)));
			// The flag passed to Update is true only when the embedded Int32 here is non-zero.
			// newEntity supplies the values written to every row that matches the filter.
			return Update(filter, newEntity, EmbeddedDataReader.ReadInt32(204520) != 0);
		}

		/// <summary>
		/// Fetches an existing entity of type FenladexDtePicklistREntity using the value of the primary key field.
		/// </summary>
		/// <param name="id">Value to match for Id</param>
		/// <returns>The fetched entity.</returns>
		public FenladexDtePicklistREntity FetchUsingPK(Nullable<decimal> id)
		{
			FilterObject filter = new FilterObject();
			var tmpFilter = filter.Add(new Filter(EntityFields.id, (CompareOperator)EmbeddedDataReader.ReadInt32(204524), id, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(204528), null, (EquationOperation)EmbeddedDataReader.ReadInt32(204532)));
			// FetchSingle returns one entity for the primary key match, unlike Delete and Update,
			// which report a row count.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Deletes existing rows of type FenladexDtePicklistREntity using the value of the natural key field.
		/// </summary>
		/// <param name="code">Value to match for Code</param>
		/// <returns>Amount of rows that were affected.</returns>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// This matches on the code field instead of id, with operators read from their own
			// offsets. The code string is passed to the filter as given.
			var tmpFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(204536), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(204540), null, (EquationOperation)EmbeddedDataReader.ReadInt32(204544)));
			// The flag is true only when the embedded Int32 is non-zero. A code that matches
			// several rows affects all of them, and the count reports it.
			return Delete(filter, EmbeddedDataReader.ReadInt32(204548) != 0);
		}

		/// <summary>
		/// Updates existing rows of type FenladexDtePicklistREntity using the value of the natural key field.
		/// </summary>
		/// <param name="code">Value to match for Code</param>
		/// <param name="newEntity">The new values for the entity to update.</param>
		/// <returns>Amount of rows that were affected.</returns>
		public int UpdateUsingNK(string code, FenladexDtePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			var tmpFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(204552), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(204556), null, (EquationOperation)EmbeddedDataReader.ReadInt32(204560)));
			// The same non-zero test on an embedded Int32 sets the flag that is passed to Update.
			return Update(filter, newEntity, EmbeddedDataReader.ReadInt32(204564) != 0);
		}

		/// <summary>
		/// Fetches an existing entity of type FenladexDtePicklistREntity using the value of the natural key field.
		/// </summary>
		/// <param name="code">Value to match for Code</param>
		/// <returns>The fetched entity.</returns>
		public FenladexDtePicklistREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			var tmpFilter = filter.Add(new Filter(EntityFields.code, (CompareOperator)EmbeddedDataReader.ReadInt32(204568), code, null, (LogicalOperator)EmbeddedDataReader.ReadInt32(204572), null, (EquationOperation)EmbeddedDataReader.ReadInt32(204576)));
			// The natural key filter is handed to FetchSingle, so the fetch yields one entity, not
			// a collection.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Create a new instance of an Entity, filled with the values provided
		/// </summary>
		/// <param name="pointInTime">The point in time passed to the entity.</param>
		/// <param name="fields">The fields to fill the entity with.</param>
		/// <param name="values">The values to fill the fields with.</param>
		/// <returns>the entity filled with the data.</returns>
		public override FenladexDtePicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// pointInTime, fields and values are passed straight to the entity constructor. values
			// are read against fields, so the two lists are expected to line up entry for entry.
			return new FenladexDtePicklistREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Returns the EntityFields object for this factory
		/// </summary>
		public override FenladexDtePicklistRFields EntityFields {
			// This returns the shared Current field set, so every filter built here refers to the
			// same field definitions.
			get { return FenladexDtePicklistRFields.Current; }
		}

		/// <summary>
		/// Returns the RelationCollection object for this factory
		/// </summary>
		public override FenladexDtePicklistRRelations Relations {
			// This returns the shared Current relation set for this entity type.
			get { return FenladexDtePicklistRRelations.Current; }
		}
	}
}
