using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory for FenladexDatasetRowsV rows, addressable by drw_id, by drw_seq, or by the original
	/// system reference; every lookup is a single equality filter.
	/// </summary>
	public class FenladexDatasetRowsVFactory : FactoryBase<FenladexDatasetRowsVEntity, FenladexDatasetRowsVCollection,
		FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations>
	{
		public FenladexDatasetRowsVFactory() : base()
			{
			}

        /// <summary>
		/// Deletes an existing entity using the primary key fields.
		/// </summary>
		/// <param name="drw_id">PK value for FenladexDatasetRowsV which data has to be deleted</param>
		public int DeleteUsingPK(decimal? drw_id)
		{
			FilterObject filter = new FilterObject();
			// A null drw_id is passed into the Equal filter as is; how it matches stored rows
			// depends on how Filter handles null.
			filter.Add(new Filter(EntityFields.drw_id, CompareOperator.Equals, drw_id));
			// The return value is the count reported by Delete, so a caller can tell a missing row
			// (zero) from a removed one.
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using the primary key fields.
		/// </summary>
		/// <param name="drw_id">PK value for FenladexDatasetRowsV which data has to be updated.</param>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingPK(decimal? drw_id, FenladexDatasetRowsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.drw_id, CompareOperator.Equals, drw_id));
			// Every row whose drw_id equals the key gets the values of newEntity; the int result
			// is the count Update reports.
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using the primary key fields.
		/// </summary>
		public FenladexDatasetRowsVEntity FetchUsingPK(decimal? drw_id)
		{
            FilterObject filter = new FilterObject();
            filter.Add(new Filter(EntityFields.drw_id, CompareOperator.Equals, drw_id));
            // FetchSingle expects at most one row, so this relies on drw_id being unique in the
            // store.
            return FetchSingle(filter);
		}

        /// <summary>
		/// Deletes an existing entity using all alternate key field(s).
		/// </summary>
		public int DeleteUsingNK(decimal? drw_seq)
		{
			FilterObject filter = new FilterObject();
			// Keyed on drw_seq alone; if drw_seq is ever not unique, every matching row is
			// deleted.
			filter.Add(new Filter(EntityFields.drw_seq, CompareOperator.Equals, drw_seq));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using all alternate key field(s).
		/// </summary>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingNK(decimal? drw_seq, FenladexDatasetRowsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.drw_seq, CompareOperator.Equals, drw_seq));
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using all alternate key field(s).
		/// </summary>
		public FenladexDatasetRowsVEntity FetchUsingNK(decimal? drw_seq)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.drw_seq, CompareOperator.Equals, drw_seq));
            // Depends on drw_seq identifying one row, as FetchSingle returns a single entity.
            return FetchSingle(filter);
		}

		/// <summary>
		/// Deletes an existing entity using all unique key field(s).
		/// </summary>
		public int DeleteUsingUkOrig(string drw_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// Matches the original system reference by exact string equality, so case or spacing
			// differences find nothing.
			filter.Add(new Filter(EntityFields.drw_orig_system_reference, CompareOperator.Equals, drw_orig_system_reference));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using all unique key field(s).
		/// </summary>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingUkOrig(string drw_orig_system_reference, FenladexDatasetRowsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.drw_orig_system_reference, CompareOperator.Equals, drw_orig_system_reference));
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using all unique key field(s).
		/// </summary>
		public FenladexDatasetRowsVEntity FetchUsingUkOrig(string drw_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.drw_orig_system_reference, CompareOperator.Equals, drw_orig_system_reference));
            return FetchSingle(filter);
		}

        /// <summary>
        /// Called by the base factory to turn one fetched row into an entity; fields and values are
        /// handed on unchanged and are expected to line up by position.
        /// </summary>
        public override FenladexDatasetRowsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields,
            List<Object> values)
        {
            return new FenladexDatasetRowsVEntity(pointInTime, fields, values);
        }

        /// <summary>
        /// Every filter in this class takes its field definitions from this shared instance.
        /// </summary>
        public override FenladexDatasetRowsVFields EntityFields
        {
            get
            {
                return FenladexDatasetRowsVFields.Current;
            }
        }

        public override FenladexDatasetRowsVRelations Relations
        {
            get
            {
                return FenladexDatasetRowsVRelations.Current;
            }
        }
	}
}
