/*
 * Builds equality filters over the key columns of FenladexModuleParametersV rows and hands them to
 * the base class's Delete, Update and FetchSingle. Four key shapes are supported: the numeric
 * mpr_id, the apn_code/mde_code/mpr_name triple, the single mpr_orig_system_reference column, and
 * the apn_code/mde_code/mpr_sorting_order triple. Every lookup method starts from a new
 * FilterObject, adds one Equals filter per key column, and passes the result to the base call, so
 * no filter state carries over between calls. Column definitions come from the shared EntityFields
 * instance, and CreateEntity gives the base class the concrete entity type to build.
 */
using System;

using System.Collections.Generic;






using Draritix.Data;



namespace Draritix.Producer.Data

{
	/// <summary>
	/// Binds the generic base to this entity, its collection, field and relation types, so the
	/// inherited Delete, Update and FetchSingle work with FenladexModuleParametersVEntity values.
	/// </summary>
	public class FenladexModuleParametersVFactory : FactoryBase<FenladexModuleParametersVEntity, FenladexModuleParametersVCollection, FenladexModuleParametersVFields, FenladexModuleParametersVRelations>

	{

		/// <summary>
		/// Does no setup of its own; any initialization comes from the base class.
		/// </summary>
		public FenladexModuleParametersVFactory()

		{

		}



		/// <summary>
		/// Targets rows by the numeric mpr_id and returns the int that base.Delete reports for the
		/// filter. The parameter is nullable, and the value is passed to the filter unchanged.
		/// </summary>
		public int DeleteUsingPK(System.Nullable<System.Decimal> mpr_id)

		{

			var filter = new Draritix.Data.FilterObject();

			// The arguments give the column, the Equals comparison, the value to match and the And
			// connector. The Filter that Add returns is kept in rFilter1 but not read again.
			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_id, Draritix.Data.CompareOperator.Equals, mpr_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Delete(filter, true);

		}



		/// <summary>
		/// Uses the same mpr_id filter as DeleteUsingPK to choose rows, while newEntity supplies
		/// the values handed to base.Update.
		/// </summary>
		public int UpdateUsingPK(System.Nullable<System.Decimal> mpr_id, FenladexModuleParametersVEntity newEntity)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_id, Draritix.Data.CompareOperator.Equals, mpr_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Update(filter, newEntity, true);

		}



