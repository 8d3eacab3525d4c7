namespace Draritix.Producer.Data
{
  using System.Collections.Generic;

  using Draritix.Data;

  /// <summary>
  /// Factory class for FenladexLovTbeDataR entities.
  /// </summary>
  public class FenladexLovTbeDataRFactory : FactoryBase<FenladexLovTbeDataREntity, FenladexLovTbeDataRCollection, FenladexLovTbeDataRFields, FenladexLovTbeDataRRelations>
  {
    /// <summary>
    /// Takes no arguments, so every setting comes from the base factory.
    /// </summary>
    public FenladexLovTbeDataRFactory()
      : base()
      {}

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="code">PK value for TbeData which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingPK(string code)
    {
      FilterObject filter = new FilterObject();

      // The primary key and the natural key are both the code column, so this filter is the same
      // as the one in DeleteUsingNK. A change to one key should be made in both places.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      // The true argument is passed through to the base Delete unchanged. Its meaning is set by
      // FactoryBase.
      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="code">PK value for TbeData which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingPK(string code, FenladexLovTbeDataREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      // The values written come from newEntity. The code argument only picks the row to update.
      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="code">PK value for TbeData which data to fetch</param>
    /// <returns>A fetched FenladexLovTbeDataREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexLovTbeDataREntity FetchUsingPK(string code)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      // FetchSingle returns null when no row matches, so callers must check for null.
      return FetchSingle(filter);
    }

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="code">Unique value for TbeData which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingNK(string code)
    {
      FilterObject filter = new FilterObject();

      // The natural key is the same code column as the primary key, so this behaves exactly like
      // DeleteUsingPK.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for TbeData which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingNK(string code, FenladexLovTbeDataREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      // The filter is the same one UpdateUsingPK builds, so both methods target the same row.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for TbeData which data to fetch</param>
    /// <returns>A fetched FenladexLovTbeDataREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexLovTbeDataREntity FetchUsingNK(string code)
    {
      FilterObject filter = new FilterObject();

      // The filter is the same one FetchUsingPK builds, so both fetches return the same row for
      // the same code.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return FetchSingle(filter);
    }

    /// <summary>
    /// The base factory calls this for each fetched row. The fields and values lists travel
    /// together, and their positions must line up.
    /// </summary>
    public override FenladexLovTbeDataREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
    {
      return new FenladexLovTbeDataREntity(pointInTime, fields, values);
    }
    
    /// <summary>
    /// Each filter reads its column from this shared Current field set.
    /// </summary>
    public override FenladexLovTbeDataRFields EntityFields 
    { 
      get 
      {
        return FenladexLovTbeDataRFields.Current;
      }
    }

    public override FenladexLovTbeDataRRelations Relations
    {
      get 
      {
        return FenladexLovTbeDataRRelations.Current;
      }
    }
  }
}
