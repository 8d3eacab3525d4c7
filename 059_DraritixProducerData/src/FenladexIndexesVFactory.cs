namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;

	using Draritix.Data;

	/// <summary>
	/// Creation of <see cref="FenladexIndexesVEntity"/> objects.
	/// </summary>
	public class FenladexIndexesVFactory : Draritix.Data.FactoryBase<FenladexIndexesVEntity, FenladexIndexesVCollection, FenladexIndexesVFields, FenladexIndexesVRelations>
	{
		#region Class Member Declarations

		/// <summary>
		/// Default constructor.
		/// </summary>
		public FenladexIndexesVFactory()
		{
		}

		/// <summary>
		/// Deletes all <see cref="FenladexIndexesVEntity" /> objects with a specific value for the <see cref="FenladexIndexesVFields.idx_id" /> field.
		/// </summary>
		/// <param name="idx_id">The value of the <see cref="FenladexIndexesVFields.idx_id" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> idx_id)
		{
			// A fresh filter list per call keeps clauses from one call out of the next.
			FilterObject filterClauses = new FilterObject();

			// Only this one clause is added, so every row whose idx_id equals the value is
			// deleted; with a null id the match depends on how the base class treats an equality
			// with null.
			filterClauses.Add(new Filter(EntityFields.idx_id, CompareOperator.Equals, idx_id, null, LogicalOperator.And, null, EquationOperation.None));

			// The second argument is passed as true here, as in every update and delete in this
			// class; what the flag does lives in the base class.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexIndexesVEntity" /> objects with a specific value for the <see cref="FenladexIndexesVFields.idx_id" /> field with the specified new <see cref="FenladexIndexesVEntity" /> object.
		/// </summary>
		/// <param name="idx_id">The value of the <see cref="FenladexIndexesVFields.idx_id" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> idx_id, FenladexIndexesVEntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// The filter's value is the nullable id itself, so a caller passing null gets the base
			// class's null handling rather than an error from this method.
			filterClauses.Add(new Filter(EntityFields.idx_id, CompareOperator.Equals, idx_id, null, LogicalOperator.And, null, EquationOperation.None));

			// All columns of newEntity go to the base update, and the returned count may be zero
			// when no row matches.
			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexIndexesVEntity" /> object with a specific value for the <see cref="FenladexIndexesVFields.idx_id" /> field.
		/// </summary>
		/// <param name="idx_id">The value of the <see cref="FenladexIndexesVFields.idx_id" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexIndexesVEntity" /> object.
		/// </returns>
		public FenladexIndexesVEntity FetchUsingPK(System.Nullable<System.Decimal> idx_id)
		{
			FilterObject filterClauses = new FilterObject();

			// FetchSingle expects at most one row; the idx_id match is what narrows it to one.
			filterClauses.Add(new Filter(EntityFields.idx_id, CompareOperator.Equals, idx_id, null, LogicalOperator.And, null, EquationOperation.None));

			// Whether a miss yields null or an exception is decided by the base class, so callers
			// should check for both.
			return base.FetchSingle(filterClauses);
		}

		/// <summary>
		/// Deletes all <see cref="FenladexIndexesVEntity" /> objects with specific values for the nk fields.
		/// </summary>
		/// <param name="apn_code">The value of the <see cref="FenladexIndexesVFields.apn_code" /> field to match.</param>
		/// <param name="tbe_code">The value of the <see cref="FenladexIndexesVFields.tbe_code" /> field to match.</param>
		/// <param name="idx_name">The value of the <see cref="FenladexIndexesVFields.idx_name" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingNK(System.String apn_code, System.String tbe_code, System.String idx_name)
		{
			// The natural key is three fields, and all three must be given to match one index.
			FilterObject filterClauses = new FilterObject();

			// Each clause carries LogicalOperator.And, so the three conditions combine: apn_code
			// and tbe_code and idx_name must all match.
			filterClauses.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And, null, EquationOperation.None));
			filterClauses.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code, null, LogicalOperator.And, null, EquationOperation.None));
			// Dropping any of the three clauses would widen the delete to every index sharing the
			// remaining values, for example all indexes of one table.
			filterClauses.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name, null, LogicalOperator.And, null, EquationOperation.None));

			// The count returned reports how many rows were removed, so a caller can tell a miss
			// (0) from a hit.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexIndexesVEntity" /> objects with specific values for the nk fields with the specified new <see cref="FenladexIndexesVEntity" /> object.
		/// </summary>
		/// <param name="apn_code">The value of the <see cref="FenladexIndexesVFields.apn_code" /> field to match.</param>
		/// <param name="tbe_code">The value of the <see cref="FenladexIndexesVFields.tbe_code" /> field to match.</param>
		/// <param name="idx_name">The value of the <see cref="FenladexIndexesVFields.idx_name" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingNK(System.String apn_code, System.String tbe_code, System.String idx_name, FenladexIndexesVEntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// The same three And-joined clauses as the delete, in the same order, so both methods
			// address the same rows.
			filterClauses.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And, null, EquationOperation.None));
			filterClauses.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code, null, LogicalOperator.And, null, EquationOperation.None));
			filterClauses.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name, null, LogicalOperator.And, null, EquationOperation.None));

			// Every row matching all three values receives the values of newEntity.
			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexIndexesVEntity" /> object with specific values for the nk fields.
		/// </summary>
		/// <param name="apn_code">The value of the <see cref="FenladexIndexesVFields.apn_code" /> field to match.</param>
		/// <param name="tbe_code">The value of the <see cref="FenladexIndexesVFields.tbe_code" /> field to match.</param>
		/// <param name="idx_name">The value of the <see cref="FenladexIndexesVFields.idx_name" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexIndexesVEntity" /> object.
		/// </returns>
		public FenladexIndexesVEntity FetchUsingNK(System.String apn_code, System.String tbe_code, System.String idx_name)
		{
			FilterObject filterClauses = new FilterObject();

			// The three key fields must match together for a single row; any gap would let
			// FetchSingle see several rows.
			filterClauses.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And, null, EquationOperation.None));
			filterClauses.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code, null, LogicalOperator.And, null, EquationOperation.None));
			filterClauses.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name, null, LogicalOperator.And, null, EquationOperation.None));

			return base.FetchSingle(filterClauses);
		}

		/// <summary>
		/// Deletes all <see cref="FenladexIndexesVEntity" /> objects with a specific value for the <see cref="FenladexIndexesVFields.idx_orig_system_reference" /> field.
		/// </summary>
		/// <param name="idx_orig_system_reference">The value of the <see cref="FenladexIndexesVFields.idx_orig_system_reference" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingUkOrig(System.String idx_orig_system_reference)
		{
			FilterObject filterClauses = new FilterObject();

			// The reference is a string, and a null or empty value is passed through to the filter
			// unchanged.
			filterClauses.Add(new Filter(EntityFields.idx_orig_system_reference, CompareOperator.Equals, idx_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

			// All rows carrying this original-system reference are deleted, not only the first one
			// found.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexIndexesVEntity" /> objects with a specific value for the <see cref="FenladexIndexesVFields.idx_orig_system_reference" /> field with the specified new <see cref="FenladexIndexesVEntity" /> object.
		/// </summary>
		/// <param name="idx_orig_system_reference">The value of the <see cref="FenladexIndexesVFields.idx_orig_system_reference" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingUkOrig(System.String idx_orig_system_reference, FenladexIndexesVEntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// Matching is on the original-system reference alone, independent of idx_id and the
			// natural key.
			filterClauses.Add(new Filter(EntityFields.idx_orig_system_reference, CompareOperator.Equals, idx_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexIndexesVEntity" /> object with a specific value for the <see cref="FenladexIndexesVFields.idx_orig_system_reference" /> field.
		/// </summary>
		/// <param name="idx_orig_system_reference">The value of the <see cref="FenladexIndexesVFields.idx_orig_system_reference" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexIndexesVEntity" /> object.
		/// </returns>
		public FenladexIndexesVEntity FetchUsingUkOrig(System.String idx_orig_system_reference)
		{
			FilterObject filterClauses = new FilterObject();

			// Only the reference narrows this fetch, so it yields one row just as long as the
			// reference is unique.
			filterClauses.Add(new Filter(EntityFields.idx_orig_system_reference, CompareOperator.Equals, idx_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

			return base.FetchSingle(filterClauses);
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Creates a new <see cref="FenladexIndexesVEntity" /> object.
		/// </summary>
		/// <param name="values">A collection of objects supplying the data for the attributes of the object.</param>
		/// <returns>
		/// An instance of the strongly-typed <see cref="FenladexIndexesVEntity" /> class.
		/// </returns>
		public override FenladexIndexesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
		{
			// The entity is built straight from the row's field list and value list, which are
			// expected to line up one to one.
			return new FenladexIndexesVEntity(pointInTime, fields, values);
		}
		#endregion

		#region Class Property Declarations

		/// <summary>
		/// Gets an instance of the <see cref="FenladexIndexesVFields" /> class that is used as a helper class when specifying field names for
		/// operations such as sorting a collection.
		/// </summary>
		public override FenladexIndexesVFields EntityFields
		{
			get
			{
				// A shared Current instance is returned, so each call gets the same field helper.
				return FenladexIndexesVFields.Current;
			}
		}

		/// <summary>
		/// Gets an instance of the <see cref="FenladexIndexesVRelations" /> class that is used as a helper class when specifying relations
		/// between this and other entities.
		/// </summary>
		public override FenladexIndexesVRelations Relations
		{
			get
			{
				// The relations helper is likewise a shared Current instance.
				return FenladexIndexesVRelations.Current;
			}
		}

		#endregion
    }
}
