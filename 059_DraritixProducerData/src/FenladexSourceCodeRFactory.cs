namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for the creation of new Entity objects filled by ObtaRel.
    /// </summary>
    public class FenladexSourceCodeRFactory : FactoryBase<FenladexSourceCodeREntity, FenladexSourceCodeRCollection, FenladexSourceCodeRFields, FenladexSourceCodeRRelations>
	{
		/// <summary>
        /// Deletes a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="id">PK value for FenladexSourceCodeR which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			// The delete filters on the id column with one equality condition, so every row with
			// this id is affected.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// The return value is the row count; zero means the id was not found.
			return base.Delete(filterPK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="id">PK value for FenladexSourceCodeR which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Primary key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexSourceCodeREntity newEntity)
		{
			// The id argument selects the row; an id changed inside newEntity is not used to
			// locate it.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// Returns how many rows the update touched, letting callers detect a missing record.
			return base.Update(filterPK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="id">PK value for FenladexSourceCodeR which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSourceCodeREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// FetchSingle relies on id matching at most one row.
			return base.FetchSingle(filterPK);
		}

		/// <summary>
        /// Deletes a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="code">NK value for FenladexSourceCodeR which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingNK(System.String code)
		{
			// The natural key here is the string column code, compared for equality.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// All rows with this code are deleted, so the count shows how many matched.
			return base.Delete(filterNK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="code">NK value for FenladexSourceCodeR which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Natural key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingNK(System.String code, FenladexSourceCodeREntity newEntity)
		{
			// The row is found by the code passed in, so renaming code through newEntity needs the
			// old code here.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Update(filterNK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="code">NK value for FenladexSourceCodeR which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSourceCodeREntity FetchUsingNK(System.String code)
		{
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// A missing code yields whatever FetchSingle gives for an empty result.
			return base.FetchSingle(filterNK);
		}
        
		/// <summary>Creates a new Entity object from the given fields and values.</summary>
		/// <returns>A new FenladexSourceCodeREntity object.</returns>
		public override FenladexSourceCodeREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// fields and values must be the same length and in the same order for the entity to
			// read correctly.
			return new FenladexSourceCodeREntity(pointInTime, fields, values);
		}
        
		
        /// <summary>Gets the singleton instance of the Fields infor object</summary>
        /// <returns>A singleton object containing the fields</returns>
		public override FenladexSourceCodeRFields EntityFields
		{
			get 
			{
				// The Current instance is shared across all factory uses.
				return FenladexSourceCodeRFields.Current;
			}
		}
		
        /// <summary>Gets the singleton instance of the relations info object</summary>
        /// <returns>A singleton object containing the relations</returns>
		public override FenladexSourceCodeRRelations Relations
		{
			get 
			{
				return FenladexSourceCodeRRelations.Current;
			}
		}
	}
}
