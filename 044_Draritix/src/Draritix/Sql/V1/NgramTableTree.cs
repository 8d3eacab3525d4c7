/*
 * Implements the ngramtable table function, which turns a text into rows of (gram, position), one
 * for each distinct substring of a given size. OnPrepare is called first: it stores the parsed
 * specification and captures the data and optional size expressions. OnExecute then checks the
 * manager, the licence and those expressions, and binds them into NamedParameter objects. It also
 * defines the two output columns and returns a FirehoseResultSet with this tree as its source.
 * GetDataEnumerator evaluates the bound parameters against the current rows and hands the text and
 * size to GetData. GetData wraps the lazy Fetch scan in a session I/O record that it either
 * completes with timing and row counts or discards.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Query tree implementation for the ngramtable table function.
/// </summary>
internal class NgramTableTree : QueryTree<NgramTableSpecContext>, IParsingTableTree, IDataSourceTree
{
    /// <summary>
    /// Identifier of the data container used for session I/O registration.
    /// </summary>
    private const string DATA_CONTAINER_ID = "NGRAMTABLE";

    /// <summary>
    /// The name of the data source tree: ngramtable.
    /// </summary>
    string IDataSourceTree.DataSourceName => "ngramtable";

    /// <summary>
    /// Alias for the data source.
    /// </summary>
    private string Alias { get; set; }

    /// <summary>
    /// Alias for the data source.
    /// </summary>
    string IDataSourceTree.Alias
    {
        get => Alias;
        set => Alias = value;
    }

    /// <summary>
    /// The hints for query execution.
    /// </summary>
    private ExecutionHints ExecutionHints { get; set; }

    /// <summary>
    /// The hints for query execution.
    /// </summary>
    ExecutionHints IDataSourceTree.ExecutionHints
    {
        get => ExecutionHints;
        set => ExecutionHints = value;
    }

    /// <summary>
    /// The parameter which contains the text which must return the ngram_tables.
    /// </summary>
    private NamedParameter DataFieldParameter { get; set; }

    /// <summary>
    /// The parameter which contains the text for the ngram size.
    /// </summary>
    private NamedParameter SizeFieldParameter { get; set; }

    /// <summary>
    /// Set by OnPrepare and required by OnExecute; OnExecute raises itgensql840 while it is still
    /// null.
    /// </summary>
    private NgramTableSpecContext ngramTableSpecContext;
    /// <summary>
    /// Data expression from the specification, which must be present. Bind turns it into
    /// DataFieldParameter.
    /// </summary>
    private ExpressionContext dataContext;
    /// <summary>
    /// Optional size expression. When it is null, SizeFieldParameter stays null and
    /// GetDataEnumerator falls back to a size of 3.
    /// </summary>
    private ExpressionContext sizeContext;

    /// <summary>
    /// Output columns built in OnExecute. Their order, gram then position, matches the two values
    /// Fetch puts into each row.
    /// </summary>
    private SqlColumnDefinitionCollection fields;

    /// <summary>
    /// Indicates that this data source is a table function.
    /// </summary>
    public bool IsTableFunction => true;

    /// <summary>
    /// Results of this source are not cached, so the grams are recomputed on each enumeration.
    /// </summary>
    public bool ResultCache => false;
    
    public bool IsLowCostFetch => false;

    public NgramTableTree(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
        ExecutionEnvironment executionEnvironment,
        QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    protected override FirehoseResultSet OnExecute(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,
        ParameterList parameters,
        QueryObject additionalFilters,
        ExpressionParser expressionParser,
        IQueryStatePerExecution queryStatePerExecution)
    {
        if (Manager is null)
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgensql839",
                "The connection manager is not yet available. The SQL statement can not be compiled.");

        // The same identifier is used for the licence check and as both format arguments of the
        // licence error message.
        var requestedFunctionalityId = "fenladex_sql_table_ngram_table";
        
        // The licence is checked before the specification contexts are validated. An unlicensed
        // call therefore fails with itgenlic531 even when the statement is also incomplete.
        if (!FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions)
            .IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions),
                requestedFunctionalityId))
            throw new DraritixLicenceException(
                owner, executionOptions,
                "itgenlic531",
                StringifyFormat.FormatSafe(
                    Translate(owner, executionOptions, "fenladex_cloud_lic531_user_message_par2"),
                    requestedFunctionalityId,
                    requestedFunctionalityId),
                Translate(owner, executionOptions, "fenladex_cloud_lic531_hint"),
                null,
                null,
                requestedFunctionalityId);
        
        if (ngramTableSpecContext is null)
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgensql840",
                "The ngram table specification is not supplied. The SQL statement can not be compiled.");

        if (dataContext is null)
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgensql841",
                "The ngram table text is not supplied. The SQL statement can not be compiled.");

        // A parser with an empty symbol table is created only when the caller passed none.
        expressionParser ??= ExpressionParser.CreateExpressionParser(owner, executionOptions, sqlExecutionStep, Manager,
            ExpressionParser.EmptySymbolTable, parameters, ExecutionEnvironment, QueryPlanState, null);

        // The text is bound as "string" with isText true. Bind then rejects non-string expressions
        // and converts a constant value to a string up front.
        DataFieldParameter = Bind(owner, executionOptions, sqlExecutionStep, sparseArrayPool, expressionParser, dataContext, "string", true);
        // Size is bound as "int32" with isText false, so it skips the string type check and string
        // conversion.
        SizeFieldParameter = sizeContext == null ? null : Bind(owner, executionOptions, sqlExecutionStep, sparseArrayPool, expressionParser, sizeContext, "int32", false);

        // Column indexes 0 and 1 line up with the positions in the two-element sparse arrays that
        // Fetch creates.
        fields = new SqlColumnDefinitionCollection(
            owner, executionOptions,
            new[]
            {
                new DatabaseColumn(owner, executionOptions, 0, "gram", "string", "varchar"),
                new DatabaseColumn(owner, executionOptions, 1, "position", "int32", "int32")
            });

        // This tree is passed as the data source of the result set, together with the alias and
        // the column definitions built above.
        return new FirehoseResultSet(owner, executionOptions, Manager, Alias, fields, this, true, null);
    }

    /// <summary>
    /// Gets the translation of a message key.
    /// </summary>
    private static string Translate(GlobalState owner, ExecutionOptions executionOptions, string key)
    {
        // Helpers.Translations is cast to ITranslator on every call; the result is not cached.
        ITranslator translator = (ITranslator)Helpers.Translations;

        return translator.GetTranslationOfKey(owner, executionOptions, key);
    }

    private NamedParameter Bind(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ExpressionParser expressionParser,
        ExpressionContext context, string dataType, bool isText)
    {
        // Visits the parse tree into an expression whose static Type drives the text check that
        // follows.
        var expressionTransform = expressionParser.Transform.VisitExpression(context);

        // Object is accepted as well as string, because its real type is known only at evaluation.
        // GetDataEnumerator then converts that value with ConvertToString.
        if (isText && expressionTransform.Expression.Type != typeof(string) &&
            expressionTransform.Expression.Type != typeof(object))
            throw new ValidationException(
                owner, executionOptions,
                "itgensql842",
                StringifyFormat.FormatSafe(
                    Translate(owner, executionOptions, "fenladex_sql_sql220_user_message_par1"),
                    expressionTransform.Expression.Type.GetReadableName()));
        
        // Obtain an expression which collects the fields, convert it to a Projection, compile this and calculate the value.
        var expression = TransformToExpression.ExpressionToLambda(
            owner, executionOptions, sqlExecutionStep, Manager, new ExpressionAndFilter(owner, executionOptions, expressionTransform.Expression,
                null,
                true,
                false,
                null,
                expressionTransform.ForceDataTypeNullable,
                null,
                expressionTransform.FieldsUsed),
            null,
            out var queryObject,
            out var hasConstantValue,
            out var constantValue,
            out var _,
            out var _,
            out var mayReturnNull,
            out var isExpressionValueAllowed);

        // Wraps the compiled delegate with its constant and nullability flags, so Evaluate can run
        // it later against real rows.
        var projectionMeta = new ProjectionMeta(
            expression.Compile(), expression, expression.Type, hasConstantValue, constantValue,
            mayReturnNull, isExpressionValueAllowed, expressionTransform.FieldsUsed);
        
        // A constant does not depend on any row, so it is computed once here with every row and
        // state argument null. Non-constant expressions leave value null and are evaluated per
        // call in Evaluate.
        var value = hasConstantValue
            ? projectionMeta.Projection(owner,
                executionOptions,
                sqlExecutionStep,
                sparseArrayPool,
                null,
                null, // OuterRow.
                null,
                null,
                null,
                null,
                null,
                null)
            : null;

        // A constant text is normalised to a string once, so later evaluation returns a ready
        // string.
        if (value is not null && isText)
            value = DataBasicUtility.ConvertToString(
                owner,
                executionOptions,
                value);

        return new NamedParameter(projectionMeta, value, dataType);
    }

    public IAsyncEnumerable<ISparseArray> GetDataEnumerator(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
    {
        // Both parameters are evaluated with the current outer, variable and trigger rows, so
        // correlated expressions see the values of the calling row.
        var text = Evaluate(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, DataFieldParameter);
        // Evaluates to null when no size expression was given, because Evaluate returns null for a
        // null parameter.
        var sizeValue = Evaluate(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, SizeFieldParameter);
        
        string textNonNull;

        // Any exception thrown while converting the text is wrapped in a ValidationException,
        // itgensql843, which keeps the original as inner exception.
        try
        {
            textNonNull = DataBasicUtility.ConvertToString(owner, executionOptions,
                text);
        }
        catch (Exception e)
        {
            throw new ValidationException(owner, executionOptions,
                "itgensql843",
                Translate(owner, executionOptions, "fenladex_sql_sql305_user_message"),
                null,
                null,
                null,
                e);
        }

        // Default gram size. For example, ngramtable('hello') with no size yields ("hel",1),
        // ("ell",2) and ("llo",3).
        var sizeValueFirst = 3;

        if (sizeValue is not null)
        {
            var sizeValueInt = DataBasicUtility.ConvertToInt32(owner, executionOptions, sizeValue);

            // A size that converts to null, zero or a negative number is rejected. A size of 0
            // would otherwise produce empty grams.
            if (sizeValueInt is null or < 1)
                throw new ValidationException(
                    owner, executionOptions,
                    "itgensql844",
                    StringifyFormat.FormatSafe(
                        Translate(owner, executionOptions, "fenladex_sql_ttn053_user_message_par1"),
                        "ngramtable"));

            sizeValueFirst = sizeValueInt.Value;
        }

        // GetData is an async iterator, so the provider lookup and session start only happen when
        // the caller begins enumerating. Errors from the checks above are raised immediately.
        return GetData(owner, executionOptions, sqlExecutionStep, textNonNull, sizeValueFirst);
    }

    private async IAsyncEnumerable<ISparseArray> GetData(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string text,
        int size)
    {
        // The data dictionary provider is needed only to open the session I/O record below.
        var provider = Manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions,
            sqlExecutionStep);

        if (provider is null)
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgensql552",
                "Data dictionary provider is missing.");

        // Empty or null text is recorded as "DEFAULT", any other text as "ngramtable".
        var sqlInformation = string.IsNullOrEmpty(text) ? "DEFAULT" : "ngramtable";
        
        // The using declaration disposes the session when enumeration ends, fails or is abandoned
        // early.
        using var sessionIO = DataUtility.BeginSessionIO(owner, executionOptions, sqlExecutionStep,
            Manager.SessionGalvoDor,
            provider,
            null,
            Manager,
            "READ",
            DateTime.UtcNow,
            "Get data",
            sqlInformation,
            null,
            executionOptions.GetOrAddConcurrentActions().RecursionLevel,
            "ngramtable",
            null,
            "ngramtable",
            DATA_CONTAINER_ID,
            null,
            null,
            null,
            SessionIOProtocol.LocalMemory);
        
        // Counts yielded rows so the statistics in the finally block report how many grams were
        // produced.
        long outputCount = 0;

        // Empty or null text produces no rows, so its session is discarded and the finally block
        // skips Complete.
        if (string.IsNullOrEmpty(text))
        {
            sessionIO.Discard(owner, executionOptions);
        }

        // The finally block also runs when a consumer stops early and disposes the enumerator, in
        // which case outputCount holds only the rows actually yielded.
        try
        {
            foreach (var gramPosition in Fetch(owner, executionOptions, text, size))
            {
                outputCount++;

                yield return gramPosition;
            }

            // Awaiting an already completed task adds no delay; the scan in Fetch stays
            // synchronous.
            await Task.CompletedTask.ConfigureAwait(false);
        }
        finally
        {
            if (!sessionIO.IsDiscarded)
            {
                // Wall-clock time since the session started. Total duration multiplied by the CPU
                // multiplier is booked as CPU time.
                var durationTotalMilliseconds = (DateTime.UtcNow - sessionIO.StartedUtc).TotalMilliseconds;

                var durationCpuMultiplier = BaseSystemHelper.DurationCpuMultiplierCpu;

                var durationCpuMilliseconds = durationTotalMilliseconds * durationCpuMultiplier;

                // The complement is considered to be due to IO.
                var durationIoMilliseconds = durationTotalMilliseconds - durationCpuMilliseconds;

                // Reports the measured durations, the text length (0 for null) and outputCount to
                // the session record.
                sessionIO.Complete(
                    owner, executionOptions,
                    durationTotalMilliseconds,
                    durationCpuMilliseconds,
                    durationIoMilliseconds,
                    0,
                    true,
                    null,
                    null,
                    null,
                    null,
                    text?.Length ?? 0,
                    0,
                    1,
                    outputCount,
                    false, false, false,
                    null,
                    null, null, null);
            }
        }
    }

    /// <summary>
    /// Evaluates a parameter.
    /// </summary>
    private static object Evaluate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow,
        NamedParameter parameter)
    {
        // Only the size parameter can be null here; this yields null so the default size applies.
        if (parameter is null)
            return null;
        
        // Constants computed in Bind are returned directly. A constant whose value is null falls
        // through to the projection instead.
        if (parameter.ConstantValue is not null)
            return parameter.ConstantValue;
        
        var projectionMeta = parameter.Method;

        // A non-constant parameter must carry its compiled projection.
        if (projectionMeta is null)
            throw new DraritixSystemException(owner, executionOptions, "itgensql893", "The projection method must be provided.");
        
        // Runs the compiled projection against the row context passed down from GetDataEnumerator.
        return projectionMeta.Projection(owner,
            executionOptions,
            sqlExecutionStep,
            sparseArrayPool,
            queryStatePerExecution,
            outerRow,
            pSqlVariableRow,
            oldNewTriggerFields,
            oldTriggerRow,
            newTriggerRow,
            sourceTriggerFields,
            sourceTriggerRow);
    }

    private static IEnumerable<ISparseArray> Fetch(GlobalState owner, ExecutionOptions executionOptions, string text, int size)
    {
        // Null or empty text yields no rows at all, not a single empty gram.
        if (string.IsNullOrEmpty(text))
        {
            yield break;
        }
        
        var pool = executionOptions.GetSparseArrayObjectPool();

        // Ordinal comparison makes grams case- and culture-sensitive. A repeated gram keeps only
        // the position of its first occurrence: for "abab" with size 2 the rows are ("ab",1) and
        // ("ba",2), and the second "ab" at position 3 is dropped.
        var seen = new HashSet<string>(StringComparer.Ordinal);

        // Last start index of a full-length gram. For "hello" and size 3 this is 2. When the text
        // is not longer than the size it is 0, so exactly one gram is produced.
        var last = text.Length <= size ? 0 : text.Length - size;
        var start = 0;

        while (start <= last)
        {
            // Cancellation is checked once per start position, so a long text can be interrupted
            // mid-scan.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // Math.Min only shortens the gram when the text is shorter than size. For "ab" with
            // size 3 the single gram is "ab" at position 1.
            string gram = text.Substring(start, Math.Min(size, text.Length - start));
            
            if (seen.Add(gram))
            {
                // Creates a two-value row from the pool: the gram and its 1-based position (start
                // + 1).
                yield return SparseArray.CreateWithPooling(owner, executionOptions, 2, pool, gram, start + 1);
            }
            
            ++start;
        }
    }

    protected override QueryTree<NgramTableSpecContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, NgramTableSpecContext input)
    {
        ngramTableSpecContext = input;

        // The parent context, not the specification itself, is visited, so the surrounding
        // statement is walked.
        var context = input?.Parent;

        // This context element is present in case the ngramtable is in the from part of the statement.
        if (context is DataSourceContext)
        {
            // When ngramtable appears in the FROM part, a DataSourceContext sits in between; it is
            // skipped to reach the enclosing statement node.
            context = context.Parent;
        }

        Visit(context);

        // Read after Visit; both stay null when input is null, which OnExecute then reports.
        dataContext = ngramTableSpecContext?.data;
        sizeContext = ngramTableSpecContext?.size;

        return this;
    }

    /// <summary>
    /// Returning this without visiting the children keeps the Visit in OnPrepare out of the select
    /// list.
    /// </summary>
    public override QueryTree VisitSelectPart(SelectPartContext context)
    {
        return this;
    }

    /// <summary>
    /// Likewise keeps the walk out of join conditions.
    /// </summary>
    public override QueryTree VisitJoinConditions(JoinConditionsContext context)
    {
        return this;
    }

    public object[] GetAggregates(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        QueryObject queryObject, AggregateRequest[] aggregateRequests)
    {
        // Returns null for any aggregate request; no aggregate is computed by this source.
        return null;
    }

    public IReadOnlyList<object[]> GetGroupedAggregates(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        QueryObject queryObject,
        DatabaseColumn[] groupingColumns,
        AggregateRequest[] aggregateRequests)
    {
        // Returns null for any grouped aggregate request as well.
        return null;
    }
}
