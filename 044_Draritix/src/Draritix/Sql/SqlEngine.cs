namespace Draritix.Sql.V1;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// The SQL engine of one connection: parses statement texts into parse trees (through its parse
/// tree cache), builds and executes the trees of a batch, keeps the caches of the connection
/// (query plans, compiled expressions) and the settings and statistics of its statements.
/// </summary>
public sealed class SqlEngine
{
    /// <summary>
    /// Deepest nesting of parentheses the lexer accepts.
    /// </summary>
    public const int MaximumNesting = 1000;

    /// <summary>
    /// Stack reserved for the thread which parses, since the parser recurses per nesting level.
    /// </summary>
    private const int ParserMaximumStackSize = 64 * 1024 * 1024;

    /// <summary>
    /// Anonymization maps, shared by the engines of the process.
    /// </summary>
    public static AnonymizationMaps AnonymizationMaps { get; } = new();

    /// <summary>
    /// Cache of compiled expressions of the engine.
    /// </summary>
    internal readonly ExpressionToProjectionCache z_ = new();

    /// <summary>
    /// Whether identifiers are compared case sensitive.
    /// </summary>
    internal bool y_;

    private long numberOfStatementsParsed;
    private long ticksOfStatementsParsed;
    private long numberOfAllStatementsExecuted;
    private long ticksOfAllStatementsExecuted;
    private long queryPlanCacheEvictedCount;

    private readonly Dictionary<StatementKind, StatementStatistics> statistics = new();

    /// <summary>
    /// Constructs the engine of a connection.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    public SqlEngine(GlobalState owner, ExecutionOptions executionOptions)
    {
        EngineStartUtc = DateTime.UtcNow;

        // Joins are part of the licensed select; without it no join is allowed.
        LicenseMaximumNumberOfJoins
            = LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
                ? int.MaxValue
                : 0;

        foreach (StatementKind kind in Enum.GetValues(typeof(StatementKind)))
        {
            statistics[kind] = new StatementStatistics();
        }
    }

    #region Settings

    /// <summary>
    /// Moment the engine was started.
    /// </summary>
    public DateTime EngineStartUtc { get; }

    /// <summary>
    /// Whether identifiers are compared case sensitive.
    /// </summary>
    public bool IsIdentifierComparedCaseSensitive
    {
        get => y_;
        set => y_ = value;
    }

    /// <summary>
    /// Whether filters are forwarded to the data containers instead of being evaluated locally.
    /// </summary>
    public bool ForwardFiltersToDataContainers { get; set; } = true;

    /// <summary>
    /// Whether filters of EXISTS subqueries on child tables are forwarded to the data containers.
    /// </summary>
    public bool ForwardChildExistsFiltersToDataContainers { get; set; } = true;

    /// <summary>
    /// Whether the columns projected are forwarded to the data containers.
    /// </summary>
    public bool ForwardProjectionsToDataContainers { get; set; } = true;

    /// <summary>
    /// Whether the columns projected are forwarded to the target of a synchronize.
    /// </summary>
    public bool ForwardProjectionsToSynchronizeTarget { get; set; } = true;

    /// <summary>
    /// Whether the rows fetched from data containers are shuffled, to find queries which depend on
    /// an order that is not asked for.
    /// </summary>
    public bool ShuffleDataContainerFetchResults { get; set; }

    /// <summary>
    /// Whether invalid dates are corrected instead of refused.
    /// </summary>
    public bool CorrectInvalidDates { get; set; }

    /// <summary>
    /// Whether equal strings of result sets share one instance.
    /// </summary>
    public bool ShareStrings { get; set; }

    /// <summary>
    /// Whether equal byte arrays of result sets share one instance.
    /// </summary>
    public bool ShareByteArrays { get; set; }

    /// <summary>
    /// Whether the sparse arrays of result sets are compressed.
    /// </summary>
    public bool CompressSparseArrays { get; set; }

    /// <summary>
    /// Licensed maximum number of joins in one select.
    /// </summary>
    public int LicenseMaximumNumberOfJoins { get; }

