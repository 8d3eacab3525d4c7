namespace Draritix.Sql.V1;

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// The methods and parameters which compiled PSQL code calls and passes at run time, looked up
/// once.
/// </summary>
internal static class PSqlMethodInfos
{
    private static MethodInfo GetPSqlParserMethod(string name)
        => DefaultPSqlPackages.ThrowIfNull(typeof(PSqlParser).GetMethod(name, BindingFlags.Public | BindingFlags.Static), name);

    internal static readonly MethodInfo checkCancellationMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.CheckCancellation));

    internal static readonly MethodInfo consumeSparseArrayEnumerableMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.ConsumeSparseArrayEnumerable));

    internal static readonly MethodInfo disposeWhenDisposableMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.DisposeWhenDisposable));

    internal static readonly MethodInfo executeQueryTreeMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.ExecuteQueryTree));

    internal static readonly MethodInfo executeQueryTreeAsEnumeratorMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.ExecuteQueryTreeAsEnumerator));

    internal static readonly MethodInfo moveNextAndFillVariablesMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.MoveNextAndFillVariables));

    internal static readonly MethodInfo passthroughSqlActionTableMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.PassthroughSqlActionTable));

    internal static readonly MethodInfo passthroughSqlActionTableNativeMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.PassthroughSqlActionTableNative));

    internal static readonly MethodInfo resultSetToEnumeratorMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.ResultSetToEnumerator));

    internal static readonly MethodInfo sparseArrayEnumerableToEnumeratorMethodInfo = GetPSqlParserMethod(nameof(PSqlParser.SparseArrayEnumerableToEnumerator));

    internal static readonly MethodInfo isExpectedExceptionMethodInfo = DefaultPSqlPackages.ThrowIfNull(typeof(PSqlMethodInfos).GetMethod(nameof(IsExpectedException), BindingFlags.Public | BindingFlags.Static), nameof(IsExpectedException));

    internal static readonly MethodInfo executeSynchronizeStatementTreeMethodInfo = DefaultPSqlPackages.ThrowIfNull(typeof(PSqlMethodInfos).GetMethod(nameof(ExecuteSynchronizeStatementTree), BindingFlags.Public | BindingFlags.Static), nameof(ExecuteSynchronizeStatementTree));

    /// <summary>
    /// Constructor of the state of a nested execution: (owner, options, parent state, caller).
    /// </summary>
    internal static readonly ConstructorInfo queryStateConstructorInfo = DefaultPSqlPackages.ThrowIfNull(
        typeof(QueryStatePerExecution).GetConstructor([typeof(GlobalState), typeof(ExecutionOptions), typeof(IQueryStatePerExecution), typeof(string)]),
        nameof(QueryStatePerExecution));

    /// <summary>
    /// Row of the variables of the code.
    /// </summary>
    internal static ParameterExpression variablesParameterExpression => PSqlRuntimeParameters.SparseArrayParameter;

    /// <summary>
    /// Fields of the :old and :new records.
    /// </summary>
    internal static ParameterExpression selectArgument1Expression => PSqlRuntimeParameters.JsonSchemasParameter;

    /// <summary>
    /// Row of the :old record.
    /// </summary>
    internal static ParameterExpression selectArgument2Expression => PSqlRuntimeParameters.ObjectArraysParameter;

    /// <summary>
    /// Row of the :new record.
    /// </summary>
    internal static ParameterExpression selectArgument3Expression => PSqlRuntimeParameters.AwsS3ClientParameter;

    /// <summary>
    /// Fields of the :source record.
    /// </summary>
    internal static ParameterExpression selectArgument4Expression => PSqlRuntimeParameters.BufferPoolParameter;

    /// <summary>
    /// Row of the :source record.
    /// </summary>
    internal static ParameterExpression selectArgument5Expression => PSqlRuntimeParameters.CsvShimQueryStateParameter;

    /// <summary>
    /// Whether an exception handler of one of the message codes handles the exception: the
    /// exception or one it wraps carries one of the codes.
    /// </summary>
    public static bool IsExpectedException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception exception, List<string> expectedMessageCodes)
    {
        for (var current = exception; current != null; current = current.InnerException)
        {
            if (current is ValidationException validationException && expectedMessageCodes.Contains(validationException.MessageCode))
            {
                return true;
            }

            if (current is AggregateException aggregateException)
            {
                foreach (var inner in aggregateException.InnerExceptions)
                {
                    if (IsExpectedException(owner, executionOptions, sqlExecutionStep, inner, expectedMessageCodes))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs a synchronize statement of PSQL code and gives the number of rows it changed.
    /// </summary>
    public static long ExecuteSynchronizeStatementTree(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        SparseArrayPool               sparseArrayPool,
        QueryTree                     synchronizeStatementTree,
        ParameterList                 parameters,
        IQueryStatePerExecution       queryStatePerExecution,
        ISparseArray                  variablesRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray                  oldTriggerRow,
        ISparseArray                  newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray                  sourceTriggerRow)
    {
        var result = synchronizeStatementTree.Execute(owner, executionOptions, sqlExecutionStep, parameters, null, null, queryStatePerExecution);

        var rows = result.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, variablesRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);

        var enumerator = rows.GetAsyncEnumerator(executionOptions.CancellationToken);

        try
        {
            while (enumerator.MoveNextAsync().AsTask().GetAwaiter().GetResult())
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();
            }
        }
        finally
        {
            enumerator.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        return queryStatePerExecution.GetLastRowsAffected(owner, executionOptions) ?? 0;
    }
}

/// <summary>
/// Names of the records of a trigger in PSQL code.
/// </summary>
internal static class PSqlKeywords
{
    internal const string PsqlTriggerAliasOld = "old";

    internal const string PsqlTriggerAliasNew = "new";

    internal const string PsqlTriggerAliasSource = "source";
}
