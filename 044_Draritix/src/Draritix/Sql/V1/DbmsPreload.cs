/*
 * Registers the dbms_preload package with a single procedure, announce, which turns a call into a
 * preemptive load hint. Announce resolves the provider manager, checks that 1 to 8 arguments were
 * given, and rejects a blank table name or an unknown partition scope. These checks run before the
 * connection type is checked, so a bad announcement fails even on a connection that would have
 * ignored it. When the manager is not a ConnectionManager, the call is traced at debug level and
 * returns without effect. Otherwise it builds a PreemptiveLoadHint, filling in defaults such as
 * sixty seconds, and passes it to the connection's preemptive loader.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Utility for all database dbms_preload functions.
/// </summary>
public static class DbmsPreload
{
    /// <summary>
    /// Package identifier.
    /// </summary>
    private const string PackageName = "dbms_preload";

    /// <summary>
    /// These names serve both for registering the parameters and for looking up the arguments in
    /// Announce, which keeps the two in step.
    /// </summary>
    private const string ParameterNameCatalog = "catalog";
    private const string ParameterNameSchema = "schema";
    private const string ParameterNameTableName = "table_name";
    private const string ParameterNamePartition = "partition";
    private const string ParameterNameWithinSec = "within_sec";
    private const string ParameterNameMaximumNumberOfRows = "maximum_number_of_rows";
    private const string ParameterNamePartitionScope = "partition_scope";
    private const string ParameterNameDataContainerAlias = "data_container_alias";

    /// <summary>
    /// Validate the calling of functions for this package.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="packages">Collection of packages.</param>
    public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
    {
        PredefinedPackage package =
            packages.Add(
                owner
                , executionOptions
                , PackageName
                , "Announce data needed shortly"
                , "The dbms_preload package announces that a table will be read shortly, so that the platform can fetch it while the session is idle instead of when the question is asked. Announcing costs nothing when the session is busy: what is announced is fetched only in the time which would otherwise be spent waiting, within the request rate and the daily allowance reserved for it, and it stops as soon as the session asks for anything itself.");

        // A capacity of 8 matches the eight parameters added below, and this also sets the upper
        // bound of 8 checked in Announce.
        TableFunctionParameterList parameters = new TableFunctionParameterList(8);

        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNameCatalog, "string", "varchar2", false, null, "Catalog of the table, or empty for any catalog."));
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNameSchema, "string", "varchar2", false, null, "Schema of the table, or empty for any schema."));
        // Only table_name passes true in this position. Announce still checks on its own that the
        // value is not blank.
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNameTableName, "string", "varchar2", true, null, "Name of the table which will be read."));
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNamePartition, "string", "varchar2", false, null, "Partition which will be read, or empty for the partitions in scope."));
        // The default of sixty is applied in Announce through "?? 60" when no value is given.
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNameWithinSec, "decimal", "numeric", false, null, "Number of seconds within which the table will be read. Defaults to sixty."));
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNameMaximumNumberOfRows, "decimal", "numeric", false, null, "Number of rows which will be read, or empty when the whole table will be. Naming it is what turns a fetch of a large table into a fetch of what is about to be looked at."));
        // Announce parses this value case-insensitively, so 'all' and 'All' are both accepted. A
        // value left empty stays null in the hint.
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNamePartitionScope, "string", "varchar2", false, null, "Which partitions will be read: 'One' for the partition named, which then has to be named; 'Selected' for the partitions this session has selected; 'All' for every partition of the data container. Left empty it is 'One' when a partition is named and 'Selected' when none is."));
        parameters.Add(new TableFunctionParameter(owner, executionOptions, ParameterNameDataContainerAlias, "string", "varchar2", false, null, "Alias of the data container which is to answer, as written in the connection. Needed once a session holds two data containers of the same platform, since the same table then exists twice; left empty, every data container which offers the table is meant."));

        package.Functions.AddProcedure(
            owner
            , executionOptions
            , "announce"
            , "Announce that a table will be read shortly."
            , "Tells the platform that the named table is expected to be read within the given number of seconds, so that it is fetched while the session is idle. The expectation counts in full within the period named and falls away over the period after that, so an announcement which turns out to be wrong stops influencing the order shortly after it stops being credible. Announcing a table which nothing offers as loadable is recorded and otherwise ignored, so a script may announce freely without knowing which platforms support it."
            , Announce
            , parameters);
    }

    /// <summary>
    /// Announces that a table will be read soon.
    /// </summary>
    public static void Announce(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?>? arguments, IDataProvider? callingProvider, object? tag)
    {
        // The manager is resolved first because the argument check below takes it as an input.
        var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

        // Accepts from 1 up to all 8 parameters; other counts raise itgenple021.
        ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, manager, "itgenple021", arguments, 1, 8, "Announce");

        // The table name is read before any other argument, so a missing or whitespace-only name
        // fails with itgenple022 before any further work.
        string? tableName = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameTableName, false));

        if (string.IsNullOrWhiteSpace(tableName))
        {
            throw
                new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenple022"
                    , "An announcement for pre-emptive loading names no table.");
        }

        // The optional values are read up front. A null here is carried into the hint as "not
        // given", except within_sec, which becomes 60 later.
        string? catalogName    = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameCatalog, false));
        string? schemaName     = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameSchema, false));
        string? partitionName  = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNamePartition, false));
        decimal? withinSec     = DataUtility.ConvertToDecimal(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameWithinSec, false));
        // The value is kept as a decimal here and only narrowed to long when the hint is built.
        decimal? maximumNumberOfRows  = DataUtility.ConvertToDecimal(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameMaximumNumberOfRows, false));
        string? partitionScopeName    = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNamePartitionScope, false));

        // This stays null unless a non-blank scope name is given, and null is passed to the hint
        // unchanged.
        PreemptiveLoadPartitionScope? partitionScope = null;

        if (!string.IsNullOrWhiteSpace(partitionScopeName))
        {
            // The true argument makes the parse ignore case. A name matching no member raises
            // itgenple032, which quotes both the scope name and the table.
            if (!Enum.TryParse(partitionScopeName, true, out PreemptiveLoadPartitionScope parsedPartitionScope))
            {
                throw
                    new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenple032"
                        , "The partition scope '{0}' of the announcement of table '{1}' is not one of 'One', 'Selected' or 'All'.".FormatSafe(partitionScopeName, tableName));
            }

            // The scope is assigned only after a successful parse, so a blank name leaves it null.
            partitionScope = parsedPartitionScope;
        }

        // Only a connection which hosts data containers can load ahead of time at all, on behalf of all of them
        if (manager is not ConnectionManager connectionManager)
        {
            // The ignored announcement is recorded at debug level and tagged with the table, so it
            // can be traced without raising an error.
            DraritixTrace.WriteLine(owner, executionOptions, "Announcement of table '" + tableName + "' ignored: this connection does not load data ahead.", "itgenple023", LoggingLevel.Debug, table: tableName);

            // The loader is never reached on this path and the alias argument is never read.
            return;
        }

        // The alias is read only here, once it is known that a hint will actually be built.
        string? dataContainerAlias = DataBasicUtility.ConvertToString(owner, executionOptions, ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, ParameterNameDataContainerAlias, false));

        // The decimals are narrowed by explicit casts. For example, within_sec 30.5 becomes 30.5
        // seconds, while maximum_number_of_rows 1500.9 becomes 1500, because a decimal-to-long
        // cast truncates toward zero and throws OverflowException when out of range. The source
        // text carries the statement id, so a hint can be traced back to its statement.
        connectionManager.GetPreemptiveLoader(owner, executionOptions)
                         .Hint(
                             owner
                             , executionOptions
                             , new PreemptiveLoadHint(
                                   owner
                                   , executionOptions
                                   , catalogName
                                   , schemaName
                                   , tableName!
                                   , partitionName
                                   , partitionScope
                                   , (double?)withinSec ?? 60
                                   , maximumNumberOfRows is null ? null : (long?)maximumNumberOfRows
                                   , "dbms_preload.announce, statement {0}".FormatSafe(executionOptions.SqlStatementId)
                                   , dataContainerAlias));
    }
}
