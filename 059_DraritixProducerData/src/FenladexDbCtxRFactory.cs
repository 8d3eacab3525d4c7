using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory for FenladexDbCtxR rows, addressable by numeric id or by code; this type has no
	/// original system reference key.
	/// </summary>
	public class FenladexDbCtxRFactory : FactoryBase<FenladexDbCtxREntity, FenladexDbCtxRCollection,
		FenladexDbCtxRFields, FenladexDbCtxRRelations>
	{
		public FenladexDbCtxRFactory() : base()
			{
			}

        /// <summary>
		/// Deletes an existing entity using the primary key fields.
		/// </summary>
		/// <param name="id">PK value for FenladexDbCtxR which data has to be deleted</param>
		public int DeleteUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			// A null id is passed straight into the Equal filter.
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using the primary key fields.
		/// </summary>
		/// <param name="id">PK value for FenladexDbCtxR which data has to be updated.</param>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingPK(decimal? id, FenladexDbCtxREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Every row matching id gets the values of newEntity; the count is whatever Update
			// reports.
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using the primary key fields.
		/// </summary>
		public FenladexDbCtxREntity FetchUsingPK(decimal? id)
		{
            FilterObject filter = new FilterObject();
            filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
            return FetchSingle(filter);
		}

        /// <summary>
		/// Deletes an existing entity using all alternate key field(s).
		/// </summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// A single code value is the whole alternate key, so a unique code per row is assumed.
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an existing entity using all alternate key field(s).
		/// </summary>
		/// <param name="newEntity">Entity with data to update</param>
		public int UpdateUsingNK(string code, FenladexDbCtxREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches an existing entity using all alternate key field(s).
		/// </summary>
		public FenladexDbCtxREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
            // FetchSingle returns one entity, so this depends on code being unique.
            return FetchSingle(filter);
		}

        /// <summary>
        /// Hook used by the base factory to build an entity from one fetched row; the lists are
        /// expected to have matching order.
        /// </summary>
        public override FenladexDbCtxREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields,
            List<Object> values)
        {
            return new FenladexDbCtxREntity(pointInTime, fields, values);
        }

        public override FenladexDbCtxRFields EntityFields
        {
            get
            {
                return FenladexDbCtxRFields.Current;
            }
        }

        public override FenladexDbCtxRRelations Relations
        {
            get
            {
                return FenladexDbCtxRRelations.Current;
            }
        }
	}
}
