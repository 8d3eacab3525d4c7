/*
 * Builds the aggregate results of a GROUP BY through per-aggregate state objects.
 * NewAggregationStateCreator and its Sum, Avg and MinMax helpers map each aggregate function and
 * the .NET type name resolved for its position to a factory of IAggregationGroupState.
 * AddAggregationStateFactory stores these factories in cxs, and the first one that cannot be built
 * clears cxs and sets cxt to false. AcquireSource checks that cxl yields a ProjectionIterator that
 * can be read through, and that every stored state fits its column types.
 * CreateStateAndAggregateAsync creates one state per factory, prepares the states before the first
 * row, feeds every projected row into them, and yields either one JSON snapshot or one final row
 * from ParseAndComputeAggregationRow. ComputeAggregates turns group states that are already filled
 * into an output row.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Manages a group by clause.
    /// </summary>
    public partial class GroupByIterator
      : FirehoseResultSet
    {
        /// <summary>
        /// Builds one output row for a grouping. The non-aggregate values come from the grouping's
        /// first row, each entry of cxo computes its value from the whole grouping, and the
        /// constants are written last. CreateStateAndAggregateAsync calls it at its end with a
        /// one-row TGroup.
        /// </summary>
        private ISparseArray ParseAndComputeAggregationRow(
            GlobalState                                                                                                                                                                           owner,
            ExecutionOptions                                                                                                                                                                      executionOptions,
            SqlExecutionStep                                                                                                                                                                      sqlExecutionStep,
            SparseArrayPool                                                                                                                                                                       rowPool,
            IGrouping<Object, ISparseArray>                                                                                                                                                       pair,
            ISparseArray                                                                                                                                                                          pSqlVariableRow,
            SqlColumnDefinitionCollection                                                                                                                                                         oldNewTriggerFields,
            ISparseArray                                                                                                                                                                          oldTriggerRow,
            ISparseArray                                                                                                                                                                          newTriggerRow,
            SqlColumnDefinitionCollection                                                                                                                                                         sourceTriggerFields,
            ISparseArray                                                                                                                                                                          sourceTriggerRow,
            Dictionary<int, object>                                                                                                                                                               constants,
            bool                                                                                                                                                                                  useEmptySet)
        {
            // First() throws InvalidOperationException on an empty grouping, so callers must pass
            // a grouping with at least one row; TGroup always yields exactly one.
            var eachRow = pair.First();
            ISparseArray result;

            // With cxp above zero, the first cxp fields, starting at position zero, are copied
            // into a new row built with rowPool; for example, cxp = 2 copies fields 0 and 1. With
            // zero, the grouping's own first row is reused, and the writes below change that row
            // in place.
            if (cxp > 0)
            {
                result = ConstructProjectionRow(
                    owner,
                    executionOptions,
                    rowPool,
                    eachRow,
                    0,
                    cxp
                    );
            }
            else
            {
                result = eachRow;
            }

            // Compute all aggregates.

            foreach (var computation in cxo.Select(agg => 
                         new
                         {
                             Key   = agg.Key, Value = agg.Value.Item1.Invoke(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 rowPool,
                                 pair,
                                 useEmptySet,
                                 pSqlVariableRow,
                                 oldNewTriggerFields,
                                 oldTriggerRow,
                                 newTriggerRow,
                                 sourceTriggerFields,
                                 sourceTriggerRow
                             )
                         }
                     )
                    )
            {
                // Each cxo entry is keyed by output position, and its Item1 is invoked with the
                // whole grouping, the empty-set flag and the variable and trigger rows. Its value
                // overwrites whatever the projection placed at that position.
                result[computation.Key] = computation.Value;
            }

            // Constants are applied after the aggregates, so when a constant and an aggregate
            // share a position, the constant is what stays in the row.
            foreach (var constant in constants)
            {
                result[constant.Key] = constant.Value;
            }

            return result;
        }

        /// <summary>
        /// Probably obsolete: The resulting column type is processed in a common way.
        /// </summary>
        private DatabaseColumn ResultingDataAggregateColumn(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn pColumn)
        {
            // A lookup that finds more than one symbol for the alias and name returns pColumn
            // itself, either through the reference match in the loop or through the fallback after
            // it. Only a lookup with one symbol or none goes to GetColumnMetadata for the column's
            // type information.
            bool lbFoundSymbols = SymbolTable.TryGetSymbols(owner, executionOptions, pColumn.SourceAlias, pColumn.Name, out List<ColumnInfo> localSymbols);

            if (lbFoundSymbols && localSymbols.Count > 1)
            {
                foreach (var each in localSymbols)
                {
                    if (ReferenceEquals(each.Field, pColumn))
                    {
                        return each.Field;
                    }
                }

                return pColumn;
            }

            return GetColumnMetadata(
                owner,
                executionOptions,
                pColumn.SourceAlias,
                pColumn.Name
                );
        }

        /// <summary>
        /// Registers the state factory for one aggregate in cxs, paired with its output position,
        /// or switches the state-based path off for all aggregates.
        /// </summary>
        private void AddAggregationStateFactory(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            AggregationMetadata metadata,
            SqlGroupFunction function)
        {
            // Once cxt is false, every later call returns here, so after a failure no further
            // aggregate is registered and cxs stays empty.
            if (!cxt)
            {
                return;
            }

            Func<IAggregationGroupState> agfnNewAggregateState;

            // Any exception except OperationCanceledException is logged as a warning with the
            // aggregate's full name and treated like a missing factory; cancellation still
            // propagates to the caller.
            try
            {
                agfnNewAggregateState =
                  NewAggregationStateCreator(
                    owner,
                    executionOptions,
                    queryStatePerExecution,
                    metadata,
                    function
                    );
            }
            catch(Exception e) when (e is not OperationCanceledException)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "No state per group for '"
                    + metadata.Meta.FullName
                    + "': " + e.Message,
                    "itgensse274",
                    LoggingLevel.Warning
                    );

                agfnNewAggregateState = null;
            }

            // A null factory, whether from an unsupported function or type or from the exception
            // above, empties cxs. As a result, after a failure cxs does not keep factories for
            // only the aggregates registered earlier.
            if (agfnNewAggregateState == null)
            {
                cxt = false;
                cxs.Clear();
                return;
            }

            // Remember state factory for aggregate.
            cxs.Add(
                (
                    metadata.Position,
                    agfnNewAggregateState
                    )
                );
        }

        /// <summary>
        /// Resolves the type name that the creator switches compare against names such as "int32",
        /// "decimal" or "null". A position below FieldCount uses the column metadata; a position at
        /// or past FieldCount falls back to SQLTypeOfType on backupDataType, which every caller
        /// fills with the aggregate expression's type.
        /// </summary>
        private string SQLTypeOfPosition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int piPosition,
            Type backupDataType)
        {
            if (piPosition < FieldCount)
            {
                DatabaseColumn nextColumn = GetFieldByIndex(owner, executionOptions, piPosition);

                var resultingDataType = ResultingDataAggregateColumn(
                    owner,
                    executionOptions,
                    nextColumn
                    );

                // The type comes from the column returned by ResultingDataAggregateColumn, which
                // for an ambiguous symbol is the field column that was passed in.
                return resultingDataType.DotnetDataTypeChecked;
            }

            return SQLTypeOfType(
                owner,
                executionOptions,
                backupDataType
            );
        }

        /// <summary>
        /// Returns a factory that creates a fresh state for one aggregate, or null when the
        /// function or the resolved type has no state-based handling; AddAggregationStateFactory
        /// treats null as a reason to drop all factories. The position and distinct flag are read
        /// once and captured by the returned lambdas.
        /// </summary>
        private Func<IAggregationGroupState> NewAggregationStateCreator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            AggregationMetadata metadata,
            SqlGroupFunction function
            )
        {
            int positionOfAggregate = metadata.Position;
            bool aggregateIsDistinct          = metadata.Meta.IsDistinct;

            switch (function)
            {
                // COUNT never resolves a column type. Count-all and a non-distinct COUNT both use
                // CountGroupState, and only the distinct form needs the argument.
                case SqlGroupFunction.CountAggregateName:

                    if (metadata.Meta.IsCountAll)
                    {
                        return () =>
                               {
                                   return new CountGroupState();
                               };
                    }

                    // The argument is passed on only when there is exactly one; a null Arguments
                    // array or one of another length gives null.
                    var firstArg =
                        metadata.Meta.Arguments is { Length: 1 }
                            ? metadata.Meta.Arguments[0]
                            : null;

                    // COUNT DISTINCT captures the aggregate's position and the single argument, or
                    // null, for each state it creates.
                    if (aggregateIsDistinct)
                    {
                        return
                            () => new CountDistinctGroupState(
                                owner,
                                executionOptions,
                                positionOfAggregate,
                                firstArg
                            );
                    }

                    // A non-distinct COUNT with arguments counts with the same state as count-all.
                    return
                        () => new CountGroupState();

                case SqlGroupFunction.FirstAggregateName:
                case SqlGroupFunction.LastAggregateName:
                    {
                        // FIRST and LAST need a compiled computer at the aggregate's position in
                        // cxo, and its Item1 is captured for the state. Without it, null is
                        // returned, which switches the state-based path off.
                        if (!cxo.TryGetValue(
                                positionOfAggregate,
                                out var aggregateComputer
                            ))
                        {
                            return null;
                        }

                        // LAST shares this branch and differs only through isFirst being false.
                        var isFirst = function == SqlGroupFunction.FirstAggregateName;

                        return
                            () =>
                            {
                                // Each state receives this iterator as well as the computer, so
                                // the states are tied to the GroupByIterator that created the
                                // factory.
                                return
                                    new FirstLastNonNullGroupState(
                                        this,
                                        aggregateComputer.Item1,
                                        isFirst
                                    );
                            };
                    }
                case SqlGroupFunction.SumAggregateName:
                    // SUM is the only function that receives the constant shortcut flag, and
                    // within SUM only the decimal state uses it.
                    return SumAggregationStateCreator(
                        owner,
                        executionOptions,
                        positionOfAggregate,
                        aggregateIsDistinct,
                        SQLTypeOfPosition(
                            owner,
                            executionOptions,
                            positionOfAggregate,
                            metadata.Meta.ExprType
                        ),
                        IsSumConstantShortcutEnabled(
                            metadata,
                            function));

                case SqlGroupFunction.AvgAggregateName:
                    // AVG gets no shortcut flag; its type is resolved the same way as for SUM.
                    return AvgAggregationStateCreator(
                        owner,
                        executionOptions,
                        positionOfAggregate,
                        aggregateIsDistinct,
                        SQLTypeOfPosition(
                            owner,
                            executionOptions,
                            positionOfAggregate,
                            metadata.Meta.ExprType
                        ));

                case SqlGroupFunction.MaxAggregateName:
                case SqlGroupFunction.MinAggregateName:
                       // MAX and MIN share one creator and are told apart only by the isMax flag.
                       return
                           MinMaxAggregationStateCreator(
                               owner,
                               executionOptions,
                               positionOfAggregate,
                               function == SqlGroupFunction.MaxAggregateName,
                               SQLTypeOfPosition(
                                   owner,
                                   executionOptions,
                                   positionOfAggregate,
                                   metadata.Meta.ExprType
                               )
                           );

                case SqlGroupFunction.StdDevAggregateName:

                    // STDDEV with a "null" type returns no factory, while SUM, AVG, MIN and MAX
                    // map "null" to NullAggregateState. Every other type goes to
                    // StdDevAggregateState without a further type check.
                    if (SQLTypeOfPosition(
                            owner,
                            executionOptions,
                            positionOfAggregate,
                            metadata.Meta.ExprType) == "null")
                    {
                        return null;
                    }

                    return
                        () => new StdDevAggregateState(
                            owner,
                            executionOptions,
                            positionOfAggregate,
                            aggregateIsDistinct
                            );
            }

            // Any function without a case above gets null.
            return null;
        }

        private bool IsSumConstantShortcutEnabled(AggregationMetadata metadata, SqlGroupFunction function)
        {
            // True only when the aggregate's expression is constant, the function is SUM and
            // expression simplification for "aggregate" is switched on; all three conditions must
            // hold.
            return
                metadata.Meta.IsConstant
                && function       == SqlGroupFunction.SumAggregateName
                && ExpressionSimplificationControl.IsEnabled("aggregate");
        }

        private static Func<IAggregationGroupState> SumAggregationStateCreator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int position,
            bool distinct,
            String type,
            bool constantShortcut
            )
        {
            // Maps the resolved type name to a SUM state. A type with no case, such as "string" or
            // "boolean", falls through to null.
            switch (type)
            {
                case "decimal":
                    {
                        // Decimal is the only sum state that is given the constant shortcut flag.
                        return () => new DecimalSumAggregateState(
                            owner,
                            executionOptions,
                            position,
                            distinct,
                            constantShortcut
                            );
                    }
                case "double":
                    {
                        // Double and float each keep their own sum state and are not widened to
                        // decimal.
                        return () => new DoubleSumAggregateState(
                            owner,
                            executionOptions,
                            position,
                            distinct
                            );
                    }
                case "float":
                    {
                        return () => new FloatSumAggregateState(
                            owner,
                            executionOptions,
                            position,
                            distinct
                            );
                    }
                case "uint16":
                case "uint32":
                case "sbyte":
                case "int16":
                case "int32":
                case "int64":
                case "byte":
                    {
                        // Integer types up to int64, signed or unsigned, accumulate in
                        // LongSumAggregateState; for example, a "uint16" or "uint32" column gets
                        // this state.
                        return () => new LongSumAggregateState(
                            owner,
                            executionOptions,
                            position,
                            distinct
                            );
                    }
                case "uint64":
                    {
                        // uint64 values can exceed long.MaxValue, and they go to a separate
                        // ULongSumAggregateState.
                        return () => new ULongSumAggregateState(
                            owner,
                            executionOptions,
                            position,
                            distinct
                            );
                    }
                case "null":
                    {
                        // A "null" type yields a state of its own that does not take the position
                        // or the distinct flag.
                        return () => new NullAggregateState();
                    }
            }

            return null;
        }

        private static Func<IAggregationGroupState> AvgAggregationStateCreator(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int position,
            bool distinct,
            String type)
        {
            // Maps the resolved type name to an AVG state. "float" has no case here, so AVG over a
            // float column gives null and switches the state-based path off.
            switch (type)
            {
                case "double":
                    // Double averages run in their own state, apart from the integer and decimal
                    // averages below.
                    return () => new DoubleAvgAggregateState(
                        owner,
                        executionOptions,
                        position,
                        distinct
                        );

                case "uint16":
                case "uint32":
                case "uint64":
                case "decimal":
                case "sbyte":
                case "int16":
                case "int32":
                case "int64":
                case "byte":
                    // Every integer type and "decimal" share NumericAvgAggregateState.
                    return () => new NumericAvgAggregateState(
                        owner,
                        executionOptions,
                        position,
                        distinct
                        );

                case "null":
                    return () => new NullAggregateState();
            }

            return null;
        }

        private static Func<IAggregationGroupState> MinMaxAggregationStateCreator(
            GlobalState     owner,
            ExecutionOptions executionOptions,
            int              position,
            bool             isMax,
            String           type)
        {
            // Maps the resolved type name to a MIN or MAX state. Most types use
            // GenericAggregateState<T>, with a converter lambda that turns each value into T
            // through DataUtility. Types without a case give null.
            switch (type)
            {
                case "boolean":
                    {
                        // The converter lambdas capture owner and executionOptions, so each state
                        // converts with the options of the call that built the factory.
                        return () => new GenericAggregateState<bool>(
                            position,
                            isMax,
                            (Object s) =>
                            DataUtility.ConvertToBoolean(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "byte[]":
                    // byte[] values go to ByteArrayAggregateState, which takes owner and
                    // executionOptions directly instead of a converter; the double, float and
                    // string states below do the same.
                    return () => new ByteArrayAggregateState(
                        owner,
                        executionOptions,
                        position,
                        isMax
                        );

                case "char":
                    {
                        return () => new GenericAggregateState<char>(
                            position,
                            isMax,
                            (Object t) => DataUtility.ConvertToChar(
                                owner,
                                executionOptions,
                                t
                            )
                        );
                    }
                case "datetime":
                case "datetimeoffset":

                    // Both datetime and datetimeoffset compare as DateTime. MAX converts with the
                    // overload that takes an extra string argument, passed as null, while MIN uses
                    // the overload without it.
                    if (isMax)
                    {
                        return () => new GenericAggregateState<DateTime>(
                            position,
                            isMax,
                            (Object s) =>
                                DataUtility.ConvertToDateTime(
                                    owner,
                                    executionOptions,
                                    s,
                                    (string)null
                                )
                        );
                    }

                    return () => new GenericAggregateState<DateTime>(
                        position,
                        isMax,
                        (Object s) =>
                            DataUtility.ConvertToDateTime(
                                owner,
                                executionOptions,
                                s
                            )
                    );

                case "decimal":
                    {
                        return () => new GenericAggregateState<decimal>(
                            position,
                            isMax,
                            (Object s) =>
                                DataUtility.ConvertToDecimal(
                                    owner,
                                    executionOptions,
                                    s
                                )
                        );
                    }
                case "double":
                    {
                        return () => new DoubleAggregateState(
                            owner,
                            executionOptions,
                            position,
                            isMax
                            );
                    }
                case "float":
                    return () => new FloatAggregateState(
                        owner,
                        executionOptions,
                        position,
                        isMax
                        );

                case "guid":
                    {
                        return () => new GenericAggregateState<Guid>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToGuid(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "int16":
                    {
                        return () => new GenericAggregateState<short>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToShort(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "int32":
                    {
                        return () => new GenericAggregateState<int>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToInt32(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "int64":
                    {
                        return () => new GenericAggregateState<long>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToLong(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "uint16":
                    {
                        return () => new GenericAggregateState<ushort>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToUShort(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "uint32":
                    {
                        return () => new GenericAggregateState<uint>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToUInt32(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "uint64":
                    {
                        return () => new GenericAggregateState<ulong>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToULong(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "sbyte":
                    {
                        return () => new GenericAggregateState<sbyte>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToSByte(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "byte":
                    {
                        return () => new GenericAggregateState<byte>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToByte(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "string":
                    {
                        return () => new StringAggregateState(
                            owner,
                            executionOptions,
                            position,
                            isMax
                            );
                    }
                case "timespan":
                    {
                        return () => new GenericAggregateState<TimeSpan>(
                            position,
                            isMax,
                            (Object s) => DataUtility.ConvertToTimeSpan(
                                owner,
                                executionOptions,
                                s
                            )
                        );
                    }
                case "null":
                    {
                        // "null" gives NullAggregateState for MIN and MAX, as it does for SUM and
                        // AVG.
                        return () => new NullAggregateState();
                    }
            }

            return null;
        }

        private bool AcquireSource(
              out ProjectionIterator projectionIterator
            , out FirehoseResultSet firehoseResultSource
            , out Int32[] sqlColumnTypes
            )
        {
            // Checks whether aggregation can read rows straight from the layer below the
            // projection, and hands out that layer, the projection and its column type array. All
            // three outputs start as null, so every false return leaves them null.
            projectionIterator    = null;
            firehoseResultSource  = null;
            sqlColumnTypes        = null;

            // Can only aggregate if source data is direct and not using SELECT DISTINCT.

            if (LayerSkipControl.DisableReadThroughProjection)
            {
                return false;
            }

            // cxl must hand out a ProjectionIterator, and that iterator must itself be able to
            // supply its source and the column type array; otherwise the read-through is refused.
            var lSelExpLayer = cxl.QueryResultSetAcquire(null) as ProjectionIterator;

            if (lSelExpLayer == null 
                || !lSelExpLayer.AcquireSource(out FirehoseResultSet lFromLayer, out Int32[] dbtypes))
            {
                return false;
            }

            // Each factory is called to build a throw-away state only to ask about its
            // capabilities. The state must support aggregation, and a state that supports
            // projection must have a ColumnIndex inside the type array; for example, ColumnIndex 3
            // with three column types fails.
            foreach (var eachFactory in cxs)
            {
                var eachFactoryInstance =
                    eachFactory.Item2();

                if (!eachFactoryInstance.SupportsAggregator ||
                    (eachFactoryInstance.supportsProjection &&
                    eachFactoryInstance.ColumnIndex >= dbtypes.Length)
                    )
                {
                    return false;
                }
            }

            // Every index in cxn must lie from zero up to one less than the column type count, so
            // a negative index, or one equal to the count, refuses the read-through. A null cxn
            // skips this check.
            if (cxn != null)
            {
                foreach (var each in cxn)
                {
                    if (each < 0 || each >= dbtypes.Length)
                    {
                        return false;
                    }
                }
            }

            // The outputs are assigned only after every check has passed.
            projectionIterator = lSelExpLayer;
            firehoseResultSource  = lFromLayer;
            sqlColumnTypes        = dbtypes;

            return true;
        }

        /// <summary>
        /// Overrule aggregation on database types to prevent unnecessary 'sbyte -&gt; decimal' which results in 2 calls for each row.
        /// </summary>
        private async IAsyncEnumerable<ISparseArray> CreateStateAndAggregateAsync(
              GlobalState                                                                                        owner
            , ExecutionOptions                                                                                   executionOptions
            , SqlExecutionStep                                                                                   sqlExecutionStep
            , SparseArrayPool                                                                                    rentToUsageRowPool
            , IAsyncEnumerable<ISparseArray>                                                                     data
            , bool                                                                                               isEmptySet
            , Func<Dictionary<int, object>>                                                                      computeConstants
            , ISparseArray                                                                                       pSqlVariableRow
            , SqlColumnDefinitionCollection                                                                      oldNewTriggerFields
            , ISparseArray                                                                                       oldTriggerRow
            , ISparseArray                                                                                       newTriggerRow
            , SqlColumnDefinitionCollection                                                                      sourceTriggerFields
            , ISparseArray                                                                                       sourceTriggerRow
            , IQueryStatePerExecution                                                                            queryStatePerExecution
            , GroupByInput                                                                                       input
            , ProjectionIterator                                                                                 lSelExpLayer1
            , Int32[]                                                                                            pinSqlColumnTypes)
        {
            // One state instance is created per factory for the whole call, and every row or
            // sub-group below feeds the same instances, so the call yields a single result row
            // rather than one per group. The tuple is named index and state, and the code below
            // reaches the state as Item2.
            var factoryInstances =
                cxs
                   .Select(
                        metadata =>
                        (
                        index: metadata.Item1,
                        state: metadata.Item2()
                        )
                        )
                   .ToArray();

            // For easier planning between multiple IO-workers, we use the JSON model to exchange state.
            // It can also be used as input for the SQL-planning steps.

            var asJson =
                    Context.GetValue<bool>(
                        owner,
                        executionOptions,
                        Context.OPT_AGGREGATE_PER_GROUP_AS_JSON
                        )
                ;

            // lbCursor stays true until the states are prepared, so when the input ends it also
            // tells whether any row has been seen.
            bool lbCursor = true;

            if (asJson)
            {
                await
                    foreach (var eachRow
                             in
                             data
                                .WithCancellation(executionOptions.CancellationToken)
                            )
                    {
                        // Each source row is projected to its first miProjectionFieldCount fields
                        // before aggregation, so the states see projected values rather than raw
                        // source columns.
                        var lSqlRow = lSelExpLayer1.
                                         ConstructProjectionRow(
                                                                owner                                 
                                                              , executionOptions                      
                                                              , rentToUsageRowPool                    
                                                              , eachRow                               
                                                              , 0                                     
                                                              , lSelExpLayer1.miProjectionFieldCount);  

                        // State and Prepare are applied once, just before the first row's
                        // Aggregate; an input with no rows skips them here.
                        if (lbCursor)
                        {
                            foreach (var eachFactory in factoryInstances)
                            {
                                eachFactory.Item2.State = queryStatePerExecution;

                                eachFactory.Item2.Prepare(
                                    owner,
                                    executionOptions
                                );
                            }

                            lbCursor = false;
                        }

                        // Every state receives the same projected row, in the order of cxs.
                        foreach (var eachFactory in factoryInstances)
                        {
                            eachFactory.Item2.Aggregate(
                                owner,
                                executionOptions,
                                lSqlRow);
                        }
                    }

                // No groups, but we do aggregate without data, so we need an empty group.
                if (lbCursor &&
                    (pSqlVariableRow != null ||
                    oldNewTriggerFields != null ||
                    oldTriggerRow != null ||
                    newTriggerRow != null ||
                    sourceTriggerRow != null
                    )
                    )
                {
                    // With no rows but with a variable or trigger row present, one row is built
                    // from those context rows and aggregated once, so the aggregates run over
                    // exactly one row. sourceTriggerFields on its own does not enter this branch.
                    var lSqlRow =
                        lSelExpLayer1
                           .ConstructProjectionRow(
                                owner,
                                executionOptions,
                                rentToUsageRowPool,
                                pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow,
                                null
                                );

                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.State = queryStatePerExecution;

                        eachFactory.Item2.Prepare(
                            owner,
                            executionOptions
                        );
                    }

                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.Aggregate(
                            owner,
                            executionOptions,
                            lSqlRow);
                    }
                }

                // For each state, the snapshot lists its output position, its state from
                // ToAggregateState and its ColumnIndex, and the whole snapshot is serialized to
                // one string.
                object finalResult
                    = new
                    {
                        Aggregates =
                        from each
                            in factoryInstances
                        select
                            new
                            {
                                // index is the output position from the factory tuple, which can
                                // differ from the state's ColumnIndex; both are written.
                                each.index,
                                state = each.Item2.ToAggregateState(
                                    owner,
                                    executionOptions
                                ),
                                each.Item2.ColumnIndex
                            }
                    };

                // The JSON string is the only value of the single row yielded on this path.
                yield return new GenericSparseArray(
                    new ArraySlim<object>(
                        new object[]
                        {
                            JsonUtility.Serialize(finalResult)
                        }
                        ));

                // The data stream has already been consumed here, so the grouping path below must
                // not run.
                yield break;
            }

            // Without the JSON option, the input is split into sub-groups. An empty set goes
            // through ToEmptyGroups; otherwise ToGroups receives the column types and a last
            // argument of 1 when a variable or trigger row is present, and int.MaxValue when none
            // is.
            var result = 
                isEmptySet
                            ? data.ToEmptyGroups(owner, executionOptions)
                            : data.ToGroups(
                                 owner,
                                 executionOptions,
                                 pinSqlColumnTypes,
                                 pSqlVariableRow != null || oldNewTriggerFields !=null || oldTriggerRow != null || newTriggerRow != null || sourceTriggerRow != null
                                     ? 1
                                     : int.MaxValue
                                )
            ;

            // Cancellation is observed through the token attached to the sub-group stream, as it
            // is on the raw row stream in the JSON path.
            await foreach (var eachSubGroup in result.WithCancellation(executionOptions.CancellationToken))
            {
                // Each sub-group's V is cast to ISparseArray and projected like a single row; the
                // cast throws InvalidCastException if V holds another non-null type.
                var lSqlRow =
                    lSelExpLayer1
                       .ConstructProjectionRow(
                            owner,
                            executionOptions,
                            rentToUsageRowPool,
                            (ISparseArray)eachSubGroup.V,
                            0,
                            lSelExpLayer1.miProjectionFieldCount
                            );

                // The same one-time preparation as in the JSON path, done before the first
                // sub-group is aggregated.
                if (lbCursor)
                {
                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.State = queryStatePerExecution;

                        eachFactory.Item2.Prepare(
                            owner,
                            executionOptions
                        );
                    }

                    lbCursor = false;
                }

                foreach (var eachFactory in factoryInstances)
                {
                    eachFactory.Item2.Aggregate(
                        owner,
                        executionOptions,
                        lSqlRow);
                }
            }

            // When no sub-group arrived, the empty aggregation still needs one row if context rows
            // exist or if the query reads no data fields at all. In the remaining case, the states
            // are neither prepared nor fed and only get State assigned below.
            if (lbCursor)
            {
                if (pSqlVariableRow != null ||
                    oldNewTriggerFields != null ||
                    oldTriggerRow != null ||
                    newTriggerRow != null ||
                    sourceTriggerRow != null
                    )
                {
                    // Built from the variable and trigger rows, as in the JSON path, and
                    // aggregated once.
                    var lSqlRow =
                        lSelExpLayer1
                           .ConstructProjectionRow(
                                owner,
                                executionOptions,
                                rentToUsageRowPool,
                                pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow,
                                null
                                );

                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.State = queryStatePerExecution;

                        eachFactory.Item2.Prepare(
                            owner,
                            executionOptions
                        );
                    }

                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.Aggregate(
                            owner,
                            executionOptions,
                            lSqlRow);
                    }
                }
                else if (miQueriedDataFieldCount == 0)
                {
                    // No source fields and no result columns, so no SQL-variables.

                    var lSqlRow =
                        lSelExpLayer1
                           .ConstructProjectionRow(
                                owner,
                                executionOptions,
                                rentToUsageRowPool,
                                null,
                                0,
                                lSelExpLayer1.miProjectionFieldCount
                                );

                    // The same order as for a first row applies: State and Prepare on every state,
                    // then Aggregate on every state with this one row built without a source row.
                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.State = queryStatePerExecution;

                        eachFactory.Item2.Prepare(
                            owner,
                            executionOptions
                        );
                    }

                    foreach (var eachFactory in factoryInstances)
                    {
                        eachFactory.Item2.Aggregate(
                            owner,
                            executionOptions,
                            lSqlRow);
                    }
                }

            }

            // Constants are computed only after all input has been consumed.
            var constants = computeConstants();

            // State is assigned again on every instance, including any that were never prepared
            // because no row arrived.
            foreach (var eachFactory in factoryInstances)
            {
                eachFactory.Item2.State =
                    queryStatePerExecution;
            }

            // The final row comes from ParseAndComputeAggregationRow with a TGroup holding one new
            // empty row, so that empty row is its first row and the cxo computers see a one-row
            // grouping. The OLD/NEW and source field collections are read from transaction state
            // rather than from the matching parameters, and useEmptySet is passed as false
            // whatever isEmptySet was.
            yield return
                ParseAndComputeAggregationRow(
                    owner: owner,
                    executionOptions: executionOptions,
                    sqlExecutionStep: sqlExecutionStep,
                    rowPool: rentToUsageRowPool,
                    pair: new TGroup(
                        new object(),
                        new GenericSparseArray(rentToUsageRowPool)
                        ),
                    pSqlVariableRow,
                    owner.TryTransactionState<SqlColumnDefinitionCollection>(executionOptions, "internal.OLD_NEW.Fields.PG") as SqlColumnDefinitionCollection,
                    oldTriggerRow,
                    newTriggerRow,
                    owner.TryTransactionState<SqlColumnDefinitionCollection>(executionOptions, "internal.SourceRow.Fields.PG") as SqlColumnDefinitionCollection,
                    sourceTriggerRow,
                    constants,
                    useEmptySet: false);
        }

        /// <summary>
        /// Builds the output row for one group from states that are already filled. Each state's
        /// FromState result is written at its factory's position, and constants are written last.
        /// aggregateStates.States must have at least factories.Length entries in factory order, or
        /// the indexing throws.
        /// </summary>
        private ISparseArray ComputeAggregates(
            GlobalState               owner,
            ExecutionOptions           executionOptions,
            SparseArrayPool            sparseArrayPool,
            AggregationContext         aggregationContext,
            GroupAggregationStates     aggregateStates,
            (int, Func<IAggregationGroupState>)[] factories,
            Dictionary<int, object>    constants
        )
        {
            object[] aggregates =
                new object[factories.Length];

            // States are matched to factories by array index, not by output position, and all
            // values are read before the row is built.
            for (int index = 0; index < factories.Length; index++)
            {
                var eachAggregateState = aggregateStates.States[index];

                aggregates[index] = eachAggregateState.FromState(aggregationContext);
            }

            // As in ParseAndComputeAggregationRow, cxp above zero copies the first cxp fields of
            // the group's row; otherwise the group's own row is changed in place.
            var result = 
                cxp > 0
                            ? ConstructProjectionRow(
                                owner,
                                executionOptions,
                                sparseArrayPool,
                                aggregateStates.Row,
                                0,
                                cxp
                                )
                            : aggregateStates.Row
            ;

            for (int index = 0;
                 index < factories.Length;
                 index++)
            {
                // For example, factories [(2, a), (5, b)] write States[0]'s value at position 2
                // and States[1]'s at position 5. The factory delegates themselves are not called
                // here.
                result[
                        factories[index].Item1
                    ] = aggregates[index];
            }

            // Constants override aggregates that share a position.
            foreach (var eachConstant in constants)
            {
                result[eachConstant.Key] = eachConstant.Value;
            }

            return result;
        }

        /// <summary>
        /// Grouping of exactly one row under a given key. Each enumeration yields that row once, so
        /// First() on it never throws.
        /// </summary>
        private sealed class TGroup(object key, ISparseArray v) : IGrouping<object, ISparseArray>
        {
            private readonly ISparseArray V = v;
            private readonly object _key = key;
            /// <summary>
            /// Key returns the object passed at construction; the final row uses a new object, so
            /// its key equals no other key.
            /// </summary>
            public object Key => _key;

            public IEnumerator<ISparseArray> GetEnumerator()
            {
                yield return V;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Grouping whose rows come from the wrapped sequence and whose Key is always default(T0):
        /// null for reference types and zero for numeric types. Each enumeration asks the sequence
        /// for a new enumerator, so a sequence that can be read only once gives its rows only on
        /// the first enumeration.
        /// </summary>
        private class TClassGrouping<T0, T1>(IEnumerable<T1> enumerable) : IGrouping<T0, T1>
        {
            public T0 Key => default(T0);

            public IEnumerator<T1> GetEnumerator()
            {
                return enumerable.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }        
}
