using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.Serialization;

using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of new entity objects of the type FenladexControlTmplSREntity.<br/><br/>
	/// A factory object is used to convert set definitions (name, type and possible value) into a real entity.
	///<br/><br/>
	/// Generated code.
	/// </summary>
	public class FenladexControlTmplSRFactory : FactoryBase<FenladexControlTmplSREntity, FenladexControlTmplSRCollection, FenladexControlTmplSRFields, FenladexControlTmplSRRelations>
	{
        /// <summary>
        /// Delete a collection of 'FenladexControlTmplSR' entities in one call.
        /// </summary>
        /// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingPK(Decimal? id)
		{
		    // Deletes template settings by id; a null id is passed into the filter unchanged.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.id,
		                CompareOperator.Equals,
		                id));
			// Returns zero when no setting had this id.
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexControlTmplSR'.
		/// </summary>
		/// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
		/// <param name="newEntity">The new values for the FenladexControlTmplSR are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingPK(Decimal? id, FenladexControlTmplSREntity newEntity)
		{
		    // Every row matching the id takes the values of newEntity.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.id,
		                CompareOperator.Equals,
		                id));
			return Update(filters, newEntity, false);
		}

        /// <summary>
        /// Fetch a single Entity using pk.
        /// </summary>
        /// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
        /// <returns>Filled  FenladexControlTmplSR or null when not found.</returns>
		public FenladexControlTmplSREntity FetchUsingPK(Decimal? id)
		{
		    // Same id filter as delete and update, so the methods agree on which row is meant.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.id,
					    CompareOperator.Equals,
					    id));
			// Null when no setting has this id.
			return FetchSingle(filters);
		}

        /// <summary>
        /// Delete a collection of 'FenladexControlTmplSR' entities in one call.
        /// </summary>
        /// <param name="code">Parameter code of Type String in SubType String.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingNK(String code)
		{
		    // code is the natural key of a template setting; all matching rows are removed.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.code,
		                CompareOperator.Equals,
		                code));
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexControlTmplSR'.
		/// </summary>
		/// <param name="code">Parameter code of Type String in SubType String.</param>
		/// <param name="newEntity">The new values for the FenladexControlTmplSR are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingNK(String code, FenladexControlTmplSREntity newEntity)
		{
		    // Update by code avoids looking up the numeric id first.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.code,
		                CompareOperator.Equals,
		                code));
			return Update(filters, newEntity, false);
		}

        /// <summary>
        /// Fetch a single Entity using a unique key.
        /// </summary>
        /// <param name="code">Parameter code of Type String in SubType String.</param>
        /// <returns>Filled  FenladexControlTmplSR or null when not found.</returns>
		public FenladexControlTmplSREntity FetchUsingNK(String code)
		{
		    // Returns null when the code is not found.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.code,
					    CompareOperator.Equals,
					    code));
			return FetchSingle(filters);
		}


        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="pointInTime">The point in time of the database snapshot</param>
		/// <param name="fields">Fields of the entity, ordered in the same order as the datareader which will provide the values for the entity.</param>
		/// <param name="values">Values for the fields.</param>
        /// <returns>Created entity based on the provided definition and using value.</returns>
		public override FenladexControlTmplSREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// fields and values must share the data reader's column order.
			return new FenladexControlTmplSREntity(
				pointInTime,
				fields,
				values);
		}
		/// <summary>
		/// Property to retrieve the EntityFields object of this type.
		/// </summary>
		public override FenladexControlTmplSRFields EntityFields {
			get {
				// Returns the shared Current field definitions used by all filters here.
				return FenladexControlTmplSRFields.Current;
			}
		}
		/// <summary>
		/// Property to retrieve the Relations object of this type.
		/// </summary>
		public override FenladexControlTmplSRRelations Relations {
			get {
				// Relations are likewise the shared Current instance.
				return FenladexControlTmplSRRelations.Current;
			}
		}
		
	}
}
