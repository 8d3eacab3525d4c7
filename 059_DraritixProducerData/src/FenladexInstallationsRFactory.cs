namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;

	using Draritix.Data;

	/// <summary>
	/// Creation of <see cref="FenladexInstallationsREntity"/> objects.
	/// </summary>
	public class FenladexInstallationsRFactory : Draritix.Data.FactoryBase<FenladexInstallationsREntity, FenladexInstallationsRCollection, FenladexInstallationsRFields, FenladexInstallationsRRelations>
	{
		#region Class Member Declarations

		/// <summary>
		/// Default constructor.
		/// </summary>
		public FenladexInstallationsRFactory()
		{
		}

		/// <summary>
		/// Deletes all <see cref="FenladexInstallationsREntity" /> objects with a specific value for the <see cref="FenladexInstallationsRFields.id" /> field.
		/// </summary>
		/// <param name="id">The value of the <see cref="FenladexInstallationsRFields.id" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> id)
		{
			// Each call builds its own filter, so clauses from earlier calls never carry over.
			FilterObject filterClauses = new FilterObject();

			// The match is on id only, and a null id is passed to the base class unchanged.
			filterClauses.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			// Every row with this id is deleted, and the number of rows removed is returned.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexInstallationsREntity" /> objects with a specific value for the <see cref="FenladexInstallationsRFields.id" /> field with the specified new <see cref="FenladexInstallationsREntity" /> object.
		/// </summary>
		/// <param name="id">The value of the <see cref="FenladexInstallationsRFields.id" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> id, FenladexInstallationsREntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// Rows whose id matches take the values of newEntity; 0 is returned when none match.
			filterClauses.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexInstallationsREntity" /> object with a specific value for the <see cref="FenladexInstallationsRFields.id" /> field.
		/// </summary>
		/// <param name="id">The value of the <see cref="FenladexInstallationsRFields.id" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexInstallationsREntity" /> object.
		/// </returns>
		public FenladexInstallationsREntity FetchUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filterClauses = new FilterObject();

			// FetchSingle relies on id picking out at most one row.
			filterClauses.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			return base.FetchSingle(filterClauses);
		}

		/// <summary>
		/// Deletes all <see cref="FenladexInstallationsREntity" /> objects with a specific value for the <see cref="FenladexInstallationsRFields.code" /> field.
		/// </summary>
		/// <param name="code">The value of the <see cref="FenladexInstallationsRFields.code" /> field to match.</param>
		/// <returns>
		/// Number of rows deleted.
		/// </returns>
		public int DeleteUsingNK(System.Nullable<System.Decimal> code)
		{
			// The natural key here is the single numeric field code, not a string.
			FilterObject filterClauses = new FilterObject();

			// As with the primary key, a null code reaches the filter as it is.
			filterClauses.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

			// Every row sharing this code is removed, and the count returned may exceed one if
			// codes repeat.
			return base.Delete(filterClauses, true);
		}

		/// <summary>
		/// Updates all <see cref="FenladexInstallationsREntity" /> objects with a specific value for the <see cref="FenladexInstallationsRFields.code" /> field with the specified new <see cref="FenladexInstallationsREntity" /> object.
		/// </summary>
		/// <param name="code">The value of the <see cref="FenladexInstallationsRFields.code" /> field to match.</param>
		/// <param name="newEntity">Entity with new values to be used in the update.</param>
		/// <returns>
		/// Number of rows updated.
		/// </returns>
		public int UpdateUsingNK(System.Nullable<System.Decimal> code, FenladexInstallationsREntity newEntity)
		{
			FilterObject filterClauses = new FilterObject();

			// The update hits all rows whose code equals the value given.
			filterClauses.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

			return base.Update(filterClauses, newEntity, true);
		}

		/// <summary>
		/// Fetches the <see cref="FenladexInstallationsREntity" /> object with a specific value for the <see cref="FenladexInstallationsRFields.code" /> field.
		/// </summary>
		/// <param name="code">The value of the <see cref="FenladexInstallationsRFields.code" /> field to match.</param>
		/// <returns>
		/// An instance of <see cref="FenladexInstallationsREntity" /> object.
		/// </returns>
		public FenladexInstallationsREntity FetchUsingNK(System.Nullable<System.Decimal> code)
		{
			FilterObject filterClauses = new FilterObject();

			// The lookup by code yields one row only as long as code is unique in the data.
			filterClauses.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

			return base.FetchSingle(filterClauses);
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Creates a new <see cref="FenladexInstallationsREntity" /> object.
		/// </summary>
		/// <param name="values">A collection of objects supplying the data for the attributes of the object.</param>
		/// <returns>
		/// An instance of the strongly-typed <see cref="FenladexInstallationsREntity" /> class.
		/// </returns>
		public override FenladexInstallationsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
		{
			// The point in time is passed on with the data so the entity carries the moment it
			// reflects.
			return new FenladexInstallationsREntity(pointInTime, fields, values);
		}
		#endregion

		#region Class Property Declarations

		/// <summary>
		/// Gets an instance of the <see cref="FenladexInstallationsRFields" /> class that is used as a helper class when specifying field names for
		/// operations such as sorting a collection.
		/// </summary>
		public override FenladexInstallationsRFields EntityFields
		{
			get
			{
				// The same shared field helper is returned on every call.
				return FenladexInstallationsRFields.Current;
			}
		}

		/// <summary>
		/// Gets an instance of the <see cref="FenladexInstallationsRRelations" /> class that is used as a helper class when specifying relations
		/// between this and other entities.
		/// </summary>
		public override FenladexInstallationsRRelations Relations
		{
			get
			{
				// The same shared relations helper is returned on every call.
				return FenladexInstallationsRRelations.Current;
			}
		}

		#endregion
    }
}
