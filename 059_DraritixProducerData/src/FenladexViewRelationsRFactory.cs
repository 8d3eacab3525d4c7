/*
 * Gives delete, update and fetch access to FenladexViewRelationsR rows by id or by code. Each
 * method builds a fresh FilterObject with one Equals filter and hands it to the base Delete,
 * Update or FetchSingle.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	public class FenladexViewRelationsRFactory : FactoryBase<FenladexViewRelationsREntity, FenladexViewRelationsRCollection, FenladexViewRelationsRFields, FenladexViewRelationsRRelations>
	{
		public FenladexViewRelationsRFactory()
		{

		}


		/// <summary>
		/// Matches rows whose id Equals the argument and returns the int the base Delete reports; a
		/// null id goes into the filter as it is.
		/// </summary>
		public int DeleteUsingPK(Nullable<decimal> id)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Delete(filter, false);
		}


		/// <summary>
		/// Uses the same id filter as DeleteUsingPK and passes newEntity to the base Update
		/// alongside it.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexViewRelationsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Update(filter, newEntity, false);
		}


		/// <summary>
		/// Returns what FetchSingle yields for id Equals the argument.
		/// </summary>
		public FenladexViewRelationsREntity FetchUsingPK(Nullable<decimal> id)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			return this.FetchSingle(filter);
		}



		/// <summary>
		/// The NK path filters on code, which is also a nullable decimal, so its three methods
		/// mirror the id ones with only the column swapped.
		/// </summary>
		public int DeleteUsingNK(Nullable<decimal> code)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Delete(filter, false);
		}


		public int UpdateUsingNK(Nullable<decimal> code, FenladexViewRelationsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return this.Update(filter, newEntity, false);
		}


		public FenladexViewRelationsREntity FetchUsingNK(Nullable<decimal> code)
		{
			FilterObject filter = new FilterObject();
			Filter f = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return this.FetchSingle(filter);
		}




		/// <summary>
		/// Forwards its three arguments unchanged to the FenladexViewRelationsREntity constructor.
		/// </summary>
		public override FenladexViewRelationsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
		    return new FenladexViewRelationsREntity(pointInTime, fields, values);
		}


        /// <summary>
        /// Returns the shared FenladexViewRelationsRFields.Current instance, which supplies the id
        /// and code columns used by the filters above.
        /// </summary>
        public override FenladexViewRelationsRFields EntityFields
        {
            get { return FenladexViewRelationsRFields.Current; }
        }

        public override FenladexViewRelationsRRelations Relations
        {
            get { return FenladexViewRelationsRRelations.Current; }
        }
	}
}
