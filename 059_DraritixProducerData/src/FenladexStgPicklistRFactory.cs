namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for the creation of new Entity objects filled by ObtaRel.
    /// </summary>
    public class FenladexStgPicklistRFactory : FactoryBase<FenladexStgPicklistREntity, FenladexStgPicklistRCollection, FenladexStgPicklistRFields, FenladexStgPicklistRRelations>
	{
		/// <summary>
        /// Deletes a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="id">PK value for FenladexStgPicklistR which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			// The id equality filter selects the picklist rows to delete.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// The row count is returned; zero means no matching id.
			return base.Delete(filterPK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="id">PK value for FenladexStgPicklistR which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Primary key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexStgPicklistREntity newEntity)
		{
			// The id argument locates the row; an id set in newEntity is not used for the match.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Update(filterPK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="id">PK value for FenladexStgPicklistR which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexStgPicklistREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// A single row is expected for each id.
			return base.FetchSingle(filterPK);
		}

		/// <summary>
        /// Deletes a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="code">NK value for FenladexStgPicklistR which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingNK(System.Nullable<decimal> code)
		{
			// Unlike the other factories, code is a nullable decimal here, so callers pass a
			// number, not a string.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// All rows with this numeric code are deleted.
			return base.Delete(filterNK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="code">NK value for FenladexStgPicklistR which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Natural key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingNK(System.Nullable<decimal> code, FenladexStgPicklistREntity newEntity)
		{
			// The code argument, not the one in newEntity, locates the row to overwrite.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Update(filterNK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="code">NK value for FenladexStgPicklistR which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexStgPicklistREntity FetchUsingNK(System.Nullable<decimal> code)
		{
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Passing null for code puts a null value into the equality filter; what it matches is
			// decided inside FactoryBase.
			return base.FetchSingle(filterNK);
		}
        
		/// <summary>Creates a new Entity object from the given fields and values.</summary>
		/// <returns>A new FenladexStgPicklistREntity object.</returns>
		public override FenladexStgPicklistREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Each value is paired with the field at the same position in fields.
			return new FenladexStgPicklistREntity(pointInTime, fields, values);
		}
        
		
        /// <summary>Gets the singleton instance of the Fields infor object</summary>
        /// <returns>A singleton object containing the fields</returns>
		public override FenladexStgPicklistRFields EntityFields
		{
			get 
			{
				// The Current instance is shared by all callers.
				return FenladexStgPicklistRFields.Current;
			}
		}
		
        /// <summary>Gets the singleton instance of the relations info object</summary>
        /// <returns>A singleton object containing the relations</returns>
		public override FenladexStgPicklistRRelations Relations
		{
			get 
			{
				return FenladexStgPicklistRRelations.Current;
			}
		}
	}
}
