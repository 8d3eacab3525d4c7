/*
 * Registers the dbms_parallel package with two members and answers them from state held by
 * PSqlParallel. The scalar effective_degree, typed int32, reports the degree of the nearest
 * enclosing parallel construct. The pipelined table function saved_exceptions turns the list of
 * saved failures into rows with four columns. EffectiveDegree finds its context from the execution
 * options alone, while SavedExceptions also passes the owner. The columns declared in
 * RegisterPackage and the values placed in each row are matched by position, so both lists must
 * keep the same order.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Introspection of PSQL 'parallel' constructs.
/// </summary>
public static class DbmsParallel
{
    /// <summary>
    /// Package identifier.
    /// </summary>
    private const string PackageName = "dbms_parallel";

    /// <summary>
    /// Validate the calling of functions for this package.
    /// </summary>
    /// <param name="owner">PSQL execution context (contains events)</param>
    /// <param name="executionOptions">Execution options in effect</param>
    /// <param name="packages">Collection of packages.</param>
    public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
    {
        // The returned package is the target of both registrations below.
        PredefinedPackage package =
            packages.Add(
                owner
                , executionOptions
                , PackageName
                , "Parallel execution utilities"
                , "The dbms_parallel package provides introspection of the PSQL parallel constructs: the parallel ... branch ... end parallel compound statement and the parallel for-loops.");

        package.Functions.AddFunction(
            owner
            , executionOptions
            , "effective_degree"
            , "The degree actually granted."
            , "Returns the effective degree granted to the nearest enclosing parallel construct: the minimum of the construct's degree, the draritix-sql-psql-max-parallel setting and twice the processor count, clamped to 1 while a session transaction is open. Returns 1 outside a parallel construct."
            , EffectiveDegree
            , null
            , "int32");

        // The post-increment gives the four columns the indexes 0, 1, 2 and 3 in the order they
        // are added.
        var columnIndex = 0;

        // A capacity of 4 matches the four columns added below and the row size used in
        // SavedExceptions.
        var savedExceptionColumnDefinitions = new SqlColumnDefinitionCollection(4);

        savedExceptionColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, columnIndex++, "INSTANCE", "string", "varchar2", null, false, "Branch label or loop instance of the failure."));
        savedExceptionColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, columnIndex++, "MESSAGE_CODE", "string", "varchar2", null, false, "Message code of the failure, when carried by the exception."));
        savedExceptionColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, columnIndex++, "MESSAGE", "string", "varchar2", null, false, "Message text of the failure."));
        // INSTANCE, MESSAGE_CODE, MESSAGE and OCCURRED_UTC here must stay in the same order as
        // InstanceDescription, MessageCode, Message and OccurredUtc in the rows built by
        // SavedExceptions.
        savedExceptionColumnDefinitions.Add(new DatabaseColumn(owner, executionOptions, columnIndex++, "OCCURRED_UTC", "datetime", "datetime", null, false, "Moment of the failure."));

        package.Functions.AddPipelinedTableFunction(
            owner
            , executionOptions
            , "saved_exceptions"
            , "The failures of the last 'save exceptions' construct."
            , "Enumerates the individual failures behind the most recently raised parallel_error collecting exception on this execution context: one row per failed branch or iteration with INSTANCE, MESSAGE_CODE, MESSAGE and OCCURRED_UTC. Valid inside the exception handler which caught parallel_error."
            , SavedExceptions
            , null
            , savedExceptionColumnDefinitions);
    }

    /// <summary>
    /// The effective degree granted to the nearest enclosing parallel construct, one when there is none.
    /// </summary>
    public static object? EffectiveDegree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?>? arguments, IDataProvider? callingProvider, object? tag)
    {
        // The worker context is looked up from the execution options only, so it describes
        // whichever parallel construct those options run under.
        var workerContext = PSqlParallel.GetWorkerContext(executionOptions);

        // With no context the result is 1, so a call outside any parallel construct reads as
        // serial execution rather than as null.
        return workerContext?.EffectiveDegree ?? 1;
    }

    /// <summary>
    /// All saved exceptions of the most recent 'save exceptions' construct.
    /// </summary>
    public static object? SavedExceptions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?>? arguments, IDataProvider? callingProvider, object? tag)
    {
        // Null and empty mean different things here: null raises an error, while an empty list
        // yields a table with no rows.
        List<PSqlParallelSavedException>? saved = PSqlParallel.GetSavedExceptions(owner, executionOptions);

        if (saved == null)
        {
            // Both the message and the hint come from the translation table, so the text shown
            // follows the session's language.
            throw
                new ValidationException(
                    owner
                    , executionOptions
                    , "itgenpsp017"
                    , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp017_msg")!
                    , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_psp017_hint"));
        }

        // Select is deferred, so each pooled four-value row is built only as the caller enumerates
        // the result.
        return
            saved.Select(
                e =>
                    SparseArray.CreateWithPooling(
                        owner
                        , executionOptions
                        , 4
                        , sparseArrayPool
                        , e.InstanceDescription
                        , e.MessageCode
                        , e.Message
                        , e.OccurredUtc));
    }
}
