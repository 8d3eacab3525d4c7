using System;
using Draritix.Data;
using System.Collections.Generic;

namespace Draritix.Producer.Data {
	/// <summary>Implementation of the factory class for entity <see cref="FenladexRefConstraintsVEntity"/>.</summary>
	public class FenladexRefConstraintsVFactory : FactoryBase<FenladexRefConstraintsVEntity, FenladexRefConstraintsVCollection, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>
	{
		/// <summary>
		/// Has no state of its own, so one instance can serve any number of calls; the field list
		/// and relations come from the shared Current instances.
		/// </summary>
		public FenladexRefConstraintsVFactory()
		{
		}

		/// <summary>Deletes a single table row using a primary key.</summary>
		/// <param name="rct_id">The value of the primary key field for rct_id.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int DeleteUsingPK(Nullable<decimal> rct_id)
		{
			// A new filter object is built on every call, so no condition carries over from an
			// earlier call.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The returned filter f is not used again; the single equality condition on rct_id is
			// the whole filter.
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.rct_id, CompareOperator.Equals, rct_id, null, LogicalOperator.And, null, EquationOperation.None));

			// The true passed to Delete goes with single-row use, the same as in every other
			// delete here; the documented result is 0 or 1.
			return Delete(filter, true);
		}

		/// <summary>Updates a single table row using a primary key.</summary>
		/// <param name="rct_id">The value of the primary key field for rct_id.</param>
		/// <param name="newEntity">The new row.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int UpdateUsingPK(Nullable<decimal> rct_id, FenladexRefConstraintsVEntity newEntity)
		{
			// Built the same way as in DeleteUsingPK, so the fetch, update and delete by primary
			// key all select the same row for the same rct_id.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.rct_id, CompareOperator.Equals, rct_id, null, LogicalOperator.And, null, EquationOperation.None));

			// newEntity is passed on as given; which fields it writes is decided by Update, not
			// here.
			return Update(filter, newEntity, true);
		}

		/// <summary>Retrieves a single row using a primary key.</summary>
		/// <param name="rct_id">The value of the primary key field for rct_id.</param>
		/// <returns>The retrieved entity or null if no entity was found.</returns>
		public FenladexRefConstraintsVEntity FetchUsingPK(Nullable<decimal> rct_id)
		{
			// rct_id is nullable and goes into the filter unchanged; how an equality test against
			// null is rendered is left to the filter classes.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.rct_id, CompareOperator.Equals, rct_id, null, LogicalOperator.And, null, EquationOperation.None));

			// FetchSingle returns null when no row matches, as the summary states.
			return FetchSingle(filter);
		}

		/// <summary>Deletes a single table row using a natural key.</summary>
		/// <param name="apn_from_code">The value of the natural key field apn_from_code.</param>
		/// <param name="tbe_from_code">The value of the natural key field tbe_from_code.</param>
		/// <param name="tcn_from_name">The value of the natural key field tcn_from_name.</param>
		/// <param name="apn_to_code">The value of the natural key field apn_to_code.</param>
		/// <param name="tbe_to_code">The value of the natural key field tbe_to_code.</param>
		/// <param name="tcn_to_name">The value of the natural key field tcn_to_name.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int DeleteUsingNK(string apn_from_code, string tbe_from_code, string tcn_from_name, string apn_to_code, string tbe_to_code, string tcn_to_name)
		{
			// The six conditions of the natural key are all joined with And, so a row matches only
			// when every from-side and to-side value is equal. Dropping one condition would widen
			// the match to more than one constraint.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The from-side values come first and the to-side values second, matching the
			// parameter order; callers must not swap the from and to arguments.
			Draritix.Data.Filter f1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_from_code, CompareOperator.Equals, apn_from_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f2 = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_from_code, CompareOperator.Equals, tbe_from_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f3 = filter.Add(new Draritix.Data.Filter(EntityFields.tcn_from_name, CompareOperator.Equals, tcn_from_name, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f4 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_to_code, CompareOperator.Equals, apn_to_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f5 = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_to_code, CompareOperator.Equals, tbe_to_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f6 = filter.Add(new Draritix.Data.Filter(EntityFields.tcn_to_name, CompareOperator.Equals, tcn_to_name, null, LogicalOperator.And, null, EquationOperation.None));

			// The true passed to Delete is the same single-row flag as in the key-based deletes
			// above.
			return Delete(filter, true);
		}

		/// <summary>Updates a single table row using a natural key.</summary>
		/// <param name="apn_from_code">The value of the natural key field apn_from_code.</param>
		/// <param name="tbe_from_code">The value of the natural key field tbe_from_code.</param>
		/// <param name="tcn_from_name">The value of the natural key field tcn_from_name.</param>
		/// <param name="apn_to_code">The value of the natural key field apn_to_code.</param>
		/// <param name="tbe_to_code">The value of the natural key field tbe_to_code.</param>
		/// <param name="tcn_to_name">The value of the natural key field tcn_to_name.</param>
		/// <param name="newEntity">The new row.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int UpdateUsingNK(string apn_from_code, string tbe_from_code, string tcn_from_name, string apn_to_code, string tbe_to_code, string tcn_to_name, FenladexRefConstraintsVEntity newEntity)
		{
			// Same six And-joined conditions as DeleteUsingNK; keep the three key methods in step
			// if the natural key changes.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_from_code, CompareOperator.Equals, apn_from_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f2 = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_from_code, CompareOperator.Equals, tbe_from_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f3 = filter.Add(new Draritix.Data.Filter(EntityFields.tcn_from_name, CompareOperator.Equals, tcn_from_name, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f4 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_to_code, CompareOperator.Equals, apn_to_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f5 = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_to_code, CompareOperator.Equals, tbe_to_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f6 = filter.Add(new Draritix.Data.Filter(EntityFields.tcn_to_name, CompareOperator.Equals, tcn_to_name, null, LogicalOperator.And, null, EquationOperation.None));

			// Only a row matching all six values is updated; the count is 0 when any value
			// differs.
			return Update(filter, newEntity, true);
		}

		/// <summary>Retrieves a single row using a natural key.</summary>
		/// <param name="apn_from_code">The value of the natural key field apn_from_code.</param>
		/// <param name="tbe_from_code">The value of the natural key field tbe_from_code.</param>
		/// <param name="tcn_from_name">The value of the natural key field tcn_from_name.</param>
		/// <param name="apn_to_code">The value of the natural key field apn_to_code.</param>
		/// <param name="tbe_to_code">The value of the natural key field tbe_to_code.</param>
		/// <param name="tcn_to_name">The value of the natural key field tcn_to_name.</param>
		/// <returns>The retrieved entity or null if no entity was found.</returns>
		public FenladexRefConstraintsVEntity FetchUsingNK(string apn_from_code, string tbe_from_code, string tcn_from_name, string apn_to_code, string tbe_to_code, string tcn_to_name)
		{
			// Same filter as the other natural-key methods, so a fetched row is the one that
			// UpdateUsingNK or DeleteUsingNK would touch.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_from_code, CompareOperator.Equals, apn_from_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f2 = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_from_code, CompareOperator.Equals, tbe_from_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f3 = filter.Add(new Draritix.Data.Filter(EntityFields.tcn_from_name, CompareOperator.Equals, tcn_from_name, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f4 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_to_code, CompareOperator.Equals, apn_to_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f5 = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_to_code, CompareOperator.Equals, tbe_to_code, null, LogicalOperator.And, null, EquationOperation.None));
			Draritix.Data.Filter f6 = filter.Add(new Draritix.Data.Filter(EntityFields.tcn_to_name, CompareOperator.Equals, tcn_to_name, null, LogicalOperator.And, null, EquationOperation.None));


			// Returns null when no row matches all six key values.
			return FetchSingle(filter);
		}

		/// <summary>Deletes a single table row using a unique key.</summary>
		/// <param name="rct_orig_system_reference">The value of the unique key field rct_orig_system_reference.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int DeleteUsingUkOrig(string rct_orig_system_reference)
		{
			// rct_orig_system_reference is a unique key, so an equality match on it alone selects
			// at most one row.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.rct_orig_system_reference, CompareOperator.Equals, rct_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			// The same single-row delete flag as the other deletes.
			return Delete(filter, true);
		}

		/// <summary>Updates a single table row using a unique key.</summary>
		/// <param name="rct_orig_system_reference">The value of the unique key field rct_orig_system_reference.</param>
		/// <param name="newEntity">The new row.</param>
		/// <returns>Number of affected table rows, 0 or 1.</returns>
		public int UpdateUsingUkOrig(string rct_orig_system_reference, FenladexRefConstraintsVEntity newEntity)
		{
			// Built the same way as in DeleteUsingUkOrig, so the update targets the row that
			// method would delete.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.rct_orig_system_reference, CompareOperator.Equals, rct_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

			return Update(filter, newEntity, true);
		}

		/// <summary>Retrieves a single row using a unique key.</summary>
		/// <param name="rct_orig_system_reference">The value of the unique key field rct_orig_system_reference.</param>
		/// <returns>The retrieved entity or null if no entity was found.</returns>
		public FenladexRefConstraintsVEntity FetchUsingUkOrig(string rct_orig_system_reference)
		{
			// A null reference string is put into the filter unchanged.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter f = filter.Add(new Draritix.Data.Filter(EntityFields.rct_orig_system_reference, CompareOperator.Equals, rct_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			// Returns null when no row carries this reference.
			return FetchSingle(filter);
		}

		/// <summary>
		/// Called by the base factory to build each entity from parallel lists, where fields[i]
		/// describes values[i]; pointInTime is passed through unchanged.
		/// </summary>
		public override FenladexRefConstraintsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			return new FenladexRefConstraintsVEntity(pointInTime, fields, values);
		}

		/// <summary>Returns the field list for the current entity.</summary>
		public override FenladexRefConstraintsVFields EntityFields
		{
			// Every call returns the shared Current instance, and the key filters above read their
			// field definitions from it.
			get { return FenladexRefConstraintsVFields.Current; }
		}

		/// <summary>Returns the relations for the current entity.</summary>
		public override FenladexRefConstraintsVRelations Relations
		{
			// Returns the shared Current instance and does not build a new set of relations.
			get { return FenladexRefConstraintsVRelations.Current; }
		}
	}
}
