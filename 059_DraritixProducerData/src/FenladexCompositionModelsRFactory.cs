/*
 * Provides keyed delete, update and single-record fetch operations for
 * FenladexCompositionModelsREntity on top of FactoryBase. Each method puts a single equality
 * filter, on either the decimal id or the string code, into a new FilterObject and passes it to
 * base.Delete, base.Update or base.FetchSingle. The filters take their columns from the
 * EntityFields override, and CreateEntity supplies the entity construction that FactoryBase
 * declares.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {

	/// <summary>
	/// Factory class for the FenladexCompositionModelsREntity instances.
	/// </summary>	
	public class FenladexCompositionModelsRFactory : FactoryBase<FenladexCompositionModelsREntity, FenladexCompositionModelsRCollection, 
		FenladexCompositionModelsRFields, FenladexCompositionModelsRRelations>
	{

		public FenladexCompositionModelsRFactory()
        {
		}

		#region Custom Factory code

		
		/// <summary>
		/// Filters on id and calls base.Delete with deleteAllAllowed set to true, returning its int
		/// result unchanged.
		/// </summary>
		public int DeleteUsingPK(Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		/// <summary>
		/// Passes newEntity to base.Update under the id filter, with updateAllAllowed set to true.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexCompositionModelsREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCompositionModelsREntity FetchUsingPK(Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			return base.FetchSingle(filters);
		}

		/// <summary>
		/// Filters on the string code column instead of id, and the Update and Fetch methods below
		/// do the same.
		/// </summary>
		public int DeleteUsingNK(System.String code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		public int UpdateUsingNK(System.String code, FenladexCompositionModelsREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexCompositionModelsREntity FetchUsingNK(System.String code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return base.FetchSingle(filters);
		}

		#endregion
		
		#region Class Property Declarations
		/// <summary>
		/// Forwards pointInTime, fields and values unchanged to the
		/// FenladexCompositionModelsREntity constructor.
		/// </summary>
		public override FenladexCompositionModelsREntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
        {
			return new FenladexCompositionModelsREntity(pointInTime, fields, values);
		}
		
		/// <summary>
		/// Supplies the id and code column definitions that every filter above uses.
		/// </summary>
		public override FenladexCompositionModelsRFields EntityFields 
		{ 
			get { return FenladexCompositionModelsRFields.Current; }
		}
		
		public override FenladexCompositionModelsRRelations Relations 
		{
			get { return FenladexCompositionModelsRRelations.Current; }
		}
		#endregion
	}
}
