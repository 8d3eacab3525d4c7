using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
namespace Draritix.UniversalSQL.Server.DataModel.Catalog;
/// <summary>
/// The metadata of one database as the metadata server presents it: its name, collation,
/// tables, views, and routines.
/// </summary>
public sealed class CatalogSource
{
    private readonly IReadOnlyDictionary<TdsServerObject, IReadOnlyList<CatalogParameter>> parameters;

    /// <summary>
    /// Initializes a new instance with its already loaded metadata.
    /// </summary>
    /// <param name="databaseName">The exposed database name.</param>
    /// <param name="collationName">The exposed collation name.</param>
    /// <param name="relations">All tables with their columns and keys, and all views.</param>
    /// <param name="procedures">The stored procedures.</param>
    /// <param name="functions">The functions.</param>
    /// <param name="parameters">Parameters by routine.</param>
    public CatalogSource(
        string databaseName,
        string collationName,
        IReadOnlyList<CatalogRelation> relations,
        IReadOnlyList<TdsServerStoredProcedure> procedures,
        IReadOnlyList<TdsServerFunction> functions,
        IReadOnlyDictionary<TdsServerObject, IReadOnlyList<CatalogParameter>>
            parameters = null)
    {
        DatabaseName = databaseName;
        CollationName = collationName;
        Relations = relations;
        Procedures = procedures;
        Functions = functions;
        // A null parameter map becomes an empty dictionary, so GetParameters never has to check
        // for null.
        this.parameters =
            parameters ?? new Dictionary<TdsServerObject, IReadOnlyList<CatalogParameter>>();
    }

    /// <summary>
    /// Gets the parameters by routine.
    /// </summary>
    public IReadOnlyDictionary<TdsServerObject, IReadOnlyList<CatalogParameter>> Parameters => parameters;

    /// <summary>
    /// Gets the parameters of the routine; empty when none are known.
    /// </summary>
    /// <param name="routine">The procedure or function.</param>
    public IReadOnlyList<CatalogParameter> GetParameters(
        TdsServerObject routine)
    {
        // A routine with no entry, or any routine when the constructor was given no parameter map,
        // yields an empty list rather than null.
        return !parameters.TryGetValue(
                    routine,
                    out var routineParameters)
                   ? Array.Empty<CatalogParameter>()
                   : routineParameters;
    }

    /// <summary>
    /// Gets the exposed database name.
    /// </summary>
    public string DatabaseName { get; }

    /// <summary>
    /// Gets the exposed collation name.
    /// </summary>
    public string CollationName { get; }

    /// <summary>
    /// Gets all tables with their columns and keys, and then all views.
    /// </summary>
    public IReadOnlyList<CatalogRelation> Relations { get; }

    /// <summary>
    /// Gets the stored procedures.
    /// </summary>
    public IReadOnlyList<TdsServerStoredProcedure> Procedures { get; }

    /// <summary>
    /// Gets the functions.
    /// </summary>
    public IReadOnlyList<TdsServerFunction> Functions { get; }

