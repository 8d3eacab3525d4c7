using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.Serialization;

using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of new entity objects of the type FenladexControlTemplatesREntity.<br/><br/>
	/// A factory object is used to convert set definitions (name, type and possible value) into a real entity.
	///<br/><br/>
	/// Generated code.
	/// </summary>
	public class FenladexControlTemplatesRFactory : FactoryBase<FenladexControlTemplatesREntity, FenladexControlTemplatesRCollection, FenladexControlTemplatesRFields, FenladexControlTemplatesRRelations>
	{
        /// <summary>
        /// Delete a collection of 'FenladexControlTemplatesR' entities in one call.
        /// </summary>
        /// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingPK(Decimal? id)
		{
		    // Deletes templates whose id equals the argument; a null id is passed into the filter
		    // as is.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.id,
		                CompareOperator.Equals,
		                id));
			// The returned count is zero when no template had this id.
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexControlTemplatesR'.
		/// </summary>
		/// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
		/// <param name="newEntity">The new values for the FenladexControlTemplatesR are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingPK(Decimal? id, FenladexControlTemplatesREntity newEntity)
		{
		    // newEntity's values are written to every row matching the id.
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
        /// <returns>Filled  FenladexControlTemplatesR or null when not found.</returns>
		public FenladexControlTemplatesREntity FetchUsingPK(Decimal? id)
		{
		    // Uses the same id filter as delete and update.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.id,
					    CompareOperator.Equals,
					    id));
			// Null is returned when no template has this id.
			return FetchSingle(filters);
		}

        /// <summary>
        /// Delete a collection of 'FenladexControlTemplatesR' entities in one call.
        /// </summary>
        /// <param name="code">Parameter code of Type String in SubType String.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingNK(String code)
		{
		    // code is the template's natural key; all rows with that code are deleted.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.code,
		                CompareOperator.Equals,
		                code));
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexControlTemplatesR'.
		/// </summary>
		/// <param name="code">Parameter code of Type String in SubType String.</param>
		/// <param name="newEntity">The new values for the FenladexControlTemplatesR are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingNK(String code, FenladexControlTemplatesREntity newEntity)
		{
		    // Updates by code, so callers holding only the template code can change it.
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
        /// <returns>Filled  FenladexControlTemplatesR or null when not found.</returns>
		public FenladexControlTemplatesREntity FetchUsingNK(String code)
		{
		    // Returns null when no template carries this code.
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
		public override FenladexControlTemplatesREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Values must follow the order of fields, which follows the data reader's columns.
			return new FenladexControlTemplatesREntity(
				pointInTime,
				fields,
				values);
		}
		/// <summary>
		/// Property to retrieve the EntityFields object of this type.
		/// </summary>
		public override FenladexControlTemplatesRFields EntityFields {
			get {
				// Shared Current field definitions keep every filter in this class consistent.
				return FenladexControlTemplatesRFields.Current;
			}
		}
		/// <summary>
		/// Property to retrieve the Relations object of this type.
		/// </summary>
		public override FenladexControlTemplatesRRelations Relations {
			get {
				// Relations come from a shared Current instance.
				return FenladexControlTemplatesRRelations.Current;
			}
		}
		
	}
}