    /// <summary>
    /// Largest degree of parallelism of PSQL parallel statements; null for the default.
    /// </summary>
    public int? PSqlMaxParallel { get; set; }

    /// <summary>
    /// Settings of the preemptive loading.
    /// </summary>
    public PreemptiveLoadSettings PreemptiveLoadSettings { get; } = new();

    /// <summary>
    /// Tables read by the statements, for the preemptive loading.
    /// </summary>
    public PreemptiveLoadDemandLog PreemptiveLoadDemandLog { get; } = new();

    /// <summary>
    /// Tables loaded completely by the preemptive loading.
    /// </summary>
    public PreemptiveLoadCompleteSets PreemptiveLoadCompleteSets { get; } = new();

    #endregion

    #region Caches

    /// <summary>
    /// Cache of the parse trees of statement texts.
    /// </summary>
    public ParseTreeCache ParseTreeCache { get; } = new();

    /// <summary>
    /// Cache of the query plans of statements.
    /// </summary>
    public QueryPlanCache QueryPlanCache { get; } = new();

    /// <summary>
    /// Number of query plans removed from the cache.
    /// </summary>
    public long QueryPlanCacheEvictedCount => Interlocked.Read(ref queryPlanCacheEvictedCount);

    /// <summary>
    /// Removes a query plan from the cache.
    /// </summary>
    public bool EvictQueryPlan(string key)
    {
        if (QueryPlanCache.TryRemove(key, out _))
        {
            Interlocked.Increment(ref queryPlanCacheEvictedCount);

            return true;
        }

        return false;
    }

    #endregion

    #region Statistics

    /// <summary>
    /// Kind of statement, for the statistics.
    /// </summary>
    private enum StatementKind
    {
        Ddl,
        Delete,
        Insert,
        Set,
        Update,
        Use,
        BeginTransaction,
        CommitTransaction,
        RollbackTransaction
    }

    /// <summary>
    /// Statistics of the statements of one kind.
    /// </summary>
    private sealed class StatementStatistics
    {
        public long Number;
        public long Ticks;
        public string LastStatement;
    }

    /// <summary>
    /// Number of statement texts parsed.
    /// </summary>
    public long NumberOfStatementsParsed => Interlocked.Read(ref numberOfStatementsParsed);

    /// <summary>
    /// Stopwatch ticks spent parsing.
    /// </summary>
    public long TicksOfStatementsParsed => Interlocked.Read(ref ticksOfStatementsParsed);

    /// <summary>
    /// Number of statements executed.
    /// </summary>
    public long NumberOfAllStatementsExecuted => Interlocked.Read(ref numberOfAllStatementsExecuted);

    /// <summary>
    /// Stopwatch ticks spent preparing and starting statements.
    /// </summary>
    public long TicksOfAllStatementsExecuted => Interlocked.Read(ref ticksOfAllStatementsExecuted);

    public long NumberOfDdlStatementsExecuted => GetNumber(StatementKind.Ddl);
    public long NumberOfDeleteStatementsExecuted => GetNumber(StatementKind.Delete);
    public long NumberOfInsertStatementsExecuted => GetNumber(StatementKind.Insert);
    public long NumberOfSetStatementsExecuted => GetNumber(StatementKind.Set);
    public long NumberOfUpdateStatementsExecuted => GetNumber(StatementKind.Update);
    public long NumberOfUseStatementsExecuted => GetNumber(StatementKind.Use);
    public long NumberOfBeginTransactionStatementsExecuted => GetNumber(StatementKind.BeginTransaction);
    public long NumberOfCommitTransactionStatementsExecuted => GetNumber(StatementKind.CommitTransaction);
    public long NumberOfRollbackTransactionStatementsExecuted => GetNumber(StatementKind.RollbackTransaction);

