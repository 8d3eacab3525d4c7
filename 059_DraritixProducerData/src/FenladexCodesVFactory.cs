/*
 * Provides keyed delete, update and single-record fetch operations for FenladexCodesVEntity on top
 * of FactoryBase. Each method builds a new FilterObject of equality filters and passes it to the
 * matching base method. Three keys are used: cde_id, the apn_code and cde_code pair, and
 * cde_orig_system_reference. The filters take their columns from the EntityFields override, and
 * CreateEntity supplies the entity construction that FactoryBase declares.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {

	/// <summary>
	/// Factory class for the FenladexCodesVEntity instances.
	/// </summary>	
	public class FenladexCodesVFactory : FactoryBase<FenladexCodesVEntity, FenladexCodesVCollection, 
		FenladexCodesVFields, FenladexCodesVRelations>
	{

		public FenladexCodesVFactory()
        {
		}

		#region Custom Factory code

		
		/// <summary>
		/// Builds one equality filter on cde_id and calls base.Delete with deleteAllAllowed set to
		/// true, returning its int result unchanged. A new FilterObject is made on every call, so
		/// no filter state carries over between calls.
		/// </summary>
		public int DeleteUsingPK(Nullable<decimal> cde_id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.cde_id, CompareOperator.Equals, cde_id));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		/// <summary>
		/// Uses the same cde_id filter as DeleteUsingPK, but passes newEntity to base.Update with
		/// updateAllAllowed set to true.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> cde_id, FenladexCodesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.cde_id, CompareOperator.Equals, cde_id));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCodesVEntity FetchUsingPK(Nullable<decimal> cde_id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.cde_id, CompareOperator.Equals, cde_id));

			return base.FetchSingle(filters);
		}

		/// <summary>
		/// Puts an equality filter for apn_code and one for cde_code into the same FilterObject
		/// before calling base.Delete. The Update and Fetch variants below build the same
		/// two-filter set.
		/// </summary>
		public int DeleteUsingNK(System.String apn_code, System.String cde_code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filters.Add(new Filter(EntityFields.cde_code, CompareOperator.Equals, cde_code));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		public int UpdateUsingNK(System.String apn_code, System.String cde_code, FenladexCodesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filters.Add(new Filter(EntityFields.cde_code, CompareOperator.Equals, cde_code));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCodesVEntity FetchUsingNK(System.String apn_code, System.String cde_code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filters.Add(new Filter(EntityFields.cde_code, CompareOperator.Equals, cde_code));

			return base.FetchSingle(filters);
		}

		/// <summary>
		/// Filters on cde_orig_system_reference alone, and the Update and Fetch methods that follow
		/// build the same single filter.
		/// </summary>
		public int DeleteUsingUkOrig(System.String cde_orig_system_reference)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.cde_orig_system_reference, CompareOperator.Equals, cde_orig_system_reference));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		public int UpdateUsingUkOrig(System.String cde_orig_system_reference, FenladexCodesVEntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.cde_orig_system_reference, CompareOperator.Equals, cde_orig_system_reference));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCodesVEntity FetchUsingUkOrig(System.String cde_orig_system_reference)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.cde_orig_system_reference, CompareOperator.Equals, cde_orig_system_reference));

			return base.FetchSingle(filters);
		}

		#endregion
		
		#region Class Property Declarations
		/// <summary>
		/// Passes pointInTime, fields and values unchanged to the FenladexCodesVEntity constructor.
		/// </summary>
		public override FenladexCodesVEntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
        {
			return new FenladexCodesVEntity(pointInTime, fields, values);
		}
		
		/// <summary>
		/// Every filter in this class takes its column definition from this property.
		/// </summary>
		public override FenladexCodesVFields EntityFields 
		{ 
			get { return FenladexCodesVFields.Current; }
		}
		
		public override FenladexCodesVRelations Relations 
		{
			get { return FenladexCodesVRelations.Current; }
		}
		#endregion
	}
}
