namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;

	using Draritix.Data;

	/// <summary>
	/// Creation of <see cref="FenladexInteractionsVEntity"/> objects.
	/// </summary>
	public class FenladexInteractionsVFactory : Draritix.Data.FactoryBase<FenladexInteractionsVEntity, FenladexInteractionsVCollection, FenladexInteractionsVFields, FenladexInteractionsVRelations>
	{
		#region Class Member Declarations

		/// <summary>
		/// Default constructor.
		/// </summary>
		public FenladexInteractionsVFactory()
		{
		}

		/// <summary>
		/// Deletes all <see cref="FenladexInteractionsVEntity" /> objects with a specific value for the <see cref="FenladexInteractionsVFields.ian_id" /> field.
		/// </summary>
		/// <param name="ian_id">The value of the <see cref="FenladexInteractionsVFields.ian_id" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> ian_id)
		{
			// A new filter per call keeps each delete's clauses separate.
			FilterObject filterClauses = new FilterObject();

			// The match is on ian_id alone, and a null value goes to the base class unchanged.
			filterClauses.Add(new Filter(EntityFields.ian_id, CompareOperator.Equals, ian_id, null, LogicalOperator.And, null, EquationOperation.None));

			// Every row with this ian_id is deleted, and the count of rows removed is returned.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexInteractionsVEntity" /> objects with a specific value for the <see cref="FenladexInteractionsVFields.ian_id" /> field with the specified new <see cref="FenladexInteractionsVEntity" /> object.
		/// </summary>
		/// <param name="ian_id">The value of the <see cref="FenladexInteractionsVFields.ian_id" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> ian_id, FenladexInteractionsVEntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// Rows matching ian_id receive the values of newEntity, and the method returns 0 when
			// none match.
			filterClauses.Add(new Filter(EntityFields.ian_id, CompareOperator.Equals, ian_id, null, LogicalOperator.And, null, EquationOperation.None));

			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexInteractionsVEntity" /> object with a specific value for the <see cref="FenladexInteractionsVFields.ian_id" /> field.
		/// </summary>
		/// <param name="ian_id">The value of the <see cref="FenladexInteractionsVFields.ian_id" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexInteractionsVEntity" /> object.
		/// </returns>
		public FenladexInteractionsVEntity FetchUsingPK(System.Nullable<System.Decimal> ian_id)
		{
			FilterObject filterClauses = new FilterObject();

			// FetchSingle depends on ian_id picking out at most one row.
			filterClauses.Add(new Filter(EntityFields.ian_id, CompareOperator.Equals, ian_id, null, LogicalOperator.And, null, EquationOperation.None));

			return base.FetchSingle(filterClauses);
		}

		/// <summary>
		/// Deletes all <see cref="FenladexInteractionsVEntity" /> objects with a specific value for the <see cref="FenladexInteractionsVFields.ian_interaction_number" /> field.
		/// </summary>
		/// <param name="ian_interaction_number">The value of the <see cref="FenladexInteractionsVFields.ian_interaction_number" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingNK(System.Nullable<System.Decimal> ian_interaction_number)
		{
			// The natural key is the numeric interaction number, which is distinct from ian_id.
			FilterObject filterClauses = new FilterObject();

			// A null interaction number reaches the filter unchanged.
			filterClauses.Add(new Filter(EntityFields.ian_interaction_number, CompareOperator.Equals, ian_interaction_number, null, LogicalOperator.And, null, EquationOperation.None));

			// Every row carrying this interaction number is deleted, which may be more than one.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexInteractionsVEntity" /> objects with a specific value for the <see cref="FenladexInteractionsVFields.ian_interaction_number" /> field with the specified new <see cref="FenladexInteractionsVEntity" /> object.
		/// </summary>
		/// <param name="ian_interaction_number">The value of the <see cref="FenladexInteractionsVFields.ian_interaction_number" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingNK(System.Nullable<System.Decimal> ian_interaction_number, FenladexInteractionsVEntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// The update reaches all rows with this interaction number.
			filterClauses.Add(new Filter(EntityFields.ian_interaction_number, CompareOperator.Equals, ian_interaction_number, null, LogicalOperator.And, null, EquationOperation.None));

			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexInteractionsVEntity" /> object with a specific value for the <see cref="FenladexInteractionsVFields.ian_interaction_number" /> field.
		/// </summary>
		/// <param name="ian_interaction_number">The value of the <see cref="FenladexInteractionsVFields.ian_interaction_number" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexInteractionsVEntity" /> object.
		/// </returns>
		public FenladexInteractionsVEntity FetchUsingNK(System.Nullable<System.Decimal> ian_interaction_number)
		{
			FilterObject filterClauses = new FilterObject();

			// This fetch yields one row only if interaction numbers are unique.
			filterClauses.Add(new Filter(EntityFields.ian_interaction_number, CompareOperator.Equals, ian_interaction_number, null, LogicalOperator.And, null, EquationOperation.None));

			return base.FetchSingle(filterClauses);
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Creates a new <see cref="FenladexInteractionsVEntity" /> object.
		/// </summary>
		/// <param name="values">A collection of objects supplying the data for the attributes of the object.</param>
		/// <returns>
		/// An instance of the strongly-typed <see cref="FenladexInteractionsVEntity" /> class.
		/// </returns>
		public override FenladexInteractionsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
		{
			// The entity is built from parallel field and value lists plus the point in time.
			return new FenladexInteractionsVEntity(pointInTime, fields, values);
		}
		#endregion

		#region Class Property Declarations

		/// <summary>
		/// Gets an instance of the <see cref="FenladexInteractionsVFields" /> class that is used as a helper class when specifying field names for
		/// operations such as sorting a collection.
		/// </summary>
		public override FenladexInteractionsVFields EntityFields
		{
			get
			{
				// The same shared field helper instance is returned on every call.
				return FenladexInteractionsVFields.Current;
			}
		}

		/// <summary>
		/// Gets an instance of the <see cref="FenladexInteractionsVRelations" /> class that is used as a helper class when specifying relations
		/// between this and other entities.
		/// </summary>
		public override FenladexInteractionsVRelations Relations
		{
			get
			{
				// The same shared relations helper instance is returned on every call.
				return FenladexInteractionsVRelations.Current;
			}
		}

		#endregion
    }
}