    public long TicksOfDdlStatementsExecuted => GetTicks(StatementKind.Ddl);
    public long TicksOfDeleteStatementsExecuted => GetTicks(StatementKind.Delete);
    public long TicksOfInsertStatementsExecuted => GetTicks(StatementKind.Insert);
    public long TicksOfSetStatementsExecuted => GetTicks(StatementKind.Set);
    public long TicksOfUpdateStatementsExecuted => GetTicks(StatementKind.Update);
    public long TicksOfUseStatementsExecuted => GetTicks(StatementKind.Use);
    public long TicksOfBeginTransactionStatementsExecuted => GetTicks(StatementKind.BeginTransaction);
    public long TicksOfCommitTransactionStatementsExecuted => GetTicks(StatementKind.CommitTransaction);
    public long TicksOfRollbackTransactionStatementsExecuted => GetTicks(StatementKind.RollbackTransaction);

    public string LastSqlDdlStatement => GetLast(StatementKind.Ddl);
    public string LastSqlDeleteStatement => GetLast(StatementKind.Delete);
    public string LastSqlInsertStatement => GetLast(StatementKind.Insert);
    public string LastSqlSetStatement => GetLast(StatementKind.Set);
    public string LastSqlUpdateStatement => GetLast(StatementKind.Update);
    public string LastSqlUseStatement => GetLast(StatementKind.Use);
    public string LastSqlBeginTransactionStatement => GetLast(StatementKind.BeginTransaction);
    public string LastSqlCommitTransactionStatement => GetLast(StatementKind.CommitTransaction);
    public string LastSqlRollbackTransactionStatement => GetLast(StatementKind.RollbackTransaction);

    /// <summary>
    /// Text of the last batch executed.
    /// </summary>
    public string LastSqlStatement { get; private set; }

    /// <summary>
    /// Moment the last batch was started.
    /// </summary>
    public DateTime LastSqlStatementStartUtc { get; private set; }

    private long GetNumber(StatementKind kind) => Interlocked.Read(ref statistics[kind].Number);

    private long GetTicks(StatementKind kind) => Interlocked.Read(ref statistics[kind].Ticks);

    private string GetLast(StatementKind kind) => Volatile.Read(ref statistics[kind].LastStatement);

    /// <summary>
    /// Kind of the statement for the statistics; null for a kind without statistics of its own.
    /// </summary>
    private static StatementKind? GetStatementKind(DraritixSQL.SqlStatementContext statement)
    {
        if (statement.ddlStatement() != null) return StatementKind.Ddl;
        if (statement.deleteStatement() != null) return StatementKind.Delete;
        if (statement.insertStatement() != null) return StatementKind.Insert;
        if (statement.setStatement() != null) return StatementKind.Set;
        if (statement.updateStatement() != null) return StatementKind.Update;
        if (statement.useStatement() != null) return StatementKind.Use;

        if (statement.transactionStatement() is { } transaction)
        {
            return transaction.beginTransactionStatement() != null
                ? StatementKind.BeginTransaction
                : transaction.commitTransactionStatement() != null
                    ? StatementKind.CommitTransaction
                    : StatementKind.RollbackTransaction;
        }

        return null;
    }

    #endregion

    #region Parsing

