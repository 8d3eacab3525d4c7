using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.Swagger.File
{
    /// <summary>
    /// Answers a statement of count(*), and of the smallest or largest value, grouped or not, from
    /// the statistics of the index instead of from the files themselves.
    /// Any file it cannot answer to the nearest record means that the whole answer is withheld,
    /// together with the reason why.
    /// </summary>
    public static class FileIndexCounts
    {
        /// <summary>
        /// Who wants an examination of a file, and of what.
        /// </summary>
        public enum Need
        {
            /// <summary>
            /// The answer does not need the file : the index answers it.
            /// </summary>
            Nothing,

            /// <summary>
            /// The answer of <see cref="Answer"/> needs the description of the records, in 
            /// addition to the record count the collector stores for any file.
            /// </summary>
            Description,

            /// <summary>
            /// The answer must be made of the values themselves, and the index collected on an 
            /// older version answers this file too far short for the description to settle it : the 
            /// answer is already known to be refused, and opening the file can change nothing.
            /// </summary>
            Refusal,
        }

        #region Want

        /// <summary>
        /// Who wants an examination of the file, and of what, for a statement of count(*).
        /// </summary>
        public static Need GetNeed(GlobalState owner, ExecutionOptions executionOptions, FileIndexFileRecord record, Dictionary<string, List<SimpleFilter>> filtersPerColumnName, string groupingColumnName)
        {
            string refusalReason;
            if (TryGetMatchingRecords(owner, executionOptions, record, filtersPerColumnName, groupingColumnName, out refusalReason, out bool isSelectiveFilter) != null)
                return Need.Nothing;

            if (isSelectiveFilter
                && record.CollectorVersion < 2
                && FileIndexPruner.MayMatch(owner, executionOptions, record, filtersPerColumnName, out refusalReason))
                return Need.Description;

            return Need.Refusal;
        }

        #endregion

        #region Answer

        /// <summary>
        /// Answers the aggregates of a statement of count(*), one value per requested aggregate, in
        /// their order, or <c>null</c> when one of the files cannot be answered.
        /// </summary>
        public static object[] Answer(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<FileIndexFileRecord> records, Dictionary<string, List<SimpleFilter>> filtersPerColumnName, AggregateRequest[] aggregateRequests, DatabaseColumnDefinitionCollection fields, out string refusalReason)
        {
            List<(FileIndexFileRecord Record, Func<string, object> Column)> files
                = new List<(FileIndexFileRecord, Func<string, object>)>(records.Count);

            foreach (FileIndexFileRecord record in records)
            {
                files.Add((record, null));
            }

            IReadOnlyList<object[]> rows = AnswerGrouped(owner, executionOptions, files, filtersPerColumnName, Array.Empty<DatabaseColumn>(), x => false, aggregateRequests, fields, long.MaxValue, out refusalReason);

            if (rows == null)
                return null;

            if (rows.Count == 1)
                return rows[0];

            // No record matches : a statement without a group by still yields one row, with a count
            // of zero and no smallest or largest value.
            object[] total = new object[aggregateRequests.Length];
            for (int i = 0; i < aggregateRequests.Length; i++)
            {
                total[i] = aggregateRequests[i].Function == AggregateFunction.Count ? (object)0L : null;
            }

            return total;
        }

        /// <summary>
        /// Answers a grouped statement of count(*) over filtered records ot the given files, 
        /// returning one row per group : the grouping columns followed by the aggregates in their 
        /// order.
        /// A null entry in <paramref name="filtersPerColumnName"/> admits no record.
        /// </summary>
        /// <returns>
        /// The rows, in no order, or <c>null</c> when one of the files cannot be answered.
        /// </returns>
        public static IReadOnlyList<object[]> AnswerGrouped(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<(FileIndexFileRecord Record, Func<string, object> Column)> files, Dictionary<string, List<SimpleFilter>> filtersPerColumnName, DatabaseColumn[] groupingColumns, Func<string, bool> isSourceColumn, AggregateRequest[] aggregateRequests, DatabaseColumnDefinitionCollection fields, long maximumGroups, out string refusalReason)
        {
            refusalReason = null;

            // The one grouping column the index knows the values of; the other grouping columns
            // are filled per file when a row is yielded.
            string indexGroupingColumnName = null;

            foreach (DatabaseColumn groupingColumn in groupingColumns)
            {
                if (!isSourceColumn(groupingColumn.Name))
                {
                    if (indexGroupingColumnName != null)
                    {
                        refusalReason = $"the statement groups on '{indexGroupingColumnName}' and on '{groupingColumn.Name}', and the index counts the values of one column per file";
                        return null;
                    }

                    indexGroupingColumnName = groupingColumn.Name;
                }
            }

            foreach (AggregateRequest aggregateRequest in aggregateRequests)
            {
                if (aggregateRequest.Function != AggregateFunction.Count
                    && aggregateRequest.Function != AggregateFunction.Min
                    && aggregateRequest.Function != AggregateFunction.Max)
                {
                    refusalReason = $"the aggregate '{aggregateRequest}' needs the values themselves, where the index holds counts and bounds";
                    return null;
                }

                if (aggregateRequest.Column != null && isSourceColumn(aggregateRequest.Column.Name))
                {
                    refusalReason = $"'{aggregateRequest.Column.Name}' is filled when a row is yielded and not described by the index";
                    return null;
                }
            }

            Dictionary<string, Aggregation> aggregationByGroupKey
                = new Dictionary<string, Aggregation>(StringComparer.Ordinal);

            List<Aggregation> aggregations = new List<Aggregation>();

            // The Kind of the grouping column, which must be the same in every file.
            FileIndexColumnKind groupingColumnKind = FileIndexColumnKind.Unknown;

            foreach ((FileIndexFileRecord fileRecord, Func<string, object> column) in files)
            {
                Match matches = TryGetMatchingRecords(owner, executionOptions, fileRecord, filtersPerColumnName, indexGroupingColumnName, out refusalReason, out bool isSelectiveFilter);

                if (matches == null)
                {
                    refusalReason = $"'{fileRecord.File}': {refusalReason}";
                    return null;
                }

                if (matches.RecordCount == 0)
                    continue;

                // The mapped values of the grouping column can only be compared over files of
                // one kind.
                if (indexGroupingColumnName != null && matches.Groups.Count > 0)
                {
                    if (groupingColumnKind == FileIndexColumnKind.Unknown)
                    {
                        groupingColumnKind = matches.GroupingColumnKind;
                    }
                    else if (groupingColumnKind != matches.GroupingColumnKind)
                    {
                        refusalReason = $"the column '{indexGroupingColumnName}' is of one kind in one file and of another in '{fileRecord.File}'";
                        return null;
                    }
                }

                List<(string Value, long Count)> matchedGroups = new List<(string, long)>();

                if (indexGroupingColumnName == null)
                {
                    matchedGroups.Add((null, matches.RecordCount));
                }
                else
                {
                    foreach (KeyValuePair<string, long> group in matches.Groups)
                    {
                        matchedGroups.Add((group.Key, group.Value));
                    }

                    if (matches.NotNullMissCount > 0)
                    {
                        matchedGroups.Add((null, matches.NotNullMissCount));
                    }
                }

                foreach ((string groupValue, long groupCount) in matchedGroups)
                {
                    object[] groupKeyValues = new object[groupingColumns.Length];
                    StringBuilder groupKey = new StringBuilder();

                    for (int i = 0; i < groupingColumns.Length; i++)
                    {
                        object value = isSourceColumn(groupingColumns[i].Name)
                            ? (column != null ? column(groupingColumns[i].Name) : null)
                            : groupValue;

                        groupKeyValues[i] = value;

                        // The key tells a null value apart from an empty one.
                        groupKey.Append(value == null ? '\0' : '\x1');
                        groupKey.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                        groupKey.Append('\x2');
                    }

                    if (!aggregationByGroupKey.TryGetValue(groupKey.ToString(), out Aggregation aggregation))
                    {
                        if (aggregations.Count >= maximumGroups)
                        {
                            refusalReason = $"the index holds more than the {maximumGroups:N0} groups which may be answered (group-by-pushdown-max-groups)";
                            return null;
                        }

                        aggregation = new Aggregation(groupKeyValues, aggregateRequests.Length);
                        aggregationByGroupKey.Add(groupKey.ToString(), aggregation);
                        aggregations.Add(aggregation);
                    }

                    if (!TryMergeAggregations(aggregation, fileRecord, matches, groupValue, groupCount, indexGroupingColumnName, aggregateRequests, out refusalReason))
                    {
                        refusalReason = $"'{fileRecord.File}': {refusalReason}";
                        return null;
                    }
                }
            }

            List<object[]> rows = new List<object[]>(aggregations.Count);

            foreach (Aggregation aggregation in aggregations)
            {
                object[] row = new object[groupingColumns.Length + aggregateRequests.Length];

                for (int i = 0; i < groupingColumns.Length; i++)
                {
                    object value = aggregation.GroupKeyValues[i];

                    if (value is string mappedValue && !isSourceColumn(groupingColumns[i].Name))
                    {
                        value = FileIndexAggregates.ConvertIndexValue(
                                    owner,
                                    executionOptions,
                                    groupingColumnKind,
                                    mappedValue,
                                    fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, groupingColumns[i].Name, true),
                                    out refusalReason);

                        if (refusalReason != null)
                            return null;
                    }

                    row[i] = value;
                }

                for (int i = 0; i < aggregateRequests.Length; i++)
                {
                    AggregateRequest aggregateRequest = aggregateRequests[i];

                    if (aggregateRequest.Function == AggregateFunction.Count)
                    {
                        row[groupingColumns.Length + i] = aggregation.CountBuilders[i];
                        continue;
                    }

                    string mappedValue = aggregation.ValueBuilders[i];

                    if (mappedValue == null)
                    {
                        // A column no record of the groups holds fills in as null.
                        row[groupingColumns.Length + i] = null;
                        continue;
                    }

                    DatabaseColumn aggregateColumn = aggregateRequest.Column
                        ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr374", "Missing aggregate column.");

                    row[groupingColumns.Length + i] = FileIndexAggregates.ConvertIndexValue(
                                                          owner,
                                                          executionOptions,
                                                          aggregation.ValueKinds[i],
                                                          mappedValue,
                                                          fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, aggregateColumn.Name, true),
                                                          out refusalReason);

                    if (refusalReason != null)
                        return null;
                }

                rows.Add(row);
            }

            refusalReason = null;
            return rows;
        }

        /// <summary>
        /// Folds the records of one file that match the filters into the group of the statement,
        /// counting <paramref name="groupCount"/> of them.
        /// </summary>
        /// <returns>
        /// Whether the index answers all aggregates of these records exactly.
        /// </returns>
        static bool TryMergeAggregations(Aggregation aggregation, FileIndexFileRecord fileRecord, Match matches, string groupValue, long groupCount, string groupingColumnName, AggregateRequest[] aggregateRequests, out string refusalReason)
        {
            refusalReason = null;

            for (int i = 0; i < aggregateRequests.Length; i++)
            {
                AggregateRequest aggregateRequest = aggregateRequests[i];
                string columnName = aggregateRequest.Column?.Name;

                if (aggregateRequest.Function == AggregateFunction.Count)
                {
                    if (columnName == null)
                    {
                        aggregation.CountBuilders[i] += groupCount;
                        continue;
                    }

                    long? matchingColumnCount = TryGetMatchingColumnCount(fileRecord, matches, groupValue, groupCount, columnName, groupingColumnName, out refusalReason);

                    if (matchingColumnCount == null)
                        return false;

                    aggregation.CountBuilders[i] += matchingColumnCount.Value;
                    continue;
                }

                if (columnName == null)
                {
                    refusalReason = "a smallest or largest value is asked for without naming a column";
                    return false;
                }

                if (!TryGetColumnValueBound(fileRecord, matches, groupValue, columnName, groupingColumnName, aggregateRequest.Function == AggregateFunction.Min, out string mappedValue, out FileIndexColumnKind valueKind, out refusalReason))
                    return false;

                if (mappedValue == null)
                    continue;

                string currentValue = aggregation.ValueBuilders[i];

                if (currentValue == null)
                {
                    aggregation.ValueBuilders[i] = mappedValue;
                    aggregation.ValueKinds[i] = valueKind;
                    continue;
                }

                if (aggregation.ValueKinds[i] != valueKind)
                {
                    refusalReason = $"the column '{columnName}' is of one kind in one file and of another in this one";
                    return false;
                }

                int comparison = FileIndexValue.Compare(valueKind, mappedValue, currentValue);

                if (aggregateRequest.Function == AggregateFunction.Min ? comparison < 0 : comparison > 0)
                {
                    aggregation.ValueBuilders[i] = mappedValue;
                }
            }

            return true;
        }

        /// <summary>
        /// Gives the number of records, of the matching records, whose value of
        /// <paramref name="columnName"/> is not null, or <c>null</c> when the index does not say it
        /// exactly.
        /// </summary>
        static long? TryGetMatchingColumnCount(FileIndexFileRecord fileRecord, Match matches, string groupValue, long groupCount, string columnName, string groupingColumnName, out string refusalReason)
        {
            refusalReason = null;

            // The grouping column's value holds within the group by definition.
            if (groupingColumnName != null && SqlUtility.ColumnNameComparer.Equals(columnName, groupingColumnName))
                return groupValue == null ? 0L : groupCount;

            if (matches.AggregationColumnName != null && SqlUtility.ColumnNameComparer.Equals(columnName, matches.AggregationColumnName))
                return groupCount - matches.NotNullMissCount;

            FileIndexColumnStatistics column = TryGetColumnStatistics(fileRecord, columnName, out bool isDropped);

            if (isDropped)
            {
                refusalReason = $"the index dropped what it knew of '{columnName}'";
                return null;
            }

            if (column == null || column.NullCount == fileRecord.Rows)
            {
                return 0L;
            }

            // No record of the file is empty in the column.
            if (column.NullCount == 0)
            {
                return groupCount;
            }

            // Without a filtered or grouping column all records of the file match.
            if (matches.AggregationColumnName == null && groupingColumnName == null && groupCount == fileRecord.Rows)
            {
                return fileRecord.Rows - column.NullCount;
            }

            refusalReason = $"'{columnName}' is empty in some records of the file, and the index does not say which of them match";
            return null;
        }

        /// <summary>
        /// Gives the mapped smallest or largest value of <paramref name="columnName"/> among the
        /// matching records of the group, its kind too.
        /// A null mapped value means that no matching record of the group holds a value.
        /// </summary>
        static bool TryGetColumnValueBound(FileIndexFileRecord fileRecord, Match matches, string groupValue, string columnName, string groupingColumnName, bool isMinimum, out string mappedValue, out FileIndexColumnKind valueKind, out string refusalReason)
        {
            mappedValue = null;
            valueKind = FileIndexColumnKind.Unknown;
            refusalReason = null;

            // The grouping column's value holds within the group by definition.
            if (groupingColumnName != null && SqlUtility.ColumnNameComparer.Equals(columnName, groupingColumnName))
            {
                mappedValue = groupValue;
                valueKind = matches.GroupingColumnKind;
                return true;
            }

            if (matches.AggregationColumnName != null && SqlUtility.ColumnNameComparer.Equals(columnName, matches.AggregationColumnName))
            {
                valueKind = matches.GroupingColumnKind;

                foreach (KeyValuePair<string, long> group in matches.Groups)
                {
                    if (mappedValue == null
                        || (isMinimum
                                ? FileIndexValue.Compare(valueKind, group.Key, mappedValue) < 0
                                : FileIndexValue.Compare(valueKind, group.Key, mappedValue) > 0))
                    {
                        mappedValue = group.Key;
                    }
                }

                return true;
            }

            if (matches.AggregationColumnName != null || groupingColumnName != null)
            {
                refusalReason = $"the bounds of '{columnName}' are about every record of the file, and only some of them match";
                return false;
            }

            FileIndexColumnStatistics column = TryGetColumnStatistics(fileRecord, columnName, out bool isDropped);

            if (isDropped)
            {
                refusalReason = $"the index dropped what it knew of '{columnName}'";
                return false;
            }

            if (column == null || column.Kind == FileIndexColumnKind.Unknown)
            {
                // No record of the file holds a value of the column.
                return true;
            }

            if (column.Kind == FileIndexColumnKind.Other || column.TextTruncated)
            {
                refusalReason = $"the bounds of '{columnName}' are not values";
                return false;
            }

            valueKind = column.Kind;
            mappedValue = isMinimum ? column.Minimum : column.Maximum;
            return true;
        }

        #endregion

        #region Need

        /// <summary>
        /// The records of the file which match the filters, and on which ones, or <c>null</c> when
        /// the records cannot be told from the index.
        /// A column of the filters which the index knows no value of is taken as empty in all
        /// records of the file.
        /// </summary>
        static Match TryGetMatchingRecords(GlobalState owner, ExecutionOptions executionOptions, FileIndexFileRecord fileRecord, Dictionary<string, List<SimpleFilter>> filtersPerColumnName, string groupingColumnName, out string refusalReason, out bool isSelectiveFilter)
        {
            refusalReason = null;
            isSelectiveFilter = false;
            Match result = new Match();

            if (fileRecord.Rows == 0)
                return result;

            // The file refutes the filters : none of its records match.
            string refutedColumnName;
            if (!FileIndexPruner.MayMatch(owner, executionOptions, fileRecord, filtersPerColumnName, out refutedColumnName))
            {
                return result;
            }

            string filteredColumnName = null;

            foreach (KeyValuePair<string, List<SimpleFilter>> filteredColumn in filtersPerColumnName)
            {
                if (groupingColumnName != null && SqlUtility.ColumnNameComparer.Equals(filteredColumn.Key, groupingColumnName))
                    continue;

                ColumnFilterOutcome outcome = GetColumnFilterOutcome(owner, executionOptions, fileRecord, filteredColumn.Key, filteredColumn.Value);

                if (outcome == ColumnFilterOutcome.Refuted)
                    return result;

                if (outcome != ColumnFilterOutcome.AllRecordsMatch)
                {
                    if (filteredColumnName != null || groupingColumnName != null)
                    {
                        refusalReason = groupingColumnName != null
                            ? $"the filter on '{filteredColumn.Key}' holds for some records of the file and not for others, and the statement groups on '{groupingColumnName}'"
                            : $"the filters on '{filteredColumnName}' and on '{filteredColumn.Key}' both hold for some records of the file only, and the index counts the values of one column";
                        return null;
                    }

                    filteredColumnName = filteredColumn.Key;
                }
            }

            string aggregationColumnName = groupingColumnName ?? filteredColumnName;

            if (aggregationColumnName == null)
            {
                result.RecordCount = fileRecord.Rows;
                return result;
            }

            filtersPerColumnName.TryGetValue(aggregationColumnName, out List<SimpleFilter> aggregationColumnFilters);

            return TryAddAggregationColumn(owner, executionOptions, fileRecord, aggregationColumnName, aggregationColumnFilters ?? new List<SimpleFilter>(0), result, out refusalReason, out isSelectiveFilter);
        }

        /// <summary>
        /// Resolves the records which also match <paramref name="aggregationColumnName"/>, its
        /// statistics and its filters through <paramref name="result"/>, and the records which are
        /// empty in it.
        /// </summary>
        static Match TryAddAggregationColumn(GlobalState owner, ExecutionOptions executionOptions, FileIndexFileRecord fileRecord, string aggregationColumnName, List<SimpleFilter> filters, Match result, out string refusalReason, out bool isSelectiveFilter)
        {
            refusalReason = null;
            isSelectiveFilter = false;

            result.AggregationColumnName = aggregationColumnName;

            FileIndexColumnStatistics column = TryGetColumnStatistics(fileRecord, aggregationColumnName, out bool isDropped);

            if (isDropped)
            {
                refusalReason = $"the index dropped what it knew of '{aggregationColumnName}'";
                isSelectiveFilter = true;
                return null;
            }

            bool filtersAreKnown = FilterIsKnown(owner, executionOptions, filters);

            if (column == null || column.Kind == FileIndexColumnKind.Unknown)
            {
                result.GroupingColumnKind = FileIndexColumnKind.Unknown;
                result.NotNullMissCount = filtersAreKnown ? fileRecord.Rows : 0;
                result.RecordCount = result.NotNullMissCount;
                return result;
            }

            if (!column.AreCountsWhole(fileRecord.Rows))
            {
                isSelectiveFilter = true;
                refusalReason = column.HasExactValues
                    ? $"the index lists the values of '{aggregationColumnName}' without counts that add up to its records"
                    : $"the index does not list the values of '{aggregationColumnName}'";
                return null;
            }

            result.GroupingColumnKind = column.Kind;

            foreach (KeyValuePair<string, long> value in column.GetValuesWithCounts())
            {
                if (column.Kind == FileIndexColumnKind.Text)
                {
                    // An empty value, and one beginning in white space, would be trimmed at
                    // filtering and when selected : to be kept exactly or not at all.
                    if (value.Key.Length == 0 || char.IsWhiteSpace(value.Key[0]))
                    {
                        refusalReason = $"'{aggregationColumnName}' holds an empty value or one starting with white space, which the engine trims";
                        return null;
                    }
                }

                bool? isMatching = EvaluateFilters(owner, executionOptions, column.Kind, value.Key, filters);

                if (isMatching == null)
                {
                    // One filter cannot be answered at all.
                    refusalReason = $"a filter on '{aggregationColumnName}' is of a form the index cannot evaluate exactly";
                    return null;
                }

                if (isMatching == true)
                {
                    result.Groups.Add(value);
                    result.RecordCount += value.Value;
                }
            }

            if (filtersAreKnown)
            {
                result.NotNullMissCount = column.NullCount;
                result.RecordCount += column.NullCount;
            }

            return result;
        }

        /// <summary>
        /// The outcome of the filters of one column on the records of it.
        /// </summary>
        enum ColumnFilterOutcome
        {
            Undecidable,
            Refuted,
            AllRecordsMatch
        }

        /// <summary>
        /// Decides whether all records match the filters on a column and whether none does, without
        /// listing the values which hold.
        /// </summary>
        static ColumnFilterOutcome GetColumnFilterOutcome(GlobalState owner, ExecutionOptions executionOptions, FileIndexFileRecord fileRecord, string columnName, List<SimpleFilter> filters)
        {
            Dictionary<string, List<SimpleFilter>> singleColumnFilter = new Dictionary<string, List<SimpleFilter>>(1, SqlUtility.ColumnNameComparer)
            {
                { columnName, filters }
            };

            if (!FileIndexPruner.MayMatch(owner, executionOptions, fileRecord, singleColumnFilter, out _))
            {
                return ColumnFilterOutcome.Refuted;
            }

            FileIndexColumnStatistics column = TryGetColumnStatistics(fileRecord, columnName, out bool isDropped);

            if (isDropped)
                return ColumnFilterOutcome.Undecidable;

            long missCount = column?.NullCount ?? fileRecord.Rows;

            foreach (SimpleFilter filter in filters)
            {
                if (filter.CompareOperator == CompareOperator.IsNull)
                {
                    bool shouldCheckFilter = DataUtility.ConvertToBoolean(owner, executionOptions, filter.Value) ?? true;

                    if ((!shouldCheckFilter || missCount == fileRecord.Rows)
                        && (shouldCheckFilter || missCount == 0))
                    {
                        continue;
                    }

                    return ColumnFilterOutcome.Undecidable;
                }

                if (column == null || missCount != 0 || column.Kind == FileIndexColumnKind.Unknown || column.Kind == FileIndexColumnKind.Other)
                    return ColumnFilterOutcome.Undecidable;

                if (column.HasExactValues)
                {
                    bool? allMatch = true;

                    foreach (KeyValuePair<string, long> value in column.GetValuesWithCounts())
                    {
                        if (column.Kind == FileIndexColumnKind.Text && (value.Key.Length == 0 || char.IsWhiteSpace(value.Key[0])))
                            return ColumnFilterOutcome.Undecidable;

                        bool? isMatching = EvaluateFilters(owner, executionOptions, column.Kind, value.Key, new List<SimpleFilter>(1) { filter });

                        if (isMatching == null)
                        {
                            return ColumnFilterOutcome.Undecidable;
                        }

                        if (isMatching == false)
                        {
                            allMatch = false;
                            break;
                        }
                    }

                    if (allMatch == true)
                        continue;

                    // Some value matches and some does not, or none does : the engine aggregates by
                    // value then.
                    return ColumnFilterOutcome.Undecidable;
                }

                // Without the values listed, the bounds must settle the filter for all records.
                if (column.Kind == FileIndexColumnKind.Text || column.Minimum == null || column.Maximum == null || !BoundsMatchFilter(owner, executionOptions, column, filter))
                    return ColumnFilterOutcome.Undecidable;
            }

            return ColumnFilterOutcome.AllRecordsMatch;
        }

        /// <summary>
        /// Gives whether the filter holds for every value between the smallest and the largest
        /// value of the column.
        /// </summary>
        static bool BoundsMatchFilter(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnStatistics column, SimpleFilter filter)
        {
            string minimum = column.Minimum
                ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr375", "Missing minimum of column.");

            string maximum = column.Maximum
                ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr376", "Missing maximum of column.");

            string filterValue = TryGetMappedFilterValue(owner, executionOptions, column.Kind, filter.Value);

            if (filterValue == null)
                return false;

            FileIndexColumnKind kind = column.Kind;

            switch (filter.CompareOperator)
            {
                case CompareOperator.MoreThan:
                    return FileIndexValue.Compare(kind, minimum, filterValue) > 0;

                case CompareOperator.MoreThanOrEqual:
                    return FileIndexValue.Compare(kind, minimum, filterValue) >= 0;

                case CompareOperator.LessThan:
                    return FileIndexValue.Compare(kind, maximum, filterValue) < 0;

                case CompareOperator.LessThanOrEqual:
                    return FileIndexValue.Compare(kind, maximum, filterValue) <= 0;

                case CompareOperator.Between:
                {
                    string filterValue2 = TryGetMappedFilterValue(owner, executionOptions, kind, filter.Value2);

                    return filterValue2 != null
                           && FileIndexValue.Compare(kind, minimum, filterValue) >= 0
                           && FileIndexValue.Compare(kind, maximum, filterValue2) <= 0;
                }

                case CompareOperator.Equals:
                    return FileIndexValue.Compare(kind, minimum, filterValue) == 0
                           && FileIndexValue.Compare(kind, maximum, filterValue) == 0;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gives whether every filter is a null check which admits the records that are empty in
        /// the column.
        /// </summary>
        static bool FilterIsKnown(GlobalState owner, ExecutionOptions executionOptions, List<SimpleFilter> filters)
        {
            foreach (SimpleFilter filter in filters)
            {
                if (filter.CompareOperator == CompareOperator.IsNull
                    && (DataUtility.ConvertToBoolean(owner, executionOptions, filter.Value) ?? true))
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives whether a value of a column of one Kind holds with all filters, or <c>null</c> when
        /// a filter is of a form the mapped records cannot evaluate exactly.
        /// Every filter holds with none.
        /// </summary>
        static bool? EvaluateFilters(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, string recordValue, List<SimpleFilter> filters)
        {
            foreach (SimpleFilter filter in filters)
            {
                bool? isMatching = EvaluateFilter(owner, executionOptions, kind, recordValue, filter);

                if (isMatching != true)
                    return isMatching;
            }

            return true;
        }

        #region Evaluation

        /// <summary>
        /// Gives whether a value of a column of one Kind holds with the filter, or <c>null</c> when
        /// the filter is of a form the mapped records cannot evaluate exactly.
        /// </summary>
        static bool? EvaluateFilter(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, string recordValue, SimpleFilter filter)
        {
            switch (filter.CompareOperator)
            {
                case CompareOperator.IsNull:

                    bool? checkFilter = DataUtility.ConvertToBoolean(owner, executionOptions, filter.Value);
                    return !(checkFilter ?? true);

                case CompareOperator.Equals:
                case CompareOperator.MoreThan:
                case CompareOperator.MoreThanOrEqual:
                case CompareOperator.LessThan:
                case CompareOperator.LessThanOrEqual:
                case CompareOperator.NotEqual:
                {
                    string filterValue = TryGetMappedFilterValue(owner, executionOptions, kind, filter.Value);

                    if (filterValue == null)
                        return null;

                    int comparison = FileIndexValue.Compare(kind, recordValue, filterValue);

                    switch (filter.CompareOperator)
                    {
                        case CompareOperator.Equals:
                            return comparison == 0;

                        case CompareOperator.NotEqual:
                            return comparison != 0;

                        case CompareOperator.MoreThan:
                            return comparison > 0;

                        case CompareOperator.MoreThanOrEqual:
                            return comparison >= 0;

                        case CompareOperator.LessThan:
                            return comparison < 0;

                        default:
                            return comparison <= 0;
                    }
                }

                case CompareOperator.Between:
                case CompareOperator.NotBetween:
                {
                    string filterValue = TryGetMappedFilterValue(owner, executionOptions, kind, filter.Value);
                    string filterValue2 = TryGetMappedFilterValue(owner, executionOptions, kind, filter.Value2);

                    if (filterValue == null || filterValue2 == null)
                        return null;

                    bool isBetween = FileIndexValue.Compare(kind, recordValue, filterValue) >= 0
                                     && FileIndexValue.Compare(kind, recordValue, filterValue2) <= 0;

                    return filter.CompareOperator == CompareOperator.Between ? isBetween : !isBetween;
                }

                case CompareOperator.In:
                case CompareOperator.NotIn:
                {
                    IEnumerable filterValues = filter.Value as IEnumerable;

                    if (filterValues == null || filter.Value is string)
                    {
                        filterValues = new object[] { filter.Value };
                    }

                    bool isMatch = false;

                    foreach (object filterValue in filterValues)
                    {
                        string mappedFilterValue = TryGetMappedFilterValue(owner, executionOptions, kind, filterValue);

                        if (mappedFilterValue == null)
                            return null;

                        if (FileIndexValue.Compare(kind, recordValue, mappedFilterValue) == 0)
                        {
                            isMatch = true;
                        }
                    }

                    return filter.CompareOperator == CompareOperator.In ? isMatch : !isMatch;
                }

                case CompareOperator.Like:
                case CompareOperator.NotLike:

                    // Only a plain prefix on text is decided, and only where case makes no difference.
                    if (kind != FileIndexColumnKind.Text)
                        return null;

                    string likePrefix = FileIndexPruner.GetPlainPrefixOfLike(filter.Value);

                    if (likePrefix == null)
                        return null;

                    bool matchesPrefix = recordValue.StartsWith(likePrefix, StringComparison.Ordinal);

                    if (matchesPrefix != recordValue.StartsWith(likePrefix, StringComparison.OrdinalIgnoreCase))
                        return null;

                    return filter.CompareOperator == CompareOperator.Like ? matchesPrefix : !matchesPrefix;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts a filter value to the mapped form of the column Kind, or <c>null</c> when that 
        /// cannot be decided.
        /// </summary>
        static string TryGetMappedFilterValue(GlobalState owner, ExecutionOptions executionOptions, FileIndexColumnKind kind, object value)
        {
            if (value == null || value == DBNull.Value)
                return null;

            FileIndexColumnKind valueKind = FileIndexValue.GetKind(value);

            // A whole number against a decimal is decided on the decimal value.
            if (valueKind != kind
                && (valueKind != FileIndexColumnKind.Integer || kind != FileIndexColumnKind.Decimal))
            {
                return null;
            }

            try
            {
                return FileIndexValue.Write(owner, executionOptions, kind, value);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
                // The value has no mapped form of the kind.
                return null;
            }
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Gives the statistics of the index on the given column of the file, or <c>null</c> when 
        /// they know no value of it.
        /// </summary>
        static FileIndexColumnStatistics TryGetColumnStatistics(FileIndexFileRecord fileRecord, string columnName, out bool isDropped)
        {
            isDropped = false;

            if (fileRecord.Columns != null
                && fileRecord.Columns.TryGetValue(columnName, out FileIndexColumnStatistics column))
            {
                return column;
            }

            // A column whose statistics the index dropped is told apart from a column no record
            // of the file holds.
            if (fileRecord.Dropped != null && fileRecord.Dropped.Contains(columnName, SqlUtility.ColumnNameComparer))
            {
                isDropped = true;
            }

            return null;
        }

        #endregion

        #endregion

        #region Accumulation

        /// <summary>
        /// What matches of one file with its filters, and on which of its records.
        /// </summary>
        sealed class Match
        {
            /// <summary>
            /// The number of records of the file which match.
            /// </summary>
            public long RecordCount;

            /// <summary>
            /// The column whose mapped value the records are grouped on, being the grouping column
            /// or the column of a filter which holds for some records of the file only.
            /// <c>null</c> for a statement of count(*), which groups on nothing.
            /// </summary>
            public string AggregationColumnName;

            /// <summary>
            /// The number of records which match and which are empty in the column of the aggregation.
            /// </summary>
            public long NotNullMissCount;

            /// <summary>
            /// The Kind of the mapped form of the values in <see cref="Groups"/>.
            /// </summary>
            public FileIndexColumnKind GroupingColumnKind;

            /// <summary>
            /// The number of matching records which hold a value of the column of the aggregation,
            /// by its mapped value.
            /// </summary>
            public List<KeyValuePair<string, long>> Groups = new List<KeyValuePair<string, long>>(0);
        }

        /// <summary>
        /// A group under accumulation.
        /// </summary>
        sealed class Aggregation
        {
            public Aggregation(object[] keyValues, int aggregateCount)
            {
                GroupKeyValues = keyValues;
                CountBuilders = new long[aggregateCount];
                ValueBuilders = new string[aggregateCount];
                ValueKinds = new FileIndexColumnKind[aggregateCount];
            }

            /// <summary>
            /// The values of the grouping columns in the order of the statement.
            /// </summary>
            public object[] GroupKeyValues { get; }

            /// <summary>
            /// The number of non-null records handled so far, per aggregate requested. Only count.
            /// </summary>
            public long[] CountBuilders { get; }

            /// <summary>
            /// The smallest or largest mapped value handled so far, per value aggregate requested.
            /// <c>null</c> while no known value has been found yet.
            /// </summary>
            public string[] ValueBuilders { get; }

            /// <summary>
            /// The Kind of the mapped value of <see cref="ValueBuilders"/> of the aggregate.
            /// </summary>
            public FileIndexColumnKind[] ValueKinds { get; }
        }

        #endregion
    }
}