    /// <summary>
    /// Loads the metadata of the database: its tables, views, and routines with their columns
    /// and keys.
    /// </summary>
    /// <remarks>
    /// A key over a column that does not exist or a relationship to a missing table or column
    /// is left out with a trace line.
    /// </remarks>
    /// <param name="owner">The invocation context.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The execution step, for progress.</param>
    /// <param name="serverHelper">The server helper.</param>
    /// <param name="database">The database.</param>
    /// <returns>The metadata source.</returns>
    public static async Task<CatalogSource> LoadAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ITdsServerHelper serverHelper,
        TdsServerDatabase database)
    {
        var relations = new List<CatalogRelation>();

        // Tables with their columns and keys; the column sets first, so foreign keys can be
        // proven against the referenced table below.
        var tablesBySchema = await database.GetTables(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    serverHelper)
                                .ConfigureAwait(continueOnCapturedContext: false);

        // The loaded tables, so the foreign keys can be checked below once all column sets
        // are known.
        var loadedTables =
            new List<(
                TdsServerTable Table,
                IReadOnlyList<string> PrimaryKeyColumns,
                List<TdsServerColumn> Columns,
                IReadOnlyList<TdsServerKey> UniqueKeys)>();

        var columnNamesByTable =
            new Dictionary<(string Schema, string Table), HashSet<string>>();

        // Tables are visited schema by schema; every table's column set is stored here before any
        // foreign key is checked in the second loop, so a key may reference a table that comes
        // later in this order.
        foreach (var table in tablesBySchema.Values.SelectMany(b => b.Objects.Values))
        {
            var columns = await table.GetColumns(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    serverHelper)
                              .ConfigureAwait(continueOnCapturedContext: false);
            // The set is keyed by upper-cased schema and table and compares column names ignoring
            // case, so "Id" and "ID" count as the same column on both sides of a key.
            columnNamesByTable[Key(table)] =
                new HashSet<string>(
                    columns.Values.Select(b => b.Name),
                    StringComparer.OrdinalIgnoreCase);

            // A primary key naming a column the table does not have is dropped.
            var primaryKeyColumns = table.PrimaryKeyColumns;
            // One unknown column drops the whole primary key rather than just that column; a key
            // over a subset of its declared columns could claim uniqueness that does not hold.
            if (primaryKeyColumns.Any(
                    keyColumn => !columns.Values.Any(
                                     c => string.Equals(
                                         c.Name,
                                         keyColumn,
                                         StringComparison.OrdinalIgnoreCase))))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The primary key of {table.SchemaName}.{table.Name} in database '{database
                        .Name}' names a column the table does not have; the table is presented without a primary key.",
                    "itgensss052",
                    LoggingLevel.Warning,
                    null,
                    table.Name,
                    null,
                    null,
                    LoggingTags.UniversalSqlServerTags);
                // An empty array rather than null, so consumers can enumerate the key columns
                // without a null check.
                primaryKeyColumns = Array.Empty<string>();
            }

            // A unique key naming a column the table does not have is left out.
            var uniqueKeys = new List<TdsServerKey>();

            foreach (var key in table.Keys)
            {
                // The lookup by Key(table) cannot miss, since this table's entry was stored just
                // above in the same iteration.
                if (key.Columns.Any(
                        b => !columnNamesByTable[Key(table)]
                                 .Contains(b)))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"The unique key '{key.Name}' of {table.SchemaName}.{table.Name} in database '{database
                            .Name}' names a column the table does not have; the key is left out.",
                        "itgensss084",
                        LoggingLevel.Warning,
                        null,
                        table.Name,
                        null,
                        null,
                        LoggingTags.UniversalSqlServerTags);
                    // Only this key is skipped; the table and its other unique keys are still
                    // presented.
                    continue;
                }

                uniqueKeys.Add(key);
            }

            loadedTables.Add(
                (table,
                    primaryKeyColumns,
                    columns.Values.ToList(),
                    uniqueKeys));
        }

        // Second pass: by now every table's column set is known, so a foreign key can be checked
        // against any referenced table regardless of load order.
        foreach (var (table,
                         primaryKeyColumns,
                         columns,
                         uniqueKeys) in loadedTables)
        {
            var foreignKeys = new List<TdsServerForeignKey>();

            foreach (var foreignKey in table.ForeignKeys)
            {
                // The lookup key is upper-cased the same way Key does it, so a reference whose
                // case differs from the table's declared name still resolves.
                columnNamesByTable.TryGetValue(
                    (foreignKey.ReferencedSchemaName
                                .ToUpperInvariant(),
                        foreignKey.ReferencedTableName
                                  .ToUpperInvariant()),
                    out var referencedColumnNames);

                // A key is kept only when the referenced table exists and every local and
                // referenced column exists; a miss on either side leaves out the whole key, never
                // just part of it.
                if (referencedColumnNames == null ||
                    foreignKey.Columns
                              .Any(
                                  b => !columnNamesByTable[Key(table)]
                                          .Contains(b)) ||
                    foreignKey.ReferencedColumns
                              .Any(
                                  b => !referencedColumnNames.Contains(
                                      b)))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"The foreign key '{foreignKey.Name}' of {table.SchemaName}.{table.Name} in database '{database
                            .Name}' names a table or a column the database does not have; the key is left out.",
                        "itgensss085",
                        LoggingLevel.Warning,
                        null,
                        table.Name,
                        null,
                        null,
                        LoggingTags.UniversalSqlServerTags);
                    // Only the foreign key is dropped; the table is still added with its remaining
                    // keys.
                    continue;
                }

                foreignKeys.Add(foreignKey);
            }

            // Tables are added before any view, so Relations always lists all tables first and
            // then all views.
            relations.Add(
                new CatalogRelation(
                    table,
                    isTable: true,
                    primaryKeyColumns,
                    columns,
                    uniqueKeys,
                    foreignKeys));
        }

        // Views carry their output columns, so a client describing a view answers.
        var viewsBySchema = await database.GetViews(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    serverHelper)
                                .ConfigureAwait(continueOnCapturedContext: false);

        foreach (var view in viewsBySchema.Values.SelectMany(b => b.Objects.Values))
        {
            var columns = await view.GetColumns(
                                   owner,
                                   executionOptions,
                                   sqlExecutionStep,
                                   serverHelper)
                             .ConfigureAwait(continueOnCapturedContext: false);
            // Views get no primary key and null unique and foreign key lists, never empty ones;
            // consumers must expect null here.
            relations.Add(
                new CatalogRelation(
                    view,
                    isTable: false,
                    Array.Empty<string>(),
                    columns.Values.ToList(),
                    uniqueKeys: null,
                    foreignKeys: null));
        }

        // Routines.
        var procedureSchemas = await database.GetStoredProcedures(
                                       owner,
                                       executionOptions,
                                       sqlExecutionStep,
                                       serverHelper)
                                   .ConfigureAwait(continueOnCapturedContext: false);

        var functionSchemas = await database.GetFunctions(
                                     owner,
                                     executionOptions,
                                     sqlExecutionStep,
                                     serverHelper)
                                 .ConfigureAwait(continueOnCapturedContext: false);

        var procedures = procedureSchemas.Values.SelectMany(b => b.Objects.Values)
                                         .ToList();

        var functions = functionSchemas.Values.SelectMany(b => b.Objects.Values)
                                       .ToList();

        // Routine parameters with their wire types, ordered by their identifier.
        var parameters =
            new Dictionary<TdsServerObject, IReadOnlyList<CatalogParameter>>();

        foreach (var procedure in procedures)
        {
            var procedureParameters = await procedure.GetParameters(
                                              owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              serverHelper)
                                          .ConfigureAwait(continueOnCapturedContext: false);
            // Parameters are sorted by ParameterId, so their order matches their declared position
            // no matter how the dictionary enumerates them.
            parameters[procedure] =
                procedureParameters.Values.OrderBy(b => b.ParameterId)
                                   .Select(
                                       b => new CatalogParameter(
                                           b.Name,
                                           b.ParameterId,
                                           b.Metadata.TypeInfo,
                                           b.IsOutput))
                                   .ToList();
        }

        // Procedures and functions share one dictionary keyed by the routine object, so a routine
        // appearing in both lists keeps the entry of whichever is written last.
        foreach (var function in functions)
        {
            var functionParameters = await function.GetParameters(
                                             owner,
                                             executionOptions,
                                             sqlExecutionStep,
                                             serverHelper)
                                         .ConfigureAwait(continueOnCapturedContext: false);
            parameters[function] =
                functionParameters.Values.OrderBy(b => b.ParameterId)
                                  .Select(
                                      b => new CatalogParameter(
                                          b.Name,
                                          b.ParameterId,
                                          b.Metadata.TypeInfo,
                                          b.IsOutput))
                                  .ToList();
        }

        // The exposed collation.
        const string collationName = "SQL_Latin1_General_CP1_CI_AS";

        // The collation is the same fixed name for every database and is not read from the source.
        return new CatalogSource(
            database.Name,
            collationName,
            relations,
            procedures,
            functions,
            parameters);
    }

    /// <summary>
    /// Gets the case insensitive key of a table in the column name sets.
    /// </summary>
    /// <param name="table">The table.</param>
    private static (string Schema, string Table) Key(
        TdsServerTable table)
    {
        // Upper-casing with the invariant culture keeps the key independent of the server's
        // current culture; every lookup must build its key the same way.
        return (
            table.SchemaName.ToUpperInvariant(),
            table.Name.ToUpperInvariant());
    }
}
