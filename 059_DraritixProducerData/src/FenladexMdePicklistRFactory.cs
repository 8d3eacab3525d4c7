namespace Draritix.Producer.Data
{
  using System.Collections.Generic;

  using Draritix.Data;

  /// <summary>
  /// Factory class for FenladexMdePicklistR entities.
  /// </summary>
  public class FenladexMdePicklistRFactory : FactoryBase<FenladexMdePicklistREntity, FenladexMdePicklistRCollection, FenladexMdePicklistRFields, FenladexMdePicklistRRelations>
  {
    /// <summary>
    /// Takes no arguments, so every setting comes from the base factory.
    /// </summary>
    public FenladexMdePicklistRFactory()
      : base()
      {}

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="id">PK value for MdePicklist which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingPK(decimal? id)
    {
      FilterObject filter = new FilterObject();

      // The primary key is the numeric id. The natural key is the string code, so the PK and NK
      // methods filter on different columns.
      filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

      // The true argument is passed through to the base Delete unchanged. Its meaning is set by
      // FactoryBase.
      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="id">PK value for MdePicklist which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingPK(decimal? id, FenladexMdePicklistREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

      // The values written come from newEntity. The id argument only picks the row to update.
      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the primary key as the filter.
    /// </summary>
    /// <param name="id">PK value for MdePicklist which data to fetch</param>
    /// <returns>A fetched FenladexMdePicklistREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexMdePicklistREntity FetchUsingPK(decimal? id)
    {
      FilterObject filter = new FilterObject();

      filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));

      // FetchSingle returns null when no id matches, so callers must check for null.
      return FetchSingle(filter);
    }

    /// <summary>
    /// Delete the indicated entity from the database
    /// </summary>
    /// <param name="code">Unique value for MdePicklist which data to delete</param>
    /// <returns>Amount of rows deleted, 0 when the row wasn't found in the database or 1 when the row was found and deleted</returns>
    public int DeleteUsingNK(string code)
    {
      FilterObject filter = new FilterObject();

      // Rows are matched by the text code column, not by id.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Delete(filter, true);
    }

    /// <summary>
    /// Updates the entity in the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for MdePicklist which data to update</param>
    /// <param name="newEntity">The new entity values to save.</param>
    /// <returns>Amount of rows affected/updated, 0 when the row wasn't found in the database or 1 when the row was found and updated</returns>
    public int UpdateUsingNK(string code, FenladexMdePicklistREntity newEntity)
    {
      FilterObject filter = new FilterObject();

      // This updates the row with the given code. The id of that row is not checked against
      // newEntity.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return Update(filter, newEntity);
    }

    /// <summary>
    /// Fetches the entity from the database directly, using the natural key as the filter.
    /// </summary>
    /// <param name="code">Unique value for MdePicklist which data to fetch</param>
    /// <returns>A fetched FenladexMdePicklistREntity or null if the entity could not be found based on the parameters specified</returns>
    public FenladexMdePicklistREntity FetchUsingNK(string code)
    {
      FilterObject filter = new FilterObject();

      // The code string is compared with Equal as it stands. Any trimming or case handling is left
      // to the filter and the database.
      filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));

      return FetchSingle(filter);
    }

    /// <summary>
    /// The base factory calls this for each fetched row. The fields and values lists must stay
    /// aligned by position.
    /// </summary>
    public override FenladexMdePicklistREntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
    {
      return new FenladexMdePicklistREntity(pointInTime, fields, values);
    }
    
    /// <summary>
    /// Each id and code filter reads its column from this shared Current field set.
    /// </summary>
    public override FenladexMdePicklistRFields EntityFields 
    { 
      get 
      {
        return FenladexMdePicklistRFields.Current;
      }
    }

    public override FenladexMdePicklistRRelations Relations
    {
      get 
      {
        return FenladexMdePicklistRRelations.Current;
      }
    }
  }
}
