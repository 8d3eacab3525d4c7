/*
 * Registers a SQL package whose procedures and functions drive a relation analysis kept per
 * connection, and implements each entry point as a thin wrapper around that analysis. Every entry
 * point follows the same path. It resolves the connection manager from the execution context and
 * checks its argument count under its own error code. It then fetches the session stored for that
 * manager and hands the work to the session's analysis, turning the result into JSON, Markdown,
 * NDJSON or an Excel workbook. The session store, keyed by manager, is the only state shared
 * between calls. Start is the only entry point that builds settings from arguments. Analyse,
 * export and export_excel need a session to exist, while show, plan, read and add_statement start
 * one with default settings when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Tests the relations between the tables, with the vendor as arbiter.
///
/// Every function works on the analysis of the connection of the session. Reading stays within the share of the
/// allowance of the platform each function may use, and continues from the HTTP disk cache when called again.
/// </summary>
public static class DbmsRelationAnalysis
{
    /// <summary>
    /// Name under which the package is registered; the error text of GetSession tells the caller to
    /// call dbms_relation_analysis.start, so the two must stay in step.
    /// </summary>
    private const string PackageName = "dbms_relation_analysis";

    /// <summary>
    /// The same constant names a parameter at registration and looks up its argument by name in the
    /// entry point, so a rename here changes both sides together.
    /// </summary>
    private const string ParameterNameDataContainerAlias = "data_container_alias";

    private const string ParameterNamePartitions = "partitions";

    private const string ParameterNameMinuteShare = "minute_share";

    private const string ParameterNameHourShare = "hour_share";

    private const string ParameterNameDayShare = "day_share";

    private const string ParameterNameTestEnforcedKeys = "test_enforced_keys";

    private const string ParameterNameOnlyDeclaredRelations = "only_declared_relations";

    private const string ParameterNameFindCandidates = "find_candidates";

    private const string ParameterNameEarlyRefutation = "early_refutation";

    private const string ParameterNameChildTable = "child_table";

    private const string ParameterNameChildColumns = "child_columns";

    private const string ParameterNameParentTable = "parent_table";

    private const string ParameterNameParentColumns = "parent_columns";

    private const string ParameterNameLink = "link";

    private const string ParameterNameQuote = "quote";

    private const string ParameterNameFormat = "format";

    /// <summary>
    /// Adds the package with two procedures (start and add_statement) and six functions. Each entry
    /// is bound to a static method of this class, which receives the arguments as a dictionary
    /// keyed by the parameter names registered here.
    /// </summary>
    public static void RegisterPackage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        PredefinedPackages packages)
    {
        // Text shown as the description of the package as a whole; the entries below carry their
        // own short and long help texts.
        const string description =
            "The dbms_relation_analysis package tests the relations between the tables of a connection on its data: "
            + "the relations a driver declares, the ones a consultant adds with a quote of the vendor, and candidates "
            + "found on names. Every key is tested on every filled value until one confirmed exception ends the "
            + "test. Reading stays within a share of the allowance of the platform and continues from the HTTP disk "
            + "cache. The results hold identifiers and counts only.";

        var package = packages.Add(
            owner,
            executionOptions,
            DbmsRelationAnalysis.PackageName,
            "Test the relations between tables",
            description);

        // The nine parameters of start, all registered with false in the place where the statement
        // parameters have true, and Start reads every one of them as optional. The capacity of
        // nine matches the maximum of nine arguments that Start checks. The defaults named in the
        // help texts are only text: Start falls back to a fresh RelationAnalysisSettings, so a
        // default changed there must also be changed in these texts.
        var startParameters = new TableFunctionParameterList(9)
        {
            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameDataContainerAlias, "string", "varchar2",
                false, null,
                @"Alias of the data container to analyse; empty for the first data container with tables."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNamePartitions, "string", "varchar2", false, null,
                @"Comma-separated codes of the partitions to analyse; empty for the partitions the connection "
                + "offers by default."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameMinuteShare, "decimal", "numeric", false,
                null,
                @"Share of the calls per minute the analysis may use, as a fraction between 0 and 1. "
                + "Defaults to 0.75."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameHourShare, "decimal", "numeric", false, null,
                @"Share of the calls per hour the analysis may use, as a fraction between 0 and 1. "
                + "Defaults to 0.75."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameDayShare, "decimal", "numeric", false, null,
                @"Share of the calls per day the analysis may use, as a fraction between 0 and 1. "
                + "Defaults to 0.6, so 40 % stays for other use."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameTestEnforcedKeys, "boolean", "boolean",
                false, null,
                @"Whether to test relations the platform enforces as well. Defaults to false, since the platform "
                + "keeps them true."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameOnlyDeclaredRelations, "boolean", "boolean",
                false, null,
                @"Whether to test only the relations the driver declares, which is the check of the metadata of a "
                + "driver. Defaults to false."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameFindCandidates, "boolean", "boolean", false,
                null,
                @"Whether to look for candidates on the names of columns. Defaults to true."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameEarlyRefutation, "boolean", "boolean", false,
                null,
                @"Whether one confirmed exception ends the test of a relation. Defaults to true.")
        };

        package.
            Functions.
            AddProcedure(
                owner, executionOptions,
                "start",
                "Start an analysis.",
                "Starts a new analysis of the connection, which replaces the one it had. Nothing is read: the "
                + "relations the driver declares are listed (see the view SystemRelationAnalysisRelations) and the "
                + "settings are kept.",
                DbmsRelationAnalysis.Start,
                startParameters);

        package.Functions.AddFunction(
            owner, executionOptions,
            "show",
            "Show the declared relations.",
            @"Returns as JSON the relations of all five kinds the connection declares, without reading anything.",
            DbmsRelationAnalysis.Show,
            new(0),
            "clob");

        package.Functions.AddFunction(
            owner, executionOptions,
            "plan",
            "Plan the analysis.",
            "Sizes every table of the relations per partition and returns as JSON the calls and the clock time "
            + "from the allowances and the share. A table of unknown size is shown as such: it is never read to "
            + "learn its size.",
            DbmsRelationAnalysis.Plan,
            new(0),
            "clob");

        package.Functions.AddFunction(
            owner, executionOptions,
            "read",
            "Read the tables and test the relations.",
            "Reads every table the open relations need, the cheapest first, and tests every page as it arrives. "
            + "Returns as JSON how far each partition is. Reading stops when the share of a day is used, and waits "
            + "when the share of a minute or an hour is used; calling it again continues from the HTTP disk cache.",
            DbmsRelationAnalysis.Read,
            new(0),
            "clob");

        package.Functions.AddFunction(
            owner, executionOptions,
            "analyse",
            "Return the analysis as it stands.",
            "Returns as JSON the analysis of what has been read so far: the partitions, the tables and the verdict "
            + "per relation. Reads nothing.",
            DbmsRelationAnalysis.Analyse,
            new(0),
            "clob");

        // The six parameters of add_statement, each marked with true and read by AddStatement
        // through StringGetNonOptionalArgument; AddStatement also demands exactly six arguments.
        var statementParameters = new TableFunctionParameterList(6)
        {
            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameChildTable, "string", "varchar2", true, null,
                "Full name of the table with the references, as Schema.Table."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameChildColumns, "string", "varchar2", true, null,
                "Comma-separated columns of that table."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameParentTable, "string", "varchar2", true, null,
                "Full name of the referenced table."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameParentColumns, "string", "varchar2", true,
                null, "Comma-separated columns of the referenced table."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameLink, "string", "varchar2", true, null,
                "Link to the documentation or specification of the vendor."),

            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameQuote, "string", "varchar2", true, null,
                "Quote of the vendor which states the relation.")
        };

        package.Functions.AddProcedure(
            owner, executionOptions,
            "add_statement",
            "Add a statement of the vendor.",
            "Adds a relation the driver does not declare, with the link and the quote of the vendor which state it. "
            + "A candidate which the analysis found becomes a key through a statement. The statement is kept in the "
            + "analysis and not in the driver.",
            DbmsRelationAnalysis.AddStatement,
            statementParameters);

        // The single optional parameter of export; Export accepts zero or one argument, and a
        // missing value means JSON.
        var exportParameters = new TableFunctionParameterList(1)
        {
            new(owner, executionOptions, DbmsRelationAnalysis.ParameterNameFormat, "string", "varchar2", false, null,
                @"One of 'json', 'markdown' or 'ndjson'. Defaults to 'json'. There is no export as C#.")
        };

        package.Functions.AddFunction(
            owner, executionOptions,
            "export",
            "Export the report as text.",
            "Returns the report as JSON (the whole analysis), as Markdown for a ticket or as NDJSON (the reading "
            + "journal, one event per line).",
            DbmsRelationAnalysis.Export,
            exportParameters,
            "clob");

        package.Functions.AddFunction(
            owner, executionOptions,
            "export_excel",
            "Export the report as an Excel workbook.",
            "Returns the report as an Excel workbook with a row per relation and a sheet with the tables, rows and "
            + "calls per partition.",
            DbmsRelationAnalysis.ExportExcel,
            new(0),
            "blob");
    }

    /// <summary>
    /// Resolves the manager of the remote platform connection for this execution. The cast with as
    /// turns a null manager or a manager of any other type into null, which ends in error
    /// itgenrla008. Every entry point calls this first, so none of them reaches the session store
    /// without a platform connection.
    /// </summary>
    private static ConnectionManager GetConnectionManager(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution)
    {
        // The result of the provider lookup is kept only when it is a ConnectionManager; the
        // session store is keyed by that manager.
        var manager = DefaultPSqlPackages.GetProviderManager_RemoteDb(
                owner, executionOptions, sqlExecutionStep, queryStatePerExecution)
            as ConnectionManager;

        if (manager is not null)
        {
            return manager;
        }

        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenrla008",
            "The Relation Analysis needs a connection to a platform.");
    }

    /// <summary>
    /// Returns the analysis of the connection, which the function may not start when it is absent.
    /// </summary>
    private static RelationAnalysisSession GetSession(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager,
        bool startWhenAbsent)
    {
        // Sessions are looked up by the manager, so each connection has at most the one session
        // this store returns for it.
        var session = RelationAnalysisSessions.Get(manager);

        if (session is not null)
        {
            return session;
        }

        // Analyse, Export and ExportExcel pass false, so they report error itgenrla009 instead of
        // reporting on an analysis that was never started.
        if (!startWhenAbsent)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenrla009",
                "No analysis has been started on this connection. Call dbms_relation_analysis.start first.");
        }

        // An implicit start passes null as data container, which Start also passes for a blank
        // alias, and default settings. Unlike Start, it does not call GatherRelations afterwards.
        return RelationAnalysisSessions.Start(owner, executionOptions, manager, null, new());
    }

    /// <summary>
    /// Reads an optional boolean argument by name. Callers treat a null result as absent and apply
    /// the default; an explicit false is kept, since ?? replaces only null.
    /// </summary>
    private static bool? GetBoolean(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, object?> arguments,
        string name)
    {
        return DataUtility.ConvertToBoolean(
            owner,
            executionOptions,
            ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, name));
    }

    /// <summary>
    /// Reads an optional fraction through a decimal conversion; the result is cast to double and
    /// keeps null for an absent value, which callers replace with the default share.
    /// </summary>
    private static double? GetFraction(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, object?> arguments,
        string name)
    {
        var value = DataUtility.ConvertToDecimal(
            owner,
            executionOptions,
            ExpressionUtility.GetParameterByName(owner, executionOptions, arguments, name));

        // A nullable decimal cast to a nullable double stays null when null, and 0.75m becomes
        // 0.75.
        return (double?)value;
    }

    /// <summary>
    /// Splits a comma-separated list into trimmed entries of at least one character.
    /// </summary>
    private static string[] SplitList(string? text)
    {
        // For example " A, ,B ,," gives ["A", "B"], and null or whitespace gives an empty array.
        // Start reads an empty list as the default partitions, while AddStatement refuses it.
        return String.IsNullOrWhiteSpace(text)
            ? Array.Empty<string>()
            : text.
                Split(',').
                Select(_p => _p.Trim()).
                Where(_p => _p.Length > 0).
                ToArray();
    }

    // --- Procedures and functions ---------------------------------------------------------------

    /// <summary>
    /// Starts an analysis, replacing the one of the connection.
    /// </summary>
    public static void Start(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // The manager is resolved before the arguments are checked, because the check takes the
        // manager as an argument.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // Accepts zero to nine arguments, one for each parameter registered for start.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla011", arguments, 0, 9, "Start");

        // Partitions arrive as one comma-separated string and are split into codes, so "P1, P2"
        // becomes two codes.
        var partitions = DbmsRelationAnalysis.SplitList(
                DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    ExpressionUtility.GetParameterByName(
                        owner, executionOptions, arguments, DbmsRelationAnalysis.ParameterNamePartitions)));

        // Each setting takes the argument when it is present and otherwise the value of a freshly
        // constructed RelationAnalysisSettings, so the defaults live in that class. An empty list
        // of partitions counts as absent, like a null value.
        var settings = new RelationAnalysisSettings
        {
            Partitions =
                partitions.Length == 0
                    ? new RelationAnalysisSettings().Partitions
                    : partitions,

            MinuteShare =
                DbmsRelationAnalysis.GetFraction(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameMinuteShare) ??
                new RelationAnalysisSettings().MinuteShare,

            HourShare =
                DbmsRelationAnalysis.GetFraction(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameHourShare) ?? new RelationAnalysisSettings().HourShare,

            DayShare =
                DbmsRelationAnalysis.GetFraction(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameDayShare) ?? new RelationAnalysisSettings().DayShare,

            TestEnforcedKeys =
                DbmsRelationAnalysis.GetBoolean(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameTestEnforcedKeys) ??
                new RelationAnalysisSettings().TestEnforcedKeys,

            OnlyDeclaredRelations =
                DbmsRelationAnalysis.GetBoolean(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameOnlyDeclaredRelations) ??
                new RelationAnalysisSettings().OnlyDeclaredRelations,

            FindCandidates =
                DbmsRelationAnalysis.GetBoolean(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameFindCandidates) ??
                new RelationAnalysisSettings().FindCandidates,

            EarlyRefutation =
                DbmsRelationAnalysis.GetBoolean(
                    owner,
                    executionOptions,
                    arguments,
                    DbmsRelationAnalysis.ParameterNameEarlyRefutation) ??
                new RelationAnalysisSettings().EarlyRefutation
        };

        // The alias is optional; a null, empty or blank value is passed on as null below.
        var dataContainer = DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            ExpressionUtility.GetParameterByName(
                owner, executionOptions, arguments, DbmsRelationAnalysis.ParameterNameDataContainerAlias));

        // Creates the session for this manager with the settings just built. The registered help
        // describes this as replacing the analysis the connection had, so earlier reading results
        // belong to the replaced session.
        var session = RelationAnalysisSessions.Start(
            owner,
            executionOptions,
            manager,
            String.IsNullOrWhiteSpace(dataContainer) ? null : dataContainer,
            settings);

        // The relations of the driver are gathered right away, so the report is complete.
        session.Analysis.GatherRelations();
    }

    /// <summary>
    /// Returns as JSON what the driver declares, without reading anything.
    /// </summary>
    public static object? Show(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // Like every entry point, Show resolves the manager first, so it fails with itgenrla008
        // without a platform connection.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // Show takes no arguments; any argument at all ends in error itgenrla012.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla012", arguments, 0, 0, "Show");

        // Show may start a session with default settings, so it works on a connection where start
        // was never called.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, true);
        // The return value, if any, is not used; the JSON below is built from the analysis after
        // this call.
        session.Analysis.Show();

        // The report names the data container alias and the driver name of the session's host next
        // to the analysis.
        return RelationAnalysis.ToJson(session.Analysis.ToFile(
            session.Host.DataContainerAlias,
            session.Host.DriverName));
    }

    /// <summary>
    /// Returns as JSON the size per table, the calls and the clock per partition and the context, without reading
    /// anything beyond what metadata tells: a table of unknown size stays unknown.
    /// </summary>
    public static object? Plan(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // Plan resolves the manager in the same way as every other entry point before anything
        // else.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // Plan takes no arguments; any argument ends in error itgenrla013.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla013", arguments, 0, 0, "Plan");

        // Plan may start a session with default settings when none exists.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, true);

        // The plan of the analysis is serialized as it is returned; no table data is read here.
        return RelationAnalysis.PlanToJson(session.Analysis.Plan(false));
    }

    /// <summary>
    /// Reads every open table and tests every page, within the share and from the cache, and returns how far every
    /// partition is.
    /// </summary>
    public static object? Read(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // Read resolves the manager before checking arguments, like every other entry point.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // Read takes no arguments; any argument ends in error itgenrla014.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla014", arguments, 0, 0, "Read");

        // Read may start a session with default settings when none exists.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, true);

        // The cancellation token of the execution is passed on, so cancelling the statement can
        // stop the reading.
        session.Analysis.Read(executionOptions.CancellationToken);

        // The statuses are taken after Read returns, so they show how far each partition has come
        // over this call and earlier ones.
        return RelationAnalysis.PartitionStatusesToJson(session.Analysis.GetPartitionStatuses());
    }

    /// <summary>
    /// Returns as JSON the analysis of what has been read, without reading anything.
    /// </summary>
    public static object? Analyse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // Analyse resolves the manager before checking arguments, like every other entry point.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // Analyse takes no arguments; any argument ends in error itgenrla015.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla015", arguments, 0, 0, "Analyse");

        // Analyse does not start a session; without one it fails with error itgenrla009.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, false);

        // Builds the same JSON as Show and the json export, from whatever the analysis holds at
        // this moment.
        return RelationAnalysis.ToJson(session.Analysis.ToFile(
            session.Host.DataContainerAlias,
            session.Host.DriverName));
    }

    /// <summary>
    /// Adds a statement of the vendor for a relation the driver does not declare.
    /// </summary>
    public static void AddStatement(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // AddStatement resolves the manager before checking arguments, like every other entry
        // point.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // All six arguments must be given; fewer or more end in error itgenrla016.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla016", arguments, 6, 6, "AddStatement");

        // Table names are passed on as given, without being split or checked here.
        var childTable = ExpressionUtility.StringGetNonOptionalArgument(
            owner,
            executionOptions,
            arguments,
            DbmsRelationAnalysis.ParameterNameChildTable);

        // Column lists are split on commas and trimmed, so "A, B" gives two columns.
        var childColumns = SplitList(ExpressionUtility.StringGetNonOptionalArgument(
            owner,
            executionOptions,
            arguments,
            DbmsRelationAnalysis.ParameterNameChildColumns));

        var parentTable = ExpressionUtility.StringGetNonOptionalArgument(
            owner,
            executionOptions,
            arguments,
            DbmsRelationAnalysis.ParameterNameParentTable);

        var parentColumns = SplitList(ExpressionUtility.StringGetNonOptionalArgument(
            owner,
            executionOptions,
            arguments,
            DbmsRelationAnalysis.ParameterNameParentColumns));

        // The link and the quote are not parsed; they are kept as text in the statement.
        var link = ExpressionUtility.StringGetNonOptionalArgument(
            owner,
            executionOptions,
            arguments,
            DbmsRelationAnalysis.ParameterNameLink);

        var quote = ExpressionUtility.StringGetNonOptionalArgument(
            owner,
            executionOptions,
            arguments,
            DbmsRelationAnalysis.ParameterNameQuote);

        // Columns pair up by position, so both lists need the same nonzero length. For example,
        // child "A,B" with parent "X" gives 2 against 1 and fails, and a child list of only commas
        // or blanks splits to zero columns and fails too.
        if (childColumns.Length == 0 || childColumns.Length != parentColumns.Length)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenrla017",
                "A statement names as many columns of the referenced table as of the table with the references, "
                + "and at least one.");
        }

        // The check above runs before the session is fetched, so a refused statement never starts
        // a session.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, true);

        // The statement records the link, the quote and the UTC time of this call.
        session.Analysis.AddStatement(
            childTable,
            childColumns,
            parentTable,
            parentColumns,
            new RelationStatement(link, quote, DateTime.UtcNow));
    }

    /// <summary>
    /// Returns the analysis as text, as Markdown or as the NDJSON of the journal of what has been read.
    /// </summary>
    public static object? Export(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // Export resolves the manager before checking arguments, like every other entry point.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // The format argument is optional, so zero or one argument is accepted; more end in error
        // itgenrla018.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla018", arguments, 0, 1, "Export");

        // Export does not start a session; without one it fails with error itgenrla009.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, false);

        // A null format becomes "json", and the value is trimmed and lowercased, so " Markdown "
        // selects "markdown".
        var format =
            (DataBasicUtility.ConvertToString(
                     owner,
                     executionOptions,
                     ExpressionUtility.GetParameterByName(
                         owner, executionOptions, arguments, DbmsRelationAnalysis.ParameterNameFormat))
                 ?? "json")
            .Trim()
            .ToLowerInvariant();

        switch (format)
        {
            // A blank format trims to the empty string and is treated as JSON as well.
            case "json":
            case "":

                return RelationAnalysis.ToJson(session.Analysis.ToFile(
                    session.Host.DataContainerAlias,
                    session.Host.DriverName));

            case "markdown":

                return RelationAnalysis.ToMarkdown(session.Analysis.ToFile(
                    session.Host.DataContainerAlias,
                    session.Host.DriverName));

            // NDJSON comes from the journal of the analysis rather than from the report that json
            // and markdown are built on.
            case "ndjson":

                return session.Analysis.GetJournalAsNdjson();

            // Any other value is refused, and the message quotes the format after trimming and
            // lowercasing.
            default:

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenrla019",
                    $"The format '{format}' of the report is not one of 'json', 'markdown' or 'ndjson'.");
        }
    }

    /// <summary>
    /// Returns the analysis as an Excel workbook of which every relation is a row.
    /// </summary>
    public static object? ExportExcel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        SparseArrayPool? sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider? callingProvider,
        object? tag)
    {
        // ExportExcel resolves the manager before checking arguments, like every other entry
        // point.
        var manager = DbmsRelationAnalysis.GetConnectionManager(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution);

        // ExportExcel takes no arguments; any argument ends in error itgenrla020.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner, executionOptions, manager, "itgenrla020", arguments, 0, 0, "ExportExcel");

        // ExportExcel does not start a session; without one it fails with error itgenrla009.
        var session = DbmsRelationAnalysis.GetSession(owner, executionOptions, manager, false);

        // The workbook is built from the same report as the JSON and Markdown exports, and the
        // function is registered as returning a blob.
        return RelationAnalysis.ToExcel(
            owner,
            executionOptions,
            session.Analysis.ToFile(session.Host.DataContainerAlias, session.Host.DriverName));
    }
}
