/*
 * Provides keyed delete, update and single-record fetch operations for
 * FenladexCompositionExtensionsREntity on top of FactoryBase. Every method puts one equality
 * filter into a new FilterObject and hands it to the matching base method. Two keys are used: the
 * decimal id column and the string code column. Column definitions come from the EntityFields
 * override, and CreateEntity supplies the entity construction that FactoryBase declares.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {

	/// <summary>
	/// Factory class for the FenladexCompositionExtensionsREntity instances.
	/// </summary>	
	public class FenladexCompositionExtensionsRFactory : FactoryBase<FenladexCompositionExtensionsREntity, FenladexCompositionExtensionsRCollection, 
		FenladexCompositionExtensionsRFields, FenladexCompositionExtensionsRRelations>
	{

		public FenladexCompositionExtensionsRFactory()
        {
		}

		#region Custom Factory code

		
		/// <summary>
		/// Builds an id equality filter and calls base.Delete with deleteAllAllowed set to true,
		/// returning its int result unchanged.
		/// </summary>
		public int DeleteUsingPK(Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		/// <summary>
		/// Sends newEntity to base.Update under the same id filter, with updateAllAllowed set to
		/// true.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexCompositionExtensionsREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCompositionExtensionsREntity FetchUsingPK(Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			return base.FetchSingle(filters);
		}

		/// <summary>
		/// The code key is a string here, so the filter compares against a text value.
		/// </summary>
		public int DeleteUsingNK(System.String code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		/// <summary>
		/// Combines the code filter with newEntity and calls base.Update with updateAllAllowed set
		/// to true.
		/// </summary>
		public int UpdateUsingNK(System.String code, FenladexCompositionExtensionsREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCompositionExtensionsREntity FetchUsingNK(System.String code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return base.FetchSingle(filters);
		}

		#endregion
		
		#region Class Property Declarations
		/// <summary>
		/// Passes pointInTime, fields and values straight to the
		/// FenladexCompositionExtensionsREntity constructor.
		/// </summary>
		public override FenladexCompositionExtensionsREntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
        {
			return new FenladexCompositionExtensionsREntity(pointInTime, fields, values);
		}
		
		/// <summary>
		/// Every filter in this class reads its column definition from this property.
		/// </summary>
		public override FenladexCompositionExtensionsRFields EntityFields 
		{ 
			get { return FenladexCompositionExtensionsRFields.Current; }
		}
		
		public override FenladexCompositionExtensionsRRelations Relations 
		{
			get { return FenladexCompositionExtensionsRRelations.Current; }
		}
		#endregion
	}
}
