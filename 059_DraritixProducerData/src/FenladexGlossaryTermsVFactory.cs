using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Factory class for the creation and management of Fenladex Glossary Terms (View/Join) entities.
  /// </summary> 
  public class FenladexGlossaryTermsVFactory : FactoryBase<FenladexGlossaryTermsVEntity, FenladexGlossaryTermsVCollection, FenladexGlossaryTermsVFields, FenladexGlossaryTermsVRelations>
  {
		/// <summary>Constructor</summary>
    public FenladexGlossaryTermsVFactory()
    {
    }
    
		/// <summary> Will execute a Delete Query for the persistent entity witch has a primary key using the fields specified. If force deletion is
		/// turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join). </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful deletion.</returns>
		public int DeleteUsingPK(decimal? gtm_id)
		{
// The delete is keyed on the term id alone and passes true to force it past any concurrency
// filter. A null id goes into the Equal filter as given, and the shown code adds no null check.
FilterObject ____filterObject  = new FilterObject();
var ____BK____gtm_id_Filter = ____filterObject.Add(new Filter(EntityFields.gtm_id, CompareOperator.Equals, gtm_id, null, LogicalOperator.And));
return base.Delete(____filterObject, true);
		}

		/// <summary>
		/// Will update an existing persistent entity to become this FenladexGlossaryTermsVEntity.
		/// If force update is turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join).
		/// </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful update.</returns>
		public int UpdateUsingPK(decimal? gtm_id, FenladexGlossaryTermsVEntity newEntity)
		{
// The update is matched on the term id only and is always forced. A count of zero means no term
// with that id was found and nothing changed.
FilterObject ____filterObject  = new FilterObject();
var ____BK____gtm_id_Filter = ____filterObject.Add(new Filter(EntityFields.gtm_id, CompareOperator.Equals, gtm_id, null, LogicalOperator.And));
return base.Update(____filterObject, newEntity, true);
		}

		/// <summary>Fetches in a FenladexGlossaryTermsVEntity instance a existing persistent entity using the persistent key which is formed of the fields specified. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join). </summary>
		/// <returns>Filled FenladexGlossaryTermsVEntity instance if succeeded, otherwise an empty FenladexGlossaryTermsVEntity instance. Please test with FenladexGlossaryTermsVEntity.IsNew() after the call.</returns>
		public FenladexGlossaryTermsVEntity FetchUsingPK(decimal? gtm_id)
		{
			// A miss returns an empty entity rather than null, so callers should check IsNew
			// before reading fields.
			FilterObject ____filterObject  = new FilterObject();
			var _____filterObject_gtm_id = ____filterObject.Add(new Filter(EntityFields.gtm_id, CompareOperator.Equals, gtm_id, null, LogicalOperator.And));
			return base.FetchSingle(____filterObject);
		}
		/// <summary> Will execute a Delete Query for the persistent entity witch has a primary key using the fields specified. If force deletion is
		/// turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join). </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful deletion.</returns>
		public int DeleteUsingNK(string apn_code, string gsy_code, string gtm_term)
		{
// A term's natural key has three parts: application code, glossary code and the term text, all
// joined with And. Dropping any one filter would delete the same term across other glossaries or
// applications. The delete is forced.
FilterObject ____filterObject  = new FilterObject();
var ____APK____apn_code_Filter = ____filterObject.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
var ____APK____gsy_code_Filter = ____filterObject.Add(new Filter(EntityFields.gsy_code, CompareOperator.Equals, gsy_code, null, LogicalOperator.And));
var ____APK____gtm_term_Filter = ____filterObject.Add(new Filter(EntityFields.gtm_term, CompareOperator.Equals, gtm_term, null, LogicalOperator.And));
return base.Delete(____filterObject, true);
		}

		/// <summary>
		/// Will update an existing persistent entity to become this FenladexGlossaryTermsVEntity.
		/// If force update is turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join).
		/// </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful update.</returns>
		public int UpdateUsingNK(string apn_code, string gsy_code, string gtm_term, FenladexGlossaryTermsVEntity newEntity)
		{
// All three key parts must match before the forced update is applied. This is the same three-field
// filter, in the same order, used by the delete and fetch variants.
FilterObject ____filterObject  = new FilterObject();
var ____APK____apn_code_Filter = ____filterObject.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
var ____APK____gsy_code_Filter = ____filterObject.Add(new Filter(EntityFields.gsy_code, CompareOperator.Equals, gsy_code, null, LogicalOperator.And));
var ____APK____gtm_term_Filter = ____filterObject.Add(new Filter(EntityFields.gtm_term, CompareOperator.Equals, gtm_term, null, LogicalOperator.And));
return base.Update(____filterObject, newEntity, true);
		}

		/// <summary>Fetches in a FenladexGlossaryTermsVEntity instance a existing persistent entity using the persistent key which is formed of the fields specified. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join). </summary>
		/// <returns>Filled FenladexGlossaryTermsVEntity instance if succeeded, otherwise an empty FenladexGlossaryTermsVEntity instance. Please test with FenladexGlossaryTermsVEntity.IsNew() after the call.</returns>
		public FenladexGlossaryTermsVEntity FetchUsingNK(string apn_code, string gsy_code, string gtm_term)
		{
			// The fetch uses application code, glossary code and term text. A term is therefore
			// found only within its own application and glossary.
			FilterObject ____filterObject  = new FilterObject();
			var _____filterObject_apn_code = ____filterObject.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
			var _____filterObject_gsy_code = ____filterObject.Add(new Filter(EntityFields.gsy_code, CompareOperator.Equals, gsy_code, null, LogicalOperator.And));
			var _____filterObject_gtm_term = ____filterObject.Add(new Filter(EntityFields.gtm_term, CompareOperator.Equals, gtm_term, null, LogicalOperator.And));
			return base.FetchSingle(____filterObject);
		}
		/// <summary> Will execute a Delete Query for the persistent entity witch has a primary key using the fields specified. If force deletion is
		/// turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join). </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful deletion.</returns>
		public int DeleteUsingUkOrig(string gtm_orig_system_reference)
		{
// The term's source-system reference is the only criterion, so every term carrying that reference
// is deleted. The delete is forced.
FilterObject ____filterObject  = new FilterObject();
var ____UK____gtm_orig_system_reference_Filter = ____filterObject.Add(new Filter(EntityFields.gtm_orig_system_reference, CompareOperator.Equals, gtm_orig_system_reference, null, LogicalOperator.And));
return base.Delete(____filterObject, true);
		}

		/// <summary>
		/// Will update an existing persistent entity to become this FenladexGlossaryTermsVEntity.
		/// If force update is turned on, it will ignore any concurrency filter defined in the datasource. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join).
		/// </summary>
		/// <returns>Amount of entities affected by this operation. Should always be 1 or 0 for a successful update.</returns>
		public int UpdateUsingUkOrig(string gtm_orig_system_reference, FenladexGlossaryTermsVEntity newEntity)
		{
// The update is matched on the term's source-system reference alone and is forced past any
// concurrency filter.
FilterObject ____filterObject  = new FilterObject();
var ____UK____gtm_orig_system_reference_Filter = ____filterObject.Add(new Filter(EntityFields.gtm_orig_system_reference, CompareOperator.Equals, gtm_orig_system_reference, null, LogicalOperator.And));
return base.Update(____filterObject, newEntity, true);
		}

		/// <summary>Fetches in a FenladexGlossaryTermsVEntity instance a existing persistent entity using the persistent key which is formed of the fields specified. The field list specified represents the primary key for the Fenladex Glossary Terms (View/Join). </summary>
		/// <returns>Filled FenladexGlossaryTermsVEntity instance if succeeded, otherwise an empty FenladexGlossaryTermsVEntity instance. Please test with FenladexGlossaryTermsVEntity.IsNew() after the call.</returns>
		public FenladexGlossaryTermsVEntity FetchUsingUkOrig(string gtm_orig_system_reference)
		{
			// Looks up a term by the reference it carried in its source system, for callers that
			// do not hold the local term id.
			FilterObject ____filterObject  = new FilterObject();
			var _____filterObject_gtm_orig_system_reference = ____filterObject.Add(new Filter(EntityFields.gtm_orig_system_reference, CompareOperator.Equals, gtm_orig_system_reference, null, LogicalOperator.And));
			return base.FetchSingle(____filterObject);
		}
    

    /// <summary>Creates a new FenladexGlossaryTermsVEntity object using the PointInTime and the FieldList and the valuesList specified.</summary> 
    /// <param name="fields">The FieldCollection instance which fields to use to create a FenladexGlossaryTermsVEntity object</param>
    /// <param name="values">The values to set the fields to. The sequence of the values should match the sequence of the fields in the list specified</param>
    /// <returns>A valid FenladexGlossaryTermsVEntity instance which has the field values as specified in the arguments</returns>
    public override FenladexGlossaryTermsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
    {
      // Field and value lists are paired by position, so they must line up one to one. The point
      // in time is forwarded to the entity constructor unchanged.
      return new FenladexGlossaryTermsVEntity(pointInTime, fields, values);
    }


    /// <summary>Gets the Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current property of the FenladexGlossaryTermsV fields singleton type </summary> 
    public override FenladexGlossaryTermsVFields EntityFields
    {
      // All filters in this factory take their field definitions from this shared singleton.
      get { return FenladexGlossaryTermsVFields.Current; }
    }
    
    
    /// <summary>Gets the Draritix.Producer.Data.FenladexGlossaryTermsVRelations.Current property of the FenladexGlossaryTermsV relations singleton type </summary> 
    public override FenladexGlossaryTermsVRelations Relations
    {
      get { return FenladexGlossaryTermsVRelations.Current; }
    }
  }
}
