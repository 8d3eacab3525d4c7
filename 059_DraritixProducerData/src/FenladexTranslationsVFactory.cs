using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of typed entities and collections.
	/// </summary>
	public class FenladexTranslationsVFactory : FactoryBase<FenladexTranslationsVEntity, FenladexTranslationsVCollection, FenladexTranslationsVFields, FenladexTranslationsVRelations>
	{
		/// <summary>
		/// Deletes from current database an entity of type 'FenladexTranslations V' which has as primary key PK where PK equals the passed in parameters.
		/// </summary>
		/// <returns>The amount of affected rows.</returns>
		public int DeleteUsingPK(Nullable<decimal> tln_id)
		{
			// Every key method in this factory builds a fresh FilterObject, so no condition
			// carries over from one call to the next.
			FilterObject filter = new FilterObject();
			// The value goes in unchanged, so a null tln_id is compared as it stands; this method
			// does not reject it.
			var subFilterObject1 = filter.Add(new Filter(EntityFields.tln_id, CompareOperator.Equals, tln_id));
			// The row count comes from the base class; zero means no row matched the key and is
			// returned rather than raised.
			return Delete(filter, true);
		}




		/// <summary>
		/// Updates the entity which has as primary key PK with the values in the passed in newEntity.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> tln_id, FenladexTranslationsVEntity newEntity)
		{
			// Only the key filter limits the update, so which rows change depends on tln_id alone
			// and not on the key held inside newEntity.
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.tln_id, CompareOperator.Equals, tln_id));
			// The caller gets the affected row count and can treat zero as "no row had this key".
			return Update(filter, newEntity, true);
		}





		/// <summary>
		/// Fetches the entity from the persistent storage which has PK with the passed in parameters.
		/// </summary>
		/// <param name="tln_id">Value for parameter 'tln_id' to use when fetching the entity.</param>
		/// <returns>The requested entity or null when the entity was not found.</returns>
		public FenladexTranslationsVEntity FetchUsingPK(Nullable<decimal> tln_id)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.tln_id, CompareOperator.Equals, tln_id));
			// FetchSingle returns one entity or null when nothing matches, as the method summary
			// states.
			return FetchSingle(filter);
		}
	
		/// <summary>
		/// Deletes from current database an entity of type 'FenladexTranslations V' which has as key NK where NK equals the passed in parameters.
		/// </summary>
		/// <returns>The amount of affected rows.</returns>
		public int DeleteUsingNK(String apn_code, String lge_code, String tln_resource_code)
		{
			// The natural key is the three codes together; each one adds a separate equality
			// condition to the same filter.
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			var subFilterObject2 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code));
			// All three conditions sit in one filter, so a row must match every code to be
			// affected; leaving one out would widen the delete to every resource sharing the other
			// two codes.
			var subFilterObject3 = filter.Add(new Filter(EntityFields.tln_resource_code, CompareOperator.Equals, tln_resource_code));
			// A null code is passed through to its condition unchanged, so callers should supply
			// all three values.
			return Delete(filter, true);
		}




		/// <summary>
		/// Updates the entity which has as key NK with the values in the passed in newEntity.
		/// </summary>
		public int UpdateUsingNK(String apn_code, String lge_code, String tln_resource_code, FenladexTranslationsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			var subFilterObject2 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code));
			// Keep these conditions in step with DeleteUsingNK and FetchUsingNK so all three
			// methods address the same row.
			var subFilterObject3 = filter.Add(new Filter(EntityFields.tln_resource_code, CompareOperator.Equals, tln_resource_code));
			return Update(filter, newEntity, true);
		}





		/// <summary>
		/// Fetches the entity from the persistent storage which has NK with the passed in parameters.
		/// </summary>
		/// <param name="apn_code">Value for parameter 'apn_code' to use when fetching the entity.</param>
		/// <param name="lge_code">Value for parameter 'lge_code' to use when fetching the entity.</param>
		/// <param name="tln_resource_code">Value for parameter 'tln_resource_code' to use when fetching the entity.</param>
		/// <returns>The requested entity or null when the entity was not found.</returns>
		public FenladexTranslationsVEntity FetchUsingNK(String apn_code, String lge_code, String tln_resource_code)
		{
			// The same three-part key as the delete and update, so a fetch here finds the row
			// those methods would change.
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			var subFilterObject2 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code));
			var subFilterObject3 = filter.Add(new Filter(EntityFields.tln_resource_code, CompareOperator.Equals, tln_resource_code));
			return FetchSingle(filter);
		}
	
		/// <summary>
		/// Deletes from current database an entity of type 'FenladexTranslations V' which has as key UK_orig where UK_orig equals the passed in parameters.
		/// </summary>
		/// <returns>The amount of affected rows.</returns>
		public int DeleteUsingUkOrig(String tln_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// The original-system reference is a third way to address a row, separate from tln_id
			// and the code triple.
			var subFilterObject1 = filter.Add(new Filter(EntityFields.tln_orig_system_reference, CompareOperator.Equals, tln_orig_system_reference));
			return Delete(filter, true);
		}




		/// <summary>
		/// Updates the entity which has as key UK_orig with the values in the passed in newEntity.
		/// </summary>
		public int UpdateUsingUkOrig(String tln_orig_system_reference, FenladexTranslationsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.tln_orig_system_reference, CompareOperator.Equals, tln_orig_system_reference));
			// Updating by this reference leaves the other keys as newEntity supplies them.
			return Update(filter, newEntity, true);
		}





		/// <summary>
		/// Fetches the entity from the persistent storage which has UK_orig with the passed in parameters.
		/// </summary>
		/// <param name="tln_orig_system_reference">Value for parameter 'tln_orig_system_reference' to use when fetching the entity.</param>
		/// <returns>The requested entity or null when the entity was not found.</returns>
		public FenladexTranslationsVEntity FetchUsingUkOrig(String tln_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.tln_orig_system_reference, CompareOperator.Equals, tln_orig_system_reference));
			return FetchSingle(filter);
		}
	
		/// <summary>
		/// Create a new typed entity
		/// </summary>
		/// <param name="pointInTime">The point in time.</param>
		/// <param name="fields">The fields.</param>
		/// <param name="values">The values.</param>
		/// <returns>
		/// The new entity.
		/// </returns>
		public override FenladexTranslationsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
{
// The point in time, the field list and the value list are handed to the entity constructor
// unchanged.
return new FenladexTranslationsVEntity(pointInTime, fields, values);
}
		/// <summary>
		/// Gets the fields collection.
		/// </summary>
		public override FenladexTranslationsVFields EntityFields
		{
			// Returns the shared Current instance, so every factory call builds its filters from
			// the same field definitions.
			get { return FenladexTranslationsVFields.Current; }
		}

		/// <summary>
		/// Gets the relations collection.
		/// </summary>
		public override FenladexTranslationsVRelations Relations
		{
			get { return FenladexTranslationsVRelations.Current; }
		}
	}
}
