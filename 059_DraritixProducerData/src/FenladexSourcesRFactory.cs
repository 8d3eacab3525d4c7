namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for the creation of new Entity objects filled by ObtaRel.
    /// </summary>
    public class FenladexSourcesRFactory : FactoryBase<FenladexSourcesREntity, FenladexSourcesRCollection, FenladexSourcesRFields, FenladexSourcesRRelations>
	{
		/// <summary>
        /// Deletes a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="id">PK value for FenladexSourcesR which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			// The id equality filter decides which rows are removed.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Zero returned means no row had this id.
			return base.Delete(filterPK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="id">PK value for FenladexSourcesR which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Primary key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexSourcesREntity newEntity)
		{
			// The key argument, not newEntity, picks the row to update.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// The returned count lets a caller tell a missing row from a successful write.
			return base.Update(filterPK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="id">PK value for FenladexSourcesR which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSourcesREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// At most one row is expected, which holds while id is unique.
			return base.FetchSingle(filterPK);
		}

		/// <summary>
        /// Deletes a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="code">NK value for FenladexSourcesR which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingNK(System.String code)
		{
			// code is a string natural key here, matched by equality.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Every row with the given code is removed; the count shows how many.
			return base.Delete(filterNK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="code">NK value for FenladexSourcesR which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Natural key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingNK(System.String code, FenladexSourcesREntity newEntity)
		{
			// The old code must be passed, since the filter is built from this argument and not
			// from newEntity.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Update(filterNK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="code">NK value for FenladexSourcesR which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSourcesREntity FetchUsingNK(System.String code)
		{
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// FetchSingle assumes the code filter selects a single row.
			return base.FetchSingle(filterNK);
		}
        
		/// <summary>Creates a new Entity object from the given fields and values.</summary>
		/// <returns>A new FenladexSourcesREntity object.</returns>
		public override FenladexSourcesREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The fields and values lists are paired by position when building the entity.
			return new FenladexSourcesREntity(pointInTime, fields, values);
		}
        
		
        /// <summary>Gets the singleton instance of the Fields infor object</summary>
        /// <returns>A singleton object containing the fields</returns>
		public override FenladexSourcesRFields EntityFields
		{
			get 
			{
				// Returns the shared field definitions rather than a new instance.
				return FenladexSourcesRFields.Current;
			}
		}
		
        /// <summary>Gets the singleton instance of the relations info object</summary>
        /// <returns>A singleton object containing the relations</returns>
		public override FenladexSourcesRRelations Relations
		{
			get 
			{
				return FenladexSourcesRRelations.Current;
			}
		}
	}
}
