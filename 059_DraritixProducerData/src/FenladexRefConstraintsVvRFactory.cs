using System;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Producer.Data {
	/// <summary>Implementation of the factory class for entity <see cref="FenladexRefConstraintsVvREntity"/>.</summary>
	public class FenladexRefConstraintsVvRFactory : FactoryBase<FenladexRefConstraintsVvREntity, FenladexRefConstraintsVvRCollection, FenladexRefConstraintsVvRFields, FenladexRefConstraintsVvRRelations>
	{
		/// <summary>
		/// Has no state; fields and relations come from the shared Current instances.
		/// </summary>
		public FenladexRefConstraintsVvRFactory()
		{
		}

		/// <summary>Deletes a single table row using a primary key.</summary>
		/// <param name="id">The value of the primary key field for id.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int DeleteUsingPK(Nullable<decimal> id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The single equality on id is the whole filter; the variable f is not used again.
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			// The same single-row flag as the other deletes; the documented result is 0 or 1.
			return Delete(filter, true);
		}

		/// <summary>Updates a single table row using a primary key.</summary>
		/// <param name="id">The value of the primary key field for id.</param>
		/// <param name="newEntity">The new row.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexRefConstraintsVvREntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			// Uses the same id filter as the delete and the fetch, so all three target one row.
			return Update(filter, newEntity, true);
		}

		/// <summary>Retrieves a single row using a primary key.</summary>
		/// <param name="id">The value of the primary key field for id.</param>
		/// <returns>The retrieved entity or null if no entity was found.</returns>
		public FenladexRefConstraintsVvREntity FetchUsingPK(Nullable<decimal> id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			// Returns null when no row has this id.
			return FetchSingle(filter);
		}

		/// <summary>Deletes a single table row using a natural key.</summary>
		/// <param name="code">The value of the natural key field code.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int DeleteUsingNK(Nullable<decimal> code)
		{
			// Here the natural key is the one numeric field code, unlike the six string fields of
			// FenladexRefConstraintsVFactory.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// code is nullable and is passed into the filter unchanged.
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return Delete(filter, true);
		}

		/// <summary>Updates a single table row using a natural key.</summary>
		/// <param name="code">The value of the natural key field code.</param>
		/// <param name="newEntity">The new row.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int UpdateUsingNK(Nullable<decimal> code, FenladexRefConstraintsVvREntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

			// The filter matches on code only, so a row with another code is never changed.
			return Update(filter, newEntity, true);
		}

		/// <summary>Retrieves a single row using a natural key.</summary>
		/// <param name="code">The value of the natural key field code.</param>
		/// <returns>The retrieved entity or null if no entity was found.</returns>
		public FenladexRefConstraintsVvREntity FetchUsingNK(Nullable<decimal> code)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// Returns null when no row has this code.
			return FetchSingle(filter);
		}

		/// <summary>
		/// fields and values are parallel lists passed straight to the entity constructor.
		/// </summary>
		public override FenladexRefConstraintsVvREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			return new FenladexRefConstraintsVvREntity(pointInTime, fields, values);
		}

		/// <summary>Returns the field list for the current entity.</summary>
		public override FenladexRefConstraintsVvRFields EntityFields
		{
			// Shared instance used by every key filter in this factory.
			get { return FenladexRefConstraintsVvRFields.Current; }
		}

		/// <summary>Returns the relations for the current entity.</summary>
		public override FenladexRefConstraintsVvRRelations Relations
		{
			get { return FenladexRefConstraintsVvRRelations.Current; }
		}
	}
}
