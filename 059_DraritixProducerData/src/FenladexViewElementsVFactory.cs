/*
 * Gives data access to FenladexViewElementsV rows through four lookup paths: vet_id alone;
 * apn_viw_code, viw_code and vet_seq; apn_viw_code, viw_code and vet_alias; and
 * vet_orig_system_reference alone. Each path has a delete, an update and a fetch method, and the
 * three differ only in their last call. Each builds a fresh FilterObject of Equals filters on the
 * path's columns and hands it to the base Delete, Update or FetchSingle. Column definitions come
 * from the EntityFields override, and CreateEntity lets the base build typed entities from row
 * data.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Binds the generic base to this view's entity, collection, fields and relations types, so the
	/// inherited Delete, Update and FetchSingle take and return these types.
	/// </summary>
	public class FenladexViewElementsVFactory : FactoryBase<FenladexViewElementsVEntity, FenladexViewElementsVCollection, FenladexViewElementsVFields, FenladexViewElementsVRelations>
	{
		public FenladexViewElementsVFactory()
		{

		}


		/// <summary>
		/// Builds a one-condition filter where vet_id Equals the argument and returns the int that
		/// the base Delete gives back for it; the argument goes into the filter unchanged,
		/// including a null vet_id.
		/// </summary>
		public int DeleteUsingPK(Nullable<decimal> vet_id)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.vet_id, CompareOperator.Equals, vet_id, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Delete(filter, false);
		}


		/// <summary>
		/// Uses the same vet_id filter as DeleteUsingPK and passes newEntity to the base Update
		/// alongside it.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> vet_id, FenladexViewElementsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.vet_id, CompareOperator.Equals, vet_id, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Update(filter, newEntity, false);
		}


		/// <summary>
		/// Returns the entity that the base FetchSingle yields for vet_id Equals the argument.
		/// </summary>
		public FenladexViewElementsVEntity FetchUsingPK(Nullable<decimal> vet_id)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.vet_id, CompareOperator.Equals, vet_id, null, LogicalOperator.And, null, EquationOperation.None));
			return this.FetchSingle(filter);
		}



		/// <summary>
		/// All three filters carry LogicalOperator.And, so a row must match all three columns
		/// together; for example, arguments A, B and 3 target only rows where apn_viw_code is A,
		/// viw_code is B and vet_seq is 3.
		/// </summary>
		public int DeleteUsingNK(string apn_viw_code, string viw_code, Nullable<decimal> vet_seq)
		{
			FilterObject filter = new FilterObject();
			Filter f1 = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f2 = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f3 = filter.Add(new Filter(EntityFields.vet_seq, CompareOperator.Equals, vet_seq, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Delete(filter, false);
		}


		/// <summary>
		/// Uses the same three-column And filter as DeleteUsingNK and FetchUsingNK; a change to the
		/// column set here should be made in all three so they keep selecting the same rows.
		/// </summary>
		public int UpdateUsingNK(string apn_viw_code, string viw_code, Nullable<decimal> vet_seq, FenladexViewElementsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter f1 = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f2 = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f3 = filter.Add(new Filter(EntityFields.vet_seq, CompareOperator.Equals, vet_seq, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Update(filter, newEntity, false);
		}


		/// <summary>
		/// Fetch counterpart of the three-column filter, returning what FetchSingle yields for it.
		/// </summary>
		public FenladexViewElementsVEntity FetchUsingNK(string apn_viw_code, string viw_code, Nullable<decimal> vet_seq)
		{
			FilterObject filter = new FilterObject();
			Filter f1 = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f2 = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f3 = filter.Add(new Filter(EntityFields.vet_seq, CompareOperator.Equals, vet_seq, null, LogicalOperator.And, null, EquationOperation.None));
			return this.FetchSingle(filter);
		}



		/// <summary>
		/// Same shape as the NK methods, except the third column is the string vet_alias in place
		/// of vet_seq; the first two columns are shared, so only the third tells these paths apart.
		/// </summary>
		public int DeleteUsingUkAlias(string apn_viw_code, string viw_code, string vet_alias)
		{
			FilterObject filter = new FilterObject();
			Filter f1 = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f2 = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f3 = filter.Add(new Filter(EntityFields.vet_alias, CompareOperator.Equals, vet_alias, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Delete(filter, false);
		}


		/// <summary>
		/// Applies newEntity through the base Update to rows matching the apn_viw_code, viw_code
		/// and vet_alias filter.
		/// </summary>
		public int UpdateUsingUkAlias(string apn_viw_code, string viw_code, string vet_alias, FenladexViewElementsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter f1 = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f2 = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f3 = filter.Add(new Filter(EntityFields.vet_alias, CompareOperator.Equals, vet_alias, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Update(filter, newEntity, false);
		}


		/// <summary>
		/// Returns what FetchSingle yields for the apn_viw_code, viw_code and vet_alias filter.
		/// </summary>
		public FenladexViewElementsVEntity FetchUsingUkAlias(string apn_viw_code, string viw_code, string vet_alias)
		{
			FilterObject filter = new FilterObject();
			Filter f1 = filter.Add(new Filter(EntityFields.apn_viw_code, CompareOperator.Equals, apn_viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f2 = filter.Add(new Filter(EntityFields.viw_code, CompareOperator.Equals, viw_code, null, LogicalOperator.And, null, EquationOperation.None)); 
			Filter f3 = filter.Add(new Filter(EntityFields.vet_alias, CompareOperator.Equals, vet_alias, null, LogicalOperator.And, null, EquationOperation.None));
			return this.FetchSingle(filter);
		}



		/// <summary>
		/// Filters on vet_orig_system_reference alone, so one string value selects the rows to
		/// delete.
		/// </summary>
		public int DeleteUsingUkOrig(string vet_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.vet_orig_system_reference, CompareOperator.Equals, vet_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Delete(filter, false);
		}


		public int UpdateUsingUkOrig(string vet_orig_system_reference, FenladexViewElementsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.vet_orig_system_reference, CompareOperator.Equals, vet_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Update(filter, newEntity, false);
		}


		public FenladexViewElementsVEntity FetchUsingUkOrig(string vet_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.vet_orig_system_reference, CompareOperator.Equals, vet_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			return this.FetchSingle(filter);
		}




		/// <summary>
		/// Forwards pointInTime, fields and values unchanged to the FenladexViewElementsVEntity
		/// constructor, which gives the base a typed entity without it naming the concrete type.
		/// </summary>
		public override FenladexViewElementsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
		    return new FenladexViewElementsVEntity(pointInTime, fields, values);
		}


        /// <summary>
        /// Returns the shared FenladexViewElementsVFields.Current instance; every filter above
        /// reads its column definitions from here, so all of them use the same field objects.
        /// </summary>
        public override FenladexViewElementsVFields EntityFields
        {
            get { return FenladexViewElementsVFields.Current; }
        }

        /// <summary>
        /// Returns the shared FenladexViewElementsVRelations.Current instance required by the base.
        /// </summary>
        public override FenladexViewElementsVRelations Relations
        {
            get { return FenladexViewElementsVRelations.Current; }
        }
	}
}
