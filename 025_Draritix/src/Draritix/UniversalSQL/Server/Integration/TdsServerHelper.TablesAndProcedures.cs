/*
 * Streams the tables and stored procedures described by the current connection's database
 * metadata, one object at a time. Both methods get the data context, then its connection manager,
 * then the database metadata. Each method numbers the objects it yields with a running counter
 * that starts at zero, and one UTC timestamp is taken per call. Tables come from containers that
 * hold tables or views and carry mapped names, primary keys, keys and foreign keys. Procedures
 * come from package functions and custom routines. Null metadata yields an empty sequence.
 */
using Antlr4.Runtime;


using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Sql;
using Draritix.UniversalSQL.Server.DataModel;

using System.Runtime.CompilerServices;

using Index = System.Index;

namespace Draritix.UniversalSQL.Server.Integration;

public abstract partial class TdsServerHelper
  : ITdsServerHelper
{
  public async IAsyncEnumerable<TdsServerTable> GetTablesAsync(
      GlobalState                       owner,
      ExecutionOptions                  executionOptions,
      SqlExecutionStep                  sqlExecutionStep,
      string?                           databaseName
      )
  {
    // Awaited before any item is produced, so enumeration does no work until the caller starts
    // iterating.
    TdsDataContext connection =
      await GetDataContext(
          owner,
          executionOptions,
          sqlExecutionStep)
        .ConfigureAwait(false);

    DatabaseMetadata dbm =
      connection.DataContext
        .GetConnectionManager(owner, executionOptions)
        .GetDatabaseMetadata(
          owner,
          executionOptions,
          null);

    // Captured once so every table without its own creation or update date shares the same
    // fallback time.
    DateTime now =
      DateTime.UtcNow;

    // Shared across all containers, so ordinals keep counting rather than restarting per
    // container: two tables in the first container and one in the second get 0, 1 and 2.
    int i = 0;

    // With no metadata the sequence ends empty and the not-found exception below is not raised.
    if (dbm != null)
    {
      // Becomes true once any container reaches this loop. The exception below therefore fires
      // only when no container holds a table or view, after nothing has been yielded.
      bool databaseFound = false;

      foreach (DataContainerMetadata dataContainerMetadata in
               dbm
                 .Values
                 .Where(c => c.ObjectDefinitions.Any(o => o.MapIsTable || o.TableType == KnownObjectType.View)))
      {
        // True when at least two distinct non-empty catalog names occur. For example, catalogs A,
        // A and B reduce to A and B, Skip(1) leaves B, and Any returns true. The name mapper
        // receives this flag.
        bool multipleCatalogsExist =
          dataContainerMetadata
            .ObjectDefinitions
            .Where(c => !string.IsNullOrEmpty(c.CatalogName))
            .DistinctBy(c => c.CatalogName)
            .Skip(1)
            .Any();

        // The container's tables by upper-cased schema and name (a null schema becomes an empty
        // string), so foreign key lookups match regardless of case; the values are the tables' own
        // names, which GetForeignKeys reports as the referenced table.
        ILookup<(string schema, string table), (string column, string columnDataType)> columns =
          dataContainerMetadata
            .ObjectDefinitions
            .Where(c => c.MapIsTable)
            .ToLookup(
              c => ((c.SchemaName ?? string.Empty).ToUpperInvariant(), c.TableName.ToUpperInvariant()),
              c => (c.SchemaName, c.TableName));

        // Views let a container qualify above, but only objects with MapIsTable are yielded as
        // tables.
        foreach (ObjectDefinition objectDefinition in
          dataContainerMetadata
            .ObjectDefinitions
            .Where(c => c.MapIsTable))
        {
          (string schema, string table) = 
            ObjectNameMapper
              .GetMappedObjectNameFromDraritix(
                owner, 
                executionOptions, 
                sqlExecutionStep, 
                multipleCatalogsExist, 
                objectDefinition);

          (string parameterLess, string[] names) =
            GetPrimaryKey(objectDefinition);

          // The key list is built from the same primary key tuple, and foreign keys are resolved
          // against the container-wide lookup rather than across containers. databaseName only
          // feeds the URN here and the error message below; it does not filter containers.
          yield
            return
              new TdsServerTable(
                owner,
                executionOptions,
                table,
                i++,
                schema,
                TdsServerTable.GetUrn(
                  owner,
                  executionOptions,
                  ServerHostName,
                  databaseName,
                  schema,
                  table),
                parameterLess,
                names,
                objectDefinition.CreationDateUtc ?? now,
                objectDefinition.LastUpdateDateUtc ?? now,
                objectDefinition.Description,
                GetKeys(objectDefinition, parameterLess, names),
                GetForeignKeys(objectDefinition, columns));
        }

        databaseFound = true;
      }

      // Reached only after the whole metadata has been walked, so a caller that has already
      // consumed tables never sees this exception.
      if (!databaseFound)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgentsr211",
          $"The database '{databaseName}' is not found.");
      }
    }
  }

  public async IAsyncEnumerable<TdsServerStoredProcedure> GetStoredProceduresAsync(
      GlobalState                       owner,
      ExecutionOptions                  executionOptions,
      SqlExecutionStep                  sqlExecutionStep,
      string?                           databaseName
  )
  {
    TdsDataContext connection =
      await GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

    ConnectionManager connectionManager =
      connection.DataContext.GetConnectionManager(owner, executionOptions);

    DatabaseMetadata dbm
      = connectionManager.GetDatabaseMetadata(owner, executionOptions, null);

    DateTime now =
      DateTime.UtcNow;

    int i = 0;

    // Procedures are listed only when the connection manager requires the Draritix SQL engine;
    // otherwise the sequence is empty.
    if (dbm != null && connectionManager.RequireDraritixSqlEngine)
    {
      // Reused for every yielded procedure; each assignment creates a new instance.
      TdsServerStoredProcedure storedProcedure = null;

      // Limited to containers whose originating provider is a data dictionary provider or reports
      // itself as a service provider.
      foreach (DataContainerMetadata value in dbm.Values.Where(c => c.OriginatingProvider
                                                  is DataDictionaryProvider
                                                  or { IsServiceProvider: true }))
      {
        if (value.OriginatingProvider != null)
        {
          bool isServiceProvider = value.OriginatingProvider.IsServiceProvider;

          var psqlPackages = value.OriginatingProvider.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);
          // Each package becomes the schema of its functions, and every function is yielded as
          // type "P" with the provider's service flag.
          foreach (Draritix.Data.PredefinedPackage jurisdiction in psqlPackages.Definitions)
          {
            foreach (var psqlFunc in jurisdiction.Functions.Values)
            {
              storedProcedure =
                new TdsServerStoredProcedure(
                  owner,
                  executionOptions,
                  psqlFunc.Name,
                  jurisdiction.Name,
                  TdsServerStoredProcedure.GetUrn(
                    owner,
                    executionOptions,
                    ServerHostName,
                    databaseName,
                    jurisdiction.Name,
                    psqlFunc.Name),
                  i++,
                  "P",
                  isServiceProvider,
                  false,
                  now,
                  now,
                  psqlFunc.Description);

              yield
                return
                  storedProcedure;
            }
          }
        }

        // Integrate any custom definitions.

        foreach (IDmlObjectSpec definedStoredProcedure in GetRoutines(owner, executionOptions, sqlExecutionStep, value, true))
        {
          // Custom routines all go under the fixed schema "Custom", use the same running counter
          // as the package functions, have no description, and carry a source definition built
          // from their public source.
          storedProcedure =
            new TdsServerStoredProcedure(
              owner,
              executionOptions,
              definedStoredProcedure.Name,
              "Custom",
              TdsServerStoredProcedure.GetUrn(
                owner,
                executionOptions,
                ServerHostName,
                databaseName,
                "Custom",
                definedStoredProcedure.Name),
              i++,
              "P",
              false,
              false,
              now,
              now,
              null)
            {
              SourceDefinition = TdsServerStoredProcedure.CreateProcedureHeader(definedStoredProcedure.PublicSourceDefinition)
            };

          yield
            return
              storedProcedure;
        }
      }
    }
  }
}
