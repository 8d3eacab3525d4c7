using System.Data;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Access to external objects from TDS Server.
/// </summary>
public abstract partial class TdsServerHelper
{
  /// <summary>
  /// Retrieves the list of tables in Draritix style.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options</param>
  /// <param name="sqlExecutionStep">Identification of the current SQL execution step for administring in system views and logging purposes.</param>
  public async IAsyncEnumerable<TdsServerTable> ListTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName)
  {
    // This is an async iterator, so none of this runs until the caller starts enumerating.
    var tdsDataContext =
      (await GetDataContext(owner, executionOptions, sqlExecutionStep)
        .ConfigureAwait(false)).DataContext;
    var connection = tdsDataContext.GetConnectionManager(owner, executionOptions);
    var databaseMetadata = connection.GetDatabaseMetadata(owner, executionOptions, null);
    // One timestamp serves every object without a creation or update date, so all undated objects
    // report the same value.
    var currentDateUtc = DateTime.UtcNow;

    var objectOrdinalPosition = 0;

    // A missing metadata set fails at once here, on the first move of the enumeration.
    if (databaseMetadata is not { })
      throw new DraritixSystemException(owner, executionOptions, "itgentsr211", $"The database '{databaseName}' is not found.");
    {

      foreach (var tableOrView in databaseMetadata.Values
                 .Where(
                   c => // exploitable object or table? Only exports 'TABLE' with Draritix datamodel, so filter on VIEW OR TABLE.
                     c.ObjectDefinitions.Any(o => o.MapIsTable || o.TableType == KnownObjectType.View)))
      { // Might not be the most efficient approach, but quite fast anyway.
        // True only when at least two distinct non-empty catalog names occur. For example,
        // catalogs A, A, B give true, and A, A give false.
        var hasAduSupport =
          tableOrView.ObjectDefinitions
            .Where(c => !string.IsNullOrEmpty(c.CatalogName))
            .DistinctBy(c => c.CatalogName)
            .Skip(1) // need only one for deciding if ADU rights are needed.
            .Any();

        // The predicate ignores c, so it keeps or drops all definitions of the entry at once.
        // Entries from an information schema provider yield nothing.
        foreach (var objectDefinition in tableOrView.ObjectDefinitions.Where(c => tableOrView.OriginatingProvider is not DataDictionaryProvider))
        {
          // The ordinal counts across all metadata entries, so yielded tables are numbered 0, 1,
          // 2, ... in enumeration order. The flag after the database name is true only for a
          // service provider with no public source definition.
          var table = objectDefinition;

          // Could depend on -not- using 'sqlExecutionStep.InformationSchemaViews' in further pipeline.
          (string tableName, var tableInSchemaDefined) = ObjectNameMapper.GetMappedObjectNameFromDraritix(owner, executionOptions, sqlExecutionStep, hasAduSupport, table);

          // Order based on provider, table name preventing discovery of the columns in wrong sequence.
          // But include realizations sequence numbers to keep realizations seperated.
          var usedTable = new TdsServerTable(
            owner
            , executionOptions
            , objectDefinition.TableName
            , objectOrdinalPosition++
            , tableName
            , databaseName
            , (tableOrView.OriginatingProvider?.IsServiceProvider ?? false) && string.IsNullOrWhiteSpace(table.PublicSourceDefinition)
            , false
            , table.CreationDateUtc ?? currentDateUtc
            , table.LastUpdateDateUtc ?? currentDateUtc
            , table.Description
          );

          yield return usedTable;
        }
      }
    }
  }

  /// <summary>
  /// Retrieves the list of views in Draritix style.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options</param>
  /// <param name="sqlExecutionStep">Identification of the current SQL execution step for administring in system views and logging purposes.</param>
  public async IAsyncEnumerable<TdsServerView> ListViews(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string databaseName)
  {
    var tdsDataContext = (await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).DataContext;
    var connection = tdsDataContext.GetConnectionManager(owner, executionOptions);
    var databaseMetadata = connection.GetDatabaseMetadata(owner, executionOptions, null);
    // Missing creation and update dates fall back to this single timestamp.
    var currentDateUtc = DateTime.UtcNow;

    var objectOrdinalPosition = 0;

    // Unlike ListTables, a null metadata set ends the enumeration silently without an error.
    if (databaseMetadata is { })
    {
      var databaseFound = false;

      foreach (var tableOrView in databaseMetadata.Values
                 .Where(
                   c => // exploitable object or table? Only exports 'TABLE' with Draritix datamodel, so filter on VIEW OR TABLE.
                     c.ObjectDefinitions.Any(o => o.MapIsTable || o.TableType == KnownObjectType.View)))
      { // Might not be the most efficient approach, but quite fast anyway.
        var hasAduSupport =
          tableOrView.ObjectDefinitions
            .Where(c => !string.IsNullOrEmpty(c.CatalogName))
            .DistinctBy(c => c.CatalogName)
            .Skip(1) // need only one for deciding if ADU rights are needed.
            .Any();

        // Object definitions are filtered on the same object types as their parent entries.
        foreach (var objectDefinition in
                 tableOrView
                   .ObjectDefinitions
                   .Where(
                     c => // exploitable object or table? Only exports 'TABLE' with Draritix datamodel, so filter on VIEW OR TABLE.
                       c.TableType is KnownObjectType.View or KnownObjectType.BaseView or KnownObjectType.SystemView))
        {
          (string tableName, var tableInSchemaDefined) = ObjectNameMapper.GetMappedObjectNameFromDraritix(owner, executionOptions, sqlExecutionStep, hasAduSupport, objectDefinition);

          // Order based on provider, table name preventing discovery of the columns in wrong sequence.
          // But include realizations sequence numbers to keep realizations separated.
          var usedTable = new TdsServerView(
            owner
            , executionOptions
            , objectDefinition.TableName
            , objectOrdinalPosition++
            , tableName
            , TdsServerView.GetUrn(owner, executionOptions, ServerHostName, databaseName, tableName, objectDefinition.TableName)
            , (tableOrView.OriginatingProvider?.IsServiceProvider ?? false) && string.IsNullOrWhiteSpace(objectDefinition.PublicSourceDefinition)
            , false
            , objectDefinition.CreationDateUtc ?? currentDateUtc
            , objectDefinition.LastUpdateDateUtc ?? currentDateUtc
            , objectDefinition.Description
          )
          {
            SourceDefinition =
              string.IsNullOrWhiteSpace(objectDefinition.PublicSourceDefinition)
                ? null
                : TdsServerView.GetCreateStatement(owner, executionOptions, tableName, objectDefinition.TableName, objectDefinition.PublicSourceDefinition)
          };

          yield return usedTable;
        }

        // This is set for any entry of a matching type, even one that yielded no views.
        databaseFound = true;
      }

      // The error comes only after every view has been yielded, and only when no entry of a
      // matching type exists.
      if (!databaseFound)
        throw new DraritixSystemException(owner, executionOptions, "itgentsr212", $"The database '{databaseName}' is not found.");
    }
  }

}
