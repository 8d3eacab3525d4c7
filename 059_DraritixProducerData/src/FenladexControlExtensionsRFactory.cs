using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.Serialization;

using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of new entity objects of the type FenladexControlExtensionsREntity.<br/><br/>
	/// A factory object is used to convert set definitions (name, type and possible value) into a real entity.
	///<br/><br/>
	/// Generated code.
	/// </summary>
	public class FenladexControlExtensionsRFactory : FactoryBase<FenladexControlExtensionsREntity, FenladexControlExtensionsRCollection, FenladexControlExtensionsRFields, FenladexControlExtensionsRRelations>
	{
        /// <summary>
        /// Delete a collection of 'FenladexControlExtensionsR' entities in one call.
        /// </summary>
        /// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingPK(Decimal? id)
		{
		    // Deletes by id; the filter is an equality test on that one field, and a null id goes
		    // into it unchanged.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.id,
		                CompareOperator.Equals,
		                id));
			// Returns the count of removed rows, zero when the id did not exist.
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexControlExtensionsR'.
		/// </summary>
		/// <param name="id">Parameter id of Type Decimal in SubType Int64.</param>
		/// <param name="newEntity">The new values for the FenladexControlExtensionsR are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingPK(Decimal? id, FenladexControlExtensionsREntity newEntity)
		{
		    // Rows with this id receive the values of newEntity; the count of matched rows is
		    // returned.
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
        /// <returns>Filled  FenladexControlExtensionsR or null when not found.</returns>
		public FenladexControlExtensionsREntity FetchUsingPK(Decimal? id)
		{
		    // Same id filter as delete and update, so all three methods address the same row.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.id,
					    CompareOperator.Equals,
					    id));
			// Returns null rather than throwing when no extension has this id.
			return FetchSingle(filters);
		}

        /// <summary>
        /// Delete a collection of 'FenladexControlExtensionsR' entities in one call.
        /// </summary>
        /// <param name="code">Parameter code of Type String in SubType String.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingNK(String code)
		{
		    // code is the natural key of a control extension; deletion removes every row carrying
		    // it.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.code,
		                CompareOperator.Equals,
		                code));
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexControlExtensionsR'.
		/// </summary>
		/// <param name="code">Parameter code of Type String in SubType String.</param>
		/// <param name="newEntity">The new values for the FenladexControlExtensionsR are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingNK(String code, FenladexControlExtensionsREntity newEntity)
		{
		    // Allows updating by code without first fetching the numeric id.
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
        /// <returns>Filled  FenladexControlExtensionsR or null when not found.</returns>
		public FenladexControlExtensionsREntity FetchUsingNK(String code)
		{
		    // Lookup by code returns null when no extension has it.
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
		public override FenladexControlExtensionsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Field and value lists are passed in reader order; changing their order misaligns the
			// entity's values.
			return new FenladexControlExtensionsREntity(
				pointInTime,
				fields,
				values);
		}
		/// <summary>
		/// Property to retrieve the EntityFields object of this type.
		/// </summary>
		public override FenladexControlExtensionsRFields EntityFields {
			get {
				// Field definitions come from a shared Current instance used by every filter
				// above.
				return FenladexControlExtensionsRFields.Current;
			}
		}
		/// <summary>
		/// Property to retrieve the Relations object of this type.
		/// </summary>
		public override FenladexControlExtensionsRRelations Relations {
			get {
				// Relations come from a shared Current instance as well.
				return FenladexControlExtensionsRRelations.Current;
			}
		}
		
	}
}
