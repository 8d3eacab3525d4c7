using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Factory class for the creation and management of Fenladex Glossaries (View/Join) entities.
  /// </summary> 
  public class FenladexGlossariesVFactory : FactoryBase<FenladexGlossariesVEntity, FenladexGlossariesVCollection, FenladexGlossariesVFields, FenladexGlossariesVRelations>
  {
		/// <summary>Constructor</summary>
    public FenladexGlossariesVFactory()
    {
    }
    
		/// <summary> Will execute a Delete Query for the persistent entity witch has a primary key using the fields specified. If force deletion is
		/// turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossaries (View/Join). </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful deletion.</returns>
		public int DeleteUsingPK(decimal? gsy_id)
		{
// The filter matches on the glossary id alone, so every row of this view carrying that id is
// removed. The second argument to Delete is passed as true, which the summary above describes as
// forcing the delete past any concurrency filter. A null id is passed into the Equal filter
// unchanged, and the shown code adds no null check.
FilterObject ____filterObject  = new FilterObject();
var ____BK____gsy_id_Filter = ____filterObject.Add(new Filter(EntityFields.GlossaryId, CompareOperator.Equals, gsy_id, null, LogicalOperator.And));
return base.Delete(____filterObject, true);
		}

		/// <summary>
		/// Will update an existing persistent entity to become this FenladexGlossariesVEntity.
		/// If force update is turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossaries (View/Join).
		/// </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful update.</returns>
		public int UpdateUsingPK(decimal? gsy_id, FenladexGlossariesVEntity newEntity)
		{
// The update is keyed on the glossary id only and is always forced, so any concurrency filter is
// bypassed. The returned count is the only way to tell whether a matching row existed; zero means
// nothing was updated.
FilterObject ____filterObject  = new FilterObject();
var ____BK____gsy_id_Filter = ____filterObject.Add(new Filter(EntityFields.GlossaryId, CompareOperator.Equals, gsy_id, null, LogicalOperator.And));
return base.Update(____filterObject, newEntity, true);
		}

		/// <summary>Fetches in a FenladexGlossariesVEntity instance a existing persistent entity using the persistent key which is formed of the fields specified. The field list specified represents the primary key for the Fenladex Glossaries (View/Join). </summary>
		/// <returns>Filled FenladexGlossariesVEntity instance if succeeded, otherwise an empty FenladexGlossariesVEntity instance. Please test with FenladexGlossariesVEntity.IsNew() after the call.</returns>
		public FenladexGlossariesVEntity FetchUsingPK(decimal? gsy_id)
		{
			// FetchSingle is given the same single-field filter as the delete and update by id.
			// Per the summary, a miss returns an empty entity rather than null, so callers should
			// test IsNew before reading fields.
			FilterObject ____filterObject  = new FilterObject();
			var _____filterObject_gsy_id = ____filterObject.Add(new Filter(EntityFields.GlossaryId, CompareOperator.Equals, gsy_id, null, LogicalOperator.And));
			return base.FetchSingle(____filterObject);
		}
		/// <summary> Will execute a Delete Query for the persistent entity witch has a primary key using the fields specified. If force deletion is
		/// turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossaries (View/Join). </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful deletion.</returns>
		public int DeleteUsingNK(string apn_code, string gsy_code)
		{
// The natural key is the pair of application code and glossary code, and both filters are combined
// with And. Omitting either filter would widen the delete to every glossary sharing the other
// code. The delete is forced, as with the id variant.
FilterObject ____filterObject  = new FilterObject();
var ____APK____apn_code_Filter = ____filterObject.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
var ____APK____gsy_code_Filter = ____filterObject.Add(new Filter(EntityFields.gsy_code, CompareOperator.Equals, gsy_code, null, LogicalOperator.And));
return base.Delete(____filterObject, true);
		}

		/// <summary>
		/// Will update an existing persistent entity to become this FenladexGlossariesVEntity.
		/// If force update is turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossaries (View/Join).
		/// </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful update.</returns>
		public int UpdateUsingNK(string apn_code, string gsy_code, FenladexGlossariesVEntity newEntity)
		{
// Both parts of the natural key must match before the forced update is applied. The filters are
// added in the same order as in the delete and fetch variants, so the three operations on a key
// select the same record.
FilterObject ____filterObject  = new FilterObject();
var ____APK____apn_code_Filter = ____filterObject.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
var ____APK____gsy_code_Filter = ____filterObject.Add(new Filter(EntityFields.gsy_code, CompareOperator.Equals, gsy_code, null, LogicalOperator.And));
return base.Update(____filterObject, newEntity, true);
		}

		/// <summary>Fetches in a FenladexGlossariesVEntity instance a existing persistent entity using the persistent key which is formed of the fields specified. The field list specified represents the primary key for the Fenladex Glossaries (View/Join). </summary>
		/// <returns>Filled FenladexGlossariesVEntity instance if succeeded, otherwise an empty FenladexGlossariesVEntity instance. Please test with FenladexGlossariesVEntity.IsNew() after the call.</returns>
		public FenladexGlossariesVEntity FetchUsingNK(string apn_code, string gsy_code)
		{
			// The fetch combines application code and glossary code with And, matching the key
			// used by the delete and update above. A miss yields an empty entity, so callers
			// should check IsNew before use.
			FilterObject ____filterObject  = new FilterObject();
			var _____filterObject_apn_code = ____filterObject.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
			var _____filterObject_gsy_code = ____filterObject.Add(new Filter(EntityFields.gsy_code, CompareOperator.Equals, gsy_code, null, LogicalOperator.And));
			return base.FetchSingle(____filterObject);
		}
		/// <summary> Will execute a Delete Query for the persistent entity witch has a primary key using the fields specified. If force deletion is
		/// turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossaries (View/Join). </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful deletion.</returns>
		public int DeleteUsingUkOrig(string gsy_orig_system_reference)
		{
// The reference from the source system is the only criterion, so any row with an equal reference
// is deleted. The delete is forced, ignoring any concurrency filter.
FilterObject ____filterObject  = new FilterObject();
var ____UK____gsy_orig_system_reference_Filter = ____filterObject.Add(new Filter(EntityFields.gsy_orig_system_reference, CompareOperator.Equals, gsy_orig_system_reference, null, LogicalOperator.And));
return base.Delete(____filterObject, true);
		}

		/// <summary>
		/// Will update an existing persistent entity to become this FenladexGlossariesVEntity.
		/// If force update is turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossaries (View/Join).
		/// </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful update.</returns>
		public int UpdateUsingUkOrig(string gsy_orig_system_reference, FenladexGlossariesVEntity newEntity)
		{
// The update is matched on the source-system reference alone and is forced. A return value of zero
// means no row carried that reference.
FilterObject ____filterObject  = new FilterObject();
var ____UK____gsy_orig_system_reference_Filter = ____filterObject.Add(new Filter(EntityFields.gsy_orig_system_reference, CompareOperator.Equals, gsy_orig_system_reference, null, LogicalOperator.And));
return base.Update(____filterObject, newEntity, true);
		}

		/// <summary>Fetches in a FenladexGlossariesVEntity instance a existing persistent entity using the persistent key which is formed of the fields specified. The field list specified represents the primary key for the Fenladex Glossaries (View/Join). </summary>
		/// <returns>Filled FenladexGlossariesVEntity instance if succeeded, otherwise an empty FenladexGlossariesVEntity instance. Please test with FenladexGlossariesVEntity.IsNew() after the call.</returns>
		public FenladexGlossariesVEntity FetchUsingUkOrig(string gsy_orig_system_reference)
		{
			// Looks up a glossary by the reference it carried in its source system, for callers
			// that hold that reference but not the local id.
			FilterObject ____filterObject  = new FilterObject();
			var _____filterObject_gsy_orig_system_reference = ____filterObject.Add(new Filter(EntityFields.gsy_orig_system_reference, CompareOperator.Equals, gsy_orig_system_reference, null, LogicalOperator.And));
			return base.FetchSingle(____filterObject);
		}
    

    /// <summary>Creates a new FenladexGlossariesVEntity object using the PointInTime and the FieldList and the valuesList specified.</summary> 
    /// <param name="fields">The FieldCollection instance which fields to use to create a FenladexGlossariesVEntity object</param>
    /// <param name="values">The values to set the fields to. The sequence of the values should match the sequence of the fields in the list specified</param>
    /// <returns>A valid FenladexGlossariesVEntity instance which has the field values as specified in the arguments</returns>
    public override FenladexGlossariesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
    {
      // Values are paired with fields by position, so both lists must be in the same order. The
      // point in time is passed through unchanged to the entity constructor.
      return new FenladexGlossariesVEntity(pointInTime, fields, values);
    }


    /// <summary>Gets the Draritix.Producer.Data.FenladexGlossariesVFields.Current property of the FenladexGlossariesV fields singleton type </summary> 
    public override FenladexGlossariesVFields EntityFields
    {
      // Every filter built in this factory reads its field definitions from this shared singleton.
      get { return FenladexGlossariesVFields.Current; }
    }
    
    
    /// <summary>Gets the Draritix.Producer.Data.FenladexGlossariesVRelations.Current property of the FenladexGlossariesV relations singleton type </summary> 
    public override FenladexGlossariesVRelations Relations
    {
      get { return FenladexGlossariesVRelations.Current; }
    }
  }
}
