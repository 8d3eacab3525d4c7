/*
 * Turns each group of rows into one value from a single column: a maximum, a product, an average,
 * a distinct average, or a sequence of byte-array and name pairs. Each context object holds the
 * owner state, execution options and column index, and exposes aggregate methods that share one
 * twelve-parameter signature, taking the group plus the current execution step, pool, variable row
 * and trigger rows. Most of these methods use only the group. Per-row reader methods convert the
 * cell at the column index with the DataUtility or DataBasicUtility converters. Each aggregate
 * builds its reader delegate on first call and stores it in a field, so later groups reuse the
 * same delegate. The aggregation itself is done by LINQ Max, Average and Distinct or by the
 * Product extension.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

/// <summary>
/// Representation of a database GroupBy statement.
/// </summary>
public partial class GroupByIterator : FirehoseResultSet
{
    private sealed partial class ColumnSelectorCache
    {
        /// <summary>
        /// Converts the cell at this cache's column index to a nullable long. It uses the cache's
        /// own owner and options, not any values passed to an aggregate call.
        /// </summary>
        internal long? GetLongValue(ISparseArray row)
        {
            return DataUtility.ConvertToLong(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Returns the largest byte in the group's column. LINQ Max over a nullable result skips
        /// null cells and returns null when the group is empty or every cell is null, so cells 3,
        /// null, 7 give 7. Only the group argument is read; the other parameters exist to fit the
        /// common aggregate signature.
        /// </summary>
        internal object GroupMaxByte
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            // The reader delegate is built from GetByteValue on the first call and kept in
            // MaxByteSelector, so later groups reuse it instead of allocating a new delegate for
            // each group.
            return
                group
                    .Max(MaxByteSelector ?? (MaxByteSelector = GetByteValue));
        }

        internal byte? GetByteValue(ISparseArray row)
        {
            return DataUtility.ConvertToByte(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Computes the same maximum as GroupMaxByte, but through its own selector field and reader
        /// method, so the two methods never share a cached delegate.
        /// </summary>
        internal object GroupSecondMaxByte
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Max(OptionalByteSelector ?? (OptionalByteSelector = GetSecondByteValue));
        }

        internal byte? GetSecondByteValue(ISparseArray row)
        {
            return DataUtility.ConvertToByte(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Returns the greatest string in the group. LINQ Max uses the default string comparer,
        /// which is culture-sensitive rather than ordinal. Null strings are skipped, and an empty
        /// or all-null group gives null.
        /// </summary>
        internal object GroupMaxString
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Max(MaxStringSelector ?? (MaxStringSelector = GetStringValue));
        }

        /// <summary>
        /// Every cell is rendered to text before comparison, so numeric cells compare as strings:
        /// "10" ranks below "9".
        /// </summary>
        internal string GetStringValue(ISparseArray row)
        {
            return DataBasicUtility.ConvertToString(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Returns the longest duration in the group. A negative span ranks below zero, so cells of
        /// minus one hour, thirty minutes and null give thirty minutes.
        /// </summary>
        internal object GroupMaxTimeSpan
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Max(MaxTimeSpanSelector ?? (MaxTimeSpanSelector = GetTimeSpanValue));
        }

        internal TimeSpan? GetTimeSpanValue(ISparseArray row)
        {
            return DataUtility.ConvertToTimeSpan(owner, executionOptions, row[index]);
        }
    }

    /// <summary>
    /// Shared state for pairing each row's byte-array cell with a name computed by a projection.
    /// One instance serves every call, and each call builds a new RowTupleContext.
    /// </summary>
    private sealed class GroupNameContext
    {
        /// <summary>
        /// The group-by iterator whose CreateZipArchive receives the tuple sequence and produces
        /// the aggregate result.
        /// </summary>
        public GroupByIterator Iterator2;
        public GlobalState owner;
        public ExecutionOptions executionOptions;
        /// <summary>
        /// Column position of the byte-array cell in each row.
        /// </summary>
        public int index;
        /// <summary>
        /// Evaluated once per row against the call's execution and trigger rows to produce the name
        /// half of each tuple.
        /// </summary>
        public ProjectionMeta nameProjection;
        public IQueryStatePerExecution queryStatePerExecution;

        /// <summary>
        /// Maps every row of the group to a (bytes, name) tuple and returns whatever the iterator's
        /// CreateZipArchive builds from that sequence.
        /// </summary>
        internal object SelectByteAndNameTuples
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            // A new context is created for each call, rather than cached like the selectors
            // elsewhere, because the name projection needs this call's execution step, pool,
            // variable row and trigger rows.
            RowTupleContext
                rowTupleContext =
                    new RowTupleContext
                    {
                        Parent = this
                        , _owner = _owner
                        , _executionOptions = _executionOptions
                        , _sqlExecutionStep = _sqlExecutionStep
                        , _sparseArrayPool = _sparseArrayPool
                        , pSqlVariableRow = pSqlVariableRow
                        , oldNewTriggerFields = oldNewTriggerFields
                        , oldTriggerRow = oldTriggerRow
                        , newTriggerRow = newTriggerRow
                        , sourceTriggerFields = sourceTriggerFields
                        , sourceTriggerRow = sourceTriggerRow
                    };

            // Select is deferred, so BuildTuple runs only when CreateZipArchive enumerates the
            // sequence. Until then, the delegate keeps rowTupleContext and its captured arguments
            // reachable.
            return
                Iterator2.CreateZipArchive(
                    group
                        .Select(rowTupleContext.BuildTuple));
        }
    }

    /// <summary>
    /// Holds one call's arguments for the name projection, linked to the parent that supplies the
    /// column index and the conversion settings.
    /// </summary>
    private sealed class RowTupleContext
    {
        public GlobalState _owner;
        public ExecutionOptions _executionOptions;
        public SqlExecutionStep _sqlExecutionStep;
        public SparseArrayPool _sparseArrayPool;
        public ISparseArray pSqlVariableRow;
        public SqlColumnDefinitionCollection oldNewTriggerFields;
        public ISparseArray oldTriggerRow;
        public ISparseArray newTriggerRow;
        public SqlColumnDefinitionCollection sourceTriggerFields;
        public ISparseArray sourceTriggerRow;
        /// <summary>
        /// Supplies index, nameProjection, queryStatePerExecution, and the owner and options used
        /// for both conversions.
        /// </summary>
        public GroupNameContext Parent;

        /// <summary>
        /// Builds one tuple: the cell at Parent.index converted to a byte array, and the
        /// projection's result converted to a string. Both conversions use the parent's owner and
        /// options. The projection itself runs with the owner, options, step and pool passed to
        /// this call.
        /// </summary>
        internal (byte[], string) BuildTuple(ISparseArray row)
        {
            return
                (
                    DataUtility.ConvertToByteArr(
                        Parent.owner
                      , Parent.executionOptions
                      , row[Parent.index]
                      )
                  , DataBasicUtility.ConvertToString(
                        Parent.owner
                      , Parent.executionOptions
                      , Parent.nameProjection.Projection(_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, Parent.queryStatePerExecution, row, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow)
                      )
                );
        }
    }

    /// <summary>
    /// Per-column state for product aggregates over decimal, double, float, short, int and long.
    /// Each method reads the column through a cached reader and hands the values to the Product
    /// extension together with the owner, options and distinct flag.
    /// </summary>
    private sealed class ProductAggregateContext
    {
        public GlobalState owner;
        public ExecutionOptions executionOptions;
        public int index;
        /// <summary>
        /// Passed unchanged to every Product call; this class removes no duplicates itself.
        /// </summary>
        public bool distinct;
        public Func<ISparseArray, decimal?> DecimalProductSelector;
        public Func<ISparseArray, double?> DoubleProductSelector;
        public Func<ISparseArray, float?> FloatProductSelector;
        public Func<ISparseArray, short?> ShortProductSelector;
        public Func<ISparseArray, int?> IntProductSelector;
        public Func<ISparseArray, long?> LongProductSelector;

        /// <summary>
        /// Multiplies the group's decimal values through Product. Like every method here, it
        /// ignores all parameters except the group and uses the context's own owner and options.
        /// </summary>
        internal object ProductDecimal
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            // The reader delegate is created on the first call and kept in DecimalProductSelector
            // for later groups.
            return
                group
                    .Product(owner, executionOptions, DecimalProductSelector ?? (DecimalProductSelector = GetDecimalValue), distinct);
        }

        /// <summary>
        /// Converts the cell at index to a nullable decimal for Product.
        /// </summary>
        internal decimal? GetDecimalValue(ISparseArray row)
        {
            return DataUtility.ConvertToDecimal(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Multiplies the group's double values through Product, caching GetDoubleValue as its
        /// selector.
        /// </summary>
        internal object ProductDouble
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Product(owner, executionOptions, DoubleProductSelector ?? (DoubleProductSelector = GetDoubleValue), distinct);
        }

        internal double? GetDoubleValue(ISparseArray row)
        {
            return DataUtility.ConvertToDouble(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Multiplies the group's float values through Product, caching GetFloatValue as its
        /// selector.
        /// </summary>
        internal object ProductFloat
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Product(owner, executionOptions, FloatProductSelector ?? (FloatProductSelector = GetFloatValue), distinct);
        }

        internal float? GetFloatValue(ISparseArray row)
        {
            return DataUtility.ConvertToFloat(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Multiplies the group's short values through Product, caching GetShortValue as its
        /// selector.
        /// </summary>
        internal object ProductShort
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Product(owner, executionOptions, ShortProductSelector ?? (ShortProductSelector = GetShortValue), distinct);
        }

        internal short? GetShortValue(ISparseArray row)
        {
            return DataUtility.ConvertToShort(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Multiplies the group's int values through Product, caching GetIntValue as its selector.
        /// </summary>
        internal object ProductInt
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Product(owner, executionOptions, IntProductSelector ?? (IntProductSelector = GetIntValue), distinct);
        }

        internal int? GetIntValue(ISparseArray row)
        {
            return DataUtility.ConvertToInt32(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Multiplies the group's long values through Product, using this class's own long reader
        /// rather than ColumnSelectorCache.GetLongValue.
        /// </summary>
        internal object ProductLong
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Product(owner, executionOptions, LongProductSelector ?? (LongProductSelector = GetLongRowValue), distinct);
        }

        internal long? GetLongRowValue(ISparseArray row)
        {
            return DataUtility.ConvertToLong(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Gives Product a selector that returns null for every row, so the column is never read.
        /// The result is whatever Product yields for an all-null short sequence with the given
        /// distinct flag.
        /// </summary>
        internal object ProductNullShort
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            // This lambda captures nothing, unlike the other selectors, and is not stored in a
            // field.
            return
                group
                    .Product(owner, executionOptions, row => default(short?), distinct);
        }
    }

    private sealed partial class AverageAggregateContext
    {
        /// <summary>
        /// Owner state and options that every reader in this class uses to convert the cell at
        /// index.
        /// </summary>
        public GlobalState owner;
        public ExecutionOptions executionOptions;
        public int index;
        /// <summary>
        /// Selectors are cached per method: the Distinct fields serve the distinct averages and the
        /// Average fields the plain ones. Each field is filled on first use.
        /// </summary>
        public Func<ISparseArray, decimal?> DistinctDecimalSelector;
        public Func<ISparseArray, decimal?> AverageDecimalSelector;
        public Func<ISparseArray, double?> DistinctDoubleSelector;
        public Func<ISparseArray, double?> AverageDoubleSelector;
        public Func<ISparseArray, float?> DistinctFloatSelector;
        public Func<ISparseArray, float?> AverageFloatSelector;
        public Func<ISparseArray, short?> DistinctShortSelector;
        /// <summary>
        /// An int reader over a short column, so the plain short average works on int values.
        /// </summary>
        public Func<ISparseArray, int?> AverageShortAsIntSelector;
        public Func<ISparseArray, int?> DistinctIntSelector;
        public Func<ISparseArray, int?> AverageIntSelector;
        public Func<ISparseArray, long?> DistinctLongSelector;
        public Func<ISparseArray, long?> AverageLongSelector;

        /// <summary>
        /// Averages the group's distinct decimal values: cells 2, 2, 4 reduce to 2, 4 and give 3.
        /// Distinct keeps at most one null, which Average then skips, so an all-null or empty group
        /// gives null.
        /// </summary>
        internal object AverageDistinctDecimal
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Select(DistinctDecimalSelector ?? (DistinctDecimalSelector = ReadDecimal))
                    .Distinct()
                    .Average();
        }

        internal decimal? ReadDecimal(ISparseArray row)
        {
            return DataUtility.ConvertToDecimal(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages every non-null decimal, with duplicates counted: cells 2, 2, 4 give 8 / 3,
        /// about 2.667, where the distinct version gives 3.
        /// </summary>
        internal object AverageDecimal
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Average(AverageDecimalSelector ?? (AverageDecimalSelector = ReadDecimalSecond));
        }

        /// <summary>
        /// Performs the same conversion as ReadDecimal, kept separate so AverageDecimal has its own
        /// cached delegate.
        /// </summary>
        internal decimal? ReadDecimalSecond(ISparseArray row)
        {
            return DataUtility.ConvertToDecimal(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages the distinct double values. Distinct compares doubles exactly, so values that
        /// differ only by rounding stay separate and both count.
        /// </summary>
        internal object AverageDistinctDouble
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Select(DistinctDoubleSelector ?? (DistinctDoubleSelector = ReadDouble))
                    .Distinct()
                    .Average();
        }

        internal double? ReadDouble(ISparseArray row)
        {
            return DataUtility.ConvertToDouble(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages every non-null double in the group, with duplicates counted, and returns null
        /// when no value is present.
        /// </summary>
        internal object AverageDouble
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Average(AverageDoubleSelector ?? (AverageDoubleSelector = ReadDoubleSecond));
        }

        internal double? ReadDoubleSecond(ISparseArray row)
        {
            return DataUtility.ConvertToDouble(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages the distinct float values. LINQ's Average for float? sums in double but returns
        /// float?, so the result is single precision.
        /// </summary>
        internal object AverageDistinctFloat
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Select(DistinctFloatSelector ?? (DistinctFloatSelector = ReadFloat))
                    .Distinct()
                    .Average();
        }

        internal float? ReadFloat(ISparseArray row)
        {
            return DataUtility.ConvertToFloat(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages every non-null float in the group, with duplicates counted, returning a
        /// single-precision float?.
        /// </summary>
        internal object AverageFloat
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Average(AverageFloatSelector ?? (AverageFloatSelector = ReadFloatSecond));
        }

        internal float? ReadFloatSecond(ISparseArray row)
        {
            return DataUtility.ConvertToFloat(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages the distinct short values and returns the result as a short. Duplicates are
        /// removed before averaging.
        /// </summary>
        internal object AverageDistinctShortAsShort
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            // Values are widened to int for Average, and its double? result is cast back to
            // short?, which drops the fraction toward zero. Distinct 1, 2 give 1.5 and then 1; -1,
            // -2 give -1.5 and then -1. A null average stays null.
            return
                (short?)group
                    .Select(DistinctShortSelector ?? (DistinctShortSelector = ReadShort))
                    .Distinct()
                    .Average(value => (int?)value);
        }

        internal short? ReadShort(ISparseArray row)
        {
            return DataUtility.ConvertToShort(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages all non-null shorts after widening each to int, and returns Average's double?
        /// without narrowing. Cells 1, 2 therefore give 1.5, while the distinct short variant
        /// truncates the same input to 1.
        /// </summary>
        internal object AverageShortAsInt
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Average(AverageShortAsIntSelector ?? (AverageShortAsIntSelector = ReadShortAsInt));
        }

        /// <summary>
        /// Converts the cell to a short, then widens it to int while keeping null as null.
        /// </summary>
        internal int? ReadShortAsInt(ISparseArray row)
        {
            short?
                value = DataUtility.ConvertToShort(owner, executionOptions, row[index]);

            // A null from the converter must stay null so that Average skips the row instead of
            // counting it as zero.
            if (!value.HasValue)
            {
                return null;
            }

            return value.Value;
        }

        /// <summary>
        /// Averages the distinct int values. Average over int? returns double?, so distinct 1, 2
        /// give 1.5, not an int.
        /// </summary>
        internal object AverageDistinctInt
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Select(DistinctIntSelector ?? (DistinctIntSelector = ReadInt))
                    .Distinct()
                    .Average();
        }

        internal int? ReadInt(ISparseArray row)
        {
            return DataUtility.ConvertToInt32(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages every non-null int, with duplicates counted, as a double?: cells 1, 1, 2 give 4
        /// / 3, about 1.333.
        /// </summary>
        internal object AverageInt
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Average(AverageIntSelector ?? (AverageIntSelector = ReadIntSecond));
        }

        internal int? ReadIntSecond(ISparseArray row)
        {
            return DataUtility.ConvertToInt32(owner, executionOptions, row[index]);
        }

        /// <summary>
        /// Averages the distinct long values as a double?. Distinct keeps at most one null, which
        /// Average ignores, and an all-null group gives null.
        /// </summary>
        internal object AverageDistinctLong
        (
            GlobalState _owner
            , ExecutionOptions _executionOptions
            , SqlExecutionStep _sqlExecutionStep
            , SparseArrayPool _sparseArrayPool
            , IGrouping<object, ISparseArray> group
            , bool generateEmptyResult
            , ISparseArray pSqlVariableRow
            , SqlColumnDefinitionCollection oldNewTriggerFields
            , ISparseArray oldTriggerRow
            , ISparseArray newTriggerRow
            , SqlColumnDefinitionCollection sourceTriggerFields
            , ISparseArray sourceTriggerRow
        )
        {
            return
                group
                    .Select(DistinctLongSelector ?? (DistinctLongSelector = ReadLong))
                    .Distinct()
                    .Average();
        }

        /// <summary>
        /// Converts the cell at index to a nullable long for the distinct long average.
        /// </summary>
        internal long? ReadLong(ISparseArray row)
        {
            return DataUtility.ConvertToLong(owner, executionOptions, row[index]);
        }
    }
}