    /// <summary>
    /// Parse trees of the statement text, from the cache when the text was parsed before.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlStatement">Text of one or more statements.</param>
    /// <returns>The parse tree of the batch.</returns>
    public IParseTree[] GetParseTrees(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
    {
        sqlStatement ??= string.Empty;

        if (ParseTreeCache.TryGet(sqlStatement, out var cached))
        {
            return cached;
        }

        // Parsing the same text twice at the same time would only waste time, so parses of one
        // text wait for each other and the later ones find the tree in the cache.
        lock (ParseTreeCache.GetParseLock(sqlStatement))
        {
            if (ParseTreeCache.TryGet(sqlStatement, out cached))
            {
                return cached;
            }

            var stopwatch = Stopwatch.StartNew();

            var batch = ParseBatch(owner, executionOptions, sqlStatement, out var tokenCount);

            Interlocked.Increment(ref numberOfStatementsParsed);
            Interlocked.Add(ref ticksOfStatementsParsed, stopwatch.ElapsedTicks);

            IParseTree[] parseTrees = [batch];

            ParseTreeCache.Add(sqlStatement, parseTrees, tokenCount);

            return parseTrees;
        }
    }

    /// <summary>
    /// Parses the text as a batch of statements; a syntax error throws the syntax error message.
    /// </summary>
    internal static DraritixSQL.SqlBatchContext ParseBatch(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, out int tokenCount)
    {
        DraritixSQL.SqlBatchContext result = null;
        Exception failure = null;
        var count = 0;

        // Deeply nested text recurses deeply, so the parse runs on a thread with a large stack.
        ParserThreads.Execute(
            () =>
            {
                try
                {
                    var parser = CreateParser(owner, executionOptions, sqlStatement, out var tokenStream);

                    result = parser.sqlBatch();

                    count = tokenStream.Size;
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            },
            ParserMaximumStackSize);

        if (failure != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        tokenCount = count;

        return result;
    }

    /// <summary>
    /// Creates a parser of the text which reports syntax errors as the syntax error message.
    /// </summary>
    internal static DraritixSQL CreateParser(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement, out CancellableTokenStream tokenStream)
    {
        var errorListener = new DraritixParserErrorListener(owner, executionOptions, sqlStatement);

        var lexer = new DraritixSQLTokens(new AntlrInputStream(sqlStatement))
                    {
                        MaximumNesting = MaximumNesting
                    };

        lexer.RemoveErrorListeners();
        lexer.AddErrorListener(errorListener);

        tokenStream = new CancellableTokenStream(lexer, executionOptions.CancellationToken);

        var parser = new DraritixSQL(tokenStream)
                     {
                         CancellationToken = executionOptions.CancellationToken
                     };

        parser.RemoveErrorListeners();
        parser.AddErrorListener(errorListener);

        return parser;
    }

    /// <summary>
    /// Checks the syntax of the text; a syntax error throws the syntax error message.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlStatement">Text of one or more statements.</param>
    public static void CheckSyntax(GlobalState owner, ExecutionOptions executionOptions, string sqlStatement)
    {
        ParseBatch(owner, executionOptions, sqlStatement ?? string.Empty, out _);
    }

    #endregion

    #region Execution

    /// <summary>
    /// Executes the statements of the text, giving the result set of the first statement; the
    /// result sets of the next statements follow through its next result set supplier.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sqlStatement">Text of one or more statements.</param>
    /// <param name="parameters">Parameters available for substitution.</param>
    /// <param name="additionalFilters">Filters pushed by the caller.</param>
    /// <param name="executionEnvironment">Environment to execute in.</param>
    /// <param name="queryPlanState">State of the query planning.</param>
    /// <param name="queryStatePerExecution">State of the execution.</param>
    internal FirehoseResultSet Execute(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        IProviderManager        manager,
        string                  sqlStatement,
        ParameterList           parameters,
        QueryObject             additionalFilters,
        ExecutionEnvironment    executionEnvironment,
        QueryPlanState          queryPlanState,
        IQueryStatePerExecution queryStatePerExecution)
    {
        LastSqlStatement         = sqlStatement;
        LastSqlStatementStartUtc = DateTime.UtcNow;

        var batch = (DraritixSQL.SqlBatchContext)GetParseTrees(owner, executionOptions, sqlStatement)[0];

        var stopwatch = Stopwatch.StartNew();

        var tree = new SqlBatchTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState);

        tree.Prepare(owner, executionOptions, sqlExecutionStep, batch);

        var result = tree.Execute(owner, executionOptions, sqlExecutionStep, parameters, additionalFilters, null, queryStatePerExecution);

        var ticks = stopwatch.ElapsedTicks;

        foreach (var statement in batch.sqlOrPSqlStatement())
        {
            Interlocked.Increment(ref numberOfAllStatementsExecuted);

            if (statement.sqlStatement() is { } sql && GetStatementKind(sql) is { } kind)
            {
                var kindStatistics = statistics[kind];

                Interlocked.Increment(ref kindStatistics.Number);
                Interlocked.Add(ref kindStatistics.Ticks, ticks);
                Volatile.Write(ref kindStatistics.LastStatement, sql.GetOriginalText());
            }
        }

        Interlocked.Add(ref ticksOfAllStatementsExecuted, ticks);

        return result;
    }

    /// <summary>
    /// Plans of the statements of the text, one per statement in the order of the text, such as for
    /// EXECUTE IMMEDIATE of PSQL.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sqlStatement">Text of one or more statements.</param>
    /// <param name="parameters">Parameters available for substitution.</param>
    /// <param name="additionalFilters">Filters pushed by the caller.</param>
    /// <param name="cacheParseTree">Whether the parse tree of the text is taken from and kept in the parse tree cache.</param>
    /// <param name="executionEnvironment">Environment to prepare the statements in.</param>
    /// <param name="queryPlanState">State of the query planning.</param>
    internal QueryPlan[] Parse(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IProviderManager     manager,
        string               sqlStatement,
        ParameterList        parameters,
        QueryObject          additionalFilters,
        bool                 cacheParseTree,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState       queryPlanState)
    {
        var batch = cacheParseTree
                        ? (DraritixSQL.SqlBatchContext)GetParseTrees(owner, executionOptions, sqlStatement)[0]
                        : ParseBatch(owner, executionOptions, sqlStatement ?? string.Empty, out _);

        var statements = batch.sqlOrPSqlStatement();

        var result = new QueryPlan[statements.Length];

        for (var i = 0; i < statements.Length; i++)
        {
            // Each statement gets a tree of its own, so that each gives its own result.
            var statementBatch = statements.Length == 1
                                     ? batch
                                     : cacheParseTree
                                         ? (DraritixSQL.SqlBatchContext)GetParseTrees(owner, executionOptions, statements[i].GetOriginalText())[0]
                                         : ParseBatch(owner, executionOptions, statements[i].GetOriginalText(), out _);

            var tree = new SqlBatchTree(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState);

            tree.Prepare(owner, executionOptions, sqlExecutionStep, statementBatch);

            result[i] = QueryPlan.CreateFrom(owner, executionOptions, sqlExecutionStep, tree, manager, parameters, additionalFilters, queryPlanState, null);
        }

        return result;
    }

    /// <summary>
    /// Executes the plans in order and gives the rows of the last one, read in full; the rows are
    /// not disposed.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="queryPlans">Plans of the statements, in the order of the text.</param>
    /// <param name="sqlStatement">Text of the statements, for messages.</param>
    /// <param name="parameters">Parameters the plans were made with.</param>
    internal ResultSet ExecuteSetterNoDisposeFromQueryPlans(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        QueryPlan[]      queryPlans,
        string           sqlStatement,
        ParameterList    parameters)
    {
        ResultSet result = null;

        foreach (var queryPlan in queryPlans)
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            var fields = queryPlan.GetFields(owner, executionOptions, sqlExecutionStep);

            var rows = queryPlan.Fetch(owner, executionOptions, sqlExecutionStep, sqlStatement).ToList();

            result = new ResultSet(owner, executionOptions, null, "itgensql978", QueryTreeType.Psql, new DatabaseColumnDefinitionCollection(owner, executionOptions, fields), rows);
        }

        return result ?? throw new DraritixSystemException(owner, executionOptions, "itgensql979", "No statements.");
    }

    /// <summary>
    /// Largest degree of parallelism of PSQL parallel statements on this connection; null for the
    /// default.
    /// </summary>
    public int? GetPSqlMaxParallel(GlobalState owner, ExecutionOptions executionOptions) => PSqlMaxParallel;

    /// <summary>
    /// Marks the moment right before rows are written physically to a data container.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="writeKind">Kind of write, such as "delete".</param>
    public static void PhysicalWriteHook(GlobalState owner, ExecutionOptions executionOptions, string writeKind)
    {
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        DraritixTrace.WriteLine(owner, executionOptions, $"Physical {writeKind} on a data container starts.", "itgensql903", LoggingLevel.Debug);
    }

    #endregion

    #region Description

    /// <summary>
    /// Version of the engine.
    /// </summary>
    public static string GetVersion(GlobalState owner, ExecutionOptions executionOptions)
    {
        return typeof(SqlEngine).Assembly.GetName().Version?.ToString() ?? "0.0.0.0";
    }

    /// <summary>
    /// Release of the engine: the major and minor version.
    /// </summary>
    public static string GetRelease(GlobalState owner, ExecutionOptions executionOptions)
    {
        var version = typeof(SqlEngine).Assembly.GetName().Version;

        return version == null ? "0.0" : $"{version.Major}.{version.Minor}";
    }

    /// <summary>
    /// Name and version of the engine.
    /// </summary>
    public string GetFullName(GlobalState owner, ExecutionOptions executionOptions)
    {
        return $"Draritix UniversalSQL {GetVersion(owner, executionOptions)}";
    }

    /// <summary>
    /// Settings of this engine as runtime settings.
    /// </summary>
    public IEnumerable<RuntimeSettingValue> GetCustomSettings()
    {
        var className = typeof(SqlEngine).FullName;

        yield return new RuntimeSettingValue("Draritix.Sql.V1.SqlEngine.ForwardFiltersToDataContainers", ForwardFiltersToDataContainers, "Whether filters are forwarded to the data containers.", className);
        yield return new RuntimeSettingValue("Draritix.Sql.V1.SqlEngine.ForwardChildExistsFiltersToDataContainers", ForwardChildExistsFiltersToDataContainers, "Whether filters of EXISTS subqueries on child tables are forwarded to the data containers.", className);
        yield return new RuntimeSettingValue("Draritix.Sql.V1.SqlEngine.ForwardProjectionsToDataContainers", ForwardProjectionsToDataContainers, "Whether the columns projected are forwarded to the data containers.", className);
        yield return new RuntimeSettingValue("Draritix.Sql.V1.SqlEngine.ForwardProjectionsToSynchronizeTarget", ForwardProjectionsToSynchronizeTarget, "Whether the columns projected are forwarded to the target of a synchronize.", className);
        yield return new RuntimeSettingValue("Draritix.Sql.V1.SqlEngine.ShuffleDataContainerFetchResults", ShuffleDataContainerFetchResults, "Whether the rows fetched from data containers are shuffled.", className);
        yield return new RuntimeSettingValue("Draritix.Sql.V1.SqlEngine.PSqlMaxParallel", PSqlMaxParallel, "Largest degree of parallelism of PSQL parallel statements.", className);
    }

    /// <summary>
    /// Column of a result set holding the number of rows affected by a statement.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="statement">Statement or object the rows were affected by, for the description.</param>
    public static DatabaseColumn CreateRowsAffectedColumn(GlobalState owner, ExecutionOptions executionOptions, string statement)
    {
        return new DatabaseColumn(
            owner,
            executionOptions,
            0,
            "rows_affected",
            "int64",
            "number",
            documentation: $"Number of rows affected by {statement}.");
    }

    #endregion

    /// <summary>
    /// A sample statement that calls a function of a predefined package, with its parameters as binds (":name"): a
    /// function returning a table is selected from (in the given data container), a function is selected and a
    /// procedure executed.
    /// </summary>
    public static string GetPackageFunctionSampleStatement(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackage package, PredefinedPackageFunction function, string? dataContainerAlias)
    {
        string parameters = function.Parameters?.ToString(", ", ":", string.Empty, string.Empty, false) ?? string.Empty;
        string name = $"{package.Name}.{function.Name}";

        return function.ObjectType switch
        {
            "function" => $"select {name}({parameters})",
            "procedure" => $"exec {name}({parameters})",
            _ => $"select *{Environment.NewLine}from   {name}{(string.IsNullOrEmpty(dataContainerAlias) ? string.Empty : "@" + dataContainerAlias)}({parameters})"
        };
    }

    /// <summary>
    /// A sample statement that calls a function (selected) or a procedure (executed) of a data container.
    /// </summary>
    public static string GetDmlFunctionOrProcedureSampleStatement(GlobalState owner, ExecutionOptions executionOptions, IDmlObjectSpec dmlObject)
    {
        return dmlObject.ObjectType == "function" ? $"select {dmlObject.Name}()" : $"exec {dmlObject.Name}";
    }
}
