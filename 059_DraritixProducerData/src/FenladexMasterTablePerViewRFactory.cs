namespace Draritix.Producer.Data
{
  using System.Collections.Generic;

  using Draritix.Data;

  /// <summary>
  /// Factory class for FenladexMasterTablePerViewR entities.
  /// </summary>
  public class FenladexMasterTablePerViewRFactory : FactoryBase<FenladexMasterTablePerViewREntity, FenladexMasterTablePerViewRCollection, FenladexMasterTablePerViewRFields, FenladexMasterTablePerViewRRelations>
  {
    /// <summary>
    /// Takes no arguments, so every setting comes from the base factory.
    /// </summary>
    public FenladexMasterTablePerViewRFactory()
      : base()
      {}

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="id">PK value for MasterTablePerView which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingPK(decimal? id)
    {
      FilterObject filter = new FilterObject();

      // Unlike the two code-keyed lookups, this table's primary key is the numeric id column. The
      // id is nullable, and the null value goes into the filter as it is.
      filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

      // The true argument is passed through to the base Delete unchanged. Its meaning is set by
      // FactoryBase.
      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="id">PK value for MasterTablePerView which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingPK(decimal? id, FenladexMasterTablePerViewREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

      // The values written come from newEntity. The id argument only picks the row to update.
      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="id">PK value for MasterTablePerView which data to fetch</param>
    /// <returns>A fetched FenladexMasterTablePerViewREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexMasterTablePerViewREntity FetchUsingPK(decimal? id)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

      // FetchSingle returns null when no id matches, so callers must check for null.
      return FetchSingle(filter);
    }

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="code">Unique value for MasterTablePerView which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingNK(decimal? code)
    {
      FilterObject filter = new FilterObject();

      // The natural key here is the code column, held as a nullable decimal rather than a string.
      // Callers pass a number, not text.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for MasterTablePerView which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingNK(decimal? code, FenladexMasterTablePerViewREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      // Rows are matched on code, not on id. An entity can therefore be found by either key, and
      // each key picks out its own row.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for MasterTablePerView which data to fetch</param>
    /// <returns>A fetched FenladexMasterTablePerViewREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexMasterTablePerViewREntity FetchUsingNK(decimal? code)
    {
      FilterObject filter = new FilterObject();

      // The code value is passed through unchanged, including null.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return FetchSingle(filter);
    }

    /// <summary>
    /// The base factory calls this for each fetched row. The fields and values lists must stay
    /// aligned by position.
    /// </summary>
    public override FenladexMasterTablePerViewREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
    {
      return new FenladexMasterTablePerViewREntity(pointInTime, fields, values);
    }
    
    /// <summary>
    /// Each id and code filter reads its column from this shared Current field set.
    /// </summary>
    public override FenladexMasterTablePerViewRFields EntityFields 
    { 
      get 
      {
        return FenladexMasterTablePerViewRFields.Current;
      }
    }

    public override FenladexMasterTablePerViewRRelations Relations
    {
      get 
      {
        return FenladexMasterTablePerViewRRelations.Current;
      }
    }
  }
}