		/// <summary>
		/// Returns the single entity that base.FetchSingle finds for the mpr_id filter.
		/// </summary>
		public FenladexModuleParametersVEntity FetchUsingPK(System.Nullable<System.Decimal> mpr_id)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_id, Draritix.Data.CompareOperator.Equals, mpr_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.FetchSingle(filter);

		}



		/// <summary>
		/// Adds three filters joined by And, so a row must match all three values. For example,
		/// apn_code "A", mde_code "M" and mpr_name "N" select only rows where all three columns
		/// equal those values, not rows that match just one or two of them.
		/// </summary>
		public int DeleteUsingNK(System.String apn_code, System.String mde_code, System.String mpr_name)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter2 = filter.Add(new Draritix.Data.Filter(EntityFields.mde_code, Draritix.Data.CompareOperator.Equals, mde_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter3 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_name, Draritix.Data.CompareOperator.Equals, mpr_name, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Delete(filter, true);

		}



		/// <summary>
		/// Selects rows with the same three-column filter as DeleteUsingNK and FetchUsingNK.
		/// Changing the key columns in one of these methods without the others would make them
		/// address different rows.
		/// </summary>
		public int UpdateUsingNK(System.String apn_code, System.String mde_code, System.String mpr_name, FenladexModuleParametersVEntity newEntity)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter2 = filter.Add(new Draritix.Data.Filter(EntityFields.mde_code, Draritix.Data.CompareOperator.Equals, mde_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter3 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_name, Draritix.Data.CompareOperator.Equals, mpr_name, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Update(filter, newEntity, true);

		}



		/// <summary>
		/// Fetches through base.FetchSingle, using the same apn_code, mde_code and mpr_name filter
		/// as the other NK methods.
		/// </summary>
		public FenladexModuleParametersVEntity FetchUsingNK(System.String apn_code, System.String mde_code, System.String mpr_name)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter2 = filter.Add(new Draritix.Data.Filter(EntityFields.mde_code, Draritix.Data.CompareOperator.Equals, mde_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter3 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_name, Draritix.Data.CompareOperator.Equals, mpr_name, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.FetchSingle(filter);

		}



		/// <summary>
		/// Matches on a single column, mpr_orig_system_reference, with an Equals filter.
		/// </summary>
		public int DeleteUsingUkOrig(System.String mpr_orig_system_reference)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_orig_system_reference, Draritix.Data.CompareOperator.Equals, mpr_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Delete(filter, true);

		}



		/// <summary>
		/// Uses newEntity as the update values and the mpr_orig_system_reference filter to pick the
		/// rows.
		/// </summary>
		public int UpdateUsingUkOrig(System.String mpr_orig_system_reference, FenladexModuleParametersVEntity newEntity)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_orig_system_reference, Draritix.Data.CompareOperator.Equals, mpr_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Update(filter, newEntity, true);

		}



		/// <summary>
		/// Returns base.FetchSingle's result for the one-column mpr_orig_system_reference filter.
		/// </summary>
		public FenladexModuleParametersVEntity FetchUsingUkOrig(System.String mpr_orig_system_reference)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_orig_system_reference, Draritix.Data.CompareOperator.Equals, mpr_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.FetchSingle(filter);

		}



		/// <summary>
		/// Shares apn_code and mde_code with the NK methods, but uses the numeric mpr_sorting_order
		/// as the third And filter instead of mpr_name.
		/// </summary>
		public int DeleteUsingUkSortingOrder(System.String apn_code, System.String mde_code, System.Nullable<System.Decimal> mpr_sorting_order)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter2 = filter.Add(new Draritix.Data.Filter(EntityFields.mde_code, Draritix.Data.CompareOperator.Equals, mde_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter3 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_sorting_order, Draritix.Data.CompareOperator.Equals, mpr_sorting_order, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Delete(filter, true);

		}



		/// <summary>
		/// Combines the apn_code, mde_code and mpr_sorting_order filters with And, the same way as
		/// the other UkSortingOrder methods, and passes newEntity to base.Update.
		/// </summary>
		public int UpdateUsingUkSortingOrder(System.String apn_code, System.String mde_code, System.Nullable<System.Decimal> mpr_sorting_order, FenladexModuleParametersVEntity newEntity)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter2 = filter.Add(new Draritix.Data.Filter(EntityFields.mde_code, Draritix.Data.CompareOperator.Equals, mde_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter3 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_sorting_order, Draritix.Data.CompareOperator.Equals, mpr_sorting_order, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.Update(filter, newEntity, true);

		}



		/// <summary>
		/// Returns base.FetchSingle's result for the apn_code, mde_code and mpr_sorting_order
		/// filter.
		/// </summary>
		public FenladexModuleParametersVEntity FetchUsingUkSortingOrder(System.String apn_code, System.String mde_code, System.Nullable<System.Decimal> mpr_sorting_order)

		{

			var filter = new Draritix.Data.FilterObject();

			var rFilter1 = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter2 = filter.Add(new Draritix.Data.Filter(EntityFields.mde_code, Draritix.Data.CompareOperator.Equals, mde_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

			var rFilter3 = filter.Add(new Draritix.Data.Filter(EntityFields.mpr_sorting_order, Draritix.Data.CompareOperator.Equals, mpr_sorting_order, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));



			return base.FetchSingle(filter);

		}

		

		/// <summary>
		/// Overrides the base factory hook to build the concrete entity type. It passes
		/// pointInTime, fields and values straight to the entity constructor without checking or
		/// changing them.
		/// </summary>
		public override FenladexModuleParametersVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)

		{

			return new FenladexModuleParametersVEntity(pointInTime, fields, values);

		}





		/// <summary>
		/// Returns the shared FenladexModuleParametersVFields.Current instance. Every filter in
		/// this class reads its column definitions from this property.
		/// </summary>
		public override FenladexModuleParametersVFields EntityFields { get { return FenladexModuleParametersVFields.Current; } }

		

		/// <summary>
		/// Returns the shared FenladexModuleParametersVRelations.Current instance for the base
		/// class.
		/// </summary>
		public override FenladexModuleParametersVRelations Relations { get { return FenladexModuleParametersVRelations.Current; } }

	}

}
