using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory for FenladexDatasetsV rows, addressable by dst_id, by the pair apn_code and dst_code,
	/// or by the original system reference.
	/// </summary>
	public class FenladexDatasetsVFactory : FactoryBase<FenladexDatasetsVEntity, FenladexDatasetsVCollection,
		FenladexDatasetsVFields, FenladexDatasetsVRelations>
	{
		public FenladexDatasetsVFactory() : base()
			{
			}

        /// <summary>
		/// Deletes an existing entity using the primary key fields.
		/// </summary>
		/// <param name="dst_id">PK value for FenladexDatasetsV which data has to be deleted</param>
		public int DeleteUsingPK(decimal? dst_id)
		{
			FilterObject filter = new FilterObject();
			// A null dst_id still builds an Equal filter; the matching outcome depends on Filter's
			// null handling.
			filter.Add(new Filter(EntityFields.dst_id, CompareOperator.Equals, dst_id));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using the primary key fields.
		/// </summary>
		/// <param name="dst_id">PK value for FenladexDatasetsV which data has to be updated.</param>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingPK(decimal? dst_id, FenladexDatasetsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.dst_id, CompareOperator.Equals, dst_id));
			// The int result is the count reported by Update, zero when no dataset has this
			// dst_id.
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using the primary key fields.
		/// </summary>
		public FenladexDatasetsVEntity FetchUsingPK(decimal? dst_id)
		{
            FilterObject filter = new FilterObject();
            filter.Add(new Filter(EntityFields.dst_id, CompareOperator.Equals, dst_id));
            return FetchSingle(filter);
		}

        /// <summary>
		/// Deletes an existing entity using all alternate key field(s).
		/// </summary>
		public int DeleteUsingNK(string apn_code, string dst_code)
		{
			// The natural key is made of two parts: both filters go into one FilterObject, so the
			// lookup targets the dataset with this code inside this apn_code.
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			// Leaving this filter out would hit every dataset of the apn_code, not just one.
			filter.Add(new Filter(EntityFields.dst_code, CompareOperator.Equals, dst_code));
			// The count returned by Delete may be zero when the pair matches nothing.
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using all alternate key field(s).
		/// </summary>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingNK(string apn_code, string dst_code, FenladexDatasetsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filter.Add(new Filter(EntityFields.dst_code, CompareOperator.Equals, dst_code));
			// Both key parts must be supplied; the values of newEntity are written to whatever the
			// pair matches.
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using all alternate key field(s).
		/// </summary>
		public FenladexDatasetsVEntity FetchUsingNK(string apn_code, string dst_code)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code));
			filter.Add(new Filter(EntityFields.dst_code, CompareOperator.Equals, dst_code));
            // FetchSingle assumes the apn_code and dst_code pair picks out at most one dataset.
            return FetchSingle(filter);
		}

		/// <summary>
		/// Deletes an existing entity using all unique key field(s).
		/// </summary>
		public int DeleteUsingUkOrig(string dst_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// Exact string match on the original system reference, the third way to address the
			// same dataset.
			filter.Add(new Filter(EntityFields.dst_orig_system_reference, CompareOperator.Equals, dst_orig_system_reference));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using all unique key field(s).
		/// </summary>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingUkOrig(string dst_orig_system_reference, FenladexDatasetsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.dst_orig_system_reference, CompareOperator.Equals, dst_orig_system_reference));
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using all unique key field(s).
		/// </summary>
		public FenladexDatasetsVEntity FetchUsingUkOrig(string dst_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.dst_orig_system_reference, CompareOperator.Equals, dst_orig_system_reference));
            return FetchSingle(filter);
		}

        /// <summary>
        /// Builds a dataset entity from one fetched row; fields and values are expected to line up
        /// index by index.
        /// </summary>
        public override FenladexDatasetsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields,
            List<Object> values)
        {
            return new FenladexDatasetsVEntity(pointInTime, fields, values);
        }

        /// <summary>
        /// The dst_id, apn_code, dst_code and reference fields used by the filters above all come
        /// from this instance.
        /// </summary>
        public override FenladexDatasetsVFields EntityFields
        {
            get
            {
                return FenladexDatasetsVFields.Current;
            }
        }

        public override FenladexDatasetsVRelations Relations
        {
            get
            {
                return FenladexDatasetsVRelations.Current;
            }
        }
	}
}
