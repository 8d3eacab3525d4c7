/*
 * Builds lookup structures that let the join iterator find the inner rows matching an outer row by
 * equality on predicate fields, instead of testing every pair of rows. AnalyzePredicates walks the
 * iterator's predicate field cache and keeps each pair that passes the left/right comparison
 * check. For each kept pair it records both column positions and, when the .NET types differ, a
 * converter for the outer value. BuildPredicateIndex then groups the inner rows into a nested
 * dictionary tree with one level per kept pair, dropping NULL keys. GetMatchingInnerRows walks
 * that tree using the outer row's values. The full outer variant indexes rows that carry a use
 * indicator; the inner/left/right outer variant indexes plain sparse arrays and can swap sides.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Basics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

#nullable enable

namespace Draritix.Sql.V1;

/// <summary>
/// SqlJoinIterator
///
/// </summary>
internal partial class JoinIterator : FirehoseResultSet
{
    /// <summary>
    /// Describes one indexable equality pair for the full outer index: both column definitions, and
    /// an optional converter applied to the outer value before it is looked up.
    /// </summary>
    private class FullOuterPredicateToResultSetInfo(
        int innerRowPosition,
        DatabaseColumn innerField,
        int outerRowPosition,
        DatabaseColumn outerField,
        bool item1IsInner,
        Func<object?, object?>? converter)
    {
        /// <summary>
        /// Column index into inner row data; its values become the dictionary keys at this pair's
        /// tree level.
        /// </summary>
        public int InnerRowPosition { get; } = innerRowPosition;
        public DatabaseColumn InnerField { get; } = innerField;
        /// <summary>
        /// Column index into outer rows, read when probing the level built from InnerRowPosition.
        /// </summary>
        public int OuterRowPosition { get; } = outerRowPosition;
        public DatabaseColumn OuterField { get; } = outerField;
        public bool Item1IsInner { get; } = item1IsInner;
        /// <summary>
        /// Null when both columns share a .NET type; otherwise it is applied to non-NULL outer
        /// values only.
        /// </summary>
        public Func<object?, object?>? Converter { get; } = converter;
    }

    /// <summary>
    /// Nested equality index for full outer joins over RowDataWithUseIndicator rows. It is built
    /// once from all inner rows in the constructor and then probed once per outer row.
    /// </summary>
    private class FullOuterPredicateIndexes
    {
        /// <summary>
        /// One tree level. Intermediate levels have null Data, with children in Next keyed by the
        /// inner value at Info.InnerRowPosition. The last level has an empty Next, and Data maps
        /// each key to its rows.
        /// </summary>
        private class FullOuterPredicateIndex(
            Dictionary<object, RowDataWithUseIndicator[]>? data,
            FullOuterPredicateToResultSetInfo info)
        {
            public Dictionary<object, RowDataWithUseIndicator[]>? Data { get; } = data;

            /// <summary>
            /// Uses SqlUtility.ValueComparer, the same comparer GroupBy uses while building, so
            /// probe keys are compared the same way build keys were grouped.
            /// </summary>
            public Dictionary<object, FullOuterPredicateIndex> Next { get; } = new Dictionary<object, FullOuterPredicateIndex>(SqlUtility.ValueComparer);

            public FullOuterPredicateToResultSetInfo Info { get; } = info;
        }

        /// <summary>
        /// Kept predicate pairs in cache order; entry i describes tree level i, so its order fixes
        /// the nesting order of the tree.
        /// </summary>
        private readonly List<FullOuterPredicateToResultSetInfo> predicateInfo;
        /// <summary>
        /// Root of the tree; it stays null when no predicate pair could be indexed.
        /// </summary>
        private readonly FullOuterPredicateIndex? index;

        public FullOuterPredicateIndexes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JoinIterator ji,
            int maxRealLeftColumnCount,
            RowDataWithUseIndicator[] innerRows)

        {
            // Must run before BuildPredicateIndex, which reads predicateInfo by level number.
            predicateInfo = AnalyzePredicates(owner, executionOptions, ji, maxRealLeftColumnCount);

            // With no indexable pair there is nothing to key on, so index stays null and every
            // lookup returns null.
            if (predicateInfo.Count > 0)
            {
                index = BuildPredicateIndex(
                    owner,
                    executionOptions,
                    0,
                    innerRows);
            }

            CanShortCut          = predicateInfo.Count > 0; // At least some fields could be indexed.
            // The index alone decides a match only when every cached pair was indexed and the
            // predicate's field filters are not reported incomplete. A null Predicate or
            // FieldsToMatch makes that part compare as not false, so it counts as complete. In
            // every other case NeedsAdditionalCheck is true.
            NeedsAdditionalCheck = !(predicateInfo.Count == ji.predicateFieldCache?.Count &&
                                     ji.Predicate?.FieldsToMatch?.FiltersComplete
                                     != false);
        }

        /// <summary>
        /// Recursively builds tree level index from the given rows. Example with pairs on columns a
        /// then b: inner rows (1,x), (1,y), (2,x) and (NULL,x) give a root with children for 1 and
        /// 2. Child 1 holds Data {x:[(1,x)], y:[(1,y)]}, child 2 holds {x:[(2,x)]}, and the NULL
        /// row is dropped.
        /// </summary>
        private FullOuterPredicateIndex BuildPredicateIndex(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int index,
            RowDataWithUseIndicator[] innerRows)
        {
            var pr = predicateInfo[index];

            // Every level except the last splits its rows into child subtrees; only the last level
            // stores row arrays.
            if (index < predicateInfo.Count - 1)
            {
                var nextIndex = index + 1;

                var result = new FullOuterPredicateIndex(null, pr);

                // Rows whose Data is null also land in the NULL group here and are skipped with
                // it.
                foreach (var group in innerRows
                             .GroupBy(s => s.Data?[pr.InnerRowPosition], SqlUtility.ValueComparer))
                {
                    // Cancellation is polled once per distinct key at intermediate levels only;
                    // the last level builds its dictionary without polling.
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();

                    if (group.Key != null)
                    {
                        // Only non-NULL values are considered.

                        var child = BuildPredicateIndex(
                            owner,
                            executionOptions,
                            nextIndex,
                            group.ToArray());

                        // GroupBy and Next share one comparer, so each key reaches this add once
                        // per level.
                        result.Next.AddSafe(
                            owner,
                            executionOptions,
                            // ReSharper disable once HeapView.BoxingAllocation
                            group.Key,
                            child);
                    }
                }

                return result;
            }
            else
            {
                // Last level: each distinct non-NULL key maps to the array of rows that share it.
                // The Where has already removed NULL keys, so the throw in the key selector only
                // narrows the key to a non-null type. If all keys were NULL, the dictionary is
                // empty and every probe misses.
                return new FullOuterPredicateIndex(
                    innerRows
                        .GroupBy(s => s.Data[pr.InnerRowPosition], SqlUtility.ValueComparer)
                        .Where(g => g.Key != null) // Only non-NULL values are considered.
                        .ToDictionary(
                            // ReSharper disable once HeapView.DelegateAllocation
                            g => g.Key ?? throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjir287",
                                "Missing key of a group of inner rows."),
                            // ReSharper disable once HeapView.DelegateAllocation
                            v => v.ToArray(),
                            SqlUtility.ValueComparer),
                    pr);
            }
        }

        /// <summary>
        /// True when at least one pair was indexed, which is exactly when the root index exists.
        /// </summary>
        public bool CanShortCut { get; }

        /// <summary>
        /// Set together with CanShortCut by the rule in the constructor.
        /// </summary>
        public bool NeedsAdditionalCheck { get; }

        /// <summary>
        /// Returns null when no index was built, when the outer row has a NULL key value, or when a
        /// key is not found. Null therefore means no candidate rows, not an error.
        /// </summary>
        internal RowDataWithUseIndicator[]? GetMatchingInnerRows(
            ISparseArray outerRow)
        {
            return
                GetMatchingInnerRows(index, outerRow);
        }

        /// <summary>
        /// Reads the outer value at this level's OuterRowPosition, converts it if the column types
        /// differed, and descends one level per predicate pair. NULL never matches because NULL
        /// keys were never stored. Example with the tree above: probing (1,y) follows Next[1] and
        /// then Data[y]; probing (3,x) misses at the root and returns null.
        /// </summary>
        private RowDataWithUseIndicator[]? GetMatchingInnerRows(
            FullOuterPredicateIndex? index,
            ISparseArray outerRow)

        {
            if (index == null)
            {
                return null;
            }

            var pr = index.Info;

            var outerValue = outerRow[pr.OuterRowPosition];

            // The converter runs only on non-NULL input, and its result is tested for NULL again
            // just below.
            if (outerValue != null
                && pr.Converter != null)
            {
                outerValue = pr.Converter(outerValue);
            }

            if (outerValue == null)
            {
                return null;
            }

            // A non-empty Next marks an intermediate level. An intermediate level whose inner
            // values were all NULL has an empty Next and null Data, so it falls through to the
            // final null.
            if (index?.Next.Count > 0)
            {
                if (index.Next.TryGetValue(outerValue, out var nextIndex))
                {
                    return
                        GetMatchingInnerRows(nextIndex, outerRow);
                }
                else
                {
                    return null;
                }
            }
            else if (index?.Data != null)
            {
                if (index.Data.TryGetValue(outerValue, out var innerResult))
                {
                    return innerResult;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps each cached field pair that IsValidForLeftRightComparison accepts, with
        /// leftIsOuter fixed to false. The left index becomes the inner position and the right
        /// index the outer position. Rejected pairs are left out, which drops predicateInfo.Count
        /// below the cache count and makes NeedsAdditionalCheck true.
        /// </summary>
        private List<FullOuterPredicateToResultSetInfo> AnalyzePredicates(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JoinIterator ji,
            int maxRealLeftColumnCount)
        {
            // The constructor also compares against the cache count afterwards; a null cache here
            // is raised as an internal error.
            if (ji.predicateFieldCache == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenjir075",
                    "Predicate field cache is not allowed to be null.");
            }

            var result = new List<FullOuterPredicateToResultSetInfo>(ji.predicateFieldCache.Count);

            foreach (var fc in ji.predicateFieldCache)
            {
                if (ji.IsValidForLeftRightComparison(
                        fc.Item1,
                        fc.Item2,
                        maxRealLeftColumnCount,
                        false,
                        out var leftFieldIndex,
                        out var rightFieldIndex,
                        out var item1IsLeft))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Predicate of the join '{ji.Alias}' can be optimized by field matching.",
                        "itgenjir070");

                    var leftField = ji.leftFirehoseResultSet!.GetFieldByIndex(owner, executionOptions, leftFieldIndex);
                    var rightField = ji.rightFirehoseResultSet!.GetFieldByIndex(owner, executionOptions, rightFieldIndex);

                    try
                    {
                        Func<object?, object?>? rightConverter;

                        // Equal .NET types compare directly. Otherwise a converter is built from
                        // the left and right column types, and unknown nullability is treated as
                        // nullable.
                        if (leftField.DotnetDataType != rightField.DotnetDataType)
                        {
                            var leftType = DotnetDataType.GetType(owner, executionOptions,
                                leftField.DotnetDataType,
                                leftField.Nullable.GetValueOrDefault(true));

                            var rightType = DotnetDataType.GetType(owner, executionOptions,
                                rightField.DotnetDataType,
                                rightField.Nullable.GetValueOrDefault(true));

                            rightConverter =
                                TypeUtility.GetTypeConverter(
                                    owner,
                                    executionOptions,
                                    leftField,
                                    leftType,
                                    rightField, 
                                    rightType,
                                    null);
                        }
                        else
                        {
                            rightConverter =
                                null;
                        }

                        result
                            .Add(
                                new FullOuterPredicateToResultSetInfo(
                                    leftFieldIndex,
                                    leftField,
                                    rightFieldIndex,
                                    rightField,
                                    item1IsLeft,
                                    rightConverter));
                    }
                    catch (Exception e)
                    {
                        // Tags the exception with both column names for diagnostics, storing the
                        // left column under the inner key and the right under the outer key. The
                        // bare throw then rethrows it with its original stack trace.
                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-join-iterator-analyze-predicates-inner-field-name",
                                leftField.Name);

                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-join-iterator-analyze-predicates-outer-field-name",
                                rightField.Name);

                        throw;
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Same shape as the full outer pair description; the index over plain sparse array rows uses
    /// this one.
    /// </summary>
    private class InnerLeftRightOuterPredicateToResultSetInfo(
        int innerRowPosition,
        DatabaseColumn innerField,
        int outerRowPosition,
        DatabaseColumn outerField,
        bool item1IsInner,
        Func<object?, object?>? converter)
    {
        public int InnerRowPosition { get; } = innerRowPosition;
        public DatabaseColumn InnerField { get; } = innerField;
        public int OuterRowPosition { get; } = outerRowPosition;
        public DatabaseColumn OuterField { get; } = outerField;
        public bool Item1IsInner { get; } = item1IsInner;
        public Func<object?, object?>? Converter { get; } = converter;
    }

    /// <summary>
    /// Equality index for inner, left outer and right outer joins, exposed through
    /// IJoinCandidateIndex. It differs from the full outer variant in three ways. It indexes
    /// ISparseArray rows directly, takes leftIsOuter to pick the result set that supplies each
    /// column, and throws when probed without an index.
    /// </summary>
    private class InnerLeftRightOuterPredicateIndexes : IJoinCandidateIndex
    {
        /// <summary>
        /// Tree level with the same layout as in the full outer index: intermediate levels use
        /// Next, and the last level uses Data.
        /// </summary>
        private class PredicateIndex(
            Dictionary<object, ISparseArray[]>? data,
            InnerLeftRightOuterPredicateToResultSetInfo info)
        {
            public Dictionary<object, ISparseArray[]>? Data { get; } = data;

            public Dictionary<object, PredicateIndex> Next { get; } = new Dictionary<object, PredicateIndex>(SqlUtility.ValueComparer);

            public InnerLeftRightOuterPredicateToResultSetInfo Info { get; } = info;
        }

        private readonly List<InnerLeftRightOuterPredicateToResultSetInfo> predicateInfo;
        private readonly PredicateIndex? index;

        public InnerLeftRightOuterPredicateIndexes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JoinIterator ji,
            int maxRealLeftColumnCount,
            bool leftIsOuter,
            IEnumerable<ISparseArray> innerRows)

        {
            // leftIsOuter is forwarded so that both the comparison check and the column lookup use
            // the matching sides.
            predicateInfo = AnalyzePredicates(owner, executionOptions, ji, maxRealLeftColumnCount, leftIsOuter);

            if (predicateInfo.Count > 0)
            {
                index = BuildPredicateIndex(
                    owner,
                    executionOptions,
                    0,
                    innerRows);
            }

            CanShortCut = predicateInfo.Count > 0; // At least some fields could be indexed.
            // Same rule as in the full outer index: no additional check only when every cached
            // pair was indexed and the filters are not reported incomplete.
            NeedsAdditionalCheck = !(predicateInfo.Count == ji.predicateFieldCache?.Count &&
                                     ji.Predicate?.FieldsToMatch?.FiltersComplete
                                     != false);
        }

        /// <summary>
        /// Same recursive grouping as the full outer builder, but rows are read through the indexer
        /// directly. The caller's sequence is enumerated once, by GroupBy, and deeper levels
        /// receive materialized group arrays.
        /// </summary>
        private PredicateIndex BuildPredicateIndex(
            GlobalState owner,
            ExecutionOptions executionOptions,
            int index,
            IEnumerable<ISparseArray> innerRows)
        {
            var pr = predicateInfo[index];

            if (index < predicateInfo.Count - 1)
            {
                var nextIndex = index + 1;

                var result = new PredicateIndex(
                    null,
                    pr);

                foreach (var group in innerRows
                             .GroupBy(s => s[pr.InnerRowPosition], SqlUtility.ValueComparer))
                {
                    // Polled once per distinct key at intermediate levels.
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();

                    if (group.Key != null)
                    {
                        // Only non-NULL values are considered.

                        var child = BuildPredicateIndex(
                            owner,
                            executionOptions,
                            nextIndex,
                            group.ToArray());

                        result.Next.AddSafe(
                            owner,
                            executionOptions,
                            // ReSharper disable once HeapView.BoxingAllocation
                            group.Key,
                            child);
                    }
                }

                return result;
            }
            else
            {
                // Last level; the Where has already removed NULL keys, so the throw in the key
                // selector cannot fire and only gives the key a non-null type.
                return new PredicateIndex(
                    innerRows
                        .GroupBy(s => s[pr.InnerRowPosition], SqlUtility.ValueComparer)
                        .Where(g => g.Key != null) // Only non-NULL values are considered.
                        .ToDictionary(
                            // ReSharper disable once HeapView.DelegateAllocation
                            g => g.Key ?? throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenjir288",
                                "Missing key of a group of inner rows."),
                            // ReSharper disable once HeapView.DelegateAllocation
                            v => v.ToArray(),
                            SqlUtility.ValueComparer),
                    pr);
            }
        }

        public bool CanShortCut { get; }

        public bool NeedsAdditionalCheck { get; }

        /// <summary>
        /// Unlike the full outer variant, a missing index is an internal error here. Callers should
        /// test CanShortCut first, since index is null exactly when CanShortCut is false. A null
        /// result still means no candidate rows.
        /// </summary>
        public ISparseArray[]? GetMatchingInnerRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ISparseArray outerRow)
        {
            if (index == null)
            {
                throw new DraritixSystemException(
                    owner, 
                    executionOptions,
                    "itgenjir074",
                    "Index is not allowed to be null.");
            }

            return
                GetMatchingInnerRows(index, outerRow);
        }

        /// <summary>
        /// Same walk as the full outer lookup: read the outer value, convert it, reject NULL,
        /// descend through Next, and read Data at the last level.
        /// </summary>
        private ISparseArray[]? GetMatchingInnerRows(
            PredicateIndex index,
            ISparseArray outerRow)

        {
            var pr = index.Info;

            var outerValue = outerRow[pr.OuterRowPosition];

            if (outerValue != null
                && pr.Converter != null)
            {
                outerValue = pr.Converter(outerValue);
            }

            if (outerValue == null)
            {
                return null;
            }

            // Intermediate levels never have Data, so a miss in Next ends the search.
            if (index.Next.Count > 0)
            {
                if (index.Next.TryGetValue(outerValue, out var nextIndex))
                {
                    return
                        GetMatchingInnerRows(nextIndex, outerRow);
                }
                else
                {
                    return null;
                }
            }
            else if (index.Data != null)
            {
                if (index.Data.TryGetValue(outerValue, out var innerResult))
                {
                    return innerResult;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same selection as the full outer analysis, but leftIsOuter is forwarded to
        /// IsValidForLeftRightComparison and decides which result set each reported index is
        /// resolved against.
        /// </summary>
        private List<InnerLeftRightOuterPredicateToResultSetInfo> AnalyzePredicates(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JoinIterator ji,
            int maxRealLeftColumnCount,
            bool leftIsOuter)
        {
            if (ji.predicateFieldCache == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenjir076",
                    "Predicate field cache is not allowed to be null.");
            }

            var result = new List<InnerLeftRightOuterPredicateToResultSetInfo>(ji.predicateFieldCache.Count);

            foreach (var fc in ji.predicateFieldCache)
            {
                if (ji.IsValidForLeftRightComparison(
                        fc.Item1,
                        fc.Item2,
                        maxRealLeftColumnCount,
                        leftIsOuter,
                        out var leftFieldIndex,
                        out var rightFieldIndex,
                        out var item1IsLeft))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Predicate of the join '{ji.Alias}' can be optimized by field matching.",
                        "itgenjir071");

                    DatabaseColumn leftField;
                    DatabaseColumn rightField;

                    // When the left side is outer, the first reported index is resolved on the
                    // right result set. That index is stored as the inner position, so InnerField
                    // comes from the right result set in this case.
                    if (leftIsOuter)
                    {
                        leftField = ji.rightFirehoseResultSet!.GetFieldByIndex(owner, executionOptions, leftFieldIndex);
                        rightField = ji.leftFirehoseResultSet!.GetFieldByIndex(owner, executionOptions, rightFieldIndex);
                    }
                    else
                    {
                        leftField = ji.leftFirehoseResultSet!.GetFieldByIndex(owner, executionOptions, leftFieldIndex);
                        rightField = ji.rightFirehoseResultSet!.GetFieldByIndex(owner, executionOptions, rightFieldIndex);
                    }

                    try
                    {
                        Func<object?, object?>? rightConverter;
                    
                        // Converter choice matches the full outer analysis: none for equal .NET
                        // types, otherwise one built from both column types with unknown
                        // nullability treated as nullable.
                        if (leftField.DotnetDataType != rightField.DotnetDataType)
                        {
                            var leftType = DotnetDataType.GetType(owner, executionOptions,
                                leftField.DotnetDataType,
                                leftField.Nullable.GetValueOrDefault(true));

                            var rightType = DotnetDataType.GetType(owner, executionOptions,
                                rightField.DotnetDataType,
                                rightField.Nullable.GetValueOrDefault(true));

                            rightConverter =
                                TypeUtility.GetTypeConverter(
                                    owner,
                                    executionOptions,
                                    leftField,
                                    leftType,
                                    rightField, 
                                    rightType,
                                    null);
                        }
                        else
                        {
                            rightConverter =
                                null;
                        }
                    
                        result
                            .Add(
                                new InnerLeftRightOuterPredicateToResultSetInfo(
                                    leftFieldIndex,
                                    leftField,
                                    rightFieldIndex,
                                    rightField,
                                    item1IsLeft,
                                    rightConverter));
                    }
                    catch (Exception e)
                    {
                        // Adds both column names to the exception data before the bare throw
                        // rethrows it unchanged.
                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-join-iterator-analyze-predicates-inner-field-name",
                                leftField.Name);

                        e.Data
                            .AddOrKeepUntyped(
                                owner,
                                executionOptions,
                                "draritix-join-iterator-analyze-predicates-outer-field-name",
                                rightField.Name);

                        throw;
                    }
                }
            }

            return result;
        }
    }
}
