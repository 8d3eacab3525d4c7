using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Data
	{
	/// <summary>Factory to create new, empty FenladexQuerytoolTemplatesREntity objects.</summary>
	public class FenladexQuerytoolTemplatesRFactory : FactoryBase<FenladexQuerytoolTemplatesREntity, FenladexQuerytoolTemplatesRCollection, FenladexQuerytoolTemplatesRFields, FenladexQuerytoolTemplatesRRelations>
		{
		/// <summary>
		/// The parameterless constructor leaves all setup to FactoryBase; callers create the
		/// factory and then use the key-based methods below.
		/// </summary>
		public FenladexQuerytoolTemplatesRFactory()
			: base()
			{
			}

		/// <summary>
		/// Deletes the rows whose id equals the given value and returns the count the base Delete
		/// reports. The filter holds a single equality condition, so no other column narrows the
		/// match.
		/// </summary>
		public int DeleteUsingPK(System.Nullable<decimal> id)
			{
			var filter = new FilterObject();
			// The filter is added with And, but it is the only condition in this FilterObject. The
			// returned Filter is kept in fT and never used.
			Filter fT = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			return Delete(filter, true);
			}

		/// <summary>
		/// Updates one row (in an IUpdatable recordset) from source to destination using the primary key.
		/// </summary>
		/// <param name="id">Value of primary key column.
		/// </param>
		/// <param name="newEntity">Entity with the new values to update.
		/// </param>
		/// <returns>The number of updated results.</returns>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexQuerytoolTemplatesREntity newEntity)
			{
			var filter = new FilterObject();
			Filter fT = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			return Update(filter, newEntity, true);
			}

		/// <summary>
		/// Retrieves a single FenladexQuerytoolTemplatesREntity object using the primary key.
		/// </summary>
		/// <param name="id">Value of primary key column.
		/// </param>
		/// <returns>A filled FenladexQuerytoolTemplatesREntity object.</returns>
		public FenladexQuerytoolTemplatesREntity FetchUsingPK(System.Nullable<decimal> id)
			{
			var filter = new FilterObject();
			Filter fT = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			return FetchSingle(filter);
			}

		/// <summary>
		/// Deletes by code rather than by id. The shown code does not require code to be unique, so
		/// every row with an equal code matches this filter.
		/// </summary>
		public int DeleteUsingNK(string code)
			{
			var filter = new FilterObject();
			// Same single-condition filter shape as the id lookups, only on the code column; a
			// null code is passed through to the filter as it is.
			Filter fT = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return Delete(filter, true);
			}

		/// <summary>
		/// Updates one row (in an IUpdatable recordset) from source to destination using the non primary key.
		/// </summary>
		/// <param name="code">Value of non primary key column.
		/// </param>
		/// <param name="newEntity">Entity with the new values to update.
		/// </param>
		/// <returns>The number of updated results.</returns>
		public int UpdateUsingNK(string code, FenladexQuerytoolTemplatesREntity newEntity)
			{
			var filter = new FilterObject();
			Filter fT = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return Update(filter, newEntity, true);
			}

		/// <summary>
		/// Retrieves a single FenladexQuerytoolTemplatesREntity object using the non primary key.
		/// </summary>
		/// <param name="code">Value of non primary key column.
		/// </param>
		/// <returns>A filled FenladexQuerytoolTemplatesREntity object.</returns>
		public FenladexQuerytoolTemplatesREntity FetchUsingNK(string code)
			{
			var filter = new FilterObject();
			Filter fT = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return FetchSingle(filter);
			}

		/// <summary>
		/// Factory method to create a new entity based on fields and values.
		/// </summary>
		/// <param name="pointInTime">Point in time for which to create the entity.</param>
		/// <param name="fields">Field definitions for which to create the entity.</param>
		/// <param name="values">Values for which to create the entity.</param>
		/// <returns>New instance of an entity.</returns>
		public override FenladexQuerytoolTemplatesREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
			{
			// Field definitions and values are passed straight to the entity constructor, which
			// pairs them up, so both lists must be in the same order.
			return new FenladexQuerytoolTemplatesREntity(pointInTime, fields, values);
			}

		/// <summary>
		/// Gets the Meta information about the entity's fields in a fields object. 
		/// </summary>
		public override FenladexQuerytoolTemplatesRFields EntityFields
			{
			// Fields metadata comes from a shared Current instance, so every filter in this
			// factory builds on the same field objects.
			get { return FenladexQuerytoolTemplatesRFields.Current; }
			}

		/// <summary>
		/// Gets the Meta information about the Relations of the entity of this factory
		/// </summary>
		public override FenladexQuerytoolTemplatesRRelations Relations
			{
			// Relations metadata is also a shared Current instance rather than one built for each
			// factory.
			get { return FenladexQuerytoolTemplatesRRelations.Current; }
			}
		}
	}
