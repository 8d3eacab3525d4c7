/*
 * Provides keyed delete, update and single-record fetch operations for FenladexColumnsREntity
 * through FactoryBase. Each method puts one equality filter into a new FilterObject, using either
 * the id column or the code column, and hands it to base.Delete, base.Update or base.FetchSingle.
 * Column definitions come from the EntityFields override.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {

	/// <summary>
	/// Factory class for the FenladexColumnsREntity instances.
	/// </summary>	
	public class FenladexColumnsRFactory : FactoryBase<FenladexColumnsREntity, FenladexColumnsRCollection, 
		FenladexColumnsRFields, FenladexColumnsRRelations>
	{

		public FenladexColumnsRFactory()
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
		/// Passes newEntity along with the id filter to base.Update, with updateAllAllowed set to
		/// true.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexColumnsREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexColumnsREntity FetchUsingPK(Nullable<decimal> id)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

			return base.FetchSingle(filters);
		}

		/// <summary>
		/// Here code is a nullable decimal, so the filter compares a numeric column, not a string
		/// as in the other factories.
		/// </summary>
		public int DeleteUsingNK(Nullable<decimal> code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return base.Delete(filters, deleteAllAllowed: true);
		}
			
		public int UpdateUsingNK(Nullable<decimal> code, FenladexColumnsREntity newEntity)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			
			return base.Update(filters, newEntity, updateAllAllowed: true); 
		}
		
		public FenladexColumnsREntity FetchUsingNK(Nullable<decimal> code)
		{
			FilterObject filters = new FilterObject();
			filters.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

			return base.FetchSingle(filters);
		}

		#endregion
		
		#region Class Property Declarations
		/// <summary>
		/// Forwards all three arguments unchanged to the FenladexColumnsREntity constructor.
		/// </summary>
		public override FenladexColumnsREntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
        {
			return new FenladexColumnsREntity(pointInTime, fields, values);
		}
		
		/// <summary>
		/// Supplies the id and code column definitions used by the filters above.
		/// </summary>
		public override FenladexColumnsRFields EntityFields 
		{ 
			get { return FenladexColumnsRFields.Current; }
		}
		
		public override FenladexColumnsRRelations Relations 
		{
			get { return FenladexColumnsRRelations.Current; }
		}
		#endregion
	}
}
