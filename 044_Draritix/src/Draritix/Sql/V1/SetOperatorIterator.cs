using System.Runtime.CompilerServices;

using Draritix.Basics;

using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Sql.V1;

public class SetOperatorIterator
    : FirehoseResultSet
{
    #region tag::rahis[]
    private DatabaseColumn[] originalFields;

    private FirehoseResultSet leftResultSet;

    private List<FirehoseResultSet> rightResultSets;

    private int[] distinctOnColumnIndexes;

    private CombineMethod method;

    /// <summary>
    /// Returns a text of the plan node.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Text of the plan node.</returns>
    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return $"Set operator {Method}";
    }

    /// <summary>
    /// Gets the plan sources.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Multiple sources or zero otherwise.</returns>
    protected override IEnumerable<FirehoseResultSet> GetPlanSources(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (leftResultSet != null)
        {
            yield return leftResultSet;
        }

        if (rightResultSets != null)
        {
            foreach (FirehoseResultSet f1 in rightResultSets)
            {
                if (f1 != null)
                {
                    yield return f1;
                }
            }
        }
    }

    /// <summary>
    /// Combination method used for rows at the same position.
    /// </summary>
    internal CombineMethod Method
    {
        get
        {
            return method;
        }

        private set
        {
            method = value;
        }
    }

    /// <summary>
    /// Returns <c>true</c> if the filter for this result set is commutative.
    /// </summary>
    protected override bool IsFilterCommutative
    {
        get
        {
            // DISTINCT ON is not commutative for filters: removing a row from one source could let
            // a different row win its group.
            switch (Method)
            {
                case CombineMethod.UnionAll:
                case CombineMethod.Union:
                case CombineMethod.Intersect:
                case CombineMethod.Minus:
                    return true;

                default:
                    return false;
            }
        }
    }
    #endregion

    #region tag::cifo[]

    /// <summary>
    /// Creates a result set based on a set operator.
    /// 
    /// Supported set operators:
    /// 1. UNION ALL 
    /// 2. UNION
    /// 3. UNION DISTINCT ON
    /// 4. INTERSECT
    /// 5. MINUS
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step in associated execution plan.</param>
    /// <param name="manager">Related provider manager.</param>
    /// <param name="leftMostResultSet">Result set to the left to append.</param>
    /// <param name="rightResultSet">Result set to the right to append.</param>
    /// <param name="combineMethod">Method for combining results for rows at the same position.</param>
    /// <param name="distinctOnColumns">Optional list of distinct on columns, including qualification.</param>
    public SetOperatorIterator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, FirehoseResultSet leftMostResultSet, FirehoseResultSet rightResultSet, CombineMethod combineMethod, AliasedColumn[] distinctOnColumns)
        : base(owner, executionOptions, manager, leftMostResultSet.Alias, leftMostResultSet, false)
    {
        string methodText;

        switch (combineMethod)
        {
            case CombineMethod.UnionAll:
                methodText = "fenladex_sql_set_union_all";
                break;
            case CombineMethod.UnionDistinctOn:
                methodText = "fenladex_sql_set_union_distinct_on";
                break;
            case CombineMethod.Union:
                methodText = "fenladex_sql_set_union";
                break;
            case CombineMethod.Minus:
                methodText = "fenladex_sql_set_minus";
                break;
            case CombineMethod.Intersect:
                methodText = "fenladex_sql_set_intersect";
                break;
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgensql091", $"Unknown set operator combination method '{combineMethod}'.");
        }

        // The method text selects the resource key describing this operator.
        SetOperation(owner, executionOptions, methodText, combineMethod.ToString());

        leftResultSet = leftMostResultSet;
        rightResultSets = new List<FirehoseResultSet>();
        // Clones keep the left types as they were before any right source widened them. The
        // converters later compare the combined types against these.
        originalFields = Fields.Select(d => d.Clone(owner, executionOptions)).ToArray();

        Method = combineMethod;

        if (distinctOnColumns != null)
        {
            // The DISTINCT ON columns are resolved against the left source once, up front, and
            // stored as positions.
            distinctOnColumnIndexes = distinctOnColumns.Select(d => leftResultSet.IndexOf(owner, executionOptions, d.Alias, d.Column, true)).ToArray();
        }

        // Must run after Method is set, because nullability widening depends on the combine
        // method.
        Initialize(owner, executionOptions, sqlExecutionStep, rightResultSet);
    }

    /// <summary>
    /// Extends the minimum filter at the end of the optimizer phase with row number conditions from
    /// the parent result set.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="queryObject">Query description.</param>
    /// <param name="filterSource">What generated the filter, for example to determine whether to use HAVING or not.</param>
    public override void ExtendMinimumFilterQueryObject(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, FilterSource filterSource)
    {
        // Surely try it with itself for *this* result set.
        var fallsBackOnOwnMinimumFilter = queryObject != null && object.ReferenceEquals(MinimumFilterQueryObject, queryObject);

        base.ExtendMinimumFilterQueryObject(owner, executionOptions, queryObject, filterSource);

        // Only extending filters on commutative set operators can be forwarded to the prior resultsets.
        if (queryObject?.FilterGroups == null || fallsBackOnOwnMinimumFilter || !IsFilterCommutative || rightResultSets == null || rightResultSets.Count == 0 || originalFields == null)
        {
            return;
        }

        // Holds for all algoritms in the set and is implementation-invariant.
        if (!ExpressionSimplificationControl.IsEnabled("transitivity"))
        {
            return;
        }

        // Offer the possible matching set microplans with filter groups of the tested plan.
        foreach (FirehoseResultSet resultSet in rightResultSets)
        {
            if (resultSet == null)
            {
                continue;
            }

            // Sources with a different column count cannot be mapped by position and are skipped.
            if (resultSet.FieldCount != FieldCount)
            {
                continue;
            }

            // Create a consistent lookup for name and data type.
            var columnsOrderedByPrimary = new Dictionary<string, DatabaseColumn>(FieldCount, SqlUtility.ColumnNameComparer);

            for (var i = 0; i < FieldCount; i++)
            {
                var fieldLeft = GetFieldByIndex(owner, executionOptions, i);
                var fieldRight = resultSet.GetFieldByIndex(owner, executionOptions, i);

                // Columns are mapped by the name on the left at the same position. When a name
                // repeats, only its first position is used.
                if (!columnsOrderedByPrimary.ContainsKey(fieldLeft.Name))
                {
                    // The right column is offered only when its type matches both the current and
                    // the original left type. Otherwise the entry is null, so no filter on that
                    // column is forwarded, because its values could compare differently after
                    // conversion.
                    var useRight = string.Equals(fieldLeft.DotnetDataType, fieldRight.DotnetDataType, StringComparison.OrdinalIgnoreCase)
                        && i < originalFields.Length
                        && string.Equals(originalFields[i].DotnetDataType, fieldRight.DotnetDataType, StringComparison.OrdinalIgnoreCase)
                        ;

                    columnsOrderedByPrimary.Add(fieldLeft.Name, useRight ? fieldRight : null);
                }
            }

            var translated = QueryObjectTranslation.TranslateToSourceColumns(owner, executionOptions, queryObject, columnsOrderedByPrimary);

            // A null result means no filter could be translated to this source.
            if (translated == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No filter of '{queryObject}' on the set with alias '{Alias}' is on a column of the same data type in '{resultSet.Alias}', so none is offered to it.", "itgenfrt029");
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Offer '{translated}' to '{resultSet.GetType().Name}' with alias '{resultSet.Alias}' of the set with alias '{Alias}', translated from '{queryObject}'.", "itgenfrt028");

                // Counted only when a filter is actually offered.
                ExpressionSimplificationControl.CountApplication("transitivity");

                // Regard the translated predicate as a filter, not a join.
                resultSet.ExtendMinimumFilterQueryObject(owner, executionOptions, translated, filterSource);
            }
        }
    }

    internal void Initialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, FirehoseResultSet rightResultSet)
    {
        // Called from the constructor for the first right source, and possibly again to chain more
        // right sources into the same operator.
        rightResultSets.Add(rightResultSet);

        // Every right source must have exactly as many columns as the left.
        if (FieldCount != rightResultSet.FieldCount)
        {
            throw new ValidationException(owner, executionOptions, "itgenuir001", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_uir001_user_message_par2"), leftResultSet.FieldCount, rightResultSet.FieldCount));
        }

        for (var i = 0; i < FieldCount; i += 1)
        {
            var leftField = GetFieldByIndex(owner, executionOptions, i);
            var rightField = rightResultSet.GetFieldByIndex(owner, executionOptions, i);

            // Column types are compared by name, ignoring case. When they differ, the left column
            // takes the reconciled type, so later right sources are compared against the widened
            // type.
            if (!string.Equals(leftField.DotnetDataType, rightField.DotnetDataType, StringComparison.OrdinalIgnoreCase))
            {
                var matchingDatatype =
                    UpdateFieldDatatypes(owner, executionOptions, sqlExecutionStep, leftField, rightField);

                leftField.DotnetDataType = matchingDatatype;
            }

            // UNION, UNION ALL and UNION DISTINCT ON can emit rows from the right side as they
            // are, so those widen a non-nullable column to nullable. MINUS and INTERSECT emit only
            // left rows; DISTINCT ON prefers them, but emits a right row when a group has no left row.
            if (leftField.Nullable == false && Method != CombineMethod.Minus && Method != CombineMethod.Intersect)
            {
                if (rightField.Nullable != false)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Make field '{leftField.Name}' nullable, due to combination with '{rightField.Name}'.", "itgensor001");

                    leftField.Nullable = true;
                }
            }
        }
    }

    private string UpdateFieldDatatypes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumn leftField, DatabaseColumn rightField)
    {
        if(leftField == null) {
            throw new DraritixSystemException(owner, executionOptions, "itgensql381", "Missing left field.");
        }

        if (rightField == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql380", "Missing right field.");
        }

        var leftName = leftField.Name;
        var rightName = rightField.Name;

        Type leftDotnetType = null;
        Type rightDotnetType = null;

        try
        {
            // A missing nullability is treated as nullable when resolving the .NET type.
            leftDotnetType = DotnetDataType.GetType(owner, executionOptions, leftField.DotnetDataType, leftField.Nullable ?? true);
            rightDotnetType = DotnetDataType.GetType(owner, executionOptions, rightField.DotnetDataType, rightField.Nullable ?? true);

            // An object type on one side accepts anything, so the other side's type is taken.
            if (leftDotnetType == typeof(object))
            {
                // Being lenient / acceptive towards udpot and other containers.
                return rightField.DotnetDataType;
            }
            
            if (rightDotnetType == typeof(object))
            {
                // Being lenient / acceptive towards udpot and other containers.
                return leftField.DotnetDataType;
            }

            // Two numeric types of any kind reconcile to decimal instead of merging precision and
            // scale.
            if (
                Coerce.IsNumericType(owner, executionOptions, sqlExecutionStep, leftDotnetType)
                &&
                Coerce.IsNumericType(owner, executionOptions, sqlExecutionStep, rightDotnetType)
            )
            {
                // Other not identified; maxing precision and scale is problematic due to left-right-convention due to incompatible dotnet types; assume decimal.
                return "decimal";
            }

            // Preferring other datatypes over null type.
            if (leftDotnetType == typeof(NullDataType))
            {
                return rightField.DotnetDataType;
            }

            if (rightDotnetType == typeof(NullDataType))
            {
                return leftField.DotnetDataType;
            }

            // Any other pair of differing types cannot be combined and raises a user-facing SQL
            // error naming both columns, both types and the method.
            throw new DraritixSqlException(owner, executionOptions, "itgenuir002"
                , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_uir002_user_message_par5")
                    , leftName
                    , rightName
                    , leftField.DotnetDataType
                    , rightField.DotnetDataType
                    , Method
            ), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_uir002_hint"));
        }
        catch (Exception ex)
        {
            // The column names, nullability and types are attached to the exception data to help
            // diagnose a failed reconciliation; AddOrKeep keeps values already set by an inner
            // frame.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-left-name", leftName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-right-name", rightName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-left-nullable", leftField.Nullable);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-right-nullable", rightField.Nullable);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-left-datatype", leftField.DotnetDataType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-right-datatype", rightField.DotnetDataType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-left-type", leftDotnetType?.FullName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-matching-right-type", rightDotnetType?.FullName);

            throw;
        }
    }

    /// <summary>
    /// Gets a data enumerator for combining data from all sources.
    /// 
    /// Does not support mixed use of columns by ordinal position and columnname via IResultObject.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="parentStep">Execution step further identifying the execution.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <returns>Asynchronous enumerable.</returns>
    protected override async IAsyncEnumerable<ISparseArray> Iterator(GlobalState owner, ExecutionOptions executionOptions, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, SqlExecutionStep parentStep, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
    {
        // Step recording.
        var step = new SqlExecutionStep(owner, executionOptions, parentStep, $"Set operator {Method}", null, Alias, null, null, DateTime.UtcNow, null, null, null, null, null, SqlExecutionStepKind.SetOperator);
        CurrentStep = step;

        var executionStats = new SetOperatorIterator.ExecutionStatistics();

        var outputRows = 0;
        var outputNullRows = 0;

        var activity = executionOptions.StartActivityLocked(owner, $"Set operator {Method}", "universalsql", null, null, "itgensql680");

        try
        {
            // Getting an array with converters for fields with a differing data type.
            var fieldConverters = this.fieldConverters(owner, executionOptions);

            IAsyncEnumerable<ISparseArray> data = null;

            switch (Method)
            {
                case CombineMethod.UnionAll:
                    data = IteratorNoChecksUnionAll(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, executionStats);
                    break;
                case CombineMethod.Union:
                    data = IteratorNoChecksUnion(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, executionStats);
                    break;
                case CombineMethod.UnionDistinctOn:
                    data = IteratorNoChecksUnionDistinctOn(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, executionStats);
                    break;
                case CombineMethod.Minus:
                    data = IteratorNoChecksMinus(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, fieldConverters, executionStats);
                    break;
                case CombineMethod.Intersect:
                    data = IteratorNoChecksIntersect(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow, executionStats);
                    break;
                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgensql046", $"Unknown set operator combination method '{Method}'.");
            }

            outputRows = FieldCount;
            outputNullRows = outputRows;
            var lastOutputCheck = DateTime.UtcNow;
            var beforeEnumerate = DateTime.UtcNow;

            await foreach (var si in data.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Each output row is a new pooled array holding converted values. The source row
                // is returned to the pool only after the consumer has resumed past the yield.
                ISparseArray sparse = SparseArray.CreateWithPooling(owner, executionOptions, si.Capacity, si.Length, sparseArrayPool);

                // Only positions actually used are copied, so sparse gaps stay empty; null values
                // are copied without conversion.
                foreach (var pos in si.GetUsedPositions().ToArray())
                {
                    var value = si[pos];

                    if (value != null)
                    {
                        var fieldConverter = fieldConverters[pos];

                        if (fieldConverter?.Converter != null)
                        {
                            value = fieldConverter.Converter(value);
                        }
                    }

                    sparse[pos] = value;
                }

                executionStats.OutputRows += 1;

                if (outputRows == 0)
                {
                    outputRows = si.Capacity;
                }

                if (outputNullRows == 0)
                {
                    outputNullRows = si.Capacity;
                }

                // Progress is traced at most once every 5 seconds during long enumerations.
                if (lastOutputCheck.AddSeconds(5) < DateTime.UtcNow)
                {
                    var duration = DateTime.UtcNow - beforeEnumerate;
                    var totalSeconds = duration.TotalSeconds;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Set operator {Method} output {executionStats.OutputRows:N0} rows in {totalSeconds:N0} seconds.", "itgensor002", quantity: executionStats.OutputRows);

                    lastOutputCheck = DateTime.UtcNow;
                }

                yield return sparse;

                sparseArrayPool?.Return(owner, executionOptions, si);
            }
        }
        finally
        {
            // Runs on completion, on failure and on early disposal by the consumer, so the
            // activity and the step are always closed.
            executionOptions.EndActivitySpanLocked(owner, activity);

            step.End(owner, executionOptions, executionStats.InputRows, executionStats.OutputRows, outputRows, outputNullRows, executionStats.InputDataSizeBytes, executionStats.OutputDataSizeBytes);
        }
    }
    #endregion

    #region tag::uawcn[]

    class ExecutionStatistics
    {
        public long InputRows { get; set; }

        public long OutputRows { get; set; }

        public long InputDataSizeBytes { get; set; }

        public long OutputDataSizeBytes { get; set; }

        public void Input(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row)
        {
            InputRows += 1;
            InputDataSizeBytes += row.GetEstimateSizeBytes(owner, executionOptions);
        }

        public void Output(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row)
        {
            OutputRows += 1;
            OutputDataSizeBytes += row.GetEstimateSizeBytes(owner, executionOptions);
        }
    }

    private class FieldConverter
    {
        public Func<object, object> Converter { get; set; }

        public int Index { get; set; }
    }

    /// <summary>
    /// Gets an array with converters for fields that have a different datatype than the type of the left result set.
    /// </summary>
    /// <param name="owner">Owner of the connection.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Array with field converters.</returns>
    private FieldConverter[] fieldConverters(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Sized by the original field count. A slot stays null when the column needs no
        // conversion.
        var fieldConverters = new FieldConverter[originalFields.Length];

        foreach (var currentField in Fields)
        {
            // The Position of each field is used as the index into the original fields and the
            // converter array, so positions must run from 0 to the field count minus 1.
            var index = currentField.Position;
            var leftField = originalFields[index];

            foreach (var rr in rightResultSets)
            {
                Type leftFieldDotnetType = null;

                try
                {
                    var rightField = rr.GetFieldByIndex(owner, executionOptions, index);

                    // A converter is needed when the combined type differs from the type
                    // originally on the left, or from the type on this right source.
                    if (currentField.DotnetDataType != leftField.DotnetDataType || currentField.DotnetDataType != rightField.DotnetDataType)
                    {
                        leftFieldDotnetType = DotnetDataType.GetType(owner, executionOptions, currentField.DotnetDataType, currentField.Nullable ?? true);

                        var fieldConverter = new FieldConverter();

                        fieldConverter.Converter = TypeUtility.GetTypeConverter(owner, executionOptions, currentField, leftFieldDotnetType, null, null);
                        fieldConverter.Index = index;

                        fieldConverters[index] = fieldConverter;
                    }
                }
                catch (Exception ex)
                {
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-fields-output-type", leftFieldDotnetType);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-set-operator-iterator-fields-output-type", leftField.Name);

                    throw;
                }
            }
        }

        return fieldConverters;
    }

    private Func<object, object>[] fieldConverters(GlobalState owner, ExecutionOptions executionOptions, SetOperatorIterator readThroughLeft)
    {
        var dataTypes = new List<Func<int, DatabaseColumn>>();

        if (readThroughLeft == null)
        {
            dataTypes.Add(i => originalFields[i]);
        }
        else
        {
            dataTypes.Add(i => readThroughLeft.originalFields[i]);

            foreach (var rightResultSet in readThroughLeft.rightResultSets)
            {
                dataTypes.Add(i => rightResultSet.GetFieldByIndex(owner, executionOptions, i));
            }
        }

        foreach (var rightResultSet in rightResultSets)
        {
            dataTypes.Add(i => rightResultSet.GetFieldByIndex(owner, executionOptions, i));
        }

        Func<object, object>[] converters = null;

        foreach (var targetField in Fields)
        {
            int index = targetField.Position;

            // A converter is needed when any source, including the sources of a nested union read
            // through, has a column type that differs from the combined type.
            if (dataTypes.Any(q => targetField.DotnetDataType != q(index).DotnetDataType))
            {
                var expectedType = DotnetDataType.GetType(owner, executionOptions, targetField.DotnetDataType, targetField.Nullable ?? true);

                // Created lazily, so the result is null when no column needs conversion.
                converters ??= new Func<object, object>[originalFields.Length];

                converters[index] = TypeUtility.GetTypeConverter(owner, executionOptions, targetField, expectedType, null, null);
            }
        }

        return converters;
    }

    /// <summary>
    /// Gets a data enumerator for concatenating data from the left source and all right sources, without duplicate removal.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="parentStep">Step in associated execution plan.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <returns>Asynchronous enumerable.</returns>
    private async IAsyncEnumerable<ISparseArray> IteratorAllSources(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep parentStep,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // The left rows come from the base iterator over this set's own left source, followed by
        // each right source in order, with no duplicate removal.
        await foreach (var l in base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, parentStep, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            yield return l;
        }

        foreach (var rightResultSet in rightResultSets)
        {
            await foreach (var r in rightResultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, parentStep, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                    .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                yield return r;
            }
        }
    }

    /// <summary>
    /// Gets a data enumerator for concatenating data from both sources.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="step">Step in associated execution plan.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <param name="executionStats">Object for collecting execution statistics.</param>
    /// <returns>Tuple with iterator.</returns>
    private IAsyncEnumerable<ISparseArray> IteratorNoChecksUnionAll(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep step,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        ExecutionStatistics executionStats)
    {
        // The right sources get their own state per execution, derived from the parent state, so
        // they do not share variables with the left source.
        var rightQueryState = new QueryStatePerExecution(owner, executionOptions, queryStatePerExecution, "UnionAll");

        return
            base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
            .Concat(
                rightResultSets
                .ToAsyncEnumerable()
                .SelectMany(
                    m => m.GetDataEnumerator(owner, executionOptions, rightQueryState, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                )
            )
            .Select(
                o =>
                {
                    // UNION ALL passes every row through unchanged, so each row counts as both
                    // input and output.
                    executionStats.Input(owner, executionOptions, o);
                    executionStats.Output(owner, executionOptions, o);

                    return o;
                }
            );
    }

    /// <summary>
    /// Gets a data enumerator for concatenating data from both sources.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="step">Step in associated execution plan.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <param name="executionStats">Object for collecting execution statistics.</param>
    /// <returns>Tuple with iterator.</returns>
    private IAsyncEnumerable<ISparseArray> IteratorNoChecksUnion(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep step,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        ExecutionStatistics executionStats)
    {
        var rightQueryState = new QueryStatePerExecution(owner, executionOptions, queryStatePerExecution, "Union");

        IAsyncEnumerable<ISparseArray> asyncEnumerable;
        SetOperatorIterator readThroughLeft = null;

        // A left operand that is itself a UNION is read directly through all its sources, and
        // duplicates are removed only once here instead of twice.
        if (leftResultSet is SetOperatorIterator leftSetOperatorIterator)
        {
            if (leftSetOperatorIterator.Method == CombineMethod.Union)
            {
                asyncEnumerable = leftSetOperatorIterator.IteratorAllSources(
                    owner,
                    executionOptions,
                    queryStatePerExecution,
                    step,
                    sparseArrayPool,
                    outerRow,
                    pSqlVariableRow,
                    oldNewTriggerFields,
                    oldTriggerRow,
                    newTriggerRow,
                    sourceTriggerFields,
                    sourceTriggerRow);

                // Remembered so the converters also account for the column types of the nested
                // union's sources.
                readThroughLeft = leftSetOperatorIterator;
            }
            else
            {
                asyncEnumerable = base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
            }
        }
        else
        {
            asyncEnumerable = base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
        }

        return
            ExpressionUtility.DistinctOfSeveralSourcesAsync(
                owner,
                executionOptions,
                asyncEnumerable
                .Concat(
                    rightResultSets
                    .ToAsyncEnumerable()
                    .SelectMany(
                        m =>
                            m.GetDataEnumerator(owner, executionOptions, rightQueryState, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                            )
                )
                .Select(
                    r =>
                    {
                        // Counted as input before duplicate removal and as output after it, so the
                        // statistics show how many rows were removed.
                        executionStats.Input(owner, executionOptions, r);

                        return r;
                    }
                ),
                SetOperatorKeyControl.UseTextKeys ? null : fieldConverters(owner, executionOptions, readThroughLeft)
            )
        .Select(
            s =>
            {
                executionStats.Output(owner, executionOptions, s);

                return s;
            }
        );
    }

    /// <summary>
    /// Gets a data enumerator for an alternative implementation for the UNION DISTINCT ON.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="step">Step in associated execution plan.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <param name="executionStats">Object for collecting execution statistics.</param>
    /// <returns>Tuple with iterator.</returns>
    private async IAsyncEnumerable<ISparseArray> IteratorNoChecksUnionDistinctOn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep step,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        ExecutionStatistics executionStats)
    {
        var rightQueryState = new QueryStatePerExecution(owner, executionOptions, queryStatePerExecution, "UnionDistinctOn");

        // All rows are buffered because grouping needs every source read completely before the
        // first row can be emitted.
        var tl1 = new List<(ISparseArray, bool)> { };

        await foreach (var l in base.Iterator(owner, executionOptions, rightQueryState, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
        {
            executionStats.Input(owner, executionOptions, l);

            // The flag records that the row came from the left source. This decides which row wins
            // in each DISTINCT ON group.
            tl1.Add((l, true));
        }

        foreach (var r1 in rightResultSets)
        {
            await foreach (var r in r1.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionStats.Input(owner, executionOptions, r);

                tl1.Add((r, false));
            }
        }

        // Rows are grouped by the DISTINCT ON columns only. Within each group a row from the left
        // source (flag true) is preferred over one from a right source.
        foreach (var tg in tl1.GroupBy(CombineColumnValuesProvisioningNullValues, SqlUtility.ValueComparer))
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            var tbl = tg.FirstOrDefault(r => r.Item2).Item1;

            if (tbl != null)
            {
                executionStats.Output(owner, executionOptions, tbl);
                yield return tbl;
            }
            else
            {
                var fbl = tg.FirstOrDefault(r => !r.Item2).Item1;

                if (fbl != null)
                {
                    executionStats.Output(owner, executionOptions, fbl);
                    yield return fbl;
                }
            }
        }
    }

    /// <summary>
    /// Gets a data enumerator for keeping only the data of the left source that is not present in the right sources.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="step">Step in associated execution plan.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <param name="fieldConverters">Array of field conversion operations.</param>
    /// <param name="executionStats">Object for collecting execution statistics.</param>
    /// <returns>Tuple with iterator.</returns>
    private async IAsyncEnumerable<ISparseArray> IteratorNoChecksMinus(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep step,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        FieldConverter[] fieldConverters,
        ExecutionStatistics executionStats)
    {
        var rightQueryState = new QueryStatePerExecution(owner, executionOptions, queryStatePerExecution, "Minus");

        var leftRows =
            base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
            .Select(l1 =>
            {
                executionStats.Input(owner, executionOptions, l1);
                return l1;
            });

        var rightRows = 
            rightResultSets
            .ToAsyncEnumerable()
            .SelectMany(r => r.GetDataEnumerator(owner, executionOptions, rightQueryState, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow))
            .Select(r2 =>
            {
                executionStats.Input(owner, executionOptions, r2);
                return r2;
            });

        if (FieldCount == 1)
        {
            // A single column is compared by its value alone with the SQL value comparer, with no
            // group key needed.
            var cv = new HashSet<object>(SqlUtility.ValueComparer);

            await foreach (var r in rightRows.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                cv.Add(r[0]);
            }

            await foreach (var l in leftRows.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // HashSet.Add returns false for values already seen. This drops left values found
                // in the right sources and also later duplicates within the left source, so the
                // result is distinct.
                if (cv.Add(l[0]))
                {
                    executionStats.Output(owner, executionOptions, l);
                    yield return l;
                }
            }
        }
        else
        {
            // Multi-column rows are compared through group keys built after conversion, so both
            // sides use the same column data types.
            var cv = new HashSet<object> { };

            await foreach (var rPrep in rightRows.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Converted values are written back into the row, so any emitted left row carries
                // the combined data type.
                foreach (var fieldConverterIndex in rPrep.GetUsedPositions().ToArray())
                {
                    var fieldConverter = fieldConverters[fieldConverterIndex];

                    if (fieldConverter != null)
                    {
                        var value = rPrep[fieldConverter.Index];

                        if (fieldConverter.Converter != null)
                        {
                            value = fieldConverter.Converter(value);
                        }

                        rPrep[fieldConverter.Index] = value;
                    }
                }

                // The right rows are collected in full before any left row is read, because a left
                // row can only be dropped once every right row is known.
                cv.Add(ExpressionUtility.CreateGroupKey(rPrep));
            }

            await foreach (var lPrep in leftRows.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                foreach (var fieldConverterIndex in lPrep.GetUsedPositions().ToArray())
                {
                    var fieldConverter = fieldConverters[fieldConverterIndex];

                    if (fieldConverter != null)
                    {
                        var value = lPrep[fieldConverter.Index];

                        if (fieldConverter.Converter != null)
                        {
                            value = fieldConverter.Converter(value);
                        }

                        lPrep[fieldConverter.Index] = value;
                    }
                }

                // Add fails for keys of right rows and for left keys already emitted, so each
                // distinct left row is emitted once.
                if (cv.Add(ExpressionUtility.CreateGroupKey(lPrep)))
                {
                    executionStats.Output(owner, executionOptions, lPrep);
                    yield return lPrep;
                }
            }
        }
    }

    /// <summary>
    /// Gets a data enumerator for keeping only the data that is also present in all right sources.
    /// </summary>
    /// <param name="owner">Owner for the connection.</param>
    /// <param name="executionOptions">Options that influence execution.</param>
    /// <param name="queryStatePerExecution">Sparse array with variables scoped to the execution.</param>
    /// <param name="step">Step in associated execution plan.</param>
    /// <param name="sparseArrayPool">Creator of sparse arrays.</param>
    /// <param name="outerRow">Outer row supplying correlated column values.</param>
    /// <param name="pSqlVariableRow">Variables in scope.</param>
    /// <param name="oldNewTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="oldTriggerRow">Old field values applicable for the row / trigger combi, if any.</param>
    /// <param name="newTriggerRow">New field values applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerFields">Other field definitions applicable for the row / trigger combi, if any.</param>
    /// <param name="sourceTriggerRow">Source field values applicable for the row / trigger combi, if any.</param>
    /// <param name="executionStats">Object for collecting execution statistics.</param>
    /// <returns>Tuple with iterator.</returns>
    private async IAsyncEnumerable<ISparseArray> IteratorNoChecksIntersect(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IQueryStatePerExecution queryStatePerExecution,
        SqlExecutionStep step,
        SparseArrayPool sparseArrayPool,
        ISparseArray outerRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        ExecutionStatistics executionStats)
    {
        var leftRows =
            base.Iterator(owner, executionOptions, queryStatePerExecution, sparseArrayPool, step, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
            .Select(
                l1 =>
                {
                    executionStats.Input(owner, executionOptions, l1);

                    return l1;
                }
            );

        var useTextKeys = SetOperatorKeyControl.UseTextKeys;
        // Converters bring values of differing data types to the combined column type before
        // keying, so that, for example, an int 1 and a decimal 1 produce the same key.
        var converters = useTextKeys ? null : fieldConverters(owner, executionOptions, null);

        // Keys present in all right sources processed so far.
        HashSet<object> cv = null;

        foreach (var rightResultSet in rightResultSets)
        {
            var cvRight = new HashSet<object>();

            await foreach (var r in rightResultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                .WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                executionStats.Input(owner, executionOptions, r);

                // Left and right keys must be built the same way, with the same separator or the
                // same converters, or equal rows would not match.
                var key = useTextKeys ? ExpressionUtility.CombineColumnValues(r, "!!##%%&&((") : ExpressionUtility.CreateConvertedGroupKey(r, converters);

                // Only keys already present in every earlier right source are kept, so after the
                // loop the set holds the keys common to all right sources. For example, {1,2,3}
                // then {2,3,4} leaves {2,3}.
                if (cv == null || cv.Contains(key))
                {
                    cvRight.Add(key);
                }
            }

            // Replaced, not merged, so keys missing from the current right source drop out.
            cv = cvRight;
        }

        // With no right sources the key set stays null; an empty set makes the intersection empty
        // instead of failing on null.
        cv ??= new HashSet<object>();

        await foreach (var lp1 in leftRows.WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // Remove rather than Contains, so each key is emitted only once: a second left row
            // with the same key finds it gone and is dropped, giving the distinct semantics of
            // INTERSECT.
            if (cv.Remove(useTextKeys ? ExpressionUtility.CombineColumnValues(lp1, "!!##%%&&((") : ExpressionUtility.CreateConvertedGroupKey(lp1, converters)))
            {
                executionStats.Output(owner, executionOptions, lp1);
                yield return lp1;
            }
        }
    }
    #endregion

    #region tag::ufuet[]
    /// <summary>
    /// Nulls are part of the combined key, so rows whose DISTINCT ON columns are null group
    /// together.
    /// </summary>
    private object CombineColumnValuesProvisioningNullValues((ISparseArray, bool) r)
    {
        return ExpressionUtility.CombineColumnValues(r.Item1, distinctOnColumnIndexes, "!!##%%&&((");
    }
    #endregion
}
