using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.Serialization;

using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of new entity objects of the type FenladexContextSettingsVEntity.<br/><br/>
	/// A factory object is used to convert set definitions (name, type and possible value) into a real entity.
	///<br/><br/>
	/// Generated code.
	/// </summary>
	public class FenladexContextSettingsVFactory : FactoryBase<FenladexContextSettingsVEntity, FenladexContextSettingsVCollection, FenladexContextSettingsVFields, FenladexContextSettingsVRelations>
	{
        /// <summary>
        /// Delete a collection of 'FenladexContextSettingsV' entities in one call.
        /// </summary>
        /// <param name="csg_id">Parameter csg_id of Type Decimal in SubType Int64.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingPK(Decimal? csg_id)
		{
		    // The filter matches on csg_id alone, so every row with that value is removed; a null
		    // id is passed through unchanged to the filter.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.csg_id,
		                CompareOperator.Equals,
		                csg_id));
			// The false flag is passed the same way in every method of these factories; keep it
			// matching when adding new ones.
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexContextSettingsV'.
		/// </summary>
		/// <param name="csg_id">Parameter csg_id of Type Decimal in SubType Int64.</param>
		/// <param name="newEntity">The new values for the FenladexContextSettingsV are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingPK(Decimal? csg_id, FenladexContextSettingsVEntity newEntity)
		{
		    // Update goes through the same equality filter as delete, so the returned count tells
		    // the caller whether the key existed.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.csg_id,
		                CompareOperator.Equals,
		                csg_id));
			// A result of zero means no row carried this csg_id and nothing was written.
			return Update(filters, newEntity, false);
		}

        /// <summary>
        /// Fetch a single Entity using pk.
        /// </summary>
        /// <param name="csg_id">Parameter csg_id of Type Decimal in SubType Int64.</param>
        /// <returns>Filled  FenladexContextSettingsV or null when not found.</returns>
		public FenladexContextSettingsVEntity FetchUsingPK(Decimal? csg_id)
		{
		    // Fetch uses the same key filter so the three primary key methods always address the
		    // same rows.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.csg_id,
					    CompareOperator.Equals,
					    csg_id));
			// FetchSingle yields null when no row matches, so callers must check before use.
			return FetchSingle(filters);
		}

        /// <summary>
        /// Delete a collection of 'FenladexContextSettingsV' entities in one call.
        /// </summary>
        /// <param name="usr_code">Parameter usr_code of Type String in SubType String.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingNK(String usr_code)
		{
		    // usr_code is the natural key, one context settings row per user code; a null code is
		    // passed into the filter as is.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.usr_code,
		                CompareOperator.Equals,
		                usr_code));
			// Every row whose usr_code equals the argument is deleted, not just the first one
			// found.
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexContextSettingsV'.
		/// </summary>
		/// <param name="usr_code">Parameter usr_code of Type String in SubType String.</param>
		/// <param name="newEntity">The new values for the FenladexContextSettingsV are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingNK(String usr_code, FenladexContextSettingsVEntity newEntity)
		{
		    // Matching is by usr_code, so the caller does not need the numeric csg_id to change a
		    // user's settings.
		    FilterObject filters =
		        new FilterObject(
		            new Filter(
		                EntityFields.usr_code,
		                CompareOperator.Equals,
		                usr_code));
			return Update(filters, newEntity, false);
		}

        /// <summary>
        /// Fetch a single Entity using a unique key.
        /// </summary>
        /// <param name="usr_code">Parameter usr_code of Type String in SubType String.</param>
        /// <returns>Filled  FenladexContextSettingsV or null when not found.</returns>
		public FenladexContextSettingsVEntity FetchUsingNK(String usr_code)
		{
		    // Lookup by user code mirrors the primary key fetch and also returns null when not
		    // found.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.usr_code,
					    CompareOperator.Equals,
					    usr_code));
			return FetchSingle(filters);
		}


        #region Custom Entity Factory code

        /// <summary>
        /// Delete a collection of 'FenladexContextSettingsV' entities in one call.
        /// </summary>
        /// <param name="csg_orig_system_reference">Parameter csg_orig_system_reference of Type String in SubType String.</param>
        /// <returns>The number of deleted entities.</returns>
		public int DeleteUsingUkOrig(String csg_orig_system_reference)
		{
		    // The original-system reference ties a row to its source record; deleting by it
		    // removes every row carrying that reference.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.csg_orig_system_reference,
					    CompareOperator.Equals,
					    csg_orig_system_reference));
			return Delete(filters, false);
		}
        
		/// <summary>
		/// Updates the specified entity of the 'FenladexContextSettingsV'.
		/// </summary>
		/// <param name="csg_orig_system_reference">Parameter csg_orig_system_reference of Type String in SubType String.</param>
		/// <param name="newEntity">The new values for the FenladexContextSettingsV are specified.</param>
		/// <returns>The amount of entities updated.</returns>
		public int UpdateUsingUkOrig(String csg_orig_system_reference, FenladexContextSettingsVEntity newEntity)

		{
		    // Same filter shape as the key-based updates, only the field differs; the return value
		    // counts matched rows.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.csg_orig_system_reference,
					    CompareOperator.Equals,
					    csg_orig_system_reference));
			return Update(filters, newEntity, false);
		}

        /// <summary>
        /// Fetch a single Entity using a unique key.
        /// </summary>
        /// <param name="csg_orig_system_reference">Parameter csg_orig_system_reference of Type String in SubType String.</param>
        /// <returns>Filled  FenladexContextSettingsV or null when not found.</returns>
		public FenladexContextSettingsVEntity FetchUsingUkOrig(String csg_orig_system_reference)
		{
		    // Lets imported rows be found by their source reference when the local csg_id is not
		    // known.
		    FilterObject filters =
		        new FilterObject(
				    new Filter(
					    EntityFields.csg_orig_system_reference,
					    CompareOperator.Equals,
					    csg_orig_system_reference));
			return FetchSingle(filters);
		}

        #endregion

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="pointInTime">The point in time of the database snapshot</param>
		/// <param name="fields">Fields of the entity, ordered in the same order as the datareader which will provide the values for the entity.</param>
		/// <param name="values">Values for the fields.</param>
        /// <returns>Created entity based on the provided definition and using value.</returns>
		public override FenladexContextSettingsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// fields and values are handed over together; their order must match the data reader's
			// columns or values land in the wrong fields.
			return new FenladexContextSettingsVEntity(
				pointInTime,
				fields,
				values);
		}
		/// <summary>
		/// Property to retrieve the EntityFields object of this type.
		/// </summary>
		public override FenladexContextSettingsVFields EntityFields {
			get {
				// The shared Current instance is returned, so all key filters in this class use
				// the same field definitions.
				return FenladexContextSettingsVFields.Current;
			}
		}
		/// <summary>
		/// Property to retrieve the Relations object of this type.
		/// </summary>
		public override FenladexContextSettingsVRelations Relations {
			get {
				// Relations also come from a shared Current instance rather than a new object per
				// call.
				return FenladexContextSettingsVRelations.Current;
			}
		}
		
	}
}
