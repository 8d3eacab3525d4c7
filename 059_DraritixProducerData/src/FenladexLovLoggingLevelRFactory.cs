namespace Draritix.Producer.Data
{
  using System.Collections.Generic;

  using Draritix.Data;

  /// <summary>
  /// Factory class for FenladexLovLoggingLevelR entities.
  /// </summary>
  public class FenladexLovLoggingLevelRFactory : FactoryBase<FenladexLovLoggingLevelREntity, FenladexLovLoggingLevelRCollection, FenladexLovLoggingLevelRFields, FenladexLovLoggingLevelRRelations>
  {
    /// <summary>
    /// Takes no arguments, so every setting comes from the base factory.
    /// </summary>
    public FenladexLovLoggingLevelRFactory()
      : base()
      {}

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="code">PK value for LoggingLevel which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingPK(string code)
    {
      FilterObject filter = new FilterObject();

      // The primary key and the natural key are both the code column, so this filter is the same
      // as the one in DeleteUsingNK. A change to one key should be made in both places.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      // The true argument is passed through to the base Delete unchanged. Its meaning is set by
      // FactoryBase, not by this class.
      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="code">PK value for LoggingLevel which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingPK(string code, FenladexLovLoggingLevelREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      // Only rows whose code equals the given value are matched, so the returned count reflects
      // how many rows had that code.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      // The values written come from newEntity. The code argument only picks the row.
      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="code">PK value for LoggingLevel which data to fetch</param>
    /// <returns>A fetched FenladexLovLoggingLevelREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexLovLoggingLevelREntity FetchUsingPK(string code)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      // FetchSingle returns null when no row matches, as the summary says. Callers must check for
      // null before using the result.
      return FetchSingle(filter);
    }

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="code">Unique value for LoggingLevel which data to delete</param>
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
    /// <param name="code">Unique value for LoggingLevel which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingNK(string code, FenladexLovLoggingLevelREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      // The filter is the same one UpdateUsingPK builds. Both methods hit the same row for a given
      // code.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for LoggingLevel which data to fetch</param>
    /// <returns>A fetched FenladexLovLoggingLevelREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexLovLoggingLevelREntity FetchUsingNK(string code)
    {
      FilterObject filter = new FilterObject();

      // The filter is the same one FetchUsingPK builds, so both fetches return the same row for
      // the same code.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return FetchSingle(filter);
    }

    /// <summary>
    /// The base factory calls this to turn one fetched row into a typed entity. The fields and
    /// values lists are passed through together, so their order must match what the entity
    /// constructor expects.
    /// </summary>
    public override FenladexLovLoggingLevelREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
    {
      return new FenladexLovLoggingLevelREntity(pointInTime, fields, values);
    }
    
    /// <summary>
    /// All filters in this class read their column from this property. It returns the shared
    /// Current instance, so no new field set is built for each call.
    /// </summary>
    public override FenladexLovLoggingLevelRFields EntityFields 
    { 
      get 
      {
        return FenladexLovLoggingLevelRFields.Current;
      }
    }

    public override FenladexLovLoggingLevelRRelations Relations
    {
      get 
      {
        return FenladexLovLoggingLevelRRelations.Current;
      }
    }
  }
}
